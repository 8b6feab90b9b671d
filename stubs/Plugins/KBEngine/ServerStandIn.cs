// Stand-in for the KBEngine game server: not rebuilt; the person at the host (or a test) answers as the server would, through this API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace KBEngine
{
	public static class ServerStandIn
	{
		public static readonly List<string> Calls = new List<string>();

		// FLOAT64 in the entity defs: src reads them with a (double) cast.
		static readonly HashSet<string> doubleProps = new HashSet<string> { "energy_time", "now_time", "limited_offer_time" };

		static int nextId = 1;

		static KBEngineApp App { get { return KBEngineApp.app; } }

		public static void Connect()
		{
			App.connected = true;
			Debug.Log("[server] connected");
		}

		public static void Login()
		{
			if (!App.connected) Connect();
			while (App.entities.ContainsKey(nextId)) nextId++;
			App.entity_id = nextId;
			CreateEntity("Account", nextId, null);
		}

		public static void CreateEntity(string type, int id, Dictionary<string, string> props)
		{
			Type t = typeof(Entity).Assembly.GetType("KBEngine." + type);
			if (t == null || !typeof(Entity).IsAssignableFrom(t))
			{
				Debug.Log("[server] no entity class KBEngine." + type + ", using a plain Entity");
				t = typeof(Entity);
			}
			Entity e = (Entity)Activator.CreateInstance(t);
			e.id = id;
			e.className = type;
			if (props != null)
				foreach (KeyValuePair<string, string> kv in props) e.defpropertys[kv.Key] = Typed(kv.Key, Parse(kv.Value), null);
			App.entities[id] = e;
			Debug.Log("[server] created " + type + " " + id + (id == App.entity_id ? " (player)" : ""));
			e.__init__();
		}

		public static void SetPlayer(int id)
		{
			App.entity_id = id;
			Debug.Log("[server] player is now " + id);
		}

		public static void DestroyEntity(int id)
		{
			Entity e = App.findEntity(id);
			if (e == null) return;
			App.entities.Remove(id);
			Debug.Log("[server] destroyed " + e.className + " " + id);
			e.onDestroy();
		}

		// entity: its id, or "player".
		public static void SetProp(string entity, string key, string value)
		{
			Entity e = entity == "player" ? App.player() : App.findEntity(int.Parse(entity, CultureInfo.InvariantCulture));
			if (e == null)
			{
				Debug.LogError("[server] no entity " + entity);
				return;
			}
			e.setDefinedProperty(key, Typed(key, Parse(value), e.getDefinedProperty(key)));
		}

		public static void FireEvent(string name, params string[] args)
		{
			Event.fireOut(name, args.Select(Parse).ToArray());
		}

		public static void Reset()
		{
			App.entities.Clear();
			App.entity_id = 0;
			App.connected = false;
			Event.Clear();
			Calls.Clear();
			nextId = 1;
		}

		// The player's position and direction as the plugin's player update last sent them.
		public static string PlayerUpdate()
		{
			Entity p = App.player();
			return p == null ? "" : "update " + p.className + " " + p.id + " position " + p.position + " direction " + p.direction;
		}

		internal static void Record(Entity e, string method, object[] args)
		{
			string call = e.className + "." + method + "(" + string.Join(", ", (args ?? new object[0]).Select(Show)) + ")";
			Calls.Add(call);
			Debug.Log("-> server " + call);
		}

		static string Show(object a)
		{
			if (a is IEnumerable && !(a is string))
				return "[" + string.Join(", ", ((IEnumerable)a).Cast<object>().Select(Show)) + "]";
			return Convert.ToString(a, CultureInfo.InvariantCulture);
		}

		// A value typed on the host's command line: 12 -> int, 1.5 -> double, true/false -> bool, "x" -> string, [a,b] -> List<string>, {k:v,...} -> Dictionary<string,object>.
		static object Parse(string s)
		{
			s = s.Trim();
			int i;
			double d;
			bool b;
			if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') return s.Substring(1, s.Length - 2);
			if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
			if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
			if (bool.TryParse(s, out b)) return b;
			if (s.StartsWith("[") && s.EndsWith("]"))
				return Items(s).Select(x => { object v = Parse(x); return v as string ?? x; }).ToList();
			if (s.StartsWith("{") && s.EndsWith("}"))
			{
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (string item in Items(s))
				{
					int c = item.IndexOf(':');
					if (c > 0) dict[item.Substring(0, c).Trim().Trim('"')] = Parse(item.Substring(c + 1));
				}
				return dict;
			}
			return s;
		}

		static IEnumerable<string> Items(string s)
		{
			return s.Substring(1, s.Length - 2).Split(',').Select(x => x.Trim()).Where(x => x.Length > 0);
		}

		static object Typed(string key, object v, object old)
		{
			if (old != null && old.GetType() != v.GetType())
			{
				try { return Event.ConvertArg(v, old.GetType()); }
				catch (Exception) { return v; }
			}
			if (doubleProps.Contains(key) && v is IConvertible && !(v is string)) return Convert.ToDouble(v, CultureInfo.InvariantCulture);
			return v;
		}
	}
}
