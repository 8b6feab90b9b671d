/*
 * Plays the game's music and sound effects by name on top of the generic sound manager, loading
 * each audio prefab from Resources and registering its source in the shared audioSources list.
 * Awake registers the music tracks and subscribes to voice changes. One second later it registers
 * the effects, including ten renamed copies each of fire, water and explosion sounds, so that
 * repeats can overlap. Begin chooses the background track from the scene name, and Win and Fail
 * lower that track while a jingle plays. All of this registration depends on environment.getHigh()
 * returning true.
 */
using UnityEngine;
using System.Collections;
using Saber.Constant;

public class AudioManager : Jalrinor.Sounds.AbsSoundManager<AudioManager> {

    private int w=0;
    private int m = 0;
    private MyEnvironment environment;
    private int f_n = 0;
    private int b_n = 0;
    private int w_n = 0;
    private string win = "Music_Win";
    private string fail = "Music_Fail";
    private string game = "Music_Game";
    private string match = "Music_matching";
    private string button = "Effect_button";
    private string upgrade = "Effect_upgrade";
    private string die = "Effect_die";
    private string mission_complete = "Effect_mission_complete";
    private string bgm = string.Empty;
    private string fire = "Effect_fire";
    private string yulei = "Effect_yulei";
    private string start_0="Effect_begin_0";
    private string start_1 = "Effect_begin_1";
    private string water = "Effect_water";
    private string baozha = "Effect_baozha";

    /// <summary>
    /// After the first pass, getAudio(fire) finds no object still named Effect_fire, because the
    /// previous copy was renamed, so it creates a fresh prefab. The loop therefore yields
    /// Effect_fire0 to Effect_fire9, and the same for water and baozha.
    /// </summary>
    private IEnumerator DelayGoto(int a) {
        yield return new WaitForSeconds(1);
        if (environment.getHigh()) {
            Instance.audioSources.Add(getAudio(button));
            for (int i = 0; i < 10; i++)
            {
                AudioSource tp = getAudio(fire);
                tp.name = fire + i;
                Instance.audioSources.Add(tp);
                tp = getAudio(water);
                tp.name = water + i;
                Instance.audioSources.Add(tp);
                tp = getAudio(baozha);
                tp.name = baozha + i;
                Instance.audioSources.Add(tp);
            }

            Instance.audioSources.Add(getAudio(die));
            Instance.audioSources.Add(getAudio(yulei));
            Instance.audioSources.Add(getAudio(start_0));
            Instance.audioSources.Add(getAudio(start_1));
            Instance.audioSources.Add(getAudio(upgrade));
            Instance.audioSources.Add(getAudio(mission_complete));
        }
    }

    public void Upgrade() {
        PlayEffect(upgrade);
    }

    public void Fire()
    {
        // The counter advances before playing, so the first call uses copy 1 and the tenth call
        // wraps to copy 0. Cycling copies matters because PlayEffect skips a source that is
        // already playing.
        f_n++;
        f_n %= 10;
        PlayEffect(fire + f_n);
    }

    public void Water(float dis)
    {
        // Sounds beyond 30 units are dropped. Volume falls from 0.9 at distance 0 to 0.3 at
        // distance 30; at 15, Lerp gives 0.3, so the volume is 0.6.
        if (dis > 30) return;
        w_n++;
        w_n %= 10;
        AudioSource tp = getAudio(water + w_n);
        tp.volume = 0.3f + Mathf.Lerp(0.6f, 0, dis / 30f);
        PlayEffect(water + w_n);
    }

    public void Die(float dis)
    {
        // The same falloff over 60 units: volume is 1.0 at distance 0, 0.7 at 30 and 0.4 at 60.
        if (dis > 60f) return;
        AudioSource tp = getAudio(die);
        tp.volume = 0.4f + Mathf.Lerp(0.6f, 0, dis / 60f);
        PlayEffect(die);
    }

    public void MissionComplete()
    {
        PlayEffect(mission_complete);
    }

    public void Baozha(float dis)
    {
        if (dis > 30) return;
        b_n++;
        b_n %= 10;
        AudioSource tp = getAudio(baozha + b_n);
        tp.volume = 0.3f + Mathf.Lerp(0.6f, 0, dis / 30f);
        PlayEffect(baozha + b_n);
    }

    public override void Awake() {
        base.Awake();  
        if (Instance.audioSources.Count == 0) {
            environment = MyEnvironment.GetInstance();
            if (!environment.getHigh()) return;
            if (!environment.Voice) {
                Toggle();
            }
            Instance.audioSources.Add(getAudio(win));
            Instance.audioSources.Add(getAudio(fail));
            Instance.audioSources.Add(getAudio("Music_Menu"));
            Instance.audioSources.Add(getAudio(match));
            Instance.audioSources.Add(getAudio(game));
            environment.onVoiceChange += new MyEnvironment.OnVoiceChange(voice);
            StartCoroutine(DelayGoto(1));
        }
        Instance.Begin();
    }

    /// <summary>
    /// The flag is ignored; Toggle reads the current setting from environment.
    /// </summary>
    void voice(bool voice) {
        Toggle();
    }
    

    public void Yulei() {
        PlayEffect(yulei);
    }

    public void Toggle() {
        toggle = environment.Voice;
        AudioListener.pause = !toggle;
        StopAllMusic();
        StopAllEffect();
        if (toggle && !IsPlaying(bgm))
        {
           BGM();
        }
    }

    public void click() {
        // Stopping first lets a quick second click restart the sound, since PlayEffect skips a
        // playing source.
        StopEffect(button);
        PlayEffect(button);
    }

    public void MathingOver() {
        bgm = game;
        if (!IsPlaying(bgm))
        {
            StopAllMusic();
            BGM();
        }
    }

    public void GameStart() {
        if(Random.value<0.5)
            PlayEffect(start_0);
        else PlayEffect(start_1);
    }

    public void Begin()
    {//游记新手关卡，打草打树，主线所有关卡
        m = 0;
        w = 0;
        // Branches are tested in order, so a scene name containing several of these substrings
        // takes the first match. Loading scenes leave the music alone. The other branches switch
        // tracks only when the chosen track is not already playing, so scenes that share a track
        // keep it running.
        if (Application.loadedLevelName.Contains("Loading")) { }//加载界面
        else if (Application.loadedLevelName.Contains("cao")  ||
            Application.loadedLevelName.Contains("freshman"))
        {
            bgm = game;  
            if (!IsPlaying(bgm))
            {
                StopAllMusic();
                BGM();
            }
        }//游戏界面
        else if (Application.loadedLevelName.Contains("ri"))
        {//wash界面
            StopAllMusic();
            bgm = match;
            if (!IsPlaying(bgm))
            {
                StopAllMusic();
                BGM();
            }
        }
        else
        {//菜单界面
            bgm = "Music_Menu";
            if (!IsPlaying(bgm))
            {
                StopAllMusic();
                BGM();
            }
        }
    }

    public void BGM()
    {
        PlayMusic(bgm);
    }

    /// <summary>
    /// 成功后播放胜利音乐，背景音乐调低
    /// </summary>
    public void Win()
    {
        StopAllEffect();
        // The background track drops to 0.3 during the jingle, and GameOver sets it to 0.5 after
        // five seconds, not back to its earlier volume.
        AudioSource ass = getAudio(bgm);
        ass.volume = 0.3f;
        PlayMusic(win);
        StartCoroutine(GameOver(ass));
    }

    private IEnumerator GameOver(AudioSource ass)
    {
        yield return new WaitForSeconds(5f);
        ass.volume = 0.5f;
    }

    /// <summary>
    /// 失败后播放失败音乐
    /// </summary>
    public void Fail()
    {
        StopAllEffect();
        AudioSource ass=getAudio(bgm);
        ass.volume = 0.3f;
        PlayMusic(fail);
        StartCoroutine(GameOver(ass));
    }

    public AudioSource getAudio(string fileName)
    {
        // An existing object with this name is reused. Otherwise the Resources/Audio prefab is
        // instantiated and renamed, because Instantiate appends a clone suffix that later name
        // lookups would miss.
        GameObject tp = GameObject.Find(fileName);
         if (tp == null)
        {
            tp = Instantiate(Resources.Load("Audio/" + fileName)) as GameObject;
            tp.name = fileName;
            DontDestroyOnLoad(tp);
            tp.transform.parent = transform;
        }
        return tp.GetComponent<AudioSource>();
    }
}
