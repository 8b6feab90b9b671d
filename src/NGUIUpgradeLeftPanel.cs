/*
 * Shows the ship returned by getShip, not the shop selection, on the upgrade screen. Awake binds
 * the type icons, name label and level markers by name and registers for "OnShipUpgrade". OnEnable
 * activates each icon whose type text appears in the ship key, plus the marker at the ship's
 * level.
 */
using UnityEngine;
using Saber.Constant;
using Saber.Info;
public class NGUIUpgradeLeftPanel : MonoBehaviour {
	//一个根据名字自动找GameObject的for循环函数
	MyEnvironment en;
	public GameObject ship_type_ca,ship_type_bb,ship_type_dd;
	ShipInfo ship;
	private UILabel ship_name;
	public  GameObject[] lvs = new GameObject[7];
	
	private void find(Transform t)
	{
		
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
		if(t.name.Equals("ship_name"))
		{
			ship_name = t.GetComponent<UILabel>();
		}
		if(t.name.Contains("ship_lv_"))
		{
			// getNum's result indexes the seven-slot array directly, so level children must be
			// numbered 0 to 6.
			lvs[MyUtil.getNum(t.name)] = t.gameObject;
		}
		
		for(int i =0;i<t.GetChildCount();i++)
		{		
			find(t.GetChild(i));
		}
	}
	
	public void OnShipUpgrade()
	{
		
	}
	
	void OnDestroy()
	{
		KBEngine.Event.deregisterOut(this);
	}
	void Awake()
	{
		en = MyEnvironment.GetInstance();
		find(transform);
		KBEngine.Event.registerOut("OnShipUpgrade", this, "OnShipUpgrade");
	}
	void OnEnable()
	{
		ship = en.getShip();
		string key = ship.key;
		ship_name.text = ship.name;
		if(key.Contains("dd"))
		{
			ship_type_dd.active = true;
		}
		if(key.Contains("ca"))
		{
			ship_type_ca.active = true;
		}
		if(key.Contains("bb"))
		{
			ship_type_bb.active = true;
		}
		lvs[ship.level].active = true;
	}
	// Update is called once per frame
	void Update () {
	}
}
