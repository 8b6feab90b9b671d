// The menu's PVP panels as the scene file holds them: registration (flags, name), statement, own and others' career, rank list.
using UnityEngine;

public static partial class Scenes
{
    // Five pages of flags (flag_N_button, N = 1..63; one page shown at a time) with left/right arrows, and the name page: name label, keyboard and register buttons.
    public static void PvpRegister(GameObject panel)
    {
        NGUIFlagInfoPanel f = Kit.Add<NGUIFlagInfoPanel>(panel);
        f.flag_pages = new GameObject[5];
        GameObject pages = Kit.Obj("pages", f.flag_page);
        pages.AddComponent<NotShow>();
        for (int p = 0; p < 5; p++)
        {
            f.flag_pages[p] = Kit.Obj("flag_page_" + (p + 1), pages);
            f.flag_pages[p].active = p == 0;
            for (int i = p * 13 + 1; i <= Mathf.Min(p * 13 + 13, NGUIFlagInfoPanel.flag_names.Length - 1); i++)
                Kit.Add<UISprite>(Button("flag_" + i + "_button", f.flag_pages[p])).spriteName = NGUIFlagInfoPanel.flag_names[i];
        }
        Button("flag_left_button", f.flag_page);
        Button("flag_right_button", f.flag_page);
        f.name_txt.text = "PlayerName";
        Button("register_flag_button", f.name_page);
        Button("register_name_button", f.name_page);
        Button("register_ok_button", f.name_page);
    }

    // Win/lose logos, MVP bonus, the counts, the ship and the honour bar, named as NGUIStatementPanel.find looks them up.
    public static void PvpStatement(GameObject panel)
    {
        NGUIStatementPanel s = Kit.Add<NGUIStatementPanel>(panel);
        Labels(s.mvp_panel, "cash_mvp_txt", "diamond_mvp_txt", "pvp_mvp_txt");
        Labels(panel, "cash_count_txt", "diamond_count_txt", "pvp_count_txt", "damage_count_txt", "kills_count_txt", "hits_count_txt",
            "death_count_txt", "honor0_txt", "honor1_txt", "honor_plus_txt", "ship_name");
        Sprites(panel, "honor_rank_0", "honor_rank_1");
        GameObject bar = Kit.Obj("honor_progress_1", panel);
        Kit.Add<UIStretch>(bar);
        Kit.Add<TweenStretch>(bar).enabled = false;
        Kit.Obj("bottomline", panel);
        for (int i = 1; i < 7; i++) Kit.Obj("ship_lv_" + i, panel);
    }

    // The career labels that NGUIInfoPanel and NGUIOthersInfoPanel (T) find by name.
    static void PvpCareer<T>(GameObject panel) where T : Component
    {
        Labels(panel, "season_txt", "win_season_txt", "average_kill_txt", "max_damage_txt", "mvp_time_txt", "pvp_score_txt",
            "average_damage_txt", "kills_txt", "accuracy_txt", "name_txt", "badge_txt");
        Sprites(panel, "flag_icon", "ship_icon", "honor_rank_0", "honor_rank_1", "badge_icon");
        Kit.Add<UIStretch>(Kit.Obj("honor_progress_1", panel));
        Kit.Add<T>(panel);
    }

    // The rank list: the first row (cloned to 50 by NGUIRankList), my row, the season reward and time left, the two reward dialogs' buttons.
    public static void PvpRank(GameObject panel)
    {
        GameObject list = Kit.Obj("rank_list", panel);
        GameObject row = Button("rank_item_001", list);
        Labels(row, "num_txt", "name_txt", "pvp_score_txt");
        Sprites(row, "rank_flag_icon", "rank_icon_1", "rank_icon_2", "rank_icon_3", "rank_icon_4");
        Kit.Add<NGUIRankItem>(row);
        NGUIRankList rank = panel.AddComponent<NGUIRankList>();
        rank.item = row;
        Labels(panel, "reward_count_txt", "rank_time_txt");
        Sprites(panel, "my_rank_icon");
        GameObject mine = Kit.Obj("my_rank", panel);
        Kit.Add<NGUIMyRankItem>(mine);
        Button("rank_dialog_1", panel);
        Button("rank_dialog_2", panel);
    }
}
