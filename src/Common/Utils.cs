/*
 * Static byte helpers: a table-driven XOR transform keyed by the first byte, a lowercase hex
 * encoder, and a one-byte additive checksum. The three methods share no state except the key table
 * PWDKEY, which only EncryptData reads, and each can be called on its own.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;


namespace VellaLio.Common
{
    public class Utils
    {
        /// <summary>
        /// Seven rows of nine hex strings. EncryptData picks a row by the first byte modulo 7 and a
        /// column by (i - 1) modulo 9, and parses the entry in base 16 on every use.
        /// </summary>
        static string[][] PWDKEY = new string[][]{new string[] {"0x00","0x00","0x00","0x00","0x00","0x00","0x00","0x00","0x00"},
												 new string[] {"0x00","0x00","0x00","0x00","0x00","0x00","0x00","0x00","0x00"},
												 new string[] {"0x00","0x00","0x00","0x00","0x00","0x00","0x00","0x00","0x00"},
												 new string[] {"0x00","0x00","0x00","0x00","0x00","0x00","0x00","0x00","0x00"},
												 new string[] {"0x00","0x00","0x00","0x00","0x00","0x00","0x00","0x00","0x00"},
												 new string[] {"0x00","0x00","0x00","0x00","0x00","0x00","0x00","0x00","0x00"},
												 new string[] {"0x00","0x00","0x00","0x00","0x00","0x00","0x00","0x00","0x00"}};
        /// <summary>
        /// 加密数据
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="len">长度</param>
        /// <returns></returns>
        public static byte[] EncryptData(byte[] data, int len)
        {

            // A null array or a len of zero or less returns null. Only the first len bytes of data
            // are read.
            if (data != null && len > 0)
            {
                byte[] data1 = new byte[len];
                int pwdagg;
                // The first byte is copied unchanged and chooses the row. For example, data[0] =
                // 0x0A gives row 10 % 7 = 3, and the byte at index 10 then uses column 9 % 9 = 0.
                pwdagg = Convert.ToInt32(data[0]) % 7;
                data1[0] = data[0];

                for (int i = 1; i < len; ++i)
                {
                    int temp = Convert.ToInt32(PWDKEY[pwdagg][(i - 1) % 9], 16) ^ Convert.ToInt32(data[i]);
                    data1[i] = Convert.ToByte(temp);
                }
                return data1;
            }
            else
            {
                return null;
            }
        }
        public static string bytesToString(byte[] bytes)
        {
            string str = string.Empty;

            try
            {
                // Each byte becomes two lowercase hex digits, and values below 16 get a leading
                // zero, so {0x0A, 0xFF} gives "0aff". A null array throws inside the try and an
                // empty string is returned.
                for (int i = 0; i < bytes.Length; i++)
                {
                    if (Convert.ToString(Convert.ToInt32(bytes[i]), 16).Length < 2)
                        str += "0" + Convert.ToString(Convert.ToInt32(bytes[i]), 16);
                    else
                        str += Convert.ToString(Convert.ToInt32(bytes[i]), 16);
                }
            }
            catch
            { }

            return str;
        }
        /// <summary>
        /// 得到检验和
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns></returns>
        public static byte GetValidate(byte[] data)
        {
            int vs = 0;
            for (int i = 0; i < data.Length; ++i)
            {
                vs = vs + Convert.ToInt32(data[i]);
            }
            // Only the low byte of the sum is kept, through its last two hex digits. For example,
            // 0x80 + 0x90 = 0x110 gives "110", which is cut to "10" and returns 0x10. An empty
            // array gives "0", padded to "00", so it returns 0.
            string temp = Convert.ToString(vs, 16);

            if (temp.Length > 2)
            {
                temp = temp.Substring(temp.Length - 2, 2);
            }
            if (temp.Length == 1)
            {
                temp = "0" + temp;
            }
            return Convert.ToByte(temp, 16);
        }


    }
}
