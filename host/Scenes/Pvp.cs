// The PVP battle scene ri: the battle builder with ai off, plus the matching panel, the scoreboard rows, the kill feed and the start countdown.
using UnityEngine;

public static partial class Scenes
{
    static void Ri()
    {
        GameController game = Battle(false, false);
        PlayingButton ui = game.ui;
        GameObject hud = ui.gameObject;

        NGUIMatchingPanel m = Kit.Add<NGUIMatchingPanel>(ui.matching);
        m.lvs = new GameObject[6];
        for (int i = 0; i < 6; i++) m.lvs[i] = Kit.Obj("ship_lv_" + (i + 1), ui.matching);
        Tips(m.tips.gameObject);

        // The scoreboard (info_panel): my team's three rows, then the other team's.
        ui.players = new NGUIPlayerItem[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject row = Kit.Obj("player_item_" + (i + 1), ui.info_panel);
            Labels(row, "shipname", "playername", "killcount", "deathcount");
            Sprites(row, "flag", "ship_icon", "mvp_icon");
            ui.players[i] = Kit.Add<NGUIPlayerItem>(row);
            ui.players[i].player_color = Color.yellow;
        }

        KillInfoList kills = Kit.Add<KillInfoList>(Kit.Obj("kill_info_list", hud));
        kills.item.AddComponent<UILabel>();
        kills.item.AddComponent<UIAnchor>();
        GameObject count = Label("daojishi", hud).gameObject;
        count.AddComponent<TweenAlpha>().enabled = false;
        count.AddComponent<daojishi>();
        Kit.Done();
    }
}
