/*
 * Upgrade slot for one system of the selected ship. It refreshes on "OnShipUpgrade" and on enable
 * by reading the system's level for that ship. If active, it highlights itself when it is the
 * chosen system and shows the max marker at level 4 or above, otherwise the arrow. OnClick makes
 * it the chosen system.
 */
using System;
using UnityEngine;
using KBEngine;
using Saber.Constant;
using Saber.Info;

public class NGUIUpgradeItem : MonoBehaviour
{
	public int num;
	public int grade;
	public GameObject max;
	public GameObject chosed;
	public GameObject arrow;
	
	private MyEnvironment en;
	
	private void Awake ()
	{
		en = MyEnvironment.GetInstance();
		Event.registerOut("OnShipUpgrade",this,"OnShipUpgrade");
		en.onsystemchange += onsystemchange;
		find(transform.parent);
	}
	
	private void OnDestroy()
	{
		Event.deregisterOut(this);
		en.onsystemchange -= onsystemchange;
	}
	
	private void onsystemchange(int num)
	{
		chosed.active = num == this.num;
	}
	
	private void find(Transform t)
	{
		if(t.name.Contains("max"))
			max = t.gameObject;
		if(t.name.Contains("chosed"))
			chosed = t.gameObject;
		if(t.name.Contains("arrow"))
			arrow = t.gameObject;
		for(int i = 0;i < t.GetChildCount();i++)
		{
			find(t.GetChild(i));
		}
	}
	
	public void OnShipUpgrade()
	{
		if(gameObject == null)
		{
			return;
		}
		// Ship is 1-based, hence the -1 into ship_names.
		ShipInfo ship = en.getShip(MainButton.ship_names[en.Ship-1]);
		grade = ship.ship_level[num];
		if(!gameObject.active)
		{
			return;
		}
		onsystemchange(en.ChosedSystem);
		max.active = grade >= 4;
		arrow.active = grade < 4;
	}
	
	private void OnEnable()
	{
		OnShipUpgrade();
	}
	
	public void OnClick()
	{
		en.ChosedSystem = num;
	}
}
