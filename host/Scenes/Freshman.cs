// The tutorial scene freshman: the battle with GameController.freshman on, the player's ship, the two way points, the dummy target, the hints and the camera fly-in.
using Saber.Info;
using UnityEngine;

public static partial class Scenes
{
    static void Freshman()
    {
        GameController game = Battle(true, true);
        game.time = 600;
        game.sum = 2;
        ShipController ship = game.ship = SceneShip(1, "player", Vector3.zero, 0, false, 0);
        ship.isPlayer = true;
        game.ca.ship = ship.transform;
        // Way point 1 straight ahead; point 2 on the right turn step 3 drives (4°/s at full speed).
        game.p1.transform.position = new Vector3(0, 0, 20);
        float r = ship.max_speed / (4 * Mathf.Deg2Rad);
        game.p2.transform.position = new Vector3(r * (1 - Mathf.Cos(Mathf.PI / 4)), 0, 20 + r * Mathf.Sin(Mathf.PI / 4));
        game.sp1 = SceneShip(2, "target", new Vector3(7, 0, 75), 90, true, 1);
        game.sp1.gameObject.active = false;
        game.tu = new GameObject[7];
        for (int i = 0; i < game.tu.Length; i++) game.tu[i] = Sprite("tu_" + i, game.ui.gameObject).gameObject;
        Kit.Add<NGUIClick>(game.skip).gameObject.AddComponent<UISprite>();
        Changjing cj = Kit.Add<Changjing>(Kit.Root("Changjing"));
        cj.map_size = 120;
        game.changjing = cj;
        GameObject fly = Kit.Root("CamFreshman");
        fly.transform.position = new Vector3(0, 40, -60);
        fly.AddComponent<Camera>();
        game.cf = fly.AddComponent<CamFreshman>();
        game.cf.t = game.ca.cm;
        Kit.Done();
    }

    // A ship placed in the scene: the Ship_<num> prefab with that ship's first-level values, as the scene file holds them.
    static ShipController SceneShip(int num, string name, Vector3 pos, float yaw, bool ai, int team)
    {
        ShipInfo s = Saber.Constant.MyEnvironment.GetInstance().getShip(num);
        GameObject g = (GameObject)Object.Instantiate(Resources.Load("Ship/Ship_" + num));
        g.name = name;
        g.transform.position = pos;
        g.transform.eulerAngles = new Vector3(0, yaw, 0);
        ShipController sc = g.GetComponent<ShipController>();
        sc.ai = ai;
        sc.team = team;
        sc.hp = sc.max_hp = s.hp_list[0];
        sc.detected_distance = s.detected_distance * 10f;
        sc.be_detected_distance = s.be_detected_distance * 10f;
        sc.baojilv = s.gun_cri;
        sc.paodan_time = s.paodan_time;
        sc.max_attack_distance = s.attack_distance_list[0] * 10f;
        sc.attack_distance = sc.max_attack_distance * 0.7f;
        sc.max_angle_speed = s.angle_speed_list[0];
        sc.max_dam = s.gun_maxdmg_list[0];
        sc.min_dam = s.gun_mindmg_list[0];
        sc.reload_time = s.reload_list[0];
        sc.offset = s.offset_list[0];
        sc.max_speed = s.speed_list[0] * 10;
        return sc;
    }
}
