// The game's Resources prefabs, built as the prefab files would hold them (the assets themselves are absent).
public static partial class Prefabs
{
    public static void RegisterAll()
    {
        RegisterAudio();
        RegisterAssetBundles();
        RegisterBattle();
        RegisterMenu();
    }
}
