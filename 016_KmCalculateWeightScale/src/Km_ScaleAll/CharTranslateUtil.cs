/*
 * Stateless static helpers that convert between characters, ASCII codes, byte arrays and text
 * renderings of bytes; each method works on its own.
 */
using System;
using System.Linq;
using System.Text;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class CharTranslateUtil
    {
        public static int CharToInt(char c)
        {
            return c;
        }

        public static char IntToChar(int num)
        {
            // Values outside 0–255 raise a plain Exception; values 128–255 pass and become chars
            // above the ASCII range.
            if (num < 0 || num > 255)
            {
                throw new Exception("ascii value invalid");
            }
            else
            {
                return (char)num;
            }
        }

        public static byte[] StrToAsciiByte(string str)
        {
            // Encoding.ASCII replaces each character above 127 with '?', so "é1" gives the bytes
            // for "?1".
            return System.Text.Encoding.ASCII.GetBytes(str);
        }

        public static string AsciiByteToStr(byte[] AsciiBytes)
        {
            return System.Text.Encoding.ASCII.GetString(AsciiBytes);
        }

        public static string StrToAsciiStr(string str)
        {
            // Round-trips the text through ASCII bytes, so the result is the input with every
            // non-ASCII character replaced by '?'.
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(str);

            string value = string.Empty;

            for (int i = 0; i < bytes.Length; i++)
            {
                int ch = (int)bytes[i];

                value += Convert.ToString(((char)ch));
            }

            return value;
        }

        public static int GetAsciiCodeByIndex(byte[] asciiArray, int index)
        {
            // An index outside the array throws IndexOutOfRangeException.
            return asciiArray[index];
        }

        public static int NumberAsciiValue(string str)
        {
            // Gives the ASCII code of a single digit, e.g. "7" gives 55; any other single
            // character and any text of another length give 48, the code of "0", and a null str
            // throws.
            if (str.Length == 1)
            {
                if (str.Equals("0"))
                {
                    return 48;
                }
                else if (str.Equals("1"))
                {
                    return 49;
                }
                else if (str.Equals("2"))
                {
                    return 50;
                }
                else if (str.Equals("3"))
                {
                    return 51;
                }
                else if (str.Equals("4"))
                {
                    return 52;
                }
                else if (str.Equals("5"))
                {
                    return 53;
                }
                else if (str.Equals("6"))
                {
                    return 54;
                }
                else if (str.Equals("7"))
                {
                    return 55;
                }
                else if (str.Equals("8"))
                {
                    return 56;
                }
                else if (str.Equals("9"))
                {
                    return 57;
                }
                else
                {
                    return 48;
                }
            }
            else
            {
                return 48;
            }
        }

        #region 字符串（ASCII编码）转16进制字符串

        public static string StringToHex(string strMessage)
        {
            // Encoding.Default is the platform default encoding, so bytes for non-ASCII text
            // depend on the machine.
            byte[] textBytes = System.Text.Encoding.Default.GetBytes(strMessage);

            string strHex = string.Empty;

            foreach (byte b in textBytes)
            {
                // Format "X" adds no zero padding, so byte 0x0A gives "A" and "\n1" becomes "A31".
                strHex += b.ToString("X");
            }

            return strHex;
        }

        #endregion 字符串（ASCII编码）转16进制字符串

        #region byte[]转string

        /// <summary>
        /// byte[]转string
        /// </summary>
        /// <param name="result">byte[]结果集合</param>
        /// <returns></returns>
        public static string BytesToString(byte[] result)
        {
            StringBuilder sb = new StringBuilder();

            foreach (byte b in result)
            {
                // Each byte is written as an unpadded decimal with no separator, so {1, 23} and
                // {12, 3} both give "123".
                sb.Append(b.ToString());
            }

            return sb.ToString();
        }

        #endregion
    }
}
