using System;
using UnityEngine;

public class NGUIRes
{
	public static string GetSpriteName(string path)
	{
		if (!string.IsNullOrEmpty(path))
		{
			string[] array = path.Split(new char[]
			{
				'.'
			});
			return array[1];
		}
		return null;
	}

	public static UIAtlas GetAtlas(string path)
	{
		if (!string.IsNullOrEmpty(path))
		{
			string[] array = path.Split(new char[]
			{
				'.'
			});
			string path2 = array[0];
			return ((GameObject)Resources.Load(path2)).GetComponent<UIAtlas>();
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
		UISprite component = GameObject.Find(goName).GetComponent<UISprite>();
		if (component != null)
		{
			component.atlas = NGUIRes.GetAtlas(path);
			component.spriteName = NGUIRes.GetSpriteName(path);
		}
	}
}
