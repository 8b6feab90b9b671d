/*
 * Runs first-time PvP registration. The player picks a flag from paged grids and types a name
 * through the touch keyboard. register then sends "firstTimePvp" with that name and the flag index
 * to the player's base entity, and fires "juhua". A flag's number is its index in flag_names,
 * which NGUIInfoPanel also uses to draw the flag. dict maps each name back to its index.
 */
using UnityEngine;
using System.Collections.Generic;
using Saber.Constant;

public class NGUIFlagInfoPanel : MonoBehaviour {
	public static string[] flag_names = new string[]{"flag0","Algeria.jpg","Argentina.jpg","Australia.jpg","Austria.jpg","Belgium.jpg","Bolivia.jpg","Brazil.jpg","Bulgaria.jpg","Canada.jpg","Chile.jpg","China.jpg","Colombia.jpg","CzechRepublic.jpg","Denmark.jpg","Ecuador.jpg","Egypt.jpg","Finland.jpg","France.jpg","Germany.jpg","Ghana.jpg","Greece.jpg","Guatemala.jpg","Hungary.jpg","India.jpg","Indonesia.jpg","Ireland.jpg","Israel.jpg","Italy.jpg","Japan.jpg","Kenya.jpg","Kuwait.jpg","Malaysia.jpg","Mauritius.jpg","Mexico.jpg","Morocco.jpg","Netherlands.jpg","NewZealand.jpg","Nigeria.jpg","Norway.jpg","Peru.jpg","Philippines.jpg","Poland.jpg","Portugal.jpg","Romania.jpg","Russia.jpg","SaudiArabia.jpg","Singapore.jpg","Slovakia.jpg","SouthAfrica.jpg","SouthKorea.jpg","Spain.jpg","Sudan.jpg","Sweden.jpg","Switzerland.jpg","Tanzania.jpg","Thailand.jpg","Tunisia.jpg","Turkey.jpg","Ukraine.jpg","UnitedArabEmirates.jpg","UnitedKingdom.jpg","UnitedStates.jpg","Vietnam.jpg"};

	public Dictionary<string,int> dict;
	public static NGUIFlagInfoPanel instance;
	public GameObject flag_page;
	public GameObject name_page;
	public UISprite choosed_flag;
	public UILabel name_txt;
	public GameObject[] flag_pages;

	/// <summary>
	/// Activates t and its subtree. An object with a NotShow component is activated itself, but its
	/// children are left alone.
	/// </summary>
	void show (Transform t) {
		t.gameObject.active=true;
		if (t.GetComponent<NotShow>()!=null) {
			return;
		}
		for (int i=0;i<t.GetChildCount();i++) {
			show (t.GetChild(i));
		}
	}

	void on (GameObject g) {
		if (g!=null) {
			show (g.transform);
		}
	}

	void off (GameObject g) {
		if (g!=null) {
			g.SetActiveRecursively(false);
		}
	}

	void Awake () {
		// Only the first panel to wake becomes instance; later ones keep their own dict but are
		// not reachable through it.
		if (instance==null) {
			instance=this;
		}
		dict = new Dictionary<string, int>();
		for (int i=0;i<flag_names.Length;i++) {
			// Dictionary.Add throws on a repeated key, so every entry in flag_names must be
			// distinct.
			dict.Add(flag_names[i],i);
		}
	}

	TouchScreenKeyboard nameKey;

	public void InputName () {
		KBEngine.Event.fireOut ("PopText",new object[]{ "keyborad" });
		string s = name_txt.text;
		nameKey = TouchScreenKeyboard.Open(s,TouchScreenKeyboardType.NamePhonePad);
	}

	public void register () {
		if (hefa(name_txt.text)) {
			KBEngine.KBEngineApp.app.player().baseCall("firstTimePvp",new object[]{name_txt.text,flag_num});
			KBEngine.Event.fireOut ("juhua",new object[]{true});
		}
		else {
			KBEngine.Event.fireOut ("PopText",new object[]{ "name is wrong." });
		}
	}

	bool hefa (string s) {
        	// A valid name is 2 to 10 characters long and not the text "PlayerName".
        	if (s.Length<2||s.Length>10||s.Equals("PlayerName")) {
            		return false;
        	}
		return true;
	}

	public int flag_num;

	public void chooseFlag (int num) {
		off (flag_page);
		flag_num=num;
		on (name_page);
		choosed_flag.spriteName=flag_names[num];
	}

	int flag_page_num;

	public void showFlag () {
		off (name_page);
		flag_page_num=0;
		on (flag_page);
		// Opening the flag view always starts again at page 0.
		on (flag_pages[flag_page_num%5]);
	}

	public void flagLeft () {
		off (flag_pages[flag_page_num%5]);
		// Adding Length-1 and taking the value mod 5 steps back one page with wrap-around when
		// there are five pages. For example, page 0 becomes 4.
		flag_page_num+=flag_pages.Length-1;
		on (flag_pages[flag_page_num%5]);
	}

	public void flagRight () {
		off (flag_pages[flag_page_num%5]);
		flag_page_num++;
		on (flag_pages[flag_page_num%5]);
	}

	void Update () {
		// Each frame, the keyboard text is copied into the label, cut to 10 characters and passed
		// through MyUtil.Name. Empty text leaves the label as it was.
		if (nameKey!=null&&name_txt!=null&&!string.IsNullOrEmpty(nameKey.text)) {
			if (nameKey.text.Length>=10) {
				name_txt.text=MyUtil.Name (nameKey.text.Substring (0,10));
			}
			else {
				name_txt.text=MyUtil.Name (nameKey.text);
			}
		}
	}
}
