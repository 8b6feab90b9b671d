using UnityEngine;
using jalriNor.Cs;
using jalriNor.Devs;
using jalriNor.Net;

public enum AssetBundleType
{
	Asset, Scene
}

/// <summary>
/// Assetbundle事件,只截取加载成功和失败.
/// </summary>
public enum AssetBundleEvent
{
	/// <summary>
	/// The AssetBundle事件
	/// </summary>
	Loaded,
	Error
}
