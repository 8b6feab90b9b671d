using UnityEngine;

// 增益图标: on(秒) 显示, 时间到隐藏
public class Buff : MonoBehaviour {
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
