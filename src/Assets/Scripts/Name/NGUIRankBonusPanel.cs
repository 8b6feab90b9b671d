/*
 * Shows a season rank reward: a coin icon, the amount and a rank line. On can run before Awake, in
 * which case it runs the widget search itself; once is_init is set, find returns at once.
 */
using UnityEngine;

public class NGUIRankBonusPanel : MonoBehaviour {

    public UISprite cash_icon;

    // 排名说明 경쟁순위에 따른다.
    public UILabel info_txt;
    // 排名奖励 경쟁순위별 보상 
    public UILabel cash_txt;

    bool is_init;

    private void find(Transform t)
    {
        if (is_init)
        {
            return;
        }

        for (int i = 0; i < t.GetChildCount(); i++)
        {
            find(t.GetChild(i));
        }

        if (t.name.Contains("info_txt"))
        {
            info_txt = t.GetComponent<UILabel>();
        }

        if (t.name.Contains("cash_txt"))
        {
            cash_txt = t.GetComponent<UILabel>();
        }

        if (t.name.Contains("cash_icon"))
        {
            cash_icon = t.GetComponent<UISprite>();
        }
    }

    void Awake()
    {
        find(this.transform);
        is_init = true;
    }

    public void On(int num, int rank)
    {
        find(this.transform);
        is_init = true;

        // Positive amounts use the yinbi03 sprite. Zero or negative amounts use jinbi03 with the
        // sign dropped, so -30 shows x30.
        if (num > 0)
        {
            cash_icon.spriteName = "yinbi03";
        }
        else
        {
            cash_icon.spriteName = "jinbi03";
            num = -num;
        }

        cash_txt.text = "x" + num;
        // rank is zero-based, so 0 prints Rank 1, wrapped in NGUI colour markup.
        info_txt.text = "You got [ff5809][ Rank " + (rank + 1) + " ][-] in this season.";
    }
}
