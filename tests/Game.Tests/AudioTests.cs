// The audio manager: each scene's music, the pooled effects with their limits, distance, ducking, and silence on a low tier.
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests
{
    static AudioSource Source(string name) { return World.Get<AudioSource>(name); }

    [Fact]
    public void ScenesPlayTheirMusicAndTheMenuClicks()
    {
        World.Menu();
        Assert.True(Source("Music_Menu").isPlaying);
        World.Run("key Escape");
        // The Escape key alone, with no button tapped, must start the click effect.
        Assert.True(Source("Effect_button").isPlaying);

        World.Battle();
        Assert.Equal("cao", Application.loadedLevelName);
        Assert.True(Source("Music_Game").isPlaying);
        Assert.False(Source("Music_Menu").isPlaying);
    }

    // Water and explosions within 30 m, a sinking within 60 m: nearer is louder, beyond is silent.
    [Fact]
    public void EffectsAreQuieterFartherAway()
    {
        World.Menu();
        AudioManager am = AudioManager.Instance;
        // Each call takes its own numbered pooled source, so water1 is the 3 m splash and water2
        // the 27 m one. The 31 m call, past the 30 m range, leaves water3 silent.
        am.Water(3);
        am.Water(27);
        Assert.True(Source("Effect_water1").volume > Source("Effect_water2").volume);
        am.Water(31);
        Assert.False(Source("Effect_water3").isPlaying);
        am.Baozha(3);
        am.Baozha(27);
        Assert.True(Source("Effect_baozha1").volume > Source("Effect_baozha2").volume);
        am.Die(6);
        // There is one Effect_die source, so its 6 m volume is read before the second call
        // overwrites it at 54 m, which is still inside the 60 m range and so still plays.
        float near = Source("Effect_die").volume;
        World.Run("wait 1.1");
        am.Die(54);
        Assert.True(near > Source("Effect_die").volume);
        Assert.True(Source("Effect_die").isPlaying);
    }

    // At most ten effects at once: an eleventh stops the oldest.
    [Fact]
    public void AnEleventhEffectStopsTheOldest()
    {
        World.Menu();
        AudioManager am = AudioManager.Instance;
        am.click();
        // The click fills the first of the ten slots and the ten Fire calls make eleven. The
        // oldest, the click, is stopped, while Effect_fire0 to Effect_fire9 all play.
        for (int i = 0; i < 10; i++) am.Fire();
        Assert.False(Source("Effect_button").isPlaying);
        Assert.Equal(10, Enumerable.Range(0, 10).Count(i => Source("Effect_fire" + i).isPlaying));
    }

    [Fact]
    public void WinDucksTheMusicForFiveSeconds()
    {
        World.Menu();
        AudioManager.Instance.Win();
        Assert.True(Source("Music_Win").isPlaying);
        // show prints the object's state: while the win tune plays, the menu music keeps playing
        // but at 0.3, and five seconds later it is back at 0.5.
        Assert.EndsWith("[AudioSource] playing volume=0.3", World.Run("show Music_Menu"));
        World.Run("wait 5");
        Assert.Equal(0.5f, Source("Music_Menu").volume);
        Assert.True(Source("Music_Menu").isPlaying);
    }

    [Fact]
    public void LowTierStaysSilent()
    {
        // The low tier ends on low_main after 5 s, and even a click must leave every AudioSource
        // in every object stopped.
        World.Start(low: true);
        World.Run("wait 5");
        Assert.Equal("low_main", Application.loadedLevelName);
        AudioManager.Instance.click();
        Assert.DoesNotContain(Player.AllObjects(), g => g.GetComponent<AudioSource>() != null && g.GetComponent<AudioSource>().isPlaying);
    }
}
