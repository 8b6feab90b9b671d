/*
 * Shows a fading message when a box is eaten. Start registers onBoxEat as a KBEngine out event.
 * onBoxEat sets the label to the item's item_info and replays its TweenAlpha, which runs for 0.7 s
 * after a 2 s delay.
 */
using UnityEngine;
using KBEngine;

public class NGUIDaoju : MonoBehaviour {

	TweenAlpha ta;
	UILabel ul;
	UISprite icon;
	Saber.Constant.MyEnvironment en;
	void Start () {
		KBEngine.Event.registerOut ("onBoxEat",this,"onBoxEat");
		ta = GetComponent<TweenAlpha>();
		ul = GetComponent<UILabel>();
		icon=transform.GetChild(0).GetComponent<UISprite>();
		ul.alpha=0;
		ta.duration=0.7f;
		ta.delay=2f;
		en = Saber.Constant.MyEnvironment.GetInstance ();
	}
	public void onBoxEat (int type,int tar_id) {
		// Eats by other entities are ignored, unless GameController.instance.ai is set.
		if (!GameController.instance.ai&&tar_id!=KBEngine.KBEngineApp.app.entity_id) {
			return;
		}
		ta.ResetToBeginning();
		ta.enabled=true;
		ul.text=en.getItem (type).item_info;
		// The child icon is shown only for item type 4 and hidden for every other type.
		if (type==4) {
			icon.gameObject.active=true;
		}
		else {
			icon.gameObject.active=false;
		}
	}
	
	void OnDestroy () {
        	KBEngine.Event.deregisterOut (this);
	}
}
