/*
 * Shows the scrolled value, rounded, in the UILabel, and calls Awake first if the label has not
 * been fetched yet.
 */
using UnityEngine;

public class NumScroll : SpriteScroll {//数字滚动, 同 SpriteScroll, 显示在同一物体的 UILabel 上
    UILabel txt;

	void Awake () {
        txt = GetComponent<UILabel>();
	}

    protected override void show(float n)
    {
        if (txt == null)
        {
            Awake();
        }
        txt.text = "" + Mathf.RoundToInt(n);
    }
}
