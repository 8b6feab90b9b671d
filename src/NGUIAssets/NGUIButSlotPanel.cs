/*
 * Shows the energy refill price and countdown. The values come each frame from the energy
 * properties of the connected KBEngine Account.
 */
using UnityEngine;

public class NGUIButSlotPanel : MonoBehaviour {

	private UILabel price_txt;
	private UILabel time_txt;

	private int energy=0;
	// Use this for initialization
	void Awake () {
        	find(transform);
	}
	/// <summary>
	/// Only objects whose names contain "txt" are checked for the two labels; the search still
	/// descends through every child.
	/// </summary>
	void find(Transform t)
	{
		if (t.name.Contains("txt"))
		{
			if (t.name.Contains("price_txt"))
				price_txt=t.GetComponent<UILabel>();

			if (t.name.Contains("time_txt"))
				time_txt=t.GetComponent<UILabel>();

		}
		for(int i=0;i<t.GetChildCount();i++)
		{
			find(t.GetChild(i));
		}
    	}
	
	double energy_time=0;
	double now_time=0;
	void Update () {
		if (KBEngine.KBEngineApp.app.isConnect()&&KBEngine.KBEngineApp.app.player()!=null&&KBEngine.KBEngineApp.app.player() is KBEngine.Account) {
			energy=(int)KBEngine.KBEngineApp.app.player().getDefinedProperty("energy");
			energy_time = (double)KBEngine.KBEngineApp.app.player().getDefinedProperty ("energy_time");
			now_time = (double)KBEngine.KBEngineApp.app.player().getDefinedProperty ("now_time");

			// dd is the seconds left of a 300-second period. If now_time minus energy_time is 75,
			// dd is 225, which shows as "03 : 45".
			int dd = (int)(now_time-energy_time);
			dd=300-dd;
		
			// At 10 or more energy the price is 0 and the timer is blank. Below that, the price is
			// the missing energy; for example, 7 energy costs 3.
			if (energy>=10) {
				price_txt.text="0";
				time_txt.text=string.Empty;
			}
			else {
				price_txt.text=string.Empty+(10-energy);
				time_txt.text=(dd/60).ToString().PadLeft(2,'0')+" : "+(dd%60).ToString().PadLeft(2,'0');
			}
		}
	}
}
