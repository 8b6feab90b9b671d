/*
 * Typed reads over the Account entity's server-defined properties, plus a hook that raises the
 * limited-offer flag on the shared MyEnvironment instance when limited_offer_time changes. list_av
 * builds a fresh list of strings from any enumerable property value, and gives an empty list when
 * the property is missing or not enumerable.
 */
using System.Collections;
using System.Collections.Generic;
using Saber.Constant;

namespace KBEngine
{
    public class Account : Entity
    {
        // 角色列表, 空时不能进入PVP
        public ICollection avatar_array
        {
            get { return getDefinedProperty("avatar_array") as ICollection; }
        }

        // 已拥有的船 ("ship_ca_01"...)
        public List<string> list_av
        {
            get
            {
                List<string> list = new List<string>();
                object v = getDefinedProperty("list_av");
                if (v is IEnumerable)
                    foreach (object o in (IEnumerable)v)
                        list.Add(o.ToString());
                return list;
            }
        }

        // 已注册PVP(firstTimePvp 设置了名字)
        public bool isRegister()
        {
            return !string.IsNullOrEmpty(getDefinedProperty("name") as string);
        }

        // 服务器开出限时优惠: 回到主界面时弹出 (MainButton.LateUpdate)
        public void set_limited_offer_time(object old)
        {
            MyEnvironment.GetInstance().Limited_show = true;
        }

        // 每日奖励可领 (服务器事件 onDaily 设置)
        public bool daily()
        {
            return MyEnvironment.GetInstance().daily;
        }
    }
}
