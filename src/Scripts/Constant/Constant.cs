/*
 * Coin reward rates kept as public static fields, which any code can change at runtime.
 */
namespace Saber.Constant
{
    public class Constant
    {
        public static int STAR_CASH = 5;	//通过每关，星星所增加的金币
        public static int BULLET_CASH = 1;	//通过每关，剩余的弹药增加的金币
        public static int SCORE_CASH = 10;	//通过每关，每1000分增加的金币
    }
}
