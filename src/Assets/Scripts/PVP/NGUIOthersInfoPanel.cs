/*
 * Shows another player's profile: season counts, kills, damage, MVP count, accuracy, flag, last
 * ship, and PVP rank with progress toward the next rank. The stats arrive as a dictionary through
 * the OthersInfo event. OthersInfo caches them together with the derived values, and OnEnable
 * writes the cached values to the labels. The event therefore has to be handled before the panel
 * is enabled, or the panel shows the previous player or default values. Awake must run first,
 * since OnEnable uses en and the widgets found there.
 */
using Saber.Constant;
using UnityEngine;
using System.Collections.Generic;

public class NGUIOthersInfoPanel : MonoBehaviour
{
    private UILabel season_txt;
    private UILabel win_season_txt;
    private UILabel average_kill_txt;
    private UILabel max_damage_txt;
    private UILabel mvp_time_txt;
    private UILabel pvp_score_txt;
    private UILabel average_damage_txt;
    private UILabel kills_txt;
    private UILabel accuracy_txt;
    private UILabel name_txt;
    private UILabel badge_txt;

    private UIStretch honor_progress_1;

    /// <summary>
    /// Last dictionary received by OthersInfo.
    /// </summary>
    public Dictionary<string, object> tt;

    private UISprite flag_icon;
    private UISprite ship_icon;
    private UISprite honor_rank_0;
    private UISprite honor_rank_1;
    private UISprite badge_icon;

    FileUtils file;

	// Use this for initialization
	void Awake () {
        find(this.transform);

        file = FileUtils.getInstance();

        KBEngine.Event.registerOut("OthersInfo", this, "OthersInfo");

        en = Saber.Constant.MyEnvironment.GetInstance();
    }

    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }

    private Saber.Constant.MyEnvironment en;

    private int season;
    private int win_season;
    private int death;
    private int max_damage;
    private int mvp_time;
    private int pvp_score;
    private int kills;
    private int hit_time;
    private int shoot_time;
    private int damage;
    private int flag;

    private float accuracy;
    private float average_damage;
    private float average_kill;

    private string name;
    private string last_ship;

    public void OthersInfo(Dictionary<string, object> tt)
    {
        this.tt = tt;
        // These are unboxing casts, so each value must be a boxed int, or the cast throws
        // InvalidCastException.
        season = (int)tt["season"];
        win_season = (int)tt["win_season"];
        death = (int)tt["death"];
        max_damage = (int)tt["max_damage"];
        mvp_time = (int)tt["mvp_time"];
        pvp_score = (int)tt["pvp_score"];
        kills = (int)tt["kills"];
        hit_time = (int)tt["hit_time"];
        shoot_time = (int)tt["shoot_time"];
        damage = (int)tt["damage"];
        flag = MyUtil.Int8(tt["flag"]);
        name = tt["name"].ToString();

        // MainButton.instance.chuans maps the ship key to a number. A missing key throws
        // KeyNotFoundException.
        int chuan = MainButton.instance.chuans[tt["last_ship"].ToString()];

        // Numbers below 10 get a leading zero: 7 becomes ship07 and 12 becomes ship12.
        last_ship = "ship0" + chuan;

        if (chuan > 9)
        {
            last_ship = "ship" + chuan;
        }

        // With no shots or no seasons, the values are set to 0 instead of dividing by zero.
        if (shoot_time == 0)
        {
            accuracy = 0;
        }
        else
        {
            // 45 hits out of 60 shots gives 75.
            accuracy = hit_time * 100f / shoot_time;
        }

        if (season == 0)
        {
            average_damage = 0;
            average_kill = 0;
        }
        else
        {
            average_damage = damage * 1f / season;
            average_kill = kills * 1f / season;
        }
    }

    void find(Transform t)
    {
        // Labels are picked by containing txt and then by name prefix. A node is checked before
        // its children, and later matches overwrite earlier ones.
        if (t.name.Contains("txt"))
        {
            // 季节
            if (t.name.StartsWith("season_txt"))
            {
                season_txt = t.GetComponent<UILabel>();
            }

            // 胜利季节数
            if (t.name.StartsWith("win_season"))
            {
                win_season_txt = t.GetComponent<UILabel>();
            }

            // 平均击杀数
            if (t.name.StartsWith("average_kill_txt"))
            {
                average_kill_txt = t.GetComponent<UILabel>();
            }

            // 最大伤害
            if (t.name.StartsWith("max_damage"))
            {
                max_damage_txt = t.GetComponent<UILabel>();
            }

            // mvp tiem
            if (t.name.StartsWith("mvp_time"))
            {
                mvp_time_txt = t.GetComponent<UILabel>();
            }

            // pvp_score
            if (t.name.StartsWith("pvp_score"))
            {
                pvp_score_txt = t.GetComponent<UILabel>();
            }

            // average_damage
            if (t.name.StartsWith("average_damage"))
            {
                average_damage_txt = t.GetComponent<UILabel>();
            }

            // kills_txt
            if (t.name.StartsWith("kills"))
            {
                kills_txt = t.GetComponent<UILabel>();
            }

            // accuracy_txt
            if (t.name.StartsWith("accuracy"))
            {
                accuracy_txt = t.GetComponent<UILabel>();
            }

            // name
            if (t.name.StartsWith("name"))
            {
                name_txt = t.GetComponent<UILabel>();
            }

            // badge_txt
            if (t.name.StartsWith("badge_txt"))
            {
                badge_txt = t.GetComponent<UILabel>();
            }
        }

        if (t.name.Equals("badge_icon"))
        {
            badge_icon = t.GetComponent<UISprite>();
        }

        if (t.name.Equals("honor_rank_0"))
        {
            honor_rank_0 = t.GetComponent<UISprite>();
        }

        if (t.name.Equals("honor_rank_1"))
        {
            honor_rank_1 = t.GetComponent<UISprite>();
        }

        if (t.name.Equals("honor_progress_1"))
        {
            honor_progress_1 = t.GetComponent<UIStretch>();
        }

        if (t.name.Contains("flag_icon"))
        {
            flag_icon = t.GetComponent<UISprite>();
        }

        if (t.name.Contains("ship_icon"))
        {
            ship_icon = t.GetComponent<UISprite>();
        }

        for (int i = 0; i < t.GetChildCount(); i++)
        {
            find(t.GetChild(i));
        }
    }

    /// <summary>
    /// Floors floats so averages show whole numbers, for example 12.8 shows 12. Any other value,
    /// including boxed ints, uses its own ToString.
    /// </summary>
    string ToString(object a)
    {
        if (a is float)
        {
            return Mathf.FloorToInt((float)a).ToString();
        }
        else
        {
            return a.ToString();
        }
    }

    void OnEnable()
    {
        name_txt.text = name;
        season_txt.text = ToString(season);
        win_season_txt.text = ToString(win_season);

        average_kill_txt.text = ToString(average_kill);

        max_damage_txt.text = ToString(max_damage);
        mvp_time_txt.text = ToString(mvp_time);
        average_damage_txt.text = ToString(average_damage);

        flag_icon.spriteName = NGUIFlagInfoPanel.flag_names[flag];

        ship_icon.spriteName = last_ship;

        kills_txt.text = ToString(kills);

        // The array from MyUtil.jisuan is used as the lower and upper bound of the score band the
        // player is in.
        int[] range = MyUtil.jisuan(pvp_score);
        int max = MyUtil.jisuan(pvp_score)[1];
        int rank_id = MyUtil.fenji(pvp_score);

        // The score is shown against the band's upper bound, for example 1200/1500.
        pvp_score_txt.text = ToString(pvp_score) + "/" + max;

        badge_txt.text = en.getRankReward(rank_id).rank_name;

        honor_rank_0.spriteName = "bg_rank_icon0" + rank_id;
        // Sprite names join a fixed prefix with the rank number, so rank 3 uses bg_rank_icon03 and
        // the next-rank slot uses bg_rank_icon04.
        honor_rank_1.spriteName = "bg_rank_icon0" + (rank_id + 1);
        badge_icon.spriteName = "bg_rank_icon0" + rank_id;

        // Sets the width fraction of the progress bar. With a band of 1000 to 1500 and a score of
        // 1200, it is 200 / 500 = 0.4; the height keeps its current value.
        honor_progress_1.relativeSize = new Vector2((pvp_score - range[0]) * 1f / (range[1] - range[0]), honor_progress_1.relativeSize.y);

        accuracy_txt.text = ToString(accuracy) + "%";

    }
}
