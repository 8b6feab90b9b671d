using UnityEngine;
using Saber.Constant;
public class NGUISensitive : MonoBehaviour {

	// Use this for initialization
	private UISlider s;
	private float t;
	private MyEnvironment en;
	void Start () {
		s = this.GetComponent<UISlider>();
		en = MyEnvironment.GetInstance();
		// Maps sensitivity 0.1–3 onto the slider's 0–1, e.g. 1.55 gives 0.5. Update maps it back
		// with Lerp.
		s.value =t = (en.Sensitivity-0.1f)/(3f-0.1f);
	}
	
	// Update is called once per frame
	void Update () {
		if(s.value!=t)
		{
			t = s.value;
			en.Sensitivity = Mathf.Lerp(0.1f, 3, t);
		}
	}
}
