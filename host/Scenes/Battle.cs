// The battle scene: cao (campaign, ai on); Battle(ai, freshman) is the shared builder that ri (PVP) and freshman (tutorial) reuse.
using UnityEngine;

public static partial class Scenes
{
    static void Cao()
    {
        Battle(true, false);
        Kit.Done();
    }

    // The camera rig, the HUD (PlayingButton and what it looks up), GameController and testAndroid; the caller adds its own and calls Kit.Done().
    public static GameController Battle(bool ai, bool freshman)
    {
        // The camera rig comes first: its LateUpdate reads a drag before the HUD's clears it.
        CameraController ca = CameraRig();
        ca.cm.gameObject.AddComponent<cameraShake>();
        ca.cm.gameObject.AddComponent<AudioListener>();

        // The HUD, away from the sea so that its colliders meet no ship.
        GameObject root = Kit.Root("UI Root");
        root.transform.position = new Vector3(0, -1000, 0);
        Camera uc = Kit.Obj("UICamera", root).AddComponent<Camera>();
        GameObject hud = Kit.Obj("Playing", root);
        PlayingButton ui = hud.AddComponent<PlayingButton>();
        ui.ca = ca;
        ca.ui = ui;
        ui.panel = new[] { hud.AddComponent<UIPanel>() };
        ui.a = Color.green; ui.b = Color.yellow; ui.c = ui.tiandan = Color.red; ui.d = Color.white; ui.e = Color.grey;
        ui.gears = new[] { -0.3f, -0.1f, 0.1f, 0.3f };

        ui.playerInfo = Kit.Obj("playerInfo", hud);
        ui.tem1 = Label("tem1", ui.playerInfo, "0");
        ui.tem2 = Label("tem2", ui.playerInfo, "0");
        ui.alone_target = Kit.Obj("alone_target", hud);
        ui.alone_title = Label("alone_title", ui.alone_target);
        ui.alone_txt = Label("alone_txt", ui.alone_target);
        ui.die = Kit.Obj("die", hud);
        ui.killed_by_txt = Label("killed_by_txt", ui.die);
        ui.gear = Kit.Obj("gear", hud).AddComponent<UIAnchor>();
        ui.gear.gameObject.AddComponent<UISprite>();
        ui.xuetiao = Sprite("xuetiao", hud);
        ui.xuetiao.gameObject.AddComponent<SpriteScroll>();
        ui.kills_txt = Label("kills_txt", hud, "0").gameObject.AddComponent<NumScroll>();
        ui.damage_txt = Label("damage_txt", hud, "0").gameObject.AddComponent<NumScroll>();
        ui.been_attacked = Kit.Obj("been_attacked", hud).AddComponent<TweenAlpha>();
        ui.been_attacked.gameObject.AddComponent<UISprite>();
        ui.destroy_icon = Kit.Obj("destroy_icon", hud).AddComponent<DestroyIcon>();
        ui.destroy_icon.gameObject.AddComponent<UISprite>();
        ui.destroy_icon.gameObject.AddComponent<TweenScale>();
        ui.gongji = Kit.Obj("buff_gongji", hud).AddComponent<Buff>();
        ui.sudu = Kit.Obj("buff_sudu", hud).AddComponent<Buff>();
        ui.border_alarm = Kit.Obj("border_alarm", hud).AddComponent<TimeToClose>();
        ui.border_alarm.gameObject.AddComponent<UISprite>();
        Label("alarm_txt", ui.border_alarm.gameObject);
        ui.Mission_complete = Label("Mission_complete", hud, "Mission complete").gameObject;
        ui.Mission_complete.AddComponent<TweenAlpha>();
        ui.Mission_failed = Label("Mission_failed", hud, "Mission failed").gameObject;
        ui.Mission_failed.AddComponent<TweenAlpha>();
        Feedback<NGUIReload>("reload_txt", hud);
        Kit.Obj("icon", Feedback<NGUIDaoju>("daoju_txt", hud)).AddComponent<UISprite>();

        // Minimap icons and HP bars are cloned from these.
        ui.shoot_ship = Kit.Obj("shoot_ship", hud);
        ui.shoot_ship.AddComponent<UISprite>();
        ui.shoot_ship.AddComponent<UIStretch>();
        ui.shoot_ship.AddComponent<UIAnchor>();
        ui.box_icon = Kit.Obj("box_icon", hud);
        ui.box_icon.AddComponent<UISprite>();
        ui.box_icon.AddComponent<UIAnchor>();
        ui.hp_text = Label("hp_text", hud).gameObject;
        ui.hp_text.AddComponent<hp>();
        ui.hp_text.AddComponent<UIAnchor>();
        ui.danji_xuetiao = HpBar("danji_xuetiao", hud, uc);
        ui.xuetiao_item = HpBar("xuetiao_item", hud, uc);

        // Turret and torpedo reload gauges.
        ui.conditions = new Condition[6];
        for (int i = 0; i < ui.conditions.Length; i++)
        {
            ui.conditions[i] = Kit.Obj("condition_" + (i + 1), hud).AddComponent<Condition>();
            ui.conditions[i].gameObject.AddComponent<UISprite>();
            ui.conditions[i].gameObject.active = false;
        }
        ui.yulei = Kit.Obj("yulei_condition", hud).AddComponent<Condition>();
        ui.yulei.gameObject.AddComponent<UISprite>();

        // Controls: press/drag ones carry DragAndPress, every button NGUIClick, named as ButtonClick and onPress expect.
        ui.shoot_panel = ShootPanel(hud);
        ui.yulei_button = HudButton("shoot_yulei_button", ui.shoot_panel, true, false);
        HudButton("shoot_aim_button", ui.shoot_panel);
        HudButton("shoot_setting_icon", ui.shoot_panel);
        ui.info_button = HudButton("shoot_info_button", ui.shoot_panel);
        ui.aim_panel = Kit.Obj("aim_panel", hud);
        ui.setting_panel = Kit.Obj("setting_panel", hud);
        HudButton("help", ui.setting_panel);
        HudButton("quit", ui.setting_panel);
        HudButton("setting_back", ui.setting_panel);
        // SettingPanel shows the ad; the settings are the menu's.
        Kit.Add<SettingPanel>(ui.setting_panel).ui = ui;
        SettingsContents(ui.setting_panel);
        // Help: the PVP info page and the torpedo page open only when they apply (NotShow keeps them shut).
        ui.help_panel = Kit.Obj("help_panel", hud);
        HudButton("help_back", ui.help_panel);
        GameObject pages = Kit.Obj("pages", ui.help_panel);
        pages.AddComponent<NotShow>();
        ui.info_help = Kit.Obj("info_help", pages);
        ui.yulei_help = Kit.Obj("yulei_help", pages);
        ui.quit_panel = Kit.Obj("quit_panel", hud);
        HudButton("quit_yes", ui.quit_panel);
        HudButton("quit_back", ui.quit_panel);
        ui.rate_panel = Kit.Obj("rate_panel", hud);
        HudButton("rate_button", ui.rate_panel);
        HudButton("back", ui.rate_panel);
        ui.info_panel = Kit.Obj("info_panel", hud);
        HudButton("info_back", ui.info_panel);

        // The mission briefing: the game waits on it until the player goes on.
        ui.mission_info = Kit.Obj("mission_info", hud);
        ui.mission_info.AddComponent<NGUIMissionInfo>();
        Labels(ui.mission_info, "level_num_txt", "level_info_txt", "match_5_name_txt");
        foreach (string n in new[] { "ship_type_ca", "ship_type_bb", "ship_type_dd" }) Kit.Obj(n, ui.mission_info);
        Sprite("ship_icon", ui.mission_info);
        for (int i = 1; i <= 6; i++) Kit.Obj("ship_lv_" + i, ui.mission_info);
        HudButton("mission_back", ui.mission_info);
        Kit.Fill(ui);

        GameObject gc = Kit.Root("GameController");
        GameController game = Kit.Add<GameController>(gc);
        game.ai = ai;
        game.freshman = freshman;
        game.ui = ui;
        game.ca = ca;
        Kit.Add<testAndroid>(Kit.Root("testAndroid"));
        SoundManager();
        return game;
    }

    // The main camera on its rig (CameraController), as both battle scenes hold it.
    static CameraController CameraRig()
    {
        GameObject rig = Kit.Root("CameraController");
        CameraController ca = rig.AddComponent<CameraController>();
        GameObject cam = Kit.Obj("Main Camera", rig);
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 6, -12);
        ca.c = cam.AddComponent<Camera>();
        ca.cm = cam.transform;
        return ca;
    }

    // The steering and fire controls both battle scenes share.
    static GameObject ShootPanel(GameObject hud)
    {
        GameObject panel = Kit.Obj("shoot_panel", hud);
        HudButton("shoot_fire_button", panel, true, false);
        HudButton("shoot_left_button", panel, true, false);
        HudButton("shoot_right_button", panel, true, false);
        HudButton("shoot_up_button", panel, true, true).AddComponent<BoxCollider>().size = new Vector3(100, 60, 1);
        HudButton("shoot_down_button", panel, true, true).AddComponent<BoxCollider>().size = new Vector3(100, 60, 1);
        HudButton("shoot_scroll", panel, true, true);
        return panel;
    }

    // A HUD button: a sprite, and DragAndPress when PlayingButton listens to its presses or drags.
    static GameObject HudButton(string name, GameObject parent, bool press = false, bool drag = false)
    {
        GameObject b = Button(name, parent);
        b.AddComponent<UISprite>();
        if (press || drag)
        {
            DragAndPress d = b.AddComponent<DragAndPress>();
            d.press = press;
            d.drag = drag;
        }
        return b;
    }

    static GameObject Feedback<T>(string name, GameObject parent) where T : MonoBehaviour
    {
        GameObject g = Label(name, parent).gameObject;
        g.AddComponent<TweenAlpha>();
        g.AddComponent<T>();
        return g;
    }

    static GameObject HpBar(string name, GameObject parent, Camera uc)
    {
        GameObject g = Kit.Obj(name, parent);
        g.AddComponent<UISprite>();
        g.AddComponent<UIAnchor>();
        NGUIXuetiaoItem item = Kit.Add<NGUIXuetiaoItem>(g);
        item.uc = uc;
        Label("name", g);
        Sprite("xuetiao", g);
        return g;
    }
}
