/*
 * Each frame casts a ray from the object toward the world origin. It places the object juli units
 * outward from the hit point, moves light onto that point, then aims at target and copies its
 * rotation to light.
 */
using UnityEngine;

public class gangkaichuan : MonoBehaviour {
    public Transform target;
    public Transform light;
    Vector3 tp;
    public float juli = 10f;
    public void Change(float delta)
    {
        // Delta is clamped to ±10 before it is scaled by frame time. The result stays between 5
        // and 30.
        delta = Mathf.Clamp(delta, -10f, 10f)*Time.deltaTime;
        juli -= delta;
        juli = Mathf.Clamp(juli, 5f, 30f);
    }
    void Start()
    {
        tp = new Vector3(0f, 3f, -15f).normalized;
    }
	void Update () {
        Vector3 p = transform.position;
        Vector3 p2 = -p.normalized;
        Ray r = new Ray(p,p2);
        RaycastHit hit;
        if(Physics.Raycast(r,out hit,100f))
        {
            p = hit.point + hit.point.normalized * juli;
            transform.position = p;
            p2 = (p - hit.point).normalized;
            light.position = hit.point;
        }
        transform.LookAt(target.position);
        light.eulerAngles = transform.eulerAngles;
        
	}
}
