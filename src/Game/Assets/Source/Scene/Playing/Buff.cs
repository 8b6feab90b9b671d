/*
 * Counts on()'s seconds down by frame time, then deactivates the object and its children; another
 * on() restarts the count.
 */
using UnityEngine;

public class Buff : MonoBehaviour {//增益图标: on(秒) 显示, 时间到隐藏
    float time = 0;

    public void on(int seconds)
    {
        time = seconds;
        gameObject.SetActiveRecursively(true);
    }

	void Update () {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            gameObject.SetActiveRecursively(false);
        }
	}
}
