/*
 * Base class for UI button handlers. Awake frees unused assets, forces a garbage collection,
 * caches the SceneManager and subscribes to UIActionHandler, so each UI action's UIEvent reaches
 * the subclass's ButtonClick. Whatever ButtonClick returns is handed back to the handler.
 */
using jalriNor.Unity;
using jalriNor.UI;
using UnityEngine;
using Saber.Scenes;

public abstract class UIButtonListenner : MonoBehaviour 
{
	public SceneManager sceneManager;

	public static void show(Transform t){
		t.gameObject.active = true;
		// Activation is recursive, but the walk stops at an object carrying NotShow, so that
		// object is shown and its children are left as they are.
		if (t.GetComponent<NotShow>() != null) {
			return;
		}
		for (int i = 0; i < t.GetChildCount (); i++) {
			show (t.GetChild (i));
		}
	}

	public void on(GameObject g){
		if (g != null) {
			show(g.transform);
		}
	}
	
	public void off(GameObject g){
		if (g != null) {
			g.SetActiveRecursively(false);
		}
	}
    public virtual void Awake()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
		sceneManager = SceneManager.GetInstance ();
        SingletonScript<UIActionHandler>.Instance.onHandleAction += delegate(UIAction uiAction, string actionValue, UIEvent uiEvent)
        {
            return ButtonClick(uiEvent);
        };
    }
	
	public abstract bool ButtonClick(jalriNor.UI.UIEvent button);

    public virtual void OnDestroy()
    {
    }

}
