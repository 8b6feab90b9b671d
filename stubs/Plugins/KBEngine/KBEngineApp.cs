// Stand-in for the KBEngine client plugin's KBEngineApp and Entity (with the project's patch field Entity.ship); server calls go to ServerStandIn.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace KBEngine
{
	public class KBEngineApp
	{
		public static KBEngineApp app = new KBEngineApp();

		public int entity_id;
		public Dictionary<int, Entity> entities = new Dictionary<int, Entity>();
		internal bool connected;

		public bool isConnect()
		{
			return connected;
		}

		public Entity player()
		{
			return findEntity(entity_id);
		}

		public Entity findEntity(int entityID)
		{
			Entity e;
			return entities.TryGetValue(entityID, out e) ? e : null;
		}
	}

	public class Entity
	{
		public int id;
		public string className;
		public object renderObj;
		public ShipController ship;
		public Vector3 position, direction; // the player's, set by the game and sent by the plugin's player update

		internal readonly Dictionary<string, object> defpropertys = new Dictionary<string, object>();

		public virtual void __init__()
		{
		}

		public virtual void onDestroy()
		{
		}

		public bool isPlayer()
		{
			return id == KBEngineApp.app.entity_id;
		}

		public object getDefinedProperty(string name)
		{
			object v;
			return defpropertys.TryGetValue(name, out v) ? v : null;
		}

		public void setDefinedProperty(string name, object value)
		{
			object old = getDefinedProperty(name);
			defpropertys[name] = value;
			MethodInfo m = GetType().GetMethod("set_" + name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null || m.IsSpecialName || m.GetParameters().Length != 1) return;
			try { m.Invoke(this, new object[] { old }); }
			catch (TargetInvocationException e) { Debug.LogError(className + ".set_" + name + ": " + e.InnerException); }
		}

		/// <summary>
		/// baseCall and cellCall only record the call here, whereas the KBEngine plugin sends them
		/// as remote calls to the entity's base and cell parts on the server.
		/// </summary>
		public void baseCall(string methodname, params object[] arguments)
		{
			ServerStandIn.Record(this, methodname, arguments);
		}

		public void cellCall(string methodname, params object[] arguments)
		{
			ServerStandIn.Record(this, methodname, arguments);
		}
	}
}
