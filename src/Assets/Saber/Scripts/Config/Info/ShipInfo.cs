/*
 * Holds game data for ships, items, upgrades, coin and supply packs, levels, tasks and rewards as
 * public fields. A few types persist a subset of those fields through the shared FileUtils
 * instance, under names built as the object's key followed by the field name. save writes the
 * values as strings; load parses them back and keeps the in-memory value for any entry that was
 * never written. key has to be set before either call. TaskInfo.Complete compares a dictionary of
 * battle results against a threshold chosen by the task's key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Saber.Info
{
	//---------------------------
	//战舰
	public class ShipInfo
	{
		/// <summary>
		/// Prefix for every stored entry of this ship, e.g. key "A" stores "Aship_level" and
		/// "Ahave"; two ships with equal keys read and write the same entries.
		/// </summary>
		public string key;                //模型将用到的key
		public string name;               //战舰名称
		/// <summary>
		/// Stored as one comma-joined string, e.g. {1,2,3} becomes "1,2,3"; load writes into this
		/// existing array, so it must already be allocated.
		/// </summary>
		public int[] ship_level;              //军舰等级，等级越高。配件越好。
		public int cost_cash;             //花费，改装花费
	    public int cost_diamond;          //花费，改装花费
	    public int[] gun_list;                //炮口配置
		public int yulei_num;             //深水炸弹数量
		public int level;               	//战舰等级
		public int gun_num;               //炮口数量
		public float paodan_time;           //炮弹飞行时间
		public float width;                 //模型宽度
		public float height;                //模型高度
		public float length;                //模型长度
		
		public string type;                //战舰类型
	    public int have;                  //已获得
		public string icon;
		public int modelID;
		public string depend_on;  		//依附hud
		public int[] hp_list;                 //生命
		public int[] gun_mindmg_list;        //最低伤害
		public int[] gun_maxdmg_list;        //最高伤害
		public float gun_cri;               //暴击
		public float[] reload_list;         //开炮间隔
		public float[] offset_list;         //最小射击落点偏差
		public float[] attack_distance_list;//开炮距离
		public int[] yulei_dmg_list;          //鱼雷伤害
		public float dmg_range2;            //伤害范围
		public float[] yulei_reload_list;   //鱼雷冷却时间
		public float yulei_dispear_time;    //鱼雷消失时间
		public float[] speed_list;          //速度
		public float[] angle_speed_list;    //转弯速度
		public float detected_distance;     //探测距离
		public float be_detected_distance;  //被发现距离
		
		public int[] up_price_list;            //升级价格
		
		
		public string ship_info;
		
		//--构造函数
		public ShipInfo()
		{

		}
	
		/// <summary>
		/// Every instance refers to the single FileUtils from getInstance, so all objects read and
		/// write the same PlayerPrefs store.
		/// </summary>
		FileUtils file = FileUtils.getInstance();
		
		/// <summary>
		/// Needs at least one element in ship_level; with an empty array the last-element index is
		/// -1 and an IndexOutOfRangeException is thrown before anything is written.
		/// </summary>
		public void save()
		{
			string ship_level_str = string.Empty;
			// Stops one element early so that the last value is appended without a trailing comma.
			for (int i = 0;i < ship_level.Length - 1; i++)
			{
				ship_level_str = ship_level_str + ship_level[i] + ",";
			}
			ship_level_str = ship_level_str + ship_level[ship_level.Length - 1] + string.Empty;
			
			file.WriteFile(key + "ship_level",ship_level_str);
			// The int is boxed into the object overload, which stores have.ToString().
			file.WriteFile(key + "have",have);
		}
		
		public void load()
		{
			string value = string.Empty;
			
			// ReadFile returns null when the entry was never written, so a fresh install keeps the
			// defaults already in ship_level.
			value = file.ReadFile(key + "ship_level");
			if(value != null)
			{
				// RemoveEmptyEntries drops empty pieces, so "1,,2" yields two values, not three.
				List<string> levellist = new List<string>(value.Split(new string[] {","},StringSplitOptions.RemoveEmptyEntries));
				for (int i = 0;i < levellist.Count; i++)
				{
					// Parses into the existing slots: more stored values than array elements
					// throws IndexOutOfRangeException, fewer leaves the remaining elements
					// unchanged, and non-numeric text makes int.Parse throw.
					ship_level[i] = int.Parse(levellist[i]);
				}				
			}
			
			value = file.ReadFile(key + "have");
			if(value != null)
			{
				have = int.Parse(value);
			}
		}
	
	}
	
	
	//--内部类
	//--单船战舰
	public class ShipAlone
	{
		/// <summary>
		/// Carries one value per stat where ShipInfo carries a list per level; its save and load
		/// leave all fields as they are.
		/// </summary>
		public string key;                //模型将用到的key
		public string name;               //战舰名称
		public int yulei_num;             //深水炸弹数量
		public float paodan_time;           //炮弹飞行时间
		
		public string type;                //战舰类型
		public float scale;               //模型比例
		public string icon;
		public string modelID;
		public int hp;                 //生命
		public int gun_mindmg;        //最低伤害
		public int gun_maxdmg;        //最高伤害
		public float gun_cri;               //暴击

		public float yulei_dispear_time;    //鱼雷消失时间

		public float reload;         //开炮间隔
		public float offset;         //最小射击落点偏差
		public float attack_distance;//开炮距离
		
		public float yulei_reload;   //鱼雷冷却时间
		public int yulei_dmg;          //鱼雷伤害
		public float dmg_range2;            //伤害范围
		
		
		public float speed;          //速度
		public float angle_speed;    //转弯速度
		public float detected_distance;     //探测距离
		public float be_detected_distance;  //被发现距离
		
		FileUtils file = FileUtils.getInstance();
		public ShipAlone()
		{

		}
		
		
		public void save()
		{
		}
		
		public void load()
		{
			string value = "";
		}
	
	}
	//---------------------------
	
	//---------------------------
	//道具
	public class Item
	{
		public string item_key;           //道具Key
		public string item_name;           //道具名称
		public string item_info;      //道具说明
		
		FileUtils file = FileUtils.getInstance();
		public Item()
		{

		}
		
		
		public void save()
		{
		}
		
		public void load()
		{
			string value = "";
		}
	
	}
	//---------------------------
	
	//---------------------------
	//强化
	public class Upgrade
	{
		public string upgrade_key;           //强化Key
		public string upgrade_name;           //强化名称
		public string upgrade_info;      //强化说明
		
		FileUtils file = FileUtils.getInstance();
		public Upgrade()
		{

		}
		
		
		public void save()
		{
		}
		
		public void load()
		{
			string value = "";
		}
	
	}
	//---------------------------
	
	
	//---------------------------
	//金币
	public class Coin
	{
		public string key; 
		public string dollar;               //美元
		public string tips;                	//提示

		public int coin;          //金币	
		
		FileUtils file = FileUtils.getInstance();
		
		//--构造函数
		public Coin()
		{

		}
	
		
		public void save()
		{
			// Stored under key + "coin" as the integer's text; load reads the same name back.
			file.WriteFile(key + "coin",coin);
		}
		
		public void load()
		{
			string value = string.Empty;
			
			value = file.ReadFile(key + "coin");
			if(value != null)
			{
				// A missing entry leaves coin unchanged; stored text that is not an integer makes
				// int.Parse throw.
				coin = int.Parse(value);
			}
		}
	}
	
	//内购
	public class Buck
	{
		public string key; 
		public string dollar;               //美元
		public string tips;                	//提示

		public int buck;          //补给	
		
		FileUtils file = FileUtils.getInstance();
		
		//--构造函数
		public Buck()
		{

		}
	
		
		public void save()
		{
			Debug.Log("+++ Buck.save()");
			// Stored under key + "buck"; the log line runs on every save.
			file.WriteFile(key + "buck",buck);
		}
		
		public void load()
		{
			string value = string.Empty;
			
			value = file.ReadFile(key + "buck");
			if(value != null)
			{
				buck = int.Parse(value);
			}
		}
	}
	
	//每日奖励
	public class DailyReward
	{
		public string key; 
		public string name;
		public string description;                	//提示
		public string icon;

		public int buck;          //补给	
		public int cash;          //现金
		
		FileUtils file = FileUtils.getInstance();
		
		//--构造函数
		public DailyReward()
		{

		}
	
		
		public void save()
		{
			
		}
		
		public void load()
		{
			string value = string.Empty;
		}
	
	}
	//---------------------------
	//提示
	public class Tips
	{
		public string key; 
		public string text;               	//提示
		
		FileUtils file = FileUtils.getInstance();
		
		//--构造函数
		public Tips()
		{

		}
	
		
		public void save()
		{
			
		}
		
		public void load()
		{
			string value = string.Empty;
		}
	}
	
	//---------------------------
	//关卡信息
	public class LevelInfo
	{
		public string key; 					//模型将用到的key
		public string name;               	//关卡名称
		public string changjing;               	//所属场景
		public int have;                  	//已经解锁
		public int complete;              	//完成情况
		public int part;             	//章节号
		public string title;                //题目
		public string level_info;           //关卡说明
		public int time;                  	//关卡限时
		public int cash;                	//通关给钱
		
		//普通任务显示内容
		public string info;                 //任务目标
		public string[] target;             //任务优先目标警告
		public string teammate;             //增援队
		public string ship;                 //任务指派战舰
		public List<string[]> daoju;        //配送道具
		public List<string[]> enemy_info;   //敌人标志
		
		//三个任务
		public string task_1;
		public string task_2;
		public string task_3;
		
		
		public int stars;
		public int star_1;
		public int star_2;
		public int star_3;
		
		
		FileUtils file = FileUtils.getInstance();
		
		//--构造函数
		public LevelInfo()
		{

		}
		
		/// <summary>
		/// Only the progress fields (have, complete, stars and the three star flags) are persisted;
		/// every other field stays in memory only. The "have" suffix is the same one ShipInfo uses,
		/// so a level and a ship must not share a key value.
		/// </summary>
		public void save()
		{
			file.WriteFile(key + "have",have);
			file.WriteFile(key + "complete",complete);
			file.WriteFile(key + "stars",stars);
			file.WriteFile(key + "star_1",star_1);
			file.WriteFile(key + "star_2",star_2);
			file.WriteFile(key + "star_3",star_3);
		}
		
		public void load()
		{
			string value = string.Empty;
			
			// Each entry is read on its own, so a missing one leaves only that field at its
			// current value and the others still load.
			value = file.ReadFile(key + "have");
			if(value != null)
			{
				have = int.Parse(value);
			}
			
			value = file.ReadFile(key + "complete");
			if(value != null)
			{
				complete = int.Parse(value);
			}
			
			value = file.ReadFile(key + "stars");
			if(value != null)
			{
				stars = int.Parse(value);
			}
			value = file.ReadFile(key + "star_1");
			if(value != null)
			{
				star_1 = int.Parse(value);
			}
			value = file.ReadFile(key + "star_2");
			if(value != null)
			{
				star_2 = int.Parse(value);
			}
			value = file.ReadFile(key + "star_3");
			if(value != null)
			{
				star_3 = int.Parse(value);
			}
		}
	}
	
	//---------------------------
	//任务信息
	public class TaskInfo
	{
		public string key;
		public string name;
		public string description;
		
		FileUtils file = FileUtils.getInstance();
		
		
		public TaskInfo()
		{

		}
		
		public void save()
		{
			
		}
		
		public void load()
		{
			string value = string.Empty;
		}
		
		/// <summary>
		/// Picks a test by key, reads one entry from info and returns true when it meets the
		/// threshold; any key not listed, or an unmet threshold, returns false. Each cast unboxes,
		/// so the entry must be boxed as exactly that type: a bool for the first two tasks and a
		/// float for the rest. A boxed int or double throws InvalidCastException, and a missing
		/// entry throws KeyNotFoundException. Example: key "TaskInfo_12" with kill_dd = 4f gives
		/// true; with 3f it gives false.
		/// </summary>
		public bool Complete(Dictionary<string,object> info)
		{
			// Used only as the value to compare against, so the two bool tasks pass when their
			// flag is true.
			bool b = true;
			
			#region 开战即开战
			if(key == "TaskInfo_01")
			{
				bool b01 = (bool)info["og_win"];
				if(b01 == b)
				{
					return true;
				}
			}
			#endregion
			
			#region 歼灭战
			if(key == "TaskInfo_02")
			{
				bool b02 = (bool)info["kill_all"];
				if(b02 == b)
				{
					return true;
				}
			}
			#endregion
			
			#region 积羽沉舟
			//岸防炮两个
			if(key == "TaskInfo_03")
			{
				// The turret tasks 03, 04 and 05 require at least 2, 3 and 4 kills; every count
				// threshold below is inclusive.
				float f03 = (float)info["kill_turrets"];
				if(f03 >= 2)
				{
					return true;
				}
			}
			//岸防炮三个
			if(key == "TaskInfo_04")
			{
				float f04 = (float)info["kill_turrets"];
				if(f04 >= 3)
				{
					return true;
				}
			}
			//岸防炮四个
			if(key == "TaskInfo_05")
			{
				float f05 = (float)info["kill_turrets"];
				if(f05 >= 4)
				{
					return true;
				}
			}
			#endregion
			
			
			#region 一语双关
			//战列舰一艘
			if(key == "TaskInfo_06")
			{
				// Tasks 06 to 09 require 1 to 4 kills counted under kill_bb.
				float f06 = (float)info["kill_bb"];
				if(f06 >= 1)
				{
					return true;
				}
			}
			//战列舰两艘
			if(key == "TaskInfo_07")
			{
				float f07 = (float)info["kill_bb"];
				if(f07 >= 2)
				{
					return true;
				}
			}
			//战列舰三艘
			if(key == "TaskInfo_08")
			{
				float f08 = (float)info["kill_bb"];
				if(f08 >= 3)
				{
					return true;
				}
			}
			//战列舰四艘
			if(key == "TaskInfo_09")
			{
				float f09 = (float)info["kill_bb"];
				if(f09 >= 4)
				{
					return true;
				}
			}
			#endregion
			
			#region 驱逐三艘
			//驱逐两艘
			if(key == "TaskInfo_10")
			{
				// Tasks 10 to 13 require 2 to 5 kills counted under kill_dd.
				float f10 = (float)info["kill_dd"];
				if(f10 >= 2)
				{

					return true;
				}
			}
			
			//驱逐三艘
			if(key == "TaskInfo_11")
			{
				float f11 = (float)info["kill_dd"];
				if(f11 >= 3)
				{
					return true;
				}
			}
			//驱逐四艘
			if(key == "TaskInfo_12")
			{
				float f12 = (float)info["kill_dd"];
				if(f12 >= 4)
				{
					return true;
				}
			}
			//驱逐五艘
			if(key == "TaskInfo_13")
			{
				float f13 = (float)info["kill_dd"];
				if(f13 >= 5)
				{
					return true;
				}
			}
			#endregion
			
			#region 巡洋跑
			//巡洋两艘
			if(key == "TaskInfo_14")
			{
				// Tasks 14 to 17 require 2 to 5 kills counted under kill_ca.
				float f14 = (float)info["kill_ca"];
				if(f14 >= 2)
				{
					return true;
				}
			}
			//巡洋三艘
			if(key == "TaskInfo_15")
			{
				float f15 = (float)info["kill_ca"];
				if(f15 >= 3)
				{
					return true;
				}
			}
			//巡洋四艘
			if(key == "TaskInfo_16")
			{
				float f16 = (float)info["kill_ca"];
				if(f16 >= 4)
				{
					return true;
				}
			}
			//巡洋五艘
			if(key == "TaskInfo_17")
			{
				float f17 = (float)info["kill_ca"];
				if(f17 >= 5)
				{
					return true;
				}
			}
			#endregion
			
			#region 正规军
			//血量多于0.5
			if(key == "TaskInfo_18")
			{
				// The float is widened to double for the comparison against the literal; the
				// thresholds for tasks 18, 19 and 20 are 0.5, 0.75 and 0.9.
				float f18 = (float)info["og_hp_left"];
				if(f18 >= 0.5)
				{
					return true;
				}
			}
			//血量多于0.75
			if(key == "TaskInfo_19")
			{
				float f19 = (float)info["og_hp_left"];
				if(f19 >= 0.75)
				{
					return true;
				}
			}
			//血量多余0.9
			if(key == "TaskInfo_20")
			{
				float f20 = (float)info["og_hp_left"];
				if(f20 >= 0.9)
				{
					return true;
				}
			}
			#endregion
			
			#region 神速
			//剩余时间大于1分钟（60s）
			if(key == "TaskInfo_21")
			{
				// The thresholds for tasks 21, 22 and 23 are 60, 90 and 120 units of
				// time_remaining, e.g. 95 passes 21 and 22 but not 23.
				float f21 = (float)info["time_remaining"];
				if(f21 >= 60)
				{
					return true;
				}
			}
			//剩余时间大于1.5分钟（3分钟总时 - 1.5 = 1.5）
			if(key == "TaskInfo_22")
			{
				float f22 = (float)info["time_remaining"];
				if(f22 >= 90)
				{
					return true;
				}
			}
			//剩余时间大于2分钟（3 - 2 = 1）
			if(key == "TaskInfo_23")
			{
				float f23 = (float)info["time_remaining"];
				if(f23 >= 120)
				{
					return true;
				}
			}
			#endregion
			
			// Reached when the key matches no listed task or a matched threshold was not met.
			return false;
		}
	}
	//---------------------------
	
	
	public class RankReward
	{
		public string key;
		public string rank_name;
		public int rank_coin_rewards;
		public int rank_gold_rewards;
		
		public int battle_coin_reward;
		
		FileUtils file = FileUtils.getInstance();
		
		
		public RankReward()
		{

		}
		
		public void save()
		{
			
		}
		
		public void load()
		{
			string value = string.Empty;
		}
	}
	
	//------
	public class Guidance
	{
		public string key;
		public string txt;
		
		FileUtils file = FileUtils.getInstance();
		
		
		public Guidance()
		{

		}
		
		public void save()
		{
			
		}
		
		public void load()
		{
			string value = string.Empty;
		}
	}
}
