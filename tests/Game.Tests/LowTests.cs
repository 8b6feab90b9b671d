// The low-end device mode: low_main, the Playing_Low duel and the ways back.
using System.Linq;
using UnityEngine;
using Xunit;

public class LowTests
{
    [Fact]
    public void LowDuelEndsBackInLowMainOnEscapeOrWhenAShipSinks()
    {
        // With low set, four seconds reach low_main, whose mission button opens the Playing_Low
        // duel two seconds later.
        World.Start(low: true);
        World.Run("wait 4", "click mission_start_button", "wait 2");
        Assert.Equal("Playing_Low", Application.loadedLevelName);
        Assert.Equal(10, Player.AllObjects().Count(g => g.name.StartsWith("paodan") && g.GetComponent<paodan>() != null));
        World.Run("key Escape", "wait 2");
        Assert.Equal("low_main", Application.loadedLevelName);

        // The aim is dragged 55 down and fire stays pressed, so the player keeps shooting while
        // the loop runs.
        World.Run("click mission_start_button", "wait 2", "drag shoot_scroll 0 -55", "press shoot_fire_button");
        NGUIPlayingLow ui = World.Get<NGUIPlayingLow>("Playing_Low");
        float mine = 1, theirs = 1;
        // Steps one frame at a time for at most 30 * 120 = 3600 frames and stops once the scene
        // changes, so the bars read last are those of the duel's final frame.
        for (int f = 0; f < 30 * 120 && Application.loadedLevelName == "Playing_Low"; f++)
        {
            mine = ui.xuetiao.fillAmount;
            theirs = ui.xuetiao_2.fillAmount;
            World.Run("frames 1");
        }
        Assert.True(mine < 1 && theirs < 1);
        Assert.True(ui.ship.hp > 0 && ui.ship_2.hp <= 0);
        World.Run("wait 2");
        Assert.Equal("low_main", Application.loadedLevelName);
    }

    // The AI ship sunk in the duel fires no more in the frame before the game leaves for low_main.
    [Fact]
    public void ASunkShipHoldsItsFire()
    {
        World.Start(low: true);
        World.Run("wait 4", "click mission_start_button", "wait 2");
        ShipController enemy = World.Get<NGUIPlayingLow>("Playing_Low").ship_2;
        // Turrets are refreshed before hp drops to 0, so any turret that fires in the next frame
        // would show a positive reload time.
        foreach (paota p in enemy.paokong.paotas) p.refresh();
        enemy.hp = 0;
        World.Run("frames 1");
        Assert.All(enemy.paokong.paotas, p => Assert.True(p.time <= 0, "fired, reloading " + p.time));
    }
}
