/*
 * Truncates a double to Int32 after nudging it 0.00005 away from zero, so results a hair below a
 * whole number count as that number.
 */
using System;

namespace WelsaLia.Utils
{
    public class MathUtils
    {
        private static double MyEpsilon = 0.00005;

        private static double MyNegativeEpsilon = -0.00005;

        /// <summary>   
        /// 截去小数部分，截断前按符号加上微小误差以抵消浮点误差
        /// </summary>   
        /// <param name="a">源数值</param>      
        /// <returns></returns>   
        public static Int32 Truncate(double a)
        {
            // For example, 2.99996 becomes 3.00001 and gives 3, while 2.9999 becomes 2.99995 and
            // gives 2. Negatives mirror this.
            if (a >= 0)
            {
                return Convert.ToInt32(Math.Truncate(a + MyEpsilon));
            }
            else
            {
                return Convert.ToInt32(Math.Truncate(a + MyNegativeEpsilon));
            }
        }
    }
}
