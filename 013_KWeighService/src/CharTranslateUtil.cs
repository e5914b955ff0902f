/*
 * Static helpers that convert between text and bytes: an ASCII round trip, hex strings and decimal
 * digit strings, used for parsing and logging scale replies.
 */
using System.Text;

namespace K.WeighService
{
    /// <summary>
    /// 字符转换类
    /// </summary>
    public static class CharTranslateUtil
    {
        /// <summary>
        /// 将文本转换为ASCII编码的字节数组
        /// </summary>
        /// <param name="str">文本字符串</param>
        /// <returns></returns>
        public static byte[] StrToAsciiByte(string str)
        {
            // Characters outside ASCII become '?' bytes.
            return System.Text.Encoding.ASCII.GetBytes(str);
        }

        /// <summary>
        /// 将ASCII编码的字节数组转换为文本
        /// </summary>
        /// <param name="asciiBytes">字节数组</param>
        /// <returns></returns>
        public static string AsciiByteToStr(byte[] asciiBytes)
        {
            // Bytes above 0x7F decode to '?'.
            return System.Text.Encoding.ASCII.GetString(asciiBytes);
        }

        /// <summary>
        /// 字符转换为ASCII码
        /// </summary>
        /// <param name="strMessage"></param>
        /// <returns></returns>
        public static string StringToHex(string strMessage)
        {
            // Encoding.Default is the platform's default encoding, so the bytes depend on where
            // the code runs.
            byte[] bytes = System.Text.Encoding.Default.GetBytes(strMessage);
            string sReturn = string.Empty;
            foreach (byte bb in bytes)
            {
                // "X" has no fixed width, so bytes below 0x10 give one digit: bytes 0x20, 0x05
                // give "205", not "2005".
                sReturn = sReturn + bb.ToString("X");
            }
            return sReturn;
        }

        /// <summary>
        /// 获取传入字节的十进制数值拼接字符串
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static string BytesToString(byte[] result)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var one in result)
            {
                // Values are joined with no separator, so {1, 23} gives "123" and cannot be split
                // back apart.
                sb.Append(one.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// 把字节码转换成16进制字符串
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string ByteToHexStr(byte[] bytes)
        {
            string returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Each byte gives two digits and a space, so {0x0A, 0xFF} gives "0A FF " with
                    // a trailing space. A null array gives "".
                    returnStr += bytes[i].ToString("X2");
                    returnStr += " ";
                }
            }
            return returnStr;
        }
    }
}
