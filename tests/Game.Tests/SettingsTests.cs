// Settings: the sound and notification switches and the camera sensitivity slider.
using Saber.Constant;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    static AudioSource Music => World.Get<AudioSource>("Music_Menu");

    [Fact]
    public void SwitchesSaveSoundAndNotifications()
    {
        World.Menu();
        // Clicking sound_on switches sound off: "voice" is saved as "False", the listener pauses
        // and the menu music stops.
        World.Run("click Settings", "click sound_on");
        Assert.Equal("False", PlayerPrefs.GetString("voice"));
        Assert.True(AudioListener.pause);
        Assert.False(Music.isPlaying);
        // The music keeps its volume of 0.5 while silent.
        Assert.EndsWith("[AudioSource] silent volume=0.5", World.Run("show Music_Menu"));
        Assert.NotNull(World.Find("sound_off"));
        World.Run("click sound_off");
        Assert.False(AudioListener.pause);
        Assert.True(Music.isPlaying);
        World.Run("click notice_on");
        Assert.Equal("False", PlayerPrefs.GetString("notifacation"));
        Assert.NotNull(World.Find("notice_off"));
    }

    // Each switch shows what was saved (not the group's first switch), and sound stays off from the start;
    // also when another panel closed the settings panel before it was first opened.
    [Fact]
    public void SwitchesShowTheSavedStateAfterARestart()
    {
        // Sound and notifications are switched off, and the same save is restarted.
        string dir = World.Start();
        World.Run("wait 5", "click Settings", "click sound_on", "click notice_on");
        World.Restart(dir);
        // The shop is opened and closed first, to cover settings being closed by another panel
        // before they were ever opened.
        World.Run("wait 5", "click Shop_1", "wait 1", "key Escape", "wait 1", "click Settings", "frames 1");
        Assert.NotNull(World.Find("sound_off"));
        Assert.Null(World.Find("sound_on"));
        Assert.NotNull(World.Find("notice_off"));
        Assert.True(AudioListener.pause);
        Assert.False(Music.isPlaying);
    }

    // The slider's 0..1 is 0.1..3, saved; the hangar's pinch zoom scales with it.
    [Fact]
    public void SensitivitySliderSetsTheSavedSensitivity()
    {
        World.Menu();
        World.Run("click Settings");
        Assert.Equal(0.5f, World.Get<UISlider>("sensitivity").value, 4);
        // Dragging fully left gives the low end of 0.1.
        World.Run("drag sensitivity -400 0");
        Assert.Equal(0.1f, MyEnvironment.GetInstance().Sensitivity, 4);
        // Dragging fully right saves 3.
        World.Run("drag sensitivity 400 0");
        Assert.Equal("3", PlayerPrefs.GetString("sensitivity"));
        World.Run("wait 1", "click settings_panel_back");
        gangkaichuan cc = World.Get<gangkaichuan>("orbit_camera");
        float was = cc.juli;
        World.Run("pinch 2");
        // The pinch shortens juli by the pinch times the sensitivity times the frame time: 2 × 3 ×
        // deltaTime.
        Assert.Equal(was - 2 * 3 * Time.deltaTime, cc.juli, 4);
    }
}
