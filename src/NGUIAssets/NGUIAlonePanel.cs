/*
 * Shows the result screen of a single-player level. setInfo takes a dictionary whose "1", "2" and
 * "3" entries are booleans: a win, then the second and third star. It fills the task and level
 * labels and, on a win, records completion and stars on the level and saves it. OnEnable does
 * nothing until setInfo has stored that dictionary. After that it shows the win or lose logo, the
 * lit stars and the button text. On a win, Update then reveals the zhaxingxing sprites one at a
 * time, one per earned star.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIAlonePanel : MonoBehaviour {
	private Dictionary<string,object> info;
	private Saber.Constant.MyEnvironment environment;
	private UILabel cash_count_txt;
	private UILabel level_name;
	private UILabel task1_txt;
	private UILabel task2_txt;
	private UILabel task3_txt;
	private UILabel diiamond_count_txt;
	private GameObject level_star1_on;
	private GameObject level_star2_on;
	private GameObject level_star3_on;
	private GameObject winlose_logo_lose;
	private GameObject winlose_logo_win;
	private Saber.Info.LevelInfo level;
	private Saber.Info.TaskInfo ts1;
	private Saber.Info.TaskInfo ts2;
	private Saber.Info.TaskInfo ts3;
	public UILabel txt;
	public UISprite[] zhaxingxing;
	GameObject bottomline;

	/// <summary>
	/// Guards init so the subtree search and environment lookup run only once, on the first setInfo
	/// call.
	/// </summary>
	bool isinit=true;

	bool getBool (object t) {
		return (bool)t;
	}

	void OnEnable () {
		// Until setInfo has run, info is null and the found fields such as bottomline are still
		// unset, so OnEnable must stop here.
		if (info == null) {
            	return;
        	}
        	testAndroid.showFeatureview ();
		// The bottom line is shown only while the environment's AddFree flag is true.
		bottomline.active=environment.AddFree;
		if (getBool(info["1"])) {
			winlose_logo_win.SetActiveRecursively (true);
			txt.text = "NEXT BATTLE";
			level_star1_on.active = true;
			if (getBool(info["2"])) {
			level_star2_on.active = true;
			}
			if (getBool(info["3"])) {
				level_star3_on.active = true;
			}
		} else {
			txt.text = "RESTART";
			winlose_logo_lose.SetActiveRecursively (true);
		}
	}

	void init () {
		if (isinit) {
			isinit=false;
			find (transform);
			environment = Saber.Constant.MyEnvironment.GetInstance ();
		}
	}

	/// <summary>
	/// Walks the whole subtree depth-first and matches by substring, so any object whose name
	/// contains a key is bound. When several match, the last one visited wins.
	/// </summary>
	void find (Transform t) {
		if (t.name.Contains ("level_star1_on")) {
			level_star1_on = t.gameObject;
		}
		if (t.name.Contains ("level_star2_on")) {
			level_star2_on = t.gameObject;
		}
		if (t.name.Contains ("level_star3_on")) {
			level_star3_on = t.gameObject;
		}
		if (t.name.Contains ("winlose_logo_lose")) {
			winlose_logo_lose = t.gameObject;
		}
		if (t.name.Contains ("winlose_logo_win")) {
			winlose_logo_win = t.gameObject;
		}
		if (t.name.Contains ("bottomline")) {
			bottomline=t.gameObject;
		}
		if (t.name.Contains("diiamond_count_txt")) {
			diiamond_count_txt = t.GetComponent<UILabel>();
		}
		if (t.name.Contains("cash_count_txt")) {
			cash_count_txt = t.GetComponent<UILabel>();
		}
		if (t.name.Contains("level_name")) {
			level_name = t.GetComponent<UILabel>();
		}
		if (t.name.Contains("task1_txt")) {
			task1_txt = t.GetComponent<UILabel>();
		}
		if (t.name.Contains("task2_txt")) {
			task2_txt = t.GetComponent<UILabel>();
		}
		if (t.name.Contains("task3_txt")) {
			task3_txt = t.GetComponent<UILabel>();
		}
		for (int i=0;i<t.GetChildCount ();i++) {
			find (t.GetChild(i));
		}
	}
	
	void OnDisable () {
        testAndroid.hideFeatureview ();
	}
	
	void OnDestroy () {
        testAndroid.hideFeatureview ();
	}
	
	public void setInfo (Dictionary<string,object> info) {
		init ();
		this.info=info;
		level = environment.getLevel();
		ts1=environment.getTask (level.task_1);
		ts2=environment.getTask (level.task_2);
		ts3=environment.getTask (level.task_3);
		task1_txt.text=ts1.description;
		task2_txt.text=ts2.description;
		task3_txt.text=ts3.description;
		level_name.text=level.name;
		// Both reward labels read 0 unless this is the level's first completion below.
		cash_count_txt.text=string.Empty+0;
		diiamond_count_txt.text="0";
		// star counts the earned stars: 1 for the win plus one each for "2" and "3". For example,
		// a win with "2" true and "3" false gives star 2, so Update reveals zhaxingxing[0] and
		// [1].
		if (getBool(info["1"])) {
			star=1;
			p=0;
			zha=true;
			// Hidden here so Update can reveal them one by one.
			foreach (UISprite o in zhaxingxing) {
				o.alpha=0;
			}
			// Cash and the diamond are shown, and LevelComplete is called, only while the level's
			// complete value is not 1.
			if (level.complete!=1) {
				environment.LevelComplete ();
				cash_count_txt.text=string.Empty+level.cash;
				diiamond_count_txt.text="1";
			}
			level.star_1=1;
			if (getBool(info["2"])) {
				level.star_2=1;
			star++;
			}
			if (getBool(info["3"])) {
				level.star_3=1;
			star++;
			}
			// stars keeps the best result, so a replay with fewer stars never lowers it.
			if (level.stars<star) {
				level.stars=star;
			}
			level.save ();
		}
	}

	public void nextBattle () {
		// On a win, the level advances, except at level 40, which returns to the main page. On a
		// loss Level is unchanged, so Playing restarts the same level.
		if (getBool(info["1"])) {
			if (environment.Level==40) {
          			MainButton.instance.Change (MainUIStatus.MainPage);
          			return;
			}
			environment.Level++;
		}
		MainButton.instance.Change (MainUIStatus.Playing);
	}
	int star;
	bool zha;
	int p;
	float time;
	
	void Update () {
		// time adds up frame time. Each time it passes 0.5 s it resets, shows zhaxingxing[p] and
		// restarts that sprite's TweenScale at 0.25 s, then p moves on. The animation stops when p
		// reaches star. With star 3, the sprites appear at roughly 0.5, 1.0 and 1.5 s.
		if (zha&&info!=null) {
			time+=Time.deltaTime;
			if (time>0.5f) {
				time=0f;
				zhaxingxing[p].alpha=1;
				zhaxingxing[p].GetComponent<TweenScale>().ResetToBeginning ();
				zhaxingxing[p].GetComponent<TweenScale>().duration=0.25f;
				zhaxingxing[p].GetComponent<TweenScale>().enabled=true;
				p++;
				if (p>=star) {
					zha=false;
				}
			}
		}
	}
}
