// Settings: the sound and notification switches, the camera sensitivity slider, and the campaign battle's settings panel.
using System;
using System.Collections;
using System.IO;
using Saber.Constant;
using Saber.Scenes;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    static AudioSource Music => World.Get<AudioSource>("Music_Menu");

    [Fact]
    public void SwitchesSaveSoundAndNotifications()
    {
        World.Start();
        World.Run("wait 5", "click Settings", "click sound_on");
        Assert.Equal("False", PlayerPrefs.GetString("voice"));
        Assert.True(AudioListener.pause);
        Assert.False(Music.isPlaying);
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
        string dir = World.Start();
        World.Run("wait 5", "click Settings", "click sound_on", "click notice_on");
        World.Restart(dir);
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
        World.Start();
        World.Run("wait 5", "click Settings");
        Assert.Equal(0.5f, World.Get<UISlider>("sensitivity").value, 4);
        World.Run("drag sensitivity -400 0");
        Assert.Equal(0.1f, MyEnvironment.GetInstance().Sensitivity, 4);
        World.Run("drag sensitivity 400 0");
        Assert.Equal("3", PlayerPrefs.GetString("sensitivity"));
        World.Run("wait 1", "click settings_panel_back");
        gangkaichuan cc = World.Get<gangkaichuan>("orbit_camera");
        float was = cc.juli;
        World.Run("pinch 2");
        Assert.Equal(was - 2 * 3 * Time.deltaTime, cc.juli, 4);
    }

    // In a campaign battle the settings pause the game (with the ad), back resumes; help pauses until its back; quit leaves for the menu.
    [Fact]
    public void BattleSettingsPauseAndResume()
    {
        World.Start();
        SceneManager.GetInstance().SetSceneParams("Loading", new Hashtable { { "Scene", "cao" } });
        Application.LoadLevel("Loading");
        World.Run("wait 3", "click mission_back", "wait 1");
        StringWriter log = new StringWriter();
        TextWriter was = Console.Out;
        Console.SetOut(log);
        try { World.Run("click shoot_setting_icon"); }
        finally { Console.SetOut(was); }
        Assert.Contains("[ad] fullscreen 18", log.ToString());
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(World.Find("sound_on"));
        World.Run("wait 1", "click setting_back");
        Assert.Null(World.Find("setting_panel"));
        Assert.Equal(1f, Time.timeScale);

        World.Run("wait 1", "click shoot_setting_icon", "wait 1", "click help");
        Assert.NotNull(World.Find("help_panel"));
        Assert.Null(World.Find("setting_panel"));
        Assert.Equal(0f, Time.timeScale);
        World.Run("wait 1", "click help_back");
        Assert.Equal(1f, Time.timeScale);

        World.Run("wait 1", "click shoot_setting_icon", "wait 1", "click quit", "wait 2");
        Assert.Equal("test", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(SceneManager.GetInstance().GetSceneParams("test"));
    }
}
