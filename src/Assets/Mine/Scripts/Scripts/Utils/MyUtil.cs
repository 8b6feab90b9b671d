/*
 * Stateless static helpers. They band scores (fenji, jisuan), filter strings and pull digits from
 * them, pack a position or a direction into one int, and measure whole seconds, hours or days
 * between two DateTime values.
 */
using UnityEngine;
namespace Saber.Constant
{
    public class MyUtil
    {
        /// <summary>
        /// Sorts t into bands 1 to 5, with lower bounds 500, 1000, 2000 and 3000. For example, 1500
        /// returns 3, and anything below 500, negatives included, returns 1.
        /// </summary>
        public static int fenji(int t)
        {
            if (t > 2999) return 5;
            if (t > 1999) return 4;
            if (t > 999) return 3;
            if (t > 499) return 2;
            return 1;
        }
        /// <summary>
        /// Returns a new two-element array {low, high} using the same thresholds as fenji. For
        /// example, 750 gives {500, 999}, and anything below 500 gives {0, 499}.
        /// </summary>
        public static int[] jisuan(int t)
        {
            int[] target = new int[2];
            if (t > 2999)
            {
                target[0] = 3000;
                target[1] = 9999;
                return target;
            }
            if (t > 1999)
            {
                target[0] = 2000;
                target[1] = 3000;
                return target;
            }
            if (t > 999)
            {
                target[0] = 1000;
                target[1] = 1999;
                return target;
            }
            if (t > 499)
            {
                target[0] = 500;
                target[1] = 999;
                return target;
            }
            target[0] = 0;
            target[1] = 499;
            return target;
        }
        /// <summary>
        /// Keeps only ASCII letters, digits and spaces, in their original order. For example, "Ab_1
        /// é" becomes "Ab1 ".
        /// </summary>
        public static string Name(string s)
        {
            string target = string.Empty;
            char[] chs = s.ToCharArray();
            for (int i = 0; i < chs.Length; i++)
            {
                char ch = chs[i];
                if (ch >= 'a' && ch <= 'z')
                {
                    target += ch;
                }
                if (ch >= 'A' && ch <= 'Z')
                {
                    target += ch;
                }
                if (ch >= '0' && ch <= '9')
                {
                    target += ch;
                }
                if (ch == ' ')
                {
                    target += ch;
                }

            }
            return target;
        }
        /// <summary>
        /// Packs x and z at 0.1 precision. z*10+3000 goes in the upper digits and x*10+3000 in the
        /// lower four; y is ignored. For example, (1.2, y, -0.5) gives 2995*10000 + 3012 =
        /// 29953012.
        /// </summary>
        public static int PositionToInt(Vector3 p)
        {
            int target = 0;
            target += Mathf.RoundToInt(p.z * 10f) + 3000;
            target *= 10000;
            target += Mathf.RoundToInt(p.x * 10f) + 3000;
            return target;
        }
        /// <summary>
        /// Produces quadrant*1000000 + a*1000 + b. The quadrant gains 1 when x ≥ 0 and 2 when z ≥
        /// 0. a comes from |z| and b from |x|, both multiplied by 10 while the next step keeps them
        /// under 1000. For example, (1,0,0) gives 3000100, and a zero vector gives 3000000.
        /// </summary>
        public static int DirectionToInt(Vector3 p)
        {
            int target = 0;
            p.y = 0;
            p.Normalize();
            if (p.x >= 0)
            {
                target++;
            }
            if (p.z >= 0)
            {
                target+=2;
            }
            target *= 1000;
            float x = Mathf.Abs(p.z);
            float z= Mathf.Abs(p.x);
            while ((x > 0 || z > 0) && z * 10f < 1000f && x * 10f < 1000f)
            {
                x *= 10f;
                z *= 10f;
            }
            target += Mathf.FloorToInt(x);
            target *= 1000;
            target += Mathf.FloorToInt(z);
            return target;
        }
        /// <summary>
        /// Returns 0 for null; otherwise it parses the object's string form, and int.Parse throws
        /// on non-numeric text.
        /// </summary>
        public static int Int8(object a)
        {
            if (a == null) return 0;
            return int.Parse(a.ToString());
        }
        /// <summary>
        /// Joins every decimal digit in s into one number and skips other characters. For example,
        /// "Recharge12" gives 12 and "a1b2" gives 12.
        /// </summary>
        public static int getNum(string s)
        {
            char[] chs = s.ToCharArray();
            int target = 0;
            for (int i = 0; i < chs.Length; i++)
            {
                while (i < chs.Length  && chs[i] <= '9' && chs[i] >= '0')
                {
                    target *= 10;
                    target += chs[i] - '0';
                    i++;
                }
            }
            return target;
        }
        public static long DateDiff(System.DateTime DateTime1, System.DateTime DateTime2)
        {

            // Ticks are 100 ns, so dividing by 10,000,000 gives whole seconds, truncated toward
            // zero. The result is negative when DateTime1 is earlier.
            long dateDiff = (DateTime1.Ticks - DateTime2.Ticks) / 10000000;

            return dateDiff;

        }
        /// <summary>
        /// 计算日期天数差
        /// </summary>
        public static long DateDiffDay(System.DateTime DateTime1, System.DateTime DateTime2)
        {


            // Integer division drops partial days, so times 47 hours apart give 1.
            long dateDiff = (DateTime1.Ticks - DateTime2.Ticks) / 10000000 / 60 / 60 / 24;

            return dateDiff;

        }
        public static long DateDiffTimeHour(System.DateTime DateTime1, System.DateTime DateTime2)
        {
            long dateDiff = (DateTime1.Ticks - DateTime2.Ticks) / 10000000 / 60 / 60 ;
            return dateDiff;
        }
    }
}
