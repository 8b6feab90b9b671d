/*
 * MyEnvironment is a lazily created singleton that holds the player's profile and settings. The
 * private constructor reads each value through FileUtils and keeps a default when a key is absent.
 * It binds server callbacks through KBEngine.Event and loads the static game tables from Info.Init
 * into info. Most setters write to FileUtils at once, and several raise the matching event.
 * Purchases wait in chongzhi_list until onResouceChange clears them, and completed levels wait in
 * wait_list until onLevelComplete removes them.
 */
using Saber.Info;
using UnityEngine;
using System.Collections;
using jalriNor.Cs;
using System.Collections.Generic;
namespace Saber.Constant
{
    public class MyEnvironment
    {
        #region 委托
        /// <summary>
        /// 通关状态改变
        /// </summary>
        /// <param name="level">当前在第几关，即完成了几关</param>
        public delegate void OnLevelChange(int scene);
        /// <summary>
        /// 金币、钻石数量改变
        /// </summary>
        public delegate void OnResourcesChange();
        /// <summary>
        /// OnBuyCash_1 receives the amount of Cash_1 just added, as getAward and AddGoldCoin pass
        /// it.
        /// </summary>
        public delegate void OnBuyCash_1(int num);
        public delegate void OnBuy();
        public delegate void OnShipChange(int num);
        public delegate void OnSystemChange(int num);
        public delegate void OnVoiceChange(bool voice);
        #endregion

        #region 委托声明
        /// <summary>
        /// 通关状态改变
        /// </summary>
        /// <param name="level">当前在第几关，即完成了几关</param>
        public event OnLevelChange onLevelChange;
        /// <summary>
        /// 金币钻石数量改变
        /// </summary>
        public event OnResourcesChange onResourcesChange;
        /// <summary>
        /// 购买氪金
        /// </summary>
        public event OnBuyCash_1 onbuyCash_1;
        public event OnBuy onBuy;
        public event OnShipChange onshipchange;
        public event OnSystemChange onsystemchange;
        public event OnVoiceChange onVoiceChange;
        #endregion
        #region get set
        public bool DisableConnect;
        /// <summary>
        /// Milliseconds last passed to xintiao by the network event of that name; -100 until the
        /// first one arrives.
        /// </summary>
        public int network_delay = -100;
        /// <summary>
        /// Unlike most properties here, the setter writes even when the value is unchanged.
        /// </summary>
        public bool GetDailyBonus_Ship
        {
            get { return getDailyBonus_Ship; }
            set 
            {
                getDailyBonus_Ship = value;
                data.WriteFile("getDailyBonus_Ship", value);
            }
        }
        public void VideoInit(bool t)
        {
            videoInit = t;
        }
        /// <summary>
        /// Sends VideoType with a VideoBonus base call on the current KBEngine player entity.
        /// </summary>
        public void getVideoBonus()
        {
            KBEngine.KBEngineApp.app.player().baseCall("VideoBonus", VideoType);
        }
        public bool rate;

        /// <summary>
        /// Multiplier applied to pinch and drag input; the constructor replaces it with the saved
        /// "sensitivity" value.
        /// </summary>
        private float sensitivity = 1.55f;

        bool add_free;
        public bool first_ads;
        public bool other_week;
        public int game_days;
        public bool first_got;
        private bool high;
        /// <summary>
        /// Highest level completed, as raised by LevelComplete; the setter always writes to file.
        /// </summary>
        public int NLevel
        {
            get
            {
                return nLevel;
            }
            set
            {
                nLevel = value;
                data.WriteFile("nLevel", nLevel);
            }
        }
        /// <summary>
        /// Levels completed locally whose onLevelComplete event has not yet arrived, held as
        /// strings and mirrored as the comma-separated "wait_list" entry.
        /// </summary>
        public LinkedList<string> wait_list;
        private int prop;
        public int ads;
        #endregion
        /// <summary>
        /// Tables from Info.Init keyed by strings such as "mission3", "item_2" or "coin1". Every
        /// lookup below casts with as, so a missing key or a wrong type gives null.
        /// </summary>
        public System.Collections.Hashtable info;
        private static MyEnvironment sEnvironment;

        /// <summary>
        /// 获取每日奖励信息
        /// </summary>
        /// <param name="num">第几天</param>
        /// <returns></returns>
        public Info.RankReward getRankReward(int num)
        {

            return info["Rank_" + num] as RankReward;
        }

        public void xintiao(int Milliseconds)
        {
            network_delay = Milliseconds;
        }
        /// <summary>
        /// Handler for the onResouceChange network event. type names the source, and the coin and
        /// diamond signs decide which logger call runs.
        /// </summary>
        public void onResouceChange(int coin, int diamond, string type)
        {
            // A type such as "RechargeX" removes the pending entry "X". List.Remove ignores an
            // absent entry, but the list is rewritten either way.
            if (type.Contains("Recharge"))
            {
                chongzhi_list.Remove(type.Replace("Recharge", string.Empty));
                data.WriteFile("chongzhi_list", string.Join(",", chongzhi_list.ToArray()));
            }
            // This removes only an entry equal to the whole type, which matches the literal that
            // LimitedOfferBuy adds.
            if (type.Contains("LimitedOfferBuy"))
            {

                chongzhi_list.Remove(type);
                data.WriteFile("chongzhi_list", string.Join(",", chongzhi_list.ToArray()));
            }
            if (coin > 0)
            {
                Singleton<FlurryLogger>.Instance.Coins_Out(type, coin);
                if (type.Contains("Recharge"))
                {
                    Singleton<FlurryLogger>.Instance.Coins_Purchased(game_days, nLevel, "Recharge", "" + coin);
                    // getNum joins every digit in type; for example, "Recharge3" gives 3, which
                    // turns on AddFree, while a value of 1 does not.
                    if (MyUtil.getNum(type) > 1) ChangeAddFree();
                }
            }
            if (coin < 0)
            {
                Singleton<FlurryLogger>.Instance.Coins_Consume(game_days, nLevel, type, -coin);
            }
            if (diamond > 0)
            {
                Singleton<FlurryLogger>.Instance.Golds_Out(type, diamond);
                if (type.Contains("Recharge"))
                {
                    Singleton<FlurryLogger>.Instance.Golds_Purchased(game_days, nLevel, "Recharge", "" + diamond);
                    if (MyUtil.getNum(type) > 1) ChangeAddFree();
                }
            }
            if (diamond < 0)
            {
                Singleton<FlurryLogger>.Instance.First_Golds_Consume(game_days, nLevel, type, -diamond);
            }
        }
       public bool Limited_show
        {
            get { return limited_show; }
            set
            {
                // Returns early on an unchanged value, so no write happens.
                if (limited_show == value) return;
                data.WriteFile("limited_show", value);
                this.limited_show = value;

            }
        }

        public Info.Item getItem(int t)
        {
            return info["item_" + t] as Item;
        }
        public Info.Upgrade getUpgrade()
        {
            // Table keys are 1-based while chosed_system is 0-based, so system 0 reads
            // "upgrade_1".
            return info["upgrade_" + (chosed_system + 1)] as Upgrade;
        }
        public TaskInfo getTask(string key)
        {
            return info[key] as TaskInfo;
        }
        public ShipAlone getAloneShip(string key)
        {
            return info[key] as ShipAlone;
        }
        public Info.LevelInfo getLevel()
        {
            return info["mission" + level] as Info.LevelInfo;
        }

        public Info.LevelInfo getLevel(int level)
        {
            return info["mission" + level] as Info.LevelInfo;
        }
        /// <summary>
        /// Created on the first call; all file reads and event registration happen in that
        /// construction.
        /// </summary>
        public static MyEnvironment GetInstance()
        {
            if (sEnvironment == null) sEnvironment = new MyEnvironment();
            return sEnvironment;
        }
        public bool getHigh()
        {
            // Refreshes high from SysInfoManager and returns it; High returns the value cached by
            // the last call.
            return high = SysInfoManager.SysLevelHigh;
        }
        public float Sensitivity
        {
            get { return sensitivity; }
            set 
            {
                if (sensitivity == value) return;
                data.WriteFile("sensitivity", value);
                this.sensitivity = value;
            }
        }
        public int Level
        {
            get { return level; }
            set
            {
                if (level == value) return;
                data.WriteFile("level", value);
                level = value;
                // scene groups levels in fours: levels 1–4 give 0 and 5–8 give 1, and level 9
                // gives (9-1)/4 = 2. The file write happens before the field changes and before
                // listeners hear of it.
                scene = (level - 1) / 4;
                if (onLevelChange != null) onLevelChange.Invoke(level);
            }
        }
        public void LevelComplete()
        {
            Info.LevelInfo current = getLevel();
            // A level is queued only once. The saved string is appended to rather than rebuilt
            // from wait_list.
            if (!wait_list.Contains(level.ToString()))
            {
                wait_list.AddLast(level.ToString());
                string saved = data.ReadFile("wait_list");
                if (saved == null)
                {
                    saved = level.ToString();
                }
                else
                {
                    saved = saved + "," + level.ToString();
                }
                data.WriteFile("wait_list", saved);
            }
            if (current.complete == 0)
            {
                current.complete = 1;
                Singleton<FlurryLogger>.Instance.Level_Complete_First(level);
            }
            // NLevel only grows, so replaying an earlier level leaves it unchanged.
            if (nLevel < level)
            {
                NLevel = level;
            }
            current.save();
            // Level 40 has no successor; below 40, the next mission's have flag is set to 1 and
            // saved.
            if (level < 40)
            {
                current = getLevel(level + 1);
                current.have = 1;
                current.save();
            }
        }
        public int Energy
        {
            get { return energy; }
            set
            {
                // Always writes to file and raises onResourcesChange, even when the value is
                // unchanged.
                energy = value;
                data.WriteFile("energy", value);
                if (onResourcesChange != null) onResourcesChange.Invoke();
            }
        }
        public int ChosedSystem
        {
            get { return chosed_system; }
            // Not saved to file; the constructor resets chosed_system to 0 on every run.
            set
            {
                chosed_system = value;
                if (onsystemchange != null) onsystemchange.Invoke(chosed_system);
            }
        }
        private string deviceId;
        public string DeviceID
        {
            get { return deviceId; }
        }
        private void getDeviceId()
        {
            // Calls getDeviceId on the current Android activity through the Java bridge. Any
            // exception sets deviceId to "player".
            try
            {
                AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
                deviceId = activity.Call<string>("getDeviceId");
            }
            catch (System.Exception)
            {
                deviceId = "player";
            }
        }
        public void Rate()
        {
            rate = true;
            data.WriteFile("rate", true);
        }
        private MyEnvironment()
        {
            wait_list = new LinkedList<string>();
            data = FileUtils.getInstance();
            string s_waitl = data.ReadFile("wait_list");
            if (s_waitl != null)
            {
                // RemoveEmptyEntries drops blanks, so a saved empty string loads as an empty list.
                wait_list = new LinkedList<string>(s_waitl.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries));
            }
            s_waitl =  data.ReadFile("sensitivity");
            if (s_waitl != null)
            {
                sensitivity = float.Parse(s_waitl);
            }
             s_waitl = FileUtils.getInstance().ReadFile("chongzhi_list");
            
            if(s_waitl != null)
            {
                chongzhi_list = new List<string>(s_waitl.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries));
            }else
            {
                chongzhi_list = new List<string>();
            }
            if (data.ReadFile("getDailyBonus_Ship") != null)
            {
                getDailyBonus_Ship = data.ReadBool("getDailyBonus_Ship");
            }
            // For pvp_yindao, First_Upgrade, yindao, freshman and first_battle, only the key's
            // presence matters: any saved value turns the flag off.
            if (data.ReadFile("pvp_yindao") != null)
            {
                pvp_yindao = false;
            }
            // Defaults are set before the saved overrides below. chosed_system stays 0 because it
            // is never read from file.
            chosed_system = 0;
            game_days = 0;
            booster_time = 0;
            name = "player";
            pvp_score = 1000;
            if (data.ReadFile("First_Upgrade") != null)
            {
                upgrade = false;
            }
            if (data.ReadFile("rankBonus") != null)
            {
                rankBonus = data.ReadBool("rankBonus");
            }
            if (data.ReadFile("level") != null)
            {
                level = data.ReadInt("level");
            }
            // Same formula as the Level setter, applied after level is loaded; with no saved level
            // it gives 0.
            scene = (level - 1) / 4;
            if (data.ReadFile("name") != null)
            {
                name = data.ReadFile("name");
            }
            if (data.ReadFile("pvp_score") != null)
            {
                pvp_score = data.ReadInt("pvp_score");
            }
            if (data.ReadFile("nLevel") != null)
            {
                nLevel = data.ReadInt("nLevel");
            }
            #region 委托事件
            // Each call binds a network event name to the public method of the given name on this
            // object. PvpScore goes to Pvp_Score and getDailyBonus_Ship goes to
            // ssgetDailyBonus_Ship, so renaming a method breaks its binding.
            KBEngine.Event.registerOut("onDaily", this, "onDaily");
            KBEngine.Event.registerOut("xintiao", this, "xintiao");
            KBEngine.Event.registerOut("refreshCash", this, "refreshCash");
            KBEngine.Event.registerOut("onResouceChange", this, "onResouceChange");
            KBEngine.Event.registerOut("ChangeName", this, "ChangeName");
            KBEngine.Event.registerOut("ChangeFlag", this, "ChangeFlag");
            KBEngine.Event.registerOut("onGetRankBonus", this, "onGetRankBonus");
            KBEngine.Event.registerOut("PvpScore", this, "Pvp_Score");
            KBEngine.Event.registerOut("onLevelComplete", this, "onLevelComplete");
            KBEngine.Event.registerOut("getDailyBonus_Ship", this, "ssgetDailyBonus_Ship");
            KBEngine.Event.registerOut("OnShipUpgrade", this, "OnShipUpgrade");
            #endregion
            if (data.ReadFile("flag") != null)
            {
                flag = data.ReadInt("flag");
            }
            if (data.ReadFile("energy") != null)
            {
                energy = data.ReadInt("energy");
            }
            if (data.ReadFile("ship") != null)
            {
                ship = data.ReadInt("ship");
            }
            if (data.ReadFile("booster_time") != null)
            {
                booster_time = data.ReadInt("booster_time");
            }
            if (data.ReadFile("game_days") != null)
            {
                // game_days holds the ticks of the first launch's midnight. Later runs count whole
                // days since then, plus one; for example, a first launch yesterday gives 2.
                long l = data.ReadLong("game_days");
                System.DateTime ti = new System.DateTime(l);
                System.DateTime now = System.DateTime.Now;
                int di = (int)MyUtil.DateDiffDay(now, ti);
                game_days = di+1;
            }
            else
            {
                // The first run saves today's midnight and leaves game_days at 0.
                System.DateTime ti = System.DateTime.Now;
                ti = new System.DateTime(ti.Year, ti.Month, ti.Day);
                data.WriteFile("game_days", ti.Ticks);
            }
            if (data.ReadFile("other_week") != null)
            {
                other_week = true;
            }else
            {
                other_week = false;
            }
            if (data.ReadFile("rate") != null)
            {
                rate = true;
            } 
            // clothes slots 1 to 4 default to 1 and take any saved jilu:clothes_N value.
            for (int i = 1; i <= 4; i++)
            {
                clothes[i] = 1;
                if (data.ReadFile("jilu:clothes_" + i) != null)
                {
                    clothes[i] = data.ReadInt("jilu:clothes_" + i);
                }
            }
            if (data.ReadFile("Lv") != null)
            {
                Lv = data.ReadInt("Lv");
            }
            yindao = true;
            if (data.ReadFile("yindao") != null)
            {
                yindao = false;
            }
            limited_show = false;
            if(data.ReadFile("limited_show") != null)
            {
                limited_show = data.ReadBool("limited_show");
            }
            // Every get* lookup in this class reads from this table.
            init = new Info.Init();
            info = init.hash;
            first_ads =true;
            // ID stays null until an obj_id has been saved.
            id = data.ReadFile("obj_id");

            add_free = false;
            if(data.ReadFile("add_free") != null)
            {
                add_free = true;
            }
            getDeviceId();
            // cash_1 defaults to 100 when nothing is saved; cash_2 keeps 0.
            cash_1 = 100;
            string s = data.ReadFile("power");

            s = data.ReadFile("freshman");

            if (s != null)
            {
                freshman = false;
            }
            else
            {
                freshman = true;
            }
            s = data.ReadFile("first_battle");
            
            if (s != null)
            {
                first_battle = false;
            }
            else
            {
                first_battle = true;
            }

         
            s = data.ReadFile("cash_1");
            
            // Saved numbers and booleans here go through int.Parse and bool.Parse, which throw on
            // malformed text.
            if (s != null)
            {
                cash_1 = int.Parse(s);
            }
          
            s = data.ReadFile("cash_2");
            if (s != null)
            {
                cash_2 = int.Parse(s);
            }
           
            s = data.ReadFile("voice");
            if (s != null)
            {
                voice = bool.Parse(s);
            }
         
            s = data.ReadFile("notifacation");
            if (s != null)
            {
                notifacation = bool.Parse(s);
            }
            s = data.ReadFile("daily_day");
            if (s != null)
            {
                daily_day = int.Parse(s);
            }

        }
        public int daily_day;
        /// <summary>
        /// Set true by onDaily and false by getAward.
        /// </summary>
        public bool daily;
        public bool daily_show;
        /// <summary>
        /// Saved as last_date_reward_time by getAward.
        /// </summary>
        public long ticks;
        private bool limited_show;
        bool getDailyBonus_Ship;
        public int VideoType;
        public bool videoInit;
        #region var
        private bool freshman;	   //新手?
        private bool set_name;
        private bool first_battle;

        private int lv = 1;	//LV整数部分
        /// <summary>
        /// Both are -1 until refreshCash first runs. After that, they hold the balances from just
        /// before the first server refresh.
        /// </summary>
        public int last_cash1 = -1;
        public int last_cash2 = -1;

        int booster_time;

        string name;
        int pvp_score;
        private int[] scene_lv;
        private int cash_1;
        private int cash_2;
        private FileUtils data;
        private Info.Init init;
        public bool moregame;
        private int chosed_system;
        private int energy;
        private int flag;
        private bool rankBonus;
        public int scene;
        public int hour_left;
        private int ship = 1;
        public bool upgrade = true;
        private bool notifacation = true;
        private bool voice = true;
        private int lv_num = 30;
        private int[] clothes = new int[5];
        private int level = 1;
        private int nLevel = 1;
        public bool pvp_yindao = true;
        public int VideoTime = 1;
        /// <summary>
        /// Built on first access as six entries of 9. The same array is returned each time, so
        /// callers' edits stay in memory but are never saved.
        /// </summary>
        public int[] Scene_lv{
            get {
                if (scene_lv == null)
                {
                    scene_lv = new int[6];
                    for (int i = 0; i < 6; i++)
                        scene_lv[i] = 9;
                }
                return scene_lv;
            }
        }
        public bool yindao;
        
        #endregion

        #region 公共函数

        public Info.DailyReward getDailyReward(int t)
        {
            string s = "DailyRewardInfo_0"+t;
            return info[s] as Info.DailyReward;
        }

        public Info.Tips getTips(int num)
        {
            string key = "Tip_" + num;
            return info[key] as Info.Tips;
        }
        /// <summary>
        /// Keys of purchases started locally whose resource change has not arrived yet, saved as
        /// the comma-joined "chongzhi_list" entry.
        /// </summary>
        public List<string> chongzhi_list;
        /// <summary>
        /// 完成新手教学，将不再显示新手教学
        /// </summary>
        public void yindaojiesu()
        {
            data.WriteFile("yindao", 1);
            yindao = false;
        }
       
        public Info.DailyReward getAward(int num)
        {
            string key = "DailyRewardInfo_0" + num;
            return info[key] as Info.DailyReward;
        }
        string id;
        public string ID
        {
            get { return id; }
            set
            {
                this.id = value;
                data.WriteFile("obj_id", id);
            }
        }
        public void refreshRank(WWW response)
        {
            if (response == null) return;
        }
        /// <summary>
        /// Adds cash and buck through Cash_1 and Cash_2, which cap at 999999. It raises onbuyCash_1
        /// with the cash amount, saves ticks and daily_day, and clears daily.
        /// </summary>
        public void getAward(Info.DailyReward a)
        {
            Cash_1 += a.cash;
            if (onbuyCash_1 != null) onbuyCash_1.Invoke(a.cash);
            Cash_2 += a.buck;
            data.WriteFile("last_date_reward_time", ticks);
            data.WriteFile("daily_day", daily_day);
            daily = false;
        }
        public void NoviceguidanceFinish()
        {
            data.WriteFile("freshman", "yes");
            freshman = false;
        }
        public bool AddFree { get { return add_free; } }
        /// <summary>
        /// One-way switch; once set, it is saved and stays on.
        /// </summary>
        public void ChangeAddFree()
        {
            if (AddFree) return;
            add_free = true;
            data.WriteFile("add_free", true);
        }

       public bool Freshman
        {
            get { return freshman; }
        }
       public bool FirstBattle
       {
           get { return first_battle; }
           set
           {
               first_battle = value;
               data.WriteFile("first_battle", value);

           }
       }
       public void buyCoin(int t)
       {
           // Records pack t's key as pending and resets ClientApp.instance.chongzhi_time; buyBuck
           // and LimitedOfferBuy do the same for their keys.
           chongzhi_list.Add(getCoin(t).key);
           data.WriteFile("chongzhi_list", string.Join(",", chongzhi_list.ToArray()));
           ClientApp.instance.chongzhi_time = 0f;
       }
       public void buyBuck(int t)
       {
           chongzhi_list.Add(getBuck(t).key);
           ClientApp.instance.chongzhi_time = 0f;
           data.WriteFile("chongzhi_list", string.Join(",",chongzhi_list.ToArray()));
       }

       public void LimitedOfferBuy()
       {
           chongzhi_list.Add("LimitedOfferBuy");
           ClientApp.instance.chongzhi_time = 0f;
           data.WriteFile("chongzhi_list", string.Join(",", chongzhi_list.ToArray()));
       }
       public Coin getCoin(int num)
       {

           string key = "coin"+num;
           return info[key] as Coin;
       }
       public string getGuidance(int num)
       {
           string key = "Guidance_" + num;
           Guidance a = info[key] as Guidance;
           return a.txt;
       }
       public ShipInfo getShip(int num)
       {
           
           // num is 1-based into MainButton.ship_names, so 0 or a value past the array's end
           // throws IndexOutOfRangeException.
           string s = MainButton.ship_names[num - 1];
           return info[s] as ShipInfo;
       }
       public ShipInfo getShip(string s)
       {
           return info[s] as ShipInfo;
       }
       public ShipInfo getShip()
       {
           return info[MainButton.ship_names[ship-1]] as ShipInfo;
       }

       public ShipInfo getShopShip()
       {
           return info[MainButton.ship_names[shop_ship - 1]] as ShipInfo;
       }

       public int Ship
       {
           get{ return ship;}
           set
           {
               // Unchanged values are ignored. Otherwise the setter writes, stores the value, and
               // then raises onshipchange with the new ship number.
               if (value == ship) return;
               data.WriteFile("ship", value );
               ship = value;
               if (onshipchange != null) onshipchange.Invoke(ship);
           }
       }
       public int shop_ship = 1;
       public Buck getBuck(int num)
       {
           // num 1 reads "buck01"; getDailyReward uses the same zero prefix.
           string key = "buck0" + num;
           
             return info[key] as Buck;
       }
       #endregion
       public string Name
       {
           get { return name; }
           set
           {
               if (name == value) return;
               data.WriteFile("name", value);
               name = value;
               if (onResourcesChange != null) onResourcesChange.Invoke();
           }
       }
       public int Booster_time
       {
           get { return booster_time; }
           set
           {
               // Always writes, even when the value is unchanged.
               data.WriteFile("booster_time", value);
               booster_time = value;
           }
       }

       public int PvpScore
       {
           get { return pvp_score; }
           set
           {
               if (pvp_score == value) return;
               data.WriteFile("pvp_score", value);

               pvp_score = value;
           }
       }


       /// <summary>
       /// Handler for the server's refreshCash event. The parameters shadow the fields, so this
       /// reaches the properties. On the first call, last_cash1 and last_cash2 capture the local
       /// balances; for example, local 100 and server 150 give last_cash1 100 and Cash_1 150.
       /// </summary>
       public void refreshCash(int cash_1, int cash_2, int energy)
       {
           if (last_cash1 < 0)
           {
               last_cash1 = this.Cash_1;
           }
           if (last_cash2 < 0)
           {
               last_cash2 = this.Cash_2;
           }
           this.Cash_1 = cash_1;
           this.Cash_2 = cash_2;
           this.Energy = energy;

       }
       public void ChangeName(string s)
       {

           Name = s;
       }
       public void ChangeFlag(int s)
       {
           Flag = s;
       }
       public void Pvp_Score(int pvp)
       {
           PvpScore = pvp;
       }
       /// <summary>
       /// Saves num and rank and sets RankBonus; xianshiRankBonus reads them back and clears the
       /// flag.
       /// </summary>
       public void onGetRankBonus(int num, int rank)
       {
           RankBonus = true;
           data.WriteFile("rankBonus_num", num);
           data.WriteFile("rankBonus_rank", rank);
       }
       public int[] xianshiRankBonus()
       {
           RankBonus = false;
           int[] target = new int[2];
           target[0] = data.ReadInt("rankBonus_num");
           target[1] = data.ReadInt("rankBonus_rank");
           return target;
       }
       public void onLevelComplete(int num)
       {
           // Removes an acknowledged level and rewrites the saved list as a comma-joined string.
           // An empty list is saved as "", which the constructor reads back as an empty list.
           if (wait_list.Contains(num.ToString()))
           {
               wait_list.Remove(num.ToString());
               string target = string.Empty;
               foreach (string s in wait_list)
               {
                   if (target.Length == 0)
                   {
                       target = s;
                   }
                   else
                   {
                       target = target + "," + s;
                   }
               }
               data.WriteFile("wait_list", target);
           }
       }

       private ShipInfo upgrade_ship;   //请求升级的军舰
       private int upgrade_system;      //请求升级的系统
       /// <summary>
       /// Must run before the OnShipUpgrade event arrives. It stores the ship and chosed_system, so
       /// the callback raises that ship_level slot even if the selection changed in the meantime.
       /// </summary>
       public void ShipUpgrade()
       {
           upgrade_ship = getShip();
           upgrade_system = chosed_system;
       }
       public void OnShipUpgrade()
       {
           upgrade_ship.ship_level[upgrade_system]++;
           upgrade_ship.save();
       }

       public void UpgradeFirst()
       {
           data.WriteFile("First_Upgrade", 1);
           upgrade = false;
       }
       public void PvpYindao()
       {
           data.WriteFile("pvp_yindao", 1);
           pvp_yindao = false;
       }
       public void ssgetDailyBonus_Ship()
       {
           GetDailyBonus_Ship = true;
       }
       public bool RankBonus
       {
           get { return rankBonus; }
           set
           {
               if (rankBonus == value) return;
               data.WriteFile("rankBonus", value);
               rankBonus = value;
           }
       }
       public void onDaily(int daily_day)
       {
           this.daily_day = daily_day;
           data.WriteFile("daily_day", daily_day);
           // Marks a daily reward as ready and hidden; getAward later clears daily.
           daily = true;
           daily_show = false;
       }
       public bool Voice
       {
           get { return voice; }
           set
           {
               if (voice == value) return;
               voice = value;
               // Listeners hear the change before it is written to file as text.
               if (onVoiceChange != null) onVoiceChange.Invoke(value);
               data.WriteFile("voice", value.ToString());
           }
       }
       public bool Notifacation
       {
           get { return notifacation; }
           set
           {
               notifacation = value;
               data.WriteFile("notifacation", value );
           }
       }
       public int Cash_1
       {
           get
           {
               return cash_1;
           }
           set
           {
               // Capped at 999999 before saving; no lower bound is applied.
               if (value > 999999) value = 999999;
              
               cash_1 = value;
               data.WriteFile("cash_1", cash_1);
           }
       }

       public int Cash_2
       {
           get
           {
               return cash_2;
           }
           set
           {
               if (value > 999999) value = 999999;
               cash_2 = value;
               data.WriteFile("cash_2", cash_2);
           }
       }
       public int Lv
       {
           set
           {
               // Not saved by the setter, though the constructor loads "Lv" when present.
               lv = value;
           }
           get
           {
               return lv;
           }
       }
       public int Prop
       {
           set
           {
               prop = value;
           }
           get
           {
               return prop;
           }
       }

       public int Flag
       {
           get
           {
               return flag;
           }
           set
           {
               if (flag == value) return;
               data.WriteFile("flag", value);
               flag = value;
           }
       }
      public bool High { get { return high; } }


      public void AddGoldCoin()
      {
          Cash_1 = Cash_1 + 2;
          if (onbuyCash_1 != null) onbuyCash_1.Invoke(2);
      }

      public void PayCallBack(int payId)
      {
          // payId 0–5 buys coin packs 1–6 and 6–11 buys buck packs 1–6; any other value records
          // the limited offer. For example, payId 7 calls buyBuck(2).
          if(payId < 6)
          {
              buyCoin(payId + 1);
              
          }else if(payId <12)
          {
              buyBuck(payId-5);
          }else
          {
              LimitedOfferBuy();
          }
      }
    }
}
