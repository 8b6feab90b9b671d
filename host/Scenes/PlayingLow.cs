// The low-tier battle Playing_Low: two pre-placed ships in a duel (the player's ship 1 against the AI's Ship_2, alone_ship_02), the camera rig and the NGUIPlayingLow controls with both HP bars.
using Saber.Info;
using UnityEngine;

public static partial class Scenes
{
    static void PlayingLow()
    {
        CameraController ca = CameraRig();

        GameObject hud = Kit.Obj("Playing_Low", Kit.Root("UI Root"));
        hud.transform.parent.position = new Vector3(0, -1000, 0);
        NGUIPlayingLow ui = hud.AddComponent<NGUIPlayingLow>();
        ui.ca = ca;
        ui.gears = new[] { -0.3f, -0.1f, 0.1f, 0.3f };
        ShootPanel(hud);
        Kit.Fill(ui);

        GameController game = Kit.Add<GameController>(Kit.Root("GameController"));
        game.ui_low = ui;
        game.ca = ca;
        ui.ship = game.ship = SceneShip(1, "player", new Vector3(0, 0, -30), 0, false, 0);
        ca.ship = ui.ship.transform;
        ui.ship_2 = AloneShip("alone_ship_02", "enemy", new Vector3(0, 0, 30), 180, 1);
        ui.ship_2.target = ui.ship.transform;
        SoundManager();
        Kit.Done();
    }

    // An AI ship placed in the scene: its model with the values of the game's AI ship table (ShipAlone), as GameController.setShip gives them.
    static ShipController AloneShip(string key, string name, Vector3 pos, float yaw, int team)
    {
        ShipAlone sa = Saber.Constant.MyEnvironment.GetInstance().getAloneShip(key);
        GameObject g = (GameObject)Object.Instantiate(Resources.Load("Ship/" + sa.modelID));
        g.name = name;
        g.transform.position = pos;
        g.transform.eulerAngles = new Vector3(0, yaw, 0);
        g.transform.localScale *= sa.scale;
        ShipController sc = g.GetComponent<ShipController>();
        sc.ai = true;
        sc.team = team;
        sc.hp = sc.max_hp = sa.hp;
        sc.detected_distance = sa.detected_distance * 10f;
        sc.be_detected_distance = sa.be_detected_distance * 10f;
        sc.baojilv = sa.gun_cri;
        sc.paodan_time = sa.paodan_time;
        sc.max_attack_distance = sa.attack_distance * 10f;
        sc.attack_distance = sc.max_attack_distance * 0.7f;
        sc.max_angle_speed = sa.angle_speed;
        sc.max_dam = sa.gun_maxdmg;
        sc.min_dam = sa.gun_mindmg;
        sc.reload_time = sa.reload;
        sc.offset = sa.offset;
        sc.max_speed = sa.speed * 10;
        sc.yulei_num = sa.yulei_num;
        return sc;
    }
}
