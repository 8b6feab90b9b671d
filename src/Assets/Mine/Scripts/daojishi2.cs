using UnityEngine;

public class daojishi2 : MonoBehaviour {
    UILabel text;
    float t = 5f;
	// Use this for initialization
	void Awake () {
        text = GetComponent<UILabel>();
        if (text == null)
            Destroy(this);
	}
    void OnEnable()
    {
        t = 5f;
        text.text = "5";
    }
	// Update is called once per frame
	void Update () {
        t -= Time.deltaTime;
        // Adding .99 rounds up: 4.2 seconds left shows "5".
        text.text = "" + Mathf.FloorToInt(t+.99f);
	}
}
