/*
 * Pulses the alpha of the renderer's "_Color" from `from` to `to` and back over each duration,
 * waiting `stop` seconds between pulses, starting with a wait.
 */
using UnityEngine;

public class UITweenAlpha : MonoBehaviour {
    public float duration = 1;
    public float from = 1;
    public float to = 0.2f;
    private float t = 1;
    private float time = 0;
    public float stop = 0;
    bool go = true;
    Color cc;
    
    void Start()
    {
        
        cc = renderer.material.GetColor("_Color");
        time = -stop;
    }
    void Update()
    {
        time+= Time.deltaTime;

        if (time > duration)
        {
            // Example: with duration 1 and stop 0.5, time 1.02 becomes -0.48, giving about 0.48 s
            // of pause.
            time-=(duration+stop);
            go =true;
        }
        if (time < 0)
            return;
        
        if (time <duration / 2)
        {
            t = Mathf.Lerp(from, to, time * 2 / duration);
        }
        else
        {
            t = Mathf.Lerp(to, from, (time - duration / 2) * 2 / duration);
        }
        cc.a = t;
        renderer.material.SetColor("_Color", cc);
    }
}
