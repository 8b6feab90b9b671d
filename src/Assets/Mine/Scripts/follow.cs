using UnityEngine;

public class follow : MonoBehaviour {
    public Transform t;
    public Vector3 offset;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // When the target is destroyed, this object goes too.
        if (t == null)
        {
            Destroy(this.gameObject);
            return;
        }
        transform.position = t.transform.position+offset;
        transform.eulerAngles = t.transform.eulerAngles;
	}
}
