/*
 * Keeps this widget only when the player is not a freshman and upgrade is set. OnEnable destroys
 * the object in every other case. Update shows it only while MainButton is on the main page.
 */
using UnityEngine;
using Saber.Constant;

public class NGUIFreshmanUpgrade : MonoBehaviour {

	MyEnvironment en;
	UIWidget sp;
	// Use this for initialization
	void Start () {
		ui=MainButton.instance;
		sp=GetComponent<UIWidget>();
	}
	MainButton ui;
	void OnEnable () {
		en = MyEnvironment.GetInstance ();
		if (en.Freshman)
		{
			Destroy (gameObject);
		}
		if (!en.upgrade)
		{
			Destroy (gameObject);
		}
	}
	// Update is called once per frame
	void Update () {
		if (ui.now!=MainUIStatus.MainPage&&sp.alpha!=0) {
			sp.alpha=0;
		}
		if (ui.now==MainUIStatus.MainPage&&sp.alpha!=1) {
			sp.alpha=1;
		}
	}
}
