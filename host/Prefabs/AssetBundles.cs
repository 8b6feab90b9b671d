// Resources/AssetBundleLoader: the loader prefab, its bundle list empty (the `bundle` command fills it from the download folder).
using UnityEngine;

public static partial class Prefabs
{
    static void RegisterAssetBundles()
    {
        Player.RegisterPrefab("AssetBundleLoader", () => Kit.Add<AssetBundleLoader>(new GameObject("AssetBundleLoader")).gameObject);
    }
}
