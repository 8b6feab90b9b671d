/*
 * Shows a busy indicator when the "juhua" event fires. The indicator hides itself once 2 seconds
 * pass with no new event, because each call resets the timer.
 */
using UnityEngine;
using KBEngine;

public class NGUIJuhua : MonoBehaviour {

	// Use this for initialization
	void Start () {
		KBEngine.Event.registerOut ("juhua",this,"juhua");
		gameObject.active=false;
	}
	
	void OnDestroy () {
		KBEngine.Event.deregisterOut (this);
	}


	float time;

	public void juhua (bool t) {
		time=0;
		if (gameObject.active!=t) {
			gameObject.active=t;
		}
	}

	void Update () {
		time+=Time.deltaTime;
		// Update runs only while the object is active, so the timer counts only while the
		// indicator is shown.
		if (time>2f) {
			gameObject.active=false;
		}
	}
}
