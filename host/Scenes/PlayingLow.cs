// The low-tier battle Playing_Low: two pre-placed ships in a duel, the camera rig and the NGUIPlayingLow controls with both HP bars.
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
        ui.ship_2 = SceneShip(2, "enemy", new Vector3(0, 0, 30), 180, true, 1);
        ui.ship_2.target = ui.ship.transform;
        SoundManager();
        Kit.Done();
    }
}
