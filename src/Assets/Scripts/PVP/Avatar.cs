/*
 * Avatar is each player's battle entity. On creation it spawns a ship, links it to the entity
 * through GameEntity and ShipController, and adds it to the scoreboard. Changes to hp switch the
 * ship between sunk and alive. The player's own Avatar relays the server's match-found event to
 * the game controller.
 */
using System;
using UnityEngine;

namespace KBEngine
{
    public class Avatar : Entity
    {
        public int team
        {
            get { return Convert.ToInt32(getDefinedProperty("team")); }
        }

        /// <summary>
        /// The event registration comes before the game check, so it happens even when no ship is
        /// made (no GameController, or game.ai set).
        /// </summary>
        public override void __init__()
        {
            if (isPlayer())
                Event.registerOut("onPaidui", this, "onPaidui");
            GameController game = GameController.instance;
            if (game == null || game.ai)
                return;
            // 进入战场: 生成战舰, 加入记分板
            int num = Convert.ToInt32(getDefinedProperty("modelID")) % 10000;
            GameObject g = isPlayer() ? game.PlayerIn(num) : (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Ship/Ship_" + num));
            ShipController sc = g.GetComponent<ShipController>();
            sc.isPlayer = isPlayer();
            sc.ai = false;
            sc.team = team;
            g.AddComponent<GameEntity>().en = this;
            g.GetComponent<GameEntity>().place();
            renderObj = g;
            ship = sc;
            Avatar me = KBEngineApp.app.player() as Avatar;
            // While there is no local Avatar, every ship counts as being on the player's side.
            bool same = me == null || me.team == team;
            if (isPlayer())
                game.ca.calc();
            else
            {
                g.name = "player_" + getName();
                sc.Init(same ? 1 : 2);
            }
            game.ui.addPlayer(this, same);
        }

        // 服务器改hp: 沉没或复活
        public void set_hp(object old)
        {
            GameObject g = renderObj as GameObject;
            if (g == null || old == null)
                return;
            // Only a change of sign acts: 100 to 0 sinks the ship, 0 to 50 re-places it and
            // revives it, and 100 to 40 does nothing. A null old value (the first assignment) is
            // ignored.
            float was = Convert.ToSingle(old), hp = Convert.ToSingle(getDefinedProperty("hp"));
            if (was > 0 && hp <= 0)
            {
                g.GetComponent<ShipAnimation>().die();
                g.GetComponent<ShipController>().die();
            }
            else if (was <= 0 && hp > 0)
            {
                g.GetComponent<GameEntity>().place();
                g.GetComponent<ShipAnimation>().relive();
            }
        }

        public override void onDestroy()
        {
            Event.deregisterOut(this);
        }

        public string getName()
        {
            return "" + getDefinedProperty("name");
        }

        // 剩余时间, 开始前为负(倒计时)
        public float getTime()
        {
            return Convert.ToSingle(getDefinedProperty("time"));
        }

        public int getScore0()
        {
            return Convert.ToInt32(getDefinedProperty("score0"));
        }

        public int getScore1()
        {
            return Convert.ToInt32(getDefinedProperty("score1"));
        }

        // 排队匹配
        public void paidui()
        {
            baseCall("paidui");
        }

        // 服务器: 匹配成功
        public void onPaidui()
        {
            if (GameController.instance != null)
                GameController.instance.onPaidui();
        }
    }
}
