// The low-tier battle Playing_Low: two pre-placed ships in a duel, the camera rig and the NGUIPlayingLow controls with both HP bars.
using UnityEngine;

public static partial class Scenes
{
    static void PlayingLow()
    {
        GameObject rig = Kit.Root("CameraController");
        CameraController ca = rig.AddComponent<CameraController>();
        GameObject cam = Kit.Obj("Main Camera", rig);
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 6, -12);
        ca.c = cam.AddComponent<Camera>();
        ca.cm = cam.transform;

        GameObject hud = Kit.Obj("Playing_Low", Kit.Root("UI Root"));
        hud.transform.parent.position = new Vector3(0, -1000, 0);
        NGUIPlayingLow ui = hud.AddComponent<NGUIPlayingLow>();
        ui.ca = ca;
        ui.gears = new[] { -0.3f, -0.1f, 0.1f, 0.3f };
        GameObject panel = Kit.Obj("shoot_panel", hud);
        Button("shoot_fire_button", panel, true, false);
        Button("shoot_left_button", panel, true, false);
        Button("shoot_right_button", panel, true, false);
        Button("shoot_up_button", panel, true, true).AddComponent<BoxCollider>().size = new Vector3(100, 60, 1);
        Button("shoot_down_button", panel, true, true).AddComponent<BoxCollider>().size = new Vector3(100, 60, 1);
        Button("shoot_scroll", panel, true, true);
        Kit.Fill(ui);

        GameController game = Kit.Add<GameController>(Kit.Root("GameController"));
        game.ui_low = ui;
        game.ca = ca;
        ui.ship = game.ship = SceneShip(1, "player", new Vector3(0, 0, -30), 0, false, 0);
        ca.ship = ui.ship.transform;
        ui.ship_2 = SceneShip(2, "enemy", new Vector3(0, 0, 30), 180, true, 1);
        ui.ship_2.target = ui.ship.transform;
        SoundManager();
        Kit.Done();
    }
}
