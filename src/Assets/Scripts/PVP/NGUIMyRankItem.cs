/*
 * Shows the local player's own row in the ranking. Name, PVP score and flag come from the KBEngine
 * player's properties on enable, and the rank number arrives through the MyRank event. The
 * registration made in Awake is undone in OnDestroy.
 */
using UnityEngine;

public class NGUIMyRankItem : MonoBehaviour {
    public UILabel num_txt;
    public UILabel name_txt;
    public UILabel pvp_score_txt;

    public UISprite rank_flag_icon;

    void find(Transform t)
    {
        for (int i = 0; i < t.GetChildCount(); i++)
        {
            find(t.GetChild(i));
        }

        // Matching uses Contains, so any child whose name includes one of these texts is taken,
        // and later matches overwrite earlier ones.
        if (t.name.Contains("num_txt"))
        {
            num_txt = t.GetComponent<UILabel>();
        }

        if (t.name.Contains("name_txt"))
        {
            name_txt = t.GetComponent<UILabel>();
        }

        if (t.name.Contains("pvp_score_txt"))
        {
            pvp_score_txt = t.GetComponent<UILabel>();
        }

        if (t.name.Contains("name_txt"))
        {
            name_txt = t.GetComponent<UILabel>();
        }

        if (t.name.Contains("rank_flag_icon"))
        {
            rank_flag_icon = t.GetComponent<UISprite>();
        }
    }

    void Awake()
    {
        find(transform);
        // The event system calls MyRank by this method name, so renaming the method stops
        // delivery.
        KBEngine.Event.registerOut("MyRank", this, "MyRank");
    }

    public void MyRank(int num)
    {
        // Ranks of 10000 or more leave the previous text in place.
        if (num < 10000)
        {
            num_txt.text = num.ToString();
        }
    }

    public void init()
    {

    }

    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }

    void OnEnable()
    {
        // Without a connected player, the labels keep whatever they showed before.
        if (KBEngine.KBEngineApp.app == null || KBEngine.KBEngineApp.app.player() == null || !KBEngine.KBEngineApp.app.isConnect())
        {
            return;
        }
        name_txt.text = KBEngine.KBEngineApp.app.player().getDefinedProperty("name").ToString();
        pvp_score_txt.text = KBEngine.KBEngineApp.app.player().getDefinedProperty("pvp_score").ToString();
        // The flag property is converted with MyUtil.Int8 and used as an index into
        // NGUIFlagInfoPanel.flag_names.
        rank_flag_icon.spriteName = NGUIFlagInfoPanel.flag_names[Saber.Constant.MyUtil.Int8(KBEngine.KBEngineApp.app.player().getDefinedProperty("flag"))];
    }
}
