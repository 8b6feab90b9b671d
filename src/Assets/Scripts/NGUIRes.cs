/*
 * Resolves icon paths written as "atlasResource.spriteName": the first dot-separated part names a
 * Resources prefab that holds a UIAtlas, and the second part names the sprite. For example,
 * "UI/Main.coin" gives atlas UI/Main and sprite coin. A path without a dot throws on parts[1], and
 * a null or empty path gives null.
 */
using System;
using UnityEngine;

public class NGUIRes
{
	public static string GetSpriteName(string path)
	{
		if (!string.IsNullOrEmpty(path))
		{
			string[] parts = path.Split(new char[]
			{
				'.'
			});
			return parts[1];
		}
		return null;
	}

	public static UIAtlas GetAtlas(string path)
	{
		if (!string.IsNullOrEmpty(path))
		{
			string[] parts = path.Split(new char[]
			{
				'.'
			});
			return ((GameObject)Resources.Load(parts[0])).GetComponent<UIAtlas>();
		}
		return null;
	}

	public static void SetIcon(UISprite us, string path)
	{
		if (us != null)
		{
			us.atlas = NGUIRes.GetAtlas(path);
			us.spriteName = NGUIRes.GetSpriteName(path);
		}
	}

	public static void SetIcon(string goName, string path)
	{
		UISprite sprite = GameObject.Find(goName).GetComponent<UISprite>();
		if (sprite != null)
		{
			sprite.atlas = NGUIRes.GetAtlas(path);
			sprite.spriteName = NGUIRes.GetSpriteName(path);
		}
	}
}
