/*
 * Shows the current ship's name and one of three type icons, bound by "dd", "bb" or "ca" suffix
 * under "main_ship_type" objects; OnEnable reruns whenever MyEnvironment reports a ship change.
 */
using UnityEngine;
using Saber.Info;
using Saber.Constant;
public class NGUIShipInfo : MonoBehaviour {

	private GameObject dd,bb,ca;
	private UILabel id;
	private MyEnvironment en;
	
	private void find(Transform t)
	{
		for(int i =0;i<t.GetChildCount();i++)
		{
			find(t.GetChild(i));
		}
		if(t.name.Contains("main_ship_type"))
		{
			if(t.name.EndsWith("dd"))
			{
				dd = t.gameObject;
			}
			if(t.name.EndsWith("bb"))
			{
				bb = t.gameObject;
			}
			if(t.name.EndsWith("ca"))
			{
				ca = t.gameObject;
			}
		}
		else if(t.name.Equals("main_ship_name_txt"))
		{
			id = t.GetComponent<UILabel>();
		}
	}
	// Use this for initialization
	void Awake () {
		find(transform);
		en = MyEnvironment.GetInstance();
		en.onshipchange+=shipChange;
	}
	void OnDestroy()
	{
		en.onshipchange-=shipChange;
	}
	void shipChange(int t)
	{
		OnEnable();
	}
	void OnEnable()
	{

		ShipInfo s = en.getShip();
		id.text = s.name;
		// Each matching type hides the other two, and the chosen icon copies this object's own
		// active state, so a change while hidden keeps it off.
		if(s.type.Contains("dd"))
		{
			dd.active = gameObject.active;
			ca.active = false;
			bb.active = false;
		}
		if(s.type.Contains("ca"))
		{
			ca.active = gameObject.active;
			dd.active = false;
			bb.active = false;
		}
		if(s.type.Contains("bb"))
		{
			bb.active = gameObject.active;
			dd.active = false;
			ca.active = false;
		}
	}
}
