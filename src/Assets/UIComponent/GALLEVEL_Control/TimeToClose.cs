/*
 * Shows a sprite with a message for `time` seconds. On sets the text, full alpha and enables the
 * component; Update counts down, then drops alpha to 0.01 and disables itself until the next On.
 */
using UnityEngine;

public class TimeToClose : MonoBehaviour {
    public float time = 1;
    private float t;
    private UILabel txt;
    private UISprite ui;

    void Awake()
    {
        if (null == txt)
        {
            txt = GetComponentInChildren<UILabel>();
            ui = GetComponent<UISprite>();
        }
    }

    public void On(string s)
    {
        t = time;
        txt.text = s;
        enabled = true;
        ui.alpha = 1f;
    }

	// Update is called once per frame
	void Update () {
        t -=Time.deltaTime ;
        if (t <= 0)
        {
            ui.alpha = 0.01f;
            enabled = false;
            
        }
	}
}
