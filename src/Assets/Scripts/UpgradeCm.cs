/*
 * Moves the camera between views. Outside the Upgrade UI state, LateUpdate copies cm's pose each
 * frame. In the Upgrade state, an onsystemchange event from MyEnvironment starts a timed blend
 * from the current pose to cams[num], and OnShipUpgrade spawns an effect in front of the camera.
 * Awake subscribes to both events and OnDestroy removes both.
 */
using UnityEngine;
using Saber.Constant;

public class UpgradeCm : MonoBehaviour {
    public Transform cm;
    MyEnvironment en;
    public Transform[]cams;
    Vector3 a, b,fa,fb;
    float time, d_time;
    public MainButton ui;
    int num = 1;
	// Use this for initialization
    void Awake()
    {
        en = MyEnvironment.GetInstance();
        en.onsystemchange += onsystemchange;
        KBEngine.Event.registerOut("OnShipUpgrade", this, "OnShipUpgrade");
        baozha = Resources.Load("Texiao/shengji");
        
        
    }
    void onsystemchange(int num)
    {
        this.num = num;
        a = cams[num].position;
        b = cams[num].eulerAngles;
        fa = transform.position;
        fb = transform.eulerAngles;
        // Blend time grows with distance and is clamped by Mathf.Lerp to 0.5–1 s: 4 units away
        // gives 0.7 s.
        d_time = Mathf.Lerp(0.5f, 1, (fa - a).magnitude/10);
        time = d_time;
        // Shifts the start angle by 360 when the gap exceeds 180 so the Lerp turns the short way:
        // fb.y 350 toward b.y 10 becomes -10 to 10.
        if (Mathf.Abs(fb.x - b.x) > 180)
        {
            if  (fb.x > b.x)
            fb.x -= 360;
            else
                fb.x += 360;
        }

        if (Mathf.Abs(fb.y - b.y) > 180)
        {
            if (fb.y > b.y)
                fb.y -= 360;
            else
                fb.y += 360;
        }
        if (Mathf.Abs(fb.z - b.z) > 180)
        {
            if (fb.z > b.z)
                fb.z -= 360;
            else
                fb.z += 360;
        }

    }

    Object baozha;
    public void OnShipUpgrade()
    {
        if (ui.now == MainUIStatus.Upgrade)
        {
            // The effect, loaded from Resources in Awake, is parented one unit ahead of this
            // transform.
            GameObject tt = Instantiate(baozha) as GameObject;
            tt.transform.parent = transform;
            tt.transform.localPosition = Vector3.forward * 1;

            AudioManager.Instance.Upgrade();
        }
    }

    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
        en.onsystemchange -= onsystemchange;
    }
    

    public void move()
    {
        transform.position = cams[0].position;
        transform.eulerAngles = cams[0].eulerAngles;
        
    }

    private void OnEnable()
    {
        
    }

    void LateUpdate()
    {

        if (ui.now == MainUIStatus.Upgrade)
        {
            if (time <= 0)
            {
                transform.position = a;
                transform.eulerAngles = b;
            }
            else
            {
                time -= Time.deltaTime;
                // The fraction runs from 0 to 1 as time falls from d_time to 0.
                transform.position = Vector3.Lerp(fa, a, 1 - time / d_time);
                transform.eulerAngles = Vector3.Lerp(fb, b, 1 - time / d_time);
            }
        }
        else
        {
            transform.position = cm.position;
            transform.eulerAngles = cm.eulerAngles;
        }
    }
}
