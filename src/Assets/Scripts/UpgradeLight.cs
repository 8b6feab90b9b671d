using UnityEngine;

public class UpgradeLight : MonoBehaviour {
    public float speed;
	// Use this for initialization
	void Start () {
        transform.localPosition = new Vector3(0, 1, 5);
	}
	
	// Update is called once per frame
	void Update () {
        // Slides along -z at speed and wraps from z -5 back to 5, a 10-unit loop.
        transform.localPosition += new Vector3(0, 0, -speed) * Time.deltaTime;
        if (transform.localPosition.z < -5)
        {
            transform.localPosition = new Vector3(0, 1, 5);
        }
	}
}
