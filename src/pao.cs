/*
 * Runs a ship's gunnery each frame. It finds the ship's turrets (paota) and an optional torpedo
 * controller, picks an aim point, turns every turret toward it and triggers shots. AI ships
 * predict where their target will be and fire all turrets through kaipao2 once in range. The
 * player ship aims at the camera's target and fires one turret per click, or one every 0.4 s while
 * fire is held, reporting failed shots as Reload or Steering events. Ships that are neither player
 * nor AI only aim, and relive resets every turret's reload and calls tc.refresh.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class pao : MonoBehaviour {
    public CameraController ca;
    Vector3 v;

    float time;
    bool hua;
    public float fire_time;
    public int num;
    public ShipController ship;
    public paota[] paotas;
    public torpedoController tc;
    public Vector3 mubiao;
    GameController game;
    public bool fire;
    public bool yulei;
    public bool fire_down;
    public float reload;
    /// <summary>
    /// Created in Awake so it exists before any Start runs; paota.Start adds turrets to the hash
    /// reached through ship.paokong, keyed by turret number.
    /// </summary>
    public Dictionary<int, paota> hash;

    /// <summary>
    /// Lead time in seconds used to extrapolate the target's position along its velocity.
    /// </summary>
    float ai_fangx;
    /// <summary>
    /// Predicted impact point; paota.kaipao and kaipao2 read it through ship.paokong.dajidian as
    /// the point where shells should land.
    /// </summary>
    public Vector3 dajidian;
    float fangx_time;
    void Awake() {
        hash = new Dictionary<int, paota>();
    }
	void Start () {
        hua = false;
        tc = GetComponent<torpedoController>();
        paotas = GetComponentsInChildren<paota>();
        // With no ship assigned, climbs to the topmost ancestor and takes its ShipController.
        if (ship == null) {
            Transform tt = transform;
            while (tt.parent != null) {
                tt = tt.parent;
            }
            ship = tt.GetComponent<ShipController>();
        }
        game = GameController.instance;
        ca = game.ca;
        fire_time = 0;
	}
    public void relive() {
        foreach (paota p in paotas) {
            p.refresh();
        }
        if (tc != null) {
            tc.refresh();
        }
    }
    /// <summary>
    /// Returns whichever of a or b is nearer to c around the circle in degrees; a=350, b=10, c=5
    /// gives distances 15 and 5, so 10 is returned.
    /// </summary>
    float suan(float a, float b, float c) {
        float aq = Mathf.Min(Mathf.Abs(a - c), Mathf.Abs(360 - Mathf.Abs(a - c)));
        float bq = Mathf.Min(Mathf.Abs(b - c), Mathf.Abs(360 - Mathf.Abs(b - c)));
        if (aq < bq) {
            return a;
        }
        return b;
    }
	void Update () {
        // Sunk ships neither aim nor fire.
        if (ship.hp <= 0) {
            return;
        }
        // The game.low path repeats the AI and player logic below. Here the AI checks only range,
        // with no line-of-sight or detection test, and the player path has no tutorial,
        // failure-event or torpedo handling.
        if (game.low) {
            if (ship.ai) {
                if (ship.target == null)
                {
                    return;
                }
                if (ship.target.GetComponent<ShipController>() == null)
                {
                    return;
                }
                if (ship.target.GetComponent<ShipController>().hp <= 0)
                {
                    return;
                }
                fangx_time -= Time.deltaTime;
                // A new aim point is rolled only once the fresh prediction has drifted more than 5
                // units from the current one, so turrets hold one steady aim instead of chasing a
                // new random lead every frame.
                if ((mubiao - dajidian).magnitude > 5)
                {
                    // Lead time is drawn between paodan_time/3 and paodan_time+5; with paodan_time
                    // 6 that is 2 to 11 seconds.
                    ai_fangx = Random.Range(ship.paodan_time / 3, ship.paodan_time + 5);
                    mubiao = dajidian = ship.target.position + ship.target.GetComponent<ShipController>().velocity * ai_fangx;
                }
                else
                {
                    dajidian = ship.target.position + ship.target.GetComponent<ShipController>().velocity * ai_fangx;
                }
                foreach (paota p in paotas)
                {
                    p.LookAt(mubiao);
                }
                if (Vector3.Distance(ship.target.position, ship.transform.position) < ship.max_attack_distance)
                {
                    foreach (paota p in paotas)
                    {
                        p.kaipao2(ship.en);
                    }
                }
                return;
            }
            // ca.p counts turrets that are fully aligned (f == 0); reload becomes the best
            // progress among them and is 1 when any aligned turret is loaded.
            ca.p = 0;
            mubiao = dajidian = ca.dajidian;
            reload = 0f;
            foreach (paota p in paotas)
            {
                p.LookAt(ca.mubiao);
                reload = Mathf.Max(reload, p.reload());
                if (p.f == 0f)
                {
                    ca.p += 1;
                }
            }
            if (game.time <= 0) {
                return;
            }
            fire_time -= Time.deltaTime;
            // fire_down is a single click consumed this frame, while fire is a held trigger
            // throttled by fire_time. In both cases only the first turret able to fire shoots, and
            // then fire_time becomes 0.4 s.
            if (fire_down) {
                foreach (paota p in paotas) {
                    if (p.kaipao(ship.en)) {
                        fire_time = 0.4f;
                        break;
                    }
                }
                fire_down = false;
            } else if (fire && fire_time <= 0) {
                foreach (paota p in paotas)
                {
                    if (p.kaipao(ship.en))
                    {
                        fire_time = 0.4f;
                        break;
                    }
                }
            }
            return;
        }
        // Ships that are neither player nor AI only train their turrets on the target's bow, half
        // the z size of its collider bounds ahead of its position.
        if (!ship.isPlayer && !ship.ai) {
            if (ship.target == null) {
                return;
            }
            foreach (paota p in paotas) {
                p.LookAt(ship.target.position + ship.target.transform.forward * ship.target.collider.bounds.size.z / 2);
            }
            return;
        }
        if (ship.ai)
        {
            if (ship.target == null)
            {
                return;
            }
            if (ship.target.GetComponent<ShipController>() == null)
            {
                return;
            }
            if (ship.target.GetComponent<ShipController>().hp <= 0)
            {
                return;
            }
            fangx_time -= Time.deltaTime;
            if ((mubiao - dajidian).magnitude > 5)
            {
                ai_fangx = Random.Range(ship.paodan_time / 3, ship.paodan_time + 5);
                mubiao = dajidian = ship.target.position + ship.target.GetComponent<ShipController>().velocity * ai_fangx;
            }
            else
            {
                dajidian = ship.target.position + ship.target.GetComponent<ShipController>().velocity * ai_fangx;
            }
            foreach (paota p in paotas)
            {
                p.LookAt(mubiao);
            }
            // Fires only when the target is in range, the line between the two ships (raised 2
            // units) is not blocked by the shan layer, and the target is detected.
            if (Vector3.Distance(ship.target.position, ship.transform.position) < ship.max_attack_distance &&
                !Physics.Linecast(transform.position + Vector3.up * 2, ship.target.position + Vector3.up * 2, 1 << LayerMask.NameToLayer(Constant.shan)) &&
                ship.target.GetComponent<ShipController>().detected)
            {
                foreach (paota p in paotas) {
                    p.kaipao2(ship.en);
                }
                // When game.ai is set, opening fire reveals an AI ship that was undetected.
                if (game.ai && !ship.detected) {
                    ship.xianshi(true);
                }
            }
            return;
        }
        ca.p = 0;
        // Player aim comes from the camera controller: turrets turn toward ca.mubiao, while
        // dajidian, the landing point, is taken from ca.dajidian.
        mubiao = dajidian = ca.dajidian;
        reload = 0f;
        foreach (paota p in paotas) {
            p.LookAt(ca.mubiao);
            reload = Mathf.Max(reload, p.reload());
            if (p.f == 0) {
                ca.p+=1;
            }
        }
        if (game.time <= 0) {
            return;
        }
        // During the tutorial, steps 8 and 9 block firing.
        if (game.freshman) {
            if (game.fresh_step == 9 || game.fresh_step == 8) {
                return;
            }
        }
        fire_time -= Time.deltaTime;
        // fds stays true if no turret fired. The failure is then reported as Reload when some
        // aligned turret is still reloading (nonzero reload), and as Steering otherwise.
        bool fds = true;
        if (fire_down) {
            foreach (paota p in paotas) {
                if (p.kaipao(ship.en)) {
                    fire_time = 0.4f;
                    fds = false;
                    break;
                }
            }
            fire_down = false;
            if (fds) {
                if (reload != 0f)
                {
                    KBEngine.Event.fireOut("Reload");
                }
                else
                {
                    KBEngine.Event.fireOut("Steering");
                }
            }
            // Tutorial step 7 advances on any click, whether or not a shot left.
            if (game.freshman && game.fresh_step == 7) {
                game.Next();
            }
        }
        else if (fire && fire_time <= 0) {
            foreach (paota p in paotas) {
                if (p.kaipao(ship.en)) {
                    fire_time = 0.4f;
                    fds = false;
                    break;
                }
            }
            if (fds)
            {
                if (reload != 0f)
                {
                    KBEngine.Event.fireOut("Reload");
                }
                else
                {
                    KBEngine.Event.fireOut("Steering");
                }
            }
        }
        // Torpedoes are aimed at ca.mubiao; a tc.kaipao result of 0 is reported as Reload and -1
        // as Steering.
        if (yulei && tc != null) {
            int kk = tc.kaipao(ca.mubiao);
            if (kk == 0)
            {
                KBEngine.Event.fireOut("Reload");
            }
            if (kk == -1)
            {
                KBEngine.Event.fireOut("Steering");
            }
        }
	}
}
