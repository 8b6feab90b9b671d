/*
 * Drives the battle HUD and its controls. Awake wires the DragAndPress children to onPress and
 * onDrag for steering, firing and camera drag, and registers the KBEngine callbacks addHP,
 * onKilled, onBackToAccount, onGameOver and KilledBy. LateUpdate refreshes the reload ring, gear,
 * HP bar, speed, kill and damage counters, minimap icons and match clock. Minimap icons come from
 * pools built in Awake: new_icon and new_Box take them out, and ShipDestory and BoxDestory put
 * them back. LateUpdate and ButtonClick do nothing until GameStart sets start, and game is only
 * fetched in Start, so most handlers rely on Start having run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using jalriNor.UI;
using Saber.Scenes;
using jalriNor.Unity;
using KBEngine;
using Saber.Constant;

public class PlayingButton : UIButtonListenner
{

    /// <summary>
    /// Set from GameController.instance in Start when still null; nearly every handler dereferences
    /// it.
    /// </summary>
    GameController game;
    public DestroyIcon destroy_icon;

    /// <summary>
    /// Pending damage per entity or ship id. addHP and addHPAI add into it, and the WaitandDo
    /// coroutines read and remove the entry after 0.25 s, so hits landing within that window show
    /// up as one summed number.
    /// </summary>
    public Dictionary<int, int> sh_text = new Dictionary<int, int>();

    /// <summary>
    /// Direction of the clock blink, flipped between 1 and -1 every 0.5 s in LateUpdate: 1 fades
    /// the label in, -1 fades it out.
    /// </summary>
    int tx = 1;

    public UILabel hp;

    public UILabel speed;
    public UILabel time;

    public UILabel tem1;
    public UILabel tem2;

    public UILabel alone_title;
    public UILabel alone_txt;
    public NumScroll kills_txt;

    public NumScroll damage_txt;

    public TweenAlpha been_attacked;

    public UISprite zhunxing;
    public UISprite dian;
    public UISprite xuetiao;
    public UISprite ditu;
    /// <summary>
    /// SpriteScroll on the xuetiao sprite, fetched in Awake; LateUpdate feeds it hp/max_hp so the
    /// fill animates instead of jumping.
    /// </summary>
    SpriteScroll xuetiao_scroll;

    public CameraController ca;

    public GameObject aim_panel;

    public GameObject shoot_panel;
    public GameObject playerInfo;
    public GameObject alone_target;
    public GameObject matching;

    public GameObject info_button;

    public GameObject setting_panel;
    public GameObject quit_panel;

    public GameObject rate_panel;

    public GameObject help_panel;
    public GameObject info_help;
    public GameObject yulei_help;
    public GameObject top;
    public GameObject die;

    public UIAnchor gear;
    public UIAnchor cam;
    /// <summary>
    /// Vertical anchor offsets for the gear indicator, indexed by ship.dang, so it needs an entry
    /// for every dang value.
    /// </summary>
    public float[] gears;

    public ShipController ship;

    public Condition[] conditions;
    public Condition yulei;

    public GameObject yulei_button;

	/// <summary>
	/// The wait lets further addHP calls for the same id pile up. Then the hidden hp_text template
	/// is cloned under the same parent, shows the summed amount over the entity's render object,
	/// and the entry is removed so the next hit starts a new label.
	/// </summary>
	private IEnumerator WaitandDo(KBEngine.Entity entity){
		yield return new WaitForSeconds (0.25f);
		Transform t = ((GameObject)entity.renderObj).transform;
		GameObject g = Instantiate(hp_text) as GameObject;
		g.transform.parent = hp_text.transform.parent;
		g.active = true;
		g.GetComponent<UILabel> ().text = "" +  sh_text [entity.id];
		g.GetComponent<hp> ().go (t);
		sh_text.Remove (entity.id);
	}

	/// <summary>
	/// Same as WaitandDo, but the label is anchored to a ShipController's transform, for amounts
	/// reported through addHPAI.
	/// </summary>
	private IEnumerator WaitandDo2(ShipController ship){
		yield return new WaitForSeconds (0.25f);
		Transform t = ship.transform;
		GameObject g = Instantiate(hp_text) as GameObject;
		g.transform.parent = hp_text.transform.parent;
		g.active = true;
		g.GetComponent<UILabel> ().text = "" + sh_text [ship.id];
		g.GetComponent<hp> ().go (t);
		sh_text.Remove (ship.id);
	}

    public GameObject shoot_ship;
    public GameObject box_icon;

    public GameObject hp_text;

    public GameObject xuetiao_item;
    public GameObject danji_xuetiao;

    public GameObject info_panel;

	/// <summary>
	/// Fills players in arrival order. Team entries take slots 0, 1, 2 and so on; the others start
	/// at slot 3, so the second non-team player goes to players[4].
	/// </summary>
	public void addPlayer(Entity en,bool team){
		if (team) {
			players [t1++].setEntity (en);
		}else{
			players [3 + (t2++)].setEntity (en);
		}
	}

	/// <summary>
	/// If a label is already pending for this ship, the new amount is added to the stored sum: 30
	/// and then 20 within 0.25 s shows 50. Otherwise the coroutine is started and the first amount
	/// is stored. The coroutine reads the dictionary only after its wait, so storing the entry
	/// right after StartCoroutine is early enough.
	/// </summary>
	public void addHPAI(ShipController ship,int hp){
		if (sh_text.ContainsKey (ship.id)) {
			hp += sh_text [ship.id];
			sh_text.Remove (ship.id);	
			sh_text.Add (ship.id, hp);
		} else {
			StartCoroutine(WaitandDo2(ship));
			sh_text.Add (ship.id, hp);
		}
	}

    /// <summary>
    /// KBEngine counterpart of addHPAI, registered in Awake under the event name addHP, summing by
    /// entity.id in the same way.
    /// </summary>
    public void addHP(KBEngine.Entity entity, int hp)
    {
        if (sh_text.ContainsKey(entity.id))
        {
            hp += sh_text[entity.id];
            sh_text.Remove(entity.id);
            sh_text.Add(entity.id, hp);
        }
        else
        {
            StartCoroutine(WaitandDo(entity));
            sh_text.Add(entity.id, hp);
        }
    }

    public UnityEngine.GameObject mission_info;

    private float up_time;

    // 血量	
    public Color a, b, c, d, e;
    /// <summary>
    /// Set by onGameOver. From then on LateUpdate only handles Escape, and back() loads the Loading
    /// scene directly.
    /// </summary>
    bool over;

    public NGUIPlayerItem[] players;
    public Buff gongji;
    public Buff sudu;
    /// <summary>
    /// Next free slot within each of addPlayer's two ranges.
    /// </summary>
    int t1 = 0;
    int t2 = 0;

	/// <summary>
	/// Press handler for the DragAndPress controls. It matches parts of the object name, so one
	/// name can trigger several branches. During freshman steps 5 and 8 a press only advances
	/// game.Next(). Fire is written only when its state changes, and fire_down is set only on the
	/// press edge. Releasing left or right clears move.x; pressing or releasing up or down clears
	/// the drag total tp.
	/// </summary>
	void onPress(GameObject t,bool isPressed){
		if ((ship == null)||(ship.hp <= 0)) {
			return;
		}
        if (game.freshman && (game.fresh_step == 5 || game.fresh_step == 8))
        {
            if (isPressed)
            {
                game.Next();
            }
            return;
        }
		if (t.name.Contains ("fire")) {
			if (ship.paokong.fire != isPressed) {
				ship.paokong.fire = isPressed;
				if (isPressed) {
					ship.paokong.fire_down = isPressed;
				}
			}
		}
		if (t.name.Contains ("yulei")) {
			ship.paokong.yulei = isPressed;
		}
		if (isPressed) {
			if (t.name.Contains("left")) {
				ship.move.x = -1;
			}
			if (t.name.Contains("right")) {
				ship.move.x = 1;
			}
			if (t.name.Contains("down")||t.name.Contains("up")) {
				ship.huandang_time = 0;
				tp = 0;
			}
		} else {
			// Releasing the scroll area resets the gesture, so the next drag starts slowed again.
			if (t.name.Contains("scroll")){
				last_scroll_time = 0;
				scroll = false;
			}
			if (t.name.Contains("down")||t.name.Contains("up")) {
                tp = 0;
			}
			if (t.name.Contains("left")) {
				ship.move.x = 0;
			}
			if (t.name.Contains ("right")) {
				ship.move.x = 0;
			}
		}
	}

	/// <summary>
	/// Time of the first sample of the current scroll gesture; 0 means the gesture has not started.
	/// </summary>
	private float last_scroll_time = 0;
	public UIPanel[] panel;
	/// <summary>
	/// Becomes true once the gesture has lasted past its first frame; until then drags are scaled
	/// by 1/3.
	/// </summary>
	private bool scroll = false;
	/// <summary>
	/// Vertical drag accumulated on the up/down control; a gear step fires once its size exceeds
	/// the collider height.
	/// </summary>
	private float tp = 0;

	/// <summary>
	/// Drags on the scroll area move the camera through ca.move. They are blocked while freshman
	/// fresh_step is below 4 or is 5, 7 or 8, and whenever fresh_step is 9 with game.tu[4] active.
	/// Drags on up/down add p.y to tp: with a collider 40 tall, drags of 25 and then 20 reach 45,
	/// set move.y to 1 and restart tp at 0.
	/// </summary>
	void onDrag(GameObject t,Vector2 p){
		if (ship == null) {
			return;
		}
		if (t.name.Contains ("scroll")) {
            if (game.freshman)
            {
                if (game.fresh_step < 4)
                {
                    return;
                }
            }
            if (game.freshman)
            {
                if (game.fresh_step == 7 || game.fresh_step == 8 ||game.fresh_step == 5)
                {
                    return;
                }
            }
            if (game.fresh_step == 9 && game.tu[4].active)
            {
                return;
            }
            if (scroll)
            {
                ca.move = p;
            }
            else
            {
                // Samples from the gesture's first frame and from the frame where Time.time has
                // moved past last_scroll_time are divided by 3; later samples pass through at full
                // size.
                ca.move = p / 3f;
                if (last_scroll_time == 0)
                {
                    last_scroll_time = Time.time;
                }
                if (Time.time - last_scroll_time > 0)
                {
                    scroll = true;
                }
            }
			return;
		}
		if (t.name.Contains ("up")||t.name.Contains ("down")) {
			if ((ship == null)||(ship.hp <= 0)) {
				return;
			}
			tp += (p.y);
			if (Mathf.Abs(tp) > t.GetComponent<BoxCollider>().size.y) {
				ship.move.y = tp > 0?1:-1;
                tp = 0;
				ship.huandang_time = 0;
			}
		}
	}

	/// <summary>
	/// Private copy of the base class's recursive show, used by this class's on().
	/// </summary>
	void show(Transform t){
		t.gameObject.active = true;
		if (t.GetComponent<NotShow> () != null) {
			return;
		}
		for (int i = 0; i < t.GetChildCount (); i++) {
			show (t.GetChild (i));
		}
	}

	void on(GameObject g){
		if (g != null) {
			show(g.transform);
		}
	}

	/// <summary>
	/// KBEngine onKilled callback; the destroy icon plays only when id equals the local player's
	/// entity_id.
	/// </summary>
	public void onKilled(int id,int tar_id){
		if (id == KBEngineApp.app.entity_id) {
			destroy_icon.go ();
		}
	}

	void off(GameObject g){
		if (g != null) {
			g.SetActiveRecursively(false);
		}
	}

	public UILabel killed_by_txt;


    public GameObject Mission_complete;
    public GameObject Mission_failed;
    public GameObject all;
    public TimeToClose border_alarm;

    public Color tiandan;

    /// <summary>
    /// Health bar objects created in Start and handed out in order by addXuetiao.
    /// </summary>
    GameObject[] xuetiaos;

	/// <summary>
	/// Free lists of minimap icons. new_icon and new_Box take from the front; ShipDestory and
	/// BoxDestory append to the end.
	/// </summary>
	private List<GameObject> shoot_ships;
	private List<GameObject> box_icons;

    UISprite dang_icon;

	int xuetiao_sum = 0;

	/// <summary>
	/// Takes the next unused bar, moves it under the template's parent, resets its localScale to
	/// one after the reparent and binds it to the ship. xuetiao_sum only grows, so each call uses
	/// up one pool entry.
	/// </summary>
	public void addXuetiao(ShipController ship,string name){
		GameObject g = xuetiaos [xuetiao_sum++];
		g.transform.parent = xuetiao_item.transform.parent;
		g.transform.localScale = Vector3.one;
		g.GetComponent<NGUIXuetiaoItem> ().setShip (ship, name);
	}

	/// <summary>
	/// The killer's name is wrapped in NGUI colour tags, which turn it red up to [-].
	/// </summary>
	public void KilledBy(string name){
		killed_by_txt.text = "killed by [ff0000]" + name + "[-]";
	}

    /// <summary>
    /// Runs the base Awake first, so sceneManager and the UIActionHandler subscription exist. The
    /// KBEngine registrations made here are removed again by deregisterOut in OnDestroy.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        DragAndPress[] dap = GetComponentsInChildren<DragAndPress>();
        foreach (DragAndPress d in dap)
        {
            if (d.press)
            {
                UIEventListener.Get(d.gameObject).onPress += onPress;
            }
            if (d.drag)
            {
                UIEventListener.Get(d.gameObject).onDrag += onDrag;
            }
        }
		KBEngine.Event.registerOut ("addHP", this, "addHP");
		KBEngine.Event.registerOut ("onKilled", this, "onKilled");
		KBEngine.Event.registerOut ("onBackToAccount", this, "onBackToAccount");
		KBEngine.Event.registerOut ("onGameOver", this, "onGameOver");
		KBEngine.Event.registerOut ("KilledBy", this, "KilledBy");
        // The yulei condition gets the same two colours that setShip gives each turret condition.
        yulei.d = d;
        yulei.e = e;
        dang_icon = gear.GetComponent<UISprite>();
        xuetiao_scroll = xuetiao.GetComponent<SpriteScroll>();
        kills_txt.setNum(0);
        damage_txt.setNum(0);
		shoot_ships = new List<GameObject>();
        // 15 ship icons and 10 box icons, all parented under the shoot_ship template's parent.
        // Icons must come back through ShipDestory or BoxDestory to be reused.
        for (int i = 0; i < 15; i++)
        {
			GameObject t = Instantiate(shoot_ship) as GameObject;
			shoot_ships.Add(t);
			t.transform.parent = shoot_ship.transform.parent;
			t.transform.localScale = Vector3.one;
        }
		box_icons = new List<GameObject>();
		for (int i = 0; i < 10; i++)
		{
			GameObject t = Instantiate(box_icon) as GameObject;
			box_icons.Add(t);
			t.transform.parent = shoot_ship.transform.parent;
			t.transform.localScale = Vector3.one;
		}
    }
    /// <summary>
    /// Shows or hides the die overlay; has no effect in ai games.
    /// </summary>
    public void Die(bool t)
    {
        if (game.ai)
        {
            return;
        }
        if (t)
        {
            on(die);
        }
        else
        {
            off(die);
        }
    }

    public bool start = false;

    /// <summary>
    /// Hides every overlay, both icon templates and all pooled icons. In ai games outside freshman,
    /// mission_info stays up while the listed panels are disabled and time is paused; back() undoes
    /// this when mission_info is closed.
    /// </summary>
    public void GameStart()
    {
        start = true;
        off(Mission_complete);
        off(Mission_failed);
        off(setting_panel);
        off(quit_panel);
        off(info_panel);
        off(rate_panel);
        off(help_panel);
        off(top);
        off(die);
        if (game.ai && !game.freshman)
        {
            foreach (UIPanel p in panel)
            {
                p.enabled = false;
            }
            Time.timeScale = 0;
        }
        else
        {
            off(mission_info);
        }
        shoot_ship.active = false;
        box_icon.active = false;
        foreach (GameObject g in shoot_ships)
        {
            g.SetActiveRecursively(false);
        }
        foreach (GameObject g in box_icons)
        {
            g.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Removes every KBEngine callback for this object, restores timeScale in case a pause was
    /// active, and clears ClientApp.instance.game.
    /// </summary>
    public void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
        Time.timeScale = 1;
        ClientApp.instance.game = false;
    }

    /// <summary>
    /// Binds the player's ship and gives each turret in paokong.paotas its own Condition widget, in
    /// order, so conditions needs at least as many entries as there are turrets.
    /// </summary>
    public void setShip(ShipController ship)
    {
        this.ship = ship;
        int i = 0;
        foreach (paota p in ship.paokong.paotas)
        {
            conditions[i].p = p;
            on(conditions[i].gameObject);
            conditions[i].d = d;
            conditions[i].e = e;
            i++;
        }
    }

	/// <summary>
	/// Places a ship's minimap icon. World x and z in [-map_size, map_size] are scaled to 0..1,
	/// then mapped to anchor offsets in [0.05, 1] and [-1, -0.05]; with map_size 500, x = 0 gives
	/// 0.5 and then 0.525. Mathf.Lerp clamps, so ships beyond the map stay pinned at the edge.
	/// Enemy icons (duiyou false) are shown only while the ship is detected and alive.
	/// </summary>
	void xiaoditu(ShipItem s,bool duiyou){
		ShipController ship = s.ship;
		UIAnchor icon = s.icon;
		if (!duiyou) {
			icon.gameObject.active = ship.detected && ship.hp > 0;
		}
		float x = ship.transform.position.x + game.changjing.map_size;
		float z = ship.transform.position.z + game.changjing.map_size;
		x = x/game.changjing.map_size / 2;
		z = z/game.changjing.map_size / 2;
		x = Mathf.Lerp(0.05f,1f,x);
		z = Mathf.Lerp(-1f,-0.05f,z);
		icon.relativeOffset = new Vector2(x,z);
		icon.transform.localEulerAngles = new Vector3(0,0,-ship.transform.localEulerAngles.y+90);
	}

	/// <summary>
	/// Hides an icon from new_icon and returns it to the pool.
	/// </summary>
	public void ShipDestory(GameObject g){
		g.SetActiveRecursively(false);
		shoot_ships.Add(g);
	}

	/// <summary>
	/// Hides a box icon from new_Box and returns it to the pool.
	/// </summary>
	public void BoxDestory(GameObject g){
		g.SetActiveRecursively(false);
		box_icons.Add(g);
	}

	/// <summary>
	/// Takes the front pooled icon and activates it. Type dd, bb or ca picks a sprite, and turrets
	/// sets its UIStretch size to 0.04 by 0.04. Team 0 makes it the container of the cam anchor,
	/// team 1 tints it green and team 2 tints it red.
	/// </summary>
	public UIAnchor new_icon(int team,string type){
		GameObject t = shoot_ships[0];
		shoot_ships.RemoveAt(0);
		t.SetActiveRecursively(true);
		if (type.Equals("dd")) {
			t.GetComponent<UISprite>().spriteName = "tubiao_quzhu";
		}
		if (type.Equals("bb")) {
			t.GetComponent<UISprite>().spriteName = "tubiao_zhanlie";
		}
		if (type.Equals("ca")) {
			t.GetComponent<UISprite>().spriteName = "tubiao_xunyang";
		}

		if (type.Equals("turrets")) {
			t.GetComponent<UIStretch>().relativeSize = new Vector2(0.04f,0.04f);
		}

		if (team == 0) {
			cam.container = t;
		}
		if (team == 1) {
			t.GetComponent<UISprite>().color = Color.green;
		}
		if (team==2) {
			t.GetComponent<UISprite>().color = Color.red;
		}
		return t.GetComponent<UIAnchor>();
	}

	/// <summary>
	/// Takes a pooled box icon and places it once at the given object's position, using the same
	/// map mapping as xiaoditu; types 1 to 4 each pick a sprite.
	/// </summary>
	public GameObject new_Box(int type,GameObject ship){
		GameObject t = box_icons[0];
		box_icons.RemoveAt(0);
		t.SetActiveRecursively(true);
		UIAnchor icon = t.GetComponent<UIAnchor>();
		icon.enabled = true;
		float x = ship.transform.position.x + game.changjing.map_size;
		float z = ship.transform.position.z + game.changjing.map_size;
		x = x/game.changjing.map_size / 2;
		z = z/game.changjing.map_size / 2;
		x = Mathf.Lerp(0.05f,1f,x);
		z = Mathf.Lerp(-1f,-0.05f,z);
		icon.relativeOffset = new Vector2(x,z);
		if (type == 1) {
			t.GetComponent<UISprite>().spriteName = "xiaotu_yinbi";
		}
		if (type == 2) {
			t.GetComponent<UISprite>().spriteName = "xiaotu_gongji";
		}
		if (type == 3) {
			t.GetComponent<UISprite>().spriteName = "xiaotu_sudu";
		}
		if (type == 4) {
			t.GetComponent<UISprite>().spriteName = "xiaotu_jiaxue";
		}
		return t;
	}

	/// <summary>
	/// Player info and the info button are shown only outside ai games, and alone_target only in ai
	/// games outside freshman. hp_text is hidden because it serves only as the template that
	/// WaitandDo clones.
	/// </summary>
	void Start(){
		if (game == null) {
			game = GameController.instance;
		}
        playerInfo.SetActiveRecursively(!game.ai);
        alone_target.SetActiveRecursively(game.ai&!game.freshman);
        info_button.active = !game.ai;
        hp_text.active = false;
        if (game.ai)
        {
            // Ai games get game.sum - 1 danji_xuetiao bars; other games get a fixed five
            // xuetiao_item bars.
            xuetiaos = new GameObject[game.sum - 1];
            for (int i = 0; i < game.sum - 1; i++)
            {
                GameObject g = Instantiate(danji_xuetiao) as GameObject;
                xuetiaos[i] = g;
            }
        }
        else
        {
            xuetiaos = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                GameObject g = Instantiate(xuetiao_item) as GameObject;
                xuetiaos[i] = g;
            }
        }
    }
    /// <summary>
    /// KBEngine callback. It stores the result dictionary as Data, with Scene "test", in the
    /// Loading scene's parameters but does not load the scene. The info panel is shown, and over
    /// makes back() do the load.
    /// </summary>
    public void onGameOver(Dictionary<string, object> info)
    {
        Hashtable t = new Hashtable();
        t.Add("Scene", "test");
        t.Add("Data", info);
        sceneManager.SetSceneParams("Loading", t);
        over = true;
        game.ca.enabled = false;
        on(info_panel);
        off(die);
        game.quit = true;
        game.time = 0;
    }
    /// <summary>
    /// Loads the Loading scene at once, with no Data entry.
    /// </summary>
    public void onBackToAccount(KBEngine.Entity en)
    {
        Hashtable t = new Hashtable();
        t.Add("Scene", "test");
        sceneManager.SetSceneParams("Loading", t);
        Application.LoadLevel("Loading");
    }

    public void aimShow(bool show)
    {
        aim_panel.SetActiveRecursively(show);
    }
    /// <summary>
    /// Toggles the setting panel. In ai games, opening it pauses the game with timeScale 0 and
    /// closing it resumes.
    /// </summary>
    public void ChangeSetting()
    {
        setting_panel.SetActiveRecursively(!setting_panel.active);
        if (game.ai)
        {
            if (setting_panel.active)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }
    }

    /// <summary>
    /// Escape and the back buttons land here, and the first matching state wins. In freshman mode
    /// only step 11 quits. Otherwise matching quits and a finished game loads Loading. Next, help,
    /// info, quit and mission_info are closed one per call. Only when none of them is open does it
    /// toggle settings.
    /// </summary>
    public void back()
    {
        if (game.freshman)
        {
            if (game.fresh_step == 11)
            {
                quit();
            }
            return;
        }
        if (matching.active)
        {
            quit();
            return;
        }
        if (over)
        {
            Application.LoadLevel("Loading");
            return;
        }
        if (help_panel.active)
        {
            off(help_panel);
            Time.timeScale = 1;
            return;
        }
        if (info_panel.active)
        {
            off(info_panel);
            return;
        }
        if (quit_panel.active)
        {
            off(quit_panel);
            return;
        }
        if (mission_info.active)
        {
            off(mission_info);
            Time.timeScale = 1;
            foreach (UIPanel p in panel)
            {
                p.enabled = true;
            }
            return;
        }
        ChangeSetting();
    }

	void LateUpdate(){
        if (!start)
        {
            return;
        }
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
        {
            back();
        }
        if (over)
        {
            return;
        }
        if (ship != null)
        {
            // The reload ring turns green only when fully loaded and ca.p is positive; it is grey
            // whenever ca.p is not positive.
            zhunxing.fillAmount = ship.paokong.reload;
            if (ca.p > 0)
            {
                if (zhunxing.fillAmount == 1)
                {
                    zhunxing.color = Color.green;
                }
                else
                {
                    zhunxing.color = tiandan;
                }
            }
            else
            {
                zhunxing.color = new Color(0.2f, 0.2f, 0.2f, 1);
            }
            // dang 3 uses speed_button; any other value shows dangwei0 followed by 4 - dang, so
            // dang 1 gives dangwei03.
            gear.relativeOffset = new Vector2(gear.relativeOffset.x, gears[ship.dang]);
            if (ship.dang == 3)
            {
                dang_icon.spriteName = "speed_button";
            }
            else
            {
                dang_icon.spriteName = "dangwei0" + (4 - ship.dang);
            }

            hp.text = "HP:" + (Mathf.Floor(ship.hp)) + "/" + (Mathf.Floor(ship.max_hp));
            // Any drop below last frame's xue replays the been_attacked flash.
            if (xue > ship.hp)
            {
                been_attacked.ResetToBeginning();
                been_attacked.enabled = true;
            }
            xue = ship.hp;
            xuetiao_scroll.changeNum(ship.hp / ship.max_hp);
            float level = ship.hp / ship.max_hp;
            // Above 66% health the bar uses a, above 33% b, otherwise c.
            if (level > 0.66)
            {
                xuetiao.color = a;
            }
            else if (level > 0.33)
            {
                xuetiao.color = b;
            }
            else
            {
                xuetiao.color = c;
            }
            // Cleared every frame while a ship is bound, so ca.move never keeps a drag from an
            // earlier frame.
            ca.move = Vector2.zero;
            speed.text = (ship.speed * 15).ToString("F1") + "ft";


            kills_txt.changeNum(ship.kills);
            damage_txt.changeNum(ship.damage);
        }

        // Minimap icons are updated only outside freshman mode.
        if (!game.freshman)
        {
            foreach (ShipItem s in game.ally_ships)
            {
                xiaoditu(s, true);
            }
            foreach (ShipItem s in game.enemy_ships)
            {
                xiaoditu(s, false);
            }
        }
		cam.transform.localEulerAngles = new Vector3 (0, 0, -ca.transform.eulerAngles.y + 90);
        // The clock shows the absolute value of game.time as mm:ss: -75.4 floors to -76 and shows
        // 01:16. With game.time between 0 and 30 the label blinks, its alpha fading in or out over
        // each 0.5 s half-period.
        int t = Mathf.FloorToInt(game.time);
        if (t < 0){
            t = -t;
        }
        if (t < 30)
        {
            if (game.time > 0)
            {
                float now = Time.time;
                if (now - shan > 0.5)
                {
                    tx = -tx;
                    shan = now;
                }
                float dt = Time.time - shan;
                if (tx == 1)
                {
                    time.alpha = Mathf.Lerp(0, 1, dt / 0.5f);
                }
                else
                {
                    time.alpha = Mathf.Lerp(1, 0, dt / 0.5f);
                }
            }
        }
        time.text = (t/60).ToString("00")+":"+(t%60).ToString ("00");
        tem1.text = "" + game.s1;
        tem2.text = "" + game.s2;
	}

    float last_click_time;

    float xue;

    float shan;

    /// <summary>
    /// Online games set game.quit and load Loading without Data. Ai games outside freshman also add
    /// the result of game.over() as Data.
    /// </summary>
    public void quit()
    {
        if (!game.ai)
        {
            off(quit_panel);
            game.quit = true;
            Hashtable t1 = new Hashtable();
            t1.Add("Scene", "test");
            sceneManager.SetSceneParams("Loading", t1);
            Application.LoadLevel("Loading");
            return;
        }
        Hashtable t = new Hashtable();
        t.Add("Scene", "test");
        sceneManager.SetSceneParams("Loading", t);
        if ((game.ai) && (!game.freshman))
        {
            t.Add("Data", game.over());
        }
		Application.LoadLevel("Loading");
    }

    public void rate()
    {
        on(rate_panel);
        off(all);
    }

    /// <summary>
    /// Returns true for names handled here (and for every click before start), false otherwise.
    /// Every button except fire and yulei plays the click sound. In freshman mode, skip ends the
    /// guide at step 11 and shows the rate panel, aim toggles the camera and advances step 9, and
    /// every other button does nothing before step 11; at step 11 only back and rate_button act,
    /// and both quit. Exact names are checked before the substring match on back.
    /// </summary>
    public override bool ButtonClick(UIEvent button)
    {
        if (!start)
        {
            return true;
        }
        if (!button.name.Equals("shoot_fire_button") && !button.name.Equals("shoot_yulei_button"))
        {
            AudioManager.Instance.click();
        }
        
        if (game.freshman)
        {
            if (button.name.Contains("skip"))
            {
                jalriNor.Cs.Singleton<FlurryLogger>.Instance.Tutorial("Skip");
                game.Skip();
                game.fresh_step = 11;
                rate();
                MyEnvironment.GetInstance().NoviceguidanceFinish();
                return true;
            }
            if (button.name.Equals("shoot_aim_button"))
            {
                ca.Change();
                if (game.fresh_step == 9)
                {
                    game.Next();
                }
                return true;
            }
            if (game.fresh_step != 11)
            {
                return true;
            }
            if (button.name.Equals("back"))
            {
                quit();
                return true;
            }
            if (button.name.Equals("rate_button"))
            {
                quit();
                testAndroid.Rate();
                jalriNor.Cs.Singleton<FlurryLogger>.Instance.Rate_Click();
                return true;
            }
            return true;
        }


        if (button.name.Equals("quit"))
        {
            if (game.ai)
            {
                quit();
            }
            else
            {
                on(quit_panel);
                off(setting_panel);
            }
            return true;
        }

        if (button.name.Equals("help"))
        {
            // Opens help along with the sections for the info and yulei buttons, when those
            // buttons are visible.
            on(help_panel);
            if (info_button.active)
            {
                on(info_help);
            }
            if (yulei_button.active)
            {
                on(yulei_help);
            }
            off(setting_panel);
            return true;
        }

        if (button.name.Equals("quit_yes"))
        {
            quit();
            return true;
        }
        
        if (button.name.Equals("shoot_setting_icon"))
        {
            ChangeSetting();
            return true;
        }

        if (button.name.Contains("back"))
        {
            back();
            return true;
        }

        if (button.name.Equals("shoot_info_button"))
        {
            if (!game.ai)
            {
                on(info_panel);
            }
            return true;
        }

        // Fire, left and right are claimed here but do their work in onPress.
        if (button.name.Equals("shoot_fire_button"))
        {
            return true;
        }

        if (button.name.Equals("shoot_left_button"))
        {
            return true;
        }

        if (button.name.Equals("shoot_right_button"))
        {
            return true;
        }
        
        if (button.name.Equals("shoot_aim_button"))
        {
            ca.Change();
            return true;
        }

        // A click shifts gear one step, just like a long enough drag in onDrag.
        if (button.name.Equals("shoot_up_button"))
        {
            ship.move.y = 1;
            ship.huandang_time = 0;
            return true;
        }

        if (button.name.Equals("shoot_down_button"))
        {
            ship.move.y = -1;
            ship.huandang_time = 0;
            return true;
        }

        return false;
    }
}
