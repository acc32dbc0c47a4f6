/*
 * Picks an image-reveal effect at random for each call.
 */
using System;

namespace VellaLio.Video.Avi
{
    /// <summary>
    /// 图像显示效果工厂
    /// </summary>
    public class TDrawFactory
    {
        private static Random random = new Random();

        /// <summary>
        /// 每次随机返回五种条纹效果之一
        /// </summary>
        public static IA_areaDraw GetDrawObj()
        {
            // Next(5) returns 0 to 4; values 1 to 4 map to the numbered effects and 0 falls to the
            // default, so each of the five is equally likely.
            switch (random.Next(5))
            {
                case 1: return new TareaDraw_1();
                case 2: return new TareaDraw_2();
                case 3: return new TareaDraw_3();
                case 4: return new TareaDraw_4();
                default: return new TareaDraw();
            }
        }
    }
}
