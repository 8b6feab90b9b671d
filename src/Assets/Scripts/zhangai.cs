using UnityEngine;

public class zhangai : MonoBehaviour {

    public Vector3 speed;

    // Update is called once per frame
    void Update () {
        // speed is in turns per second per axis: 1 gives 360 degrees per second.
        transform.localRotation *= Quaternion.Euler (360 * speed * Time.deltaTime);
    }
}
