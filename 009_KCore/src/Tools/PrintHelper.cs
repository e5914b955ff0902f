/*
 * Builds fixed-width receipt lines as plain text with spaces and CRLF breaks. Text is measured in
 * printer columns through StrLen, where non-ASCII characters count as two. A width argument
 * outside 1..48 falls back to the static 48, and a font parameter scales the width by 8/font.
 * FormatStr aligns or wraps one string, CouponsString and FormatStrToOneLine push a second string
 * to the right edge, and SubCurrentString lays out text, count and amount on one or two rows. The
 * wrapping loops drop from the input as many characters as CommHelper.CutString returned.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Text;

namespace K.Core.Tools
{
    /// <summary>
    /// 打印机辅助类
    /// </summary>
    public class PrintHelper
    {
        /// <summary>
        /// 默认字符长度48
        /// </summary>
        static int CharWidth = 48;
        /// <summary>
        /// 格式化文字输出的位置
        /// </summary>
        /// <param name="str"></param>
        /// <param name="align">center居中，right右，left左</param>
        /// <param name="_charWidth">字符长度</param>
        /// <returns></returns>
        public static string FormatStr(string str, string align, int _charWidth = 0, bool Isbr = true, int font = 8, bool isCut = false)
        {
            /*******48个字符宽度*******/
            int charWidth = !(_charWidth > 0 && _charWidth <= CharWidth) ? CharWidth : _charWidth;
            //等于默认24个字符宽度
            double size = font * 1.0 / 8;
            int strLen = StrLen(str);
            // Scales the column count by font: font 8 keeps 48, font 16 halves it to 24, and font
            // 4 doubles it to 96 even though the width argument is capped at 48.
            charWidth = (int)(charWidth / size);
            // With isCut set, text wider than the line is shortened to the width minus 4 columns
            // before it is aligned.
            if (isCut && strLen > charWidth)
            {
                str = CommHelper.CutString(str, isCut, charWidth - 4);
                strLen = StrLen(str);
            }
            //居中 
            if (align == "center")
            {
                if (charWidth >= strLen)
                {
                    // Example: "abc" at width 10 gets (10-3)/2 = 3 spaces before and 10-3-3 = 4
                    // after; an odd remainder goes to the right.
                    int leftMarginWidth = (charWidth - strLen) / 2;
                    str = new string(' ', leftMarginWidth) + str + new string(' ', charWidth - leftMarginWidth - strLen);
                }
                else
                {
                    // Text wider than the line is wrapped instead: 60 columns at width 48 gives
                    // 60/48+1 = 2 passes, each on a width one column smaller.
                    int row = strLen / charWidth + 1;
                    StringBuilder sb = new StringBuilder();
                    charWidth = charWidth - 1;
                    for (int j = 0; j < row; j++)
                    {
                        string cutStr = CommHelper.CutString(str, isCut, charWidth);
                        if (!string.IsNullOrEmpty(cutStr))
                        {
                            var cutsStrCout = StrLen(cutStr);
                            // A short final piece is centred with no line break of its own; a full
                            // piece ends with CRLF.
                            if (cutsStrCout < charWidth)
                            {
                                int leftMarginWidth = (charWidth - cutsStrCout) / 2;
                                var appStr = new string(' ', leftMarginWidth) + cutStr + new string(' ', charWidth - leftMarginWidth - cutsStrCout);
                                sb.Append(appStr);
                            }
                            else
                            {
                                sb.Append(cutStr + "\r\n");
                            }
                            // Removes the consumed part so the next pass starts where this one
                            // ended.
                            str = str.Substring(cutStr.Length);
                        }
                    }
                    str = sb.ToString();
                }
            }

            // Right and left alignment only add padding; text already at or over the width is left
            // unchanged.
            if (align == "right" && charWidth > strLen)
            {
                str = (new string(' ', charWidth - strLen)) + str;
            }
            if (align == "left" && charWidth > strLen)
            {
                str += (new string(' ', charWidth - strLen));
            }
            // Isbr adds the break after any alignment, including after wrapped centred text.
            if (Isbr)
            {
                str += "\r\n";
            }
            return str;
        }
        /// <summary>
        /// 型如:XXXX                 1000(是金额左边靠齐)
        /// </summary>
        /// <param name="str"></param>
        /// <param name="str2"></param>
        /// <param name="appendNewLine">是否在末尾追加换行</param>
        /// <returns></returns>
        public static string CouponsString(string str, string str2, int _charWidth, bool appendNewLine = false)
        {
            int charWidth = !(_charWidth > 0 && _charWidth <= CharWidth) ? CharWidth : _charWidth;
            int strLen = StrLen(str);
            int strLen2 = StrLen(str2);
            // Example at width 48: "Total" (5) and "1000" (4) leave 39 spaces, which puts the
            // amount at the right edge.
            int margin = charWidth - strLen - strLen2; //charWidth=48;

            if (margin <= 0)
            {
                // When no gap is left, str stays on its own line and str2 moves to a second line,
                // right-aligned. This branch never ends with a break, whatever appendNewLine says.
                return str + new string(' ', Math.Max(margin, 0)) + "\r\n" + new string(' ', charWidth - strLen2) + str2;
            }
            return str + new string(' ', margin) + str2 + (appendNewLine ? "\r\n" : "");
        }
        /// <summary>
        /// 格式化消费
        /// </summary>
        /// <param name="str"></param>
        /// <param name="str2"></param>
        /// <param name="strCount"></param>
        /// <param name="_charWidth"></param>
        /// <param name="withEllipsis"></param>
        /// <returns></returns>
        public static string SubCurrentString(string str, string str2, string strCount, int _charWidth, bool withEllipsis = false)
        {
            int charWidth = !(_charWidth > 0 && _charWidth <= CharWidth) ? CharWidth : _charWidth;
            int strLen = StrLen(str);
            int strLen2 = StrLen(str2);
            int strCountLen = StrLen(strCount);
            StringBuilder sb = new StringBuilder();
            // Everything goes on one row when text plus count is narrower than the line, with the
            // amount right-aligned after them. If the gap is not wider than the amount, the amount
            // goes on a second, right-aligned row.
            if (charWidth > strLen + strCountLen)
            {
                int margin = charWidth - strLen - strCountLen; //charWidth=48;
                if (margin > strLen2)
                {
                    // Example at width 48 with text 10, count 2 and amount 5 columns: the margin
                    // is 36, so 31 spaces come before the amount.
                    sb.Append(str + strCount + new string(' ', margin - strLen2) + str2 + "\r\n");
                }
                else
                {
                    sb.Append(str + strCount + new string(' ', margin - 1) + "\r\n");
                    sb.Append(new string(' ', charWidth - strLen2) + str2 + "\r\n");
                }
            }
            else
            {
                // The text is too long for one row, so the width shrinks by one for cutting; the
                // +1 in the later padding sums restores the full line width.
                charWidth = charWidth - 1;
                //第一行 str没有截取
                for (int row = 0; row < 2; row++)
                {
                    string cutStr = CommHelper.CutString(str, withEllipsis, charWidth);
                    // The second pass runs even when the cut is empty, so the count and amount are
                    // always printed on it.
                    if (!string.IsNullOrEmpty(cutStr) || row == 1)
                    {
                        var cutsStrCout = StrLen(cutStr);
                        //第二行
                        if (row == 1)
                        {
                            // If the remaining text plus the count passes half the line, the text
                            // is cut to half the width minus the count minus 3, which keeps the
                            // amount on the same row.
                            if (cutsStrCout + strCountLen > charWidth / 2)
                            {
                                var strLST = CommHelper.CutString(cutStr, true, charWidth / 2 - strCountLen - 3);
                                sb.Append(strLST + strCount + new string(' ', charWidth - StrLen(strLST) - strCountLen - strLen2 + 1) + str2 + "\r\n");
                            }
                            else
                            {
                                sb.Append(cutStr + strCount + new string(' ', charWidth - cutsStrCout - strCountLen - strLen2 + 1) + str2 + "\r\n");
                            }
                        }
                        else
                        {
                            sb.Append(cutStr + "\r\n");
                        }
                        str = str.Substring(cutStr.Length);
                    }
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// 根据前后结果串长度是否大于打印位置，来判断返回值是否需要加换行符
        /// </summary>
        /// <param name="frontStr"></param>
        /// <param name="tailStr"></param>
        /// <param name="_charWidth"></param>
        /// <param name="font">文本的大小 8 为5x5 字体</param>
        /// <returns></returns>
        public bool NeedLineFeed(string frontStr, string tailStr, int _charWidth = 0, int font = 8)
        {
            /*******48个字符宽度*******/
            int charWidth = !(_charWidth > 0 && _charWidth <= CharWidth) ? CharWidth : _charWidth;
            //等于默认24个字符宽度
            double size = font * 1.0 / 8;
            int frontSplitLen = StrLen(frontStr);
            int tailSplitLen = StrLen(tailStr);
            int strLenSum = frontSplitLen + tailSplitLen;
            // True when both strings together fill or pass the scaled width; for example, 20 + 28
            // columns at width 48 and font 8 needs a break.
            return (int)(charWidth / size) <= strLenSum;
        }
        /// <summary>
        /// 将两个字符串转换为一排，如打印支付方式与支付金额，会用到些方法
        /// </summary>
        /// <param name="frontStr">支付方式</param>
        /// <param name="tailStr">支付金额</param>
        /// <returns></returns>
        public string FormatStrToOneLine(string frontStr, string tailStr, int _charWidth = 0, int font = 8)
        {
            /*******48个字符宽度*******/
            int charWidth = !(_charWidth > 0 && _charWidth <= CharWidth) ? CharWidth : _charWidth;
            //等于默认24个字符宽度
            double size = font * 1.0 / 8;
            int frontSplitLen = StrLen(frontStr);
            int tailSplitLen = StrLen(tailStr);
            int strLenSum = frontSplitLen + tailSplitLen;
            charWidth = (int)(charWidth / size);
            // Pads between the strings and adds CRLF only if they fit; otherwise frontStr comes
            // back alone, without tailStr or a break.
            if (charWidth > strLenSum)
            {
                frontStr = frontStr + (new string(' ', charWidth - strLenSum)) + tailStr;
                frontStr += "\r\n";
            }
            return frontStr;
        }

        public static int StrLen(string str)
        {
            if (str == null)
            {
                return 0;
            }
            // Whitespace-only strings count one column per character, without encoding.
            if (string.IsNullOrWhiteSpace(str))
            {
                return str.Length;
            }
            int length = 0;
            Encoding encoding = new ASCIIEncoding();
            byte[] _Bytes = encoding.GetBytes(str);
            for (int i = 0; i <= _Bytes.Length - 1; i++)
            {
                char temp = '\0';
                if (i < str.Length)
                {
                    temp = str[i];
                }
                // ASCIIEncoding turns non-ASCII characters into '?' (63), and a 63 byte whose
                // source character is not a real '?' adds an extra column. Example: "ab中" encodes
                // to 97, 98, 63 and measures 1+1+2 = 4.
                if (_Bytes[i] == 63 && temp != '?')
                {
                    length++;
                }
                length++;
            }

            return length;
        }

        public static string CutStr(string srcStr, int curByteLen, int maxWidth)
        {
            //源字符串
            string rltStr = srcStr;
            if (string.IsNullOrEmpty(srcStr))
            {
                return rltStr;
            }

            //如果当前长度大于指定宽度
            //则调整源字符串，以使去掉...后接近指定宽度
            if (curByteLen >= maxWidth)
            {
                //省略号...
                string tempStr = "...";

                // Trims by half the overshoot plus 3 for the dots. For example, 20 characters
                // measured as 30 against a maximum of 24 keep 20-3-3 = 14 characters, then "...";
                // at least 1 character is kept.
                int rltIndex = srcStr.Length - (curByteLen - maxWidth) / 2 - tempStr.Length;
                if (rltIndex <= 0)
                {
                    rltIndex = 1;
                }

                rltStr = srcStr.Substring(0, rltIndex) + tempStr;
            }

            return rltStr;
        }

        /// <summary>
        /// RGB转灰度
        /// 该方法使用整数表示，可用于灰度图像处理
        /// </summary>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int RGB2Gray(int r, int g, int b)
        {
            // The weights sum to 1 and the result is truncated: (255, 0, 0) gives 76.245, so 76.
            return (int)(0.299 * r + 0.587 * g + 0.114 * b);
        }
        #region 获取本机打印机
        /// <summary>
        /// 获取本机打印机
        /// </summary>
        /// <returns></returns>
        public static List<string> GetLocalPrinters()
        {
            List<string> printers = new List<string>();
            // The fixed first entry stays at index 0 ahead of the installed printers, and
            // duplicate names are skipped.
            printers.Add("无");
            try
            {
                foreach (string sPrint in PrinterSettings.InstalledPrinters)
                {
                    if (!printers.Contains(sPrint))
                    {
                        printers.Add(sPrint);
                    }
                }
            }
            catch (Exception)
            {
            }
            // If listing the printers throws, the returned list holds whatever was added before
            // the failure, which includes at least the fixed entry.
            return printers;
        }
        #endregion
    }
}
