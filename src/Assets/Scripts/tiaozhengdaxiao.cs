using UnityEngine;

public class tiaozhengdaxiao : MonoBehaviour {

    // Use this for initialization

    void Awake () {
        // The float cast avoids integer division; for example, 1920x1080 gives an x scale of about
        // 1.78.
        float ratio = (float)Screen.width/Screen.height;
        transform.localScale = new Vector3(ratio, 1,1f);
    }
	
    // Update is called once per frame
    void Update () {
	
    }
}
