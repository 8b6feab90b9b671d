using UnityEngine;

public class UVmove : MonoBehaviour {
    public Vector2 speed = new Vector2(1,0);
    Vector2 v = Vector2.zero;
    private Material m;
	// Use this for initialization
	void Start () {
        m = GetComponent<MeshRenderer>().material;
	}
	
	// Update is called once per frame
	void Update () {
        // The offset grows without bound; speed is in UV units per second.
        v += speed*Time.deltaTime;
        m.SetTextureOffset("_MainTex", v);
	}
}
