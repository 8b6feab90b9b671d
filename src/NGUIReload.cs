/*
 * Shows a fading status label for the "Reload" and "Steering" events: each handler restarts the
 * TweenAlpha from its start, enables it and sets the text, and the label starts fully transparent.
 */
using UnityEngine;
using Saber.Constant;

public class NGUIReload : MonoBehaviour {

	private TweenAlpha ta;
	private UILabel ul;
	// Use this for initialization
	void Start () {
		KBEngine.Event.registerOut("Reload", this, "Reload");
		KBEngine.Event.registerOut("Steering", this, "Steering");
		ta = GetComponent<TweenAlpha>();
		ul = GetComponent<UILabel>();
		ul.alpha = 0;
		ta.duration = 0.7f;
	}
	
	public void Reload()
	{
		ta.ResetToBeginning();
		ta.enabled = true;
		ul.text = "Reloading...";

	}
	public void Steering()
	{
		ta.ResetToBeginning();
		ta.enabled = true;
		ul.text = "Turret steering";
	}
	void OnDestroy ()
	{
		KBEngine.Event.deregisterOut(this);
	}
}
