// The start: Loading with its tip and bar, then the main menu with the boot data; a second start on the same data.
using Saber.Constant;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingOpensTheMainPageAndASecondStartKeepsTheSavedData()
    {
        // The returned folder is kept so that the second start reads the same saved data.
        string dir = World.Start();
        World.Run("wait 1");
        Assert.Equal("Loading", Application.loadedLevelName);
        // One second into Loading, the bar is between 0.1 and 0.5, and exactly one tip label is
        // shown.
        Assert.InRange(World.Get<UISlider>("s").value, 0.1f, 0.5f);
        Assert.Single(World.Find("tips").GetComponentsInChildren<UILabel>());
        // The main page scene is named "test".
        World.Run("wait 3.5");
        Assert.Equal("test", Application.loadedLevelName);
        Assert.Null(World.Find("loading_panel"));
        Assert.NotNull(World.Find("ClientApp"));
        Assert.Equal("100", World.Get<UILabel>("money1_txt").text);
        Assert.Equal("player", World.Get<UILabel>("name_txt").text);
        Assert.Equal("bg_rank_icon01", World.Get<UISprite>("rank_icon").spriteName);
        Assert.Equal("ship01", World.Get<UISprite>("main_ship_icon").spriteName);
        Assert.NotNull(World.Find("1(Clone)"));
        // Cash 250, diamonds 7 and energy 5 are saved only through this server event.
        World.Run("server event refreshCash 250 7 5");

        World.Restart(dir);
        // 4.5 s is the same 1 + 3.5 s that World.Menu waits.
        World.Run("wait 4.5");
        Assert.Equal("250", World.Get<UILabel>("money1_txt").text);
        Assert.Equal("7", World.Get<UILabel>("money2_txt").text);
        // 5 energy fills half the bar.
        Assert.Equal(0.5f, World.Get<UISprite>("energy_count").fillAmount);
        Assert.Equal("ship_ca_01", PlayerPrefs.GetString("ship_list"));
    }
}
