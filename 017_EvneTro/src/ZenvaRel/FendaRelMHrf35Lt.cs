/*
 * Drives a contactless card reader through a native library to read, write, clear and re-key one
 * sector of a card, storing text as 48 bytes in three 16-byte blocks. Each card operation follows
 * the same order. InitCard opens the device. rf_card then finds the card and its serial goes into
 * M1Snr. Next the sector's last block is authenticated with a six-byte key, and only then are
 * blocks sector*4 to sector*4+2 read or written. The device handle IcDev is shared state: InitCard
 * closes any earlier handle first and ReadCard closes it on exit, but WriteCard and CheckPwd leave
 * it open so ChangeKey can run on the same session afterwards.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO.Ports;
using System.Data;

namespace EvneTro.ZenvaRel
{
    public class FendaRelMHrf35Lt : FendaRelClass
    {
        /// <summary>
        /// Holds a text part and, after the &amp;* separator, the name of this class.
        /// </summary>
        public static string CardType = @"明华奥汉HRF-35LT&*FendaRelMHrf35Lt";
        /// <summary>
        /// Every entry point comes from the same native library with stdcall. Callers treat a
        /// return of 0 as success, except rf_init, whose result is the device handle and is
        /// negative on failure.
        /// </summary>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_usbinit();

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_init(int icdev, int blocknr);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_load_key_hex(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_load_key(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_card(int icdev, int blocknr, ref int Snr);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_authentication(int icdev, int mode, int secnr);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_authentication_key(int icdev, int mode, int secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_read(int icdev, int blocknr,
         [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_halt(int icdev);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_reset(int icdev, int msec);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_exit(int icdev);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_beep(int icdev, int msec);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_request(int icdev, int mode, out ushort tagtype);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_request_std(int icdev, int mode, out ushort tagtype);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_anticoll(int icdev, int bcnt, out uint snr);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_select(int icdev, uint snr, out byte size);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_authentication_2(int icdev, int mode, int keynr, int blocknr);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_write_hex(int icdev, int blocknr,
         [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_write(int icdev, int blocknr,
         [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        /// <summary>
        /// Used by SwitchKey and WriteCard to turn a buffer of ASCII hex digits into bytes, two
        /// digits per byte, with len counting the digits.
        /// </summary>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 a_hex(byte[] asc, byte[] hex, int len);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 hex_a(byte[] hex, byte[] asc, int len);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rf_changeb3(int icdev, int secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] keyA, ushort b0, ushort b1, ushort b2, ushort b3, ushort bk, [MarshalAs(UnmanagedType.LPArray)] byte[] keyB);

        #region 虚函数重写
        /// <summary>
        /// Opens the reader and stores the handle in IcDev; returns false with a message in
        /// CardParm.Message when the library file is missing, rf_init fails or an exception is
        /// thrown.
        /// </summary>
        public override bool InitCard(FendaRelParm CardParm)
        {
            bool ReVal = true;
            try
            {
                if (!CheckDll(CardParm.SysDir + @"\mwrf32_u010_km.dll"))
                {
                    CardParm.Message = @"请检查您的目录下[" + CardParm.SysDir + @"]是否有动态库文件mwrf32_u010_km.dll";
                    return false;
                }

                // A handle above 0 is closed before reopening so two sessions are never held at
                // once; otherwise IcDev is reset to -1.
                if (IcDev > 0)
                {
                    ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }

                // The rate is forced to 115200 whatever the caller set, and is written back into
                // CardParm.
                CardParm.BoundRate = 115200;
                IcDev = rf_init(GetCom(CardParm.CscCom), CardParm.BoundRate);

                if (IcDev < 0)
                {
                    CardParm.Message = "设备初始化失败!";
                    ReVal = false;
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                ReVal = false;
            }


            // Only these three operation types give an audible beep on a successful open.
            if (ReVal)
                if (CardParm.OperType == "InitCardTest" | CardParm.OperType == "CheckPwd" | CardParm.OperType == "CscPwd")
                    BeepCard(CardParm);


            return ReVal;
        }

        /// <summary>
        /// Prepares a card for the caller's password. First it tries the six 255-byte key, since
        /// CheckPwd switches to that key for CscPwdSend. If that key works and the caller's
        /// password is not the twelve f's, ChangeKey writes the caller's key while the handle
        /// opened by CheckPwd is still live. If the key does not work, the caller's operation type
        /// and password are restored and checked instead.
        /// </summary>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            bool bReVal = true;

            try
            {
                if (!CheckDll(CardParm.SysDir + @"\mwrf32_u010_km.dll"))
                {
                    CardParm.Message = @"请检查您的目录下[" + CardParm.SysDir + @"]是否有动态库文件mwrf32_u010_km.dll";
                    return false;
                }


                var tOper = CardParm.OperType;
                var tPwd = CardParm.PassWord;
                CardParm.OperType = "CscPwdSend";

                if (CheckPwd(CardParm))
                {
                    // CheckPwd restores the caller's password before returning, so this tests the
                    // caller's value, not the factory one.
                    if (CardParm.PassWord == "ffffffffffff")
                    {
                        bReVal = true;
                    }
                    else if (!ChangeKey(CardParm, null))
                    {
                        bReVal = false;
                    }
                }
                else
                {
                    CardParm.PassWord = tPwd;
                    CardParm.OperType = tOper;

                    if (!CheckPwd(CardParm))
                    {
                        bReVal = false;
                    }
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "发生未知异常!" + ex.Message;
                bReVal = false;
            }

            return bReVal;
        }

        /// <summary>
        /// Reads the three data blocks of CardParm.CscM1sector, decodes each one as GB2312 text and
        /// returns the joined 48 bytes in OutValule. The device is always closed at the end. For
        /// sector 2 it authenticates block 11 and reads blocks 8, 9 and 10.
        /// </summary>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool bReVal = true;

            int xSnr = 0;
            StringBuilder sbTemp = new StringBuilder();
            // Cleared before any card access, so a failed detection leaves 0 rather than an
            // earlier card's serial.
            this.M1Snr = xSnr;

            try
            {
                if (InitCard(CardParm))
                {
                    if (rf_card(IcDev, 1, ref xSnr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        bReVal = false;
                    }
                    else
                    {
                        this.M1Snr = xSnr;

                        byte[] t_Pwd;
                        // The twelve-f password stands for six bytes of 255. Any other password is
                        // taken as ASCII bytes and handed to SwitchKey.
                        if (CardParm.PassWord == "ffffffffffff")
                            t_Pwd = new byte[6] { 255, 255, 255, 255, 255, 255 };
                        else
                            t_Pwd = Encoding.ASCII.GetBytes(CardParm.PassWord);

                        t_Pwd = SwitchKey(CardParm, t_Pwd);

                        // Keys are checked against block sector*4+3, the last of the sector's four
                        // blocks, with mode argument 0.
                        if (rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, t_Pwd) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            bReVal = false;
                        }
                        else
                        {
                            for (int i = 0; i <= 2; i++)
                            {
                                //读数据并写入OutPut参数
                                byte[] Buffer = new byte[16];
                                // A failed block sets the error but the loop goes on to the next
                                // blocks; the caller then gets an empty OutValule because bReVal
                                // is false.
                                if (rf_read(IcDev, CardParm.CscM1sector * 4 + i, Buffer) != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.CscM1sector * 4 + i) + "时错误！";
                                    bReVal = false;
                                }
                                else
                                {
                                    Encoding GB2312 = Encoding.GetEncoding("gb2312");//汉字用gb2312编码
                                    sbTemp.Append(GB2312.GetString(Buffer));
                                }
                                System.Threading.Thread.Sleep(30);
                            }

                            // Ends communication with the card before the beep; ExitCard below
                            // then resets the antenna and closes the port.
                            rf_halt(IcDev);                                //中断卡通讯      
                        }
                        rf_beep(IcDev, 10);
                    }
                }
                else
                {
                    bReVal = false;
                }
            }
            catch
            {
                CardParm.Message = "读卡发生异常！";
                bReVal = false;
            }

            ExitCard(CardParm);

            if (bReVal)
            {
                // Null bytes from unused parts of a block become spaces, so the text keeps its
                // 48-character width.
                CardParm.OutValule = sbTemp.ToString().Replace('\0', ' ');
            }
            else
            {
                CardParm.OutValule = "";
            }

            return bReVal;
        }

        /// <summary>
        /// Writes CardParm.InputValule into the three data blocks of the sector after the same
        /// detect-and-authenticate steps as ReadCard. The handle stays open and the reader beeps
        /// whether or not the write worked.
        /// </summary>
        public override bool WriteCard(FendaRelParm CardParm)
        {
            bool ReVal = true;
            int Snr = 0;

            if (CardParm.InputValule.Length <= 0)
            {
                CardParm.Message = "写卡内容为空，请核对！";
                return false;
            }

            // Short input is padded to 48 spaces so that all three blocks get overwritten. For
            // example, "abc" becomes "abc" followed by 45 spaces.
            if (CardParm.InputValule.Length < 48)
                CardParm.InputValule = CardParm.InputValule.PadRight(48, ' ');

            try
            {
                if (InitCard(CardParm))
                {
                    M1Snr = Snr;
                    if (rf_card(IcDev, 1, ref Snr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        ReVal = false;
                    }
                    else
                    {
                        this.M1Snr = Snr;

                        byte[] t_Pwd;
                        if (CardParm.PassWord == "ffffffffffff")
                            t_Pwd = new byte[6] { 255, 255, 255, 255, 255, 255 };
                        else
                            t_Pwd = Encoding.ASCII.GetBytes(CardParm.PassWord);

                        t_Pwd = SwitchKey(CardParm, t_Pwd);

                        if (rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, t_Pwd) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            ReVal = false;
                        }
                        else
                        {
                            String dataLeft = CardParm.InputValule;

                            // The text is consumed in chunks of up to 16 bytes, one per data
                            // block. Text longer than 48 bytes is cut off after the third block.
                            for (int i = 0; i <= 2; i++)
                            {
                                //块写入值: as many characters as fit in the 16 bytes of a block
                                //一次写入后余留值
                                String eWDataString = TakeBlock(ref dataLeft);
                                //十六位进制长度, padded with zero digits to 32
                                String WDataString = StrToHex(eWDataString).PadRight(32, '0');

                                if (WDataString.Length < 16)
                                {
                                    CardParm.Message = "请正确输入数据，数据长度不对！";
                                    ReVal = false;
                                }
                                else
                                {
                                    // a_hex reads the 32 hex digits and fills all 16 bytes. A
                                    // 4-digit hex string padded to 32 digits gives 2 data bytes
                                    // and 14 zero bytes.
                                    byte[] wData = new Byte[16];
                                    //写入卡中的值
                                    a_hex(Encoding.ASCII.GetBytes(WDataString), wData, 32);

                                    // Each block is written independently, so a failure in one
                                    // block does not stop the remaining blocks from being written.
                                    if (rf_write(IcDev, CardParm.CscM1sector * 4 + i, wData) != 0)
                                    {
                                        CardParm.Message = "写数据失败！";
                                        ReVal = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    ReVal = false;
                }
            }
            catch
            {
                CardParm.Message = "写卡调用异常!";
                ReVal = false;
            }

            BeepCard(CardParm);

            return ReVal;
        }

        /// <summary>
        /// Rewrites the sector trailer through rf_changeb3 using the open handle, so a successful
        /// InitCard and authentication must come first. The same array is passed as both key A and
        /// key B, together with fixed access arguments.
        /// </summary>
        public override bool ChangeKey(FendaRelParm CardParm, string pwd = null)
        {
            bool bReVal = true;
            Int16 cardResult = -1;//执行WINDLL中方法的返回结果

            try
            {
                byte[] keyB;
                // With no pwd the caller's password goes through SwitchKey. Any non-blank pwd,
                // whatever its text, selects six 255 bytes instead.
                if (string.IsNullOrWhiteSpace(pwd))
                {
                    keyB = Encoding.ASCII.GetBytes(CardParm.PassWord);
                    keyB = SwitchKey(CardParm, keyB);
                }
                else
                {
                    keyB = new byte[6] { 255, 255, 255, 255, 255, 255 };
                }
                byte[] keyA = keyB;

                cardResult = rf_changeb3(IcDev, CardParm.CscM1sector, keyA, 0x00, 0x00, 0x00, 0x01, 0x00, keyB);
                if (cardResult != 0)
                {
                    CardParm.Message = "IC卡客户库密码写入失败!" + cardResult.ToString();
                    bReVal = false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "IC卡客户库密码写入异常!" + ex.Message;
                bReVal = false;
            }

            return bReVal;
        }

        /// <summary>
        /// 清除卡内容数据不含密码
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns>True表示清除数据成功</returns>
        public override bool ClearCard(FendaRelParm CardParm)
        {
            // Forty-eight spaces fill all three blocks; the sector keys are left untouched.
            CardParm.InputValule = @"".PadRight(48);
            return WriteCard(CardParm);
        }

        /// <summary>
        /// 清除卡内容数据含密码，恢复至出厂值
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns>True表示清除数据成功</returns>
        public override bool RenewCard(FendaRelParm CardParm)
        {
            bool bReVal = true;

            try
            {
                if (ClearCard(CardParm) && ChangeKey(CardParm, "fffffffffffff"))
                {
                    bReVal = true;
                }
                else
                {
                    bReVal = false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "恢复初始化发生异常!" + ex.Message;
                bReVal = false;
            }

            return bReVal;
        }

        public override bool ExitCard(FendaRelParm CardParm)
        {
            try
            {
                // Only a handle of 0 or more is reset and closed. Errors here are ignored, and
                // the handle is always marked closed, so this method always returns true.
                if (IcDev >= 0)
                {
                    rf_reset(IcDev, 10);  //关闭天线 
                    rf_exit(IcDev);       //关闭端口 
                }
            }
            catch
            {

            }

            IcDev = -1;
            return true;
        }

        /// <summary>
        /// Sounds the reader on whatever IcDev currently holds, swallows any exception and always
        /// returns true.
        /// </summary>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            try
            {
                rf_beep(IcDev, 10);
            }
            catch
            { }

            return true;
        }

        /// <summary>
        /// Opens the reader, detects the card and tries the sector key without reading data; the
        /// handle is left open for the caller. CardParm.PassWord is restored before returning on
        /// every path except an exception.
        /// </summary>
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            bool ReVal = true;
            Int16 cardResult = -1;//执行WINDLL中方法的返回结果
            int xSnr = 0;

            try
            {
                string oldPwd = CardParm.PassWord;
                // Both operation types test the six 255-byte key instead of the caller's password.
                if (CardParm.OperType == "CscPwd" || CardParm.OperType == "CscPwdSend")
                {
                    CardParm.PassWord = "ffffffffffff";
                }

                if (InitCard(CardParm))
                {
                    M1Snr = xSnr;
                    cardResult = rf_card(IcDev, 1, ref xSnr);
                    if (cardResult != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        ReVal = false;
                    }
                    else
                    {
                        M1Snr = xSnr;

                        byte[] pwd;
                        if (CardParm.PassWord == "ffffffffffff")
                            pwd = new byte[6] { 255, 255, 255, 255, 255, 255 };
                        else
                            pwd = Encoding.ASCII.GetBytes(CardParm.PassWord);

                        pwd = SwitchKey(CardParm, pwd);

                        // Only CscPwd uses mode argument 1; every other type, including
                        // CscPwdSend, uses 0, the same as ReadCard and WriteCard.
                        if (CardParm.OperType == "CscPwd")
                            cardResult = rf_authentication_key(IcDev, 1, CardParm.CscM1sector * 4 + 3, pwd);
                        else
                            cardResult = rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, pwd);

                        if (cardResult != 0)
                        {
                            CardParm.Message = "校验密码失败！";
                            ReVal = false;
                        }
                    }
                }
                else
                {
                    ReVal = false;
                }

                CardParm.PassWord = oldPwd;
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                ReVal = false;
            }

            return ReVal;
        }

        /// <summary>
        /// Returns key unchanged unless the ERP version is ZHJ and the password is not the twelve-f
        /// value. In that case the 12 ASCII hex digits of the password become a 6-byte key, two
        /// digits per byte. For any other version the raw ASCII bytes of the password are used as
        /// the key.
        /// </summary>
        public override byte[] SwitchKey(FendaRelParm CardParm, byte[] key)
        {
            byte[] tPwd;
            if (CardParm.ErpVersion == "ZHJ" && CardParm.PassWord != "ffffffffffff")
            {
                tPwd = new byte[6];
                a_hex(key, tPwd, 12);
            }
            else
            {
                tPwd = key;
            }

            return tPwd;
        }
        #endregion
    }
}
