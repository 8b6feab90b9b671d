// The main menu's jobs through MainButton.ButtonClick, in the menu scene as the host builds it: navigation and quit, choosing a ship,
// choosing a level and starting its mission, the daily reward, the hangar view; and what the menu refuses.
using Saber.Constant;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void EveryPanelOpensFromItsButtonAndBackWalksTheStackToTheQuitPanel()
    {
        World.Menu();
        // Each pair is a menu button and the panel object it opens; every panel must close on
        // Escape and leave main_buttons showing.
        string[][] opens = { new[] { "Shop_1", "shop_1_panel" }, new[] { "Upgrade", "upgrade_panel" }, new[] { "Recharge_1", "recharge_1_panel" },
            new[] { "Recharge_2", "recharge_2_panel" }, new[] { "BuySlot", "slot_panel" }, new[] { "Settings", "settings_panel" },
            new[] { "Info", "info_panel" }, new[] { "Rank", "rank_panel" }, new[] { "level", "level_panel" }, new[] { "ship_info", "ship_info_panel" } };
        foreach (string[] o in opens)
        {
            World.Run("click " + o[0]);
            Assert.NotNull(World.Find(o[1]));
            World.Run("wait 0.6", "key Escape", "wait 0.1");
            Assert.Null(World.Find(o[1]));
            Assert.NotNull(World.Find("main_buttons"));
        }
        // Rank's second dialog opens over rank_panel, and its back button returns to rank_panel
        // rather than to the menu.
        World.Run("click Rank", "wait 0.6", "click rank_dialog_2", "wait 0.6", "click rank_dialog_2_panel_back", "wait 0.6");
        Assert.NotNull(World.Find("rank_panel"));
        // Picking ship_ca_01 in shop 1 stacks shop_2_panel on top, so two Escapes are needed to
        // reach main_buttons, with hangar model 1(Clone) still shown.
        World.Run("click back_button", "wait 0.6", "click Shop_1", "wait 0.6", "click ship_ca_01", "wait 0.6");
        Assert.NotNull(World.Find("shop_2_panel"));
        World.Run("key Escape", "wait 0.1", "key Escape", "wait 0.1");
        Assert.NotNull(World.Find("main_buttons"));
        Assert.NotNull(World.Find("1(Clone)"));
        // move hides main_buttons within two frames, and Escape brings them back.
        World.Run("click move", "frames 2");
        Assert.Null(World.Find("main_buttons"));
        World.Run("wait 0.6", "key Escape", "frames 2");
        Assert.NotNull(World.Find("main_buttons"));
        // With no panel left open, Escape shows quit_panel, and quit_yes sets
        // Player.QuitRequested.
        World.Run("wait 0.2", "key Escape", "wait 0.1");
        Assert.NotNull(World.Find("quit_panel"));
        World.Run("click quit_yes");
        Assert.True(Player.QuitRequested);
    }

    [Fact]
    public void ChoosingAShipSavesItAndShowsItsModelAndInfo()
    {
        // Of the three ships in list_av only ship_dd_01 is a dd, which is why the dd filter below
        // lists one item.
        MyEnvironment env = World.Menu("server login", "server prop player list_av [ship_ca_01,ship_dd_01,ship_bb_02]");
        // Ship 7 is saved as the string 7 under the ship key; its model and dd type icon replace
        // ship 1's, and ship 1's button loses its chosen background.
        World.Run("click main_ship_2_07_button");
        Assert.Equal(7, env.Ship);
        Assert.Equal("7", PlayerPrefs.GetString("ship"));
        Assert.Equal("Umikaze", World.Get<UILabel>("main_ship_name_txt").text);
        Assert.NotNull(World.Find("main_ship_type_dd"));
        Assert.Null(World.Find("main_ship_type_ca"));
        Assert.NotNull(World.Find("7(Clone)"));
        Assert.Null(World.Find("1(Clone)"));
        Assert.False(World.Find("main_ship_1_01_button").transform.Find("main_chosed_bg").gameObject.active);
        // Filtering to dd hides ship_list_all; list_dd takes its lit sprite while list_all goes
        // back to filter_all.
        World.Run("wait 0.6", "click list_dd");
        Assert.Null(World.Find("ship_list_all"));
        Assert.Single(World.Find("ship_list_dd").GetComponentsInChildren<NGUIShipItem>());
        Assert.Equal("guangxiao_dd", World.Get<UISprite>("list_dd").spriteName);
        Assert.Equal("filter_all", World.Get<UISprite>("list_all").spriteName);
    }

    [Fact]
    public void ChoosingALevelShowsItsMissionAndStartLoadsTheBattle()
    {
        MyEnvironment env = World.Menu();
        env.NoviceguidanceFinish();
        World.Run("click level", "wait 0.6");
        // chapter_left is off in the first chapter, and chapter_right moves from level 1 to level
        // 5 and saves it.
        Assert.False(World.Get<UIButton>("chapter_left").isEnabled);
        World.Run("click chapter_right");
        Assert.Equal(5, env.Level);
        Assert.Equal("5", PlayerPrefs.GetString("level"));
        Assert.True(World.Get<UIButton>("chapter_left").isEnabled);
        // The mission panel now shows level 5: its target, its third task and the cash reward
        // written as X700.
        Assert.Equal("Destory King George V", World.Get<UILabel>("shipinfo_title_txt").text);
        Assert.Equal("Destory 4 Cruisers", World.Get<UILabel>("task3_txt").text);
        Assert.Equal("X700", World.Get<UILabel>("money1_txt").text);
        // Going back left and starting the mission shows Loading after 0.2 s and the battle scene
        // cao after a further 1.2 s.
        World.Run("wait 0.6", "click chapter_left", "wait 0.6", "click mission_start_button", "wait 0.2");
        Assert.Equal("Loading", Application.loadedLevelName);
        World.Run("wait 1.2");
        Assert.Equal("cao", Application.loadedLevelName);
    }

    [Fact]
    public void ALockedMissionCannotStartAndASecondTapTooSoonIsIgnored()
    {
        MyEnvironment env = World.Menu();
        // Level 2 is not owned at boot, so start answers disabled and the menu scene test is still
        // loaded 1.5 s later.
        World.Run("click level", "wait 0.6", "click chapter_mission_2", "wait 0.6");
        Assert.Equal(2, env.Level);
        Assert.StartsWith("disabled", World.Run("click mission_start_button"));
        World.Run("wait 1.5");
        Assert.Equal("test", Application.loadedLevelName);
        // Two taps with no wait between them: the second is ignored, so level 1 stays chosen.
        World.Run("click chapter_mission_1", "click chapter_mission_3");
        Assert.Equal(1, env.Level);
    }

    [Fact]
    public void TheDailyRewardOpensOnceAndItsClaimAddsTheDaysCashOrDiamonds()
    {
        MyEnvironment env = World.Menu("server login");
        env.NoviceguidanceFinish();
        int cash = env.Cash_1, diamonds = env.Cash_2;
        // Day rewards: day 1 gives 800 cash, day 2 gives 5 diamonds, day 3 gives 1500 cash.
        int[][] days = { new[] { 800, 0 }, new[] { 0, 5 }, new[] { 1500, 0 } };
        for (int day = 1; day <= 3; day++)
        {
            // onDaily opens daily_panel within two frames; the claim closes it and saves the new
            // totals as strings under cash_1 and cash_2.
            World.Run("server event onDaily " + day, "frames 2");
            Assert.NotNull(World.Find("daily_panel"));
            World.Run("wait 0.6", "click daily_claim", "wait 1.5");
            Assert.Null(World.Find("daily_panel"));
            // Totals build up, so by day 3 cash is 2300 and diamonds 5 above where they began.
            cash += days[day - 1][0];
            diamonds += days[day - 1][1];
            Assert.Equal(cash.ToString(), PlayerPrefs.GetString("cash_1"));
            Assert.Equal(diamonds.ToString(), PlayerPrefs.GetString("cash_2"));
        }
        Assert.Equal(cash.ToString(), World.Text("money1_txt"));
        Assert.Equal(diamonds.ToString(), World.Text("money2_txt"));
    }

    [Fact]
    public void DragTurnsTheHangarCameraPinchZoomsAndTapPlaysTheTapView()
    {
        World.Menu();
        Transform cm = World.Find("cm").transform, cam = World.Find("Main Camera").transform;
        Vector3 at = cam.position;
        // A 300 sideways drag turns cm by more than 3 degrees and moves the camera more than 0.5
        // units.
        World.Run("drag MainButton 300 0", "frames 5");
        Assert.True(cm.eulerAngles.y > 3);
        Assert.True((cam.position - at).magnitude > 0.5f);
        float juli = World.Get<gangkaichuan>("orbit_camera").juli;
        // pinch 10 lowers the orbit camera's juli, and a tap on main_panel then brings up view_0.
        World.Run("pinch 10");
        Assert.True(World.Get<gangkaichuan>("orbit_camera").juli < juli);
        World.Run("click main_panel");
        Assert.NotNull(World.Find("view_0"));
    }
}
