/*
 * Base class for card-reader drivers. Each device operation is a virtual method whose default
 * writes a not-implemented message into CardParm.Message and returns false, so a subclass
 * overrides only what its reader supports. The class also holds shared helpers: mapping a port
 * name to an index, hex and text conversion, a file-existence check and a key switch for certain
 * ERP types. A subclass reads the three data blocks of a sector into strings. ProccesProduct then
 * picks a parser by CardParm.ChangePosName, and that parser writes ChangeCardNo and ChangeCardAmt
 * back into the same CardParm. The parsers log exceptions instead of throwing, and every one of
 * them returns true.
 */
namespace EvneTro.ChangeCardAll
{
    public abstract class ChangeCardClass
    {
        public bool IsOpened { get; set; }

        public int Returns { get; set; }

        public string Messages { get; set; }

        /// <summary>
        /// Device handle returned by the reader library's init call. The subclass treats any
        /// negative value as no open device and passes the handle to every later library call.
        /// </summary>
        public int IcDev { get; set; }

        /// <summary>
        /// Serial number of the last card found. The subclass zeroes it at the start of each read
        /// and sets it after card detection succeeds.
        /// </summary>
        public int M1Snr { get; set; }

        public short DevStatus { get; set; }

        /// <summary>
        /// Each device operation from here down has the same default: it sets a message on CardParm
        /// and returns false. A reader class overrides the ones its hardware supports.
        /// </summary>
        public virtual bool InitCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备初始化接口未实现此功能!";
            return false;
        }

        public virtual bool FirstInitCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备初始化接口未实现!";
            return false;
        }

        public virtual bool ReadCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备读卡接口未实现此功能!";
            return false;
        }

        public virtual bool WriteCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备写卡接口未实现此功能!";
            return false;
        }

        public virtual bool ChangeKey(FendaRelParm CardParm, string pwd = null)
        {
            CardParm.Message = "此设备修改密码接口未实现此功能!";
            return false;
        }

        public virtual bool ClearCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备清空接口未实现此功能!";
            return false;
        }

        public virtual bool RenewCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备恢复初始化接口未实现此功能!";
            return false;
        }

        public virtual bool ExitCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备关闭设备接口未实现此功能!";
            return false;
        }

        public virtual bool BeepCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备读取响声接口未实现此功能!";
            return false;
        }

        public virtual bool BreakCard(FendaRelParm CardParm)
        {
            CardParm.Message = "此设备修改密码接口未实现此功能!";
            return false;
        }

        /// <summary>
        /// Maps a port name to the index the reader library takes. "USB" in any case gives 888.
        /// Otherwise the digits at the end count, minus one, so "COM3" gives 2 and "COM12" gives
        /// 11. Empty or unparsable input yields 0 through the catch.
        /// </summary>
        public virtual int GetCom(string Comno)
        {
            int sscom = 0;
            try
            {
                if (Comno != "")
                {
                    if (Comno.ToUpper() == "USB")
                        sscom = 888;
                    else
                        sscom = KmConverHelper.StrToInt(Comno.Substring(Comno.TrimEnd("0123456789".ToCharArray()).Length)) - 1;
                }
            }
            catch
            {
                sscom = 0;
            }
            return sscom;
        }

        /// <summary>
        /// 将Hex字符串转换成Ascii字符，7位与8位通用
        /// 如：31 32 33 41 42 43 61 62 63 --> 123ABCabc
        /// </summary>
        /// <param name="hexString">注：参数为单个字符串，不能使用数组，字符串中间以空格隔开，字符串长度要能被3整除</param>
        public virtual string HexToStr(string hexString)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Spaces are removed first, then the text is read two digits at a time, so "31 32 41"
            // becomes "313241" and gives 0x31, 0x32 and 0x41, which is "12A".
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                sb.Append(char.ConvertFromUtf32(System.Convert.ToInt32(hexString.Substring(i * 2, 2), 16)));
            string result = sb.ToString();
            // The text is cut at the first NUL, so zero padding from a card block does not reach
            // the result.
            if (result.IndexOf('\0') >= 0)
                result = result.Substring(0, result.IndexOf('\0'));
            return result;
        }

        /// <summary>
        /// 将Ascii字符串转换成Hex字符，7位与8位通用
        /// 如：123ABCabc --> 31 32 33 41 42 43 61 62 63 
        /// </summary>
        /// <param name="str">注：参数为单个字符串，不能使用数组，如果字符串长度不足16位，则超出部分将补0</param>
        public virtual string StrToHex(string str)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // An empty string returns sixteen zeros at once, the same length the padding below
            // enforces.
            if (str == "")
                return "0000000000000000";
            // Encoding.Default converts the text with the platform's default encoding, so a
            // character outside ASCII can give more than one byte.
            byte[] bytes = System.Text.Encoding.Default.GetBytes(str);
            for (int i = 0; i < bytes.Length; i++)
                sb.Append(bytes[i].ToString("X"));
            // Padding only lengthens the text: "123" gives "313233" plus ten zeros,
            // "3132330000000000", and output longer than 16 digits is kept whole.
            for (int i = sb.Length; i < 16; i++)//如果字符串长度不足16位，则超出部分补0
                sb.Append("0");
            return sb.ToString();
        }

        public virtual bool CheckDll(string dir)
        {
            // Takes the full path of a file; the subclass passes SysDir joined with the library's
            // file name.
            if (System.IO.File.Exists(dir))
                return true;
            else
                return false;
        }

        public virtual bool CheckPwd(FendaRelParm CardParm)
        {
            CardParm.Message = "校验卡密码接口未实现!";
            return false;
        }

        public virtual byte[] SwitchKey(FendaRelParm CardParm, byte[] key)
        {
            // For three ERP type names, the given key is replaced by ChangePassWordByte. Any other
            // type returns the key unchanged.
            if ((CardParm.ChangeErpType == "泰格至尊版软件") || (CardParm.ChangeErpType == "佳为软件") || (CardParm.ChangeErpType == "商锐9.7"))
                key = CardParm.ChangePassWordByte;
            return key;
        }

        /// <summary>
        /// Decodes a stored amount. The character at 1-based position i is lowered by 2*(len-i-2),
        /// the result is reversed, parsed as a number and divided by 10000. For "4250-" (len 5) the
        /// shifts are 4, 2, 0, -2 and -4, giving "00521", reversed "12500", so 1.25 and "1.25". Any
        /// exception gives "0.00".
        /// </summary>
        public virtual string SisDescript(string strvalue)
        {
            string svalue = "";
            System.Text.StringBuilder sTemp = new System.Text.StringBuilder();
            System.Text.StringBuilder sCoded = new System.Text.StringBuilder();
            int c;
            int len;
            int i;

            len = strvalue.Length;
            try
            {
                for (i = 1; i <= len; i++)
                {
                    c = strvalue.Substring(i - 1, 1)[0];
                    // Near the end of the string the shift is negative: position len-2 is
                    // unchanged, while the last two positions rise by 2 and 4.
                    sTemp.Append((char)(c - 2 * (len - i - 2)));
                }

                for (i = sTemp.Length - 1; i >= 0; i--)
                {
                    sCoded.Append(sTemp[i]);
                }
                // Dividing by 10000 means the stored number has four implied decimals; the "0.00"
                // format then rounds it to two.
                svalue = (KmConverHelper.StrToDouble(sCoded) / 10000).ToString("0.00");
            }
            catch
            {
                svalue = "0.00";
            }
            return svalue;
        }

        /// <summary>
        /// Runs exactly the same steps as SisDescript, so "4250-" here also gives "1.25".
        /// </summary>
        public virtual string AbDescript(string strvalue)
        {
            string svalue = "";
            System.Text.StringBuilder sTemp = new System.Text.StringBuilder();
            System.Text.StringBuilder sCoded = new System.Text.StringBuilder();
            int c;
            int len;
            int i;

            len = strvalue.Length;
            try
            {
                for (i = 1; i <= len; i++)
                {
                    c = strvalue.Substring(i - 1, 1)[0];
                    sTemp.Append((char)(c - 2 * (len - i - 2)));
                }

                for (i = sTemp.Length - 1; i >= 0; i--)
                {
                    sCoded.Append(sTemp[i]);
                }
                svalue = (KmConverHelper.StrToDouble(sCoded) / 10000).ToString("0.00");
            }
            catch
            {
                svalue = "0.00";
            }
            return svalue;
        }

        /// <summary>
        /// Takes the card number from strBuff[0] and the encoded amount from strBuff[1]. Each is
        /// cut at its first NUL, and the amount is decoded by SisDescript.
        /// </summary>
        public virtual bool ReadCardSiss(FendaRelParm CardParm, string[] strBuff)
        {
            try
            {
                int pos = 0;
                pos = strBuff[0].IndexOf("\0");
                if (pos >= 0)
                    strBuff[0] = strBuff[0].Substring(0, pos);
                pos = strBuff[1].IndexOf("\0");
                if (pos >= 0)
                    strBuff[1] = strBuff[1].Substring(0, pos);

                CardParm.ChangeCardNo = strBuff[0];
                CardParm.ChangeCardAmt = SisDescript(strBuff[1]);
            }
            catch (System.Exception ex)
            {
                KmLog.WriteLog("友商取数据异常:" + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Takes the number from block 0 and reads the amount from block 2 in a different layout.
        /// </summary>
        public virtual bool ReadCardYt(FendaRelParm CardParm, string[] strBuff)
        {
            try
            {
                int pos = 0;
                pos = strBuff[0].IndexOf("\0");
                if (pos >= 0)
                    strBuff[0] = strBuff[0].Substring(0, pos);

                // Block 2 is cut at its first NUL and trailing whitespace is removed before its
                // outer characters are dropped.
                pos = strBuff[2].IndexOf("\0");
                if (pos >= 0)
                    strBuff[2] = strBuff[2].Substring(0, pos).TrimEnd();
                else
                    strBuff[2] = strBuff[2].TrimEnd();

                // Drops the first and last character, so "x12345y" becomes "12345". A string of
                // exactly two characters becomes empty.
                if (strBuff[2].Length >= 2)
                    strBuff[2] = strBuff[2].Substring(1, strBuff[2].Length - 2);

                CardParm.ChangeCardNo = strBuff[0];
                // The amount is held in cents: 12345 gives "123.45".
                CardParm.ChangeCardAmt = (KmConverHelper.StrToLong(strBuff[2]) / 100m).ToString("0.00");
            }
            catch (System.Exception ex)
            {
                KmLog.WriteLog("友商取数据异常:" + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Takes both the number and the amount from block 0, which must hold at least 17
        /// characters.
        /// </summary>
        public virtual bool ReadCardBy(FendaRelParm CardParm, string[] strBuff)
        {
            try
            {
                int pos = 0;
                pos = strBuff[0].IndexOf("\0");
                if (pos >= 0)
                    strBuff[0] = strBuff[0].Substring(0, pos);

                if (strBuff[2].Length >= 2)
                    strBuff[2] = strBuff[2].Substring(1, strBuff[2].Length - 2);

                CardParm.ChangeCardNo = strBuff[0].Substring(0, 8);//卡号
                // Characters 9 to 16 hold the amount in hundredths, and character 8 is skipped:
                // "12345678 00001234" gives number "12345678" and amount "12.34". A shorter block
                // throws here, after the number has already been stored.
                CardParm.ChangeCardAmt = (KmConverHelper.StrToLong(strBuff[0].Substring(9, 8)) / 100m).ToString("0.00");//余额
            }
            catch (System.Exception ex)
            {
                KmLog.WriteLog("友商取数据异常:" + ex.Message);
            }
            return true;
        }

        public virtual bool ReadCardAb(FendaRelParm CardParm, string[] strBuff)
        {
            try
            {
                int pos = 0;
                pos = strBuff[0].IndexOf("\0");
                if (pos >= 0)
                    strBuff[0] = strBuff[0].Substring(0, pos);
                pos = strBuff[1].IndexOf("\0");
                if (pos >= 0)
                    strBuff[1] = strBuff[1].Substring(0, pos);

                CardParm.ChangeCardNo = strBuff[0];
                CardParm.ChangeCardAmt = AbDescript(strBuff[1]);
            }
            catch (System.Exception ex)
            {
                KmLog.WriteLog("友商取数据异常:" + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Uses the same block-0 layout as ReadCardBy; block 1 is only cut at its NUL and is not
        /// read.
        /// </summary>
        public virtual bool ReadCardJw(FendaRelParm CardParm, string[] strBuff)
        {
            try
            {
                int pos = 0;
                pos = strBuff[0].IndexOf("\0");
                if (pos >= 0)
                    strBuff[0] = strBuff[0].Substring(0, pos);
                pos = strBuff[1].IndexOf("\0");
                if (pos >= 0)
                    strBuff[1] = strBuff[1].Substring(0, pos);

                CardParm.ChangeCardNo = strBuff[0].Substring(0, 8);//卡号
                CardParm.ChangeCardAmt = (KmConverHelper.StrToLong(strBuff[0].Substring(9, 8)) / 100m).ToString("0.00");//余额
            }
            catch (System.Exception ex)
            {
                KmLog.WriteLog("友商取数据异常:" + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// The amount is copied from block 2 as raw text, with no scaling or number formatting.
        /// </summary>
        public virtual bool ReadCardTg(FendaRelParm CardParm, string[] strBuff)
        {
            try
            {
                int pos = 0;
                pos = strBuff[0].IndexOf("\0");
                if (pos >= 0)
                    strBuff[0] = strBuff[0].Substring(0, pos);

                pos = strBuff[2].IndexOf("\0");
                if (pos >= 0)
                    strBuff[2] = strBuff[2].Substring(0, pos);

                CardParm.ChangeCardNo = strBuff[0];//卡号
                CardParm.ChangeCardAmt = strBuff[2];
            }
            catch (System.Exception ex)
            {
                KmLog.WriteLog("友商取数据异常:" + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// The base version reads nothing and reports success. The reader subclass overrides it to
        /// read a sector and pass the blocks to ReadCardZbw2.
        /// </summary>
        public virtual bool ReadCardZbw(FendaRelParm CardParm, string type)
        {
            return true;
        }

        /// <summary>
        /// Fills one field per call. "cardno" sets the number from block 1, and any other value
        /// sets the amount from block 2 in hundredths, kept with its cents.
        /// </summary>
        public virtual bool ReadCardZbw2(FendaRelParm CardParm, string[] strBuff, string type)
        {
            try
            {
                int pos = 0;
                if (type == "cardno")
                {
                    pos = strBuff[1].IndexOf("\0");
                    if (pos >= 0)
                        strBuff[1] = strBuff[1].Substring(0, pos);

                    CardParm.ChangeCardNo = strBuff[1];
                }
                else
                {
                    pos = strBuff[2].IndexOf("\0");
                    if (pos >= 0)
                        strBuff[2] = strBuff[2].Substring(0, pos);

                    CardParm.ChangeCardAmt = (KmConverHelper.StrToLong(strBuff[2]) / 100m).ToString("0.00");
                }
            }
            catch (System.Exception ex)
            {
                KmLog.WriteLog("友商取数据异常:" + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// 处理友商数据.
        /// </summary>
        public virtual void ProccesProduct(FendaRelParm CardParm, string[] strBuff)
        {
            // Dispatches on the point-of-sale name. The two names in the third test share
            // ReadCardBy, and two separate names both use ReadCardAb. An unmatched name leaves
            // ChangeCardNo and ChangeCardAmt as they were.
            if (CardParm.ChangePosName == "思迅")
            {
                ReadCardSiss(CardParm, strBuff);
            }
            else if (CardParm.ChangePosName == "嬴通")
            {
                ReadCardYt(CardParm, strBuff);
            }
            else if ((CardParm.ChangePosName == "博优") || (CardParm.ChangePosName == "易佳"))
            {
                ReadCardBy(CardParm, strBuff);
            }
            else if (CardParm.ChangePosName == "爱宝")
            {
                ReadCardAb(CardParm, strBuff);
            }
            else if (CardParm.ChangePosName == "超赢")
            {
                ReadCardAb(CardParm, strBuff);
            }
            else if (CardParm.ChangePosName == "泰格")
            {
                ReadCardTg(CardParm, strBuff);
            }
        }
    }
}
