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
        for (int i = 1; i <= 9; i++)
            Kit.Add<UILabel>(Kit.Obj("tip_" + i, loading.tips.gameObject)).text = MyEnvironment.GetInstance().getTips(i).text;
        Kit.Add<ClientApp>(Kit.Root("ClientApp"));
        Kit.Add<AndroidReceiver>(Kit.Root("AndroidReceiver"));
        Kit.Done();
    }
}
