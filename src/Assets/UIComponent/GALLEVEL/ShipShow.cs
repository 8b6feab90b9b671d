/*
 * Animates a sweep across a ship model in the shop view. Start copies the material instances of
 * every child MeshRenderer and sets _SpecularZ to -10. It also sets _have from the ShipInfo looked
 * up by the number in the object's name and reads the capsule height. The add_ship event restarts
 * the sweep at half that height; Update then lowers _SpecularZ until it reaches -10 and sets _have
 * to 1.
 */
using UnityEngine;
using Saber.Info;
using Saber.Constant;

public class ShipShow : MonoBehaviour {
    public Transform[] cams;
    private MainButton ui;
    Material[] m;
    public float x;
    public float l;
    ShipInfo ship ;
    bool tp;
	// Use this for initialization
    void Start()
    {
        KBEngine.Event.registerOut("add_ship", this, "add_ship");
        ui = MainButton.instance;     
        MeshRenderer[] renders = GetComponentsInChildren<MeshRenderer>();
        m = new Material[renders.Length];
        int i = 0;
        foreach (MeshRenderer render in renders)
        {
            m[i++] = render.material;
        }
        x = -10;
        ship = MyEnvironment.GetInstance().getShip(MyUtil.getNum(name));
        foreach (Material t in m)
        {
            t.SetFloat("_SpecularZ", x);
            t.SetFloat("_have",  ship.have);
        }
        l = gameObject.GetComponent<CapsuleCollider>().height;
    }

    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }


    public void add_ship(string chuan)
    {
        
        if (null == gameObject)
            return;
        // Events naming ship_names[0], and events arriving while this object is inactive, are
        // ignored.
        if (chuan.Equals(MainButton.ship_names[0]) || !gameObject.active)
            return;

        if (ui.now == MainUIStatus.Shop_2)
        {
            // Example: a height of 6 starts x at 3; at 20 per second it reaches -10 after 0.65 s.
            x =  l / 2;
            
            foreach (Material t in m)
            {
                t.SetFloat("_SpecularZ", x);
            }

            tp = true;
        }
    }

	// Update is called once per frame
	void Update () {
        if (tp)
        {
            if (x > -10)
            {
                x -= Time.deltaTime * 20;
                foreach (Material t in m)
                {
                    t.SetFloat("_SpecularZ", x);
                }
            }
            else
            {
                tp = false;
                foreach (Material t in m)
                {
                    t.SetFloat("_have", 1);
                }
            }
        }
	}
}
