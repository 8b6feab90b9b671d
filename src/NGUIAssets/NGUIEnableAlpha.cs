using UnityEngine;

public class NGUIEnableAlpha : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		// Restores the parent panel to full opacity on every enable. The direct parent needs a
		// UIPanel.
		transform.parent.GetComponent<UIPanel>().alpha=1;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
