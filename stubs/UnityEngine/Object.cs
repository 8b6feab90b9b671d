// Stand-in for UnityEngine (Unity 4.x): Object, GameObject, Component, Behaviour, MonoBehaviour and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { DontSave = 4 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public HideFlags hideFlags { get; set; }

        public string name
        {
            get => this is Component c && c.gameObject != null ? c.gameObject.name : objName;
            set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else objName = value; }
        }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static Object Instantiate(Object original) => Player.Clone(original);
        public static void Destroy(Object obj) => Player.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Player.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfFlag = true, keep, asset;
        public int layer { get; set; }
        /// <summary>
        /// This stub accepts any string as a tag, unlike Unity, which throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            asset = Player.assetDepth > 0;
            transform = new Transform { gameObject = this };
            comps.Add(transform);
            if (!asset) Player.world.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active
        {
            get => activeInHierarchy;
            set { if (activeSelfFlag == value) return; activeSelfFlag = value; Player.SyncTree(this); }
        }
        public void SetActiveRecursively(bool state)
        {
            foreach (var g in Player.Tree(this)) g.activeSelfFlag = state;
            Player.SyncTree(this);
        }

        public Collider collider => GetComponent<Collider>();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t) => Player.AddComponent(this, t, true);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t) => comps.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Player.Tree(this, !includeInactive).SelectMany(g => g.comps).Where(c => !c.destroyed).OfType<T>().ToArray();

        public void SendMessage(string methodName) => Player.Send(this, methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => Player.Send(this, methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => Player.Send(this, methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Player.Send(this, methodName, value, options);

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            var segs = name.Trim('/').Split(new[] { '/' }, 2);
            foreach (var g in Player.world.ToArray())
            {
                if (!g.activeInHierarchy || g.name != segs[0] || (rooted && g.transform.parent != null)) continue;
                if (segs.Length == 1) return g;
                var t = g.transform.Find(segs[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public Camera camera => GetComponent<Camera>();
        public Collider collider => GetComponent<Collider>();
        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type t) => gameObject.GetComponent(t);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; if (this is MonoBehaviour m) Player.Sync(m); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Player.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            return Player.StartRoutine(this, m.Invoke(this, null) as IEnumerator, methodName);
        }
        public void StopCoroutine(string methodName) => Player.StopRoutines(this, methodName);
        public static void print(object message) => Debug.Log(message);
    }
}
