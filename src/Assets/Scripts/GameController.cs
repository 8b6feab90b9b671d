/*
 * Runs a naval battle scene as a single shared MonoBehaviour. Awake fills object pools of
 * projectiles and effects, then sets up one of three modes: the tutorial, a single-player level,
 * or a networked match through KBEngine. In single-player, the level's enemy groups and box groups
 * are created inactive up front. Update releases them one group at a time once enemy_ships is
 * empty, while die() counts kills and targets and over() freezes the task results into a cached
 * dictionary. In multiplayer, Update polls the avatar for time and scores, and LateUpdate sends
 * batched fire and boom reports every tenth of a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KBEngine;
using Saber.Constant;
using Saber.Info;

public class GameController : MonoBehaviour {
	public List<ShipItem> enemy_ships;
	public List<ShipItem> ally_ships;
	public Changjing changjing;
	/// <summary>
	/// Set by the first Awake; any later instance destroys its own component.
	/// </summary>
	public static GameController instance;
	/// <summary>
	/// Indexed by getShipId; FindTargets walks only the first ship_count entries.
	/// </summary>
	public ShipItem[] ships=new ShipItem[10];
	/// <summary>
	/// Each pool is a FIFO: the get methods take from the front and activate, and the add methods
	/// append to the back and deactivate, so a pooled object is inactive exactly while it sits in
	/// its list.
	/// </summary>
	private LinkedList<GameObject> paodans=new LinkedList<GameObject>();//子弹对象池
	private LinkedList<GameObject> yuleis=new LinkedList<GameObject>();//鱼雷对象池
	private LinkedList<GameObject> baozhas=new LinkedList<GameObject>();//爆炸对象池
	private LinkedList<GameObject> shuihuas=new LinkedList<GameObject>();//水花对象池
	public PlayingButton ui;
	public NGUIPlayingLow ui_low;
	public GameObject ship_foward;
	public GameObject ship_back;
	public GameObject ship_boom;
	public GameObject paokoupenhuo;
	public GameObject[] box;
	private GameObject paodan;
	private GameObject yulei;
	private GameObject baozha_1;
	private GameObject shuihua;
	public CameraController ca;
	/// <summary>
	/// Each entry is one wave of enemy objects, created inactive in Awake and removed from the
	/// front as Update releases the wave; an empty dr means the last wave is in play.
	/// </summary>
	private List<GameObject[]> dr=new List<GameObject[]>();//敌人 记录小怪位置
	/// <summary>
	/// Box groups, released the same way as dr, one group per cleared wave.
	/// </summary>
	private List<GameObject[]> dj=new List<GameObject[]>();
	public List<GameObject> daojus=new List<GameObject>();
	public Task task=new Task ();
	
	/// <summary>
	/// In single-player, seconds left, counted down in Update until over() has produced a result;
	/// in multiplayer, copied from the avatar each frame once queued.
	/// </summary>
	public float time=0;
	private MyEnvironment environment;//用户环境
	public bool ai=true;//true为单人模式
	public bool freshman=false;//true为新手教程
	public GameObject you;//用户战列舰
	/// <summary>
	/// s1 is the own side's score: enemy kills in single-player, or the own team's server score in
	/// multiplayer; s2 is the other team's.
	/// </summary>
	public int s1=0;
	public int s2=0;
	public bool quit=false;
	public YuleiMianpian yl_pian;
	public ShipController ship;//用户
	public ShipController teammate;//队友
	public int ship_count=0;
	public bool low;
	public bool receive=false;//true时友军出生时隐藏
	List<KBEngine.Entity> entities=new List<Entity>();
	List<boomCall> booms=new List<boomCall>();
	/// <summary>
	/// Positions of explosions and splashes spawned since the last clear; Update empties both lists
	/// every 0.5 s.
	/// </summary>
	List<Vector3> baozha_ing=new List<Vector3>();
	List<Vector3> shuihua_ing=new List<Vector3>();
	List<string[]> diren=new List<string[]>();//敌人 记录小怪类型
	List<string[]> daoju=new List<string[]>();//敌人 记录道具类型
	TaskInfo task1,task2,task3;
	LevelInfo level;
	List<string> targets=new List<string>();
	
	float t2=1;
	bool start=true;
	/// <summary>
	/// Per-entity bitmask of pending fire positions, built by addFire and sent and reset by
	/// callFire; it is only created in multiplayer.
	/// </summary>
	Dictionary<KBEngine.Entity,int> dc;
	public int fresh_step=0;
	public float wait_time=1f;
	public GameObject speed_p,zhuanwan_p,miaozhun_p,shoot_p;
	public GameObject p1,p2,skip;
	public ShipController sp1,sp2;
	public UIWidget laaa;
	public UILabel txt;
	public CamFreshman cf;
	float six_time=0;
	/// <summary>
	/// Cached result of over(); once non-null, die() and the timeout check stop changing the
	/// outcome.
	/// </summary>
	Dictionary<string,object> jieguo;
	/// <summary>
	/// tar counts units or targets destroyed in the current wave, out of tar_num.
	/// </summary>
	int tar=0;
	int tar_num=0;
	public int sum=0;
	float Boom_time=0;
	public KBEngine.Avatar av;
	public int team=0;
	float wait=0;
	bool paidui=false;
	/// <summary>
	/// Time.time when the field was found empty; 0 means no clear has been recorded yet.
	/// </summary>
	float refresh_time=0;
	int wave=0;
	int diren_num=0;
	public GameObject[] tu;
	public void Skip()
	{
		// Logs a tutorial event for every step not yet reached; for example, skipping at
		// fresh_step 4 logs step4 through step11, eight events.
		for(int i=fresh_step;i<=11;i++)
		{
			FlurryLogger.Instance.Tutorial("step"+i);
		}
	}
	/// <summary>
	/// Half-width of the square around the origin in which later wave anchors are picked.
	/// </summary>
	float shuaxin_x=100f;
	public void Next()
	{
		// Steps 5 and 8 freeze the game with timeScale 0, so the one-second guard uses real time,
		// recorded in six_time when the step began; taps within that second are ignored.
		if(fresh_step==5||fresh_step==8)
		{
			if(Time.realtimeSinceStartup-six_time<1f)
				return;
		}
		fresh_step++;
		FlurryLogger.Instance.Tutorial("step"+fresh_step);
		txt.text=environment.getGuidance(fresh_step);
		if(fresh_step==2)
		{
			ui.on(skip);
			ui.on(speed_p);
			ui.on(p1);
		}
		if(fresh_step==3){
			ui.off(tu[0]);
			ui.on(tu[1]);
			ui.on(zhuanwan_p);
			ui.on(p2);
			ui.off(p1);
		}
		if(fresh_step==4){
			ui.off(tu[1]);
			ui.on(tu[2]);
			ui.off(p2);
			// Halts the player's ship before the first practice enemy, sp1, is switched on.
			ship.dang=1;
			ship.velocity=Vector3.zero;
			sp1.gameObject.SetActiveRecursively(true);
			sp1.Init(2);
		}
		if(fresh_step==5){
			ui.off(tu[2]);
			ui.on(tu[5]);
			// Game time stops here until the next Next() call restores timeScale at step 6.
			Time.timeScale=0;
			six_time=Time.realtimeSinceStartup;
		}
		if(fresh_step==6){
			Time.timeScale=1;
			ui.dian.alpha=1f;
			ui.off(tu[5]);
		}
		if(fresh_step==7){
			ui.on(tu[3]);
			laaa.alpha=1f;
			ui.on(shoot_p);
		}
		if(fresh_step==8){
			ui.on(tu[6]);
			ui.off(tu[3]);
			six_time=Time.realtimeSinceStartup;
			Time.timeScale=0;
		}
		if(fresh_step==9){
			ui.off(tu[6]);
			ui.on(tu[4]);
			ui.on(miaozhun_p);
			Time.timeScale=1;
		}
		if(fresh_step==10){
			ui.off(tu[4]);
		}
		if(fresh_step==11){
			// timeScale was set back to 1 at step 9, so the scaled two-second wait does finish.
			StartCoroutine(WaitandRate(2f));
			environment.NoviceguidanceFinish();
		}
	}
	public void addEntity(KBEngine.Entity en)
	{
		// Duplicates are ignored so the entity is polled only once by callFire; dc must already
		// exist, which is true only in multiplayer.
		if(entities.Contains(en))
			return;
		entities.Add(en);
		dc.Add(en,0);
	}
	public void addPaodan(GameObject g)
	{
		paodans.AddLast (g);
		g.SetActiveRecursively(false);
	}
	public void addYule(GameObject g)
	{
		yuleis.AddLast (g);
		g.SetActiveRecursively(false);
	}
	public void addBaozha(GameObject g)
	{
		baozhas.AddLast (g);
		g.SetActiveRecursively(false);
	}
	public void addShuihua(GameObject g)
	{
		shuihuas.AddLast (g);
		g.SetActiveRecursively(false);
	}
	public GameController ()
	{
		
	}
	public GameObject getPaodan(Vector3 position)
	{
		// The pool must not be empty here; objects come back through addPaodan.
		GameObject paodan = paodans.First.Value;
		paodan.transform.position = position;
		paodan.SetActiveRecursively(true);
		paodans.RemoveFirst ();
		return paodan;
	}
	public Dictionary<string,object> over()
	{
		// The result is computed once; later calls return the same dictionary even if task state
		// has changed.
		if(jieguo!=null)
			return jieguo;
		// No enemy ship left and no wave still waiting counts as destroying everything.
		if(enemy_ships.Count==0 && dr.Count==0)
			task.KillAll();
		task.setHpLeft(ship.hp/ship.max_hp);
		Dictionary<string,object> info=task.getInfo();
		jieguo=new Dictionary<string, object>();
		if(!task1.Complete(info))
			FlurryLogger.Instance.Level_Play_Failed(environment.Level);
		// Keys "1" to "3" hold whether each of the level's three tasks is complete, judged against
		// the same task info snapshot.
		jieguo.Add("1",task1.Complete(info));
		jieguo.Add("2",task2.Complete(info));
		jieguo.Add("3",task3.Complete(info));
		jieguo.Add("alone",jieguo);
		return jieguo;
	}
	public GameObject getYulei(Vector3 position)
	{
		GameObject yulei = yuleis.First.Value;
		yulei.transform.position = position;
		yulei.SetActiveRecursively(true);
		yuleis.RemoveFirst ();
		return yulei;
	}
	public GameObject getbaozha(Vector3 position)
	{
		// Low-quality mode creates no explosion pool, so this always returns null there.
		if(low)
			return null;
		// Skips the effect if another one was placed within 5 units since the last 0.5 s clear;
		// for example, after one at (0,0,0), a request at (3,0,0) in the same window returns null.
		foreach(Vector3 v in baozha_ing)
		{
			if(Vector3.Distance(v,position)<5)
			{
				return null;
			}
		}
		baozha_ing.Add(position);
		GameObject baozha=baozhas.First.Value;
		baozha.transform.position=position;
		baozhas.RemoveFirst();
		baozha.SetActiveRecursively(true);
		// Volume or falloff is driven by the distance to the player's ship, so ship must be set
		// before any effect spawns.
		AudioManager.Instance.Baozha(Vector3.Distance(position,ship.transform.position));
		return baozha;
	}
	public GameObject getShuihua(Vector3 position)
	{
		if(low)
			return null;
		foreach(Vector3 v in shuihua_ing)
		{
			if(Vector3.Distance(v,position)<5)
			{
				return null;
			}
		}
		shuihua_ing.Add(position);
		GameObject shuihua=shuihuas.First.Value;
		shuihua.transform.position=position;
		shuihuas.RemoveFirst();
		shuihua.SetActiveRecursively(true);
		AudioManager.Instance.Water(Vector3.Distance(position,ship.transform.position));
		return shuihua;
	}
	public void FindTargets(){
		// The first targeting pass also ends the matching screen and plays its closing sound.
		if(ui.matching.active)
		{
			AudioManager.Instance.MathingOver();
			ui.matching.SetActiveRecursively(false);
		}
		for(int i=0;i<ship_count;i++)
		{
			ships[i].ship.findTarget();
		}
	}
	public int getShipId()
	{
		// Returns the current count and then increments it, so ids run 0, 1, 2… and double as
		// indexes into ships.
		return ship_count++;
	}
	public void OnDestroy()
	{
		// Drops the event handlers this object registered with KBEngine, such as onLoadChangejing
		// in Awake.
		KBEngine.Event.deregisterOut(this);
	}
	public GameObject PlayerIn(int num)
	{
		// Spawns the player's hull by number, points the camera at it and takes it out of AI
		// control.
		GameObject g=GameObject.Instantiate(Resources.Load("Ship/Ship_"+num)) as GameObject;
		ship=g.GetComponent<ShipController>();
		ca.ship=g.transform;
		ship.ai=false;
		StartCoroutine(WaitandDo(ship));
		you=g;
		return g;
	}
	IEnumerator WaitandText(float time)
	{
		yield return new WaitForSeconds(time);
		AudioManager.Instance.MissionComplete();
		ui.Mission_complete.GetComponent<TweenAlpha>().enabled=true;
		ui.Mission_complete.SetActiveRecursively(true);
	}
	IEnumerator WaitandRate(float time)
	{
		yield return new WaitForSeconds(time);
		ui.rate();
	}
	IEnumerator WaitandOver(float time)
	{
		yield return new WaitForSeconds(time);
		ui.quit();
	}
	IEnumerator WaitandDo(ShipController ship)
	{
		// Yielding 1 resumes on the next frame, so setShip and Init(0) run one frame after the
		// ship is created.
		yield return 1;
		ui.setShip(ship);
		ship.Init(0);
	}
	public void onLoadChangejing(int id)
	{
		GameObject g=GameObject.Instantiate(Resources.Load("Changjing/"+id)) as GameObject;
		changjing=g.GetComponent<Changjing>();
	}
	public void onPaidui()
	{
		paidui=true;
	}
	
	public void die(ShipController sh)
	{
		// During the tutorial, any death just advances the guided step.
		if(freshman)
		{
			Next();
			return;
		}
		if(jieguo!=null)
			return;
		// Every counted death lowers ship_count, which bounds the ships array walked by
		// FindTargets.
		ship_count--;
		if(sh.friend)
		{
			// A friendly loss ends the mission as failed and leaves the scene after 4 s.
			StartCoroutine(WaitandOver(4f));
			ui.Mission_failed.GetComponent<TweenAlpha>().enabled=true;
			ui.Mission_failed.SetActiveRecursively(true);
			AudioManager.Instance.Fail();
			return;
		}
		else
		{
			// A target is counted here only on the last wave; earlier waves count every unit in
			// the block below instead, so each death adds to tar once.
			if(targets.Contains(sh.alone_id))
			{
				targets.Remove(sh.alone_id);
				if(dr.Count==0)
				{
					tar++;
					ui.alone_txt.text="Target Destoryed: "+tar+"/"+tar_num;
				}
			}
			if(dr.Count!=0)
			{
				tar++;
				ui.alone_txt.text="Units Destoryed: "+tar+"/"+tar_num;
			}
			s1++;
			// Uses substring checks, so a type holding several of these markers counts under each
			// one.
			if(sh.type.Contains("dd"))
				task.Killdd();
			if(sh.type.Contains("bb"))
				task.Killbb();
			if(sh.type.Contains("ca"))
				task.Killca();
			if(sh.type.Contains("turrets"))
				task.KillTureets();
			enemy_ships.Remove(sh.item);
			// The mission is won when the last listed target dies, whatever wave is in play: the
			// banner appears after 3 s, results are frozen now, and the scene quits after 7 s.
			if(targets.Count==0)
			{
				task.Win();
				StartCoroutine(WaitandText(3f));
				over();
				StartCoroutine(WaitandOver(7f));
			}
		}
		ui.destroy_icon.go();
		ui.ship.kills++;
	}
	public GameObject setShip(string s)
	{
		// An empty s builds the player's own ship from the saved ship and its upgrade levels; any
		// other value is an id looked up as a preset ship.
		sum++;
		if(s.Length>0)
		{
			ShipAlone sa=environment.getAloneShip(s);
			GameObject g=GameObject.Instantiate(Resources.Load("Ship/"+sa.modelID)) as GameObject;
			ShipController sc=g.GetComponent<ShipController>();
			// Only a ship spawned while no player ship exists takes the scene's start point; in
			// single-player that is the player's, since ship is assigned after this returns, so
			// the teammate and enemies are placed elsewhere.
			if(ship==null)
			{
				g.transform.position=changjing.ship_position.position;
				g.transform.eulerAngles=changjing.ship_position.eulerAngles;
			}
			g.transform.localScale*=sa.scale;
			g.name=sa.name;
			sc.alone_id=s;
			sc.hp=sc.max_hp=sa.hp;
			// Table distances and speeds are multiplied by 10 into scene units.
			sc.detected_distance=sa.detected_distance*10f;
			sc.be_detected_distance=sa.be_detected_distance*10f;
			sc.baojilv=sa.gun_cri;
			sc.paodan_time=sa.paodan_time;
			sc.max_attack_distance=sa.attack_distance*10f;
			sc.max_angle_speed=sa.angle_speed;
			sc.max_dam=sa.gun_maxdmg;
			sc.min_dam=sa.gun_mindmg;
			sc.yulei_dam=sa.yulei_dmg;
			sc.yulei_reload_time=sa.yulei_reload;
			sc.reload_time=sa.reload;
			sc.yulei_num=sa.yulei_num;
			sc.offset=sa.offset;
			sc.max_speed=sa.speed*10;
			sc.yulei_fudong=sa.dmg_range2;
			sc.yulei_dispear_time=sa.yulei_dispear_time;
			// Preset ships try to engage at 70% of their maximum range; the player's ship does not
			// get this value here.
			sc.attack_distance=sc.max_attack_distance*0.7f;
			return g;
		}
		//用户
		else
		{
			ShipInfo shi=environment.getShip();
			GameObject g=GameObject.Instantiate(Resources.Load("Ship/Ship_"+environment.Ship)) as GameObject;
			ShipController sc=g.GetComponent<ShipController>();
			// Each of the four upgrade levels indexes its own stat lists: a picks damage, b picks
			// hit points, c picks turning and speed, and d picks range, reloads and offset. For
			// example, levels {2,0,1,3} use hp_list[0] and gun_maxdmg_list[2].
			int a=shi.ship_level[0];
			int b=shi.ship_level[1];
			int c=shi.ship_level[2];
			int d=shi.ship_level[3];
			if(ship==null)
			{
				g.transform.position=changjing.ship_position.position;
				g.transform.eulerAngles=changjing.ship_position.eulerAngles;
			}
			g.name=shi.name;
			sc.alone_id=s;
			sc.hp=sc.max_hp=shi.hp_list[b];
			sc.detected_distance=shi.detected_distance*10f;
			sc.be_detected_distance=shi.be_detected_distance*10f;
			sc.baojilv=shi.gun_cri;
			sc.paodan_time=shi.paodan_time;
			sc.max_attack_distance=shi.attack_distance_list[d]*10f;
			sc.max_angle_speed=shi.angle_speed_list[c];
			sc.max_dam=shi.gun_maxdmg_list[a];
			sc.min_dam=shi.gun_mindmg_list[a];
			sc.yulei_dam=shi.yulei_dmg_list[a];
			sc.yulei_reload_time=shi.yulei_reload_list[d];
			sc.reload_time=shi.reload_list[d];
			sc.yulei_num=shi.yulei_num;
			sc.offset=shi.offset_list[d];
			sc.max_speed=shi.speed_list[c]*10;
			sc.yulei_fudong=shi.dmg_range2;
			sc.yulei_dispear_time=shi.yulei_dispear_time;
			return g;
		}
	}
	public GameObject setBox(string s)
	{
		GameObject g=GameObject.Instantiate (Resources.Load ("Box/Box"+s)) as GameObject;
		// Tracked so isNear3 can keep new boxes apart from existing ones.
		daojus.Add (g);
		return g;
	}
	void Awake()
	{
		if (instance==null) 
		{
			instance=this;
			environment=MyEnvironment.GetInstance ();
			low=!environment.getHigh();
			// Low-quality mode only builds a 10-object paodans pool and sets a 20 s clock; Update
			// and LateUpdate return at once in this mode.
			if(low)
			{
				time=20;
				GameObject g=new GameObject("Paodans");
				for(int i=0;i<10;i++)
				{
					paodan=Resources.Load("Bullet/paodan_low") as GameObject;
					GameObject p=GameObject.Instantiate(paodan) as GameObject;
					p.SetActiveRecursively(false);
					p.AddComponent<GameEntity>().isPaodan=true;
					p.name="paodan"+i;
					p.transform.parent=g.transform;
					paodans.AddLast(p);	
				}
				
			}
			else
			{
			enemy_ships=new List<ShipItem>();
			ally_ships=new List<ShipItem>();
			booms=new List<boomCall>();
			box=new GameObject[5];
			// Index 0 is left null; box prefabs 1 to 4 are loaded.
			for(int i=1;i<=4;i++)
				box[i]=Resources.Load("Box/Box"+i) as GameObject;
			paodan=Resources.Load("Bullet/paodan") as GameObject;
			GameObject p2=new GameObject("Paodans");
			for(int i=0;i<200;i++)
			{
				GameObject p=GameObject.Instantiate(paodan) as GameObject;
				p.SetActiveRecursively(false);
				p.AddComponent<GameEntity>().isPaodan=true;
				p.name="paodan"+i;
				p.transform.parent=p2.transform;
				paodans.AddLast(p);	
			}
			yulei=Resources.Load("Bullet/torpedo") as GameObject;
			p2=new GameObject("Yuleis");
			for(int i=0;i<100;i++)
			{
				GameObject p=GameObject.Instantiate(yulei) as GameObject;
				p.AddComponent<GameEntity>().isPaodan=true;
				p.SetActiveRecursively(false);
				p.name="yulei"+i;
				p.transform.parent=p2.transform;
				yuleis.AddLast(p);	
			}
			baozha_1=Resources.Load("Texiao/paodan_explosion") as GameObject;
			p2=new GameObject("baozhas");
			for(int i=0;i<200;i++)
			{
				GameObject p=GameObject.Instantiate(baozha_1) as GameObject;
				p.SetActiveRecursively(false);
				p.name="baozha";
				p.transform.parent=p2.transform;
				baozhas.AddLast(p);	
			}
			shuihua=Resources.Load("texiao/shuihua") as GameObject;
			p2=new GameObject("shuihuas");
			for(int i=0;i<200;i++)
			{
				GameObject p=GameObject.Instantiate(shuihua) as GameObject;
				p.SetActiveRecursively(false);
				p.transform.parent=p2.transform;
				p.name="shuihua";
				shuihuas.AddLast(p);	
			}
			ship_boom=Resources.Load("Texiao/ship_boom") as GameObject;
			ship_foward=Resources.Load("Texiao/ship_foward_effect") as GameObject;
			ship_back=Resources.Load("Texiao/ship_back_effect") as GameObject;
			paokoupenhuo=Resources.Load("Texiao/paokoupenhuo") as GameObject;
			yl_pian=(GameObject.Instantiate(Resources.Load("mianpian/yuleifanwei")) as GameObject).GetComponent<YuleiMianpian>();
			if(freshman)
			{
			// The tutorial uses the ship and UI objects already wired into the scene instead of
			// loading a level.
			ship.Init(0);
			ca.calc();
			StartCoroutine(WaitandDo(ship));
			laaa.alpha=0.01f;
				for(int i=0;i<tu.Length;i++)
				{
					ui.off(tu[i]);
				}
			}
			else
			{
			level=environment.getLevel();
			if(ai)
			{
				environment.FirstBattle=false;
				FileUtils ff=FileUtils.getInstance();
				// A missing per-level marker file means the level was never entered before;
				// writing it makes later starts log as replays.
				if(ff.ReadFile(level.key+"jinru")==null)
				{
					ff.WriteFile(level.key+"jinru",11);
					FlurryLogger.Instance.Level_Play_First(environment.Level);
				}
				else
				{
					FlurryLogger.Instance.Level_Play_Replay(environment.Level);
				}

				p2=GameObject.Instantiate(Resources.Load("Changjing/"+level.changjing)) as GameObject;
				changjing=p2.GetComponent<Changjing>();
			}
			else
			{
				//等待下载完成
				KBEngine.Event.registerOut("onLoadChangejing",this,"onLoadChangejing");
			}

			if(!ai)
			{
				//用户战列舰
				time=-10;
				// A negative time marks the multiplayer clock as not yet received from the avatar.
				t2=-1;
				dc=new Dictionary<Entity, int>();
			}else{
				//单人用户战列舰
				GameObject g=setShip(level.ship);
				you=g;
				ca.ship=g.transform;
				ca.calc();
				ship=g.GetComponent<ShipController>();
				ship.ai=false;
				ship.isPlayer=true;
				StartCoroutine(WaitandDo(ship));
				// A zero torpedo reload time means the ship has no torpedoes, so the torpedo
				// control is hidden.
				if(ship.yulei_reload_time!=0)
				{
					ui.yulei.tor=ship.GetComponentInChildren<torpedoController>();
					ui.yulei.gameObject.SetActiveRecursively(true);
					ui.yulei_button.active=true;
				}
				else
				{
					ui.yulei.gameObject.SetActiveRecursively(false);
					ui.yulei_button.active=false;
				}
				yl_pian.init(ship);
				//存在队友
				if(level.teammate.Length>0)
				{
					g=setShip(level.teammate);
					teammate=g.GetComponent<ShipController>();
					//队友战列舰随机位置
					int aa=UnityEngine.Random.Range(-5,5);
					int bb=UnityEngine.Random.Range(5,7);
					if(UnityEngine.Random.value>0.5)
					{
						bb*=-1;
					}
					g.transform.position=ship.transform.position+ship.transform.right*bb+aa*ship.transform.forward;
					g.transform.eulerAngles=ship.transform.eulerAngles;
				}
				
				//敌人战列舰
				time=level.time;
				diren=new List<string[]>(level.enemy_info);
				diren_num=diren.Count;
				targets=new List<string>(level.target);
				
				// Each string array is one wave; its ships are built now but kept inactive until
				// Update releases the wave.
				foreach (string[] a in diren)
				{
					GameObject[] gos=new GameObject[a.Length];
					int i=0;
					foreach(string b in a)
					{
						GameObject g2=setShip(b);
						ShipController sh=g2.GetComponent<ShipController>();
						if(targets.Contains(b))
						{
							sh.is_target=true;
						}
						gos[i++]=g2;
						g2.SetActiveRecursively(false);
					}
					dr.Add(gos);
				}
				daoju=new List<string[]>(level.daoju);
				//道具箱
				foreach (string[] a in daoju)
				{
					GameObject[] gos=new GameObject[a.Length];
					int i=0;
					foreach(string b in a)
					{
						// Blank box ids are skipped, which leaves null slots at the end of gos;
						// the release loop in Update skips those.
						if(b.Length<=0)
							continue;
						GameObject g2=setBox(b);
						ShipController sh=g2.GetComponent<ShipController>();
						if(targets.Contains(b))
						{
							sh.is_target=true;
						}
						gos[i++]=g2;
						g2.SetActiveRecursively(false);
					}
					dj.Add(gos);
				}
				task1=environment.getTask(level.task_1);
				task2=environment.getTask(level.task_2);
				task3=environment.getTask(level.task_3);
				ui.matching.SetActiveRecursively(false);
			}
			}
			}
		}
		else
		{
			Destroy(this);
		}
	}
	public void addFire(Entity en,int p)
	{
		if(!dc.ContainsKey(en))
		{
			// p selects one bit, so several calls before the next callFire merge; for example, p 0
			// and then p 3 give the mask 9.
			dc.Add(en,0);
		}
		dc[en]|=1<<p;
	}
	public void callFire()
	{
		// At most two entities with pending shots are sent per call; when a third is reached the
		// method returns, and that entity keeps its bits for the next call.
		int count=0;
		foreach(Entity en in entities)
		{
			if(dc[en]>0)
			{
				count++;
				if(count>2)
					return;
				int yuanjian=MyUtil.PositionToInt(en.ship.paokong.dajidian);
				int dkn=dc[en];
				// The aim point's height times 10, clamped at 0 and rounded, is packed above the
				// mask; for example, mask 9 and a height of 0.47 give 9 + 5 × 10000 = 50009.
				float dk_y=en.ship.paokong.dajidian.y*10;
				if(dk_y<0)
					dk_y=0;
				int x=Mathf.RoundToInt(dk_y);
				dkn+=x*10000;
				en.cellCall("Fire",new object[]{dkn,yuanjian});
				dc[en]=0;
			}
		}
	}
	public void addBoom(boomCall bm)
	{
		booms.Add (bm);
	}
	public void callBoom()
	{
		// Sends up to 10 queued booms per call in arrival order; the rest wait for the next 0.1 s
		// tick.
		for (int i=0; i<10; i++) {
			if (booms.Count > 0) {
				boomCall bm = booms [0];
				KBEngineApp.app.player().cellCall ("PaodanBoom", new object[] { bm.a, bm.b, bm.c});
				booms.RemoveAt (0);
			} else
				return;
		}
	}
	bool isNear3(Transform t)
	{
		float dit;
		// A box spawn point is rejected if it is more than 60 or less than 10 units from the
		// player, or within 5 units of any tracked box.
		if(Vector3.Distance(t.position,ship.transform.position)>60f||Vector3.Distance(t.position,ship.transform.position)<10f)
			return true;
		else 
		{
			foreach(GameObject dj in daojus)
			{
				if(Vector3.Distance(t.position,dj.transform.position)<5f)
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Used for turret spawns: a point is rejected within 40 of the player, 20 of the teammate, or
	/// 10 of an enemy; isNear below is the same with 8 for ships.
	/// </summary>
	bool isNear2(Transform t)
	{
		float dit;
		dit=Vector3.Distance(t.position,ship.transform.position);
		if(dit<40f)
			return true;
		if(teammate!=null)
		{
			dit=Vector3.Distance(t.position,teammate.transform.position);
			if(dit<20f)
				return true;
		}
		foreach(ShipItem s in enemy_ships)
		{
			if(Vector3.Distance(t.position,s.ship.transform.position)<10f)
			{
				return true;
			}
		}
		return false;
	}
	bool isNear(Transform t)
	{
		float dit;
		dit=Vector3.Distance(t.position,ship.transform.position);
		if(dit<40f)
			return true;
		if(teammate!=null)
		{
			dit=Vector3.Distance(t.position,teammate.transform.position);
			if(dit<20f)
				return true;
		}
		foreach(ShipItem s in enemy_ships)
		{
			if(Vector3.Distance(t.position,s.ship.transform.position)<8f)
			{
				return true;
			}
		}
		return false;
	}
	void LateUpdate()
	{
		if(low)
			return;
		// Only multiplayer batches reports; every tick longer than 0.1 s flushes callFire and then
		// callBoom.
		if(!ai)
		{
			Boom_time+=Time.deltaTime;
			if(Boom_time>0.1)
			{
				Boom_time=0;
				callFire();
				callBoom();
			}
		}
	}
	float clear_time=0;
	void Update()
	{
		if(low)
			return;
		clear_time+=Time.deltaTime;
		// Empties the effect spacing lists twice a second, so getbaozha and getShuihua only
		// compare against recent effects.
		if(clear_time>0.5)
		{
			clear_time=0;
			baozha_ing.Clear();
			shuihua_ing.Clear();
		}
		if(freshman)
		{
			txt.text=environment.getGuidance(fresh_step);
			// wait_time first counts down the start delay; once it falls to 0 the tutorial camera
			// and UI start.
			if(wait_time>0)
			{
				wait_time-=Time.deltaTime;
				if(wait_time<=0)
				{
					cf.go();
					ui.GameStart();
					ui.off(skip);
					ui.off(speed_p);
					ui.off(zhuanwan_p);
					ui.off(miaozhun_p);
					ui.off(shoot_p);
					ui.dian.alpha=0.01f;
				}
				return;
			}
			if(fresh_step==1)
			{
				// Step 1 advances on its own after wait_time runs a further 1.2 s past zero.
				if(wait_time>-1.2){
					wait_time-=Time.deltaTime;
				}
				else
					Next();
			}
			if(fresh_step==2)
			{
				// The hint stays visible until the throttle setting dang reaches 3.
				if(ship.dang<3)
					ui.on(tu[0]);
				else
					ui.off(tu[0]);
				if((ship.transform.position-p1.transform.position).magnitude<1)
				{
					Next();
				}
			}
			if(fresh_step==3)
			{
				if((ship.transform.position-p2.transform.position).magnitude<2)
				{
					Next();
				}
			}
			return;
		}
		if(quit)
		{
			return;
		}
		if(ai)
		{
			// The start delay runs before anything else; when it ends, the teammate is put under
			// AI control.
			if(wait_time>0)
			{
				wait_time-=Time.deltaTime;
				if(wait_time<=0)
				{
					ui.GameStart();
					if(teammate!=null)
					{
						teammate.ai=true;
						teammate.Init(1);
					}
				}
				return;
			}
			if(jieguo==null)
				time-=Time.deltaTime;
			// The next box group appears at the moment the field is found empty, and the next
			// enemy wave follows 2 s later; a timeScale of 0 holds both back.
			if(enemy_ships.Count==0 && !ui.mission_info.active)
			{
				if(refresh_time==0 && Time.timeScale>0)
				{
					refresh_time=Time.time;
					if(dj.Count!=0)
					{
						GameObject[] gos=dj[0];
						dj.RemoveAt(0);
						foreach(GameObject go in gos)
						{
							if(go==null)
								continue;
							int i=UnityEngine.Random.Range(0,changjing.enemy_position.childCount);
							
							Transform position=changjing.enemy_position.GetChild(i);
							while(isNear3(position))
							{
								i=UnityEngine.Random.Range(0,changjing.enemy_position.childCount);
								position=changjing.enemy_position.GetChild(i);
							}
							go.transform.position=position.position;
							go.GetComponent<box>().icon=instance.ui.new_Box(MyUtil.getNum(go.name),go);
							go.SetActiveRecursively(true);
						}
					}
				}
				if(Time.time-refresh_time>2 && Time.timeScale>0)
				{
					if(start)
					{
						start=false;
						AudioManager.Instance.GameStart();
					}
					refresh_time=0;
					if(dr.Count!=0)
					{
						wave++;
						ui.alone_title.text="Wave "+wave+"/"+diren_num;
						GameObject[] gos=dr[0];
						dr.RemoveAt(0);
						tar=0;
						tar_num=gos.Length;
						// On the last wave the counter tracks the remaining listed targets instead
						// of the wave's units.
						if(dr.Count==0)
						{
							tar_num=targets.Count;
							ui.alone_txt.text="Target Destoryed: 0/"+tar_num;
						}
						else
						{
							ui.alone_txt.text="Units Destoryed: 0/"+tar_num;
						}
						int i;
						float x=UnityEngine.Random.Range(-shuaxin_x,shuaxin_x);
						float z=UnityEngine.Random.Range(-shuaxin_x,shuaxin_x);
						Vector3 position2=new Vector3(x,0,z);
						// The first wave is anchored 50 units ahead of the player; later anchors
						// are redrawn in the ±100 square until they lie 40 to 72 units away.
						if(wave==1)
						{
							position2=ship.transform.position+ship.transform.forward*50f;
						}
						else
						{
							while(Vector3.Distance(position2,ship.transform.position)<40 || Vector3.Distance(position2,ship.transform.position)>72)
							{
								x=UnityEngine.Random.Range(-shuaxin_x,shuaxin_x);
								z=UnityEngine.Random.Range(-shuaxin_x,shuaxin_x);
								position2=new Vector3(x,0,z);
							}
						}
						foreach(GameObject go in gos)
						{
							ShipController sc=go.GetComponent<ShipController>();
							Transform tt;
							if(sc.type=="turrets")
							{
								i=UnityEngine.Random.Range(0,changjing.paota_position.childCount);
								tt=changjing.paota_position.GetChild(i);
								// Each unit takes a random spawn point within 30 units of the
								// anchor that also passes the spacing check.
								while(Vector3.Distance(tt.position,position2)>30 || isNear2(tt)) 
								{
									i=UnityEngine.Random.Range(0,changjing.paota_position.childCount);
									tt=changjing.paota_position.GetChild(i);
								}
							}
							else
							{
								i=UnityEngine.Random.Range(0,changjing.enemy_position.childCount);
								tt=changjing.enemy_position.GetChild(i);
								while(Vector3.Distance(tt.position,position2)>30 || isNear(tt))
								{
									i=UnityEngine.Random.Range(0,changjing.enemy_position.childCount);
									tt=changjing.enemy_position.GetChild(i);
								}
							}

							sc.target=ship.transform;
							go.transform.position=tt.position;
							// Each unit faces the player with up to 3 units of random offset on x
							// and z.
							go.transform.LookAt(ship.transform.position+new Vector3(UnityEngine.Random.Range(-3f,3f),0,UnityEngine.Random.Range(-3f,3f)));
							go.SetActiveRecursively(true);
							sc.ai=true;
							sc.Init(2);
						}
						FindTargets();
					}
				}
			}
			// Running out of time fails the mission and leaves after 4 s; time is clamped so it
			// stays at 0.
			if(time<=0 && jieguo==null)
			{
				StartCoroutine(WaitandOver(4f));
				AudioManager.Instance.Fail();
				time=0;
				ui.Mission_failed.SetActiveRecursively(true);
				over();
			}
		}
		else//多人游戏
		{
			if(wait_time>0)
			{
				wait_time-=Time.deltaTime;
				if(wait_time<=0)
				{
					ui.GameStart();
				}
			}
			if(!paidui)
			{
				// Until queued, the player's avatar is asked to queue every 5 s and is added to
				// the entities polled by callFire.
				if(wait<=0)
				{
					wait=5f;
					if(KBEngineApp.app.player() is Avatar)
					{
						if(av==null)
						{
							av=(Avatar)KBEngineApp.app.player();
						}
						av.paidui ();
						addEntity(av);
					}
				}
				else
				{
					wait-=Time.deltaTime;
				}
			}
			else
			{
				team=av.team;
				time=av.getTime();
				// Server scores are stored per team; the swap keeps s1 as the player's own team
				// score.
				if(team==0)
				{
					s1=av.getScore0();
					s2=av.getScore1();
				}
				else
				{
					s2=av.getScore0();
					s1=av.getScore1();
				}
			}
		}
	}
}
