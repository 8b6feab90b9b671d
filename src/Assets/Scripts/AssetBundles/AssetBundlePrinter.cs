/*
 * On start, reads the bundle at path relative to the project data folder and logs the name and
 * type of every object in it.
 */
using UnityEngine;
using System.Collections;

public class AssetBundlePrinter : MonoBehaviour
{
	public string path;

	IEnumerator Start()
	{
		string p = "file:///" + Application.dataPath + "/" + path;
		Debug.Log(p);
		WWW w = new WWW(p);
		yield return w;
		AssetBundle ab = w.assetBundle;
		Object[] objects = ab.LoadAll();
		for (int i = 0; i < objects.Length; i++)
		{
			Debug.Log(objects[i].name + ":" + objects[i].GetType());
		}
	}
}
