// What a scene or prefab file would hold: objects named as the scripts look them up, with their fields serialized.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Kit
{
    static readonly List<GameObject> roots = new List<GameObject>();

    static readonly Type[] ngui = { typeof(UIWidget), typeof(UIProgressBar), typeof(UIPanel), typeof(UITable), typeof(UIButton),
        typeof(UIAnchor), typeof(UIStretch), typeof(UIImageButton), typeof(UITweener), typeof(UIScrollView), typeof(UIDragScrollView) };

    // A scene root, held inactive until the scene is complete, so every Awake sees its fields set.
    public static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.active = false;
        roots.Add(go);
        return go;
    }

    public static GameObject Obj(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        T c = go.AddComponent<T>();
        Fill(c);
        return c;
    }

    // Activates the scene's roots: Awake and OnEnable run as when Unity loads a scene.
    public static void Done()
    {
        List<GameObject> all = new List<GameObject>(roots);
        roots.Clear();
        foreach (GameObject go in all) go.active = true;
    }

    // Serialized fields as Unity leaves them: strings "", arrays and lists empty, and here
    // NGUI/GameObject/Transform references that a scene would set get a blank child named after the field.
    public static void Fill(Component c)
    {
        for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (f.GetValue(c) != null) continue;
                Type ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(c, "");
                else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                else if (ft == typeof(GameObject)) f.SetValue(c, Obj(f.Name, c.gameObject));
                else if (ft == typeof(Transform)) f.SetValue(c, Obj(f.Name, c.gameObject).transform);
                else if (!ft.IsAbstract && ngui.Any(n => n.IsAssignableFrom(ft))) f.SetValue(c, Obj(f.Name, c.gameObject).AddComponent(ft));
            }
        }
    }
}
