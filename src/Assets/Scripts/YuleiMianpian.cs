/*
 * Shows an overlay on a ship plus a second overlay, xian, whose tint depends on a world yaw
 * relative to the ship. init parents this object to a ship and finds the ship's torpedoController.
 * Each Update then hides both overlays while the ship is dead or tc.time is above 0; otherwise it
 * tints the body c1 and xian c2 or c1. p1 and p2 remember the last tint written, so SetColor runs
 * only on a change.
 */
using UnityEngine;

public class YuleiMianpian : MonoBehaviour {
    public ShipController ship;
    private torpedoController tc;
    public Material t2,t1;
    public Transform xian;
    public Color c1,c2,c3,p1,p2;
    void Awake()
    {
        // .material gives per-renderer material instances, so tints set here affect only this
        // object's renderers.
        t1 = GetComponent<MeshRenderer>().material;
        t2 = xian.GetComponent<MeshRenderer>().material;
        c3 = new Color(0, 0, 0, 0);
        p1 = t1.GetColor("_TintColor");
        p2 = t2.GetColor("_TintColor");
        // Both start transparent, matching the tint written below.
        p1 = c3;
        p2 = c3;
        t1.SetColor("_TintColor",c3);
        t2.SetColor("_TintColor",c3);
    }

    public void init(ShipController ship)
    {
        // A ship without a positive yulei_reload_time gets no overlay, and the object destroys
        // itself.
        if (ship.yulei_reload_time <= 0)
        {
            Destroy(gameObject);
            return;
        }
        this.ship = ship;
        tc = ship.GetComponentInChildren<torpedoController>();
        transform.parent = ship.transform;
        transform.localPosition = new Vector3(0,0.2f,0);
        transform.localEulerAngles = Vector3.zero;
    }

  

	void Update () {
        if (null != ship)
        {
            // Gives xian the world yaw of GameController.instance.ca's transform, so the local yaw
            // read next is that yaw relative to the ship.
            xian.eulerAngles = new Vector3(0, GameController.instance.ca.transform.eulerAngles.y, 0);
            Vector3 ce = xian.localEulerAngles;
            float angle = ce.y;
            if (ship.hp <= 0)
            {
                if (p1 != c3)
                {
                    p1 = c3;
                    p2 = c3;
                    t1.SetColor("_TintColor", c3);
                    t2.SetColor("_TintColor", c3);
                }
                return;

            }
            if (tc.time > 0)
            {
                if (p1 != c3)
                {
                    p1 = c3;
                    p2 = c3;
                    t1.SetColor("_TintColor", c3);
                    t2.SetColor("_TintColor", c3);
                }
                return;
            }
            else
            {
                if (p1 != c1)
                {
                    p1 = c1;
                    t1.SetColor("_TintColor", p1);
                }
                // Local yaw lies in 0–360, so this tests for within 30 degrees of the ship's
                // forward or backward axis: 170 picks c2 and 90 picks c1.
                if (angle < 30 || angle > 330 || (angle>150&&angle<210))
                {
                    if (p2 != c2)
                    {
                        p2 = c2;
                        t2.SetColor("_TintColor", c2);
                    }
                    
                }
                else
                {
                    if (p2 != c1)
                    {
                        p2 = c1;
                        t2.SetColor("_TintColor",c1);
                    }
                }
            }
        }
        else
        {
            Color d = new Color(0, 0, 0, 0);;
            t1.color = d;
            t2.color = d;
        }
	}
}
