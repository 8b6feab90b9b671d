/*
 * Counts down from time each time the component is enabled. Once the count reaches zero, every
 * frame while it stays enabled, it passes this object to GameController through addBaozha or
 * addShuihua, depending on its name.
 */
using UnityEngine;

public class BackToGame : MonoBehaviour {

    public float time;
    private float tt;
    void OnEnable() {
        tt = time;
    }

    void Update()
    {
        tt -= Time.deltaTime;
        if (tt <= 0) {
            if (name.Contains("baozha")) {
                GameController.instance.addBaozha(this.gameObject);
            }
            if (name.Contains("shuihua")) {
                GameController.instance.addShuihua(this.gameObject);
            }
        }
    }
}
