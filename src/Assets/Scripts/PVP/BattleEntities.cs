/*
 * Client classes for two kinds of server-spawned battle entity. Paodan takes a pooled shell from
 * the game controller, binds it to the entity and launches it with the server's flight data and
 * the owner's team, then returns it to the pool on destroy. Box places a pickup of the given type
 * with a UI icon; on destroy it removes the pickup from the controller's list and destroys it.
 */
using System;
using UnityEngine;

namespace KBEngine
{
    // 炮弹: owner开火后服务器生成, 从position飞向target, 用时time秒; 命中由客户端报PaodanBoom
    public class Paodan : Entity
    {
        public override void __init__()
        {
            GameController game = GameController.instance;
            Entity owner = KBEngineApp.app.findEntity(Convert.ToInt32(getDefinedProperty("owner")));
            // A shell whose owner is unknown or has no ship is never shown, and onDestroy then
            // finds no renderObj to return to the pool.
            if (game == null || owner == null || owner.ship == null)
                return;
            Vector3 from = GameEntity.Vec(getDefinedProperty("position"));
            GameObject p = game.getPaodan(from);
            p.GetComponent<GameEntity>().en = this;
            renderObj = p;
            paodan pd = p.GetComponent<paodan>();
            pd.ship = owner.ship.transform;
            pd.team = owner.ship.team;
            pd.go(from, GameEntity.Vec(getDefinedProperty("target")), Convert.ToSingle(getDefinedProperty("time")), 0, 0);
        }

        public override void onDestroy()
        {
            if ((renderObj as GameObject) != null)
                GameController.instance.addPaodan((GameObject)renderObj);
        }
    }

    // 道具箱: type 1..4, 吃到时客户端报eatBox
    public class Box : Entity
    {
        public override void __init__()
        {
            GameController game = GameController.instance;
            if (game == null)
                return;
            int type = Convert.ToInt32(getDefinedProperty("type"));
            GameObject g = game.setBox("" + type);
            g.AddComponent<GameEntity>().en = this;
            g.transform.position = GameEntity.Vec(getDefinedProperty("position"));
            g.GetComponent<box>().icon = game.ui.new_Box(type, g);
            renderObj = g;
        }

        public override void onDestroy()
        {
            GameObject g = renderObj as GameObject;
            if (g == null)
                return;
            GameController.instance.daojus.Remove(g);
            UnityEngine.Object.Destroy(g);
        }
    }
}
