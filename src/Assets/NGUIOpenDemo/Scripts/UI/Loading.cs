/*
 * Loading screen that shows one random tip and then loads a scene asynchronously. With no
 * "Loading" parameters it loads a default scene chosen by the device quality check after three
 * seconds. Otherwise it loads their "Scene" after one second and passes any "Data" on as that
 * scene's parameters.
 */
using UnityEngine;
using System.Collections;
using Saber.Scenes;
using Saber.Constant;

public class Loading : MonoBehaviour
{
	private SceneManager sceneManager;
	private AsyncOperation async;
	
	private float t = 0;
	
	private float time;
	private void Start ()
	{
		sceneManager = SceneManager.GetInstance();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		int tip = Random.Range(0,tips.GetChildCount());
		for (int i = 0; i < tips.GetChildCount(); i++) tips.GetChild(i).gameObject.SetActiveRecursively(false);
		tips.GetChild(tip).gameObject.SetActiveRecursively(true);
		if(sceneManager.GetSceneParams("Loading") == null)
		{
			if(MyEnvironment.GetInstance().getHigh())
			{
				str = "test";
			}
			else
			{
				str = "low_main";
			}
			time = 3;
			StartCoroutine(WaitAndLoad(3, str));
		}
		else
		{
			Hashtable parmas = (Hashtable)sceneManager.GetSceneParams("Loading");
			str = (string)parmas["Scene"];
			if(parmas.ContainsKey("Data"))
			{
				sceneManager.SetSceneParams(str, parmas["Data"]);
			}
			
			time = 1;
			StartCoroutine(WaitAndLoad(1, str));
		}
	}
	
	private void Update ()
	{
		t += Time.deltaTime;
		float p ;
		if(async == null)
		{
			// Before loading starts the bar fills by time up to half: with time 3, t = 1.5 gives
			// 0.25. Once loading runs it jumps to 0.6 plus half the progress, capped at 1.
			p = t/time/2;
		}
		else
		{
			p = async.progress/2 + 0.6f;
		}
		if(p > 1f)
			p = 1f;
		s.value =  p;
	}
	
	IEnumerator WaitAndLoad(float waitTime, string s)
	{
		yield return new WaitForSeconds(waitTime);
		async = Application.LoadLevelAsync(s);
		yield return async;
	}
	
	IEnumerator loadScene(string s)
	{
		async = Application.LoadLevelAsync(s);
		yield return async;
	}
	
	//进度条
	public UISlider s;
	public string str;
	
	public Transform tips;
}
