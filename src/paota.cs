/*
 * Handles one gun turret. Start copies ballistics and damage stats from the root ShipController,
 * collects the turret's children as barrels and registers it by number in the ship's paokong.hash;
 * for the player ship it also listens for the onFire event. pao calls LookAt every frame, which
 * turns the turret at palstance degrees per second within jj degrees either side of forward and
 * leaves f as the remaining turn time. pao then calls kaipao or kaipao2, which fire only when f is
 * 0 and the countdown time has reached zero. With game.ai set they spawn one shell per barrel;
 * otherwise they report the shot through game.addFire and wait for onFire to restart the reload.
 */
using UnityEngine;
using System;

public class paota : MonoBehaviour {
    public Transform[] paokou;

    public float paodan_time;

    public float max_distance;

    /// <summary>
    /// World point the barrels actually point at after LookAt; it equals the requested point only
    /// when the turret can reach it.
    /// </summary>
    public Vector3 mubiao;
    /// <summary>
    /// Seconds still needed to finish turning: 0 when aligned and float.MaxValue when the target
    /// lies outside the arc. Firing requires 0.
    /// </summary>
    public float f;
    /// <summary>
    /// Screen position of an aim marker: centred when aligned, and sliding toward the left or right
    /// edge in proportion to the remaining turn time.
    /// </summary>
    public Vector2 tu_position;

    /// <summary>
    /// Reload countdown, reduced every frame in Update; the turret can fire once it is at or below
    /// 0.
    /// </summary>
    public float time = 2f;
    public float reload_time = 2f;
    float max_time;
    /// <summary>
    /// Half-width of the firing arc in degrees of local yaw; allowed yaw is 0 to jj and 360-jj to
    /// 360.
    /// </summary>
    public float jj = 140f;
    /// <summary>
    /// Turn rate in degrees per second.
    /// </summary>
    public float palstance = 30f;
    public float offset = 1f;

    public float baojilv;
    public float min_dam = 5;
    public float max_dam;
    public int num;
    GameController game;
    GameObject penhuo;
    ShipController ship;
    /// <summary>
    /// Index of the barrel that StartPosition returns next, cycling through paokou.
    /// </summary>
    int start;
    /// <summary>
    /// Multiplier on each barrel's horizontal offset from the turret centre, which spreads the
    /// shells' landing points apart.
    /// </summary>
    float jiange = 3;
    /// <summary>
    /// Returns the next barrel's world position and its horizontal offset from the turret centre,
    /// scaled by jiange; a barrel 0.5 units right of centre with jiange 3 gives (1.5, 0, 0).
    /// Successive calls cycle through the barrels.
    /// </summary>
    public Vector3[] StartPosition() {
        Vector3[] p = new Vector3[2];
        Vector3 position = paokou[start].position;
        start ++;
        start %= paokou.Length;
        Vector3 cc;
        float x = position.x - transform.position.x;
        float z = position.z - transform.position.z;
        cc = new Vector3(x, 0, z) * jiange;
        p[0] = position;
        p[1] = cc;
        return p;
    }
    /// <summary>
    /// Reload progress for display: 0 while the turret is still turning, 1 when loaded, and
    /// otherwise the elapsed share, so reload_time 2 with time 0.5 gives 0.75.
    /// </summary>
    public float reload() {
        if (f != 0) {
            return 0f;
        }
        if (time <= 0) {
            return 1;
        } else {

            return (reload_time - time)/reload_time;
        }
    }
	void Start () {
        game = GameController.instance;
        // Stats are taken from the topmost ancestor's ShipController when it has one.
        Transform tt = transform;
        while (tt.parent != null)
        {
            tt = tt.parent;
        }
        if (tt.GetComponent<ShipController>() != null)
        {
            ship = tt.GetComponent<ShipController>();
            max_dam = ship.max_dam;
            min_dam = ship.min_dam;
            offset = ship.offset;
            reload_time = ship.reload_time;
            baojilv = ship.baojilv;
            paodan_time = ship.paodan_time;
            max_distance = ship.max_attack_distance;

            // Mathf.Lerp clamps its factor, so jiange runs from 3 at distance 0 to 5 at 130 and
            // beyond; max_distance 65 gives 4.
            jiange = Mathf.Lerp(3, 5, max_distance / 130);
        }
        // The turret starts unloaded and needs a full reload_time before its first shot.
        time = reload_time;
        tu_position.y = Screen.height / 2;
        // Seconds for a full turn (palstance 30 gives 12), used to scale tu_position.
        max_time = 360 / palstance;
        // Every direct child is taken as a barrel, replacing any array set in the inspector.
        int ll = transform.GetChildCount();
        paokou = new Transform[ll];
        for (int i = 0; i < ll; i++) {
            paokou[i] = transform.GetChild(i);
        }
        // Turret number parsed from the object name. It keys the ship's hash, where a duplicate
        // number makes Dictionary.Add throw, and it is matched against onFire messages.
        num = Saber.Constant.MyUtil.getNum(name);
        ship.paokong.hash.Add(num, this);
        // Only the player's turrets listen for onFire and get a muzzle flash, created hidden at
        // the first barrel.
        if (ship.isPlayer) {
            KBEngine.Event.registerOut("onFire", this, "onFire");
            penhuo = Instantiate(game.paokoupenhuo) as GameObject;
            penhuo.transform.parent = transform;
            penhuo.transform.localEulerAngles = Vector3.zero;
            penhuo.transform.position = paokou[0].position;
            penhuo.SetActiveRecursively(false);
        }
	}
    /// <summary>
    /// Makes the turret loaded at once.
    /// </summary>
    public void refresh() {
        time = 0f;
    }
    /// <summary>
    /// Fires toward ship.paokong.dajidian, but first refuses if the horizontal direction to that
    /// point is more than jj degrees from the parent's forward.
    /// </summary>
    public bool kaipao2(GameEntity entity) {
        Vector3 target = ship.paokong.dajidian;
        Vector3 D = transform.parent.forward;
        Vector3 T = target - transform.position;
        T.y = 0;
        T = T.normalized;
        float jd = Mathf.Acos(Vector3.Dot(D, T) / (D.magnitude * T.magnitude)) * Mathf.Rad2Deg;
        if (jd > jj) {
            return false;
        }
        // Flight time and scatter grow linearly with distance up to max_distance. With
        // max_distance 100, distance 50, paodan_time 4 and offset 2, flight time is about 2 s
        // (within 5 percent) and scatter is 1.
        if (time <= 0 && f == 0) {
            float juli = Vector2.Distance(new Vector2(target.x, target.z), new Vector2(transform.position.x, transform.position.z));
            float time_ = Mathf.Lerp(0, paodan_time, juli / max_distance) * UnityEngine.Random.Range(0.95f, 1.05f);
            float ps = Mathf.Lerp(0, offset, juli / max_distance);
            for (int i =0; i < paokou.Length; i++) {
                Vector3 posi = paokou[i].position;
                float xx = paokou[i].position.x - transform.position.x;
                float yy = paokou[i].position.z - transform.position.z;
                // Without game.ai no shells are spawned here, and the shot is only reported after
                // the loop.
                if (!game.ai) {
                    continue;
                }else{
                    GameObject p = GameController.instance.getPaodan(posi);
                    
                    // Damage is a random value between min_dam and max_dam times (1 +
                    // buff_damage), floored, then multiplied by 1.5 with probability baojilv. For
                    // example, 14.7 with buff 0.2 gives 17, or 25.5 on a critical.
                    float shanghai = Mathf.Floor(UnityEngine.Random.Range(min_dam, max_dam) * (ship.buff_damage + 1));
                    if (UnityEngine.Random.Range(0f, 1f) <= baojilv) {
                        shanghai *= 1.5f;
                    }
                    // Each barrel's shell aims at the target plus that barrel's offset times
                    // jiange, so the salvo lands in the barrels' own layout, scaled up.
                    p.GetComponent<paodan>().go(posi, target + new Vector3(xx, 0, yy)*jiange, time_, ps, shanghai);
                    p.GetComponent<paodan>().ship = ship.transform;
                    p.GetComponent<paodan>().team = ship.team;
                }
            }
            // In reported mode the timer is set one second past reload_time, and onFire for this
            // turret then resets it to reload_time.
            if (!game.ai) {
                game.addFire(entity.en, num - 1);
                time = reload_time + 1;
            } else {
                time = reload_time;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Fires like kaipao2 but without the arc check; outside low mode it adds muzzle flash and
    /// camera shake, and it plays a fire sound per barrel.
    /// </summary>
    public bool kaipao(GameEntity entity) {
        if (time <= 0 && f == 0) {
            Vector3 target = ship.paokong.dajidian;
            float juli = Vector2.Distance(new Vector2(target.x, target.z), new Vector2(transform.position.x, transform.position.z));
            float time_ = Mathf.Lerp(0, paodan_time, juli/ max_distance) * UnityEngine.Random.Range(0.95f, 1.05f);
            float ps = Mathf.Lerp(0, offset, juli/ max_distance);
            for (int i =0; i < paokou.Length; i++) {
                Vector3 posi = paokou[i].position;
                float xx = paokou[i].position.x - transform.position.x;
                float yy = paokou[i].position.z - transform.position.z;
                if (!game.ai)
                {
                    continue;
                }
                else {
                    GameObject p = GameController.instance.getPaodan(posi);
                    
                    float shanghai = Mathf.Floor(UnityEngine.Random.Range(min_dam, max_dam) * (ship.buff_damage + 1));
                    if (UnityEngine.Random.value <= baojilv) {
                        shanghai *= 1.5f;
                    }
                    if (!game.low) {
                        penhuo.SetActiveRecursively(true);
                        Camera.main.GetComponent<cameraShake>().Shake(1);
                    }
                    p.GetComponent<paodan>().go(posi, target + new Vector3(xx, 0, yy)*jiange, time_, ps, shanghai);
                    p.GetComponent<paodan>().ship = ship.transform;
                    p.GetComponent<paodan>().team = ship.team;
                    AudioManager.Instance.Fire();
                }
            }
            if (!game.ai) {
                game.addFire(entity.en, num - 1);
                time = reload_time + 1;
            } else {
                time = reload_time;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Acts only when both the entity and the turret number match this turret: it restarts the
    /// reload and plays the firing effects, and the sound plays only for the player's entity.
    /// </summary>
    public void onFire(KBEngine.Entity en, int num) {
        if (en == ship.GetComponent<GameEntity>().en && num == this.num) {
            time = reload_time;
            Camera.main.GetComponent<cameraShake>().Shake(1);
            penhuo.SetActiveRecursively(true);
            if (en.isPlayer())
            {
                AudioManager.Instance.Fire();
            }
        }
    }
    /// <summary>
    /// Same nearest-angle choice as in pao: returns a or b, whichever is closer to c around the
    /// circle.
    /// </summary>
    float suan(float a, float b, float c) {
        float aq = Mathf.Min(Mathf.Abs(a - c), Mathf.Abs(360 - Mathf.Abs(a - c)));
        float bq = Mathf.Min(Mathf.Abs(b - c), Mathf.Abs(360 - Mathf.Abs(b - c)));
        if (aq < bq) {
            return a;
        }
        return b;
    }
    /// <summary>
    /// Turns the turret toward position at palstance degrees per second, confined to the arc, and
    /// updates mubiao, f and tu_position; pao calls it once per frame.
    /// </summary>
    public void LookAt(Vector3 position) {
        float lei = transform.localEulerAngles.y;
        // The target is lifted to the turret's height so only yaw changes. This instant rotation
        // is a probe whose yaw f is read back and usually overwritten.
        transform.LookAt(position + new Vector3(0, transform.position.y - position.y, 0));
        float f = transform.localEulerAngles.y;
        // Target outside the arc: clamp to the nearer limit, jj or 360-jj, and turn toward it.
        if (f > jj && f < 360 - jj) {
            if (Mathf.Abs(f - jj) < Mathf.Abs(360 - jj - f)) {
                transform.localEulerAngles = new Vector3(0, jj, 0);
            } else {
                transform.localEulerAngles = new Vector3(0, 360 - jj, 0);
            }
            f = transform.localEulerAngles.y;
            if (f < 0) {
                f += 360;
            }
            float p = f;
            // Steps only if more than one frame's turn remains both ways around; otherwise the
            // clamped yaw set above stands.
            if (Mathf.Abs(lei - f) > palstance*Time.deltaTime && Mathf.Abs(360 - Mathf.Abs(lei - f)) > palstance*Time.deltaTime) {
                float a = lei - palstance * Time.deltaTime;
                float b = lei + palstance * Time.deltaTime;
                p = suan(a, b, f);
                // The arc excludes 180 degrees, so moving between its two halves must pass through
                // 0. Going from the jj side to the 360-jj side, yaw decreases; going the other
                // way, it increases.
                if (f >= 360 - jj && lei <= jj) {
                    p = lei - palstance * Time.deltaTime;
                } else if (f <= jj && lei >= 360 - jj) {
                    p = lei + palstance * Time.deltaTime;
                }
                transform.localEulerAngles = new Vector3(0, p, 0);
            }
            // mubiao becomes the point along the turret's actual heading at the target's distance,
            // and f is set to float.MaxValue so firing stays blocked.
            Vector3 dd = new Vector3(Mathf.Sin(p* Mathf.Deg2Rad), 0, Mathf.Cos(p* Mathf.Deg2Rad)).normalized* Vector3.Distance(transform.position, position);
            if ((p - lei) > 0) {
                tu_position.x = Mathf.Lerp(Screen.width / 2, 0, this.f/ max_time);
            } else {
                tu_position.x = Mathf.Lerp(Screen.width / 2, Screen.width, this.f/ max_time);
            }
            mubiao = transform.position + dd;
            this.f = float.MaxValue;
            return;
        }
        // The target is reachable but more than one step away, so the turret turns one step and f
        // becomes the remaining angle over palstance. With jj 140, palstance 30 and a step of 0.6,
        // going from lei 10 toward 350 moves to 9.4 and leaves 19.4 degrees, so f is about 0.65 s.
        if (Mathf.Abs(lei - f) > palstance*Time.deltaTime && Mathf.Abs(360 - Mathf.Abs(lei - f)) > palstance*Time.deltaTime) {
            float a = lei - palstance * Time.deltaTime;
            float b = lei + palstance * Time.deltaTime;
            float k = suan(a, b, f);
            if (f >= 360 - jj && lei <= jj) {
                k = lei - palstance * Time.deltaTime;
                this.f = (k + 360 - f)/palstance;
            } else if (f <= jj && lei >= 360 - jj) {
                k = lei + palstance * Time.deltaTime;
                this.f = (f + 360 - k)/palstance;
            } else {
                this.f = (f - k)/palstance;
            }
            this.f = Mathf.Abs(this.f);
            transform.localEulerAngles = new Vector3(0, k, 0);
            Vector3 dd = new Vector3(Mathf.Sin(k* Mathf.Deg2Rad), 0, Mathf.Cos(k* Mathf.Deg2Rad)).normalized* Vector3.Distance(transform.position, position);
            mubiao = transform.position + dd;
            // The marker moves left when yaw increases and right when it decreases, reaching the
            // edge when the remaining time equals a full turn.
            if ((k - lei) > 0) {
                tu_position.x = Mathf.Lerp(Screen.width / 2, 0, this.f/max_time);
            } else {
                tu_position.x = Mathf.Lerp(Screen.width / 2, Screen.width, this.f/max_time);
            }
            return;
        }
        // Within one step: the instant LookAt rotation is kept and the turret counts as aligned.
        mubiao = position;
        tu_position.x = Screen.width / 2;
        this.f = 0f;
    }
    /// <summary>
    /// Turns the same way as LookAt but toward pp, while mubiao reports position unchanged.
    /// </summary>
    public void LookAt2(Vector3 position, Vector3 pp) {
        float lei = transform.localEulerAngles.y;
        transform.LookAt(pp + new Vector3(0, transform.position.y - pp.y, 0));
        float f = transform.localEulerAngles.y;
        if (f > jj && f < 360 - jj) {
            if (Mathf.Abs(f - jj) < Mathf.Abs(360 - jj - f)) {
                transform.localEulerAngles = new Vector3(0, jj, 0);
            } else {
                transform.localEulerAngles = new Vector3(0, 360 - jj, 0);
            }
            f = transform.localEulerAngles.y;
            if (f < 0) {
                f += 360;
            }
            float p = f;
            if (Mathf.Abs(lei - f) > palstance*Time.deltaTime && Mathf.Abs(360 - Mathf.Abs(lei - f)) > palstance*Time.deltaTime) {
                float a = lei - palstance * Time.deltaTime;
                float b = lei + palstance * Time.deltaTime;
                p = suan(a, b, f);
                if (f >= 360 - jj && lei <= jj) {
                    p = lei - palstance * Time.deltaTime;
                } else if (f <= jj && lei >= 360 - jj) {
                    p = lei + palstance * Time.deltaTime;
                }
                transform.localEulerAngles = new Vector3(0, p, 0);
            }
            if ((p - lei) > 0) {
                tu_position.x = Mathf.Lerp(Screen.width / 2, 0, this.f/ max_time);
            } else {
                tu_position.x = Mathf.Lerp(Screen.width / 2, Screen.width, this.f/ max_time);
            }
            mubiao = position;
            this.f = float.MaxValue;
            return;
        }
        if (Mathf.Abs(lei - f) > palstance*Time.deltaTime && Mathf.Abs(360 - Mathf.Abs(lei - f)) > palstance*Time.deltaTime) {
            float a = lei - palstance * Time.deltaTime;
            float b = lei + palstance * Time.deltaTime;
            float k = suan(a, b, f);
            if (f >= 360 - jj && lei <= jj) {
                k = lei - palstance * Time.deltaTime;
                this.f = (k + 360 - f)/palstance;
            } else if (f <= jj && lei >= 360 - jj) {
                k = lei + palstance * Time.deltaTime;
                this.f = (f + 360 - k)/palstance;
            } else {
                this.f = (f - k)/palstance;
            }
            this.f = Mathf.Abs(this.f);
            transform.localEulerAngles = new Vector3(0, k, 0);
            mubiao = position;
            if ((k - lei) > 0) {
                tu_position.x = Mathf.Lerp(Screen.width / 2, 0, this.f/max_time);
            } else {
                tu_position.x = Mathf.Lerp(Screen.width / 2, Screen.width, this.f/max_time);
            }
            return;
        }
        mubiao = position;
        tu_position.x = Screen.width / 2;
        this.f = 0f;
    }
    /// <summary>
    /// Drops this turret's event registrations.
    /// </summary>
    void OnDestroy() {
        KBEngine.Event.deregisterOut(this);
    }
	void Update () {
        // Counts down without a floor, so time goes negative while the turret waits loaded.
        time -= Time.deltaTime;
	}
}
