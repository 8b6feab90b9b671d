/*
 * Scoreboard row bound to one game entity. Awake runs init once, which finds the row's labels and
 * sprites by child name, hides the MVP icon and listens for "MVPGET". setEntity then fills the
 * ship name, ship type icon and flag, and colours the local player's row. Update copies kills,
 * name and deaths from the entity every frame, and the MVP icon appears only when the announced id
 * matches the bound entity.
 */
using System;
using Saber;
using Saber.Info;
using Saber.Constant;
using KBEngine;
using UnityEngine;

public class NGUIPlayerItem : MonoBehaviour
{
	public int num;
	private bool has_init;
	
	private UILabel deathcount;
	private UILabel killcount;
	private UILabel playername;
	private UILabel shipname;
	private UISprite flag;
	private UISprite ship_icon;
	
	private UISprite mvp_icon;
	
	private Entity en;
	
	public Color player_color;
	
	public ShipInfo ship;
	
	private int id;
	
	public void setEntity(Entity en)
	{
		init();
		this.en = en;
		id = en.id;
		// The ship number is the model id modulo 10000, e.g. 10003 gives ship 3; this local
		// shadows the num field.
		int num = int.Parse(en.getDefinedProperty("modelID").ToString()) % 10000;
		if(en.isPlayer())
		{
			shipname.color = killcount.color = playername.color = deathcount.color = player_color;
		}
		ship = MyEnvironment.GetInstance().getShip(num);
		shipname.text = ship.name;
		if(ship.type.Equals("dd"))
		{
			ship_icon.spriteName = "tubiao_quzhu02";
		}
		if(ship.type.Equals("ca"))
		{
			ship_icon.spriteName = "tubiao_xunyang02";
		}
		object flag = en.getDefinedProperty("flag");
		if(flag != null)
		{
			num = int.Parse(flag.ToString());
			this.flag.spriteName = NGUIFlagInfoPanel.flag_names[num];
		}
	}
	
	/// <summary>
	/// Children are searched before the node itself, and any later name match replaces an earlier
	/// one.
	/// </summary>
	private void find(Transform t)
	{
		for(int i = 0;i < t.GetChildCount();i++)
			find(t.GetChild(i));
		if(t.name.Contains("shipname"))
			shipname = t.GetComponent<UILabel>();
		if(t.name.Contains("playername"))
			playername = t.GetComponent<UILabel>();
		if(t.name.Contains("killcount"))
			killcount = t.GetComponent<UILabel>();
		if(t.name.Contains("deathcount"))
			deathcount = t.GetComponent<UILabel>();
		if(t.name.Contains("flag"))
			flag = t.GetComponent<UISprite>();
		if(t.name.Contains("ship_icon"))
			ship_icon = t.GetComponent<UISprite>();
		if(t.name.Contains("mvp_icon"))
			mvp_icon = t.GetComponent<UISprite>();
	}
	
	private void init()
	{
		// setEntity calls init too, so this guard keeps lookup and event registration to once,
		// whichever runs first.
		if(has_init)
			return;
		has_init = true;
		num = MyUtil.getNum(name);
		find(transform);
		if(mvp_icon != null)
			mvp_icon.alpha = 0f;
		Event.registerOut("MVPGET",this,"MVPGET");
	}
	
	public void OnDestroy()
	{
		Event.deregisterOut(this);
	}
	
	public void Awake()
	{
		init();
	}
	
	public void MVPGET(int mvp_id)
	{
		if(mvp_id == id && mvp_icon != null)
		{
			mvp_icon.alpha = 1f;
		}
	}
	
	public void Update()
	{
		if(en != null)
		{
			killcount.text = en.getDefinedProperty("kills").ToString();
			playername.text = en.getDefinedProperty("name").ToString();
			deathcount.text = en.getDefinedProperty("death").ToString();
		}
	}
}
