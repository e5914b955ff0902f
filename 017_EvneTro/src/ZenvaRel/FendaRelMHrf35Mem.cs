/*
 * Drives a USB contactless card reader through a native library to read, write, clear and re-key
 * the first three data blocks of one card sector, reporting each outcome through FendaRelParm.
 * InitCard opens the device into the inherited IcDev handle and loads the factory and customer
 * keys. ReadCard, WriteCard and CheckPwd each call it, then fetch the card serial, authenticate
 * the sector and work on blocks sector*4 to sector*4+2. IcDev is shared state: ReadCard always
 * closes it, WriteCard closes it only for the "WriteCard" operation, and CheckPwd leaves it open.
 * That lets ChangeKey, which opens nothing itself, run right after CheckPwd in FirstInitCard or
 * after WriteCard in RenewCard. OperType and PassWord on CardParm choose which key and key slot
 * are used, and failures are mostly reported as false with text in CardParm.Message.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.ServiceModel;

namespace EvneTro.ZenvaRel
{
    /// <summary>
    /// Class FendaRelMHrf35Mem.
    /// </summary>
    public  class FendaRelMHrf35Mem: FendaRelClass
    {
        /// <summary>
        /// 卡类型
        /// </summary>
        public static string CardType = "明华智能URF-35H-MEM&*FendaRelMHrf35Mem";
        /// <summary>
        /// Opens the USB.
        /// </summary>
        /// <returns>System.Int16.</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "Open_USB")]
        private static extern Int16 Open_USB();
        /// <summary>
        /// 关闭USB
        /// </summary>
        /// <param name="icdev">The icdev.</param>
        /// <returns>System.Int16.</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "Close_USB")]
        private static extern Int16 Close_USB(Int32 icdev);
        /// <summary>
        /// 装载rf密码
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="blocknr">The blocknr</param>
        /// <param name="sec">The sec</param>
        /// <param name="databuff">The databuff</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_load_key_hex", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_load_key_hex([In] Int32 icdev, [In] Int32 blocknr, [In] Int32 sec, [In][MarshalAs(UnmanagedType.LPArray)] Byte[] databuff);
        /// <summary>
        /// The rf_load_key
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="blocknr">The blocknr</param>
        /// <param name="sec">The sec</param>
        /// <param name="databuff">The databuff</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_load_key", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_load_key([In] Int32 icdev, [In] Int32 blocknr, [In] Int32 sec, [In][MarshalAs(UnmanagedType.LPArray)] Byte[] databuff);
        /// <summary>
        /// 寻卡
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="mode">The mode</param>
        /// <param name="tagtype">The tagtype</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_request", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_request([In] Int32 icdev, Int32 mode, out UInt16 tagtype);
        /// <summary>
        /// 读卡序列号
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="bcnt">The bcnt</param>
        /// <param name="snr">The SNR</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_anticoll", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_anticoll([In] Int32 icdev, Int32 bcnt, out UInt32 snr);
        /// <summary>
        /// The rf_select
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="snr">The SNR</param>
        /// <param name="size">The size</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_select", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_select([In] Int32 icdev, [In] UInt32 snr, out Byte size);
        /// <summary>
        /// The rf_authentication
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="mode">The mode</param>
        /// <param name="secnr">The secnr</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_authentication", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_authentication([In] Int32 icdev, Int32 mode, int secnr);
        /// <summary>
        /// The rf_read
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="blocknr">The blocknr</param>
        /// <param name="databuff">The databuff</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_read", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_read([In] Int32 icdev, [In] Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)] Byte[] databuff);
        /// <summary>
        /// The rf_read_hex
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="blocknr">The blocknr</param>
        /// <param name="databuff">The databuff</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_read_hex", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_read_hex([In] Int32 icdev, [In] Int32 blocknr, [In][MarshalAs(UnmanagedType.LPArray)] Byte[] databuff);
        /// <summary>
        /// The rf_write_hex
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="blocknr">The blocknr</param>
        /// <param name="databuff">The databuff</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_write_hex", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_write_hex(Int32 icdev, int blocknr, [In][MarshalAs(UnmanagedType.LPArray)] Byte[] databuff);
        /// <summary>
        /// The rf_write
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="blocknr">The blocknr</param>
        /// <param name="databuff">The databuff</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_write", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_write([In] Int32 icdev, int blocknr, [In][MarshalAs(UnmanagedType.LPArray)] Byte[] databuff);
        /// <summary>
        /// 直接取序列号。不需要寻卡
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="blocknr">The blocknr</param>
        /// <param name="Snr">The SNR</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_card", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_card([In] Int32 icdev, [In] Int32 blocknr, ref int Snr);
        /// <summary>
        /// The rf_halt
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_halt", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_halt(int icdev);
        /// <summary>
        /// The rf_reset
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="msec">The MSEC</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_reset", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_reset(int icdev, int msec);
        /// <summary>
        /// 读卡器蜂鸣
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="msec">The MSEC</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_beep", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_beep(int icdev, int msec);
        /// <summary>
        /// 钱包方式初始化.如果钱包是11，那么只可以解最高位为1的钱包
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="blocknr">The blocknr</param>
        /// <param name="val">The val</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_initval", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_initval([In] Int32 icdev, int blocknr, UInt32 val);
        /// <summary>
        /// 标准方式寻卡
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="mode">The mode</param>
        /// <param name="tagtype">The tagtype</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_request_std", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_request_std([In] Int32 icdev, Int32 mode, out UInt16 tagtype);
        /// <summary>
        /// 装载并校验密码
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="mode">The mode</param>
        /// <param name="keynr">The keynr</param>
        /// <param name="blocknr">The blocknr</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_authentication_2", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_authentication_2([In] Int32 icdev, int mode, Int32 keynr, Int32 blocknr);

        /// <summary>
        /// 单字节转换双字节
        /// </summary>
        /// <param name="asc">The asc</param>
        /// <param name="hex">The hexadecimal</param>
        /// <param name="len">The length</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "a_hex", ThrowOnUnmappableChar = false)]
        private static extern Int16 a_hex(byte[] asc, byte[] hex, Int32 len);

        /// <summary>
        /// 双字节转换单字节
        /// </summary>
        /// <param name="hex">The hexadecimal</param>
        /// <param name="asc">The asc</param>
        /// <param name="len">The length</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "hex_a", ThrowOnUnmappableChar = false)]
        private static extern Int16 hex_a(byte[] hex, byte[] asc, Int32 len);
         
        /// <summary>
        /// 修改密钥
        /// </summary>
        /// <param name="icdev">The icdev</param>
        /// <param name="secnr">The secnr</param>
        /// <param name="keyA">The keyA</param>
        /// <param name="b0">The b0</param>
        /// <param name="b1">The b1</param>
        /// <param name="b2">The b2</param>
        /// <param name="b3">The b3</param>
        /// <param name="bk">The bk</param>
        /// <param name="keyB">The keyB</param>
        /// <returns>Int16</returns>
        [DllImport("mwznurf35h_km.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_changeb3", ThrowOnUnmappableChar = false)]
        private static extern Int16 rf_changeb3(Int32 icdev, int secnr, [In][MarshalAs(UnmanagedType.LPArray)] Byte[] keyA, UInt16 b0, UInt16 b1, UInt16 b2, UInt16 b3, UInt16 bk, [In][MarshalAs(UnmanagedType.LPArray)] Byte[] keyB);

        /// <summary>
        /// 初始化读卡器
        /// </summary>
        /// <param name="CardParm">读卡器对象</param>
        /// <returns>System.Boolean.</returns>
        public override bool InitCard(FendaRelParm CardParm)
        {
            // Starts true and is cleared by any failing step; the beep at the end depends on it,
            // so it stays true only when the device opened and both key loads returned 0.
            bool IntInitCard = true;
            Int16 rc = -1;
            try
            {
                // The library file under SysDir is checked before any extern call, so a missing
                // file gives a readable message rather than an exception from Open_USB.
                if (!CheckDll(CardParm.SysDir + "\\mwznurf35h_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwznurf35h_km.dll";
                    return false;
                }
                // A handle above zero left by an earlier call is reset and closed first, so the
                // new Open_USB does not leave the old session open; any other value is just marked
                // closed.
                if (IcDev > 0)
                {
                    this.ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }
                // Open_USB returns the device handle; only a value of 0 or more is treated as an
                // open device, and a negative one takes the failure branch below.
                IcDev = Open_USB();
                if (IcDev >= 0)
                {
                    // The factory key is given as twelve ASCII hex characters, which is why the
                    // _hex loader is used here, while the customer key below goes to rf_load_key
                    // as raw bytes.
                    byte[] rfkeyDel = System.Text.Encoding.ASCII.GetBytes("ffffffffffff");  //出厂密钥
                    // The second argument is the key slot that a later rf_authentication call
                    // names by its mode; here it is slot 1, and the sector comes from CscM1sector.
                    rc = rf_load_key_hex(IcDev, 1, CardParm.CscM1sector, rfkeyDel);
                    if (rc != 0)
                    {
                        CardParm.Message = "装载出厂密码KeyA失败！";
                        IntInitCard = false;
                    }
                    else
                    {
                        byte[] rfkey; //客户密钥
                        // For the factory password the six 0xff bytes are built directly; any
                        // other password is taken as its ASCII bytes, e.g. a 12-character password
                        // gives 12 bytes, which SwitchKey may then pack into six.
                        if (CardParm.PassWord == "ffffffffffff")
                        {
                            rfkey = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                        }
                        else
                        {
                            rfkey = Encoding.ASCII.GetBytes(CardParm.PassWord);
                        }

                        rfkey = SwitchKey(CardParm, rfkey);

                        // CscPwd loads the customer key into slot 1 and every other operation into
                        // slot 0; CheckPwd authenticates slot 1 for CscPwd and slot 0 otherwise,
                        // and ReadCard and WriteCard use slot 0, so these choices must be changed
                        // together.
                        if (CardParm.OperType == "CscPwd")   //客户密码
                        {
                            rc = rf_load_key(IcDev, 1, CardParm.CscM1sector, rfkey);
                        }
                        else
                        {
                            rc = rf_load_key(IcDev, 0, CardParm.CscM1sector, rfkey);
                        }
                        if (rc != 0)
                        {
                            CardParm.Message = "装载客户密码KeyA失败！";
                            IntInitCard = false;
                        }
                    }
                }
                else
                {
                    CardParm.Message = "设备初始化失败!";
                    IntInitCard = false;
                }
            }
            catch
            {
                // Any exception, including one raised while the native library is being loaded,
                // lands here; a handle already opened above stays in IcDev and is not closed.
                CardParm.Message = "设备初始化失败,发生异常!";
                IntInitCard = false;
            }
            if (IntInitCard == true)
            {
                // Only these three operation types beep after a successful init; ReadCard and
                // WriteCard beep on their own after touching the card.
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd")
                {
                    BeepCard(CardParm);//蜂鸣
                }
            }
            return IntInitCard;//初始化返回值
        }

        /// <summary>
        /// 初始化机构IC卡
        /// </summary>
        /// <param name="CardParm">读卡器对象</param>
        /// <returns>System.Boolean.</returns>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            // Defaults to true, so only a failed password check or a failed key change turns it
            // false.
            bool UpdateKey = true;
            try
            {
                if (!CheckDll(CardParm.SysDir + "\\mwznurf35h_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwznurf35h_km.dll";
                    return false;
                }
                // The caller's operation type and password are saved because CheckPwd may run
                // twice with different settings, and the second run must use the caller's own
                // values.
                String oldOptType = CardParm.OperType;
                String oldPwd = CardParm.PassWord;
                // With CscPwdSend, CheckPwd substitutes the factory key and authenticates slot 0,
                // so success means the sector still opens with the factory key.
                CardParm.OperType = "CscPwdSend";
                if (CheckPwd(CardParm))
                {
                    // A card that still opens with the factory key needs no change when the
                    // requested password is the factory key as well.
                    if (CardParm.PassWord == "ffffffffffff")//初始密钥
                    {
                        UpdateKey = true;
                    }
                    else
                    {
                        // ChangeKey opens and authenticates nothing itself; it uses the device
                        // handle and sector authentication that CheckPwd has just left open, so
                        // nothing may close IcDev between the two calls. On this path OperType is
                        // still CscPwdSend when the method returns.
                        if (!ChangeKey(CardParm))//修改FF密钥扇区密钥
                        {
                            UpdateKey = false;
                        }
                    }
                }
                else
                {
                    // The factory key did not open the sector, so the card is treated as already
                    // issued: the caller's settings are restored and CheckPwd must succeed with
                    // the caller's own password and slot.
                    CardParm.PassWord = oldPwd;
                    CardParm.OperType = oldOptType;
                    if (!CheckPwd(CardParm))//判断扇区密钥
                    {
                        UpdateKey = false;
                    }
                }
            }
            catch (Exception E)
            {
                // The exception text is appended to the message; the device handle is not closed
                // on this path.
                CardParm.Message = "发生未知异常!" + E.Message;
                UpdateKey = false;
            }
            return UpdateKey;
        }


        /// <summary>
        /// 读IC卡
        /// </summary>
        /// <param name="CardParm">读卡器对象</param>
        /// <returns>System.Boolean.</returns>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            Boolean ReadCardBoolean = true;
            int M1Snr = 0;//卡序列号
            StringBuilder sb = new StringBuilder();

            // The serial held on the instance is reset to 0 first, so a failure before the card
            // answers leaves 0 there rather than the serial of an earlier card.
            this.M1Snr = M1Snr;
            try
            {
                // When InitCard fails it has already written the reason into CardParm.Message,
                // which is why the else branch sets no message.
                if (InitCard(CardParm))
                {
                    // rf_card is called with mode 1 and fills M1Snr with the card serial; any
                    // nonzero return is read as no card being present.
                    if (rf_card(IcDev, 1, ref (M1Snr)) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        ReadCardBoolean = false;
                    }
                    else
                    {
                        this.M1Snr = M1Snr;     //卡序列号给成员变量赋值
                        // Authenticates the configured sector with slot 0, the slot InitCard fills
                        // with the customer key for every operation except CscPwd.
                        if (rf_authentication(IcDev, 0, CardParm.CscM1sector) != 0)//第二套密钥, 0RF_KEYA, 1RF_KEYB)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            ReadCardBoolean = false;
                        }
                        else
                        {
                            #region 普通IC卡
                            // Reads blocks sector*4 to sector*4+2, e.g. sector 2 gives blocks 8, 9
                            // and 10; the sector's fourth block is never read. A failing block
                            // sets the result false, but the loop still tries the remaining
                            // blocks.
                            for (int j = 0; j <= 2; j++)
                            {

                                // Each block gets a fresh 16-byte buffer, so three successful
                                // reads yield 48 bytes of text.
                                byte[] readHexData = new byte[16];       //卡片数据Hex格式
                                int blockNr = CardParm.CscM1sector * 4 + j;
                                if (rf_read(IcDev, blockNr, readHexData) != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.CscM1sector * 4 + j) + "时错误！";
                                    ReadCardBoolean = false;
                                }
                                else
                                {

                                    // Each block is decoded on its own as GB2312, so a two-byte
                                    // character whose bytes fall in two different blocks is not
                                    // decoded as one character.
                                    System.Text.Encoding gb2312 = System.Text.Encoding.GetEncoding("gb2312");
                                    sb.Append(gb2312.GetString(readHexData));
                                }
                            }
                            // The card is halted after the reads whether or not they succeeded;
                            // this step is skipped when authentication fails.
                            rf_halt(IcDev);
                            #endregion
                        }
                        // Beeps whenever the card serial was obtained, even if authentication or a
                        // read then failed.
                        rf_beep(IcDev, 10);
                    }
                }
                else
                {
                    ReadCardBoolean = false;//读卡失败
                }
            }
            catch
            {
                CardParm.Message = "读卡发生异常！";
                ReadCardBoolean = false;
            }

            // The device is closed here on every path, including failures, so each ReadCard runs
            // its own open and close.
            this.ExitCard(CardParm);//关闭卡
            if (ReadCardBoolean)
            {
                // Zero bytes become spaces; on any failure OutValule is emptied, so text from the
                // blocks that did read is not returned.
                CardParm.OutValule = sb.ToString().Replace('\0', ' ');
            }
            else
            {
                CardParm.OutValule = "";
            }
            return ReadCardBoolean;
        }

        /// <summary>
        /// 写IC卡
        /// </summary>
        /// <param name="CardParm">读卡器对象</param>
        /// <returns>System.Boolean.</returns>
        public override bool WriteCard(FendaRelParm CardParm)
        {
            Boolean WriteCardBoolean = true;
            int M1Snr = 0;//卡序列号
            // Empty input is rejected before the device is opened.
            if (CardParm.InputValule.Length <= 0)
            {
                CardParm.Message = "写卡内容为空，请核对！";
                return false;
            }

            // Shorter input is padded with spaces to 48 characters, three blocks of 16 bytes;
            // longer input is not cut at this point.
            if (CardParm.InputValule.Length < 48)
            {
                CardParm.InputValule = CardParm.InputValule.PadRight(48, ' ');
            }

            try
            {
                if (InitCard(CardParm))
                {
                    this.M1Snr = M1Snr;  //卡序列号给成员变量赋值
                    // Same serial fetch as in ReadCard: mode 1, and a nonzero return is taken to
                    // mean no card.
                    if (rf_card(IcDev, 1, ref M1Snr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        WriteCardBoolean = false;
                    }
                    else
                    {
                        this.M1Snr = M1Snr;     //卡序列号给成员变量赋值
                        // Authenticates the sector with slot 0 before any write, as ReadCard does.
                        if (rf_authentication(IcDev, 0, CardParm.CscM1sector) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            WriteCardBoolean = false;
                        }
                        else
                        {
                            #region 
                            // A local copy is consumed block by block, so CardParm.InputValule
                            // keeps the padded text after the call.
                            String Input = CardParm.InputValule;
                            for (int j = 0; j <= 2; j++)
                            {
                                // Each pass takes as many of the next characters as fit in the 16
                                // bytes of block sector*4+j; short text is padded with zero digits
                                // to 32.
                                string sSrcData = TakeBlock(ref Input);
                                string sData = StrToHex(sSrcData).PadRight(32, '0');   //字符串转换为Hex格式字符串
                                if (sData.Length < 16)
                                {
                                    CardParm.Message = "请正确输入数据，数据长度不对！";
                                    WriteCardBoolean = false;
                                }
                                else
                                {
                                    // a_hex is told to convert all 32 characters of sData into
                                    // this 16-byte buffer, two characters per byte, which is
                                    // exactly one block.
                                    byte[] buff = new byte[16];        //新卡数据Hex格式
                                                                       //输入的字符转换为HEX格式
                                    a_hex(System.Text.Encoding.ASCII.GetBytes(sData), buff, 32);   //字符格式转换为16进制
                                    // Writes block sector*4+j, the same block ReadCard reads for
                                    // that j. A failed write records its message, but the later
                                    // blocks are still written, so the card can end up partly
                                    // updated.
                                    if (rf_write(IcDev, CardParm.CscM1sector * 4 + j, buff) != 0)          //写新卡数据
                                    {
                                        CardParm.Message = "写数据失败！";
                                        WriteCardBoolean = false;
                                    }
                                }
                            }
                            #endregion

                        }
                    }
                }
                else
                {
                    WriteCardBoolean = false;
                }
            }
            catch
            {
                CardParm.Message = "写卡调用异常!";
                WriteCardBoolean = false;
            }
            // Beeps after every attempt, including failures, using whatever IcDev holds at that
            // point, which is -1 after ExitCard has run.
            rf_beep(IcDev, 10);
            // Only the WriteCard operation closes the device here; for any other operation type,
            // such as a call through ClearCard from RenewCard, IcDev stays open so ChangeKey can
            // use it next.
            if (CardParm.OperType == "WriteCard")
            {
                this.ExitCard(CardParm);//关闭卡
            }
            return WriteCardBoolean;
        }

        /// <summary>
        /// 修改客户密钥
        /// </summary>
        /// <param name="CardParm">读卡器对象</param>
        /// <param name="pwd">原密钥</param>
        /// <returns>System.Boolean.</returns>
        public override bool ChangeKey(FendaRelParm CardParm, string pwd = null)
        {
            bool ChangeKeyBoolean = true;
            try
            {
                byte[] CscNewKeyData; //客户需修改的新密钥
                // With a blank or missing pwd the new key is the caller's password as converted by
                // SwitchKey; any non-blank pwd selects six 0xff bytes, and its text is not used.
                if (string.IsNullOrWhiteSpace(pwd))
                {
                    CscNewKeyData = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                    CscNewKeyData = SwitchKey(CardParm, CscNewKeyData);

                }
                else
                {
                    CscNewKeyData = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                }
                // The same array is passed for both key positions of rf_changeb3.
                byte[] CscOldKeyData = CscNewKeyData;//客户原密钥
                //修改新密钥
                if (rf_changeb3(IcDev, CardParm.CscM1sector, CscNewKeyData, 0, 0, 0, 1, 0, CscOldKeyData) != 0)
                {
                    // A nonzero return from rf_changeb3 is a failure. This method neither opens
                    // the device nor authenticates, so it needs a prior call that left IcDev open
                    // and the sector authenticated, as CheckPwd does and as WriteCard does for
                    // operation types other than WriteCard.
                    CardParm.Message = "IC卡客户库密码写入失败!";
                    ChangeKeyBoolean = false;
                }
            }
            catch (Exception E)
            {
                CardParm.Message = "IC卡客户库密码写入异常!" + E.Message;
                ChangeKeyBoolean = false;
            }
            return ChangeKeyBoolean; //客户库密码更改成功
        }

        /// <summary>
        /// 清空IC卡
        /// </summary>
        /// <param name="CardParm">读卡器对象</param>
        /// <returns>System.Boolean.</returns>
        public override bool ClearCard(FendaRelParm CardParm)
        {
            // Forty-eight spaces are exactly the three blocks' worth that WriteCard writes, so
            // every block is overwritten with space text; whether the device is then closed
            // depends on OperType, as in WriteCard.
            CardParm.InputValule = "".PadRight(48);
            return WriteCard(CardParm);
        }

        /// <summary>
        /// 恢复IC卡
        /// </summary>
        /// <param name="CardParm">读卡器对象</param>
        /// <returns>System.Boolean.</returns>
        public override bool RenewCard(FendaRelParm CardParm)
        {
            Boolean reNewBool = true;
            try
            {
                // Clearing must succeed before the key is reset; ChangeKey then works on the
                // handle that WriteCard leaves open when OperType is not WriteCard.
                if (ClearCard(CardParm)) //清空IC卡
                {
                    // Any non-blank second argument makes ChangeKey write six 0xff bytes, so the
                    // exact text of this string does not matter.
                    if (ChangeKey(CardParm, "fffffffffffff"))//修改IC卡密钥为初始密钥
                    {
                        reNewBool = true;
                    }
                    else
                    {
                        reNewBool = false;//恢复IC卡失败
                    }
                }
                else
                {
                    reNewBool = false;//恢复IC卡失败
                }
            }
            catch (Exception E)
            {
                CardParm.Message = "恢复初始化发生异常!" + E.Message;
                reNewBool = false;
            }
            return reNewBool;//IC卡恢复成功
        }

        /// <summary>
        /// 退出读卡器对象
        /// </summary>
        /// <param name="CardParm">读卡器对象</param>
        /// <returns>System.Boolean.</returns>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            try
            {
                // Only a handle of 0 or more is reset and closed. Any exception is swallowed,
                // and IcDev is marked closed whatever the outcome.
                if (IcDev >= 0)
                {
                    // rf_reset is issued before Close_USB, while the handle is still valid.
                    rf_reset(IcDev, 10);
                    Close_USB(IcDev);
                }
            }
            catch
            {

            }
            IcDev = -1;
            // The result is true on every path, so callers learn nothing from it about whether the
            // close worked.
            return true;
        }

        /// <summary>
        /// 蜂鸣
        /// </summary>
        /// <param name="CardParm">读卡器对象</param>
        /// <returns>System.Boolean.</returns>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            // No handle check is made: 10 is passed as the msec argument and the native result
            // code is dropped, so this returns true even when no device is open.
            rf_beep(IcDev, 10);
            return true;
        }

        /// <summary>
        /// 校验密钥
        /// </summary>
        /// <param name="CardParm">读卡器对象</param>
        /// <returns>System.Boolean.</returns>
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            Boolean CheckPwdBool = true; //密码校验是否成功
            int rc = -1;
            int M1Snr = 0;//卡序列号
            try
            {
                // The caller's password is kept so it can be put back after InitCard has loaded
                // keys from the substituted one.
                string cscPwd = CardParm.PassWord;

                // For these two operations the factory key is substituted, so InitCard loads six
                // 0xff bytes and the check below tests whether the card still uses the factory
                // key.
                if (CardParm.OperType == "CscPwd" || CardParm.OperType == "CscPwdSend")
                {
                    CardParm.PassWord = "ffffffffffff";
                }

                // On success InitCard also beeps for CheckPwd and CscPwd, and it leaves the device
                // open for the steps below.
                if (InitCard(CardParm))
                {
                    this.M1Snr = M1Snr;
                    // This fetch fills the instance serial in the same way as ReadCard and
                    // WriteCard; a nonzero return means no card.
                    rc = rf_card(IcDev, 1, ref M1Snr); //直接取序列号
                    if (rc != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        CheckPwdBool = false;
                    }
                    else
                    {
                        this.M1Snr = M1Snr;     //卡序列号给成员变量赋值
                        if (CardParm.OperType == "CscPwd")
                        {
                            // CscPwd authenticates slot 1, the slot InitCard loaded for that
                            // operation; every other operation uses slot 0.
                            rc = rf_authentication(IcDev, 1, CardParm.CscM1sector);//校验客户第二个扇区密码
                        }
                        else
                        {
                            rc = rf_authentication(IcDev, 0, CardParm.CscM1sector);//校验机构第二个扇区密码
                        }
                        if (rc != 0)
                        {
                            CardParm.Message = "校验密码失败！";
                            CheckPwdBool = false;
                        }
                    }
                }
                else
                {
                    CheckPwdBool = false;
                }
                // The password is restored on every path that does not throw. The device stays
                // open, which FirstInitCard relies on when it calls ChangeKey next.
                CardParm.PassWord = cscPwd;
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                CheckPwdBool = false;
            }
            return CheckPwdBool;
        }

        /// <summary>
        /// 转换密钥.
        /// </summary>
        /// <param name="CardParm">The card parm.</param>
        /// <param name="key">The key.</param>
        /// <returns>Byte[].</returns>
        public override Byte[] SwitchKey(FendaRelParm CardParm, byte[] key)
        {
            byte[] rfkey;
            // Only when ErpVersion is ZHJ and the password is not the factory key does a_hex pack
            // 12 characters into 6 bytes, e.g. a 12-character hex password becomes a 6-byte key;
            // otherwise the input array is returned unchanged. The test reads CardParm.PassWord,
            // not key, so callers pass a key built from that password.
            if (CardParm.ErpVersion == "ZHJ" && CardParm.PassWord != "ffffffffffff")
            {
                rfkey = new byte[6];
                a_hex(key, rfkey, 12);   //字符格式转换16进制
            }
            else
            {
                rfkey = key;
            }
            return rfkey;
        }
    }
}
