/*
 * While a match is being found, shows the selected ship's level marker, type badge and name, one
 * random tip and an elapsed-time counter. The ship is read once in Awake, and the timer only
 * advances while game.ui.start is set.
 */
using UnityEngine;

public class NGUIMatchingPanel : MonoBehaviour {

    public GameObject[] lvs;

    private Saber.Constant.MyEnvironment en;
    private Saber.Info.ShipInfo ship;

    public GameObject ship_type_ca;
    public GameObject ship_type_bb;
    public GameObject ship_type_dd;

    public UILabel ship_name;
    public UILabel time;

    public Transform tips;

    void Awake()
    {
        en = Saber.Constant.MyEnvironment.GetInstance();
        ship = en.getShip();
    }
    GameController game;

    void Start()
    {
        game = GameController.instance;
    }

    void OnEnable()
    {
        Debug.Log("+++ load NGUIMatching panel");
        Adunion4Unity.Instance.ShowFullScreenAd("17");

        for (int i = 0; i < lvs.Length; i++)
        {
            // Marker i stands for level i + 1, so a level 3 ship shows only lvs[2].
            lvs[i].active = i == ship.level - 1;
        }

        // The integer upper bound is exclusive, so exactly one tip child is picked and shown.
        int num = Random.Range(0, tips.GetChildCount());

        for (int i = 0; i < tips.GetChildCount(); i++)
        {
            tips.GetChild(i).gameObject.SetActiveRecursively(i == num);
        }

        ship_name.text = ship.name;
        if (ship.type.Contains("dd"))
        {
            ship_type_dd.active = true;
            ship_type_bb.active = false;
            ship_type_ca.active = false;
        }
        // The checks run in order, so a type containing several codes ends with the last match
        // shown, ca before bb before dd.
        if (ship.type.Contains("bb"))
        {
            ship_type_bb.active = true;
            ship_type_dd.active = false;
            ship_type_ca.active = false;
        }
        if (ship.type.Contains("ca"))
        {
            ship_type_ca.active = true;
            ship_type_bb.active = false;
            ship_type_dd.active = false;
        }
    }

    public float tt;

    void Update()
    {
        if (game.ui.start)
        {
            tt += Time.deltaTime;
        }

        int t = Mathf.FloorToInt(tt);

        // A tt of 125.7 floors to 125 and shows 02:05.
        time.text = (t / 60).ToString("00")+":"+(t % 60).ToString("00");
    }
}
