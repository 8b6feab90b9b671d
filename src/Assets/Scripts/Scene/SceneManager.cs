/*
 * Lazily created single instance that stores one parameter object per scene name in a Hashtable,
 * so data can be handed to a scene by name. It also reports the loaded level's index and name.
 */
using UnityEngine;
using System.Collections;
namespace Saber.Scenes
{
public class SceneManager {
//单件	
	public string  targetLevelName;
	protected AsyncOperation asyncOperation;
	static SceneManager sSceneManager;

	protected Hashtable sceneParams=new Hashtable();
	

	
	private SceneManager (){
		
	}
	
	public static SceneManager GetInstance(){
		if(sSceneManager == null){
			sSceneManager = new SceneManager ();
		}
		return sSceneManager;
	}
	
	public void SetSceneParams(string sceneName,object sceneParam){
		// Removing first lets a repeat call replace the old value, since Hashtable.Add throws on
		// an existing key.
		if(sceneParams.ContainsKey(sceneName)){
			sceneParams.Remove(sceneName);
		}
		sceneParams.Add(sceneName,sceneParam);
		
		if(sceneParam == null)
			Debug.Log(sceneName);
		Debug.Log(sceneParams.Count);
	}
	
	public object GetSceneParams(string sceneName){
		if(sceneParams.ContainsKey(sceneName)){
			return sceneParams[sceneName];
		}else{
			// A missing entry and a stored null both return null.
			return null;
		}
	}
	
	public void RemoveSceneParams(string sceneName){
		if(sceneParams.ContainsKey(sceneName)){
			sceneParams.Remove(sceneName);
		}
	}
	
	public int CurrentScene(){
		return Application.loadedLevel;
	}

	public string CurrentSceneName(){
		return Application.loadedLevelName;
	}
}
}
