/*
 * Displays the current level's briefing from the shared MyEnvironment singleton: cash reward,
 * description, title, ship icon, start-button state, earned stars and the three task texts. Awake
 * finds the child widgets by name, subscribes to the level and ship change events, and fills the
 * panel for the current level. OnDestroy removes both handlers. OnEnable only refreshes the stars
 * and the change-ship control from the cached info, so it depends on a load having already
 * happened. A level that names its own ship locks the icon to that ship; otherwise the icon
 * follows the player's selected ship.
 */
using UnityEngine;
using Saber.Constant;
using System;

public class NGUILevelRightPanel : MonoBehaviour
{
    /// <summary>
    /// Level last loaded into the panel. It starts at 0, so a call with level 0 loads nothing.
    /// </summary>
    private int level;
    private Saber.Info.LevelInfo info;

    private UILabel mission_info_txt;
    private UILabel shipinfo_title_txt;
    private UILabel task1_txt;
    private UILabel task2_txt;
    private UILabel task3_txt;

    private UILabel money1_txt;
    private UILabel money2_txt;

    private UISprite mission_ship_info;
    private UISprite mission_start_button;

    private GameObject level_star1_on;
    private GameObject level_star2_on;
    private GameObject level_star3_on;
    private GameObject change_ship;

    private Saber.Constant.MyEnvironment en;

	// Use this for initialization
    void Awake()
    {
        en = Saber.Constant.MyEnvironment.GetInstance();

        find(transform);

        // Both handlers are removed in OnDestroy, so the singleton stops calling into this
        // component once it is destroyed.
        en.onLevelChange += onLevelChange;
        en.onshipchange += OnShipChange;

        onLevelChange(en.Level);
	}

    void OnEnable()
    {
        // A non-empty info.ship means the level fixes the ship, so the change-ship control is
        // hidden.
        if (info.ship.Length > 0)
        {
            change_ship.active = false;
        }
        else
        {
            change_ship.active = true;
        }

        level_star1_on.active = info.star_1 == 1;
        level_star2_on.active = info.star_2 == 1;
        level_star3_on.active = info.star_3 == 1;
    }

    void OnDestroy()
    {
        en.onLevelChange -= onLevelChange;
        en.onshipchange -= OnShipChange;
    }

    void OnShipChange(int num)
    {
        // Only levels without a fixed ship follow the player's choice. The event's number is
        // ignored and the icon is read from getShip.
        if (info.ship.Length == 0)
        {
            mission_ship_info.spriteName = en.getShip().icon;
        }
    }

    public void onLevelChange(int level)
    {
        // The argument only decides whether to reload. The data itself comes from en.Level and
        // en.getLevel.
        if (level != this.level)
        {
            this.level = en.Level;
            info = en.getLevel();

            money1_txt.text = "X" + info.cash;
            money2_txt.text = "X1";

            mission_info_txt.text = info.info;
            shipinfo_title_txt.text = info.title;

            if (info.ship.Length > 0)
            {
                mission_ship_info.spriteName = en.getAloneShip(info.ship).icon;
                change_ship.active = false;
            }
            else
            {
                mission_ship_info.spriteName = en.getShip().icon;
                change_ship.active = true;
            }

            // The start button is disabled when info.have is 0 and enabled for any other value.
            if (info.have == 0)
            {
                mission_start_button.GetComponent<UIButton>().isEnabled = false;
            }
            else
            {
                mission_start_button.GetComponent<UIButton>().isEnabled = true;
            }

            level_star1_on.active = info.star_1 == 1;
            level_star2_on.active = info.star_2 == 1;
            level_star3_on.active = info.star_3 == 1;

            task1_txt.text = en.getTask(info.task_1).description;
            task2_txt.text = en.getTask(info.task_2).description;
            task3_txt.text = en.getTask(info.task_3).description;
        }
    }

    private void find(Transform t)
    {
        // Children are searched before the node itself, and each match overwrites the field. If
        // several names contain the same text, the last node visited wins.
        for (int i = 0; i < t.GetChildCount(); i++)
        {
            find(t.GetChild(i));
        }

        if (t.name.Contains("mission_info_txt"))
        {
            mission_info_txt = t.GetComponent<UILabel>();
        }


        if (t.name.Contains("task1_txt"))
        {
            task1_txt = t.GetComponent<UILabel>();
        }

        if (t.name.Contains("task2_txt"))
        {
            task2_txt = t.GetComponent<UILabel>();
        }

        if (t.name.Contains("task3_txt"))
        {
            task3_txt = t.GetComponent<UILabel>();
        }

        if (t.name.Contains("shipinfo_title_txt"))
        {
            shipinfo_title_txt = t.GetComponent<UILabel>();
        }


        if (t.name.Contains("mission_ship_info"))
        {
            mission_ship_info = t.GetComponent<UISprite>();
        }

        if (t.name.Contains("mission_start_button"))
        {
            mission_start_button = t.GetComponent<UISprite>();
        }

        if (t.name.Contains("level_star1_on"))
        {
            level_star1_on = t.gameObject;
        }

        if (t.name.Contains("level_star2_on"))
        {
            level_star2_on = t.gameObject;
        }

        if (t.name.Contains("level_star3_on"))
        {
            level_star3_on = t.gameObject;
        }

        if (t.name.Contains("change_ship"))
        {
            change_ship = t.gameObject;
        }

        if (t.name.Contains("money1_txt"))
        {
            money1_txt = t.GetComponent<UILabel>();
        }

        if (t.name.Contains("money2_txt"))
        {
            money2_txt = t.GetComponent<UILabel>();
        }

    }
}
