/*
 * Pops a label: show sets the text and restarts the scale tween at once, and restarts the alpha
 * tween after the given delay. It reuses the tweens and label that Awake caches.
 */
using System;
using UnityEngine;

public class PopText : MonoBehaviour
{
    TweenScale ts;
    TweenAlpha ta;
    UILabel label;

    void Awake()
    {
        ts = GetComponent<TweenScale>();
        ta = GetComponent<TweenAlpha>();
        label = GetComponent<UILabel>();
    }

    public void show(String s,float time)
    {
        ts.ResetToBeginning();
        ts.enabled = true;
        label.text = s;
        ta.delay = time;
        ta.ResetToBeginning();
        ta.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
