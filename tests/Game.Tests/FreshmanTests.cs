// The tutorial (freshman): a new player's first battle goes through its steps, or skips them, to the rate panel, and only once.
using UnityEngine;
using Xunit;

public class FreshmanTests
{
    /// <summary>
    /// The tutorial shows each step's instruction in the label named txt; the assertions compare
    /// its full markup, colour tags included.
    /// </summary>
    static string Hint() => World.Get<UILabel>("txt").text;

    static void StartBattle(string scene)
    {
        // Clicking the level and then mission_start_button must land in the given scene: freshman
        // for a player still in the tutorial, cao otherwise.
        World.Run("wait 6", "click level", "wait 1", "click mission_start_button", "wait 8");
        Assert.Equal(scene, Application.loadedLevelName);
    }

    // Waits up to s seconds for the hint of the next step.
    static void Until(string hint, int s)
    {
        // Polls one second at a time and stops as soon as the hint matches, so s is only an upper
        // bound on the wait.
        for (int i = 0; i < s && Hint() != hint; i++) World.Run("wait 1");
        Assert.Equal(hint, Hint());
    }

    [Fact]
    public void NewPlayerIsTaughtToSteerAimFireAndScopeThenRatesAndIsNotTaughtAgain()
    {
        // The save directory is kept so that Restart can reopen the same saved state and prove the
        // tutorial is not offered a second time.
        string dir = World.Start();
        World.Run("wait 6");
        Assert.NotNull(World.Find("freshman_battle"));
        StartBattle("freshman");
        Assert.Equal("Drive to the [fbce1a]First Point", Hint());
        World.Run("key W", "key W");
        Until("[fbce1a]Turn Right[-] to the [fbce1a]Second Point![-]", 20);
        World.Run("press shoot_right_button");
        Until("[fbce1a]Slide the screen[-] to rotate the view", 20);
        World.Run("release shoot_right_button", "drag shoot_scroll 1500 0", "drag shoot_scroll -1500 0");
        Assert.Equal("[fbce1a]Symbol[-] of three different type of ships", Hint());
        // The game is paused on this step, so what follows advances by frames rather than by
        // waiting seconds.
        Assert.Equal(0f, Time.timeScale);
        World.Run("frames 31", "press shoot_fire_button", "release shoot_fire_button", "drag shoot_scroll 0 -270");
        Assert.Equal("Press [fbce1a]Fire[-] to destory him!", Hint());
        World.Run("click shoot_fire_button", "frames 31", "press shoot_fire_button", "release shoot_fire_button");
        Assert.Equal("Use [fbce1a]Zoom In[-] button to Aim!", Hint());
        World.Run("wait 1", "click shoot_aim_button");
        // Zooming in narrows the battle camera to a field of view of 11.
        Assert.Equal(11f, GameController.instance.ca.c.fieldOfView);
        World.Run("press shoot_fire_button");
        Until("Congratulations,Captain!", 40);
        World.Run("release shoot_fire_button", "wait 2.5", "click rate_button", "wait 3");
        Assert.Equal("test", Application.loadedLevelName);
        // Finishing the tutorial removes its menu entry.
        Assert.Null(World.Find("freshman_battle"));

        // After a restart on the same save, the mission loads the normal battle scene instead of
        // the tutorial.
        World.Restart(dir);
        StartBattle("cao");
    }

    [Fact]
    public void SkipGoesStraightToTheRatePanelAndBackLeavesForTheMenu()
    {
        World.Start();
        StartBattle("freshman");
        Assert.Null(World.Find("rate_panel"));
        World.Run("click skip");
        Assert.NotNull(World.Find("rate_button"));
        // Skipping also clears the Freshman flag, so the skip counts as finishing.
        Assert.False(Saber.Constant.MyEnvironment.GetInstance().Freshman);
        World.Run("wait 1", "click back", "wait 3");
        Assert.Equal("test", Application.loadedLevelName);
    }
}
