/*
 * Drives a USB contactless card reader through functions imported from a native library, as one
 * ChangeCardClass implementation. InitCard opens the device with usb_init and loads a fixed key
 * into the reader, then a customer key taken from CardParm.ChangePassWord after SwitchKey.
 * ReadCard and ReadCardZbw call InitCard, find the card, authenticate on a sector, read its first
 * three 16-byte blocks as GB2312 text and finish with ExitCard. The handle is kept in the
 * inherited IcDev field, which ExitCard resets to -1, and status text and data are returned
 * through CardParm.Message and CardParm.OutValule.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EvneTro.ChangeCardAll
{
    /// <summary>
    /// Each import returns a short status that the calling code compares with 0 for success.
    /// InitCard checks first that the library file exists in CardParm.SysDir.
    /// </summary>
    public class KmChangeMHrf35n : ChangeCardClass
    {
        #region 动态加载DLL中的方法
        //动态加载DLL中的方法
        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short usb_init();

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_exit(int icdev);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_load_key_hex(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_load_key(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_card(int icdev, int blocknr, ref int Snr);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_authentication(int icdev, int mode, int secnr);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_read(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_halt(int icdev);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_reset(int icdev, int msec);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_beep(int icdev, int msec);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_request(int icdev, int mode, out UInt16 tagtype);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_request_std(int icdev, int mode, out UInt16 tagtype);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_anticoll(int icdev, int bcnt, out UInt32 snr);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_select(int icdev, UInt32 snr, out Byte size);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_authentication_2(int icdev, int mode, int keynr, int blocknr);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_write_hex(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_write(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short a_hex(byte[] asc, byte[] hex, int len);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short hex_a(byte[] hex, byte[] asc, int len);

        [DllImport("mwohurf35n_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_changeb3(int icdev, int secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] keyA,
        UInt16 b0, UInt16 b1, UInt16 b2, UInt16 b3, UInt16 bk, [MarshalAs(UnmanagedType.LPArray)] byte[] keyB); 
        #endregion

        //初始化设备
        public override bool InitCard(FendaRelParm CardParm)
        {
            // Failure paths set CardParm.Message and leave RetBoo false. When the library file is
            // missing the method returns at once, before any device call.
            bool RetBoo = true;
            int iRet = -1;
            try
            {
                //检查DLL库是否存在
                if (!CheckDll(CardParm.SysDir + @"\mwohurf35n_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwohurf35n_km.dll";
                    return false;
                }
                // An earlier handle greater than 0 is closed before reopening, and ExitCard leaves
                // IcDev at -1.
                if (IcDev > 0)
                {
                    ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }
                // CardParm.BoundRate is overwritten with 115200 on every InitCard call, whatever
                // value the caller had set.
                CardParm.BoundRate = 115200;
                // The return of usb_init is stored as the handle. Only a value of 0 or more goes
                // on to key loading.
                IcDev = usb_init();
                if (IcDev >= 0)
                {

                    // The fixed key is given to rf_load_key_hex as twelve ASCII 'f' characters,
                    // with first argument 1 and the configured sector.
                    byte[] keyA = System.Text.Encoding.ASCII.GetBytes("ffffffffffff");
                    iRet = rf_load_key_hex(IcDev, 1, CardParm.ChangeCscM1sector, keyA);   //借用升级工具key分区装载KeyA密钥块
                    if(iRet != 0)
                    {
                        CardParm.Message = "装载出厂密码KeyA失败！";
                        RetBoo = false;
                    }
                    else
                    {
                        byte[] keyAB;//加密后的密码
                        // Only the default password string maps to six 0xFF bytes. Any other
                        // value, including an empty one, uses its ASCII bytes; "123456" becomes
                        // 0x31 through 0x36, and an empty string gives an empty array. Either way
                        // the bytes pass through SwitchKey.
                        if (CardParm.ChangePassWord == "ffffffffffff") 
                        {
                            keyAB = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                        }
                        else
                        {
                            keyAB = System.Text.Encoding.ASCII.GetBytes(CardParm.ChangePassWord);
                        }
                        keyAB = SwitchKey(CardParm, keyAB);
                        // CscPwd loads the customer key with first argument 1, the same as the
                        // fixed key. Every other OperType uses 0, and that matches the mode the
                        // read methods pass to rf_authentication.
                        if (CardParm.OperType == "CscPwd")
                        {
                            iRet = rf_load_key(IcDev, 1, CardParm.ChangeCscM1sector, keyAB);   //借用升级工具key分区装载KeyA密钥块
                        }
                        else
                        {
                            iRet = rf_load_key(IcDev, 0, CardParm.ChangeCscM1sector, keyAB);   //借用升级工具key分区装载KeyA密钥块

                        }
                        if (iRet != 0)
                        {
                            CardParm.Message = "装载客户密码KeyA失败！";
                            RetBoo = false;
                        }
                    }
                }
                else
                {
                    CardParm.Message = "设备初始化失败!";
                    RetBoo = false;
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                RetBoo = false;
            }
            // The confirmation beep sounds only after full success, and only for the InitCardTest,
            // CheckPwd and CscPwd operation types.
            if (RetBoo)
            {
                if (CardParm.OperType == "InitCardTest"
                    || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd"
                    )
                {
                    BeepCard(CardParm);
                }
            }
            return RetBoo;
        }
        //读卡
        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool RetBoo = true;
            int snr = 0;
            string[] str = { "", "", "", "" };
            // For this ChangePosName, sector 1 is read and then sector 2, each through its own
            // ReadCardZbw call, which opens and closes the device. The second read happens only if
            // the first succeeded, and it overwrites OutValule.
            if (CardParm.ChangePosName == "百威")  //读2个扇区信息
            {
                RetBoo = ReadCardZbw(CardParm, "cardno");
                if (RetBoo)
                {
                    RetBoo = ReadCardZbw(CardParm, "cardamt");
                }
            }
            else
            {
                StringBuilder strRet = new StringBuilder();
                // M1Snr is cleared to 0 first, so a failure leaves no stale serial from an earlier
                // card.
                M1Snr = snr;
                try
                {
                    if (InitCard(CardParm))
                    {
                        // rf_card returns non-zero when no card is present, and on success it puts
                        // the serial into snr.
                        if (rf_card(IcDev, 1, ref snr) != 0)
                        {
                            CardParm.Message = "请插卡后再执行此操作！";
                            RetBoo = false;
                        }
                        else
                        {
                            M1Snr = snr;
                            // Mode 0 matches the first argument InitCard used when loading the
                            // customer key for any OperType other than CscPwd.
                            if (rf_authentication(IcDev, 0, CardParm.ChangeCscM1sector) != 0)
                            {
                                CardParm.Message = "校验客户密码KeyA失败！";
                                RetBoo = false;
                            }
                            else
                            {
                                // Three blocks are read, numbered sector * 4 + i, so sector 2
                                // reads blocks 8, 9 and 10. The fourth entry of str is never
                                // filled and stays empty.
                                for (int i = 0; i <= 2; i++)
                                {
                                    byte[] databuff = new byte[16];
                                    // A read error sets the message and RetBoo but does not break
                                    // the loop, so the remaining blocks are still read.
                                    if (rf_read(IcDev, CardParm.ChangeCscM1sector * 4 + i, databuff) != 0)
                                    {
                                        CardParm.Message = "读取块" + (CardParm.ChangeCscM1sector * 4 + i).ToString() + "时错误！";
                                        RetBoo = false;
                                    }
                                    else
                                    {
                                        // Each block's 16 bytes become one GB2312 string, and any
                                        // zero bytes stay in as '\0' characters.
                                        System.Text.Encoding ecode = System.Text.Encoding.GetEncoding("gb2312");
                                        str[i] = ecode.GetString(databuff);
                                        strRet.Append(str[i]);
                                    }
                                }
                                rf_halt(IcDev);
                            }
                            //蜂鸣器鸣叫
                            rf_beep(IcDev, 10);
                        }
                    }
                    else
                    {
                        RetBoo = false;
                    }
                }
                catch
                {
                    CardParm.Message = "读卡发生异常！";
                    RetBoo = false;
                }
                // ExitCard runs after both success and failure, so the reader is released at the
                // end of every ReadCard call that gets this far.
                ExitCard(CardParm);
                if (RetBoo)
                {
                    // The joined block text becomes OutValule, and the string array is handed to
                    // ProccesProduct. On failure OutValule is cleared instead.
                    CardParm.OutValule = strRet.ToString();
                    ProccesProduct(CardParm, str);
                }
                else
                {
                    CardParm.OutValule = "";
                }
            }
            return RetBoo;
        }
        //退出设备
        public override bool ExitCard(FendaRelParm CardParm)
        {
            try
            {
                // Any handle of 0 or more is closed here, matching what InitCard treats as a
                // successful open.
                if (IcDev >= 0)
                {

                    // The reader is reset before the handle is released with rf_exit. Exceptions
                    // from either call are swallowed.
                    rf_reset(IcDev, 10);
                    rf_exit(IcDev);
                }
            }
            catch
            {
            }
            // IcDev is set to -1 even if releasing threw, which InitCard reads as meaning no
            // device is open.
            IcDev = -1;
            return true;
        }
        //蜂鸣器
        public override bool BeepCard(FendaRelParm CardParm)
        {
            // Any exception from the beep call is swallowed, so the method returns true whether or
            // not the device responded.
            try
            {
                rf_beep(IcDev, 10);
            }
            catch
            {
            }
            return true;
        }


        /// <summary>
        /// The type value "cardno" selects sector 1, and any other type selects sector 2. The
        /// method then runs InitCard, card detection, authentication and a three-block read, then
        /// ExitCard, and finally passes the block strings and type to ReadCardZbw2.
        /// </summary>
        public override bool ReadCardZbw(FendaRelParm CardParm, string type)
        {
            bool RetBoo = true;
            int snr = 0;
            int currSector = 1;
            string[] str = { "", "", "", "" };
            StringBuilder strRet = new StringBuilder();
            M1Snr = snr;
            try
            {
                // The caller's sector is saved before it is overridden, because InitCard loads its
                // keys for the sector held in ChangeCscM1sector.
                currSector = CardParm.ChangeCscM1sector;
                if (type == "cardno")
                {
                    CardParm.ChangeCscM1sector = 1;
                }
                else
                {
                    CardParm.ChangeCscM1sector = 2;
                }
                if (InitCard(CardParm))
                {
                    if (rf_card(IcDev, 1, ref snr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        RetBoo = false;
                    }
                    else
                    {
                        M1Snr = snr;
                        if (rf_authentication(IcDev, 0, CardParm.ChangeCscM1sector) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            RetBoo = false;
                        }
                        else
                        {
                            for (int i = 0; i <= 2; i++)
                            {
                                byte[] databuff = new byte[16];
                                if (rf_read(IcDev, CardParm.ChangeCscM1sector * 4 + i, databuff) != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.ChangeCscM1sector * 4 + i).ToString() + "时错误！";
                                    RetBoo = false;
                                }
                                else
                                {
                                    System.Text.Encoding ecode = System.Text.Encoding.GetEncoding("gb2312");
                                    str[i] = ecode.GetString(databuff);
                                    strRet.Append(str[i]);
                                }
                            }
                            rf_halt(IcDev);
                        }
                        //蜂鸣器鸣叫
                        rf_beep(IcDev, 10);
                    }
                }
                else
                {
                    RetBoo = false;
                }
            }
            catch
            {
                CardParm.Message = "读卡发生异常！";
                RetBoo = false;
            }
            ExitCard(CardParm);
            // The original sector is restored after ExitCard whatever the outcome, so the override
            // does not leak to the caller.
            CardParm.ChangeCscM1sector = currSector;
            if (RetBoo)
            {
                CardParm.OutValule = strRet.ToString();
                ReadCardZbw2(CardParm, str, type);
            }
            else
            {
                CardParm.OutValule = "";
            }
            return RetBoo;
        }

        /// <summary>
        /// A static identifier made of a display label and the class name, separated by "&amp;*".
        /// </summary>
        public static string CardType = "明华奥汉URF-35-N&*" + "KmChangeMHrf35n";
    }
}
