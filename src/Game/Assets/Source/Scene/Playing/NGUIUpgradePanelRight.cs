/*
 * Each frame fills the upgrade panel from MyEnvironment: the current upgrade's name and info, the
 * chosen system's level on the current ship, and that level's entry in up_price_list, or "MAX"
 * from level 4 on.
 */
using UnityEngine;
using Saber.Constant;
using Saber.Info;

public class NGUIUpgradePanelRight : MonoBehaviour
{
    public UILabel name_txt, info_txt, level_txt, price_txt;
    MyEnvironment en;
    // Use this for initialization
    void Start()
    {
        en = MyEnvironment.GetInstance();
    }

    // Update is called once per frame
    void Update()
    {
        ShipInfo ship = en.getShip();
        int lv = ship.ship_level[en.ChosedSystem];
        name_txt.text = en.getUpgrade().upgrade_name;
        info_txt.text = en.getUpgrade().upgrade_info;
        level_txt.text = "LV " + lv;
        price_txt.text = lv < 4 ? ship.up_price_list[lv] + "" : "MAX";
    }
}
