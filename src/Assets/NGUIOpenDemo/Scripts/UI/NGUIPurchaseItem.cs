/*
 * Shop entry for a buck or coin pack. Start takes the item number from the object's name, finds
 * its two labels and shows the pack's price and amount. purchase, only while connected with a
 * player, fires "juhua" with true and passes an index to testAndroid.purchase.
 */
using UnityEngine;
using Saber.Constant;
using Saber.Info;
using KBEngine;

public class NGUIPurchaseItem : MonoBehaviour
{
	public int num;
	public RechargeType type;
	
	private UILabel dollor_count_txt;
	private UILabel num_count_txt;
	private MyEnvironment en;
	
	private Buck buck;
	private Coin coin;
	
	private void Start ()
	{
		num = MyUtil.getNum(name);
		en = MyEnvironment.GetInstance();
		find(transform);
		if(type == RechargeType.BUCK)
		{
			buck = en.getBuck(num);
			dollor_count_txt.text = buck.dollar;
			num_count_txt.text = " X "+buck.buck;
		}
		else
		{
			coin = en.getCoin(num);
			dollor_count_txt.text = coin.dollar;
			num_count_txt.text = " X "+coin.coin;
		}
		
	}
	
	private void find(Transform t)
	{
		if(t.name.Contains("dollor_count_txt"))
			dollor_count_txt = t.GetComponent<UILabel>();
		if(t.name.Contains("num_count_txt"))
			num_count_txt = t.GetComponent<UILabel>();
		for(int i = 0; i < t.GetChildCount();i++)
			find(t.GetChild(i));
	}
	
	public void purchase()
	{
		if(buck != null)
			Debug.Log("+++ "+buck.key);
		else
			Debug.Log("+++ "+coin.key);
		Debug.Log("+++ load purchase");
		if(KBEngineApp.app.isConnect() && KBEngineApp.app.player() != null)
		{
			Event.fireOut("juhua",new object[]{true});
			// Buck items are offset by 5 and coin items by -1, so item 1 maps to 6 or 0.
			if(type == RechargeType.BUCK)
			{
				testAndroid.purchase(num+5);
			}
			else
			{

				testAndroid.purchase(num-1);
			}
		}
	}
}
