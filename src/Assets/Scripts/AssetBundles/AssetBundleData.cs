/*
 * Serializable record that describes one downloadable asset bundle, with localUrl built as a file
 * URL under DownloadManager.DIR. Equality and hash code use only name, so list operations such as
 * Contains and Remove treat entries with the same name as the same bundle.
 */
using UnityEngine;
using System;

[Serializable()]
public class AssetBundleData : System.Object
{
    public string name;
    public string originalPath;
    public AssetBundleType assetBundleType;
    public string assetBundleName;
    public string remoteUrl;
    public string size;
    public string md5;
    public int version = 1;

    /// <summary>
    /// 资源的磁盘路径
    /// </summary>
    /// <value>The local URL.</value>
    public string localUrl
    {
        get
        {
            return "file://" + jalriNor.Net.DownloadManager.DIR + this.assetBundleName;
        }
    }
    //每个资源AssetData
    public UnityEngine.AssetBundle assetBundle;
    public override bool Equals(object obj)
    {
        if (!(obj is AssetBundleData)) return false;
        return this.name.Equals((obj as AssetBundleData).name);
    }
    public override int GetHashCode()
    {
        return this.name.GetHashCode();
    }
}
