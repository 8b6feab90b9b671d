/*
 * Shop entry for the ship named by its GameObject. Awake looks up that ship and, when depend_on is
 * longer than two characters, the ship it depends on. It then gathers arrow sprites, the owned
 * sprite, its own background sprite and all child mesh renderers, inactive ones included. OnEnable
 * shows owned ships with coloured arrows and no models. Unowned ships are darkened until their
 * dependency is owned, and show models only when a dependency exists whose have is not 0. click
 * sets the shop's current ship.
 */
using UnityEngine;
using Saber.Info;
using Saber.Constant;
using KBEngine;
using System;

public class NGUIShopItem : MonoBehaviour
{
	private string id;
	private ShipInfo ship;
	private ShipInfo dp;
	
	private MyEnvironment en;
	
	private System.Collections.Generic.List<UISprite> arrow;
	
	private UISprite owned;
	
	private UISprite bg;
	
	private MainButton ui;
	
	private MeshRenderer[] meshs;
	
	private void find(Transform t)
	{
		if(t.name.Contains("arrow"))
			arrow.Add(t.GetComponent<UISprite>());
		if(t.name.Contains("owned"))
			owned = t.GetComponent<UISprite>();
		for(int i = 0;i < t.GetChildCount();i++)
			find(t.GetChild(i));
	}
	
	private void Awake ()
	{
		id = name;
		en = MyEnvironment.GetInstance();
		arrow = new System.Collections.Generic.List<UISprite>();
		ship = en.getShip(id);
		if(ship.depend_on.Length > 2)
			dp = en.getShip(ship.depend_on);
		find(transform);
		bg = GetComponent<UISprite>();
		meshs = GetComponentsInChildren<MeshRenderer>(true);
	}
	
	private void Start ()
	{
		ui = MainButton.instance;
		int num = MainButton.instance.chuans[id];
		bg.spriteName = "ship0"+num;
		if(num > 9)
			bg.spriteName = "ship"+num;
		// OnEnable returns early until ui is set, so it is run here once ui exists.
		OnEnable();
	}
	
	private void OnDestroy()
	{
	}
	
	public void click()
	{
		en.shop_ship = ui.chuans[id];
	}
	
	
	private void OnEnable ()
	{
		if(ui == null) //如果ui还没有被创建，则不改变ui
			return;
		
		if(ship.have == 1)
		{
			foreach(UISprite i in arrow)
			{
				i.color = ui.arrow;
			}
			owned.enabled = true;
			//设置船的图片
			bg.color = Color.white;
			//隐藏船模型
			foreach(MeshRenderer i in meshs)
			{
				i.enabled = false;
			}
			
		}
		else // 否则,设置ui，
		{
			foreach(UISprite i in arrow)
			{
				i.color = Color.white;
			}
			owned.enabled = false;
			//如果此船依赖于另一只船
			if(dp == null || dp.have == 1)
			{
				//显示出来
				bg.color = Color.white;
			}
			else
			{
				bg.color = Color.black;
			}
			if(dp == null || dp.have == 0)
			{
				foreach(MeshRenderer i in meshs)
				{
					i.enabled = false;
				}
			}
			else
			{
				foreach(MeshRenderer i in meshs)
				{
					i.enabled = true;
				}
			}
		}
		
	}
}
