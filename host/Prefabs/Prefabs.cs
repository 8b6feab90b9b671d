// The game's Resources prefabs, built as the prefab files would hold them (the assets themselves are absent).
using UnityEngine;

public static partial class Prefabs
{
    public static void RegisterAll()
    {
        RegisterAudio();
        RegisterAssetBundles();
        RegisterBattle();
        RegisterMenu();
    }

    // A child placed at a local position.
    static GameObject At(string name, GameObject parent, Vector3 local)
    {
        GameObject g = Kit.Obj(name, parent);
        g.transform.localPosition = local;
        return g;
    }
}
