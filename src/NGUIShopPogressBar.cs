/*
 * Fills one stat bar for the shop-selected ship, picked by the type field. change reads the ship's
 * level for that stat group from ship_level, looks up the stat at that level and expresses it as a
 * percentage of a static reference value. It writes the floored percentage to the label and the
 * fraction to the bar's relative width.
 */
using UnityEngine;
using Saber.Constant;
using Saber.Info;
public class NGUIShopPogressBar : MonoBehaviour {

	/// <summary>
	/// Reference values that count as 100 percent; for Accuracy and Reload a smaller ship value
	/// scores higher.
	/// </summary>
	public static float Guns = 1300, 
						Torpedo = 2500
						,HP = 25000
						,Accuracy = 0.05f
						,Reload = 1f
						,FireRange = 14f
						,Speed =0.3f
						,Steering = 16f;
	
	public PogressType type;
	private UIStretch ps1;
	private UILabel num_text;
	private MyEnvironment en;
	private ShipInfo ship;
	private void find(Transform t)
	{
		if(t.name.Contains("progress_1"))
		{
			ps1 = t.GetComponent<UIStretch>();
		}
		if(t.name.Contains("num_txt"))
		{
			num_text = t.GetComponent<UILabel>();
		}
		
		for(int i = 0;i<t.GetChildCount();i++)
		{
			find(t.GetChild(i));
		}
	}
	void OnDestory()
	{
		
	}
	void Awake () {
		en = MyEnvironment.GetInstance();
		find(transform);		
	}
	
	void OnEnable()
	{
		change();
	}
	private void change()
	{
		if(en==null)
			en = MyEnvironment.GetInstance();
		ship = en.getShopShip();
		
		float num = 0;
		int lv=0;
		switch(type)  
		{
			case PogressType.Guns:
				lv = ship.ship_level[0];
				num = ship.gun_maxdmg_list[lv]*100/Guns;
				break;
			case PogressType.Torpedo:
				lv = ship.ship_level[0];
				num = ship.yulei_dmg_list[lv]*100/Torpedo;
				break;
			case PogressType.HP:
				lv = ship.ship_level[1];
				num = ship.hp_list[lv]*100/HP;
				break;
			case PogressType.Accuracy:
				lv = ship.ship_level[3];
				// Inverted ratio, e.g. an offset of 0.1 against the 0.05 reference gives 50.
				num = Accuracy*100/ship.offset_list[lv];
				break;
			case PogressType.Reload:
				lv = ship.ship_level[3];
				num = Reload*100/ship.reload_list[lv];
				break;
			case PogressType.FireRange:
				lv = ship.ship_level[3];
				num = ship.attack_distance_list[lv]*100/FireRange;
				break;
			case PogressType.Speed:
				lv = ship.ship_level[2];
				num = ship.speed_list[lv]*100/Speed;
				break;
			case PogressType.Steering:
				lv = ship.ship_level[2];
				num = ship.angle_speed_list[lv]*100/Steering;
				break;
			
		}		
		num_text.text = Mathf.FloorToInt(num)+"";
		// A value above its reference gives more than 100 and a bar wider than full.
		ps1.relativeSize = new Vector2(num/100,ps1.relativeSize.y);
	}
}
