/*
 * Keeps this widget only for freshman players. OnEnable destroys the object unless
 * MyEnvironment.Freshman is set. Update makes it visible (alpha 1) only while MainButton is on the
 * main page.
 */
using UnityEngine;
using Saber.Constant;

public class NGUIFreshmanBattle : MonoBehaviour {

	MyEnvironment en;
	UIWidget sp;
	void Awake () {
		
	}
	
	MainButton ui;
	// Use this for initialization
	void Start () {
		ui=MainButton.instance;
		sp=GetComponent<UIWidget>();
	}
	
	void OnEnable () {
		en = MyEnvironment.GetInstance ();
		if (en.Freshman)
		{
			return;
		}
		Destroy (gameObject);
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
