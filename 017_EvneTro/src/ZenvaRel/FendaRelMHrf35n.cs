/*
 * Drives a USB card reader through the native library mwohurf35n_km.dll and stores text in the
 * first three blocks of one card sector, four blocks per sector. Each card operation starts with
 * InitCard, which opens the reader and loads keys. Then rf_card selects the card,
 * rf_authentication unlocks the sector, and rf_read or rf_write handle the blocks. ExitCard resets
 * and closes the reader. The reader handle IcDev and the card serial M1Snr live on the instance,
 * and CardParm carries the inputs, results and messages, with its password and type swapped for a
 * while during checks. ChangeKey opens nothing itself, so it depends on CheckPwd or WriteCard
 * leaving a session open.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace EvneTro.ZenvaRel
{
    /// <summary>
    /// Overrides report failure by returning false and putting the reason in CardParm.Message; of
    /// the overrides shown, only ExitCard and BeepCard return true on every path.
    /// </summary>
    public class FendaRelMHrf35n : FendaRelClass
    {
        /// <summary>
        ///此类型的说明信息
        /// </summary>
        public static string CardType = "明华奥汉URF-35-N&*FendaRelMHrf35n";

        #region 导入dll函数声明
        /// <summary>
        /// Returns the reader handle stored in IcDev; InitCard treats any negative value as a
        /// failed open.
        /// </summary>
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "usb_init")]
        private static extern short usb_init();
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_exit")]
        private static extern short rf_exit(int icdev);
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_load_key_hex")]
        private static extern short rf_load_key_hex(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)]byte[] databuff);
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_load_key")]
        private static extern short rf_load_key(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)]byte[] databuff);
        #endregion

        #region 导入dll函数声明
        /// <summary>
        /// Selects the card on the reader and writes its serial number into Snr; a nonzero return
        /// is read as "no card present".
        /// </summary>
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_card")]
        private static extern short rf_card(int icdev, int blocknr, ref int Snr);
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_authentication")]
        private static extern short rf_authentication(int icdev, int mode, int secnr);
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_read")]
        private static extern short rf_read(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)]byte[] databuff);
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_halt")]
        private static extern short rf_halt(int icdev);
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_reset")]
        private static extern short rf_reset(int icdev, int msec);
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_beep")]
        private static extern short rf_beep(int icdev, int msec);
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_request")]
        private static extern short rf_request(int icdev, int mode, out ushort tagtype);
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_request_std")]
        private static extern short rf_request_std(int icdev, int mode, out ushort tagtype);
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_anticoll")]
        private static extern short rf_anticoll(int icdev, int bcnt, out uint snr);
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_select")]
        private static extern short rf_select(int icdev, uint snr, out byte size);
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_authentication_2")]
        private static extern short rf_authentication_2(int icdev, int mode, int keynr, int blocknr);
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_write_hex")]
        private static extern short rf_write_hex(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)]byte[] databuff);
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_write")]
        private static extern short rf_write(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)]byte[] databuff);
        #endregion

        #region 导入dll函数声明
        /// <summary>
        /// Packs pairs of ASCII hex digits into bytes, and len counts digits, so 12 digits give 6
        /// bytes and 32 digits give 16.
        /// </summary>
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "a_hex")]
        private static extern short a_hex(byte[] asc, byte[] hex, int len);
        #endregion

        #region 导入dll函数声明
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "hex_a")]
        private static extern short hex_a(byte[] hex, byte[] asc, int len);
        #endregion


        #region 导入dll函数声明
        /// <summary>
        /// Writes new keys and control values into the given sector's key block on a card that is
        /// already authenticated.
        /// </summary>
        [DllImport("mwohurf35n_km.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "rf_changeb3")]
        private static extern short rf_changeb3(int icdev, int secnr, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)]byte[] keyA, UInt16 b0, UInt16 b1, UInt16 b2, UInt16 b3, UInt16 bk, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)]byte[] keyB);
        #endregion 导入dll函数声明

        #region 初始化读卡器
        /// <summary>
        /// 初始化设备
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public override bool InitCard(FendaRelParm CardParm)
        {
            bool b_result = true;
            int i_result = -1;
            try
            {
                ///先找动态的地址
                if (!this.CheckDll(CardParm.SysDir + "\\mwohurf35n_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwohurf35n_km.dll";
                    return false;
                }
                // A handle from an earlier call is closed first, so usb_init always starts from a
                // closed reader.
                if (this.IcDev > 0)
                    ExitCard(CardParm);
                else
                    this.IcDev = -1;
                CardParm.BoundRate = 115200;
                // On failure usb_init gives a negative handle, which sends control to the
                // "设备初始化失败" branch.
                IcDev = usb_init();
                if (this.IcDev >= 0)
                {
                    // rf_load_key_hex takes the key as 12 hex-digit characters, while rf_load_key
                    // below takes 6 raw bytes. The code's message calls this one the factory key
                    // A, and it is loaded with first argument 1.
                    byte[] pkey = System.Text.Encoding.ASCII.GetBytes("ffffffffffff");
                    i_result = rf_load_key_hex(this.IcDev, 1, CardParm.CscM1sector, pkey);
                    if (i_result != 0)
                    {
                        CardParm.Message = "装载出厂密码KeyA失败！";
                        return false;
                    }
                    //打开库密码
                    byte[] bpwd;
                    // The password text of twelve 'f' characters becomes six raw 0xff bytes. Any
                    // other text becomes its ASCII bytes, which SwitchKey may then pack into 6
                    // bytes.
                    if (CardParm.PassWord == "ffffffffffff")
                        bpwd = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                    else
                        bpwd = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                    bpwd = this.SwitchKey(CardParm, bpwd);
                    // For CscPwd the key goes in under first argument 1, matching the factory key
                    // load and CheckPwd's mode 1 authentication. Every other type loads under 0,
                    // which ReadCard, WriteCard and CheckPwd authenticate with.
                    if (CardParm.OperType == "CscPwd")
                        i_result = rf_load_key(this.IcDev, 1, CardParm.CscM1sector, bpwd);
                    else
                        i_result = rf_load_key(this.IcDev, 0, CardParm.CscM1sector, bpwd);
                    if (i_result != 0)
                    {
                        CardParm.Message = "装载客户密码KeyA失败！";
                        return false;
                    }
                }
                else
                {
                    CardParm.Message = "设备初始化失败!";
                    return false;
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                return false;
            }
            if (b_result)
            {
                // Only the test and password-check types beep here; ReadCard and WriteCard beep
                // themselves.
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd")
                    BeepCard(CardParm);
            }
            return b_result;
        }
        #endregion

        #region 第一次初始化读卡器
        /// <summary>
        /// 初始化设备
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            bool b_result = true;
            try
            {
                ///先找动态的地址
                if (!this.CheckDll(CardParm.SysDir + "\\mwohurf35n_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwohurf35n_km.dll";
                    return false;
                }
                // Saved because the first CheckPwd runs as CscPwdSend, which tests the factory key
                // rather than the caller's password.
                string oldType = CardParm.OperType;
                string oldWord = CardParm.PassWord;
                CardParm.OperType = "CscPwdSend";
                // As CscPwdSend, CheckPwd loads and authenticates six 0xff bytes under mode 0.
                // Success means the sector still opens with the factory key. If the caller's
                // password is itself the factory text, nothing needs changing. Otherwise ChangeKey
                // writes the caller's password into the session CheckPwd left open.
                if (this.CheckPwd(CardParm))
                {
                    ///说明出厂密码正确 查看库密码是否为ff
                    if (CardParm.PassWord == "ffffffffffff")
                        b_result = true;
                    else if (!this.ChangeKey(CardParm))
                        b_result = false;
                }
                else
                {
                    // The factory key was refused, so the card is checked again with the caller's
                    // own type and password.
                    CardParm.PassWord = oldWord;
                    CardParm.OperType = oldType;
                    if (!this.CheckPwd(CardParm))
                        b_result = false;
                }
            }
            catch (System.Exception ex)
            {
                CardParm.Message = "发生未知异常!" + ex.Message;
                b_result = false;
            }
            return b_result;
        }
        #endregion

        #region 读卡
        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool b_result = true;
            int snr = 0;
            StringBuilder msg = new StringBuilder();
            // Cleared first so that any failure before rf_card succeeds leaves M1Snr at 0.
            this.M1Snr = snr;
            try
            {
                if (this.InitCard(CardParm))
                {
                    if (rf_card(this.IcDev, 1, ref snr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        b_result = false;
                    }
                    else
                    {
                        this.M1Snr = snr;
                        if (rf_authentication(this.IcDev, 0, CardParm.CscM1sector) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            b_result = false;
                        }
                        else
                        {
                            // Reads blocks sector*4 to sector*4+2. Example: sector 3 gives blocks
                            // 12, 13 and 14. A failed block records its message and the loop goes
                            // on, but the whole output is then dropped.
                            for (int i = 0; i <= 2; i++)
                            {
                                byte[] bdata = new byte[16];
                                if (rf_read(this.IcDev, CardParm.CscM1sector * 4 + i, bdata) != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.CscM1sector * 4 + i).ToString() + "时错误！";
                                    b_result = false;
                                }
                                else
                                {
                                    // Each 16-byte block is decoded as GB2312 and appended, so
                                    // three blocks give 48 bytes of text.
                                    Encoding gb2312 = Encoding.GetEncoding("gb2312");
                                    msg.Append(gb2312.GetString(bdata));
                                }
                            }
                            // The beep at 588 runs once a card was found, whether or not
                            // authentication passed.
                            rf_halt(this.IcDev);
                        }
                        rf_beep(this.IcDev, 10);
                    }
                }
                else
                    b_result = false;
            }
            catch
            {
                CardParm.Message = "读卡发生异常！";
                b_result = false;
            }
            // Runs on every path, exceptions included, so ReadCard always leaves the reader closed
            // and IcDev at -1.
            this.ExitCard(CardParm);
            // NUL bytes, such as never-written zeros, come back as spaces; on failure the output
            // is the empty string.
            if (b_result)
                CardParm.OutValule = msg.ToString().Replace('\0', ' ');
            else
                CardParm.OutValule = "";
            return b_result;
        }
        #endregion

        #region 写卡
        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public override bool WriteCard(FendaRelParm CardParm)
        {
            bool b_result = true;
            int snr = 0;
            // Empty input is refused before the reader is opened.
            if (CardParm.InputValule.Length <= 0)
            {
                CardParm.Message = "写卡内容为空，请核对！";
                return false;
            }
            // Input shorter than 48 characters is padded to exactly 48, so the three slices below
            // never go out of range. Input longer than 48 is not cut. Only what fits in the 48
            // bytes of the three blocks is written and the rest is dropped.
            if (CardParm.InputValule.Length < 48)
            {
                CardParm.InputValule = CardParm.InputValule.PadRight(48, ' ');
            }
            try
            {
                if (this.InitCard(CardParm))
                {
                    this.M1Snr = snr;
                    if (rf_card(this.IcDev, 1, ref snr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        b_result = false;
                    }
                    else
                    {
                        this.M1Snr = snr;
                        if (rf_authentication(this.IcDev, 0, CardParm.CscM1sector) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            b_result = false;
                        }
                        else
                        {
                            // A local copy is consumed by TakeBlock, so CardParm.InputValule keeps
                            // the full padded text.
                            string inputValule = CardParm.InputValule;
                            for (int i = 0; i <= 2; i++)
                            {
                                // Each pass takes as many of the next characters as fit in the
                                // 16 bytes of block sector*4+i. Example: with 48 ASCII characters,
                                // pass 0 takes 0–15, pass 1 takes 16–31 and pass 2 takes 32–47.
                                string inputTemp = TakeBlock(ref inputValule);
                                // Every encoded byte gives two hex digits, padded with zeros to 32
                                // digits, which a_hex packs into the 16 bytes of a block.
                                string tempStr = BitConverter.ToString(Encoding.Default.GetBytes(inputTemp)).Replace("-", "").PadRight(32, '0');
                                if (tempStr.Length < 16)
                                {
                                    CardParm.Message = "请正确输入数据，数据长度不对！";
                                    b_result = false;
                                }
                                else
                                {
                                    byte[] title = new byte[16];
                                    // The 32 hex digits fill the 16 bytes of title. Example: "AB"
                                    // encodes to bytes 41 42, becomes "4142" plus 28 zeros, and
                                    // packs to 0x41, 0x42 and fourteen zero bytes.
                                    a_hex(System.Text.Encoding.ASCII.GetBytes(tempStr), title, 32);
                                    // On a failed write the loop still goes on to the next block,
                                    // so earlier blocks may already hold new data while the result
                                    // is false.
                                    if (rf_write(this.IcDev, CardParm.CscM1sector * 4 + i, title) != 0)
                                    {
                                        CardParm.Message = "写数据失败！";
                                        b_result = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                    b_result = false;
            }
            catch
            {
                CardParm.Message = "写卡调用异常!";
                b_result = false;
            }
            // Beeps after every attempt; BeepCard swallows errors even when the reader is not
            // open.
            BeepCard(CardParm);
            // The reader is closed only for the WriteCard type. For other types the session stays
            // open and authenticated, so a following ChangeKey, as in RenewCard, works on the same
            // card.
            if (CardParm.OperType == "WriteCard")
                ExitCard(CardParm);
            return b_result;
        }
        #endregion

        #region 修改密码
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public override bool ChangeKey(FendaRelParm CardParm, string pwd = null)
        {
            bool b_result = true;
            try
            {
                byte[] newKey;
                // A blank pwd takes the key from CardParm.PassWord through SwitchKey. Any
                // non-blank pwd, whatever its text, selects six 0xff bytes. The factory password
                // text gives 12 ASCII bytes here, because SwitchKey leaves it unpacked, so
                // FirstInitCard skips ChangeKey in that case.
                if (string.IsNullOrWhiteSpace(pwd))
                {
                    newKey = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                    newKey = SwitchKey(CardParm, newKey);
                }
                else
                {
                    newKey = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                }
                byte[] sectore = newKey;
                // Uses IcDev as it stands, without opening the reader or selecting the card. The
                // same array goes in as both key A and key B, with fixed control values.
                if (rf_changeb3(IcDev, CardParm.CscM1sector, newKey,
                    0, 0, 0, 1, 0, sectore) != 0)
                {
                    CardParm.Message = "IC卡客户库密码写入失败!";
                    b_result = false;
                }

            }
            catch (System.Exception ex)
            {
                CardParm.Message = "IC卡客户库密码写入异常!" + ex.Message;
                b_result = false;
            }
            return b_result;
        }
        #endregion

        #region 清空卡
        /// <summary>
        /// 清空卡
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public override bool ClearCard(FendaRelParm CardParm)
        {
            // 48 spaces fill all three blocks with sixteen 0x20 bytes each through WriteCard.
            CardParm.InputValule = "".PadRight(48);
            return WriteCard(CardParm);
        }
        #endregion

        #region 恢复初始化
        /// <summary>
        /// 恢复初始化
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public override bool RenewCard(FendaRelParm CardParm)
        {
            bool result = true;
            try
            {
                // The && means ChangeKey runs only after a successful clear, on the session
                // WriteCard leaves open unless OperType is WriteCard.
                if (ClearCard(CardParm) && ChangeKey(CardParm, "fffffffffffff"))
                {
                    result = true;
                }
                else
                    result = false;
            }
            catch (Exception ex)
            {
                CardParm.Message = "恢复初始化发生异常!" + ex.Message;
                result = false;
            }
            return result;
        }
        #endregion

        #region 关闭设备
        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            try
            {
                // Any handle of 0 or more is closed here, as InitCard accepts 0 from usb_init
                // as a valid handle.
                if (this.IcDev >= 0)
                {
                    // Errors are swallowed and IcDev is set to -1 on every path, so the next
                    // InitCard sees a closed reader.
                    rf_reset(this.IcDev, 10);
                    rf_exit(this.IcDev);
                }
            }
            catch
            { }
            this.IcDev = -1;
            return true;
        }
        #endregion

        #region 读卡器在卡上产生的蜂鸣声
        /// <summary>
        /// 读卡器在卡上产生的蜂鸣声
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            try
            {
                // 10 is the msec value passed to the library; any exception is ignored.
                rf_beep(this.IcDev, 10);
            }
            catch
            { }
            return true;
        }
        #endregion

        #region 校验密码
        /// <summary>
        /// 校验密码
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <returns>逻辑结果</returns>
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            bool b_result = true;
            int i_result = -1;
            int psnr = 0;
            try
            {
                string oldword = CardParm.PassWord;
                if (CardParm.OperType == "CscPwd" || CardParm.OperType == "CscPwdSend")
                {
                    CardParm.PassWord = "ffffffffffff";
                }
                // CheckPwd never calls ExitCard, so after success the reader stays open with the
                // card selected and the sector authenticated, which FirstInitCard's ChangeKey
                // relies on.
                if (this.InitCard(CardParm))
                {
                    this.M1Snr = psnr;
                    i_result = rf_card(this.IcDev, 1, ref psnr);
                    if (i_result != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        b_result = false;
                    }
                    else
                    {
                        this.M1Snr = psnr;
                        // CscPwd authenticates with mode 1, matching the mode InitCard loaded its
                        // key under; the other types use mode 0.
                        if (CardParm.OperType == "CscPwd")
                            i_result = rf_authentication(this.IcDev, 1, CardParm.CscM1sector);
                        else
                            i_result = rf_authentication(this.IcDev, 0, CardParm.CscM1sector);
                        if (i_result != 0)
                        {
                            CardParm.Message = "校验密码失败！";
                            b_result = false;
                        }
                    }
                }
                else
                    b_result = false;
                CardParm.PassWord = oldword;
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                return false;
            }
            return b_result;
        }
        #endregion

        /// <summary>
        ///  字符串转hex
        /// </summary>
        /// <param name="CardParm">卡参数</param>
        /// <param name="key">原键</param>
        /// <returns>字符串的hex</returns>
        public override byte[] SwitchKey(FendaRelParm CardParm, byte[] key)
        {
            byte[] newkey;
            // For ZHJ the 12 ASCII hex digits are packed into 6 key bytes. Example: "A1B2C3D4E5F6"
            // gives 0xA1 0xB2 0xC3 0xD4 0xE5 0xF6. Otherwise the bytes pass through unchanged, so
            // a 6-character password is used as its 6 ASCII bytes.
            if (CardParm.ErpVersion == "ZHJ" && CardParm.PassWord != "ffffffffffff")
            {
                newkey = new byte[6];
                a_hex(key, newkey, 12);
            }
            else
                newkey = key;
            return newkey;
        }
    }
}
