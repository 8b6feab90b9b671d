/*
 * Greys out the left button at scene 0 and the right button at scene 9. Start subscribes to
 * MyEnvironment.onLevelChange to keep the buttons in step, and OnDestroy removes that handler.
 */
using UnityEngine;
using Saber.Constant;

public class NGUILevelPanel : MonoBehaviour {
	public UIButton left;
	public UIButton right;

	private MyEnvironment en;
	private int scene;

	void Start () {
		en = Saber.Constant.MyEnvironment.GetInstance ();
		left.disabledColor=Color.black;
		right.disabledColor=Color.black;
		scene=en.scene;
		if (scene==0) {
			left.isEnabled=false;
		}
		if (scene==9) {
			right.isEnabled=false;
		}
		en.onLevelChange+=onLevelChange;
	}

	void OnDestroy () {
		en.onLevelChange-=onLevelChange;
	}

	public void onLevelChange (int ll) {
		// The button disabled for the old scene is re-enabled first, and then the button for the
		// new scene is disabled. This way, a jump straight from 0 to 9 ends with only the right
		// button off.
		if (en.scene!=scene) {
			if (scene==0) {
				left.isEnabled=true;
			}
			if (scene==9) {
				right.isEnabled=true;
			}
			if (en.scene==0) {
				left.isEnabled=false;
			}
			if (en.scene==9) {
				right.isEnabled=false;
			}
			scene=en.scene;
		}
	}
}
