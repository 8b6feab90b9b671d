// The game's scenes, built as the scene files would hold them (the scenes themselves are absent).
using Saber.Constant;
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        Player.RegisterScene("Loading", Loading);
        Player.RegisterScene("cao", Cao);
        RegisterMenu();
        Player.RegisterScene("ri", Ri);
        Player.RegisterScene("freshman", Freshman);
        Player.RegisterScene("Playing_Low", PlayingLow);
    }

    // The first scene: the loading bar with its tips, and the boot objects.
    static void Loading()
    {
        GameObject root = Kit.Root("Loading");
        Loading loading = Kit.Add<Loading>(root);
        Tips(loading.tips.gameObject);
        Kit.Add<ClientApp>(Kit.Root("ClientApp"));
        Kit.Add<AndroidReceiver>(Kit.Root("AndroidReceiver"));
        Kit.Done();
    }

    // The scenes' sound object: `_AudioManager`, found by AudioManager.Instance; its Awake picks the scene's music.
    static void SoundManager()
    {
        Kit.Add<AudioManager>(Kit.Root("_AudioManager"));
    }

    // The nine loading tips (Loading and the PVP matching panel).
    static void Tips(GameObject parent)
    {
        for (int i = 1; i <= 9; i++) Label("tip_" + i, parent, MyEnvironment.GetInstance().getTips(i).text);
    }

    // A button: NGUIClick hands its taps to the scene's listener, which tells buttons apart by name.
    static GameObject Button(string name, GameObject parent)
    {
        GameObject go = Kit.Obj(name, parent);
        Kit.Add<NGUIClick>(go);
        return go;
    }

    static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel l = Kit.Obj(name, parent).AddComponent<UILabel>();
        l.text = text;
        return l;
    }

    static UISprite Sprite(string name, GameObject parent)
    {
        return Kit.Obj(name, parent).AddComponent<UISprite>();
    }

    static void Labels(GameObject parent, params string[] names)
    {
        foreach (string n in names) Label(n, parent);
    }

    static void Sprites(GameObject parent, params string[] names)
    {
        foreach (string n in names) Sprite(n, parent);
    }
}
