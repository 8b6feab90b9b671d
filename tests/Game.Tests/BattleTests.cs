// The campaign battle (cao): a mission from the briefing to a win or a loss, and the rules it rests on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Saber.Constant;
using Saber.Scenes;
using UnityEngine;
using Xunit;

public class BattleTests
{
    static GameController Game => GameController.instance;

    // A player's aim: a drag on the scroll pad that turns the camera until its aim point lies on p.
    static void AimAt(Vector3 p)
    {
        // Yaw comes straight from the flat direction to p. Pitch is searched from ca.minj to 25
        // degrees in 0.05 steps: for each pitch, the ray from the camera mount point cm along
        // forward f is cut with the plane y = ca.ty, and the pitch whose cut lies nearest p wins.
        CameraController ca = Game.ca;
        Vector3 d = p - ca.transform.position;
        float yaw = (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, pitch = 0, err = float.MaxValue;
        for (float x = ca.minj; x <= 25; x += 0.05f)
        {
            Quaternion q = Quaternion.Euler(x, yaw, 0);
            Vector3 cm = ca.transform.position + q * ca.cm.localPosition, f = q * Vector3.forward;
            float e = (cm - (cm.y - ca.ty) / f.y * f - p).magnitude;
            if (e < err) { err = e; pitch = x; }
        }
        float dt = Time.deltaTime, sens = MyEnvironment.GetInstance().Sensitivity;
        // Wraps the yaw difference into -180..180, so the drag takes the short way round: 350
        // gives (350+540)%360-180 = -10, and -350 gives 10.
        float dyaw = ((yaw - ca.eee.y) % 360 + 540) % 360 - 180;
        // The drag sizes undo a turn of pixels × deltaTime × Sensitivity / 3 degrees, doubled for
        // yaw. With dt 1/30 and sensitivity 1, one degree of yaw takes 45 pixels and one of pitch
        // 90.
        World.Run(FormattableString.Invariant($"drag shoot_scroll {dyaw * 3 / (dt * 2 * sens)} {-(pitch - ca.eee.x) * 3 / (dt * sens)}"));
    }

    // Holds the fire button and keeps the aim on the nearest enemy in sight, frame by frame, until done() or the time is up.
    static void Fight(Func<bool> done, float seconds, Action everyFrame = null)
    {
        World.Run("press shoot_fire_button");
        // Counts frames at 30 a second, so 150 seconds is at most 4500 frames. done() is checked
        // before each frame.
        for (int f = 0; f < seconds * 30 && !done(); f++)
        {
            // Every 15th frame, twice a second, a new aim is taken, but only when there is no
            // target or it has sunk. Only live ships with detected set count, and the nearest one
            // is chosen.
            if (f % 15 == 0 && (Game.ca.target == null || Game.ca.target.GetComponent<ShipController>().hp <= 0))
            {
                ShipController near = Game.enemy_ships.Select(s => s.ship).Where(s => s.hp > 0 && s.detected)
                    .OrderBy(s => Vector3.Distance(s.transform.position, Game.ship.transform.position)).FirstOrDefault();
                if (near != null) AimAt(near.transform.position);
            }
            World.Run("frames 1");
            everyFrame?.Invoke();
        }
        World.Run("release shoot_fire_button");
    }

    // The battle's results, as Loading hands them to the menu scene.
    static Dictionary<string, object> Results()
    {
        // Waits at most 600 frames, 20 s, for Loading. The one extra frame comes before the params
        // kept for the scene named test are read.
        for (int f = 0; f < 600 && Application.loadedLevelName != "Loading"; f++) World.Run("frames 1");
        World.Run("frames 1");
        return (Dictionary<string, object>)SceneManager.GetInstance().GetSceneParams("test");
    }

    [Fact]
    public void MissionIsWonByFiringUntilTheTargetSinks()
    {
        World.Start();
        // Marking the guidance finished keeps the tutorial out of this battle.
        MyEnvironment.GetInstance().NoviceguidanceFinish();
        World.Battle();
        Assert.Equal("MISSION 1 - 1", World.Get<UILabel>("level_num_txt").text);
        // The briefing holds the game at timeScale 0 until mission_back is clicked.
        Assert.Equal(0f, Time.timeScale);
        World.Run("click mission_back");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("11", PlayerPrefs.GetString("mission1jinru"));

        HashSet<string> seen = new HashSet<string>();
        // Every title and text pair seen during the fight is kept, so the wave texts can be
        // checked after the fight is over.
        Fight(() => World.Find("Mission_complete") != null, 150,
            () => seen.Add(World.Get<UILabel>("alone_title").text + " " + World.Get<UILabel>("alone_txt").text));
        Assert.Contains("Wave 1/3 Units Destoryed: 2/2", seen);
        Assert.Contains("Wave 3/3 Target Destoryed: 1/1", seen);
        Assert.Empty(Game.enemy_ships);
        Assert.True(Game.ship.hp < Game.ship.max_hp);
        Assert.NotNull(World.Find("Mission_complete"));
        World.Run("wait 2");
        // paodans is private, so it is read by reflection, and it must hold 200 objects two
        // seconds after the win.
        Assert.Equal(200, ((ICollection<GameObject>)typeof(GameController).GetField("paodans", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game)).Count);

        Dictionary<string, object> results = Results();
        // All three tasks met gives three stars, 500 cash and the next mission opened, and
        // alone_next loads mission 1-2.
        Assert.Equal(new object[] { true, true, true }, new[] { results["1"], results["2"], results["3"] });

        World.Run("wait 3");
        Assert.NotNull(World.Find("winlose_logo_win"));
        Assert.NotNull(World.Find("level_star3_on"));
        Assert.Equal("500", World.Get<UILabel>("cash_count_txt").text);
        Assert.Equal(1, MyEnvironment.GetInstance().getLevel(2).have);
        World.Run("click alone_next", "wait 3");
        Assert.Equal("cao", Application.loadedLevelName);
        Assert.Equal("MISSION 1 - 2", World.Get<UILabel>("level_num_txt").text);

        // Replayed with ship 7: a wave-2 ship that ends up facing away from the player turns back at the map's edge.
        MyEnvironment.GetInstance().Ship = 7;
        MyEnvironment.GetInstance().Level = 1;
        World.Battle();
        World.Run("click mission_back");
        Fight(() => World.Text("alone_title") == "Wave 2/3", 60);
        ShipController away = Game.enemy_ships.Select(s => s.ship).OrderBy(s => Vector3.Distance(s.transform.position, Game.ship.transform.position)).Last();
        // Turns the farthest ship to face along the line from the player through it, so it points
        // straight away. Reaching wave 3 within 120 s then needs that ship to come back from the
        // edge.
        away.transform.LookAt(away.transform.position * 2 - Game.ship.transform.position);
        Fight(() => World.Text("alone_title") == "Wave 3/3", 120);
        Assert.Equal("Wave 3/3", World.Text("alone_title"));
    }

    // A ship with a single torpedo tube fires its torpedo straight at the aim point abeam.
    [Fact]
    public void AShipWithOneTorpedoFiresItAtTheAim()
    {
        World.Start();
        MyEnvironment.GetInstance().Ship = 7;
        // One tube only. The wait of 10 s comes before the aim is taken 40 m to starboard.
        MyEnvironment.GetInstance().getShip(7).yulei_num = 1;
        World.Battle();
        World.Run("click mission_back", "wait 10");
        Vector3 aim = Game.ship.transform.position + Game.ship.transform.right * 40;
        AimAt(aim);
        World.Run("press shoot_yulei_button", "frames 2", "release shoot_yulei_button");
        // Exactly one active torpedo must exist. Its heading must lie within 10 degrees of the
        // line from the ship to the camera's mubiao point.
        torpedo t = Player.AllObjects().Select(g => g.GetComponent<torpedo>()).Single(c => c != null && c.gameObject.active);
        Assert.True(Vector3.Angle(t.transform.forward, Game.ca.mubiao - Game.ship.transform.position) < 10, "" + t.transform.forward);
    }

    // The results as a battle hands them to the menu (PlayingButton.quit): Loading, then the menu's results panel.
    static void ShowResults(bool win, bool task2, bool task3)
    {
        Dictionary<string, object> r = new Dictionary<string, object> { { "1", win }, { "2", task2 }, { "3", task3 } };
        // The dictionary holds itself under "alone", so the same tasks can be read either at the
        // top level or through that key.
        r.Add("alone", r);
        // Loading gets the scene name test and the results as Data. The 4 s wait lets the menu's
        // results panel appear.
        SceneManager.GetInstance().SetSceneParams("Loading", new Hashtable { { "Scene", "test" }, { "Data", r } });
        Application.LoadLevel("Loading");
        World.Run("wait 4");
    }

    [Fact]
    public void StarsCountTheTasksMetTheBestIsKeptAndTheFirstWinOpensTheNextMission()
    {
        string dir = World.Start();
        MyEnvironment env = MyEnvironment.GetInstance();
        World.Run("wait 4");
        // A win with tasks 1 and 3 gives 2 stars (star_1 1, star_2 0, star_3 1), 500 cash and
        // mission 2 opened.
        ShowResults(true, false, true);
        Assert.Equal(new[] { 2, 1, 0, 1 }, new[] { env.getLevel(1).stars, env.getLevel(1).star_1, env.getLevel(1).star_2, env.getLevel(1).star_3 });
        Assert.Equal("500", World.Get<UILabel>("cash_count_txt").text);
        Assert.Equal("NEXT BATTLE", World.Get<NGUIAlonePanel>("alone_panel").txt.text);
        Assert.Equal(1, env.getLevel(2).have);
        // A second win with all tasks raises the stars to 3 but shows 0 cash, and the loss after
        // it lights no star.
        ShowResults(true, true, true);
        Assert.Equal(3, env.getLevel(1).stars);
        Assert.Equal("0", World.Get<UILabel>("cash_count_txt").text);
        ShowResults(false, false, false);
        Assert.Equal("RESTART", World.Get<NGUIAlonePanel>("alone_panel").txt.text);
        Assert.Null(World.Find("level_star1_on"));

        // After a restart from the same folder, the best 3 stars, the completion and the opened
        // mission 2 remain, and mission 3 stays shut. The saved wait_list holds "1", a level
        // number of the kind ClientApp sends as LevelComplete.
        World.Restart(dir);
        env = MyEnvironment.GetInstance();
        Assert.Equal(new[] { 3, 1, 1, 0 }, new[] { env.getLevel(1).stars, env.getLevel(1).complete, env.getLevel(2).have, env.getLevel(3).have });
        Assert.Equal("1", PlayerPrefs.GetString("wait_list"));

        // A win of mission 2, beyond the highest mission won so far, is still the highest after a restart.
        World.Run("wait 4", "click level", "wait 0.6", "click chapter_mission_2");
        ShowResults(true, false, false);
        World.Restart(dir);
        Assert.Equal(2, MyEnvironment.GetInstance().NLevel);
    }

    [Fact]
    public void MissionIsLostWhenTheClockRunsOut()
    {
        World.Start();
        World.Battle();
        World.Run("click mission_back", "wait 1");
        // Two seconds left on the clock, so the 3 s wait ends the mission at 00:00 as a loss.
        Game.time = 2;
        World.Run("wait 3");
        Assert.NotNull(World.Find("Mission_failed"));
        Assert.Equal("00:00", World.Get<UILabel>("time").text);
        Assert.False((bool)Results()["1"]);
        World.Run("wait 3");
        Assert.NotNull(World.Find("winlose_logo_lose"));
        Assert.Equal("RESTART", World.Get<NGUIAlonePanel>("alone_panel").txt.text);
    }

    // The settings pause the game (with the ad), help pauses until its back, back resumes; quit leaves for the menu with a loss.
    [Fact]
    public void SettingsPauseHelpAndBackCloseAndQuitLeavesWithTheLoss()
    {
        World.Start();
        World.Battle();
        // Opening the settings shows full-screen ad 18 and pauses the game.
        Assert.Contains("[ad] fullscreen 18", World.Output("click mission_back", "wait 1", "click shoot_setting_icon"));
        Assert.NotNull(World.Find("setting_panel"));
        Assert.NotNull(World.Find("sound_on"));
        Assert.Equal(0f, Time.timeScale);
        // Help replaces the settings panel and keeps the pause, but help_back resumes play rather
        // than going back to the settings.
        World.Run("frames 16", "click help");
        Assert.NotNull(World.Find("help_panel"));
        Assert.Null(World.Find("info_help"));
        Assert.Null(World.Find("setting_panel"));
        Assert.Equal(0f, Time.timeScale);
        World.Run("frames 16", "click help_back");
        Assert.Null(World.Find("help_panel"));
        Assert.Equal(1f, Time.timeScale);
        // Escape opens and closes the settings, and closing them this way leaves the game running.
        World.Run("key Escape");
        Assert.NotNull(World.Find("setting_panel"));
        World.Run("key Escape");
        Assert.Null(World.Find("setting_panel"));
        Assert.Equal(1f, Time.timeScale);
        World.Run("frames 16", "click shoot_setting_icon", "frames 16", "click quit");
        // Quit hands back a loss and restores timeScale 1 for the next scene.
        Assert.False((bool)Results()["1"]);
        Assert.Equal(1f, Time.timeScale);
    }

    // A floating damage number shows one shell or the few that hit together: n shells of lo..hi.
    static bool Shells(float drop, float lo, float hi)
    {
        // Accepts a sum of 1 to 4 shells: with 341..390, a drop of 720 passes as two shells, since
        // 682 ≤ 720 ≤ 780.
        return Enumerable.Range(1, 4).Any(n => drop >= n * lo && drop <= n * hi);
    }

    [Fact]
    public void ShellsShowDamageWithinTheShipsRangeCritsAddAHalfAndTheDamageBoxAThird()
    {
        World.Start();
        MyEnvironment.GetInstance().Ship = 2;
        World.Battle();
        World.Run("click mission_back");
        HashSet<GameObject> shown = new HashSet<GameObject>();
        List<float> drops = new List<float>();
        Action watch = () =>
        {
            // The set keeps each shown label object counted only once across frames.
            foreach (GameObject g in Player.AllObjects())
                if (g.name == "hp_text(Clone)" && g.activeInHierarchy && shown.Add(g)) drops.Add(float.Parse(g.GetComponent<UILabel>().text));
        };
        Action<float, float, float> phase = (crit, lo, hi) =>
        {
            // Sets baojilv on every turret, clears the drops, then fights until two numbers show.
            // The 3 s wait lets shells still in flight land.
            foreach (paota p in Game.ship.paokong.paotas) p.baojilv = crit;
            drops.Clear();
            Fight(() => drops.Count >= 2, 60, watch);
            World.Run("wait 3");
            watch();
            Assert.True(drops.Count >= 2);
            Assert.All(drops, d => Assert.True(Shells(d, lo, hi), d + " not from " + lo + ".." + hi));
        };
        phase(0, 341, 390);
        // With baojilv 1, every hit must fall in 511.5..585, half as much again as 341..390.
        phase(1, 341 * 1.5f, 390 * 1.5f);
        Pick(2);
        // After box 2, the range is 341 × 1.3 ≈ 443.3 up to 390 × 1.3 = 507, matching the
        // buff_damage of 0.3 checked in the box test.
        phase(0, 443, 507);
    }

    static void Pick(int type)
    {
        // Makes a box of the given type right on the player's ship. The two frames let it be
        // picked up.
        Game.setBox("" + type).transform.position = Game.ship.transform.position;
        World.Run("frames 2");
    }

    [Fact]
    public void BoxesHealHalfTheArmourAndBoostDamageAndSpeedForThirtySeconds()
    {
        World.Start();
        World.Battle();
        World.Run("click mission_back");
        ShipController me = Game.ship;
        // Leaves 0.2 of max_hp. The first heal of half gives 0.7, and the second would give 1.2
        // but stops at max_hp.
        me.dam(me.max_hp * 0.8f);
        Pick(1);
        Assert.Equal(me.max_hp * 0.7f, me.hp, 1);
        Assert.Equal("ARMOR RESTORED", World.Get<UILabel>("daoju_txt").text);
        Pick(1);
        Assert.Equal(me.max_hp, me.hp);
        float speed = me.max_speed;
        // Box 3 adds 0.3 to max_speed and box 2 sets buff_damage to 0.3, each with its own icon.
        // After 31 s both are back and both icons gone.
        Pick(3);
        Pick(2);
        Assert.Equal(speed + 0.3f, me.max_speed, 3);
        Assert.Equal(0.3f, me.buff_damage);
        Assert.NotNull(World.Find("buff_sudu"));
        Assert.NotNull(World.Find("buff_gongji"));
        World.Run("wait 31");
        Assert.Equal(speed, me.max_speed, 3);
        Assert.Equal(0f, me.buff_damage);
        Assert.Null(World.Find("buff_sudu"));
        Assert.Null(World.Find("buff_gongji"));
    }
}
