using UnityEngine;

// 数字滚动, 同 SpriteScroll, 显示在同一物体的 UILabel 上
public class NumScroll : MonoBehaviour {
    UILabel txt;
    public float num = 0;
    public float target_num = 0;

    float time = 0;

    public float now_num = 0;

    public float interval  = 1;

    public void changeNum(float n)
    {
        if (target_num == n)
        {
            return;
        }
        target_num = n;
        if (time > 0)
        {
            num = now_num;
        }
        time = interval;
    }

    public void setNum(float n)
    {
        num = target_num = n;
        now_num = n;
        show(n);
        time = 0;
    }

    void show(float n)
    {
        if (txt == null)
        {
            txt = GetComponent<UILabel>();
        }
        txt.text = "" + Mathf.RoundToInt(n);
    }

	void Update () {
        if (time > 0)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                time = 0;
                now_num = num = target_num;
            }
            else
            {
                now_num = Mathf.Lerp(num, target_num, (interval - time) / interval);
            }
            show(now_num);
        }
	}
}
