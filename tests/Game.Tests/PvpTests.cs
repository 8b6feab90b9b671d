// PVP: the gates, registration, matchmaking and the server-run battle in ri, the statement, the rank list and the profiles.
using System.Linq;
using KBEngine;
using Saber.Constant;
using UnityEngine;
using Xunit;

public class PvpTests
{
    static string Sprite(string name) { return World.Get<UISprite>(name).spriteName; }

    // The texts (or sprite names) of an active object's children, joined by spaces.
    static string Shown(string parent, params string[] children)
    {
        Transform t = World.Find(parent).transform;
        return string.Join(" ", children.Select(c => t.Find(c).GetComponent<UILabel>() != null
            ? t.Find(c).GetComponent<UILabel>().text : t.Find(c).GetComponent<UISprite>().spriteName));
    }

    // The menu after level 1-4, logged in with a registered account.
    static void Menu(bool registered = true)
    {
        // Completing level 4 opens the first PVP gate; the server then logs in, gives one avatar
        // and score 800, and sets energy and refreshCash values that pass the later gates.
        World.Menu().getLevel(4).complete = 1;
        World.Run("server login", "server prop player avatar_array [1]", "server prop player pvp_score 800",
            "server prop player energy_time 0", "server prop player now_time 0", "server prop player energy 6", "server event refreshCash 100 5 6");
        if (registered) World.Run("server prop player name Bob");
    }

    static string Avatar(int id, int team, string name, string pos)
    {
        // Builds the spawn command with modelID 10000 + id and flag id; Avatar(8, 0, "Ally1",
        // "[10,0,-60]") spawns entity 8 with modelID 10008 on team 0 at hp 900 of 1000.
        return "server entity Avatar " + id + " modelID=" + (10000 + id) + " name=" + name + " team=" + team + " flag=" + id
            + " kills=0 death=0 damage=0 hp=900 max_hp=1000 position=" + pos;
    }

    // From the menu's PVP button into ri, with the map loaded and my Avatar queueing.
    static void EnterRi(string heading = "")
    {
        Menu();
        // Entity 7 is made mine and then spawned at [0,0,-60]; a heading such as
        // direction=[0,180,0] is appended as one more field.
        World.Run("click pvp", "wait 3", "server event onLoadChangejing 1", "server player 7", Avatar(7, 0, "Me", "[0,0,-60]") + heading);
    }

    // The match found: time and scores on my Avatar, and the other five ships.
    static void Match()
    {
        // onPaidui reports the match; my Avatar 7 gets a 300 s clock and scores 2 and 1, then two
        // team-0 allies spawn beside me and three team-1 foes at z 60, across from my z -60.
        World.Run("server event onPaidui", "server prop 7 time 300", "server prop 7 score0 2", "server prop 7 score1 1",
            Avatar(8, 0, "Ally1", "[10,0,-60]"), Avatar(9, 0, "Ally2", "[-10,0,-60]"),
            Avatar(10, 1, "Foe1", "[0,0,60]"), Avatar(11, 1, "Foe2", "[10,0,60]"), Avatar(12, 1, "Foe3", "[-10,0,60]"), "wait 1");
    }

    [Fact]
    public void PvpButtonGatesInOrder()
    {
        World.Menu();
        World.Run("click pvp");
        // The gates come in order, and the first is that level 1-4 must be complete.
        Assert.Equal("COMPLETE LEVEL 1-4 TO UNLOCK", World.Text("pop_text"));
        MyEnvironment.GetInstance().getLevel(4).complete = 1;
        World.Run("wait 0.6", "click pvp");
        // With the level done but no login, the connection message shows.
        Assert.Equal("Network connection failed", World.Text("pop_text"));
        World.Run("server login", "server prop player avatar_array [1]", "server prop player energy_time 0", "server prop player now_time 0",
            "server prop player energy 1", "wait 0.6", "click pvp");
        // Logged in but with no name, register_panel opens.
        Assert.NotNull(World.Find("register_panel"));
        World.Run("server prop player name Bob", "server event refreshCash 100 5 1", "click register_panel_back", "wait 0.6", "click pvp");
        // Named, but with the third refreshCash value at 1, slot_panel opens; at 2 the click loads
        // ri within 3 s.
        Assert.NotNull(World.Find("slot_panel"));
        World.Run("server event refreshCash 100 5 2", "click slot_panel_back", "wait 0.6", "click pvp", "wait 3");
        Assert.Equal("ri", Application.loadedLevelName);
    }

    [Fact]
    public void RegisterWithFlagAndKeyboardName()
    {
        Menu(false);
        // Flag 14, reached after paging right, shows as Denmark.jpg, and the typed "Bob!!
        // the_Great" is kept as "Bob the"; both go to firstTimePvp.
        World.Run("click pvp", "wait 0.6", "click flag_right_button", "wait 0.6", "click flag_14_button",
            "wait 0.6", "click register_name_button", "type Bob!! the_Great", "wait 0.6", "click register_ok_button");
        Assert.Equal("Bob the Denmark.jpg", Shown("register_panel", "name_txt", "choosed_flag"));
        Assert.Equal("Account.firstTimePvp(Bob the, 14)", ServerStandIn.Calls.Last());
        // The menu's id info shows the name and flag after the server's prop and events and one
        // frame.
        World.Run("server prop player name \"Bob the\"", "server event ChangeName \"Bob the\"", "server event ChangeFlag 14", "frames 1");
        Assert.Equal("Bob the Denmark.jpg", Shown("main_id_info", "name_txt", "flag_icon"));
        World.Run("server event onRegister", "wait 3");
        Assert.Equal("ri", Application.loadedLevelName);
    }

    // Too short after the filter, and the untouched default name: each refused on screen, nothing sent.
    [Fact]
    public void RegisterRefusesBadNames()
    {
        Menu(false);
        World.Run("click pvp", "wait 0.6", "click register_ok_button");
        Assert.Equal("name is wrong.", World.Text("pop_text"));
        // A!? is kept as A, which is still refused, just as the untouched default name was, and
        // neither refusal sends firstTimePvp.
        World.Run("wait 0.6", "click register_name_button", "type A!?", "wait 0.6", "click register_ok_button");
        Assert.Equal("A", Shown("register_panel", "name_txt"));
        Assert.Equal("name is wrong.", World.Text("pop_text"));
        Assert.DoesNotContain(ServerStandIn.Calls, c => c.Contains("firstTimePvp"));
    }

    // The PVP button asks to enter once ri is up, the answer makes the player an Avatar; Escape on the matching panel asks
    // to go back, and the answer gives the menu back with Rank and pvp working.
    [Fact]
    public void EnterAndLeaveReachTheServer()
    {
        Menu();
        World.Run("click pvp", "wait 3.5");
        Assert.Equal("Account.enterGame()", ServerStandIn.Calls.Last());
        World.Run("server event onLoadChangejing 1", "server player 7", Avatar(7, 0, "Me", "[0,0,-60]"), "wait 1");
        Assert.NotNull(World.Find("matching"));
        // Output is gathered over the whole leave and re-entry, so an exception logged at any step
        // fails the last check.
        string outp = World.Output("key Escape", "frames 2");
        Assert.Equal("Avatar.backToAccount()", ServerStandIn.Calls.Last());
        outp += World.Output("server player 1", "wait 4", "click Rank", "wait 1");
        Assert.Equal("Account.reqRankList()", ServerStandIn.Calls.Last());
        outp += World.Output("click rank_panel_back", "wait 1", "click pvp", "wait 3.5");
        Assert.Equal("Account.enterGame()", ServerStandIn.Calls.Last());
        Assert.DoesNotContain("Exception", outp);
    }

    // A ship spawned with a heading is placed before the camera takes its aim from it, so it fires at once; its movement reaches the server.
    [Fact]
    public void AShipSpawnedWithAHeadingFiresAtOnceAndItsMovesAreSent()
    {
        // Facing y 180, the ship drives toward negative z on shoot_up_button, past -61 from its
        // start at -60.
        EnterRi(" direction=[0,180,0]");
        World.Run("wait 5");
        Match();
        World.Run("press shoot_fire_button", "wait 0.5", "release shoot_fire_button");
        Assert.Contains(ServerStandIn.Calls, c => c.StartsWith("Avatar.Fire("));
        World.Run("click shoot_up_button", "wait 2");
        Transform me = GameController.instance.ship.transform;
        Assert.True(me.position.z < -61);
        // The last call sent holds my ship's current position and Euler angles in Unity's Vector3
        // text form.
        Assert.EndsWith("update Avatar 7 position " + me.position + " direction " + me.eulerAngles, World.Run("server calls"));
    }

    [Fact]
    public void MatchmakingAndServerRunBattle()
    {
        EnterRi();
        // While queueing for 10 s, paidui goes out twice; the count is still 2 at the end, so the
        // match stops further requests.
        World.Run("wait 10");
        Assert.NotNull(GameController.instance.changjing);
        Assert.NotNull(World.Find("matching"));
        Assert.Equal(2, ServerStandIn.Calls.Count(c => c == "Avatar.paidui()"));
        Match();
        Assert.Null(World.Find("matching"));
        // hp 900 of 1000, the 300 s clock shown as 05:00, and the team scores 2 and 1.
        Assert.Equal("HP:900/1000 05:00 2 1", World.Text("hp") + " " + World.Text("time") + " " + World.Text("tem1") + " " + World.Text("tem2"));
        // A position change from the server puts Foe1, whose object is player_ plus its name,
        // exactly there.
        World.Run("server prop 10 position [5,0,40]");
        Assert.Equal(new Vector3(5, 0, 40), World.Find("player_Foe1").transform.position);

        // queued marks where this phase's calls start, so the first call after it must be the fire
        // command.
        int queued = ServerStandIn.Calls.Count;
        World.Run("press shoot_fire_button", "wait 0.5", "release shoot_fire_button");
        // Foe1's shell 100, aimed at my spot, lands within 3 s and reports PaodanBoom ending in my
        // id 7; the box placed at my spot is eaten.
        World.Run("server entity Paodan 100 owner=10 position=[0,3,0] target=[0,0,-60] time=2", "wait 3");
        World.Run("server entity Box 200 type=2 position=[0,0,-60]", "wait 1");
        // Four drags on shoot_scroll come before the torpedo, whose call is the last one sent.
        World.Run("drag shoot_scroll 300 0", "drag shoot_scroll 300 0", "drag shoot_scroll 300 0", "drag shoot_scroll 300 0");
        World.Run("press shoot_yulei_button", "wait 0.5", "release shoot_yulei_button");
        Assert.StartsWith("Avatar.shootTorpedo(", ServerStandIn.Calls.Last());
        Assert.StartsWith("Avatar.Fire(", ServerStandIn.Calls[queued]);
        Assert.Contains(ServerStandIn.Calls, c => c.StartsWith("Avatar.PaodanBoom(100, ") && c.EndsWith(", 7)"));
        Assert.Contains("Avatar.eatBox(200)", ServerStandIn.Calls);
        // onFire 7 2 lights the muzzle flash on paotas[1], so the event's turret 2 is index 1.
        World.Run("server event onFire 7 2");
        Assert.True(GameController.instance.ship.paokong.paotas[1].transform.Find("paokoupenhuo(Clone)").gameObject.active);

        World.Run("server event addHP 10 120", "wait 0.3");
        Assert.Equal("120", World.Text("hp_text(Clone)"));
        // Foe1 kills me: the notice names Foe1 in red and a kill feed row is built; hp back at
        // 1000 then clears the die screen.
        World.Run("server event onKilled 10 7", "server event KilledBy Foe1", "server prop 7 hp 0", "server prop 10 kills 1", "server event MVPGET 10", "wait 0.5");
        Assert.Equal("killed by [ff0000]Foe1[-]", World.Text("killed_by_txt"));
        Assert.Equal("[D2691E]Foe1       [-]killed[00F5FF]         Me[-]", World.Text("item(Clone)"));
        World.Run("server prop 7 hp 1000", "wait 0.5");
        Assert.Null(World.Find("die"));
        World.Run("click shoot_info_button");
        // Foe1 sits in row player_item_4 of the score list with its 1 kill and a fully shown MVP
        // icon.
        Assert.Equal("Foe1 1", Shown("player_item_4", "playername", "killcount"));
        Assert.Equal(1f, World.Find("player_item_4").transform.Find("mvp_icon").GetComponent<UISprite>().alpha);
        Assert.Equal(2, ServerStandIn.Calls.Count(c => c == "Avatar.paidui()"));
    }

    [Fact]
    public void GameOverShowsStatementInMenu()
    {
        EnterRi();
        Match();
        // The statement's values come from this onGameOver but are checked after the return to the
        // menu.
        World.Run("server event onGameOver {win:1,mvp:1,pvp_score:25,cash:500,damage:1200,kills:2,hit_time:14,death:1}", "wait 0.5");
        Assert.Equal("Me", Shown("player_item_1", "playername"));
        World.Run("server player 1", "server prop 1 pvp_score 825", "wait 0.6", "click info_back", "wait 4");
        Assert.NotNull(World.Find("winlose_logo_win"));
        Assert.Null(World.Find("winlose_logo_lose"));
        // Cash 500 shows as a +200 MVP part and 300; damage 1200, kills 2, hits 14 and death 1
        // pass through unchanged.
        Assert.Equal("+200 300 20 1200 2 14 1", string.Join(" ", new[] { "cash_mvp_txt", "cash_count_txt", "pvp_count_txt",
            "damage_count_txt", "kills_count_txt", "hits_count_txt", "death_count_txt" }.Select(World.Text)));
        // At score 825 the rank icon is bg_rank_icon02, with its band running from 500 to 999.
        Assert.Equal("bg_rank_icon02 500 999", Sprite("honor_rank_0") + " " + World.Text("honor0_txt") + " " + World.Text("honor1_txt"));
        TweenStretch bar = World.Get<TweenStretch>("honor_progress_1");
        // Over that 499-wide band the bar grows from (800 - 500) / 499 to (825 - 500) / 499, old
        // score to new.
        Assert.Equal(325f / 499, bar.to.x, 3);
        Assert.Equal(300f / 499, bar.from.x, 3);
    }

    [Fact]
    public void BackToAccountReturnsWithoutResults()
    {
        EnterRi();
        // onBackToAccount brings the menu back within 4 s without statement_panel.
        World.Run("server player 1", "server event onBackToAccount 1", "wait 4");
        Assert.Equal("test", Application.loadedLevelName);
        Assert.NotNull(World.Find("main_panel"));
        Assert.Null(World.Find("statement_panel"));
    }

    [Fact]
    public void RankListAndProfiles()
    {
        Menu();
        World.Run("server event PvpScore 800");
        Assert.Equal("bg_rank_icon02", Sprite("rank_icon"));
        World.Run("click Rank", "wait 0.5", "server event rankRefresh1 21 Ann 3200 5", "server event rankRefresh2 22 Cid 2900 9",
            "server event rankRefresh3 23 Dan 2000 1", "server event rankClose3", "server event MyRank 12", "server event onGetNextTime 200000");
        // Row 1 shows Ann with flag 5 as Belgium.jpg, while row 3 keeps the default Player, 0 and
        // flag0 rather than Dan.
        Assert.Equal("1 Ann 3200 Belgium.jpg", Shown("rank_item_001", "num_txt", "name_txt", "pvp_score_txt", "rank_flag_icon"));
        Assert.Equal("3 Player 0 flag0", Shown("rank_item_003", "num_txt", "name_txt", "pvp_score_txt", "rank_flag_icon"));
        Assert.Equal("12 Bob 800", Shown("my_rank", "num_txt", "name_txt", "pvp_score_txt"));
        // onGetNextTime 200000 shows as 2d 7h: 200000 s is 2 days (172800 s) plus 27200 s, about
        // 7.6 hours, cut to whole hours.
        Assert.Equal("2d 7h 500", World.Text("rank_time_txt") + " " + World.Text("reward_count_txt"));

        string[] career = { "name_txt", "pvp_score_txt", "accuracy_txt", "flag_icon" };
        World.Run("click rank_item_002", "server event OthersInfo {season:5,win_season:2,death:7,max_damage:4000,mvp_time:3,pvp_score:2900,"
            + "kills:25,hit_time:50,shoot_time:100,damage:12000,flag:9,name:Cid,last_ship:ship_bb_02}", "server event juhua false", "wait 0.5");
        // Cid's 50 hits of 100 shots give 50%, and score 2900 shows against 3000, while Ann's 3200
        // shows against 9999.
        Assert.Equal("Cid 2900/3000 50% Canada.jpg", Shown("others_info_panel", career));
        World.Run("click others_info_panel_back", "wait 0.6", "click rank_item_001", "server event OthersInfo {season:8,win_season:4,death:9,"
            + "max_damage:5000,mvp_time:6,pvp_score:3200,kills:40,hit_time:80,shoot_time:160,damage:20000,flag:5,name:Ann,last_ship:ship_ca_02}",
            "server event juhua false", "wait 0.5");
        Assert.Equal("Ann 3200/9999 50% Belgium.jpg", Shown("others_info_panel", career));
        // Exactly three calls: the rank list, then one profile request per tapped row, by entity
        // ids 22 and 21.
        Assert.Equal(new[] { "Account.reqRankList()", "Account.getPlayerInfo(22)", "Account.getPlayerInfo(21)" }, ServerStandIn.Calls);

        // Reopening Rank at once sends no new reqRankList; after a 20 s wait, reopening sends a
        // second one.
        World.Run("click others_info_panel_back", "wait 0.6", "click rank_panel_back", "wait 0.6", "click Rank", "wait 0.6");
        Assert.Single(ServerStandIn.Calls, "Account.reqRankList()");
        World.Run("click rank_panel_back", "wait 20", "click Rank", "wait 0.6");
        Assert.Equal(2, ServerStandIn.Calls.Count(c => c == "Account.reqRankList()"));
    }

    [Fact]
    public void OwnCareerAndSeasonBonusOnce()
    {
        Menu();
        foreach (string p in new[] { "season 4", "win_season 1", "death 6", "max_damage 3100", "mvp_time 2", "kills 10", "hit_time 30",
            "shoot_time 120", "damage 9000", "last_ship ship_dd_01" })
            World.Run("server prop player " + p);
        World.Run("click Info", "wait 0.5");
        // Accuracy 30 / 120 = 25%, average damage 9000 over 4 seasons = 2250, and score 800
        // against 999.
        Assert.Equal("Bob 25% 2250 800/999", Shown("info_panel", "name_txt", "accuracy_txt", "average_damage_txt", "pvp_score_txt"));
        World.Run("click info_panel_back", "wait 0.6", "server event onGetRankBonus 500 2", "wait 0.5");
        // onGetRankBonus 500 2 shows the sent rank 2 as Rank 3 and the cash as x500.
        Assert.Equal("You got [ff5809][ Rank 3 ][-] in this season. x500", World.Text("info_txt") + " " + World.Text("cash_txt"));
        World.Run("click rank_bonus_panel_back", "wait 1");
        Assert.Null(World.Find("rank_bonus_panel"));
    }
}
