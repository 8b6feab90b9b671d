// The menu scenes: test (the hangar, high tier) and low_main (low tier): MainButton with its panels, each panel built by its own method, and the hangar camera.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Both menu scene names share one builder, and the flag chooses the tier: "test" builds the
    /// full hangar menu and "low_main" builds the reduced low-tier one.
    /// </summary>
    static void RegisterMenu()
    {
        Player.RegisterScene("test", () => Menu(false));
        Player.RegisterScene("low_main", () => Menu(true));
    }

    /// <summary>
    /// Both tiers get the root with MainButton, the UI camera, the juhua object, the resource bar,
    /// the main panel, the quit panel and the sound object. The low tier returns early, so it sets
    /// none of MainButton's other panel fields and never reaches Kit.Fill.
    /// </summary>
    static void Menu(bool low)
    {
        GameObject root = Kit.Root("MainButton");
        MainButton mb = root.AddComponent<MainButton>();
        GameObject uc = Kit.Obj("UICamera", root);
        uc.AddComponent<Camera>();
        uc.AddComponent<UICamera>();
        mb.juhua = Kit.Obj("juhua", root);
        mb.juhua.AddComponent<NGUIJuhua>();
        mb.resource = MenuResources(root);
        mb.main_panel = Kit.Obj("main_panel", root);
        mb.quit_panel = MenuQuit(root);
        SoundManager();
        // In the low tier the main panel holds only mission_start_button; the flow continues
        // through Kit.Done and then returns.
        if (low)
        {
            Button("mission_start_button", mb.main_panel);
            Kit.Done();
            return;
        }
        mb.loading_panel = Kit.Obj("loading_panel", root);
        Label("loading_txt", mb.loading_panel, "Loading...");
        mb.pop_text = MenuPopText(root);
        // MenuMain reads mb.main_panel, so it has to run after main_panel is assigned above; it
        // also fills the ship-list tables and list_bu on mb.
        MenuMain(mb);
        // The ship item template is built directly under root, not inside a list, and is kept on
        // mb.button.
        mb.button = MenuShipItem(root);
        mb.level_panel = MenuLevel(root);
        // MenuLevelChoose also writes mb.level_ship_list, so it takes mb as well as root.
        mb.level_choose_panel = MenuLevelChoose(mb, root);
        mb.ship_info_panel = MenuPanel(root, "ship_info_panel");
        mb.daily_panel = MenuDaily(root);
        mb.shop_1_panel = MenuShop1(root);
        mb.shop_2_panel = MenuShop2(root);
        // Panels with a contents callback get the callback's objects after their back button, on a
        // panel that is already inactive.
        mb.upgrade_panel = MenuPanel(root, "upgrade_panel", UpgradeContents);
        mb.recharge_1_panel = MenuRecharge(root, 1);
        mb.recharge_2_panel = MenuRecharge(root, 2);
        mb.slot_panel = MenuPanel(root, "slot_panel", MenuSlot);
        mb.limited_panel = MenuPanel(root, "limited_panel", p => { Kit.Add<NGUILimitedPanel>(p); Button("limited_buy", p); });
        mb.settings_panel = MenuPanel(root, "settings_panel", SettingsContents);
        mb.video_reward_panel = MenuPanel(root, "video_reward_panel", p => Kit.Add<NGUIVideoReward>(p));
        mb.pvp_unlock_panel = MenuPanel(root, "pvp_unlock_panel");
        mb.statement_panel = MenuPanel(root, "statement_panel", PvpStatement);
        mb.alone_panel = MenuAlone(root);
        // The generic method is passed as the callback once for each component type, so both
        // career panels get the same labels and sprites and differ only in the script added last.
        mb.info_panel = MenuPanel(root, "info_panel", PvpCareer<NGUIInfoPanel>);
        mb.others_info_panel = MenuPanel(root, "others_info_panel", PvpCareer<NGUIOthersInfoPanel>);
        mb.rank_panel = MenuPanel(root, "rank_panel", PvpRank);
        mb.rank_dialog_1 = MenuPanel(root, "rank_dialog_1_panel");
        mb.rank_dialog_2 = MenuPanel(root, "rank_dialog_2_panel");
        mb.register_panel = MenuPanel(root, "register_panel", PvpRegister);
        mb.rank_bonus_panel = MenuPanel(root, "rank_bonus_panel", p => Kit.Add<NGUIRankBonusPanel>(p));
        // The hangar comes after all panels, and it receives the UI camera created at the start so
        // FingerListenner can use it.
        MenuHangar(mb, uc.GetComponent<Camera>());
        Kit.Add<AndroidReceiver>(Kit.Root("AndroidReceiver"));
        Kit.Fill(mb);
        Kit.Done();
    }

    // A panel as the scene holds it: inactive until MainButton shows it, with its back button and its contents.
    static GameObject MenuPanel(GameObject root, string name, System.Action<GameObject> contents = null)
    {
        // The back button's name is the panel name plus "_back"; for example, "daily_panel" gets
        // "daily_panel_back", which lets the name-based listener tell the panels' back buttons
        // apart.
        GameObject p = Kit.Obj(name, root);
        Button(name + "_back", p);
        p.active = false;
        // Contents run after the panel is deactivated, so every object they add starts out
        // inactive along with the panel.
        if (contents != null) contents(p);
        return p;
    }

    // The top bar: cash, diamonds, energy, name, flag, rank and signal icons, the recharge and energy buttons, settings and back.
    static NGUIResourcesTitle MenuResources(GameObject root)
    {
        GameObject r = Kit.Obj("resource", root);
        GameObject id = Kit.Obj("main_id_info", r);
        Label("name_txt", id);
        Sprite("flag_icon", id);
        Sprite("rank_icon", id);
        Button("Info", id);
        // Both currency labels get NumScroll on top of the plain UILabel.
        Label("money1_txt", r).gameObject.AddComponent<NumScroll>();
        Label("money2_txt", r).gameObject.AddComponent<NumScroll>();
        Sprite("energy_count", r);
        Sprite("signal_icon", r);
        Button("Recharge_2", r);
        Button("Recharge_1", r);
        Button("BuySlot", r);
        // The Settings button sits one level deeper, under its own "setting" object, instead of
        // directly in the bar.
        Button("Settings", Kit.Obj("setting", r));
        Button("back_button", r);
        return r.AddComponent<NGUIResourcesTitle>();
    }

    /// <summary>
    /// The pop-up text is a label carrying a scale tween and an alpha tween that fades to 0; both
    /// tweens start disabled so nothing plays until PopText drives them.
    /// </summary>
    static PopText MenuPopText(GameObject root)
    {
        GameObject go = Kit.Obj("pop_text", root);
        go.AddComponent<UILabel>();
        go.AddComponent<TweenScale>().enabled = false;
        TweenAlpha ta = go.AddComponent<TweenAlpha>();
        ta.to = 0;
        ta.enabled = false;
        return go.AddComponent<PopText>();
    }

    // The main page: the chosen ship's name and type, the menu buttons (hidden in the panorama view), the ship lists with their filter tabs.
    static void MenuMain(MainButton mb)
    {
        GameObject main = mb.main_panel;
        GameObject info = Kit.Obj("main_ship_info", main);
        Label("main_ship_name_txt", info);
        GameObject types = Kit.Obj("types", info);
        types.AddComponent<NotShow>();
        // This gives three type sprites, main_ship_type_ca, _dd and _bb, under a NotShow holder.
        foreach (string t in new[] { "ca", "dd", "bb" }) Sprite("main_ship_type_" + t, types);
        info.AddComponent<NGUIShipInfo>();
        GameObject buttons = Kit.Obj("main_buttons", main);
        foreach (string b in new[] { "level", "Shop_1", "Upgrade", "Rank", "pvp", "ship_info" }) Button(b, buttons);
        // transform.Find locates the "level" and "Upgrade" buttons by name, so these two lines
        // depend on the loop above having created them first.
        Sprite("freshman_battle", buttons.transform.Find("level").gameObject).gameObject.AddComponent<NGUIFreshmanBattle>();
        Sprite("freshman_upgrade", buttons.transform.Find("Upgrade").gameObject).gameObject.AddComponent<NGUIFreshmanUpgrade>();
        buttons.AddComponent<MoveShow>();
        Button("move", main);
        GameObject lists = Kit.Obj("ship_lists", main);
        lists.AddComponent<UIAnchor>();
        lists.AddComponent<TweenAnchor>().enabled = false;
        lists.AddComponent<NGUIMove>();
        // Each filter gets a tab button and a panel with its own table. For example, "all" yields
        // the tab sprite "guangxiao_all", while "dd" yields "filter_dd".
        foreach (string t in new[] { "all", "ca", "dd", "bb" })
        {
            GameObject tab = Button("list_" + t, lists);
            UIImageButton ib = tab.AddComponent<UIImageButton>();
            ib.target = tab.AddComponent<UISprite>();
            ib.target.spriteName = ib.normalSprite = (t == "all" ? "guangxiao_" : "filter_") + t;
            // list_bu and list_all_bu both start on the "all" tab's image button.
            if (t == "all") mb.list_bu = mb.list_all_bu = ib;
            GameObject panel = Kit.Obj("list_" + t + "_panel", lists);
            panel.AddComponent<UIPanel>();
            UITable table = Kit.Obj("ship_list_" + t, panel).AddComponent<UITable>();
            if (t == "all") mb.ship_list_all = table;
            if (t == "ca") mb.ship_list_ca = table;
            if (t == "dd") mb.ship_list_dd = table;
            if (t == "bb") mb.ship_list_bb = table;
        }
    }

    // The owned-ship list item that MainButton clones into the lists; NotShow leaves its children to NGUIShipItem.
    static GameObject MenuShipItem(GameObject root)
    {
        // Button gives the item its NGUIClick; the sprite, the drag-scroll view and NotShow come
        // before NGUIShipItem, whose three object fields are then set.
        GameObject item = Button("button", root);
        item.AddComponent<UISprite>();
        item.AddComponent<UIDragScrollView>();
        item.AddComponent<NotShow>();
        NGUIShipItem s = item.AddComponent<NGUIShipItem>();
        s.always_show = Kit.Obj("always_show", item);
        Sprite("main_ship_icon", s.always_show);
        s.chosed = Sprite("main_chosed_bg", item).gameObject;
        s.upgrade = Sprite("upgrade", item).gameObject;
        return item;
    }

    // The level chooser: chapter arrows, the chapter's four missions and the mission card (NGUILevelRightPanel) with its start button.
    static GameObject MenuLevel(GameObject root)
    {
        GameObject p = MenuPanel(root, "level_panel");
        NGUILevelPanel lp = Kit.Add<NGUILevelPanel>(p);
        // Renaming the arrows and giving them NGUIClick makes their taps arrive as chapter_left
        // and chapter_right.
        lp.left.name = "chapter_left";
        lp.right.name = "chapter_right";
        Kit.Add<NGUIClick>(lp.left.gameObject);
        Kit.Add<NGUIClick>(lp.right.gameObject);
        // This makes four mission buttons, chapter_mission_1 through chapter_mission_4.
        for (int i = 1; i <= 4; i++) Button("chapter_mission_" + i, p);
        GameObject card = Kit.Obj("mission_card", p);
        Labels(card, "shipinfo_title_txt", "mission_info_txt", "task1_txt", "task2_txt", "task3_txt", "money1_txt", "money2_txt");
        Sprite("mission_ship_info", card);
        GameObject marks = Kit.Obj("marks", card);
        marks.AddComponent<NotShow>();
        for (int i = 1; i <= 3; i++) Sprite("level_star" + i + "_on", marks);
        Button("change_ship", marks);
        // The start button carries UISprite and UIButton in addition to the NGUIClick that Button
        // adds.
        GameObject start = Button("mission_start_button", card);
        start.AddComponent<UISprite>();
        start.AddComponent<UIButton>();
        card.AddComponent<NGUILevelRightPanel>();
        return p;
    }

    // The ship chooser over the level panel: the owned ships again.
    static GameObject MenuLevelChoose(MainButton mb, GameObject root)
    {
        GameObject p = MenuPanel(root, "level_choose_panel");
        GameObject panel = Kit.Obj("level_list_panel", p);
        panel.AddComponent<UIPanel>();
        mb.level_ship_list = Kit.Obj("level_ship_list", panel).AddComponent<UITable>();
        return p;
    }

    /// <summary>
    /// The quit panel is built without MenuPanel, so it has no back button; only quit_yes and
    /// quit_no close it, and it starts inactive.
    /// </summary>
    static GameObject MenuQuit(GameObject root)
    {
        GameObject p = Kit.Obj("quit_panel", root);
        Button("quit_yes", p);
        Button("quit_no", p);
        p.active = false;
        return p;
    }

    // Seven day cards and the claim button.
    static GameObject MenuDaily(GameObject root)
    {
        GameObject p = MenuPanel(root, "daily_panel");
        for (int i = 1; i <= 7; i++)
        {
            // Each day's label text comes from the daily reward table: the name, then " X", then
            // cash when cash is positive and buck otherwise. For example, a day with cash 0 and
            // buck 5 shows its name followed by " X5".
            Saber.Info.DailyReward d = Saber.Constant.MyEnvironment.GetInstance().getDailyReward(i);
            Label("day_" + i, p, d.name + " X" + (d.cash > 0 ? d.cash : d.buck));
        }
        Button("daily_claim", p);
        return p;
    }

    // The shop's ship list: one NGUIShopItem a ship, named by its key.
    static GameObject MenuShop1(GameObject root)
    {
        GameObject p = MenuPanel(root, "shop_1_panel");
        // There is one shop item for each entry in MainButton.ship_names; each item is named by
        // its key and has an "owned" sprite child.
        foreach (string key in MainButton.ship_names)
        {
            GameObject item = Button(key, p);
            item.AddComponent<UISprite>();
            Sprite("owned", item);
            item.AddComponent<NGUIShopItem>();
        }
        return p;
    }

    // The shop's big ship: type, name and level on the left, prices and buy buttons at the bottom.
    static GameObject MenuShop2(GameObject root)
    {
        GameObject p = MenuPanel(root, "shop_2_panel");
        GameObject left = MenuShipTitle(p, "shop_left");
        left.AddComponent<NGUIShopLeftPanel>();
        GameObject bottom = Kit.Obj("shop_bottom", p);
        bottom.AddComponent<NotShow>();
        // The three text objects under shop_bottom start inactive, and their NotShow parent leaves
        // them for the panel script.
        foreach (string n in new[] { "text1", "text2", "text3" }) Kit.Obj(n, bottom).active = false;
        // Each price label is a child of its buy button.
        Label("jinbi_txt", Button("jinbi_button", bottom));
        Label("yinbi_txt", Button("yinbi_button", bottom));
        bottom.AddComponent<NGUIShopBottomPanel>();
        // ShopDetail adds the right-hand description and the stat bars straight onto the shop
        // panel.
        ShopDetail(p);
        return p;
    }

    // Ship type icons, name and level marks, hidden until the panel script shows the ones that apply.
    static GameObject MenuShipTitle(GameObject parent, string name)
    {
        // The shop and upgrade panels share this title. It has three type marks and six level
        // marks, and all of them start inactive.
        GameObject t = Kit.Obj(name, parent);
        Label("ship_name", t);
        GameObject marks = Kit.Obj("marks", t);
        marks.AddComponent<NotShow>();
        foreach (string n in new[] { "ship_type_ca", "ship_type_bb", "ship_type_dd" }) Kit.Obj(n, marks).active = false;
        for (int i = 1; i <= 6; i++) Kit.Obj("ship_lv_" + i, marks).active = false;
        return t;
    }

    // Recharge_1 sells diamond packs (buck01..06), Recharge_2 coin packs (coin1..6).
    static GameObject MenuRecharge(GameObject root, int n)
    {
        GameObject p = MenuPanel(root, "recharge_" + n + "_panel");
        for (int i = 1; i <= 6; i++)
        {
            // Any n other than 1 gets coin names and RechargeType.money_2; only n == 1 gets buck
            // names and BUCK.
            GameObject item = Button((n == 1 ? "buck0" : "coin") + i, p);
            Label("dollor_count_txt", item);
            Label("num_count_txt", item);
            item.AddComponent<NGUIPurchaseItem>().type = n == 1 ? RechargeType.BUCK : RechargeType.money_2;
        }
        return p;
    }

    /// <summary>
    /// This is the slot panel's contents callback: the price and time labels, its panel script, and
    /// the buy button.
    /// </summary>
    static void MenuSlot(GameObject p)
    {
        Labels(p, "price_txt", "time_txt");
        p.AddComponent<NGUIButSlotPanel>();
        Button("slot_buy", p);
    }

    // The campaign result: win/lose, stars, rewards and the three tasks.
    static GameObject MenuAlone(GameObject root)
    {
        GameObject p = MenuPanel(root, "alone_panel");
        GameObject marks = Kit.Obj("marks", p);
        marks.AddComponent<NotShow>();
        // The star, win/lose and bottom-line marks all start inactive under NotShow.
        foreach (string n in new[] { "level_star1_on", "level_star2_on", "level_star3_on", "winlose_logo_win", "winlose_logo_lose", "bottomline" })
            Kit.Obj(n, marks).active = false;
        Labels(p, "level_name", "task1_txt", "task2_txt", "task3_txt", "cash_count_txt", "diiamond_count_txt");
        NGUIAlonePanel a = Kit.Add<NGUIAlonePanel>(p);
        // There are three star sprites, zhaxingxing_1 to _3, each with a disabled TweenScale that
        // the panel script can trigger.
        a.zhaxingxing = new UISprite[3];
        for (int i = 0; i < 3; i++)
        {
            a.zhaxingxing[i] = Sprite("zhaxingxing_" + (i + 1), p);
            a.zhaxingxing[i].gameObject.AddComponent<TweenScale>().enabled = false;
        }
        Button("alone_next", p);
        return p;
    }

    // The hangar: the pivot MainButton turns (cm), the orbiting camera that pinches zoom (gangkaichuan), the main camera that follows it
    // (UpgradeCm, CameraEffect), the tap effect (TapView) and the finger listener on MainButton's object.
    static void MenuHangar(MainButton mb, Camera ui)
    {
        GameObject hangar = Kit.Root("Hangar");
        mb.cm = Kit.Obj("cm", hangar).transform;
        // The orbit camera is a child of cm at local (0, 3, -15), so turning cm swings the camera
        // around the pivot.
        GameObject orbit = Kit.Obj("orbit_camera", mb.cm.gameObject);
        orbit.transform.localPosition = new Vector3(0, 3, -15);
        mb.cc = orbit.AddComponent<gangkaichuan>();
        mb.cc.target = mb.cm;
        mb.cc.light = Kit.Obj("light", hangar).transform;
        GameObject cam = Kit.Obj("Main Camera", hangar);
        // The tag makes Unity's Camera.main resolve to this camera.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        mb.cm2 = cam.AddComponent<UpgradeCm>();
        mb.cm2.cm = orbit.transform;
        mb.cm2.ui = mb;
        CameraEffect ce = Kit.Add<CameraEffect>(cam);
        ce.mat = new Material();
        // The tap view and its three view sprites go under MainButton's own object, beside the
        // FingerListenner added below.
        TapView tap = Kit.Obj("tap_view", mb.gameObject).AddComponent<TapView>();
        tap.views = new GameObject[3];
        for (int i = 0; i < 3; i++) tap.views[i] = Sprite("view_" + i, tap.gameObject).gameObject;
        // The finger listener receives the orbit controller, the UI camera and the tap view,
        // linking touch input to both the hangar camera and the tap effect.
        FingerListenner f = mb.gameObject.AddComponent<FingerListenner>();
        f.cc = mb.cc;
        f.uiCamera = ui;
        f.tap_view = tap;
    }
}
