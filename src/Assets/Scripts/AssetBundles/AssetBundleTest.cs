/*
 * On start, asks the shared loader to load and instantiate the registry entry named
 * Terrain_Cargo_2-Cargo_1, with a callback that does nothing. The Load coroutine instead reads a
 * bundle from a fixed local file and instantiates its WP_sniper_01 object; BundleURL is only
 * logged.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Devs;

public class AssetBundleTest : MonoBehaviour 
{
	string BundleURL = "file:///D:/Dev/unity_projects/shooter/ShooterUnity/all_weapons.assetbundle";
	string SceneURL = "file:///D:/Dev/unity_projects/shooter/ShooterUnity/Assets/ScenesBundles/Terrain_Cargo_2-Cargo_1.unity3d";

	void Start()
	{
		AssetBundleLoader.Instance.InstantiateByName<GameObject>("Terrain_Cargo_2-Cargo_1", AssetBundleCallback);
	}

	private void AssetBundleCallback(AssetBundleEvent assetBundleEvent, AssetBundleData assetBundleData)
	{

	}

	IEnumerator Load()
	{
		Logger.D(BundleURL);
		WWW w = new WWW("file:///D:/Dev/unity_projects/shooter/ShooterUnity/Assets/ResourcesBundles/WP_machinegun_01.assetbundle");
		yield return w;
		AssetBundle ab = w.assetBundle;
		//武器库
		Instantiate(ab.Load("WP_sniper_01", typeof(GameObject)));
	}
}
