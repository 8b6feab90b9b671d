/*
 * Shows a UI sprite for a set time: go makes it fully visible, restarts its scale tween and starts
 * the countdown. Update fades it out over the last second and hides it at zero.
 */
using UnityEngine;

public class DestroyIcon : MonoBehaviour {

    TweenScale ts;

    UISprite icon;

    float t;

    public float time = 3;

    // Use this for initialization
    void Awake() {
        ts = GetComponent<TweenScale>();
        icon = GetComponent<UISprite>();
        icon.alpha = 0;


        ts.enabled = false;
    }


    /// <summary>
    /// Must be called again for each showing; calling it while the icon is showing restarts the
    /// timer and the tween.
    /// </summary>
    public void go() {
        t = time;
        ts.ResetToBeginning();
        ts.enabled = true;
        icon.alpha = 1;
        enabled = true;


    }

    // Update is called once per frame
    void Update() {

        // Before go is ever called, t starts at 0, so the first Update hides the icon and disables
        // this component.
        t -= Time.deltaTime;

        if ( t <= 0 ) {
            enabled = false;
            icon.alpha = 0;
            return;
        }

        // Example: with time 3, the icon stays fully visible for 2 seconds, then alpha follows t
        // down to 0.
        if ( t < 1 ) {
            icon.alpha = t;
        }


    }
}
