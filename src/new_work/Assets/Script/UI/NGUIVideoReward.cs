using UnityEngine;

// 看视频奖励面板: VideoType.qian 银币, VideoType.you 油(体力)
public class NGUIVideoReward : MonoBehaviour {

    public UISprite cash_icon;

    public UILabel info_txt;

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

    public void On(int type)
    {
        find(this.transform);
        is_init = true;

        if (type == (int)VideoType.qian)
        {
            cash_icon.spriteName = "yinbi03";
            info_txt.text = "You got [ff5809]coins[-] for watching the video.";
        }
        else
        {
            cash_icon.spriteName = "energy";
            info_txt.text = "You got [ff5809]energy[-] for watching the video.";
        }
    }
}
