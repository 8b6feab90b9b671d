// Resources the battle loads: ships and shore turrets (Ship/), maps (Changjing/), item boxes (Box/), shells and torpedoes (Bullet/), effects (Texiao/) and the steering decals (mianpian/).
using Saber.Constant;
using Saber.Info;
using UnityEngine;

public static partial class Prefabs
{
    static void RegisterBattle()
    {
        for (int i = 1; i <= MainButton.ship_names.Length; i++)
        {
            int num = i;
            Player.RegisterPrefab("Ship/Ship_" + i, () =>
            {
                ShipInfo info = MyEnvironment.GetInstance().getShip(num);
                GameObject g = Ship("Ship_" + num, info.type, info.gun_list, new Vector3(info.width * 10f, 2f, info.length * 10f));
                // the torpedo tubes' own values, kept by the prefab (PVP spawns it as is)
                g.GetComponent<ShipController>().yulei_num = info.yulei_num;
                g.GetComponent<ShipController>().yulei_reload_time = info.yulei_reload_list[0];
                return g;
            });
        }
        Player.RegisterPrefab("Ship/paota", () => Ship("paota", "turrets", new[] { 2 }, new Vector3(2f, 2f, 2f)));
        for (int i = 1; i <= 4; i++)
        {
            int num = i;
            Player.RegisterPrefab("Changjing/" + i, () => Map(num));
            Player.RegisterPrefab("Box/Box" + i, () => Box(num));
        }
        Player.RegisterPrefab("Bullet/paodan", () => Shell("paodan"));
        Player.RegisterPrefab("Bullet/paodan_low", () => Shell("paodan_low"));
        Player.RegisterPrefab("Bullet/torpedo", Torpedo);
        Player.RegisterPrefab("Texiao/*", () => Effect("texiao", 0));
        Player.RegisterPrefab("Texiao/paodan_explosion", () => Effect("paodan_explosion", 2f));
        Player.RegisterPrefab("Texiao/shuihua", () => Effect("shuihua", 2f));
        Player.RegisterPrefab("mianpian/*", () => Decal("mianpian"));
        Player.RegisterPrefab("mianpian/yuleifanwei", TorpedoArc);
    }

    // A ship: the root carries ShipController, its box and Rigidbody (layer team1/team2, set by Start); the model "pao"
    // carries the gun control, torpedo tubes t1/t2, the hull collider on layer chuanti and the turrets paota1.. with their barrels.
    static GameObject Ship(string name, string type, int[] guns, Vector3 size)
    {
        GameObject g = new GameObject(name);
        ShipController sc = g.AddComponent<ShipController>();
        sc.type = type;
        sc.alone_id = "";
        g.AddComponent<BoxCollider>().size = size;
        g.AddComponent<Rigidbody>();
        sc.tou = At("tou", g, new Vector3(0, 0, size.z / 2f)).transform;
        sc.hp_position = At("hp_position", g, new Vector3(0, size.y + 1f, 0)).transform;
        GameObject model = Kit.Obj("pao", g);
        model.AddComponent<pao>();
        torpedoController tc = model.AddComponent<torpedoController>();
        tc.t1 = At("t1", model, new Vector3(-size.x / 2f - 0.3f, 0, 0)).transform;
        tc.t2 = At("t2", model, new Vector3(size.x / 2f + 0.3f, 0, 0)).transform;
        GameObject hull = At("chuanti", model, new Vector3(0, size.y / 4f, 0));
        hull.layer = LayerMask.NameToLayer("chuanti");
        hull.AddComponent<BoxCollider>().size = size;
        hull.AddComponent<MeshRenderer>();
        for (int i = 0; i < guns.Length; i++)
        {
            GameObject turret = At("paota" + (i + 1), model, new Vector3(0, size.y, guns.Length == 1 ? 0 : size.z * (0.35f - 0.7f * i / (guns.Length - 1))));
            turret.AddComponent<paota>();
            turret.AddComponent<MeshRenderer>();
            for (int b = 0; b < guns[i]; b++)
                At("paokou" + (b + 1), turret, new Vector3((b - (guns[i] - 1) / 2f) * 0.15f, 0.2f, 0));
        }
        return g;
    }

    // A map: the player's start, the enemies' and shore turrets' spawn points over the sea, and the map's edge.
    static GameObject Map(int num)
    {
        GameObject g = new GameObject("Changjing_" + num);
        Changjing cj = g.AddComponent<Changjing>();
        cj.num = num;
        cj.map_size = 120f;
        cj.fogColor = cj.ambientLight = Color.grey;
        cj.ship_position = At("ship_position", g, new Vector3(0, 0, -60f)).transform;
        cj.enemy_position = Kit.Obj("enemy_position", g).transform;
        cj.paota_position = Kit.Obj("paota_position", g).transform;
        for (int x = -100; x <= 100; x += 10)
            for (int z = x % 20 == 0 ? -100 : -90; z <= 100; z += 20)
            {
                At("enemy_" + x + "_" + z, cj.enemy_position.gameObject, new Vector3(x, 0, z));
                At("paota_" + x + "_" + z, cj.paota_position.gameObject, new Vector3(x + 5, 0, z + 5));
            }
        cj.enemy_position.gameObject.active = cj.paota_position.gameObject.active = false;
        // the map's edge: walls on layer qiang, which the AI's casts turn away from
        for (int i = 0; i < 4; i++)
        {
            GameObject wall = At("qiang" + i, g, Quaternion.Euler(0, 90 * i, 0) * new Vector3(0, 0, cj.map_size));
            wall.transform.eulerAngles = new Vector3(0, 90 * i, 0);
            wall.layer = LayerMask.NameToLayer("qiang");
            wall.AddComponent<BoxCollider>().size = new Vector3(cj.map_size * 2, 10f, 2f);
        }
        return g;
    }

    static GameObject Box(int num)
    {
        GameObject g = new GameObject("Box" + num);
        g.AddComponent<box>();
        BoxCollider c = g.AddComponent<BoxCollider>();
        c.isTrigger = true;
        c.size = new Vector3(3f, 3f, 3f);
        g.AddComponent<MeshRenderer>();
        return g;
    }

    static GameObject Shell(string name)
    {
        GameObject g = new GameObject(name);
        g.AddComponent<paodan>();
        g.AddComponent<MeshRenderer>();
        return g;
    }

    static GameObject Torpedo()
    {
        GameObject g = new GameObject("torpedo");
        torpedo t = g.AddComponent<torpedo>();
        t.tx = Kit.Obj("tx", g);
        t.tx.AddComponent<ParticleSystem>();
        return g;
    }

    // An effect; explosions and splashes go back to their pool after a while (BackToGame).
    static GameObject Effect(string name, float back)
    {
        GameObject g = new GameObject(name);
        g.AddComponent<ParticleSystem>();
        if (back > 0) g.AddComponent<BackToGame>().time = back;
        return g;
    }

    static GameObject Decal(string name)
    {
        GameObject g = new GameObject(name);
        g.AddComponent<MeshRenderer>();
        return g;
    }

    static GameObject TorpedoArc()
    {
        GameObject g = Decal("yuleifanwei");
        g.AddComponent<YuleiMianpian>().xian = Decal("xian").transform;
        g.GetComponent<YuleiMianpian>().xian.parent = g.transform;
        return g;
    }
}
