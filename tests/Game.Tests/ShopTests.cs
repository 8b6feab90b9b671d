// Shop, upgrades, energy, recharge packs, the limited offer and the video reward: the requests the menu sends and the server's answers.
using KBEngine;
using Saber.Constant;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts its own game through World.Menu. Requests the menu sends are read back from
/// ServerStandIn.Calls, and server answers are played in with "server event" and "server prop"
/// commands, so the effect of a request is only checked after its answer.
/// </summary>
public class ShopTests
{
    // The hangar, logged in.
    static MyEnvironment Menu()
    {
        MyEnvironment env = World.Menu();
        // The login runs only after World.Menu has waited past Loading, so the hangar is already
        // up when the server's login arrives.
        World.Run("server login");
        return env;
    }

    // Billing that pays (a previous test's game may still hold the callback).
    static void Paying()
    {
        AdPayCallback.Instance.SetCallback(null);
        Adunion4Unity.TestOnly_SetPaid(true);
    }

    /// <summary>
    /// An entry matches only as the exact whole string, arguments included, such as
    /// "Account.buyShip(ship_ca_02, 1)". Partial matches use DoesNotContain with a predicate
    /// instead.
    /// </summary>
    static bool Called(string call) { return ServerStandIn.Calls.Contains(call); }

    [Fact]
    public void ShopListsShipsAndBuysOne()
    {
        MyEnvironment env = Menu();
        World.Run("click Shop_1");
        Assert.True(World.Find("ship_ca_01").transform.Find("owned").GetComponent<UISprite>().enabled);
        Assert.False(World.Find("ship_ca_02").transform.Find("owned").GetComponent<UISprite>().enabled);
        Assert.Equal(Color.white, World.Get<UISprite>("ship_ca_02").color);
        // ship_ca_02 is tinted white, but ship_dd_01, whose prerequisite the next test shows
        // unmet, is tinted black.
        Assert.Equal(Color.black, World.Get<UISprite>("ship_dd_01").color);
        World.Run("wait 1", "click ship_ca_02");
        Assert.Equal("Dresden", World.Text("ship_name"));
        Assert.Equal("8000", World.Text("yinbi_txt"));
        Assert.Equal("40", World.Text("jinbi_txt"));
        Assert.Equal("30", World.Find("bar_Guns").transform.Find("num_txt").GetComponent<UILabel>().text);
        // Paying the cash (yinbi) price sends buyShip with the ship and a count of 1. The ship is
        // not owned until the server's add_ship event comes back.
        World.Run("wait 1", "click yinbi_button");
        Assert.True(Called("Account.buyShip(ship_ca_02, 1)"));
        World.Run("server event add_ship ship_ca_02");
        // The add_ship event marks the ship as owned, writes the owned list to the ship_list file
        // as a comma-separated list in order, and raises env.Ship to 2.
        Assert.Equal(1, env.getShip("ship_ca_02").have);
        Assert.Equal("ship_ca_01,ship_ca_02", FileUtils.getInstance().ReadFile("ship_list"));
        Assert.Equal(2, env.Ship);
        Assert.NotNull(World.Find("text3"));
        World.Run("wait 1", "click shop_2_panel_back", "wait 1", "click shop_1_panel_back");
        Assert.NotNull(World.Find("main_ship_2_02_button"));
    }

    // Without its prerequisite a ship has only its diamond price; so has a diamonds-only ship (cost_cash 999999).
    [Fact]
    public void NoCashPriceWithoutPrerequisiteOrForDiamondsOnly()
    {
        Menu();
        World.Run("click Shop_1", "wait 1", "click ship_dd_01");
        Assert.NotNull(World.Find("jinbi_button"));
        // jinbi_button is the diamond price and yinbi_button the cash price. Only the diamond
        // price is offered here.
        Assert.Null(World.Find("yinbi_button"));
        Assert.NotNull(World.Find("text1"));
        World.Run("wait 1", "click shop_2_panel_back", "wait 1", "click ship_sp_01");
        Assert.NotNull(World.Find("jinbi_button"));
        Assert.Null(World.Find("yinbi_button"));
    }

    [Fact]
    public void UpgradeRaisesTheRequestedSystem()
    {
        Menu().NoviceguidanceFinish();
        // armor_system is already selected when the weapon upgrade's OnShipUpgrade arrives, yet
        // the next line shows the weapon level raised. The answer applies to the system that was
        // requested, not to the one selected.
        World.Run("click Upgrade", "click weapon_system", "wait 1", "click upgrade_button", "click armor_system", "server event OnShipUpgrade");
        // The file is named by the ship id followed by "ship_level" and holds one level per
        // system, with weapon first and armor second. Index 2 is the engine, as the next test
        // shows.
        Assert.Equal("1,0,0,0", FileUtils.getInstance().ReadFile("ship_ca_01ship_level"));
        World.Run("click armor_system");
        Assert.Equal("Armor System", World.Text("name_txt"));
        Assert.Equal("LV 0", World.Text("level_txt"));
        Assert.Equal("100", World.Text("price_txt"));
        World.Run("wait 1", "click upgrade_button");
        Assert.True(Called("Account.ShipUpgrade(ship_ca_01, 1)"));
        World.Run("server event OnShipUpgrade");
        Assert.Equal("LV 1", World.Text("level_txt"));
        // The armor price goes from 100 at LV 0 to 150 at LV 1.
        Assert.Equal("150", World.Text("price_txt"));
        Assert.Equal("1,1,0,0", FileUtils.getInstance().ReadFile("ship_ca_01ship_level"));
        World.Run("wait 1", "click upgrade_panel_back", "wait 1", "click level", "wait 1", "click mission_start_button", "wait 3");
        // One armor level gives the battle ship 4030 max hp.
        Assert.Equal(4030, GameController.instance.ship.max_hp);
    }

    [Fact]
    public void UpgradeStopsAtLevelFour()
    {
        MyEnvironment env = Menu();
        // Setting the engine (index 2) to 4 straight in memory sends nothing, so the upgrade click
        // is the only thing that could send a request.
        env.getShip().ship_level[2] = 4;
        World.Run("click Upgrade", "click engine_system", "wait 1", "click upgrade_button");
        Assert.Equal("MAX", World.Text("price_txt"));
        Assert.True(World.Find("engine_system").transform.Find("max").gameObject.active);
        Assert.DoesNotContain(ServerStandIn.Calls, c => c.Contains("ShipUpgrade"));
    }

    // The camera flies from the weapon's spot to the engine's, 8 m apart, in 0.9 s: a frame takes it 1/27 of the way.
    [Fact]
    public void UpgradeCameraFliesEvenlyToTheChosenSystem()
    {
        Menu();
        World.Run("click Upgrade", "wait 1");
        Transform cam = World.Find("Main Camera").transform;
        Transform[] spots = World.Get<ShipShow>("1(Clone)").cams;
        World.Run("click engine_system");
        // One frame moves the camera 8 × 1/27 ≈ 0.296 m from the weapon's spot (cams[0]), which is
        // checked to three decimals.
        Assert.Equal(8f / 27, (cam.position - spots[0].position).magnitude, 3);
        World.Run("wait 0.9");
        // Engine_system flies to cams[2].
        Assert.Equal(spots[2].position, cam.position);
    }

    [Fact]
    public void BuyingEnergyRetriesPvp()
    {
        MyEnvironment env = Menu();
        // Level 4 complete, an avatar and a name are set before opening BuySlot so that the
        // purchase leads on into pvp.
        env.getLevel(4).complete = 1;
        World.Run("server prop player avatar_array [1]", "server prop player name Bob", "server prop player energy 1",
            "server prop player energy_time 1000", "server prop player now_time 1100", "click BuySlot");
        Assert.Equal("9", World.Text("price_txt"));
        // now_time minus energy_time is 1100 − 1000 = 100 s, and the label reads 03 : 20, which is
        // 200 s.
        Assert.Equal("03 : 20", World.Text("time_txt"));
        World.Run("wait 1", "click slot_buy");
        Assert.True(Called("Account.buySlot()"));
        World.Run("server prop player energy 10", "server event refreshCash 100 20 10", "server event onBuySlot", "wait 2");
        // After the energy arrives and onBuySlot is answered, two seconds later the pvp scene "ri"
        // is loaded.
        Assert.Equal("ri", Application.loadedLevelName);
    }

    // Each pack credits itself: diamond pack 1 is buck01 (not coin1), coin pack 6 is coin6 (not the limited offer).
    [Fact]
    public void PaidRechargePacksAreQueuedUntilTheServerCredits()
    {
        MyEnvironment env = Menu();
        Paying();
        World.Run("click Recharge_1");
        Assert.Equal("1.99", World.Find("buck01").transform.Find("dollor_count_txt").GetComponent<UILabel>().text);
        // The count label carries a leading space.
        Assert.Equal(" X 20", World.Find("buck01").transform.Find("num_count_txt").GetComponent<UILabel>().text);
        World.Run("wait 1", "click buck01", "wait 3", "click Recharge_2", "wait 1", "click coin6");
        // chongzhi_list keeps paid pack ids in the order they were bought until the server credits
        // them.
        Assert.Equal(new[] { "buck01", "coin6" }, env.chongzhi_list);
        World.Run("wait 1");
        Assert.True(Called("Account.Recharge(buck01)"));
        // The credit's last argument is "Recharge" followed by the pack id. It removes only that
        // pack, and the rest are rewritten to the chongzhi_list file.
        World.Run("server event onResouceChange 0 20 Rechargebuck01");
        Assert.Equal(new[] { "coin6" }, env.chongzhi_list);
        Assert.Equal("coin6", FileUtils.getInstance().ReadFile("chongzhi_list"));
    }

    [Fact]
    public void UnpaidBillingCreditsNothing()
    {
        MyEnvironment env = Menu();
        // Paying is not called here, so even after 11 s nothing is queued or sent.
        World.Run("click Recharge_2", "wait 1", "click coin1", "wait 11");
        Assert.Empty(env.chongzhi_list);
        Assert.DoesNotContain(ServerStandIn.Calls, c => c.Contains("Recharge"));
    }

    [Fact]
    public void LimitedOfferCountsDownAndBuysThroughBilling()
    {
        MyEnvironment env = Menu();
        World.Run("server prop player now_time 100000", "server prop player limited_offer_time 96400", "wait 1");
        // 100000 − 96400 = 3600 s have passed since limited_offer_time, and the label reads 47 :
        // 00.
        Assert.Equal("47 : 00", World.Text("time_txt"));
        Paying();
        World.Run("click limited_buy");
        Assert.Equal(new[] { "LimitedOfferBuy" }, env.chongzhi_list);
        // The credit removes LimitedOfferBuy from the queue, and onLimitedOfferBuy closes the
        // offer panel.
        World.Run("server event onResouceChange 0 100 LimitedOfferBuy", "server event onLimitedOfferBuy 100 3600");
        Assert.Empty(env.chongzhi_list);
        Assert.Null(World.Find("limited_panel"));
    }

    [Fact]
    public void WatchedVideoAsksTheServerAndShowsTheReward()
    {
        Menu();
        World.Run("video");
        Assert.True(Called("Account.VideoBonus(0)"));
        // Reward 1 shows the energy icon and switches the main UI to VideoReward.
        World.Run("server event OnVideoReward 1");
        Assert.Equal("energy", World.Get<UISprite>("cash_icon").spriteName);
        Assert.Equal(MainUIStatus.VideoReward, MainButton.instance.now);
    }
}
