/*
 * Animates a UISprite's fillAmount toward a target over interval seconds. changeNum sets a new
 * target and restarts the timer; if a run is already under way, it starts from the value shown
 * now. setNum jumps at once. Update lerps from num to target_num as time counts down: with
 * interval 1 and 0.25 s left, the fill is 75% of the way.
 */
using UnityEngine;

public class SpriteScroll : MonoBehaviour {
    UISprite pic;
    public float num = 0;
    public float target_num = 0;

    float time = 0;

    public float now_num = 0;

    public float interval  = 1;

	// Use this for initialization
	void Awake () {
        pic = GetComponent<UISprite>();
        if (pic == null)
        {
            // Without a sprite there is nothing to fill, so the component removes itself.
            GameObject.Destroy(this);
        }
	}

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
	
    protected virtual void show(float n)
    {
        pic.fillAmount = n;
    }

	// Update is called once per frame
	void Update () {
        if (time > 0)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                time = 0;
                now_num = num = target_num;
                show(num);
            }
            else
            {
                now_num = Mathf.Lerp(num, target_num, (interval - time) / interval);
                show(now_num);
            }
        }
	}
}
