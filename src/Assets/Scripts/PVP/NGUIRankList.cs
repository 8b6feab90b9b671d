/*
 * Drives the ranking list screen. On the first LateUpdate it turns the template row into 50 rows
 * by cloning it 49 times under the same parent. After that, while a request is armed and an
 * Account player is connected, it asks the server for the rank list once. It also shows the
 * player's rank icon and reward, based on the locally stored pvp_score. OnEnable re-arms the
 * request only if more than 20 seconds have passed since the last arming, and the onGetNextTime
 * event fills in the time left.
 */
using Saber.Constant;
using UnityEngine;

public class NGUIRankList : MonoBehaviour {

    private int num;
    private UILabel reward_count_txt;
    private UILabel rank_time_txt;

    public GameObject item;
    GameObject[] items;

    void find(Transform t)
    {
        if (t.name.Contains("txt"))
        {
            if (t.name.StartsWith("reward_count_txt"))
            {
                reward_count_txt = t.GetComponent<UILabel>();
            }

            if (t.name.StartsWith("rank_time_txt"))
            {
                rank_time_txt = t.GetComponent<UILabel>();
            }
        }

        if (t.name.Equals("my_rank_icon"))
        {
            my_rank_icon = t.GetComponent<UISprite>();
        }

        for (int i = 0; i < t.GetChildCount(); i++)
        {
            find(t.GetChild(i));
        }
    }

	void Awake () {
        file = FileUtils.getInstance();
        find(this.transform);
        KBEngine.Event.registerOut("onGetNextTime", this, "onGetNextTime");
    }

    public int getNum()
    {
        // Pre-increment, so the first call returns 1, the next 2, and so on.
        return ++num;
    }

    bool init = true;
    UISprite my_rank_icon;
    FileUtils file;

    /// <summary>
    /// Starts armed, so the first connected LateUpdate sends the request.
    /// </summary>
    bool tp = true;

    float time = 0;

    void OnEnable()
    {
        if (Time.time - time > 20f)
        {
            tp = true;
            time = Time.time;
        }
    }

    public void onGetNextTime(int time)
    {
        // Converts seconds to days and leftover hours: 200000 becomes 2d 7h.
        int day = time / 24 / 3600;
        int hour = (time / 3600) % 24;

        rank_time_txt.text = day + "d " + hour + "h";
        print(time);
    }

    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
     
	void LateUpdate () {
        if (init)
        {
            items = new GameObject[100];

            items[0] = item;

            for (int i = 2; i <= 50; i++)
            {
                GameObject go = Instantiate(item) as GameObject;
                // Names are zero-padded to three digits, so clone 2 is rank_item_002, while the
                // template itself stays in slot 0.
                go.name = "rank_item_" + i.ToString().PadLeft(3, '0');
                go.transform.parent = item.transform.parent;
                go.transform.localPosition = Vector3.zero;
                items[i - 1] = go;
                go.GetComponent<NGUIRankItem>().init();
            }
            item.GetComponent<NGUIRankItem>().init();
            init = false;
        }
        
        if (tp && KBEngine.KBEngineApp.app.isConnect() && KBEngine.KBEngineApp.app.player() != null && KBEngine.KBEngineApp.app.player() is KBEngine.Account)
        {
            tp = false;
            KBEngine.KBEngineApp.app.player().baseCall("reqRankList");

            int rank_id = MyUtil.fenji(file.ReadInt("pvp_score"));

            my_rank_icon.spriteName = "bg_rank_icon0" + rank_id;
            reward_count_txt.text = string.Empty + Saber.Constant.MyEnvironment.GetInstance().getRankReward(rank_id).battle_coin_reward;
        }
    }
}
