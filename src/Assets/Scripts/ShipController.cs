/*
 * Moves one ship each frame. It takes a steering value and a throttle from player input (the move
 * vector and the W/S keys) or from a built-in AI that picks the nearest living ship in its target
 * list, then yaws the ship and pushes it along its forward axis inside a square map. Init
 * registers a ShipItem with the GameController, puts it in the ally or enemy list and sets the
 * friend flag and en, which Start reads. findTarget then points targets at the opposing list.
 * Ships with neither isPlayer nor ai only mirror their GameEntity. Low_Update is a reduced
 * movement path used when the controller's low flag is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShipController : MonoBehaviour
{
    public float max_speed = 10f;
    public float max_angle_speed = 10f;
    public float max_attack_distance = 100f;
    /// <summary>
    /// isEnemiesNearBy adds the other ship's detected_distance to this ship's be_detected_distance,
    /// so with the defaults the sighting range is 10 + 80 = 90 units.
    /// </summary>
    public float detected_distance = 10f;
    public float be_detected_distance = 80f;
    public string alone_id;
    public bool ai;
    public float speed;
    public string type;
    public bool faxian;
    public Vector3 fangx;
    public Transform target;
    public Transform tou;
    /// <summary>
    /// Set to 20 by collisions. While it is above zero, the AI throttles in reverse, and each frame
    /// adds speed * deltaTime to it.
    /// </summary>
    public float daotui;
    /// <summary>
    /// Either 1 or -1, picked at random in Start. The AI uses it as the side to try first when
    /// something blocks the way, and as the tie-breaker when the target is exactly behind.
    /// </summary>
    public float zuo = 1f;
    public float attack_distance = 30f;
    int l1;
    int l2;
    /// <summary>
    /// Built in Start from the qiang, Constant.shan, team1 and team2 layers. Every obstacle sphere
    /// cast uses ll.
    /// </summary>
    int ll;
    public int team;
    public int id;
    public float max_dam;
    public float min_dam;
    public float yulei_dam;
    public float reload_time;
    public float yulei_reload_time;
    public float offset;
    public float baojilv;
    public float paodan_time;
    public float max_hp;
    float dead_time = 5f;
    public float yulei_dispear_time;
    public float yulei_fudong;
    public bool flow = true;
    public GameObject left_p;
    public GameObject right_p;
    public GameObject forward_p;
    public int yulei_num;
    public int dang;
    /// <summary>
    /// Holds the fractions of max_speed for each dang value: -0.5, 0, 0.5, 1. dang is clamped to
    /// 0..3 before it indexes this array. For example, with max_speed 10 and dang 2 the target
    /// speed is 5.
    /// </summary>
    float[] dangwei;
    public float huandang_time;
    float jiaodu;
    float last_jiaodu;
    float time;
    float z_time;
    public Vector3 velocity;
    public float hp;
    /// <summary>
    /// x is the steering input and y is a one-shot throttle step. Update and Low_Update clear y
    /// after reading it, so each step counts once.
    /// </summary>
    public Vector2 move;
    public int kills;
    public int death;
    public int damage;
    public pao paokong;
    public Transform hp_position;
    Camera ca;
    public Texture2D blood_red;
    public Texture2D blood_black;
    public Texture2D blood_blue;
    Renderer[] meshs;
    public bool detected;
    /// <summary>
    /// Steering amount in the range -1..1. For the player it ramps at zhuan_su per second. The AI
    /// sets it directly to -1, 0 or 1.
    /// </summary>
    public float zuoyou;
    GameController game;
    public ShipItem item;
    public bool isPlayer;
    GameObject tx;
    bool is_wudi;
    public GameObject wudi;
    public float buff_speed;
    public float buff_damage;
    public bool friend;
    public bool is_target;
    /// <summary>
    /// Percentage chance, between 10 and 30, that the AI picks half reverse speed when it re-rolls
    /// its speed in attack range. It only applies when game.ai is off.
    /// </summary>
    float houtui_jilv;
    void Awake()
    {
        // relive and Update use paokong without a null check.
        paokong = GetComponentInChildren<pao>();
        houtui_jilv = UnityEngine.Random.Range(10f, 30f);
    }
    void random()
    {
        jiaodu = Random.Range(0.7f, 1.5f);
        z_time = time = Random.Range(1f, 1.5f);
        // Euler angles come back in 0..360. This shifts them into -180..180, so 350 becomes -10.
        last_jiaodu = transform.eulerAngles.x;
        if (last_jiaodu > 180f)
        {
            last_jiaodu -= 360f;
        }
    }
    public void buff(int type)
    {
        if (type == 3)//增加移动速度
        {
            if (isPlayer)
            {
                game.ui.sudu.on(30);
            }
            // The 0.3 is added to max_speed only when no speed buff is running. A second pickup
            // restarts the 30-second coroutine instead of stacking. For example, 10 becomes 10.3,
            // and another pickup keeps it at 10.3 with a fresh timer.
            if (buff_speed == 0)
            {
                
                max_speed += 0.3f;
                buff_speed = 0.3f;
            }
            else
            {
                // Stopping by string name matches the string-based StartCoroutine below. Without
                // the stop, two timers would each subtract 0.3.
                StopCoroutine(("BuffSpeed"));
            }
            StartCoroutine(("BuffSpeed"));
        }
        if (type == 2)//增加攻击力
        {
            if (isPlayer)
            {
                game.ui.gongji.on(30);
            }
            // This method only sets buff_damage and restarts its timer. Nothing here scales
            // damage.
            if (buff_damage == 0)
            {             
                buff_damage = 0.3f;

            }
            else 
            {
                StopCoroutine(("BuffDamage"));
            }
            StartCoroutine(("BuffDamage"));
        }
        if (type == 1)//回血
        {
            // Heals half of max_hp, capped at max_hp. For example, with max_hp 100 and hp 70, hp
            // goes to 120 and is clamped to 100.
            hp += max_hp / 2f;
            if (hp > max_hp)
            {
                hp = max_hp;
            }
        }
    }
    IEnumerator BuffSpeed()
    {
        yield return new WaitForSeconds( 30f);
        buff_speed = 0;
        // Takes back the 0.3 that buff added.
        max_speed -= 0.3f;
    }
    IEnumerator BuffDamage()
    {
        yield return new WaitForSeconds(30f);
        buff_damage = 0;
    }
    /// <summary>
    /// Returns the hp actually removed, which is never more than what remained. For example, with
    /// hp 20 and t 50, hp becomes 0, die runs and 20 is returned. A ship already at zero returns 0
    /// and does not call die again.
    /// </summary>
    public float dam(float t)
    {
        if (hp <= 0f)
        {
            return 0;
        }
        float k = hp;
        hp -= t;
        if (hp <= 0)
        {
            hp = 0;
            die();
        }
        return k - hp;
    }
    /// <summary>
    /// Sets renderer visibility even for friendly ships and leaves detected untouched, unlike
    /// xianshi.
    /// </summary>
    public void xianshi2(bool t)
    {
        if (meshs == null)
        {
            // The renderer list is collected lazily on first use because this can run from Init
            // before Start caches it.
            meshs = this.GetComponentsInChildren<Renderer>();
        }
        if (wudi != null)
        {
            // The wudi effect shows only while the ship is both invulnerable and visible.
            wudi.SetActiveRecursively(is_wudi && t);
        }
        foreach (var p in meshs)
        {
            p.enabled = t;
        }
    }
    public void xianshi(bool t)
    {
        // detected is recorded before the friend check, so friendly ships still track detection
        // while their renderers stay as they are.
        detected = t;
        if (meshs == null)
        {
            meshs = this.GetComponentsInChildren<Renderer>();
        }
        if (friend)
        {
            return;
        }
        if (wudi != null)
        {
            wudi.SetActiveRecursively(is_wudi && t);
        }
        foreach (var p in meshs)
        {
            p.enabled = t;
        }
    }
    /// <summary>
    /// The parameter type hides the string field of the same name. Type 2 puts the ship in the
    /// enemy list, and any other value puts it in the ally list.
    /// </summary>
    public void Init(int type)
    {
        game = GameController.instance;
        item = new ShipItem();
        this.id = game.getShipId();
        game.ships[id] = item;
        item.ship = this;
        item.icon = game.ui.new_icon(type, this.type);
        // Only type 0 gets the left, right and forward pieces. They sit on tou at one shared local
        // offset and start hidden. The non-AI branch of Update switches them on and off.
        if (type == 0)
        {
            left_p = Instantiate(Resources.Load("mianpian/left")) as GameObject;
            right_p = Instantiate(Resources.Load("mianpian/right")) as GameObject;
            forward_p = Instantiate(Resources.Load("mianpian/forward")) as GameObject;
            left_p.transform.parent = tou;
            right_p.transform.parent = tou;
            forward_p.transform.parent = tou;
            forward_p.transform.localPosition = left_p.transform.localPosition = right_p.transform.localPosition = new Vector3(0f, 0.01f, 0);
            forward_p.transform.localEulerAngles = right_p.transform.localEulerAngles = left_p.transform.localEulerAngles = Vector3.zero;
            forward_p.active = right_p.active = left_p.active = false;
        }
        // The wudi effect object is created only when game.ai is off.
        if (!game.ai)
        {
            wudi = Instantiate(Resources.Load("Texiao/wudi")) as GameObject;
            wudi.transform.parent = this.transform;
            wudi.SetActiveRecursively(false);
            wudi.transform.localEulerAngles = Vector3.zero;
            wudi.transform.localPosition = Vector3.zero;
        }
        zuoyou = 0;
        en = GetComponent<GameEntity>();
        if (GetComponent<ShipAnimation>() == null)
        {
            gameObject.AddComponent<ShipAnimation>();
        }
        if (isPlayer)
        {
            if (yulei_reload_time <= 0)
            {
                game.ui.yulei_button.active = false;
            }
        }
        // In game.ai mode every ship starts on team 0. Type 2 ships are moved to team 1 below, and
        // Start picks the physics layer from this value.
        if (game.ai)
        {
            team = 0;
        }
        friend = true;
        if (type == 2)
        {
            game.enemy_ships.Add(item);
            friend = false;
            if (game.ai)
            {
                team = 1;
            }
            // Enemies start visible only in freshman mode, and hidden otherwise. Allies start
            // hidden only when game.receive is set.
            if (game.freshman)
            {
                xianshi(true);
            }
            else
            {
                xianshi(false);
            }
        }
        else
        {
            game.ally_ships.Add(item);            
            if (game.receive)
            {
                xianshi(false);
            }
            else
            {
                xianshi(true);
            }
        }
        if (type != 0)
        {
            // Ships other than type 0 get a health bar labelled with their name minus the player_
            // prefix.
            game.ui.addXuetiao(this, name.Replace("player_", string.Empty));
        }
        if (!game.ai)
        {
            // When game.ai is off and the controller counts six or more ships, it is told to find
            // targets.
            if (game.ship_count >= 6)
            {
                game.FindTargets();
            }
        }
    }
    public GameEntity en;
    public void findTarget()
    {
        // A ship in the enemy list targets the ally list, and any other ship targets the enemy
        // list. targets shares the list object, so later adds and removes show up here.
        if (!game.enemy_ships.Contains(item))
        {
            targets = game.enemy_ships;
        }
        else
        {
            targets = game.ally_ships;
        }
    }
    void OnDestroy()
    {
        if (item != null)
        {
            // The ship's item is removed from both lists because OnDestroy does not check which
            // one holds it.
            game.enemy_ships.Remove(item);
            game.ally_ships.Remove(item);
            if (item.icon != null)
            {
                game.ui.ShipDestory(item.icon.gameObject);
            }
        }
    }
    void Start()
    {
        rigidbody.drag = 10f;
        game = GameController.instance;
        speed = 0;
        dang = 1;
        velocity = Vector3.zero;
        hp = max_hp;
        ca = Camera.main;
        daotui = 0;
        // Random.Range with ints excludes the upper bound, so this is an even chance of -1.
        if (Random.Range(0,10000)%2==1)
        {
            zuo = -1;
        }
        l1 = 1 << LayerMask.NameToLayer("qiang");
        l2 = 1 << LayerMask.NameToLayer(Constant.shan);
        // Team 1 goes on the team1 layer. Any other team value goes on team2.
        if (team == 1)
        {
            gameObject.layer = LayerMask.NameToLayer("team1");
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("team2");
        }
        ll = l1 | l2 | 1 << LayerMask.NameToLayer("team2") | 1 << LayerMask.NameToLayer("team1");
        dangwei = new float[5];
        dangwei[0] = -0.5f;
        dangwei[1] = 0F;
        dangwei[2] = 0.5f;
        dangwei[3] = 1f;
        random();
        if (en != null)
        {
            // Gives the entity a back-reference to this controller.
            en.en.ship = this;
        }
        // zhuan_su is max_angle_speed / 5 clamped to 1..2. For example, 10 gives 2 and 3 gives 1.
        // It is the per-second ramp rate of zuoyou.
        zhuan_su = max_angle_speed / 5f;
        if (zhuan_su > 2f)
        {
            zhuan_su = 2f;
        }
        if (zhuan_su < 1)
        {
            zhuan_su = 1;
        }

        // In low mode no wake effects are built, ps stays null and meshs is not cached here. Low
        // mode never reaches ztgaibian, which walks ps.
        if (game.low)
        {
            return;
        }
        tx = new GameObject("texiao");
        tx.transform.parent = transform;
        tx.transform.localPosition = Vector3.zero;
        tx.transform.localEulerAngles = Vector3.zero;
        var t = Instantiate(game.ship_foward) as GameObject;
        t.transform.parent = tx.transform;
        t.transform.localPosition = new Vector3(0, 0, GetComponent<BoxCollider>().size.z / 2f);
        if (tou != null)
        {
            t.transform.position = tou.position;
        }
        // The bow spray angle grows with the collider's width. Lerp clamps its t, so a width of
        // 1.5 gives 37.5 degrees, and any width of 3 or more gives 60. The two forward effects use
        // +cc and -cc.
        float cc = Mathf.Lerp(15f, 60, GetComponent<BoxCollider>().size.x / 3f);
        t.transform.localEulerAngles = new Vector3(0, cc, 0);
        t = Instantiate(game.ship_foward) as GameObject;
        t.transform.parent = tx.transform;
        t.transform.localPosition = new Vector3(0, 0, GetComponent<BoxCollider>().size.z / 2f);
        if (tou != null)
        {
            t.transform.position = tou.position;
        }
        t.transform.localEulerAngles = new Vector3(0, -cc, 0);
        t = Instantiate(game.ship_back) as GameObject;
        t.transform.parent = tx.transform;
        t.transform.localEulerAngles = Vector3.zero;
        // The stern effect sits one unit forward of the collider's back face and slightly below
        // the waterline.
        t.transform.localPosition = new Vector3(0, -0.1f, -GetComponent<BoxCollider>().size.z / 2f+1);

        ps = tx.GetComponentsInChildren<ParticleSystem>();
        foreach (var p in ps)
        {
            // Emission starts in whatever state tx_play holds, and ztgaibian corrects it when the
            // state changes.
            p.enableEmission = tx_play;
        }
        meshs = this.GetComponentsInChildren<Renderer>();
    }
    List<ShipItem> targets;
    public bool isEnemiesNearBy(int p)
    {
        if (targets == null)
        {
            return false;
        }
        foreach (var s in targets)
        {
            if (s.ship.hp<=0)
            {
                continue;
            }
            if (Vector3.Distance(s.ship.transform.position, transform.position) <= s.ship.detected_distance + be_detected_distance+p)
            {
                if (!Physics.Linecast(transform.position + Vector3.up * 3, s.ship.transform.position + Vector3.up * 3, 1 << LayerMask.NameToLayer(Constant.shan)))
                {
                    return true;
                }                
            }
        }
        return false;
    }
    Transform null_target;
    IEnumerator Wudi(float time)
    {
        yield return new WaitForSeconds(time);
        // Ends the invulnerability that relive started.
        this.is_wudi = false;
        wudi.SetActiveRecursively(false);
    }
    float xianshi_time;
    void ztgaibian()
    {
        // Emission should be on when the ship is seen or friendly and moving forward faster than
        // 0.5. The particle systems are touched only when that result differs from tx_play.
        if (((detected | friend) & speed > 0.5) != tx_play)
        {
            tx_play = (detected | friend) & speed > 0.5;
            foreach (var p in ps)
            {
                p.enableEmission = tx_play;
            }
        }
    }
    void Update()
    {
        // Low mode runs the reduced update. Once hp reaches zero, it loads the Loading scene with
        // low_main as the next scene.
        if (game.low)
        {
            Low_Update();
            if (hp <= 0)
            {
                Saber.Scenes.SceneManager.GetInstance().SetSceneParams("Loading", new System.Collections.Hashtable{
					{"Scene","low_main"}
				});
             
                Application.LoadLevel("Loading");
            }
            return;
        }
        if (!game.ui.start)
        {
            return;
        }
        if (en != null)
        {
            // When a GameEntity exists, it overrides the local hp, max_hp and score fields every
            // frame.
            hp = en.hp;
            max_hp = en.max_hp;
            kills = (int)en.en.getDefinedProperty("kills");
            death = (int)en.en.getDefinedProperty("death");
            damage = (int)en.en.getDefinedProperty("damage");
        }
        // A dead ship, or a match whose time has run out, drops its input and stops firing.
        if (hp <= 0 || game.time <= 0)
        {
            move = Vector2.zero;
            paokong.fire_down = false;
            return;
        }
        if (game.freshman && game.fresh_step < 2)
        {
            return;
        }
        // A mirrored ship does no steering of its own. It derives velocity from the position
        // change since the last frame. speed is the entity's move speed times 10, made negative
        // when that motion points more than 90 degrees away from forward, so the wake effect stops
        // while reversing.
        if (!isPlayer && !ai)
        {
            velocity = transform.position - pp;
            speed = en.move_speed.magnitude * 10;
            if (Vector3.Angle(en.move_speed, transform.forward) > 90)
            {
                speed = -speed;
            }
            ztgaibian();
            pp = transform.position;
            float mm = float.MaxValue;
            // Picks the nearest target with hp above zero. Dead ships are skipped even when they
            // are closer.
            foreach (var s in targets)
            {
                float at = Vector3.Distance(s.ship.transform.position, transform.position);
                if (at < mm && s.ship.hp > 0)
                {
                    mm = at;
                    target = s.ship.transform;
                }
            }
            return;
        }
        ztgaibian();
        float a;
        float m;
        float angle;
        float rs = 0;
        if (ai)
        {
            if (game.freshman)
            {
                return;
            }
            // When all targets are dead, target keeps its previous value. When the list is null or
            // empty, a placeholder object created at the world origin is used instead.
            if (targets != null && targets.Count > 0)
            {
                float mi = float.MaxValue;
                foreach (var s in targets)
                {
                    float at = Vector3.Distance(s.ship.transform.position, transform.position);
                    if (at < mi && s.ship.hp > 0)
                    {
                        mi = at;
                        target = s.ship.transform;
                    }
                }                
            }
            else
            {
                if (null_target == null)
                {
                    null_target = new GameObject("null_target").transform;
                }
                target = null_target;
            }
            // Turrets aim by target selection only and never move.
            if (type.Equals("turrets"))
            {
                return;
            }
            Vector3 fx = transform.forward;
            Vector3 day = (target.position - transform.position).normalized;
            // The y component of forward cross direction is positive when the target lies to the
            // right. Its size is the sine of the angle between them.
            fangx = Vector3.Cross(fx, day);
            float w = fangx.y;
            xianshi_time += Time.deltaTime;
            // Once the accumulated time passes 30 seconds, xianshi(true) is called on every AI
            // frame.
            if (xianshi_time > 30)
            {
                xianshi(true);
            }
            // While daotui is above zero, the ship backs up until a 5.5-radius probe finds nothing
            // within 15 units ahead. Then both daotui and the reverse throttle are cleared.
            if (daotui>0)
            {
                m = -1;
                Ray r = new Ray(transform.position + Vector3.up * 0.1f, transform.forward);
                if (!Physics.SphereCast(r, 5.5f, 15, ll))
                {
                    daotui = 0;
                    m = 1;
                }
            }
            else
            {
                m = 1f;
            }
            zhuanwan_time -= Time.deltaTime;
            // Steering is re-decided only when the timer runs out, and zhuanwan is reused in
            // between. In game.ai mode the timer is refilled only when an obstacle is found, so
            // with a clear path it stays at or below zero and is re-decided every frame.
            if (zhuanwan_time <= 0)
            {
                if (!game.ai)
                {
                    zhuanwan_time = UnityEngine.Random.Range(0.5f, 1.5f);
                }
                a = 0;
                Ray r = new Ray(transform.position, transform.forward);
                RaycastHit rch;
                // Something lies within 30 units ahead. The AI probes 30 degrees toward the zuo
                // side and turns that way if it is clear, or the other way if it is blocked too.
                if (Physics.SphereCast(r, 5.5f, out rch, 30, ll))
                {
                    if (game.ai)
                    {
                        zhuanwan_time = UnityEngine.Random.Range(2f, 3f);
                    }
                    Quaternion p = Quaternion.Euler(0, 30 * zuo, 0);
                    Vector3 ap = p * transform.forward;
                    r = new Ray(transform.position, ap);
                    if (Physics.SphereCast(r, 5.5f, 30, ll))
                    {
                        a = -zuo;
                    }
                    else
                    {
                        a = zuo;
                    }
                }
                else
                {
                    r = new Ray(transform.position, (target.position - transform.position).normalized);
                    // fx and day both have length 1, so this is the angle to the target in
                    // degrees, from 0 to 180.
                    angle = Mathf.Acos(Vector3.Dot(fx, day) / (fx.magnitude * day.magnitude)) * Mathf.Rad2Deg;
                    // Inside attack_distance the AI holds the target abeam at 90 degrees, with
                    // hysteresis. Coming within 3 degrees of 90 sets flow, which stops turning
                    // until the angle drifts more than 25 degrees away. Then it turns back and
                    // clears flow. For example, at 120 degrees it turns with a = 1 and keeps
                    // turning until it is within 3 degrees again.
                    if (Vector3.Distance(transform.position, target.position) <= attack_distance)
                    {
                        if (Mathf.Abs(angle - 90) < 3)
                        {
                            flow = true;
                        }
                        if (flow)
                        {
                            if (Mathf.Abs(angle - 90) > 25)
                            {
                                if (angle < 90)
                                {
                                    a = -1;
                                }
                                else
                                {
                                    a = 1;
                                }
                                flow = false;
                            }
                        }
                        else
                        {
                            if (angle < 90)
                            {
                                a = -1;
                            }
                            else
                            {
                                a = 1;
                            }
                        }
                    }
                    else
                    {
                        // Outside attack range the AI heads for the target. When nearly aligned (w
                        // under 0.1), flow is set and it turns only once w passes 0.5. Without
                        // flow it turns by the sign of w. At exactly 180 degrees w is zero, so
                        // -zuo breaks the tie.
                        if (Mathf.Abs(w) < 0.1)
                        {
                            flow = true;
                        }
                        if (flow)
                        {
                            if (w > 0.5)
                            {
                                a = 1;
                                flow = false;
                            }
                            else if (w < -0.5)
                            {
                                a = -1;
                                flow = false;
                            }
                            else
                            {
                                a = 0;
                                if (angle == 180)
                                {
                                    a = -zuo;
                                }
                            }
                        }
                        else
                        {
                            if (w > 0)
                            {
                                a = 1;
                            }
                            else if (w < 0)
                            {
                                a = -1;
                            }
                            else
                            {
                                a = 0;
                                if (angle == 180)
                                {
                                    a = -zuo;
                                }
                            }
                        }
                    }
                    // Predicts this frame's yaw step and cancels the turn if a 50-unit probe along
                    // it hits something. For example, with max_angle_speed 10 and speed at half of
                    // max_speed, the probe is 5 degrees off forward.
                    rs = Mathf.Lerp(0, max_angle_speed, Mathf.Abs(speed) / max_speed) * a;
                    Quaternion p1 = Quaternion.Euler(0, rs, 0);
                    Vector3 ap1 = p1 * transform.forward;
                    r = new Ray(transform.position, ap1);
                    if (Physics.SphereCast(r, 5.5f, 50, ll))
                    {
                        a = 0;
                    }
                }
                zhuanwan = a;
            }
            else
            {
                a = zhuanwan;
            }
        }
        else 
        {
            // Player input: move.x steers, and move.y is consumed as a single gear step.
            m = move.y;
            a = move.x;
            move.y = 0;
        }
        if (ai)
        {
            // In attack range and detected, the AI re-rolls a target speed every 2 to 6 seconds
            // and eases toward it at 20% of max_speed per second. With max_speed 10 that is 2
            // units per second. While backing up (m < 0) it heads for -random_speed / 2 instead.
            if (Vector3.Distance(transform.position, target.position) <= attack_distance && detected)
            {
                if (random_time <= 0)
                {
                    random_time = Random.Range(2f, 6f);
                    if (!game.ai)
                    {
                        if (Random.value * 100 <= houtui_jilv)
                        {
                            random_speed = -max_speed / 2f;
                        }
                        else
                        {
                            random_speed = Random.Range(max_speed / 3f, max_speed);
                        }
                    }
                    else
                    {
                        random_speed = Random.Range(max_speed / 3f, max_speed);
                    }
                }
                else
                {
                    random_time -= Time.deltaTime;
                    if (m > 0)
                    {
                        if (speed > random_speed)
                        {
                            speed -= Time.deltaTime * max_speed * 0.2f;
                        }
                        else
                        {
                            speed += Time.deltaTime * max_speed * 0.2f;
                        }
                    }
                    else
                    {
                        if (speed < -random_speed / 2f)
                        {
                            speed += Time.deltaTime * max_speed * 0.2f;
                        }
                        else
                        {
                            speed -= Time.deltaTime * max_speed * 0.2f;
                        }
                    }
                }
            }else if(ai && game.ai && !detected&&!friend){
                if(speed > 0)
                {
                    speed = 4;
                }
                if(speed < -3)
                {
                    speed = -3;
                }
            }
            else
            {
                // Otherwise it accelerates by the throttle and stays between -max_speed / 2 and
                // max_speed.
                speed += m * Time.deltaTime * max_speed * 0.2f;
                if (speed > max_speed)
                {
                    speed = max_speed;
                }
                if (speed < max_speed / -2f)
                {
                    speed = max_speed / -2f;
                }
            }
            // The yaw update below multiplies by the sign of speed, so flipping a here keeps the
            // turn in the direction the AI chose while it reverses.
            if (speed < 0)
            {
                a = -a;
            }
            zuoyou = a;
        }
        else
        {
            // Tutorial step 3 shows the right piece and waits for a right turn. Once it comes, the
            // ship is driven directly at full speed, turning 4 degrees per second. From step 4 on,
            // the ship stops here.
            if (game.freshman)
            {
                if (game.fresh_step == 3)
                {
                    if (!right_p.active)
                    {
                        right_p.active = true;
                        forward_p.active = false;
                    }
                    if (a <= 0)
                    {
                        return;
                    }
                    else
                    {
                        rs = transform.eulerAngles.y;
                        rs += 4f * Time.deltaTime;
                        transform.eulerAngles = new Vector3(0, rs, 0);
                        dang = 3;
                        speed = max_speed;
                        velocity = transform.forward * speed;
                        transform.position += velocity * Time.deltaTime;
                        return;
                    }
                }
                else if (game.fresh_step >= 4)
                {
                    if (right_p.active)
                    {
                        right_p.active = false;
                    }
                    return;
                }
            }
            // With no steering input zuoyou decays toward 0, and with input it ramps toward +1 or
            // -1. The Min caps each step so it never passes 0 or 1. For example, with zhuan_su 2
            // and a 0.1 s frame, 0.9 becomes 1, not 1.1.
            if (a == 0)
            {
                if (zuoyou > 0)
                {
                    zuoyou -= Mathf.Min(zhuan_su * Time.deltaTime, zuoyou);
                }
                else if (zuoyou < 0)
                {
                    zuoyou += Mathf.Min(zhuan_su * Time.deltaTime, -zuoyou);
                }
            }
            else
            {
                zuoyou += Mathf.Min(zhuan_su * Time.deltaTime, 1f - Mathf.Abs(zuoyou)) * fuhao(a);
            }
            // W and S step the gear at once. Otherwise a throttle step applies only while
            // huandang_time is not positive. FloorToInt turns 0.5 into 0 and -0.5 into -1.
            if (Input.GetKeyDown(KeyCode.W))
            {
                dang++;
                huandang_time = 0;
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                dang--;
                huandang_time = 0;
            }
            else if (m != 0 && huandang_time <= 0)
            {
                dang += Mathf.FloorToInt(m);
                huandang_time = 0.2f;
            }
            if (dang > 3)
            {
                dang = 3;
            }
            if (dang < 0)
            {
                dang = 0;
            }
            // Outside the tutorial, above gear 1 exactly one piece matches the steering direction.
            // At gears 0 and 1 all three are hidden.
            if (!game.freshman)
            {
                if (dang > 1)
                {
                    if (a > 0)
                    {
                        forward_p.active = false;
                        if (!right_p.active)
                        {
                            right_p.active = true;
                        }
                        left_p.active = false;
                    }
                    else if (a < 0)
                    {
                        forward_p.active = false;
                        right_p.active = false;
                        if (!left_p.active)
                        {
                            left_p.active = true;
                        }
                    }
                    else
                    {
                        if (!forward_p.active)
                        {
                            forward_p.active = true;
                        }
                        right_p.active = false;
                        left_p.active = false;
                    }
                }
                else
                {
                    forward_p.active = false;
                    right_p.active = false;
                    left_p.active = false;
                }
            }
            else
            {
                // In the tutorial, steering ramp-up is cancelled and the gear cannot drop below 1.
                zuoyou = 0;
                if (game.fresh_step == 2)
                {
                    if (!forward_p.active)
                    {
                        forward_p.active = true;
                    }
                }
                if (dang<1)
                {
                    dang = 1;
                }
            }            
            // Moves speed toward the gear's target by at most 0.3 * max_speed per second. For
            // example, with max_speed 10, dang 3, speed 4 and a 0.1 s frame, the gap of 6 is
            // clamped to 0.3, so speed becomes 4.3.
            float n = dangwei[dang] * max_speed - speed;
            n = check(n, Time.deltaTime * max_speed * 0.3f);
            speed += n;
        }
        // The turn rate scales with abs(speed) / max_speed up to max_angle_speed degrees per
        // second, so a stopped ship cannot yaw. fuhao treats 0 as positive. The zero branch skips
        // the division when max_speed is 0.
        rs = transform.eulerAngles.y;
        if (max_speed != 0)
      {
            rs += zuoyou * Time.deltaTime * Mathf.Lerp(0, max_angle_speed, Mathf.Abs(speed) / max_speed) * fuhao(speed);
        }       
        else
        {
            rs += zuoyou * Time.deltaTime * 0 * fuhao(speed);
        }
        transform.eulerAngles = new Vector3(0, rs, 0);
        if (daotui>0)
        {
            daotui += speed*Time.deltaTime;
        }
        velocity = transform.forward * speed;
        transform.position += velocity * Time.deltaTime;
        // Keeps the ship inside the square from -map_size to +map_size on x and z, and pins y to
        // the water plane. Only the player is alerted.
        Vector3 v = transform.position;
        bool isbr = false;
        if (Mathf.Abs(v.x) >= game.changjing.map_size)
        {
            isbr = true;
            v.x = game.changjing.map_size * fuhao(v.x);
        }
        if (Mathf.Abs(v.z) >= game.changjing.map_size)
        {
            isbr = true;
            v.z = game.changjing.map_size * fuhao(v.z);
        }
        if (isPlayer && isbr)
        {
            game.ui.border_alarm.On("Border");
        }
        v.y = 0;
        transform.position = v;
    }
    Vector3 pp;
    /// <summary>
    /// Clamps a to the range -b..b. The callers pass a non-negative b.
    /// </summary>
    float check(float a, float b)
    {
        float c = Mathf.Abs(a);
        if (c < b)
        {
            return a;
        }
        else
        {
            if (a < 0)
            {
                return -b;
            }
            else
            {
                return b;
            }
        }
    }
    /// <summary>
    /// Sign of a, with 0 treated as positive.
    /// </summary>
    float fuhao(float a)
    {
        if (a < 0)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }    
    /// <summary>
    /// While touching the Constant.shan layer: if something is still within 15 units ahead, daotui
    /// is set so the AI backs away, otherwise it is cleared. Speed is zeroed and the rigidbody is
    /// nudged away from the first contact point at unit speed.
    /// </summary>
    void OnCollisionStay(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.layer == LayerMask.NameToLayer(Constant.shan))
        {
            Ray r = new Ray(transform.position + Vector3.up * 0.1f, transform.forward);
            if (Physics.SphereCast(r, 5.5f, 15, ll))
            {
                daotui = 20f;
            }
            else
            {
                daotui = 0;
            }
            if (isPlayer)
            {
                game.ui.border_alarm.On("Collision");
            }
            velocity = Vector3.zero;
            rigidbody.velocity = (transform.position - collisionInfo.contacts[0].point).normalized;
            speed = 0;
        }
    }
    void OnCollisionEnter(Collision collisionInfo)
    {
        // The offset to the contact is not normalized, so the 0.8 test depends on distance as well
        // as direction. A contact 2 units straight ahead gives 2 and sets daotui.
        if (Vector3.Dot(transform.forward, collisionInfo.contacts[0].point - transform.position) > 0.8)
        {
            daotui = 20f;
        }
        else
        {
            daotui = 0;
        }
    }
    void OnCollisionExit()
    {
        // Clears any spin left by the collision unless the body is kinematic.
        if (!rigidbody.isKinematic)
        {
            rigidbody.angularVelocity = Vector3.zero;
        }
    }
    public void die()
    {
        // Only in game.ai mode does death animate, notify the controller and destroy the object:
        // after 1 second for turrets and 5 seconds for others. The map icon is hidden in every
        // mode.
        if (game.ai)
        {
            GetComponent<ShipAnimation>().die();
            game.die(this);
            if (type.Contains("turrets"))
            {
                StartCoroutine(WaitandDo(1f));
            }
            else
            {
                StartCoroutine(WaitandDo(5f));
            }
        }
        item.icon.GetComponent<UISprite>().enabled = false;
    }
    float zhuanwan_time;//转弯时间
    float zhuanwan;//方向
    float random_speed;//随机速度
    float random_time;//随机时间 
    ParticleSystem[] ps;
    public bool tx_play; 
    /// <summary>
    /// Resets control state, hides the ship until it is detected again and grants 5 seconds of
    /// invulnerability. hp is not set here.
    /// </summary>
    public void relive()
    {
        rigidbody.isKinematic = false;
        move = Vector2.zero;
        paokong.fire = false;
        dang = 1;
        huandang_time = 0;
        speed = 0;
        xianshi(false);
        item.icon.GetComponent<UISprite>().enabled = true;
        paokong.relive();
        StartCoroutine(Wudi(5f));
        // The wudi effect is shown only if the ship is currently detected.
        wudi.SetActiveRecursively(detected);
        is_wudi = true;
    }
    IEnumerator WaitandDo(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
    float zhuan_su;
    /// <summary>
    /// Reduced version of Update's steering and speed rules. It has no obstacle probes, no
    /// detection timing, no turret or tutorial handling, no map clamp and no placeholder target, so
    /// target must already be set for AI ships.
    /// </summary>
    void Low_Update()
    {
        float a;
        float m = 0;
        if (ai)
        {
            Vector3 fx = transform.forward;
            Vector3 day = (target.position - transform.position).normalized;
            fangx = Vector3.Cross(fx, day);
            float w = fangx.y;
            m = 1f;
            zhuanwan_time -= Time.deltaTime;
            if (zhuanwan_time <= 0)
            {
                if (!game.ai)
                {
                    zhuanwan_time = UnityEngine.Random.Range(0.5f, 1.5f);
                }
                a = 0;
                float angle = Mathf.Acos(Vector3.Dot(fx, day) / (fx.magnitude * day.magnitude)) * Mathf.Rad2Deg;
                if (Vector3.Distance(transform.position, target.position) <= attack_distance)
                {
                    if (Mathf.Abs(angle - 90) < 3)
                    {
                        flow = true;
                    }
                    if (flow)
                    {
                        if (Mathf.Abs(angle - 90) > 25)
                        {
                            if (angle < 90)
                            {
                                a = -1;
                            }
                            else
                            {
                                a = 1;
                            }
                            flow = false;
                        }
                    }
                    else
                    {
                        if (angle < 90)
                        {
                            a = -1;
                        }
                        else
                        {
                            a = 1;
                        }
                    }

                }
                else
                {
                    if (Mathf.Abs(w) < 0.1)
                    {
                        flow = true;
                    }
                    if (flow)
                    {
                        if (w > 0.5)
                        {
                            a = 1;
                            flow = false;
                        }
                        else if (w < -0.5)
                        {
                            a = -1;
                            flow = false;
                        }
                        else
                        {
                            a = 0;
                            if (angle == 180)
                            {
                                a = -zuo;
                            }
                        }
                    }
                    else
                    {
                        if (w > 0)
                        {
                            a = 1;
                        }
                        else if (w < 0)
                        {
                            a = -1;
                        }
                        else
                        {
                            a = 0;
                            if (angle == 180)
                            {
                                a = -zuo;
                            }
                        }
                    }
                }
                zhuanwan = a;
            }
            else
            {
                a = zhuanwan;
            }
        }
        else
        {
            m = move.y;
            a = move.x;
            move.y = 0;
        }
        if (ai)
        {

            // In attack range the AI holds exactly half of max_speed instead of rolling random
            // speeds.
            if (Vector3.Distance(transform.position, target.position) <= attack_distance)
            {
                speed = max_speed / 2f;
            }
            else
            {
                speed += m * Time.deltaTime * max_speed * 0.2f;
                if (speed > max_speed)
                {
                    speed = max_speed;
                }
                if (speed < max_speed / -2f)
                {
                    speed = max_speed / -2f;
                }
            }
            if (speed < 0)
            {
                a = -a;
            }
            zuoyou = a;
        }
        else
        {
            if (a == 0)
            {
                if (zuoyou > 0)
                {
                    zuoyou -= Mathf.Min(zhuan_su * Time.deltaTime, zuoyou);
                }
                else if (zuoyou < 0)
                {
                    zuoyou += Mathf.Min(zhuan_su * Time.deltaTime, -zuoyou);
                }
            }
            else
            {
                zuoyou += Mathf.Min(zhuan_su * Time.deltaTime, 1f - Mathf.Abs(zuoyou)) * fuhao(a);
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                dang++;
                huandang_time = 0;
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                dang--;
                huandang_time = 0;
            }
            else if (m != 0 && huandang_time <= 0)
            {
                dang += Mathf.FloorToInt(m);
                huandang_time = 0.2f;
            }
            if (dang > 3)
            {
                dang = 3;
            }
            if (dang < 0)
            {
                dang = 0;
            }
            float n = dangwei[dang] * max_speed - speed;
            n = check(n, Time.deltaTime * max_speed * 0.3f);
            speed += n;
        }
        float rs = transform.eulerAngles.y;
        if (max_speed != 0)
        {
            rs += zuoyou * Time.deltaTime * Mathf.Lerp(0, max_angle_speed, Mathf.Abs(speed) / max_speed) * fuhao(speed);
        }
        else
        {
            rs += zuoyou * Time.deltaTime * 0 * fuhao(speed);
        }
        transform.eulerAngles = new Vector3(0, rs, 0);
        if (daotui > 0)
        {
            daotui += speed * Time.deltaTime;
        }
        velocity = transform.forward * speed;
        // Flattens velocity so the ship stays on its current height.
        velocity.y = 0;
        transform.position += velocity * Time.deltaTime;

    }
}
