/*
 * Moves this object from its own pose to the pose of t over three seconds, then snaps to t, calls
 * GameController.instance.Next() and destroys itself. Nothing moves until go is called.
 */
using UnityEngine;

public class CamFreshman : MonoBehaviour {
    public Transform t;

    private Vector3 a, b,fa,fb;
    private float time;
    private bool start;

	public void go () {
        start = true;
        a = t.position;
        b = t.eulerAngles;
        fa=transform.position;
        fb=transform.eulerAngles;
        time = 3;
        // An angle more than 180 degrees from the target is shifted by 360 so the lerp takes the
        // short way: starting y 350 against a target of 10 becomes -10 to 10, a 20-degree turn.
        if (Mathf.Abs(fb.x - b.x) > 180)
        {
            if (fb.x > b.x)
            {
                fb.x -= 360;
            }
            else
            {
                fb.x += 360;
            }
        }

        if (Mathf.Abs(fb.y - b.y) > 180)
        {
            if (fb.y > b.y)
            {
                fb.y -= 360;
            }
            else
            {
                fb.y += 360;
            }
        }


        if (Mathf.Abs(fb.z - b.z) > 180)
        {
            if (fb.z > b.z)
            {
                fb.z -= 360;
            }
            else
            {
                fb.z += 360;
            }
        }


    }

    void LateUpdate()
    {
        if (!start) return;
        if (time <= 0)
        {          
            transform.position = a;
            transform.eulerAngles = b;
            GameController.instance.Next();
            Destroy(this.gameObject);
        }
        else {
            time -= Time.deltaTime;
            transform.position = Vector3.Lerp(fa, a, (3 - time) / 3);
            transform.eulerAngles = Vector3.Lerp(fb, b, (3 - time) / 3);
        }
    }
}
