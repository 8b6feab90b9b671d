/*
 * Leaderboard row. Awake finds its labels, flag sprite and numbered rank icons, and init reads the
 * row number from the object's name and subscribes to row-specific "rankRefresh" and "rankClose"
 * events. rankRefresh fills score, name and flag and marks the row as holding data, and rankClose
 * resets it to placeholders. click works only with data and a connected player; it asks the server
 * for that player's info and fires "juhua".
 */
using System;
using UnityEngine;
using Saber.Constant;
using KBEngine;

public class NGUIRankItem : MonoBehaviour
{
	private UILabel num_text;
	private UILabel name_txt;
	private UILabel pvp_score_text;
	private UISprite flag;
	public int num;
	
	public string uuid;
	
	/// <summary>
	/// Indexed by the number in a "rank_icon_" child's name; init uses slots 1 to 4.
	/// </summary>
	private GameObject[] rank_icons = new GameObject[5];
	
	private bool shuju = false;
	
	private void find(Transform t)
	{
		for(int i = 0; i < t.GetChildCount();i++)
			find(t.GetChild(i));
		if(t.name.Contains("num_txt"))
			num_text = t.GetComponent<UILabel>();
		if(t.name.Contains("name_txt"))
			name_txt = t.GetComponent<UILabel>();
		if(t.name.Contains("pvp_score_txt"))
			pvp_score_text = t.GetComponent<UILabel>();
		if(t.name.Contains("name_txt"))
			name_txt = t.GetComponent<UILabel>();
		if(t.name.Contains("rank_flag_icon"))
			flag = t.GetComponent<UISprite>();
		if(t.name.StartsWith("rank_icon_"))
			rank_icons[MyUtil.getNum(t.name)] = t.gameObject;
	}
	
	private void Awake()
	{
		find(transform);
	}
	
	public void rankClose()
	{
		if(shuju)
		{
			pvp_score_text.text = "0";
			name_txt.text = "Player";
			flag.spriteName = NGUIFlagInfoPanel.flag_names[0];
			shuju = false;
			uuid = string.Empty;
		}
	}
	
	public void rankRefresh(object id, object name , object score , object flag)
	{
		pvp_score_text.text = score.ToString();
		name_txt.text = name.ToString();
		this.flag.spriteName = NGUIFlagInfoPanel.flag_names[MyUtil.Int8(flag)];
		shuju = true;
		uuid = id.ToString();
	}
	
	public void init()
	{
		num = MyUtil.getNum(name);
		isinit = true;
		// Event names carry the row number, so each row receives only its own updates.
		Event.registerOut("rankRefresh"+num, this, "rankRefresh");
		Event.registerOut("rankClose"+num, this, "rankClose");
		num_text.text = num.ToString();
		for(int i = 1;i <= 4;i++)
		{
			rank_icons[i].active = false;
		}
		// Rows 1 to 3 show their own icon, and every other row shows icon 4.
		if(num <= 3 && num >= 1)
		{
			rank_icons[num].active = true;
		}
		else
		{
			rank_icons[4].active = true;
		}
	}
	
	private void OnDestroy()
	{
		Event.deregisterOut(this);
	}

	public void click()
	{
		if(KBEngineApp.app.player() == null || !KBEngineApp.app.isConnect() || !shuju)
			return;
		KBEngineApp.app.player().baseCall("getPlayerInfo",int.Parse(uuid));
		Event.fireOut("juhua",new object[]{true});
	}
	
	private bool isinit = false;
	private void OnEnable ()
	{
		// Icons are only reshown after init has set num.
		if(!isinit)
			return;
		if(num <= 3 && num >= 1)
		{
			rank_icons[num].active = true;
		}
		else
		{
			rank_icons[4].active = true;
		}
	}
}
