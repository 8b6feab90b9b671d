/*
 * Fills the mission info panel for the current level: level name, level text, ship name, ship
 * icon, ship type badge and ship level marker. Start first collects the widgets by walking the
 * hierarchy. It then uses the level's fixed ship when info.ship is non-empty, and the player's
 * selected ship otherwise. Badges and markers are only switched off here, so the one left visible
 * is one that starts active in the scene and matches the ship.
 */
using UnityEngine;

public class NGUIMissionInfo : MonoBehaviour
{
    private UILabel level_num_txt;
    private UILabel level_info_txt;
    private UILabel match_5_name_txt;
    private UISprite ship_icon;

    public GameObject ship_type_ca;
    public GameObject ship_type_bb;
    public GameObject ship_type_dd;

    /// <summary>
    /// Indexed by the number in each ship_lv_ child's name. Start only reads slots 1 to 6.
    /// </summary>
    public GameObject[] lvs = new GameObject[7];

    void find(Transform t)
    {
        // Labels are recognised by the _txt suffix first and then by prefix, while the badges and
        // the icon must match their names exactly.
        if (t.name.EndsWith("_txt"))
        {
            if (t.name.StartsWith("level_num_txt"))
            {
                level_num_txt = t.GetComponent<UILabel>();
            }

            if (t.name.StartsWith("level_info_txt"))
            {
                level_info_txt = t.GetComponent<UILabel>();
            }

            if (t.name.StartsWith("match_5_name_txt"))
            {
                match_5_name_txt = t.GetComponent<UILabel>();
            }
        }

        if (t.name.Equals("ship_type_ca"))
        {
            ship_type_ca = t.gameObject;
        }

        if (t.name.Equals("ship_icon"))
        {
            ship_icon = t.GetComponent<UISprite>();
        }

        if (t.name.Equals("ship_type_bb"))
        {
            ship_type_bb = t.gameObject;
        }
        if (t.name.Equals("ship_type_dd"))
        {
            ship_type_dd = t.gameObject;
        }

        if (t.name.Contains("ship_lv_"))
        {
            // The index comes from MyUtil.getNum on the name and must be below 7, or the
            // assignment throws IndexOutOfRangeException.
            lvs[Saber.Constant.MyUtil.getNum(t.name)] = t.gameObject;
        }

        // The node is checked before its children, so a deeper node with a matching name replaces
        // an earlier one.
        for (int i = 0; i < t.GetChildCount(); i++)
        {
            find(t.GetChild(i));
        }
    }

    void Start()
    {
        find(this.transform);

        Saber.Constant.MyEnvironment en = Saber.Constant.MyEnvironment.GetInstance();
        Saber.Info.LevelInfo info = en.getLevel();

        level_info_txt.text = info.level_info;
        level_num_txt.text = info.name;

        Saber.Info.ShipInfo ship = en.getShip();
        if (info.ship.Length > 0)
        {
            Saber.Info.ShipAlone alone = en.getAloneShip(info.ship);

            if (alone.type.Contains("dd"))
            {
                ship_type_ca.active = false;
                ship_type_bb.active = false;
            }
            if (alone.type.Contains("ca"))
            {
                ship_type_dd.active = false;
                ship_type_bb.active = false;
            }
            if (alone.type.Contains("bb"))
            {
                ship_type_ca.active = false;
                ship_type_dd.active = false;
            }

            for (int i = 1; i < 7; i++)
            {
                // The fixed ship's level is taken from the player ship whose number MyUtil.getNum
                // reads from the fixed ship's icon name. Every other marker from 1 to 6 is hidden.
                if (i != en.getShip(Saber.Constant.MyUtil.getNum(alone.icon)).level)
                {
                    lvs[i].active = false;
                }
            }
            match_5_name_txt.text = alone.name;
            ship_icon.spriteName = alone.icon;
        }
        else
        {
            if (ship.type.Contains("dd"))
            {
                ship_type_ca.active = false;
                ship_type_bb.active = false;
            }
            if (ship.type.Contains("ca"))
            {
                ship_type_dd.active = false;
                ship_type_bb.active = false;
            }
            if (ship.type.Contains("bb"))
            {
                ship_type_ca.active = false;
                ship_type_dd.active = false;
            }

            for (int i = 1; i < 7; i++)
            {
                if (i != ship.level)
                {
                    lvs[i].active = false;
                }
            }
            match_5_name_txt.text = ship.name;
            ship_icon.spriteName = ship.icon;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
