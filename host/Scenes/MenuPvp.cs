// The menu's PVP panels as the scene file holds them: registration (flags, name), statement, own and others' career, rank list, season bonus.
using UnityEngine;

public static partial class Scenes
{
    static GameObject PvpButton(string name, GameObject parent)
    {
        GameObject go = Kit.Obj(name, parent);
        Kit.Add<NGUIClick>(go);
        return go;
    }

    static void PvpLabels(GameObject parent, params string[] names)
    {
        foreach (string n in names) Kit.Add<UILabel>(Kit.Obj(n, parent));
    }

    static void PvpSprites(GameObject parent, params string[] names)
    {
        foreach (string n in names) Kit.Add<UISprite>(Kit.Obj(n, parent));
    }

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
                Kit.Add<UISprite>(PvpButton("flag_" + i + "_button", f.flag_pages[p])).spriteName = NGUIFlagInfoPanel.flag_names[i];
        }
        PvpButton("flag_left_button", f.flag_page);
        PvpButton("flag_right_button", f.flag_page);
        f.name_txt.text = "PlayerName";
        PvpButton("register_flag_button", f.name_page);
        PvpButton("register_name_button", f.name_page);
        PvpButton("register_ok_button", f.name_page);
    }

    // Win/lose logos, MVP bonus, the counts, the ship and the honour bar, named as NGUIStatementPanel.find looks them up.
    public static void PvpStatement(GameObject panel)
    {
        NGUIStatementPanel s = Kit.Add<NGUIStatementPanel>(panel);
        PvpLabels(s.mvp_panel, "cash_mvp_txt", "diamond_mvp_txt", "pvp_mvp_txt");
        PvpLabels(panel, "cash_count_txt", "diamond_count_txt", "pvp_count_txt", "damage_count_txt", "kills_count_txt", "hits_count_txt",
            "death_count_txt", "honor0_txt", "honor1_txt", "honor_plus_txt", "ship_name");
        PvpSprites(panel, "honor_rank_0", "honor_rank_1");
        GameObject bar = Kit.Obj("honor_progress_1", panel);
        Kit.Add<UIStretch>(bar);
        Kit.Add<TweenStretch>(bar).enabled = false;
        Kit.Obj("bottomline", panel);
        for (int i = 1; i < 7; i++) Kit.Obj("ship_lv_" + i, panel);
    }

    // The career labels that NGUIInfoPanel and NGUIOthersInfoPanel find by name.
    static void PvpCareer(GameObject panel)
    {
        PvpLabels(panel, "season_txt", "win_season_txt", "average_kill_txt", "max_damage_txt", "mvp_time_txt", "pvp_score_txt",
            "average_damage_txt", "kills_txt", "accuracy_txt", "name_txt", "badge_txt");
        PvpSprites(panel, "flag_icon", "ship_icon", "honor_rank_0", "honor_rank_1", "badge_icon");
        Kit.Add<UIStretch>(Kit.Obj("honor_progress_1", panel));
    }

    public static void PvpInfo(GameObject panel)
    {
        PvpCareer(panel);
        Kit.Add<NGUIInfoPanel>(panel);
    }

    public static void PvpOthersInfo(GameObject panel)
    {
        PvpCareer(panel);
        Kit.Add<NGUIOthersInfoPanel>(panel);
    }

    // The rank list: the first row (cloned to 50 by NGUIRankList), my row, the season reward and time left.
    public static void PvpRank(GameObject panel)
    {
        GameObject list = Kit.Obj("rank_list", panel);
        GameObject row = PvpButton("rank_item_001", list);
        PvpLabels(row, "num_txt", "name_txt", "pvp_score_txt");
        PvpSprites(row, "rank_flag_icon", "rank_icon_1", "rank_icon_2", "rank_icon_3", "rank_icon_4");
        Kit.Add<NGUIRankItem>(row);
        NGUIRankList rank = panel.AddComponent<NGUIRankList>();
        rank.item = row;
        PvpLabels(panel, "reward_count_txt", "rank_time_txt");
        PvpSprites(panel, "my_rank_icon");
        GameObject mine = Kit.Obj("my_rank", panel);
        Kit.Add<NGUIMyRankItem>(mine);
    }

    public static void PvpRankBonus(GameObject panel)
    {
        Kit.Add<NGUIRankBonusPanel>(panel);
    }
}
