/*
 * Pads text to a fixed column count for receipt printing. FormatStr picks a width from the paper
 * width or an explicit override, measures the text with StrLen, and adds spaces for left, right or
 * center alignment, with an optional CRLF.
 */
using System;
using System.Text;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class PrintHelp
    {
        public static string FormatStr(string str, string align, int panelWidth, int _charWidth = 0, bool Isbr = true)
        {
            int charWidth = 32;
            // Paper widths 56, 58, 76 and 80 map to 30, 32, 40 and 48 columns, and any other value
            // keeps 32. A positive _charWidth overrides both.
            switch (panelWidth)
            {
                case 56:
                    charWidth = 30;
                    break;
                case 58:
                    charWidth = 32;
                    break;
                case 76:
                    charWidth = 40;
                    break;
                case 80:
                    charWidth = 48;
                    break;
                default:
                    break;
            }

            int char_with = _charWidth > 0 ? _charWidth : charWidth;
            int str_len = StrLen(str);

            // Text as wide as or wider than the line is returned unpadded, and any align value
            // other than the three names does the same.
            if (align == "center" && char_with > str_len)
            {
                // Odd padding puts the extra space on the right. Text 10 columns wide in a
                // 32-column line gets 11 spaces on each side, while 11 columns gets 10 on the left
                // and 11 on the right.
                int left = (char_with - str_len) / 2;
                str = (new String(' ', left) + str) + new String(' ', (char_with - left - str_len));
            }

            if (align == "right" && char_with > str_len)
            {
                str = new String(' ', char_with - str_len) + str;
            }

            if (align == "left" && char_with > str_len)
            {
                str = str + new String(' ', char_with - str_len);
            }

            if (Isbr)
                str += "\r\n";
            return str;
        }

        //判断字符串长度
        public static int StrLen(string str)
        {
            if (str.Equals(string.Empty))
            {
                return 0;
            }
            int width = 0;
            // ASCIIEncoding turns each non-ASCII character into '?', so such characters count as
            // two columns. A literal '?' also counts as two, so "秤A" measures 3.
            byte[] byteArray = new ASCIIEncoding().GetBytes(str);
            for (int i = 0; i < byteArray.Length; i++)
            {
                if (byteArray[i] == Convert.ToInt32('?'))
                {
                    ++width;
                }
                ++width;
            }
            return width;
        }
    }
}
