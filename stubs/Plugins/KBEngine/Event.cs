// Stand-in for the KBEngine client plugin's event bus (Event.cs): registerOut/deregisterOut/fireOut by method name, queued and handed out by processOutEvents.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace KBEngine
{
	public class Event
	{
		class Pair
		{
			public object obj;
			public string funcname;
			public MethodInfo method;
		}

		class Fired
		{
			public string eventname;
			public Pair info;
			public object[] args;
		}

		static readonly Dictionary<string, List<Pair>> events_out = new Dictionary<string, List<Pair>>();
		static readonly List<Fired> firedEvents_out = new List<Fired>();

		public static bool registerOut(string eventname, object obj, string funcname)
		{
			MethodInfo method = null;
			foreach (MethodInfo m in obj.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == funcname) { method = m; break; }
			if (method == null)
			{
				Debug.LogError("Event::registerOut: " + obj + " not found method[" + funcname + "]");
				return false;
			}
			lock (events_out)
			{
				List<Pair> lst;
				if (!events_out.TryGetValue(eventname, out lst)) events_out[eventname] = lst = new List<Pair>();
				lst.RemoveAll(p => p.obj == obj && p.funcname == funcname);
				lst.Add(new Pair { obj = obj, funcname = funcname, method = method });
			}
			return true;
		}

		public static bool deregisterOut(object obj)
		{
			lock (events_out)
			{
				foreach (List<Pair> lst in events_out.Values) lst.RemoveAll(p => p.obj == obj);
				firedEvents_out.RemoveAll(f => f.info.obj == obj);
			}
			return true;
		}

		public static void fireOut(string eventname, params object[] args)
		{
			lock (events_out)
			{
				List<Pair> lst;
				if (!events_out.TryGetValue(eventname, out lst) || lst.Count == 0)
				{
					Debug.Log("Event::fireOut: event(" + eventname + ") not found!");
					return;
				}
				foreach (Pair p in lst) firedEvents_out.Add(new Fired { eventname = eventname, info = p, args = args ?? new object[0] });
			}
		}

		public static void processOutEvents()
		{
			List<Fired> doing;
			lock (events_out)
			{
				doing = new List<Fired>(firedEvents_out);
				firedEvents_out.Clear();
			}
			foreach (Fired f in doing)
			{
				try
				{
					ParameterInfo[] ps = f.info.method.GetParameters();
					if (ps.Length != f.args.Length)
						throw new ArgumentException("expects " + ps.Length + " arguments, got " + f.args.Length);
					object[] args = new object[ps.Length];
					// Each argument is converted to its parameter's type, and an id becomes its
					// Entity. The plugin's own processOutEvents passes the fired arguments to
					// Invoke unchanged.
					for (int i = 0; i < ps.Length; i++) args[i] = ConvertArg(f.args[i], ps[i].ParameterType);
					f.info.method.Invoke(f.info.method.IsStatic ? null : f.info.obj, args);
				}
				catch (Exception e)
				{
					Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
					Debug.LogError("Event::processOutEvents: " + f.eventname + " -> " + f.info.obj.GetType().Name + "." + f.info.funcname + ": " + inner);
				}
			}
		}

		internal static void Clear()
		{
			lock (events_out)
			{
				events_out.Clear();
				firedEvents_out.Clear();
			}
		}

		internal static object ConvertArg(object v, Type t)
		{
			if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(v)) return v;
			if (typeof(Entity).IsAssignableFrom(t)) return KBEngineApp.app.findEntity(Convert.ToInt32(v, CultureInfo.InvariantCulture));
			if (t == typeof(string)) return Convert.ToString(v, CultureInfo.InvariantCulture);
			return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
		}
	}
}
