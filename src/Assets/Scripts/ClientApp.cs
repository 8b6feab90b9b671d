using UnityEngine;
using System.Collections.Generic;
using KBEngine;
using Saber.Constant;

public class ClientApp : MonoBehaviour {
    public static ClientApp instance;
    public bool game = false;//PVP中
    public float check_time = 0;
    public float chongzhi_time = 0;//到0时上报, 之后每10秒一次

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
        chongzhi_time -= Time.deltaTime;
        if (chongzhi_time > 0)
            return;
        chongzhi_time = 10f;
        if (KBEngineApp.app == null || !KBEngineApp.app.isConnect() || !(KBEngineApp.app.player() is Account))
            return;
        Entity account = KBEngineApp.app.player();
        MyEnvironment environment = MyEnvironment.GetInstance();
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
