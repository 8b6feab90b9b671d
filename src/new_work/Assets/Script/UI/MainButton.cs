/*
 * Runs the main menu as a state machine over MainUIStatus values. Change(u) pushes the current
 * status onto a history list, and the parameterless Change() switches panels on and off for the
 * new status; back() pops that history or falls through to the quit screen. ButtonClick routes
 * clicks into status changes, server requests or panel calls, first by component type and then by
 * button name. The owned-ship list is rebuilt by refresh and extended by add_ship, which clone one
 * template button into a combined list and per-type filtered lists. Awake wires events and loads
 * the first ship list, and LateUpdate finishes the screen start, then handles timed pop-ups,
 * camera drag inertia and Escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Saber;
using Saber.Constant;
using Saber.Info;
using KBEngine;
using Event = KBEngine.Event;

public class MainButton : UIButtonListenner
{
	/// <summary>
	/// Navigation history of earlier statuses. Change(u) pushes onto it and back() pops the last
	/// entry. A status is never kept here while it is also `now`, because Change(u) removes the
	/// first match when it becomes current.
	/// </summary>
	private List<MainUIStatus> stack = new List<MainUIStatus>();
	public GameObject juhua;
	/// <summary>
	/// Status whose panels are showing. Change() reads it to decide what to open, and CloseOther
	/// reads it to decide which panels may stay visible.
	/// </summary>
	public MainUIStatus now;
	/// <summary>
	/// Status shown before `now`. Change() uses it to undo Shop_2 camera and ship changes, and
	/// back() uses it to re-run cm2.move() after leaving Upgrade.
	/// </summary>
	public MainUIStatus last;

	public GameObject video_reward_panel;
	public GameObject pvp_unlock_panel;
	public GameObject quit_panel;
	public GameObject loading_panel;
	public GameObject main_panel;
	public GameObject daily_panel;
	public GameObject shop_1_panel;
	public GameObject shop_2_panel;
	public GameObject settings_panel;
	public GameObject upgrade_panel;
	public GameObject statement_panel;
	public GameObject limited_panel;
	public GameObject slot_panel;
	public GameObject recharge_1_panel;
	public GameObject recharge_2_panel;
	public GameObject info_panel;
	public GameObject rank_panel;
	public GameObject others_info_panel;
	public GameObject rank_dialog_1;
	public GameObject rank_dialog_2;
	public GameObject register_panel;
	public GameObject level_panel;
	public GameObject rank_bonus_panel;
	public GameObject alone_panel;
	public GameObject level_choose_panel;

	public GameObject ship_info_panel;

	private NGUIFlagInfoPanel flag_info_panel;
	private MyEnvironment environment;

	public NGUIResourcesTitle resource;
	public Transform cm;
	public Vector3 velocity;
	private GameObject ship;
	private GameObject shop_ship;
	/// <summary>
	/// Table holding every owned ship. The ca, dd and bb tables hold filtered copies of the same
	/// buttons.
	/// </summary>
	public UITable ship_list_all;
	public UITable ship_list_ca;
	public UITable ship_list_dd;
	public UITable ship_list_bb;
	public UITable level_ship_list;
	/// <summary>
	/// Template for ship buttons. Awake deactivates it, and add_ship and refresh instantiate copies
	/// of it.
	/// </summary>
	public GameObject button;
	public PopText pop_text;
	/// <summary>
	/// Filter button currently selected. Its name after the first five characters (for example
	/// "list_dd" gives "dd") picks the sprite and, in on(main_panel), which ship table is shown.
	/// </summary>
	public UIImageButton list_bu;
	public UIImageButton list_all_bu;
	/// <summary>
	/// Maps each ship name to its 1-based position in ship_names, for example "ship_ca_01" to 1,
	/// "ship_dd_01" to 7 and "ship_sp_01" to 16. add_ship and refresh read it, and an unknown name
	/// throws KeyNotFoundException there.
	/// </summary>
	public Dictionary<string, int> chuans = new Dictionary<string, int>();
	public Color arrow;
	public bool quanjing;
	public gangkaichuan cc;
	private NGUIStatementPanel state;
	/// <summary>
	/// Singleton set by the first Awake. Later instances destroy themselves before doing anything
	/// else.
	/// </summary>
	public static MainButton instance;
	/// <summary>
	/// Time of the last handled click or Escape press. LateUpdate ignores an Escape that arrives
	/// within 0.1 seconds of it.
	/// </summary>
	private float button_click_time;
	public int list_wait_count;
	/// <summary>
	/// Cache of shop ship instances keyed by ship number. getShip fills it lazily and never removes
	/// entries.
	/// </summary>
	private Dictionary<int, GameObject> shop_ships = new Dictionary<int, GameObject>();
	/// <summary>
	/// Length of the last list that refresh rebuilt from. A list of the same length is skipped,
	/// even when its names differ.
	/// </summary>
	private int ship_num;
	/// <summary>
	/// True when the environment is not high. In that mode Awake stops early, LateUpdate only
	/// handles Escape, and "quit_no" uses lowBack instead of back().
	/// </summary>
	private bool low;
	public string name;
	public string password;
	/// <summary>
	/// Seconds since the scene started, counted up to 1 by LateUpdate. When it first reaches 1, the
	/// deferred start-up of the screen runs.
	/// </summary>
	public float start_time;
	/// <summary>
	/// Countdown that holds back the rest of LateUpdate after a result screen. When it runs out,
	/// ads are shown once.
	/// </summary>
	private float wait_time;

	/// <summary>
	/// Order of this array sets the numbers in chuans, so reordering it changes every ship's
	/// number, button name and environment.Ship value.
	/// </summary>
	public static string[] ship_names =
	{
		"ship_ca_01", "ship_ca_02", "ship_ca_03", "ship_ca_04", "ship_ca_05", "ship_ca_06",
		"ship_dd_01", "ship_dd_02", "ship_dd_03", "ship_dd_04", "ship_dd_05",
		"ship_bb_01", "ship_bb_02", "ship_bb_03", "ship_bb_04",
		"ship_sp_01",
	};

	/// <summary>
	/// Fills chuans from ship_names. Dictionary.Add throws on a repeated key, so this must run only
	/// once per instance; Awake calls it only on the non-low path.
	/// </summary>
	private void init()
	{
		for (int i = 0; i < ship_names.Length; i++) {
			chuans.Add(ship_names[i], i + 1);
		}
	}

	/// <summary>
	/// Adds one newly owned ship to the persisted "ship_list" file and to the combined, level and
	/// filtered tables. It also switches the filter back to "all" and makes the ship current
	/// through environment.Ship. The first entry in ship_names is skipped, because Awake uses it as
	/// the default list content.
	/// </summary>
	public void add_ship(string chuan)
	{
		if (chuan.Equals(ship_names[0])) {
			return;
		}
		// Reset the old filter button's sprite to its "filter_" form before the all-list button
		// becomes the selected one.
		list_bu.target.spriteName = list_bu.normalSprite = "filter_" + list_bu.name.Substring(5);
		list_bu = list_all_bu;
		list_bu.normalSprite = "guangxiao_all";
		list_bu.target.spriteName = list_bu.normalSprite = "guangxiao_all";
		if (list_bu.gameObject.active) {
			PanelOff(ship_list_ca.transform);
			PanelOn(ship_list_all.transform);
			PanelOff(ship_list_dd.transform);
			PanelOff(ship_list_bb.transform);
		}
		FlurryLogger.Instance.Ship_Purchase(chuan);
		GameObject g = Instantiate(button) as GameObject;
		// A null read means no list was saved yet, so the ship name alone starts the
		// comma-separated list.
		string s = FileUtils.getInstance().ReadFile("ship_list");
		ShipInfo info = environment.getShip(chuan);
		if (info.have != 1) {
			info.have = 1;
			info.save();
		}
		if (s == null) {
			s = chuan;
		} else {
			s = s + "," + chuan;
		}
		FileUtils.getInstance().WriteFile("ship_list", s);
		// Button name is "main_ship_" + level + number + "_button", with "_0" padding below 10.
		// For example, level 3 and number 7 give "main_ship_3_07_button", while level 3 and number
		// 12 give "main_ship_312_button".
		int num = chuans[chuan];
		string n = "" + info.level;
		if (num < 10) {
			n = n + "_0" + num;
		} else {
			n = n + num;
		}
		g.name = "main_ship_"+ n +"_button";
		environment.Ship = num;
		g.GetComponent<NGUIShipItem>().num = num;
		g.transform.parent = ship_list_all.transform;
		g.transform.localPosition = Vector3.zero;
		ship_list_all.enabled = true;
		ship_list_all.Reposition();
		g.GetComponent<NGUIShipItem>().OnEnable();
		// Outside the main page the new button starts inactive. On the main page its table's
		// object is activated so it shows at once.
		if (now != MainUIStatus.MainPage) {
			g.SetActiveRecursively(false);
		} else {
			g.transform.parent.gameObject.active = true;
		}
		// When the target table is hidden, its parent UIPanel alpha is set to 0 before on() is
		// called for the table.
		if (!ship_list_all.transform.gameObject.active) {
			ship_list_all.transform.parent.GetComponent<UIPanel>().alpha = 0;
		}
		ship_list_all.show = false;
		on(ship_list_all.gameObject);
		if (level_ship_list != null) {
			// Each further copy is instantiated from the previous one, so copies after the first
			// inherit the null scrollView. Each table still gets its own object.
			g = Instantiate(g) as GameObject;
			g.transform.parent = level_ship_list.transform;
			g.GetComponent<UIDragScrollView>().scrollView = null;
			level_ship_list.enabled = true;
			level_ship_list.Reposition();
			if (!level_ship_list.transform.gameObject.active) {
				level_ship_list.transform.parent.GetComponent<UIPanel>().alpha = 0;
			}
			level_ship_list.show = false;
			on(level_ship_list.gameObject);
			g.transform.localPosition = Vector3.zero;
		}
		// Type matching is a substring test on the name, so "ship_ca_03" goes to the ca table.
		// Names containing "sp" share the bb table.
		if (chuan.Contains("ca")) {
			if (!ship_list_ca.transform.gameObject.active) {
				ship_list_ca.transform.parent.GetComponent<UIPanel>().alpha = 0;
			}
			g = Instantiate(g) as GameObject;
			g.transform.parent = ship_list_ca.transform;
			ship_list_ca.show = false;
			on(ship_list_ca.gameObject);
			g.GetComponent<UIDragScrollView>().scrollView = null;
			ship_list_ca.enabled = true;
			ship_list_ca.Reposition();
			g.transform.localPosition = Vector3.zero;
		}
		if (chuan.Contains("dd")) {
			ship_list_dd.show = false;
			on(ship_list_dd.gameObject);
			g = Instantiate(g) as GameObject;
			if (!ship_list_dd.transform.gameObject.active) {
				ship_list_dd.transform.parent.GetComponent<UIPanel>().alpha = 0;
			}
			g.transform.parent = ship_list_dd.transform;
			g.GetComponent<UIDragScrollView>().scrollView = null;
			ship_list_dd.enabled = true;
			ship_list_dd.Reposition();
			g.transform.localPosition = Vector3.zero;
		}
		if (chuan.Contains("bb") || chuan.Contains("sp")) {
			ship_list_bb.show = false;
			on(ship_list_bb.gameObject);
			g = Instantiate(g) as GameObject;
			if (!ship_list_bb.transform.gameObject.active) {
				ship_list_bb.transform.parent.GetComponent<UIPanel>().alpha = 0;
			}
			g.transform.parent = ship_list_bb.transform;
			g.GetComponent<UIDragScrollView>().scrollView = null;
			ship_list_bb.enabled = true;
			ship_list_bb.Reposition();
			g.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Shows a message through pop_text with 1.1 as the second argument. This method is also the
	/// target of the "PopText" event that Awake registers.
	/// </summary>
	public void PopText(string s)
	{
		pop_text.show(s, 1.1f);
	}

	/// <summary>
	/// Same as PopText but passes 5.0. LateUpdate uses it for the lost-connection notice.
	/// </summary>
	public void PopText2(string s)
	{
		pop_text.show(s, 5.0f);
	}

	/// <summary>
	/// Replaces every table's ship buttons with one button per name in the list and saves the list
	/// to "ship_list". It returns early for an empty list or one whose length equals ship_num. Only
	/// children carrying NGUIShipItem are destroyed, so other children of the tables stay. Unlike
	/// add_ship, layout is deferred by setting repositionNow rather than calling Reposition.
	/// </summary>
	public void refresh(List<string> list)
	{
		Transform t = ship_list_all.transform;
		if (ship_num == list.Count || list.Count <= 0) {
			return;
		}
		ship_num = list.Count;
		FileUtils.getInstance().WriteFile("ship_list", string.Join(",", list.ToArray()));
		// 删除全部
		for(int a = 0; a < t.GetChildCount(); a++) {
			if (t.GetChild(a).GetComponent<NGUIShipItem>() == null) {
				continue;
			}
			Destroy(t.GetChild(a).gameObject);
		}
		t = ship_list_bb.transform;
		// 删除全部
		for(int a = 0; a < t.GetChildCount(); a++) {
			if (t.GetChild(a).GetComponent<NGUIShipItem>() == null) {
				continue;
			}
			Destroy(t.GetChild(a).gameObject);
		}
		t = ship_list_dd.transform;
		// 删除全部
		for(int a = 0; a < t.GetChildCount(); a++) {
			if (t.GetChild(a).GetComponent<NGUIShipItem>() == null) {
				continue;
			}
			Destroy(t.GetChild(a).gameObject);
		}
		t = ship_list_ca.transform;
		// 删除全部
		for(int a = 0; a < t.GetChildCount(); a++) {
			if (t.GetChild(a).GetComponent<NGUIShipItem>() == null) {
				continue;
			}
			Destroy(t.GetChild(a).gameObject);
		}
		if (level_ship_list != null) {
			t = level_ship_list.transform;
			// 删除全部
			for(int a = 0; a < t.GetChildCount(); a++) {
				if (t.GetChild(a).GetComponent<NGUIShipItem>() == null) {
					continue;
				}
				Destroy(t.GetChild(a).gameObject);
			}
		}
	    foreach(string chuan in list) {
			GameObject g = Instantiate(button) as GameObject;
		    ShipInfo info = environment.getShip(chuan);
		    if (info.have != 1) {
			    info.have = 1;
			    info.save();
		    }
		    int num = chuans[chuan];
			string n = "" + info.level;
			if (num < 10) {
				n = n + "_0" + num;
			} else {
				n = n + num;
			}
		    g.name = "main_ship_"+ n +"_button";
			g.transform.parent = ship_list_all.transform;
		    g.transform.localPosition = Vector3.zero;
		    g.GetComponent<NGUIShipItem>().num = num;
		    g.GetComponent<NGUIShipItem>().OnEnable();
			// Same cloning chain as add_ship: the level copy is made from the all-list button, and
			// each filtered copy is made from whatever g was last.
			if (level_ship_list != null) {
				g = Instantiate(g) as GameObject;
				g.transform.parent = level_ship_list.transform;
			    g.GetComponent<UIDragScrollView>().scrollView = null;
				g.transform.localPosition = Vector3.zero;
			}
		    if (chuan.Contains("ca")) {
				g = Instantiate(g) as GameObject;
				g.transform.parent = ship_list_ca.transform;
		        g.GetComponent<UIDragScrollView>().scrollView = null;
				g.transform.localPosition = Vector3.zero;
			}
		    if (chuan.Contains("dd")) {
				g = Instantiate(g) as GameObject;
				g.transform.parent = ship_list_dd.transform;
		        g.GetComponent<UIDragScrollView>().scrollView = null;
				g.transform.localPosition = Vector3.zero;
			}
		    if (chuan.Contains("bb") || chuan.Contains("sp")) {
				g = Instantiate(g) as GameObject;
				g.transform.parent = ship_list_bb.transform;
		        g.GetComponent<UIDragScrollView>().scrollView = null;
				g.transform.localPosition = Vector3.zero;
			}
		    // Only the last copy made for this name gets this second OnEnable call; the all-list
		    // button had its call earlier.
		    g.GetComponent<NGUIShipItem>().OnEnable();
		}
		ship_list_ca.enabled = true;
		ship_list_ca.repositionNow = true;

		ship_list_all.enabled = true;
		ship_list_all.repositionNow = true;

		ship_list_dd.enabled = true;
		ship_list_dd.repositionNow = true;

		ship_list_bb.enabled = true;
		ship_list_bb.repositionNow = true;

		if (level_ship_list != null) {
			level_ship_list.enabled = true;
			level_ship_list.repositionNow = true;
		}
    }

    private void onPress(GameObject t, bool isPressed) 
    {
    }

    private void onDrag(GameObject t, Vector2 p) 
    {
    }

	/// <summary>
	/// Extends the base on() so that showing main_panel also shows the one ship table matching the
	/// selected filter's name suffix and hides the others. A suffix other than "ca", "all", "bb" or
	/// "dd" leaves the tables unchanged.
	/// </summary>
	public void on(GameObject g)
	{
		base.on(g);
		if (g == main_panel) {
			if (list_bu.name.EndsWith("ca")) {
				PanelOn(ship_list_ca.transform);
				PanelOff(ship_list_all.transform);
				PanelOff(ship_list_dd.transform);
				PanelOff(ship_list_bb.transform);
			}
			if (list_bu.name.EndsWith("all")) {
				PanelOff(ship_list_ca.transform);
				PanelOn(ship_list_all.transform);
				PanelOff(ship_list_dd.transform);
				PanelOff(ship_list_bb.transform);
			}
			if (list_bu.name.EndsWith("bb")) {
				PanelOff(ship_list_ca.transform);
				PanelOff(ship_list_all.transform);
				PanelOff(ship_list_dd.transform);
				PanelOn(ship_list_bb.transform);
			}
			if (list_bu.name.EndsWith("dd")) {
				PanelOff(ship_list_ca.transform);
				PanelOff(ship_list_all.transform);
				PanelOn(ship_list_dd.transform);
				PanelOff(ship_list_bb.transform);
			}
		}
	}

	/// <summary>
	/// Sets up the reward panel with the given type before the status change opens it.
	/// </summary>
	public void OnVideoReward(int type)
	{
		video_reward_panel.GetComponent<NGUIVideoReward>().On(type);
		FlurryLogger.Instance.VideoWatch(type);
		Change(MainUIStatus.VideoReward);
	}

	/// <summary>
	/// Always turns off the video reward, level choose, quit and pvp unlock panels. For the current
	/// status it then turns off every listed panel except the ones belonging to that status. For
	/// example, MainPage keeps main_panel, DailyBonus keeps main_panel and daily_panel, and BuySlot
	/// keeps main_panel and slot_panel. Statuses with no block here, such as Settings, only lose
	/// the four overlay panels.
	/// </summary>
	private void CloseOther()
	{
		off (video_reward_panel);
		off (level_choose_panel);
		off(quit_panel);
		off(pvp_unlock_panel);
		if (now == MainUIStatus.BuySlot) {
			off(ship_info_panel);
			off(daily_panel);
			off(shop_1_panel);
			off(shop_2_panel);
			off(settings_panel);
			off(upgrade_panel);
			off(statement_panel);
			off(limited_panel);
			off(recharge_1_panel);
			off(recharge_2_panel);
			off(info_panel);
			off(rank_panel);
			off(others_info_panel);
			off(rank_dialog_1);
			off(rank_dialog_2);
			off(register_panel);
			off(level_panel);
			off(rank_bonus_panel);
			off(alone_panel);
		}
		if (now == MainUIStatus.MainPage) {
			off(ship_info_panel);
			off(daily_panel);
			off(shop_1_panel);
			off(shop_2_panel);
			off(settings_panel);
			off(upgrade_panel);
			off(statement_panel);
			off(limited_panel);
			off(slot_panel);
			off(recharge_1_panel);
			off(recharge_2_panel);
			off(info_panel);
			off(rank_panel);
			off(others_info_panel);
			off(rank_dialog_1);
			off(rank_dialog_2);
			off(register_panel);
			off(level_panel);
			off(rank_bonus_panel);
			off(alone_panel);
		}
		if (now == MainUIStatus.DailyBonus) {
			off(ship_info_panel);
			off(shop_1_panel);
			off(shop_2_panel);
			off(settings_panel);
			off(upgrade_panel);
			off(statement_panel);
			off(limited_panel);
			off(slot_panel);
			off(recharge_1_panel);
			off(recharge_2_panel);
			off(info_panel);
			off(rank_panel);
			off(others_info_panel);
			off(rank_dialog_1);
			off(rank_dialog_2);
			off(register_panel);
			off(level_panel);
			off(rank_bonus_panel);
			off(alone_panel);
		}
		if (now == MainUIStatus.Shop_1) {
			off(daily_panel);
			off(ship_info_panel);
			off(main_panel);
			off(shop_2_panel);
			off(settings_panel);
			off(upgrade_panel);
			off(statement_panel);
			off(limited_panel);
			off(slot_panel);
			off(recharge_1_panel);
			off(recharge_2_panel);
			off(info_panel);
			off(rank_panel);
			off(others_info_panel);
			off(rank_dialog_1);
			off(rank_dialog_2);
			off(register_panel);
			off(level_panel);
			off(rank_bonus_panel);
			off(alone_panel);
		}
		if (now == MainUIStatus.Shop_2) {
			off(daily_panel);
			off(ship_info_panel);
			off(main_panel);
			off(shop_1_panel);
			off(settings_panel);
			off(upgrade_panel);
			off(statement_panel);
			off(limited_panel);
			off(slot_panel);
			off(recharge_1_panel);
			off(recharge_2_panel);
			off(info_panel);
			off(rank_panel);
			off(others_info_panel);
			off(rank_dialog_1);
			off(rank_dialog_2);
			off(register_panel);
			off(level_panel);
			off(rank_bonus_panel);
			off(alone_panel);
		}
		if (now == MainUIStatus.Recharge_1) {
			off(daily_panel);
			off(ship_info_panel);
			off(main_panel);
			off(shop_2_panel);
			off(settings_panel);
			off(upgrade_panel);
			off(statement_panel);
			off(limited_panel);
			off(slot_panel);
			off(shop_1_panel);
			off(info_panel);
			off(rank_panel);
			off(others_info_panel);
			off(rank_dialog_1);
			off(rank_dialog_2);
			off(register_panel);
			off(level_panel);
			off(alone_panel);
			off(rank_bonus_panel);
			off(recharge_2_panel);
		}
		if (now == MainUIStatus.Recharge_2) {
			off(daily_panel);
			off(ship_info_panel);
			off(main_panel);
			off(shop_2_panel);
			off(settings_panel);
			off(upgrade_panel);
			off(statement_panel);
			off(limited_panel);
			off(slot_panel);
			off(shop_1_panel);
			off(info_panel);
			off(rank_panel);
			off(others_info_panel);
			off(rank_dialog_1);
			off(rank_dialog_2);
			off(register_panel);
			off(level_panel);
			off(alone_panel);
			off(rank_bonus_panel);
			off(recharge_1_panel);
		}
		if (now == MainUIStatus.Upgrade) {
			off(daily_panel);
			off(main_panel);
			off(ship_info_panel);
			off(shop_2_panel);
			off(settings_panel);
			off(statement_panel);
			off(limited_panel);
			off(slot_panel);
			off(shop_1_panel);
			off(recharge_1_panel);
			off(recharge_2_panel);
			off(info_panel);
			off(rank_panel);
			off(others_info_panel);
			off(rank_dialog_1);
			off(rank_dialog_2);
			off(register_panel);
			off(level_panel);
			off(rank_bonus_panel);
			off(alone_panel);
			off(alone_panel);
		}
		if (now == MainUIStatus.Statement) {
			off(daily_panel);
			off(ship_info_panel);
			off(main_panel);
			off(shop_2_panel);
			off(settings_panel);
			off(upgrade_panel);
			off(limited_panel);
			off(slot_panel);
			off(shop_1_panel);
			off(recharge_1_panel);
			off(recharge_2_panel);
			off(info_panel);
			off(rank_panel);
			off(others_info_panel);
			off(rank_dialog_1);
			off(rank_dialog_2);
			off(register_panel);
			off(level_panel);
			off(rank_bonus_panel);
			off(alone_panel);
		}
		if (now == MainUIStatus.Rank) {
			off(daily_panel);
			off(ship_info_panel);
			off(shop_1_panel);
			off(shop_2_panel);
			off(settings_panel);
			off(upgrade_panel);
			off(statement_panel);
			off(limited_panel);
			off(slot_panel);
			off(recharge_1_panel);
			off(recharge_2_panel);
			off(info_panel);
			off(main_panel);
			off(others_info_panel);
			off(rank_dialog_1);
			off(rank_dialog_2);
			off(register_panel);
			off(level_panel);
			off(rank_bonus_panel);
			off(alone_panel);
		}
		if (now == MainUIStatus.Register) {
			off(daily_panel);
			off(shop_1_panel);
			off(ship_info_panel);
			off(shop_2_panel);
			off(settings_panel);
			off(upgrade_panel);
			off(statement_panel);
			off(limited_panel);
			off(slot_panel);
			off(recharge_1_panel);
			off(recharge_2_panel);
			off(info_panel);
			off(main_panel);
			off(others_info_panel);
			off(rank_dialog_1);
			off(rank_dialog_2);
			off(rank_panel);
			off(level_panel);
			off(rank_bonus_panel);
			off(alone_panel);
		}
		if (now == MainUIStatus.level) {
			off(daily_panel);
			off(shop_1_panel);
			off(ship_info_panel);
			off(shop_2_panel);
			off(settings_panel);
			off(upgrade_panel);
			off(statement_panel);
			off(limited_panel);
			off(slot_panel);
			off(recharge_1_panel);
			off(recharge_2_panel);
			off(info_panel);
			off(main_panel);
			off(others_info_panel);
			off(rank_dialog_1);
			off(rank_dialog_2);
			off(rank_panel);
			off(register_panel);
			off(rank_bonus_panel);
			off(alone_panel);
		}
		if (now == MainUIStatus.AloneEnd) {
			off(daily_panel);
			off(shop_1_panel);
			off(ship_info_panel);
			off(shop_2_panel);
			off(settings_panel);
			off(upgrade_panel);
			off(statement_panel);
			off(limited_panel);
			off(slot_panel);
			off(recharge_1_panel);
			off(recharge_2_panel);
			off(info_panel);
			off(main_panel);
			off(others_info_panel);
			off(rank_dialog_1);
			off(rank_dialog_2);
			off(rank_panel);
			off(register_panel);
			off(rank_bonus_panel);
			off(level_panel);
		}
	}

	/// <summary>
	/// Each check returns early, so their order matters. A showing ad is hidden first, a visible
	/// loading panel blocks going back, and an active quanjing mode is turned off through the
	/// "move" event. Only after these does the history change. An empty history opens the quit
	/// status instead.
	/// </summary>
	public void back()
	{
		if (testAndroid.isAdsShowing()) {
			testAndroid.hideAds();
			return;
		}
		if (loading_panel.active) {
		    return;
		}
		if (quanjing) {
			quanjing = false;
			Event.fireOut("move");
			return;
		}
		if (stack.Count != 0) {
			// Tests `last` before it is overwritten, so cm2.move() runs when the screen being left
			// was entered from Upgrade.
			if (last == MainUIStatus.Upgrade) {
				cm2.move();
			}
			last = now;
			now = stack[stack.Count - 1];
			stack.RemoveAt(stack.Count - 1);
			Change();
		} else {
			Change(MainUIStatus.quit);
		}
	}

	public UpgradeCm cm2;

	/// <summary>
	/// Returns the shop instance for a ship number, loading "Ship_Show/" + num on first use. For
	/// example, 7 loads "Ship_Show/7". A cached instance is reactivated if something deactivated
	/// it.
	/// </summary>
	public GameObject getShip(int num)
	{
		if (!shop_ships.ContainsKey(num)) {
			shop_ships.Add(num, Instantiate(Resources.Load("Ship_Show/" + num)) as GameObject);
		}
		GameObject g = shop_ships[num];
		if (!g.active) {
			g.SetActiveRecursively(true);
		}
		return g;
	}

	/// <summary>
	/// Applies `now`. It first undoes Shop_2 changes when leaving that status, then shows or hides
	/// the feature view, then opens panels per status, and finally calls resource.Change(). It does
	/// not touch the history; callers set now, last and the stack first.
	/// </summary>
	public void Change()
	{
		// Leaving Shop_2 hides the shop ship, brings back the player's ship, and closes the camera
		// effect that the Shop_2 case may have turned on.
		if (last == MainUIStatus.Shop_2) {
			shop_ship.SetActiveRecursively(false);
			ship.SetActiveRecursively(true);
			if (environment.High) {
				cm2.GetComponent<CameraEffect>().Close();
			}
			quanjing = false;
			velocity = Vector3.zero;
		}
		velocity = Vector3.zero;
		if (now == MainUIStatus.DailyBonus
			|| now == MainUIStatus.Info
			|| now == MainUIStatus.OthersInfo
			|| now == MainUIStatus.rank_dialog_1
			|| now == MainUIStatus.rank_dialog_2
			|| now == MainUIStatus.Settings) {
			testAndroid.showFeatureview();
		} else {
			testAndroid.hideFeatureview();
		}
		switch (now) {
		case MainUIStatus.VideoReward:
			on(video_reward_panel);
		    off(slot_panel);
		    break;
		case MainUIStatus.pvp_unlock:
			on(pvp_unlock_panel);
		    break;
		case MainUIStatus.quit:
			Debug.Log("+++ show quit panel");
			Adunion4Unity.Instance.ShowFullScreenAd("25");
			on(quit_panel);
		    break;
		case MainUIStatus.ship_info:
			on(ship_info_panel);
		    break;
		case MainUIStatus.Playing:
			// Scene chosen for the Loading screen: on high, "freshman" when environment.Freshman
			// is set and "cao" otherwise; on low, "Playing_Low".
			Hashtable p = new Hashtable();
			if (environment.getHigh()) {
				Debug.Log("+++ show Playing");
				p.Add("Scene", environment.Freshman ? "freshman" : "cao");
			} else {
				p.Add("Scene", "Playing_Low");
			}
			sceneManager.SetSceneParams("Loading", p);
			Application.LoadLevel("Loading");
		    break;
		case MainUIStatus.Shop_1: // 商城
			GameObject g = shop_1_panel;
			Debug.Log("+++ show Shop_1 panel");
			Adunion4Unity.Instance.ShowFullScreenAd("13");
			on(g);
			CloseOther();
		    break;
		case MainUIStatus.Shop_2: // 商城2，大船
			velocity = Vector3.zero;
            cm.eulerAngles = new Vector3(0, 124, 0);
			// The player's ship is hidden only when it differs from the ship on sale; otherwise
			// both lookups point at the same number.
			if (environment.Ship != environment.shop_ship) {
				ship.SetActiveRecursively(false);
			}
			shop_ship = getShip(environment.shop_ship);
			if (environment.getShopShip().have == 0 && environment.getHigh()) {
				cm2.GetComponent<CameraEffect>().On();
			}
			CloseOther();
			on(shop_2_panel);
			Debug.Log("+++ show Shop_2 panel");
			cc.juli = 15;
		    break;
		case MainUIStatus.DailyBonus: // 每日奖励
			on(main_panel);
			CloseOther();
		    on(daily_panel);
			FlurryLogger.Instance.DailyBonus_Open(environment.daily_day);
		    break;
		case MainUIStatus.Rank: // 排行榜
			Debug.Log("+++ show Rank panel");
			Adunion4Unity.Instance.ShowFullScreenAd("11");
			on(rank_panel);
			CloseOther();
		    break;
		case MainUIStatus.MainPage:
			if (!main_panel.active) {
	            cm.eulerAngles = new Vector3(0, 124, 0);
				cc.juli = 15;
			    on(main_panel);
			}
			CloseOther();
			break;
		case MainUIStatus.rank_dialog_1:
			on(rank_dialog_1);
			Debug.Log("+++ show rank_dialog_1 panel");
			break;
		case MainUIStatus.rank_dialog_2:
			on(rank_dialog_2);
			Debug.Log("+++ show rank_dialog_2 panel");
			break;
		case MainUIStatus.Recharge_1: // 充值1，钻石
			Debug.Log("+++ show Recharge_1 panel");
			Adunion4Unity.Instance.ShowFullScreenAd("15");
			on(recharge_1_panel);
			CloseOther();
		    break;
		case MainUIStatus.Recharge_2: // 充值2，金币
			Debug.Log("+++ show Recharge_2 panel");
			Adunion4Unity.Instance.ShowFullScreenAd("14");
			on(recharge_2_panel);
			CloseOther();
		    break;
		case MainUIStatus.BuySlot: // 买时间
			CloseOther();
			on(slot_panel);
			Debug.Log("+++ show slot panel");
		    break;
		case MainUIStatus.LimitedOffer: // 限时优惠
			off(shop_2_panel);
			off(daily_panel);
			environment.Limited_show = false;
			// Picks the backdrop from the top of the history. Change(u) has just pushed the
			// previous status there, unless that status was Start or pvp_unlock.
			if (stack[stack.Count - 1] == MainUIStatus.MainPage) {
		        on(main_panel);
			}
			if (stack[stack.Count - 1] == MainUIStatus.AloneEnd) {
		        on(alone_panel);
			}
			on(limited_panel);
			FlurryLogger.Instance.LimitedOffer_Open(environment.hour_left);
			break;
		case MainUIStatus.Settings: // 系统设置
			on(settings_panel);
		    break;
		case MainUIStatus.Upgrade: // 升级界面
			environment.ChosedSystem = environment.ChosedSystem;
			if (environment.upgrade) {
				environment.UpgradeFirst();
			}
			cm2.move();
			on(upgrade_panel);
		    CloseOther();
		    break;
		case MainUIStatus.Statement: // 清算界面
			on(statement_panel);
		    CloseOther();
		    break;
		case MainUIStatus.Info:
			on(info_panel);
			Debug.Log("+++ show info panel");
			break;
		case MainUIStatus.Register:
			on(register_panel);
			break;
		case MainUIStatus.OthersInfo:
			on(others_info_panel);
			Debug.Log("+++ show others_info panel");
			break;
		case MainUIStatus.level:
			on(level_panel);
			CloseOther();
			break;
		case MainUIStatus.level_choose:
			on(level_choose_panel);
			break;
		case MainUIStatus.rank_bonus:
			on(rank_bonus_panel);
			break;
		case MainUIStatus.AloneEnd:
			on(alone_panel);
			Debug.Log("+++ show alone panel");
			CloseOther();
			break;
		}
	    resource.Change();
	}

	public MainUIStatus stateFlag;

	/// <summary>
	/// Hides the previous ship and shows the one for environment.Ship, taken from the getShip
	/// cache. It then hands that ship's ShipShow cams to cm2. Awake calls it once and also
	/// subscribes it to environment.onshipchange.
	/// </summary>
	private void ShipChange(int num)
	{
		if (ship != null) {
			ship.SetActiveRecursively(false);
		}
		ship = getShip(environment.Ship);
		cm2.cams = ship.GetComponent<ShipShow>().cams;
	}

	/// <summary>
	/// Moves to status u and records history. Asking for the current status does nothing. Start and
	/// pvp_unlock are never pushed, so back() cannot return to them. Example: with stack [MainPage]
	/// and now Shop_1, calling Change(MainPage) pushes Shop_1 and removes MainPage, leaving
	/// [Shop_1].
	/// </summary>
	public void Change(MainUIStatus u)
	{
		if (now == u) {
			return;
		}
		if (now != MainUIStatus.Start && now != MainUIStatus.pvp_unlock) {
			stack.Add(now);
		}
		last = now;
		now = u;
		if (stack.Contains(now)) {
			stack.Remove(now);
		}
		Change();
	}
	
	/// <summary>
	/// Handler for the "onBuySlot" event. It retries pvp() only while the buy-slot screen is still
	/// showing.
	/// </summary>
	public void onBuySlot()
	{
		if (now == MainUIStatus.BuySlot) {
			pvp();
		}
	}

	public void OthersInfo(Dictionary<string, object> infos)
	{
		others_info_panel.GetComponent<NGUIOthersInfoPanel>().OthersInfo(infos);
		Change(MainUIStatus.OthersInfo);
	}

	/// <summary>
	/// Sends a named call with arguments to the connected player entity. Without a connection or
	/// player, it raises the "PopText" event with a failure message instead.
	/// </summary>
	private void request(string method, params object[] args)
	{
		if (KBEngineApp.app.isConnect() && KBEngineApp.app.player() != null) {
			KBEngineApp.app.player().baseCall(method, args);
		} else {
			Event.fireOut("PopText", "Network connection failed");
		}
	}

	/// <summary>
	/// Checks run in order before the match scene loads: level 4 must be complete, there must be a
	/// connection and player, the account needs at least one avatar, it must be registered, and
	/// Energy must be at least 2. A failure shows a message, opens Register or BuySlot, or just
	/// returns when there are no avatars.
	/// </summary>
	private void pvp()
	{
		if (environment.getLevel(4).complete != 1) {
		    PopText("COMPLETE LEVEL 1-4 TO UNLOCK");
			return;
		}
		if (KBEngineApp.app.player() != null
		    && KBEngineApp.app.isConnect()) {
			Account _account = (Account)KBEngineApp.app.player();
			if (_account.avatar_array == null || _account.avatar_array.Count <= 0) {
				return;
			}
		    if (!_account.isRegister()) {
			    Change(MainUIStatus.Register);
				return;
		    }
			if (environment.Energy < 2) {
				Change(MainUIStatus.BuySlot);
				return;
			}
			Hashtable hashtable = new Hashtable();
			hashtable.Add("Scene","ri");
            ClientApp.instance.game = true;
            ClientApp.instance.check_time = -3f;
			sceneManager.SetSceneParams("Loading", hashtable);
			Application.LoadLevel("Loading");
			FlurryLogger.Instance.PVP_Click();
		} else {
			Event.fireOut("PopText", "Network connection failed");
		}
	}

	/// <summary>
	/// Handler for the "onRegister" event. It logs the registration and runs the pvp checks again.
	/// </summary>
	public void onRegister()
	{
		FlurryLogger.Instance.PVP_Register();
		pvp();
	}

	public void onGetRankBonus(int num, int rank)
	{
		Change(MainUIStatus.rank_bonus);
		rank_bonus_panel.GetComponent<NGUIRankBonusPanel>().On(num, rank);
	}

	/// <summary>
	/// Returning true marks the click as handled. While juhua is active every click is swallowed.
	/// Component checks come before name checks. The "back" substring test runs last, so names
	/// handled earlier in the switch never reach it. Unmatched buttons return false.
	/// </summary>
	public override bool ButtonClick(jalriNor.UI.UIEvent button)
	{
		if (juhua.active) {
			return true;
		}
		AudioManager.Instance.click();
		button_click_time = Time.time;
		NGUIShipItem item = button.GetComponent<NGUIShipItem>();
		if (item != null) {
			item.Click();
			// Picking a ship from the level_choose screen also closes that screen through the
			// history.
			if (now == MainUIStatus.level_choose) {
				back();
			}
			return true;
		}
		NGUIShopItem shop_item = button.GetComponent<NGUIShopItem>();
		if (shop_item != null) {
			shop_item.click();
			Change(MainUIStatus.Shop_2);
			return true;
		}
		// Filter buttons swap sprites: the old one returns to its "filter_" form, the new one
		// takes "guangxiao_" plus its suffix. Calling on(main_panel) then shows the matching
		// table.
		if (button.name.StartsWith("list_")) {
			list_bu.target.spriteName = list_bu.normalSprite = "filter_" + list_bu.name.Substring(5);
			list_bu = button.GetComponent<UIImageButton>();
			list_bu.target.spriteName = list_bu.normalSprite = "guangxiao_" + list_bu.name.Substring(5);
			on(main_panel);
			return true;
		}
		NGUIRankItem rank_item = button.GetComponent<NGUIRankItem>();
		if (rank_item != null) {
			rank_item.click();
			return true;
		}
		// Flag buttons need a positive number from MyUtil.getNum. A name that yields 0 falls
		// through to the later checks.
		if (button.name.StartsWith("flag_") && MyUtil.getNum(button.name) > 0) {
			flag_info_panel.chooseFlag(MyUtil.getNum(button.name));
			return true;
		}
		if (button.name.StartsWith("chapter_mission_")) {
			// Missions are numbered four per scene. With scene 1 and getNum returning 3, Level
			// becomes 1 * 4 + 3 = 7.
			environment.Level = environment.scene * 4 + MyUtil.getNum(button.name);
			return true;
		}
		NGUIPurchaseItem purchase_item = button.GetComponent<NGUIPurchaseItem>();
		if (purchase_item != null) {
			purchase_item.purchase();
			return true;
		}
		switch (button.name) {
		case "Shop_1":
		case "Upgrade":
		case "Settings":
		case "Recharge_1":
		case "Recharge_2":
		case "BuySlot":
		case "Info":
		case "Rank":
		case "rank_dialog_1":
		case "rank_dialog_2":
		case "level":
		case "ship_info":
			// Enum.Parse needs the button name to match a MainUIStatus member exactly, and throws
			// ArgumentException otherwise.
			Change((MainUIStatus)Enum.Parse(typeof(MainUIStatus), button.name));
			return true;
		case "change_ship":
			Change(MainUIStatus.level_choose);
			return true;
		case "move":
			quanjing = !quanjing;
			Event.fireOut("move");
			return true;
		case "chapter_left":
			// Jumps to the first mission of the neighbouring scene. With scene 2, left sets Level
			// to 5 and right sets it to 13.
			environment.Level = (environment.scene - 1) * 4 + 1;
			return true;
		case "chapter_right":
			environment.Level = (environment.scene + 1) * 4 + 1;
			return true;
		case "mission_start_button":
			Change(MainUIStatus.Playing);
			return true;
		case "daily_claim":
			// The cash values are stored before the award is applied. The award itself is looked
			// up from daily_day, then passed back into getAward.
			environment.last_cash1 = environment.Cash_1;
			environment.last_cash2 = environment.Cash_2;
			environment.getAward(environment.getAward(environment.daily_day));
			back();
			return true;
		case "alone_next":
			alone_panel.GetComponent<NGUIAlonePanel>().nextBattle();
			return true;
		case "quit_yes":
			testAndroid.Exit();
			return true;
		case "quit_no":
			if (low) {
				lowBack();
			} else {
				back();
			}
			return true;
		case "jinbi_button":
			// Both buy buttons ask the server to buy the ship on sale, passing 2 or 1 as the
			// second argument.
			request("buyShip", environment.getShopShip().key, 2);
			return true;
		case "yinbi_button":
			request("buyShip", environment.getShopShip().key, 1);
			return true;
		case "upgrade_button":
			// A system upgrades only below level 4. The change is applied locally first, then sent
			// to the server with the ship key and chosen system.
			if (environment.getShip().ship_level[environment.ChosedSystem] < 4) {
				environment.ShipUpgrade();
				request("ShipUpgrade", environment.getShip().key, environment.ChosedSystem);
			}
			return true;
		case "slot_buy":
			request("buySlot");
			return true;
		case "limited_buy":
			testAndroid.purchase(12);
			return true;
		case "pvp":
			pvp();
			return true;
		case "flag_left_button":
			flag_info_panel.flagLeft();
			return true;
		case "flag_right_button":
			flag_info_panel.flagRight();
			return true;
		case "register_flag_button":
			flag_info_panel.showFlag();
			return true;
		case "register_name_button":
			flag_info_panel.InputName();
			return true;
		case "register_ok_button":
			flag_info_panel.register();
			return true;
		}
		if (button.name.Contains("back")) {
			back();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Order matters here. The singleton check comes first, and the low path returns before init
	/// and event registration. Handlers are registered before the local ship list is sent through
	/// "refreshShipList", because that event reaches refresh only once registered. The initial list
	/// comes from the connected Account's list_av when available. Otherwise it is read from the
	/// "ship_list" file, falling back to ship_names[0].
	/// </summary>
	public override void Awake()
	{
		if (instance != null) {
			Destroy(this);
			return;
		}
		instance = this;
		base.Awake();
		testAndroid.isVideoReady();
		environment = MyEnvironment.GetInstance();
		low = !environment.getHigh();
		if (low) {
			quit_panel.SetActiveRecursively(false);
			testAndroid.showAds();
			Debug.Log("+++ showAds() 03");
			return;
		}
		init();
		Event.registerOut("OnVideoReward", this, "OnVideoReward");
		Event.registerOut("refreshShipList", this, "refresh");
		Event.registerOut("PopText", this, "PopText");
		Event.registerOut("add_ship", this, "add_ship");
        Event.registerOut("onBuySlot", this, "onBuySlot");
        Event.registerOut("OthersInfo", this, "OthersInfo");
        Event.registerOut("onRegister", this, "onRegister");
		button.SetActiveRecursively(false);
		state = statement_panel.GetComponent<NGUIStatementPanel>();
		foreach(DragAndPress dap in GetComponentsInChildren<DragAndPress>()) {
		    if (dap.press) {
		        UIEventListener.Get(dap.gameObject).onPress += onPress;
		    }
		    if (dap.drag) {
		        UIEventListener.Get(dap.gameObject).onDrag += onDrag;
		    }
		}
		ShipChange(environment.Ship);
		environment.onshipchange += ShipChange;
		flag_info_panel = register_panel.GetComponent<NGUIFlagInfoPanel>();
		// Replaces the list built by the field initializer so that history starts empty.
		stack = new List<MainUIStatus>();
		if (KBEngineApp.app != null
			&& KBEngineApp.app.isConnect()
			&& KBEngineApp.app.player() != null
	        && KBEngineApp.app.player() is Account) {
			refresh(((Account)KBEngineApp.app.player()).list_av);
		} else {
		    string localship = FileUtils.getInstance().ReadFile("ship_list");
		    if (localship == null) {
			    localship = ship_names[0];
		    }
		    // Splitting with RemoveEmptyEntries drops blanks, so a stored "a,,b" becomes two
		    // names.
		    List<String> g = new List<string>(localship.Split(new String[] { "," }, StringSplitOptions.RemoveEmptyEntries));
		    Event.fireOut("refreshShipList", g);
		}
		on(resource.gameObject);
	}

	/// <summary>
	/// Undoes the onshipchange subscription and event registrations made in Awake, so the destroyed
	/// component receives no further calls.
	/// </summary>
	void OnDestroy()
	{
		environment.onshipchange -= ShipChange;
		Event.deregisterOut(this);
	}
	
	void Start()
	{

	}

	/// <summary>
	/// Returns the size of a with the sign of b; b equal to 0 counts as positive. For example,
	/// tonghao(-3, 5) is 3 and tonghao(3, -5) is -3. LateUpdate uses it to make velocity decay
	/// toward zero.
	/// </summary>
	private float tonghao(float a, float b)
	{
	    a = Mathf.Abs(a);
	    if (b < 0) {
	        return a * -1;
	    }
	    return a;
	}

	bool getBool(object t)
	{
		// Unboxing cast; anything other than a boxed bool throws InvalidCastException.
		return (bool)t;
	}

	/// <summary>
	/// In low mode, Escape either hides a showing ad or toggles the quit panel, without using the
	/// history.
	/// </summary>
	public void lowBack()
	{
		if (testAndroid.isAdsShowing()) {
			testAndroid.hideAds();
			return;
		}
		quit_panel.SetActiveRecursively(!quit_panel.active);
	}
	
	private void LateUpdate()
	{
		if (low) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				lowBack();
			}
			return;
		}
		// Start-up runs once, when start_time first reaches 1 second. With no scene parameters,
		// the main page opens fresh with the all-ship table. With parameters and no "alone" key,
		// the Statement result opens. With "alone", the AloneEnd result opens. The history is
		// seeded so that back() leads to MainPage, or to level and then MainPage.
		if (start_time < 1) {
		    start_time += Time.deltaTime;
		    if (start_time >= 1) {
		        loading_panel.SetActiveRecursively(false);
				object param = sceneManager.GetSceneParams(sceneManager.CurrentSceneName());
				if (param != null) {
					Dictionary<string, object> g = (Dictionary<string, object>)param;
					if (!g.ContainsKey("alone")) {
				        wait_time = 1f;
				        last = MainUIStatus.level;
				        now = MainUIStatus.Statement;
				        stack.Add(MainUIStatus.MainPage);
				        CloseOther();
				        on(statement_panel);
				        sceneManager.RemoveSceneParams(sceneManager.CurrentSceneName());
				        state.Show(g);
				        // g["win"] must be a boxed int here, or the cast throws.
				        if ((int)g["win"] > 0) {
				            AudioManager.Instance.Win();
				        } else {
				            AudioManager.Instance.Fail();
				        }
					} else {
						wait_time = 1;
						last = MainUIStatus.MainPage;
						now = MainUIStatus.AloneEnd;
						stack.Add(MainUIStatus.MainPage);
						stack.Add(MainUIStatus.level);
						CloseOther();
						off(alone_panel);
						alone_panel.GetComponent<NGUIAlonePanel>().setInfo(g);
						// A win on the alone screen sets a 2-second wait, a loss 1 second.
						if (getBool(g["1"])) {
							AudioManager.Instance.Win();
							wait_time = 2;
						} else {
							AudioManager.Instance.Fail();
							wait_time = 1;
						}
						on(alone_panel);
				        if (environment.pvp_yindao && environment.getLevel(4).complete == 1) {
				            environment.PvpYindao();
				            Change(MainUIStatus.pvp_unlock);
				        }
				        sceneManager.RemoveSceneParams(sceneManager.CurrentSceneName());
					}
				} else {
					testAndroid.showAds();
					Debug.Log("+++ showAds() 01");
					Adunion4Unity.Instance.ShowFullScreenAd("10");
			        // Setting now to Start before the panels open keeps it out of the history.
			        // Afterwards now becomes MainPage without a call to Change().
			        now = last = MainUIStatus.Start;
			        CloseOther();
			        on(main_panel);
			        PanelOn(ship_list_all.transform);
			        PanelOff(ship_list_dd.transform);
			        PanelOff(ship_list_bb.transform);
			        PanelOff(ship_list_ca.transform);
			        now = MainUIStatus.MainPage;
				}
				resource.Change();
		    }
		    return;
		}
		// While counting down, the rest of the frame is skipped. Ads show once, on the frame the
		// countdown crosses zero.
		if (wait_time > 0) {
			wait_time -= Time.deltaTime;
			if (wait_time <= 0) {
				testAndroid.showAds();
				Debug.Log("+++ showAds() 02");
				Adunion4Unity.Instance.ShowFullScreenAd("19");
			}
			return;
		}
		if (environment.RankBonus && now == MainUIStatus.MainPage) {
			int[] bonus = environment.xianshiRankBonus();
		    rank_bonus_panel.GetComponent<NGUIRankBonusPanel>().On(bonus[0], bonus[1]);
		    Change(MainUIStatus.rank_bonus);
		}
		if (environment.DisableConnect) {
            environment.DisableConnect = false;
            PopText2("Network connection failed!");
        }
        if (KBEngineApp.app.isConnect() && KBEngineApp.app.player() != null) {
            Account account = (Account)KBEngineApp.app.player();
            if (!environment.daily_show && account.daily() && !environment.Freshman && now == MainUIStatus.MainPage) {
                Change(MainUIStatus.DailyBonus);
                environment.daily_show = true;
            }
            if (environment.Limited_show) {
                // The offer opens while the result below is positive. For example, 3600 seconds
                // elapsed gives (172800 - 3600) / 60 = 2820. Integer division makes any elapsed
                // time of 172741 or more give 0, so the offer does not open.
                double limited_offer_time = (double)account.getDefinedProperty("limited_offer_time");
                double now_time = (double)account.getDefinedProperty("now_time");
                if (limited_offer_time > 0) {
                    if (now == MainUIStatus.MainPage || now == MainUIStatus.AloneEnd) {
                        int temp = (int)(now_time - limited_offer_time);
                        temp = (172800 - temp) / 60;
                        if (temp > 0) {
                            Change(MainUIStatus.LimitedOffer);
                        }
                    }
                }
            }
        }
        // Drag inertia. Velocity is clamped to ±90 per axis, then scaled into a rotation step
        // limited to ±10 and ±15. The loop stops once the squared magnitude drops to 1 or below.
        if (velocity.sqrMagnitude > 1) {
            if (velocity.x > 90) {
                velocity.x = 90;
            }
            if (velocity.y > 90) {
                velocity.y = 90;
            }
            if (velocity.x < -90) {
                velocity.x = -90;
            }
            if (velocity.y < -90) {
                velocity.y = -90;
            }
            Vector3 v = Vector3.zero;
			v.y = Mathf.Clamp(velocity.x, -10, 10);
			v.x = Mathf.Clamp(velocity.y, -15, 15);
            Vector3 c = cm.eulerAngles + (new Vector3(-v.y * 2, v.x * 2, 0)) * Time.deltaTime;
            // eulerAngles reports 0 to 360, so values above 90 are shifted down by 360 before
            // clamping to -8..50. For example, 355 becomes -5.
            while (c.x > 90) {
                c.x -= 360;
            }
            if (c.x > 50) {
                c.x = 50;
            }
            if (c.x < -8) {
                c.x = -8;
            }
            cm.eulerAngles = c;
            // Each axis shrinks toward zero by Lerp(0, 180 * dt, |v| / 180) with v's sign. For
            // example, vx = 90 and dt = 0.02 give Lerp(0, 3.6, 0.5) = 1.8, so vx becomes 88.2.
            velocity -= (new Vector3(tonghao(Mathf.Lerp(0, 180 * Time.deltaTime, Mathf.Abs(velocity.x / 180)), velocity.x), tonghao(Mathf.Lerp(0, 180 * Time.deltaTime, Mathf.Abs(velocity.y / 180)), velocity.y), 0));
        }

		if (environment.RankBonus && now == MainUIStatus.MainPage) {
			int[] bonus = environment.xianshiRankBonus();
			onGetRankBonus(bonus[0], bonus[1]);
		}

		// Escape acts like back(), but is ignored while juhua is active or within 0.1 seconds of
		// the last click, so one press is not handled twice.
		if(Input.GetKeyDown(KeyCode.Escape)) {
            if (juhua.active) {
                return;
            }
            if (Time.time - button_click_time < 0.1) {
                return;
            }
            AudioManager.Instance.click();
            button_click_time = Time.time;
            back();
		}
	}

	/// <summary>
	/// Ship tables are toggled through their parent object, which is the object holding their
	/// UIPanel.
	/// </summary>
	private void PanelOff(Transform t)
	{
		off(t.parent.gameObject);
	}

	private void PanelOn(Transform t)
	{
		on(t.parent.gameObject);
	}
}
