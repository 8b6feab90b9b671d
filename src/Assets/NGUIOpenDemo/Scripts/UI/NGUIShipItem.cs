/*
 * Ship selection entry. Awake subscribes to the environment's ship-change callback and finds its
 * child objects by exact name. OnEnable, for a positive num, marks whether this is the selected
 * ship, resets its height for the entrance animation and sets the ship sprite. It also shows the
 * upgrade marker while any of the first four levels is below 4. Click makes this ship the selected
 * one.
 */
using UnityEngine;
using Saber.Constant;
using Saber.Info;

public class NGUIShipItem : MonoBehaviour
{
	public int num;

	public GameObject chosed;
	public GameObject always_show;
	private bool has_init;
	
	public GameObject upgrade;
	
	private MyEnvironment environment = MyEnvironment.GetInstance();
	
	private UISprite icon;
	
	private bool first;
	
	private ShipInfo sh;
	
	private void find(Transform t)
	{
		for(int i = 0;i < t.GetChildCount();i++)
			find(t.GetChild(i));
		if(t.name.Equals("main_chosed_bg"))
			chosed = t.gameObject;
		if(t.name.Equals("always_show"))
			always_show = t.gameObject;
		if(t.name.Equals("main_ship_icon"))
			icon = t.GetComponent<UISprite>();
		if(t.name.Contains("upgrade"))
			upgrade = t.gameObject;
	}
	
	private void init()
	{
		if(has_init)
			return;
		find(transform);
	}

	private void shipChange(int num)
	{
		// An inactive entry is never marked chosen.
		chosed.active = num == this.num && gameObject.active;
	}
	
	public void Awake()
	{
		environment = MyEnvironment.GetInstance();
		environment.onshipchange += shipChange;
		init();
		first = true;
	}
	
	public void OnEnable()
	{
 		if(num <= 0)
			return;
		init();
		always_show.SetActiveRecursively(gameObject.active);
		//设置是否为选择的船的item（显示效果不同）
		chosed.active = environment.Ship == num;

		//设置item位置.让其出现的时候产生动画效果
		transform.localPosition = new Vector3(transform.localPosition.x,-40f,0f);

		//对大于9的船特殊处理
		string name = "ship0"+num ;
		// Numbers are padded to two digits: 7 gives "ship07", 12 gives "ship12".
		if(num > 9)
			name = "ship"+num;
		sh = environment.getShip(num);
		//设置图片
		icon.spriteName = name;
		bool up = false;
		for(int i = 0;i < 4;i++)
		{
			if(sh.ship_level[i]	< 4)
				up = gameObject.active;
		}
		upgrade.active = up;
	}
	
	private void OnDestroy()
	{
		environment.onshipchange -= shipChange;
	}

	public void Click()
	{
		environment.Ship = num;
	}
}
