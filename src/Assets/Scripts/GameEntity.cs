/*
 * Binds a scene object to a KBEngine entity. Other players' objects copy the entity's
 * server-defined position and direction at Start and every frame. The local player's object is
 * placed once, then writes its transform into en.position and en.direction each frame. Objects
 * flagged isPaodan are left alone by both Start and Update.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class GameEntity : MonoBehaviour {
    public KBEngine.Entity en;
    public bool isPaodan = false;//炮弹/鱼雷
    public bool isControl = false;//由本客户端控制

    public bool isPlayer {
        get { return en != null && en.isPlayer(); }
    }

    public float hp {
        get { return Convert.ToSingle(en.getDefinedProperty("hp")); }
    }

    public float max_hp {
        get { return Convert.ToSingle(en.getDefinedProperty("max_hp")); }
    }

    public Vector3 move_speed {
        get { return Vec(en.getDefinedProperty("move_speed")); }
    }

    // 出生时就位; 别人的实体每帧跟随服务器位置, 自己的船只在出生和复活时, 平时把位置和朝向写回实体(插件发给服务器)
    void Start() {
        if (en != null && !isPaodan)
            place();
    }

    void Update() {
        if (en == null || isPaodan)
            return;
        if (!isPlayer) {
            place();
            return;
        }
        en.position = transform.position;
        en.direction = transform.eulerAngles;
    }

    public void place() {
        object p = en.getDefinedProperty("position"), d = en.getDefinedProperty("direction");
        if (p != null)
            transform.position = Vec(p);
        if (d != null)
            transform.eulerAngles = Vec(d);
    }

    public static Vector3 Vec(object v) {
        if (v == null)
            return Vector3.zero;
        if (v is Vector3)
            return (Vector3)v;
        IList l = (IList)v;
        // Elements are read with the invariant culture, so a string element such as "1.5" parses
        // the same under any device locale.
        return new Vector3(Convert.ToSingle(l[0], CultureInfo.InvariantCulture), Convert.ToSingle(l[1], CultureInfo.InvariantCulture), Convert.ToSingle(l[2], CultureInfo.InvariantCulture));
    }
}
