/*
 * Fills the player statistics panel. When connected, OnEnable reads the Account's defined
 * properties and derives accuracy and per-season averages. It writes all of these through
 * FileUtils. When offline, it reads them back from there, or falls back to starting defaults.
 * Either way it then fills the labels, flag, ship and rank sprites and the progress bar. The
 * pvp_score bounds come from MyUtil.jisuan and the rank from MyUtil.fenji.
 */
using UnityEngine;
using Saber.Info;
using Saber.Constant;

public class NGUIInfoPanel : MonoBehaviour {
	private UILabel season_txt;
	private UILabel win_season_txt;
	private UILabel average_kill_txt;
	private UILabel max_damage_txt;
	private UILabel mvp_time_txt;
	private UILabel pvp_score_txt;
	private UILabel average_damage_txt;
	private UILabel kills_txt;
	private UILabel accuracy_txt;
	private UILabel name_txt;
	private UILabel badge_txt;
	private UIStretch honor_progress_1;
	private UISprite flag_icon;
	private UISprite ship_icon;
	private UISprite honor_rank_0;
	private UISprite honor_rank_1;
	private UISprite badge_icon;
	private FileUtils file;
	private MyEnvironment en;
	private int season;
	private int win_season;
	private int death;
	private int max_damage;
	private int mvp_time;
	private int pvp_score;
	private int kills;
	private int hit_time;
	private int shoot_time;
	private int damage;
	private float accuracy;
	private float average_damage;
	private float average_kill;
	private string name;
	private string last_ship;

	void Awake () {
        	find(transform);
		file = FileUtils.getInstance();
		en = MyEnvironment.GetInstance ();
	}

	/// <summary>
	/// Names containing "txt" are bound by prefix, so a "txt" label whose name starts with "name"
	/// becomes name_txt. The remaining fields use exact names or substrings. If several objects
	/// match, the last one visited wins.
	/// </summary>
	void find (Transform t){
		if (t.name.Contains ("txt")) {
			if (t.name.StartsWith ("season_txt")) {
				season_txt=t.GetComponent<UILabel>();
			}
			if (t.name.StartsWith ("win_season")) {
				win_season_txt=t.GetComponent <UILabel>();
			}
			if (t.name.StartsWith ("average_kill_txt")) {
				average_kill_txt=t.GetComponent<UILabel>();
			}
			if (t.name.StartsWith ("max_damage")) {
				max_damage_txt=t.GetComponent<UILabel>();
			}
			if (t.name.StartsWith ("mvp_time")) {
				mvp_time_txt=t.GetComponent<UILabel>();
			}
			if (t.name.StartsWith ("pvp_score")) {
				pvp_score_txt=t.GetComponent<UILabel>();
			}
			if (t.name.StartsWith ("average_damage")) {
				average_damage_txt=t.GetComponent <UILabel>();
			}
			if (t.name.StartsWith ("kills")) {
				kills_txt=t.GetComponent<UILabel>();
			}
			if (t.name.StartsWith ("accuracy")) {
				accuracy_txt=t.GetComponent <UILabel>();
			}
			if (t.name.StartsWith ("name")) {
				name_txt=t.GetComponent<UILabel>();
			}
			if (t.name.StartsWith ("badge_txt")) {
				badge_txt=t.GetComponent<UILabel>();
			}
		}
		if (t.name.Equals ("badge_icon")) {
			badge_icon=t.GetComponent<UISprite>();
		}
		if (t.name.Equals ("honor_rank_0")) {
			honor_rank_0 = t.GetComponent<UISprite>();
		}
		if (t.name.Equals ("honor_rank_1")) {
			honor_rank_1 = t.GetComponent<UISprite>();
		}
		if (t.name.Contains ("ship_icon")) {
			ship_icon = t.GetComponent<UISprite>();
		}
		if (t.name.Contains("flag_icon")) {
			flag_icon = t.GetComponent<UISprite>();
		}
		if (t.name.Equals ("honor_progress_1")) {
			honor_progress_1=t.GetComponent<UIStretch>();
		}
		for (int i=0;i<t.GetChildCount();i++) {
			find(t.GetChild(i));
		}
	}

	/// <summary>
	/// Floats are floored for display, so 87.6 shows as "87". Every other value uses its own
	/// ToString.
	/// </summary>
	string ToString (object a) {
		if (a is float) {
			return Mathf.FloorToInt((float)a).ToString();
		}
		return a.ToString();
	}				

	void OnEnable () {
		// Live values are used only when the app exists, is connected and its player is an
		// Account. Otherwise the cached values are used.
		if (KBEngine.KBEngineApp.app!=null&&KBEngine.KBEngineApp.app.isConnect()&&KBEngine.KBEngineApp.app.player()!=null&&KBEngine.KBEngineApp.app.player() is KBEngine.Account) {
			season=(int)KBEngine.KBEngineApp.app.player().getDefinedProperty("season");
			win_season=(int)KBEngine.KBEngineApp.app.player().getDefinedProperty("win_season");
			death=(int)KBEngine.KBEngineApp.app.player().getDefinedProperty("death");
			max_damage=(int)KBEngine.KBEngineApp.app.player().getDefinedProperty("max_damage");
			mvp_time=(int)KBEngine.KBEngineApp.app.player().getDefinedProperty("mvp_time");
			pvp_score=(int)KBEngine.KBEngineApp.app.player().getDefinedProperty("pvp_score");
			kills=(int)KBEngine.KBEngineApp.app.player().getDefinedProperty("kills");
			hit_time=(int)KBEngine.KBEngineApp.app.player().getDefinedProperty("hit_time");
			shoot_time=(int)KBEngine.KBEngineApp.app.player().getDefinedProperty("shoot_time");
			damage=(int)KBEngine.KBEngineApp.app.player().getDefinedProperty("damage");
			name=KBEngine.KBEngineApp.app.player().getDefinedProperty("name").ToString();
			// Without a MainButton the ship number falls back to 1. Otherwise chuans maps the
			// last_ship property's text to a number.
			int chuan = 1;
			if (MainButton.instance!=null) {
				chuan = MainButton.instance.chuans[KBEngine.KBEngineApp.app.player().getDefinedProperty("last_ship").ToString()];
			}
			// Builds a two-digit sprite name: 7 gives "ship07" and 12 gives "ship12".
			last_ship="ship0"+chuan;
			if (chuan>9) {
				last_ship="ship"+chuan;
			}
			// Accuracy is a percentage. For example, 45 hits from 60 shots gives 75. With zero
			// shots it is 0, so there is no division by zero.
			if (shoot_time==0) {
				accuracy=0;
			}
			else {
				accuracy=(float)hit_time*100/shoot_time;
			}
			// Damage and kills are averaged per season. With no seasons both averages are 0.
			if (season==0) {
				average_damage=0;
				average_kill=0;
			}
			else {
				average_damage=(float)damage/season;
				average_kill=(float)kills/season;
			}
			// Writes each value under its own key so a later offline open can show the last values
			// seen.
			file.WriteFile("season",season);
			file.WriteFile("win_season",win_season);
			file.WriteFile("death",death);
			file.WriteFile("max_damage",max_damage);
			file.WriteFile("mvp_time",mvp_time);
			file.WriteFile("pvp_score",pvp_score);
			file.WriteFile("kills",kills);
			file.WriteFile("hit_time",hit_time);
			file.WriteFile("shoot_time",shoot_time);
			file.WriteFile("damage",damage);
			file.WriteFile("accuracy",accuracy);
			file.WriteFile("average_damage",average_damage);
			file.WriteFile("average_kill",average_kill);
			file.WriteFile("last_ship",last_ship);
		}
		else {
			// The presence of the "season" key decides whether the cached values are read back.
			if (file.ReadFile("season")!=null) {
				season=file.ReadInt("season");
				win_season=file.ReadInt("win_season");
				death=file.ReadInt("death");
				max_damage=file.ReadInt("max_damage");
				mvp_time=file.ReadInt("mvp_time");
				pvp_score=file.ReadInt("pvp_score");
				kills=file.ReadInt("kills");
				hit_time=file.ReadInt("hit_time");
				shoot_time=file.ReadInt("shoot_time");
				damage=file.ReadInt("damage");
				accuracy=file.ReadFloat("accuracy");
				average_damage=file.ReadFloat("average_damage");
				average_kill=file.ReadFloat("average_kill");
				name=file.ReadFile("name");
				last_ship=file.ReadFile("last_ship");
			}
			else {
				// Starting values: pvp_score is 1000 and every other number is 0. name and
				// last_ship keep whatever they already held.
				season=0;
	            		win_season=0;
        	    		death=0;
            			max_damage=0;
            			mvp_time=0;
            			pvp_score=1000;
            			kills=0;
            			hit_time=0;
            			shoot_time=0;
            			damage=0;
            			accuracy=0;
            			average_damage=0;
            			average_kill=0;
			}
		}
		name_txt.text=name;
		season_txt.text=ToString(season);
        	win_season_txt.text=ToString(win_season);
        	average_kill_txt.text=ToString(average_kill);
        	max_damage_txt.text=ToString(max_damage);
        	mvp_time_txt.text=ToString(mvp_time);
        	average_damage_txt.text=ToString(average_damage);//显示场均伤害
		// MyEnvironment.Flag is used as an index into NGUIFlagInfoPanel.flag_names.
		flag_icon.spriteName=NGUIFlagInfoPanel.flag_names[MyEnvironment.GetInstance ().Flag];
		ship_icon.spriteName=last_ship;
        	kills_txt.text=ToString(kills);
		// The first two elements from jisuan serve as the lower and upper bounds of the score bar;
		// the upper bound also appears after the slash.
		int min = MyUtil.jisuan(pvp_score)[0];
		int max = MyUtil.jisuan(pvp_score)[1];
		pvp_score_txt.text=ToString(pvp_score)+"/"+max;
		int rank_id = MyUtil.fenji(pvp_score);
		// The current rank's icon is drawn for rank_id, and the next rank's icon for rank_id+1.
		honor_rank_0.spriteName="bg_rank_icon0"+rank_id;
		badge_icon.spriteName= "bg_rank_icon0"+rank_id;
		honor_rank_1.spriteName="bg_rank_icon0"+(rank_id+1);
		// The bar width is the score's fraction between the bounds. With min 1000, max 1200 and a
		// score of 1100, the width is 0.5. The height is kept.
		honor_progress_1.relativeSize=new Vector2((float)(pvp_score-min)/(max-min),honor_progress_1.relativeSize.y);
		badge_txt.text=en.getRankReward (rank_id).rank_name;
        	// Accuracy is floored before the percent sign is added, so 66.7 shows as "66%".
        	accuracy_txt.text=ToString(accuracy)+"%";
    	}
    }
