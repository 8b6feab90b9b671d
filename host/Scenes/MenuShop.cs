// The menu's shop and upgrade panel contents that Menu.cs's panel methods add: stat bars, the ship title, systems and the upgrade button.
using UnityEngine;

public static partial class Scenes
{
    // Shop_2: the description and the eight stat bars beside the big ship.
    static void ShopDetail(GameObject panel)
    {
        GameObject right = Kit.Obj("shop_right", panel);
        Label("shipinfo_info_txt", right);
        right.AddComponent<NGUIShipRightPanel>();
        foreach (PogressType t in System.Enum.GetValues(typeof(PogressType)))
        {
            GameObject bar = Kit.Obj("bar_" + t, panel);
            Kit.Obj("progress_1", bar).AddComponent<UIStretch>();
            Label("num_txt", bar);
            bar.AddComponent<NGUIShopPogressBar>().type = t;
        }
    }

    // The ship title, the four systems (NotShow leaves their max, chosed and arrow marks to NGUIUpgradeItem), the next step's level and price, the upgrade button.
    static void UpgradeContents(GameObject panel)
    {
        MenuShipTitle(panel, "upgrade_left").AddComponent<NGUIUpgradeLeftPanel>();
        string[] systems = { "weapon_system", "armor_system", "engine_system", "fire_control_system" };
        for (int i = 0; i < 4; i++)
        {
            GameObject item = Kit.Obj(systems[i], Kit.Obj("system_" + i, panel));
            item.AddComponent<NotShow>();
            Kit.Add<NGUIUpgradeItem>(item).num = i;
        }
        Kit.Add<NGUIUpgradePanelRight>(Kit.Obj("upgrade_right", panel));
        Button("upgrade_button", panel);
    }
}
