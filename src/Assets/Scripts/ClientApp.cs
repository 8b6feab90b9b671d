/*
 * Keeps one ClientApp across scene loads and pumps the KBEngine plugin's queued events each frame.
 * When the game flag turns on or off, it asks the server once to switch the player from Account to
 * Avatar or back, and entered remembers which switch was last asked for. Every 10 seconds, while
 * connected as an Account, it re-sends each purchase in chongzhi_list and each level in wait_list.
 */
using UnityEngine;
using System.Collections.Generic;
using KBEngine;
using Saber.Constant;

public class ClientApp : MonoBehaviour {
    public static ClientApp instance;
    public bool game = false;//PVP中
    public float check_time = 0;
    public float chongzhi_time = 0;//到0时上报, 之后每10秒一次
    private bool entered = false;//已进入战斗(请求过或服务器已换成Avatar)

    void Awake() {
        if (instance != null && instance != this) {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update() {
        KBEngine.Event.processOutEvents();
        Entity player = KBEngineApp.app == null ? null : KBEngineApp.app.player();
        check_time += Time.deltaTime;
        // check_time only grows here, so a negative value holds enterGame back until enough frames
        // have passed. entered flips even when the player is not an Account, so no retry follows.
        if (game && !entered && check_time >= 0) {
            entered = true;
            if (player is Account)
                player.baseCall("enterGame");//回: 玩家换成Avatar实体
        } else if (!game && entered) {
            entered = false;
            if (player is Avatar)
                player.baseCall("backToAccount");//回: 玩家换回Account实体, 战斗中还有 onBackToAccount
        }
        chongzhi_time -= Time.deltaTime;
        if (chongzhi_time > 0)
            return;
        chongzhi_time = 10f;
        if (KBEngineApp.app == null || !KBEngineApp.app.isConnect() || !(KBEngineApp.app.player() is Account))
            return;
        Entity account = KBEngineApp.app.player();
        MyEnvironment environment = MyEnvironment.GetInstance();
        // Copies are walked, so the lists may change during the calls. Nothing here removes
        // entries, so each one is sent again every 10 s, and a wait_list entry that is not an
        // integer makes int.Parse throw.
        foreach (string s in environment.chongzhi_list.ToArray()) {
            if (s == "LimitedOfferBuy")
                account.baseCall("LimitedOfferBuy");//回 onLimitedOfferBuy, onResouceChange(...,"LimitedOfferBuy")
            else
                account.baseCall("Recharge", s);//回 onResouceChange(...,"Recharge"+s)
        }
        foreach (string s in new List<string>(environment.wait_list))
            account.baseCall("LevelComplete", int.Parse(s));//回 onLevelComplete(level)
    }
}
