/*
 * Each frame, moves the object along speed in its own heading, and its yaw wanders randomly by up
 * to 10 degrees per second.
 */
using UnityEngine;

public class move : MonoBehaviour {
    public Vector3 speed;
	void Start () {
	}
	void Update () {
        Quaternion rot = Quaternion.Euler(transform.eulerAngles);
        transform.position += rot*speed*Time.deltaTime;
        transform.eulerAngles += new Vector3(0, Random.Range(-1f,1f)*10*Time.deltaTime,0);
	}
}
