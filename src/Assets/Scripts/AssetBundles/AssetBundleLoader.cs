/*
 * Keeps a registry of AssetBundleData entries and loads their bundles from local files on demand,
 * through a single persistent instance. Lookup methods scan the registry linearly and return the
 * first match by name, original path or bundle file name. Loading runs as a coroutine: it reuses
 * an in-flight WWW keyed by localUrl, stores the bundle on the entry and in assetBundleDict, then
 * reports Loaded or Error through the callback. The Instantiate helpers wrap that callback to
 * spawn the named asset, and Unload, Release and OnDestroy unload bundles together with their
 * loaded assets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using jalriNor.Devs;
using System.Collections;
using System.IO;
using jalriNor.Net;

/// <summary>
/// Bundle加载
/// </summary>
public class AssetBundleLoader : MonoBehaviour
{
    public const string sSuffix = "_asl";
    private static AssetBundleLoader sInstance;

    public List<AssetBundleData> assetBundleDatas;
    /// <summary>
    /// Requests keyed by localUrl. A second load of the same bundle that starts before the first
    /// finishes waits on the same request instead of opening the file again.
    /// </summary>
    protected Dictionary<string, WWW> wwwDict = new Dictionary<string, WWW>();
    /// <summary>
    /// Bundles that loaded successfully, keyed by localUrl; OnDestroy unloads everything left here.
    /// </summary>
    protected Dictionary<string, AssetBundle> assetBundleDict = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Returns the loader already on g, and adds one if there is none.
    /// </summary>
    public static AssetBundleLoader GetComponentOrNew(GameObject g)
    {
        var assetBundleLoader = g.GetComponent<AssetBundleLoader>();
        if (assetBundleLoader == null)
        {
            assetBundleLoader = g.AddComponent<AssetBundleLoader>();
        }
        return assetBundleLoader;
    }

    /// <summary>
    /// Resolves the loader lazily: a scene object named AssetBundleLoader is reused, otherwise the
    /// prefab of that name is loaded from Resources and instantiated. Renaming the clone keeps
    /// later GameObject.Find lookups by that name working, because Unity appends (Clone) to
    /// instantiated names.
    /// </summary>
    public static AssetBundleLoader Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject g = GameObject.Find("AssetBundleLoader");
                if (g == null)
                {
                    g = Instantiate(Resources.Load("AssetBundleLoader")) as GameObject;
                    g.name = "AssetBundleLoader";
                }
                AssetBundleLoader spt = GetComponentOrNew(g);
                sInstance = spt;
                return spt;
            }
            else
            {
                return sInstance;
            }
        }
    }

    /// <summary>
    /// The first loader to wake becomes the instance and survives scene loads, and any other copy
    /// destroys its GameObject, so only one registry and cache exist. The sInstance == this case
    /// covers the Instance getter having assigned this component before its Awake ran.
    /// </summary>
    public virtual void Awake()
    {
        if (sInstance == null || sInstance == this)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Unload(true) also destroys assets already loaded from each bundle, including ones still
    /// referenced by spawned objects.
    /// </summary>
    public virtual void OnDestroy()
    {
        List<AssetBundle> list = assetBundleDict.Values.ToList();
        for (int i = 0; i < list.Count; i++)
        {
            AssetBundle ab = list[i];
            ab.Unload(true);
        }
    }

    public delegate void AssetBundleCallback(AssetBundleEvent assetBundleEvent, AssetBundleData assetBundleData);

    /// <summary>
    /// True if the name or originalPath of any entry equals the argument.
    /// </summary>
    public bool Exists(string nameOrPath)
    {
        for (int i = 0; i < assetBundleDatas.Count; i++)
        {
            AssetBundleData a = assetBundleDatas[i];
            if (nameOrPath.Equals(a.name) || nameOrPath.Equals(a.originalPath))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 根据assetbundle的名称来判断是否已经下载
    /// </summary>
    /// <param name="name">Name.</param>
    public bool Downloaded(string name)
    {
        if (!name.Contains(".assetbundle"))
        {
            name += ".assetbundle";
        }
        string path = DownloadManager.DIR + name;
        var abd = GetAssetBundleDataByAssetBundleName(name);
        return (abd != null) && File.Exists(path) && (new FileInfo(path).Length == Int64.Parse(abd.size));
    }

    /// <summary>
    /// Because equality is by name, an entry with the same name is replaced by removing the old one
    /// and appending the new one, which moves it to the end of the list. Nothing happens while the
    /// list is null.
    /// </summary>
    public void AddOrUpdate(AssetBundleData assetBundleData)
    {
        if (assetBundleDatas != null)
        {
            if (assetBundleDatas.Contains(assetBundleData))
            {
                assetBundleDatas.Remove(assetBundleData);
                assetBundleDatas.Add(assetBundleData);
            }
            else
            {
                assetBundleDatas.Add(assetBundleData);
            }
        }
    }

    public void Remove(AssetBundleData assetBundleData)
    {
        if (assetBundleDatas != null)
        {
            assetBundleDatas.Remove(assetBundleData);
        }
    }

    /// <summary>
    /// 通过name获得bundle名称
    /// </summary>
    /// <param name="name">Name.</param>
    public string GetAssetBundleNameWithExt(string name)
    {
        if (!String.IsNullOrEmpty(name))
        {
            for (int i = 0; i < assetBundleDatas.Count; i++)
            {
                AssetBundleData a = assetBundleDatas[i];
                if (name.Equals(a.name))
                {
                    return a.assetBundleName;
                }
            }
        }
        return null;
    }

    public AssetBundleData GetAssetBundleData(string assetName)
    {
        if (!String.IsNullOrEmpty(assetName))
        {
            for (int i = 0; i < assetBundleDatas.Count; i++)
            {
                AssetBundleData a = assetBundleDatas[i];
                if (assetName.Equals(a.name))
                {
                    return a;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 通过bundle名称找到加载数据
    /// </summary>
    /// <returns>The asset bundle data by asset bundle name.</returns>
    /// <param name="assetBundleName">Asset bundle name.</param>
    public AssetBundleData GetAssetBundleDataByAssetBundleName(string assetBundleName)
    {
        if (!String.IsNullOrEmpty(assetBundleName))
        {
            for (int i = 0; i < assetBundleDatas.Count; i++)
            {
                AssetBundleData a = assetBundleDatas[i];
                if (assetBundleName.Equals(a.assetBundleName))
                {
                    return a;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same lookup as GetAssetBundleDataByAssetBundleName.
    /// </summary>
    public AssetBundleData GetAssetBundleDataWithBundleName(string assetBundleName)
    {
        if (!String.IsNullOrEmpty(assetBundleName))
        {
            for (int i = 0; i < assetBundleDatas.Count; i++)
            {
                AssetBundleData a = assetBundleDatas[i];
                if (assetBundleName.Equals(a.assetBundleName))
                {
                    return a;
                }
            }
        }
        return null;
    }

    //通过AssetData的name获得bundle名称
    public string GetAssetBundleName(string name)
    {
        if (!String.IsNullOrEmpty(name))
        {
            for (int i = 0; i < assetBundleDatas.Count; i++)
            {
                AssetBundleData a = assetBundleDatas[i];
                if (name.Equals(a.name))
                {
                    return a.assetBundleName.Split('.')[0];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Starts one load for every entry with this name. When nothing matches, no load starts and the
    /// callback is never called.
    /// </summary>
    public void LoadByName<T>(string name, AssetBundleCallback asetBundleCallback)
    {
        if (!String.IsNullOrEmpty(name))
        {
            for (int i = 0; i < assetBundleDatas.Count; i++)
            {
                AssetBundleData a = assetBundleDatas[i];
                if (name.Equals(a.name))
                {
                    Load<T>(a, asetBundleCallback);
                }
            }
        }
    }

    /// <summary>
    /// Same as LoadByName, but matches originalPath instead.
    /// </summary>
    public void LoadByPath<T>(string originalPath, AssetBundleCallback asetBundleCallback)
    {
        if (!String.IsNullOrEmpty(originalPath))
        {
            for (int i = 0; i < assetBundleDatas.Count; i++)
            {
                AssetBundleData a = assetBundleDatas[i];
                if (originalPath.Equals(a.originalPath))
                {
                    Load<T>(a, asetBundleCallback);
                }
            }
        }
    }

    /// <summary>
    /// StartCoroutine runs LoadC up to its first yield immediately. For an entry whose bundle is
    /// already loaded, the callback therefore fires before this method returns.
    /// </summary>
    public void Load<T>(AssetBundleData assetBundleData, AssetBundleCallback asetBundleCallback)
    {
        StartCoroutine(LoadC<T>(assetBundleData, asetBundleCallback));
    }

    /// <summary>
    /// Loads the entry's bundle if it has none yet, then reports the result. A null entry yields
    /// once and invokes no callback.
    /// </summary>
    public IEnumerator LoadC<T>(AssetBundleData assetBundleData, AssetBundleCallback asetBundleCallback)
    {
        if (assetBundleData != null)
        {
            if (assetBundleData.assetBundle == null)
            {
                WWW www = null;
                // Reuses a request already made for this file, so loads that run at the same time
                // share it.
                if (!wwwDict.TryGetValue(assetBundleData.localUrl, out www))
                {
                    www = new WWW(assetBundleData.localUrl);
                    wwwDict[assetBundleData.localUrl] = www;
                }
                yield return www;
                // The entry receives the result even when it is null; only non-null bundles are
                // recorded for later unloading.
                assetBundleData.assetBundle = www.assetBundle;
                if (www.assetBundle != null)
                    assetBundleDict[assetBundleData.localUrl] = www.assetBundle;
            }
            // Reports Error when the bundle could not be read, and Loaded otherwise.
            if (asetBundleCallback != null)
            {
                if (assetBundleData.assetBundle == null)
                {
                    asetBundleCallback(AssetBundleEvent.Error, assetBundleData);
                }
                else
                {
                    asetBundleCallback(AssetBundleEvent.Loaded, assetBundleData);
                }
            }
        }
        else
        {
            yield return null;
        }
    }
    
    /// <summary>
    /// Loads by name. When the entry is of Asset type and loading succeeded, it instantiates the
    /// bundle object named after the entry; Scene entries are left as they are. The caller's
    /// callback then receives the same event, errors included.
    /// </summary>
    public void InstantiateByName<T>(string name, AssetBundleCallback assetBundleCallback)
    {
        LoadByName<T>(name, delegate (AssetBundleEvent assetBundleEvent, AssetBundleData assetBundleData)
        {
            switch (assetBundleData.assetBundleType)
            {
                case AssetBundleType.Asset:
                    if (assetBundleEvent == AssetBundleEvent.Loaded)
                        Instantiate(assetBundleData.assetBundle.Load(assetBundleData.name));
                    break;
                case AssetBundleType.Scene:
                    break;
            }
            if (assetBundleCallback != null)
            {
                assetBundleCallback(assetBundleEvent, assetBundleData);
            }
        });
    }

    /// <summary>
    /// Path-matching counterpart of InstantiateByName.
    /// </summary>
    public void InstantiateByPath<T>(string originalPath, AssetBundleCallback assetBundleCallback)
    {
        LoadByPath<T>(originalPath, delegate (AssetBundleEvent assetBundleEvent, AssetBundleData assetBundleData)
        {
            switch (assetBundleData.assetBundleType)
            {
                case AssetBundleType.Asset:
                    if (assetBundleEvent == AssetBundleEvent.Loaded)
                        Instantiate(assetBundleData.assetBundle.Load(assetBundleData.name));
                    break;
                case AssetBundleType.Scene:
                    break;
            }
            if (assetBundleCallback != null)
            {
                assetBundleCallback(assetBundleEvent, assetBundleData);
            }
        });
    }

    /// <summary>
    /// Unloads every loaded bundle along with its loaded assets, and drops its cached request and
    /// bundle entries.
    /// </summary>
    public void Unload()
    {
        for (int i = 0; i < assetBundleDatas.Count; i++)
        {
            AssetBundleData abd = assetBundleDatas[i];
            if (abd.assetBundle != null)
            {
                abd.assetBundle.Unload(true);
                wwwDict.Remove(abd.localUrl);
                assetBundleDict.Remove(abd.localUrl);
            }
        }
    }

    /// <summary>
    /// Like Unload, but only for entries whose name equals the argument.
    /// </summary>
    public void Release(string name)
    {
        for (int i = 0; i < assetBundleDatas.Count; i++)
        {
            AssetBundleData abd = assetBundleDatas[i];
            if (abd.assetBundle != null && abd.name.Equals(name))
            {
                abd.assetBundle.Unload(true);
                wwwDict.Remove(abd.localUrl);
                assetBundleDict.Remove(abd.localUrl);
            }
        }
    }
}
