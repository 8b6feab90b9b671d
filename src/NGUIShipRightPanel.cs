/*
 * Shows the shop-selected ship's ship_info text in a label found by exact name, refreshed each
 * time the panel is enabled.
 */
using UnityEngine;
using Saber.Constant;
public class NGUIShipRightPanel : MonoBehaviour {
	
	private UILabel shipinfo_info_txt;
	// Use this for initialization
	//中部右边
	MyEnvironment en;
	private void find(Transform t)
	{
		for(int i =0;i<t.GetChildCount();i++)
		{
			find(t.GetChild(i));
		}
		if(t.name.Equals("shipinfo_info_txt"))
		{			
			shipinfo_info_txt = t.GetComponent<UILabel>();
		}
	}
	void Awake () {
		find(transform);
		en = MyEnvironment.GetInstance();
	}
	
	void OnEnable(){
		shipinfo_info_txt.text = en.getShopShip().ship_info;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
