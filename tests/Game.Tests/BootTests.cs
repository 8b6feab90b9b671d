/*
 * Boots the world and checks the player data it starts with.
 */
using System.Linq;
using Saber.Constant;
using Xunit;

public class BootTests
{
    // MyEnvironment boots on fresh PlayerPrefs with the Init tables.
    [Fact]
    public void EnvironmentBootsWithInitTables()
    {
        World.Start();
        MyEnvironment env = MyEnvironment.GetInstance();
        // Each of ship ids 1 to 16 must resolve, so one gap drops the count below 16.
        Assert.Equal(16, Enumerable.Range(1, 16).Count(i => env.getShip(i) != null));
        Assert.Equal(1, env.getLevel(1).have);
        Assert.Equal(0, env.getLevel(2).have);
        Assert.Equal(100, env.Cash_1);
    }
}
