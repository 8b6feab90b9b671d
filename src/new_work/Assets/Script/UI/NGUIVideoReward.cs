/*
 * On sets the icon and message from the video type: the coin sprite and text only for
 * VideoType.qian, and energy for every other value.
 */
using UnityEngine;

public class NGUIVideoReward : MonoBehaviour {//看视频奖励面板: VideoType.qian 银币, VideoType.you 油(体力)

    public UISprite cash_icon;

    public UILabel info_txt;

    public void On(int type)
    {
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
