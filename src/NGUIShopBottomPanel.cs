/*
 * Shows the purchase area for the ship selected in the shop. OnEnable either marks it as owned
 * through text3 or shows diamond and cash prices with buy buttons. The "add_ship" event switches
 * the panel to the owned state when the added key matches the selected ship.
 */
using UnityEngine;
using Saber.Constant;
using Saber.Info;
public class NGUIShopBottomPanel : MonoBehaviour {
	
	private GameObject text1,text2,jinbi_button,yinbi_button,text3;
	
	private UILabel yinbi_txt,jinbi_txt;
	MyEnvironment en;
	private void find(Transform t)
	{
		for(int i =0;i<t.GetChildCount();i++)
		{
			find(t.GetChild(i));
		}
		if(t.name.Contains("yinbi_txt"))
		{
			yinbi_txt = t.GetComponent<UILabel>();
		}
		if(t.name.Contains("jinbi_txt"))
		{
			jinbi_txt = t.GetComponent<UILabel>();
		}
		if(t.name.Contains("jinbi_button"))
		{
			jinbi_button = t.gameObject;
		}
		if(t.name.Contains("yinbi_button"))
		{
			yinbi_button = t.gameObject;
		}
		if(t.name.Contains("text2"))
		{
			text2 = t.gameObject;
		}
		if(t.name.Contains("text1"))
		{
			text1 = t.gameObject;
		}
		if(t.name.Contains("text3"))
		{
			text3 = t.gameObject;
		}
	}
	// Use this for initialization
	void Awake () {
		find(transform);
		en = MyEnvironment.GetInstance();
		KBEngine.Event.registerOut("add_ship", this, "add_ship");
	}
	void OnDestroy(){
		KBEngine.Event.deregisterOut(this);
	}
	
	public void add_ship(string name)
	{
		if(en.getShopShip().key == name)
		{
			text1.SetActiveRecursively(false);
			text2.SetActiveRecursively(false);
			jinbi_button.SetActiveRecursively(false);
			yinbi_button.SetActiveRecursively(false);
			text3.active = true;
		}
	}
	void OnEnable(){
		ShipInfo s = en.getShopShip();		
		if(s.have == 1)
		{
			text3.active = true;
		}else{
			text3.active = false;
			jinbi_txt.text = s.cost_diamond+"";
			yinbi_txt.text = s.cost_cash+"";
			
			// A depend_on longer than five characters names a prerequisite ship; while that ship
			// is not owned, text1 is shown with only the diamond button.
			if(s.depend_on.Length>5&&en.getShip(s.depend_on).have == 0)
			{
				text1.active = true;
				jinbi_button.SetActiveRecursively(true);
			}	
			else
			{
				text2.active = true;
				jinbi_button.SetActiveRecursively(true);
				// The cash button is shown only when the cash price differs from 999999.
				if(s.cost_cash != 999999)
				{
					yinbi_button.SetActiveRecursively(true);
				}
			}
		}
	}
}
