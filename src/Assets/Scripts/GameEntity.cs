using System;
using UnityEngine;

/// <summary>
/// 服务器实体(KBEngine.Entity)与场景物体之间的桥: 多人模式的战舰, 对象池里的炮弹和鱼雷
/// hp, max_hp, move_speed 读自实体的同名属性
/// </summary>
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
        get {
            object v = en.getDefinedProperty("move_speed");
            return v == null ? Vector3.zero : (Vector3)v;
        }
    }
}
