/*
 * Flips this object between active and inactive each time a "move" event is fired out.
 */
using UnityEngine;

public class MoveShow : MonoBehaviour {

	void OnDestroy () {
        KBEngine.Event.deregisterOut(this);
	}
	
    void Awake() {
        KBEngine.Event.registerOut("move", this, "move");
    }
	public void move () {
		gameObject.active = !gameObject.active;
	}
}
