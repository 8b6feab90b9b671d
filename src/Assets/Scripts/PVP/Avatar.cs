using System;

namespace KBEngine
{
    /// <summary>
    /// PVP战斗中的角色实体
    /// </summary>
    public class Avatar : Entity
    {
        public int team
        {
            get { return Convert.ToInt32(getDefinedProperty("team")); }
        }

        public override void __init__()
        {
            if (isPlayer())
                Event.registerOut("onPaidui", this, "onPaidui");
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
