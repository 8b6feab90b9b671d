using UnityEngine;

public class WaterSea : MonoBehaviour {

    private Material waterMat;
	// Use this for initialization
	void Start () {
        // Reading .material gives this renderer its own material instance, so the shared asset is
        // left unchanged.
        waterMat = GetComponent<MeshRenderer>().material;
    }
	
	// Update is called once per frame
	void Update () {
        waterMat.SetVector("_GAmplitude", new Vector4(Random.Range(0, 0.04f), Random.Range(0, 0.04f), Random.Range(0, 0.04f), Random.Range(0, 0.3f)));  
    }
}
