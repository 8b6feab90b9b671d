/*
 * With p set, the fill is the cannon's reload() value. With only tor set, it is the share of the
 * interval already passed (time 3 of interval 12 gives 0.75). With neither, the fill is 1.
 */
using UnityEngine;

public class Condition : MonoBehaviour {//武器装填状态: 同一物体上的 UISprite 按装填进度填充, 装好为 d 色, 装填中为 e 色
    public paota p;
    public torpedoController tor;
    public Color d, e;
    UISprite pic;

	void Update () {
        if (pic == null)
        {
            pic = GetComponent<UISprite>();
        }
        float r = 1;
        if (p != null)
        {
            r = p.reload();
        }
        else if (tor != null && tor.interval > 0)
        {
            r = Mathf.Clamp01(1 - tor.time / tor.interval);
        }
        pic.fillAmount = r;
        pic.color = r >= 1 ? d : e;
	}
}
