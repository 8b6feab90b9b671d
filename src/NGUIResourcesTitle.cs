/*
 * Drives the resource title bar. Widgets are bound once by name from the child hierarchy, and
 * Start fills cash, energy, flag and name from the shared MyEnvironment, then subscribes to its
 * resource-change callback and to name, flag and pvp-score events. OnEnable sets the rank icon
 * from the locally stored pvp_score. Update colours the signal icon from network_delay and scrolls
 * pending cash changes, with last_cash1/last_cash2 of zero or more marking a pending change that
 * Update resets to -1. OnDestroy removes both subscriptions.
 */
using UnityEngine;
using Saber.Constant;

public class NGUIResourcesTitle : MonoBehaviour {

	private UILabel name;
	private NumScroll money_1,money_2;
	private UISprite energy_count,rank_icon,flag_icon,signal_icon;
	private GameObject back,setings,main_id_info;
	private MyEnvironment environment;
	private int count;
	private FileUtils file;
	/// <summary>
	/// Guards the hierarchy search so that whichever of Awake or Change runs first performs it
	/// once.
	/// </summary>
	private bool found = true;
	void OnDestroy()
	{
		if(environment!=null)
			environment.onResourcesChange-=refresh;
		
		KBEngine.Event.deregisterOut(this);
	}
	void Awake()
	{
		if(found)
		{
			find(transform);
			found = false;
		}
		file = FileUtils.getInstance();
	}
	void Start () {
		
		environment = MyEnvironment.GetInstance();
		environment.onResourcesChange+=refresh;
		// A non-negative last_cash1 is the value shown before a change, so Start displays it and
		// Update then scrolls to Cash_1.
		if(environment.last_cash1<0)
			money_1.setNum(environment.Cash_1);
		else
			money_1.setNum(environment.last_cash1);
		if(environment.last_cash2<0)
			money_2.setNum(environment.Cash_2);
		else
			money_2.setNum(environment.last_cash2);
		// Energy maps to a 0..1 fill by dividing by 10, e.g. 7 gives 0.7.
		energy_count.fillAmount = environment.Energy/10f;
		flag_icon.spriteName = NGUIFlagInfoPanel.flag_names[environment.Flag];
		name.text = ""+environment.Name;
		
		KBEngine.Event.registerOut("ChangeName", this, "ChangeName");
		KBEngine.Event.registerOut("ChangeFlag", this, "ChangeFlag");
		KBEngine.Event.registerOut("PvpScore", this, "PvpScore");
	}

	void OnEnable()
	{
		//calculate rank
		int pvp_score = file.ReadInt("pvp_score");
		int fenji = MyUtil.fenji(pvp_score);
		rank_icon.spriteName = "bg_rank_icon0"+fenji;
	}
	public void ChangeName(string s)
	{
		name.text =""+s;
	}
	public void ChangeFlag(int s)
	{
		flag_icon.spriteName = NGUIFlagInfoPanel.flag_names[s];
	}

	public void PvpScore(int pvp)
	{
		rank_icon.spriteName = "bg_rank_icon0"+MyUtil.fenji(pvp);
	}
	
	private void find(Transform t)
	{
		// Matching uses Contains, so any descendant whose name holds a key is bound, and a later
		// match overwrites an earlier one.
		if(t.name.Contains("main_id_info"))
		{
			main_id_info = t.gameObject;
		}
		if(t.name.Contains("money1_txt"))
		{
			money_1 = t.GetComponent<NumScroll>();
		}
		if(t.name.Contains("money2_txt"))
		{
			money_2 = t.GetComponent<NumScroll>();
		}
		if(t.name.Contains("name"))
		{
			name = t.GetComponent<UILabel>();
		}
		if(t.name.Contains("back_button"))
		{
			back = t.gameObject;
		}
		if(t.name.Contains("setting"))
		{
			setings = t.gameObject;
		}
		if(t.name.Contains("energy_count"))
		{
			energy_count = t.GetComponent<UISprite>();
		}
		if(t.name.Contains("rank_icon"))
		{
			rank_icon = t.GetComponent<UISprite>();
		}
		if(t.name.Contains("flag_icon"))
		{
			flag_icon = t.GetComponent<UISprite>();
		}
		if(t.name.Contains("signal_icon"))
		{
			signal_icon = t.GetComponent<UISprite>();
		}
		for(int i =0;i<t.GetChildCount();i++)
		{
			find(t.GetChild(i));
		}
	}
	
	public void Change()
	{
		if(found)
		{
			find(transform);
			found = false;
		}
		// Settings and id info show only with the main panel; the back button shows otherwise.
		bool main_active = MainButton.instance.main_panel.active;
		setings.SetActiveRecursively(main_active);
		main_id_info.SetActiveRecursively(main_active);
		back.SetActiveRecursively(!main_active);
	}	
	// Update is called once per frame
	void Update () {
		if(MainButton.instance.start_time<1)
			return;
		// Bands: below 0 is empty, below 500 full green, below 800 at 0.58 yellow, anything higher
		// 0.28 red.
		if(environment.network_delay<0){
			signal_icon.fillAmount = 0;
		}
		else if(environment.network_delay<500){
			signal_icon.fillAmount = 1;
			signal_icon.color = Color.green;
		}
		else if(environment.network_delay<800){
			signal_icon.fillAmount = 0.58f;
			signal_icon.color = Color.yellow;
		}
		else{
			signal_icon.fillAmount = 0.28f;
			signal_icon.color = Color.red;
		}
		
		if(environment.last_cash1 >=0)
		{
			money_1.changeNum(environment.Cash_1);
			environment.last_cash1 = -1;
		}
		if(environment.last_cash2>=0)
		{
			money_2.changeNum(environment.Cash_2);
			environment.last_cash2 = -1;
		}
	}
	private void refresh()
	{
		name.text =""+environment.Name;
		energy_count.fillAmount = environment.Energy/10f;
	}
}
