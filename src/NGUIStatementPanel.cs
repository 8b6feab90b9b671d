/*
 * Shows the end-of-battle statement. Show takes a result dictionary, keeps it and the current
 * ship, and fills the win/lose logos, rewards, combat counts, rank icons and an animated honor
 * bar. OnEnable reapplies ship icon, level and logos from the kept data and shows the feature
 * view, which OnDisable and OnDestroy hide. Awake binds every widget once by name through find.
 */
using UnityEngine;
using System.Collections.Generic;
using Saber.Constant;
using Saber.Info;
public class NGUIStatementPanel : MonoBehaviour {


	private UILabel cash_count,diamond_count,pvp_count,damage_count,kills_count,hits_count,death_count,honor0,honor1,honor_plus,
				cash_mvp_txt,diamond_mvp_txt,pvp_mvp_txt;		
	
	private MyEnvironment environment;
#region 统计 public
	
	public GameObject ship_type_ca,ship_type_bb,ship_type_dd,winlose_logo_lose,winlose_logo_win,mvp_panel;
	private UILabel ship_name;
	public  GameObject[] lvs = new GameObject[7];
#endregion
	
	#region honor 
	private TweenStretch honor_progress_1;
	#endregion 
	private Dictionary<string, object> tt;
	private UISprite honor_rank_0,honor_rank_1;
	private ShipInfo s;
	private bool mvp;
	private GameObject bottomline;
	void OnDestory()
	{
	}
	private bool found = true;
	void Awake()
	{
		if(found)
		{
			find(transform);
			found= false;
		}
		/*environment*/
		environment = MyEnvironment.GetInstance();
	}

	private void find(Transform t)
	{
		
			//find statement
		if(t.name.EndsWith("_txt"))
		{
			if(t.name.StartsWith("honor0"))
			{
				honor0 = t.GetComponent<UILabel>();				
			}
			if(t.name.StartsWith("honor1"))
			{
				honor1 = t.GetComponent<UILabel>();				
			}
			if(t.name.StartsWith("honor_plus"))
			{
				honor_plus = t.GetComponent<UILabel>();				
			}
			if(t.name.StartsWith("cash_count"))
			{
				cash_count = t.GetComponent<UILabel>();				
			}
			if(t.name.StartsWith("death_count"))
			{
				death_count = t.GetComponent<UILabel>();				
			}
			if(t.name.StartsWith("hits_count"))
			{
				hits_count = t.GetComponent<UILabel>();				
			}
			if(t.name.StartsWith("kills_count"))
			{
				kills_count = t.GetComponent<UILabel>();				
			}
			if(t.name.StartsWith("damage_count"))
			{
				damage_count = t.GetComponent<UILabel>();				
			}
			if(t.name.StartsWith("pvp_count"))
			{
				pvp_count = t.GetComponent<UILabel>();				
			}
			if(t.name.StartsWith("diamond_count"))
			{
				diamond_count = t.GetComponent<UILabel>();				
			}
			
			if(t.name.StartsWith("cash_mvp_txt"))
			{
				cash_mvp_txt = t.GetComponent<UILabel>();				
			}
			if(t.name.StartsWith("pvp_mvp_txt"))
			{
				pvp_mvp_txt = t.GetComponent<UILabel>();				
			}
			if(t.name.StartsWith("diamond_mvp_txt"))
			{
				diamond_mvp_txt = t.GetComponent<UILabel>();				
			}
		}
		if(t.name.Contains("mvp_panel"))
		{
			mvp_panel = t.gameObject;
		}
		if(t.name.Contains("bottomline"))
		{
			bottomline = t.gameObject;
		}
		if(t.name.Equals("honor_rank_0"))
		{
			honor_rank_0 = t.GetComponent<UISprite>();
		}
		if(t.name.Equals("honor_rank_1"))
		{
			honor_rank_1 = t.GetComponent<UISprite>();
		}
		if(t.name.Equals("winlose_logo_lose"))
		{
			winlose_logo_lose = t.gameObject;
		}
		if(t.name.Equals("winlose_logo_win"))
		{
			winlose_logo_win = t.gameObject;
		}
		
		if(t.name.Equals("ship_name"))
		{
			ship_name = t.GetComponent<UILabel>();
		}
		
		//honor bar
		if(t.name.Equals("honor_progress_1"))
		{
			honor_progress_1 = t.GetComponent<TweenStretch>();
		}
		if(t.name.Equals("ship_type_ca"))
		{
			ship_type_ca = t.gameObject;
		}
		if(t.name.Equals("ship_type_bb"))
		{
			ship_type_bb = t.gameObject;
		}
		if(t.name.Equals("ship_type_dd"))
		{
			ship_type_dd = t.gameObject;
		}
		if(t.name.Contains("ship_lv_"))
		{
			// The number in a "ship_lv_" name must be 0 to 6 to fit lvs.
			lvs[MyUtil.getNum(t.name)] = t.gameObject;
		}
		for(int i =0;i<t.GetChildCount();i++)
		{
		
			find(t.GetChild(i));
		}
	}
	
	void OnEnable()
	{
		// Until Show has stored a result there is nothing to display, so the panel is left
		// unchanged.
		if(tt==null) return;
		
		testAndroid.showFeatureview();
		if(mvp)
		{
			mvp_panel.SetActiveRecursively(true);
		}
		
		int win = (int)tt["win"];
		//ship
		if(s.type.Contains("dd"))
		{
			ship_type_dd.active = true;
		}
		if(s.type.Contains("ca"))
		{
			ship_type_ca.active = true;
		}
		if(s.type.Contains("bb"))
		{
			ship_type_bb.active = true;
		}
		{
			winlose_logo_win.active = win>0;
			winlose_logo_lose.active = !winlose_logo_win.active;
		}
		
		lvs[s.level].active = true;		
		bottomline.active = environment.AddFree;
	}
    
    void OnDisable(){
        testAndroid.hideFeatureview();
    }
    
	void OnDestroy(){
        testAndroid.hideFeatureview();
    }
	
	public void Show(Dictionary<string,object> tt)
	{
		Debug.Log("+++ show NGUIStatement panel");
		this.tt = tt;
		int win;
		
		// The honor bar below treats this as the score after adding this battle's gain
		// tt["pvp_score"].
		int pvp = (int)KBEngine.KBEngineApp.app.player().getDefinedProperty("pvp_score");
		
		mvp = (int)tt["mvp"] ==1;
		
		// jisuan gives the lower and upper bounds of the rank band holding pvp, which label both
		// ends of the honor bar.
		int min = MyUtil.jisuan(pvp)[0];
        int max = MyUtil.jisuan(pvp)[1];
		int rank_id = MyUtil.fenji(pvp);
		honor_rank_0.spriteName = "bg_rank_icon0"+rank_id;
		// The next rank's icon uses the current rank id plus one.
		honor_rank_1.spriteName = "bg_rank_icon0"+(rank_id+1);
		
		win = (int)tt["win"];
		
		
		{
			winlose_logo_win.active = win>0;
			winlose_logo_lose.active = !winlose_logo_win.active;
		}
				
		diamond_count.text = "0";		
		if(mvp)//MVP
		{
			diamond_mvp_txt.text = "+"+3;
			cash_mvp_txt.text = "+"+200;
			pvp_mvp_txt.text = "+"+5;
			pvp_count.text = ""+((int)tt["pvp_score"] - 5);
			cash_count.text = ""+((int)tt["cash"] - 200);
		}
		else
		{
			
			mvp_panel.SetActiveRecursively(false);
			
			pvp_count.text = ""+tt["pvp_score"];
			cash_count.text = ""+tt["cash"];
		}
		{
			damage_count.text = ""+tt["damage"];
			kills_count.text = ""+tt["kills"];
			hits_count.text = ""+tt["hit_time"];
			death_count.text =  ""+tt["death"];

			honor0.text = ""+min;
			honor1.text = ""+max;
			honor_plus.text = ""+tt["pvp_score"];
		}
		
		s = environment.getShip();
		// All type icons are cleared first so only the current ship's type stays visible.
		ship_type_dd.active = false;
		ship_type_ca.active = false;
		ship_type_bb.active = false;
					//ship
		if(s.type.Contains("dd"))
		{
			ship_type_dd.active = true;
		}
		if(s.type.Contains("ca"))
		{
			ship_type_ca.active = true;
		}
		if(s.type.Contains("bb"))
		{
			ship_type_bb.active = true;
		}
		
		// Clears level markers 1 to 6; index 0 is left as it is.
		for(int i=1; i<7; ++i)
		{
			lvs[i].active=false;
		}
		lvs[s.level].active = true;
		ship_name.text = environment.getShip().name;
		{
			// Example: min 100, max 200, pvp 150 and gain 10 give from 0.5 and to 0.4, so the
			// tween, whose from and to are deliberately crossed, grows the bar from 0.4 up to 0.5
			// to show the gain.
			float from = (pvp-min)*1.0f/(max-min);
			float to = (pvp-min-(int)tt["pvp_score"])*1.0f/(max-min);
			honor_progress_1.from = new Vector2(to, honor_progress_1.to.y);
			honor_progress_1.to = new Vector2(from, honor_progress_1.to.y);
			
			
			honor_progress_1.duration = 0.5f;
			honor_progress_1.delay = 0.5f;
			// Reset before enabling so the bar replays from its start after a 0.5 s delay, lasting
			// 0.5 s.
			honor_progress_1.ResetToBeginning();
			honor_progress_1.enabled= true;
			
		}
	}
	
}
