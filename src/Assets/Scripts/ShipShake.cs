/*
 * Rocks the object about its x axis between from and to, easing by animationCurve, and swaps the
 * two at the end of each swing so it rocks back; y and z stay 0.
 */
using UnityEngine;

public class ShipShake : MonoBehaviour {
    public float from;
    public float to;
    public float duration;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
    private float time; 
	// Use this for initialization
	void Start () {
        // Starting at 60% of duration makes the first swing short.
        time = duration * 0.6f;
    }
	
	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;
        if (time >= duration)
        {
            time = 0;
            transform.eulerAngles = new Vector3(to,0,0);
            float temp = from;
            from = to;
            to = temp;
        }
        else
        {
            transform.eulerAngles = new Vector3(Mathf.Lerp(from, to, animationCurve.Evaluate(time / duration)), 0, 0);
        }
        
    }
}
