/*
 * Counts down a 48-hour limited offer from the Account's limited_offer_time and now_time
 * properties. It shows the hours and minutes left and stores the hours in MyEnvironment. It leaves
 * the LimitedOffer screen when the offer value is 0 or the time runs out. onLimitedOfferBuy logs
 * the purchase and also leaves that screen.
 */
using UnityEngine;

public class NGUILimitedPanel : MonoBehaviour {
    KBEngine.Account account;
    public UILabel time_txt;
    MainButton ui;

    double limited_offer_time;
    double now_time;

    void Start()
    {
        ui = MainButton.instance;
        KBEngine.Event.registerOut("onLimitedOfferBuy", this, "onLimitedOfferBuy");
    }

    public void onLimitedOfferBuy(int diamond, int time)
    {
        // The time is logged in whole hours.
        jalriNor.Cs.Singleton<FlurryLogger>.Instance.LimitedOffer_Purchase(diamond, time / 3600);
        jalriNor.Cs.Singleton<FlurryLogger>.Instance.Ship_Purchase("ship_sp_01_limited");

        if (ui.now == MainUIStatus.LimitedOffer)
        {
            ui.back();
        }
    }

	// Update is called once per frame
	void Update () {
        if (account == null)
        {
            if (KBEngine.KBEngineApp.app.player() != null && KBEngine.KBEngineApp.app.player() is KBEngine.Account)
            {
                account = KBEngine.KBEngineApp.app.player() as KBEngine.Account;
            }
        }
        else
        {
            // These are unboxing casts, so both properties must be boxed doubles.
            limited_offer_time = (double)account.getDefinedProperty("limited_offer_time");
            now_time = (double)account.getDefinedProperty("now_time");

            if (limited_offer_time <= 0)
            {
                if (ui.now == MainUIStatus.LimitedOffer)
                {
                    ui.back();
                }
                return;
            }
            
            int t_t = (int)(now_time - limited_offer_time);
            int all = 24 * 2 * 3600;

            // Minutes left: 36090 s elapsed gives (172800 - 36090) / 60 = 2278, shown as 37 : 58.
            t_t = (all - t_t)/60;

            Saber.Constant.MyEnvironment.GetInstance().hour_left = t_t / 60;

            time_txt.text = ( t_t / 60).ToString().PadLeft(2, '0') + " : " + (t_t % 60).ToString().PadLeft(2, '0');

            if (t_t <= 0)
            {
                if (ui.now == MainUIStatus.LimitedOffer)
                {
                    ui.back();
                }
            }
        }
	}
}
