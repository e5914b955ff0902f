/*
 * Drives a USB contactless card reader through functions imported from a native library, as one
 * ChangeCardClass implementation. InitCard opens the device and loads two keys into the reader for
 * the configured sector: first a fixed key, then a customer key built from CardParm. ReadCard and
 * ReadCardZbw then find the card, authenticate on a sector, read its first three 16-byte blocks as
 * GB2312 text and close the device with ExitCard. The open handle lives in the inherited IcDev
 * field, which ExitCard resets to -1. Results and error text go back to the caller through
 * CardParm.Message and CardParm.OutValule.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace EvneTro.ChangeCardAll
{
    /// <summary>
    /// The imports below bind by name to the native library, and every caller treats a returned
    /// status of 0 as success. InitCard will not open the device unless CheckDll finds the library
    /// under CardParm.SysDir.
    /// </summary>
    public class KmChangeMHrf35Mem : ChangeCardClass
    {
        #region 动态加载DLL中的方法
        //动态加载DLL中的方法
        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short Open_USB();

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short Close_USB(int icdev);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_load_key_hex(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_load_key(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_request(int icdev, int mode, out UInt16 tagtype);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_anticoll(int icdev, int bcnt, out UInt32 snr);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_select(int icdev, UInt32 snr, out Byte size);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_authentication(int icdev, int mode, int secnr);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_read(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_read_hex(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_write_hex(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_write(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_card(int icdev, int blocknr, ref int Snr);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_halt(int icdev);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_reset(int icdev, int msec);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_beep(int icdev, int msec);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_initval(int icdev, int blocknr, uint val);

        //特有的方法名称
        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_request_std(int icdev, int mode, out UInt16 tagtype);


        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_authentication_2(int icdev, int mode, int keynr, int blocknr);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short a_hex(byte[] asc, byte[] hex, int len);

        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short hex_a(byte[] hex, byte[] asc, int len);


        [DllImport("mwznurf35h_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_changeb3(int icdev, int secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] keyA,
        UInt16 b0, UInt16 b1, UInt16 b2, UInt16 b3, UInt16 bk, [MarshalAs(UnmanagedType.LPArray)] byte[] keyB); 

        #endregion
        //初始化设备
        public override bool InitCard(FendaRelParm CardParm)
        {
            // RetBoo stays true unless a step fails. Each failure sets CardParm.Message, and the
            // library check returns false before any device call is made.
            bool RetBoo = true;
            int iRet = -1;
            try
            {
                //检查DLL库是否存在
                if (!CheckDll(CardParm.SysDir + @"\mwznurf35h_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwznurf35h_km.dll";
                    return false;
                }
                // A handle left open by an earlier call is closed first, so Open_USB starts from a
                // released device. ExitCard also resets IcDev to -1.
                if (IcDev > 0)
                {
                    ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }
                // The return of Open_USB is kept directly as the handle. A negative value means
                // the device did not open, and the key loading is skipped.
                IcDev = Open_USB();
                if (IcDev >= 0)
                {

                    // The fixed key is passed as twelve ASCII 'f' characters to the hex-text
                    // loader. It uses first argument 1 and the sector ChangeCscM1sector.
                    byte[] keyA = System.Text.Encoding.ASCII.GetBytes("ffffffffffff");
                    iRet = rf_load_key_hex(IcDev, 1, CardParm.ChangeCscM1sector, keyA);   //借用升级工具key分区装载KeyA密钥块
                    if (iRet != 0)
                    {
                        CardParm.Message = "装载出厂密码KeyA失败！";
                        RetBoo = false;
                    }
                    else
                    {
                        byte[] keyAB;//加密后的密码
                        // The raw customer key can come from three places. The default string
                        // becomes six 0xFF bytes. One specific ChangePosName with an empty
                        // password takes ChangePassWordByte as it is. Any other password uses its
                        // ASCII bytes, so "123456" gives 0x31 through 0x36. All three then pass
                        // through SwitchKey.
                        if (CardParm.ChangePassWord == "ffffffffffff") 
                        {
                            keyAB = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                        }
                        else if (CardParm.ChangePosName == "泰格" && CardParm.ChangePassWord == "")
                        {
                            keyAB = CardParm.ChangePassWordByte;
                        }
                        else
                        {
                            keyAB = System.Text.Encoding.ASCII.GetBytes(CardParm.ChangePassWord);
                        }
                        keyAB = SwitchKey(CardParm, keyAB);
                        // For CscPwd the customer key is loaded with the same first argument, 1,
                        // as the fixed key. Every other OperType uses 0, which is the mode that
                        // the read methods later pass to rf_authentication.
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
            // The beep is given only when every step succeeded, and only for the test, check and
            // CscPwd operation types. The read paths beep on their own after reading.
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
            // For this ChangePosName two separate reads are made, one for sector 1 and then one
            // for sector 2, and each opens and closes the device itself. The second read runs only
            // if the first succeeded. Each read writes its own result to OutValule, so the value
            // left at the end comes from the second read.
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
                // M1Snr is set to 0 before anything is read, so a failed read leaves no earlier
                // card's serial behind.
                M1Snr = snr;
                try
                {
                    if (InitCard(CardParm))
                    {
                        // rf_card finds the card and returns its serial in snr. A non-zero return
                        // means no card is in the field.
                        if (rf_card(IcDev, 1, ref snr) != 0)
                        {
                            CardParm.Message = "请插卡后再执行此操作！";
                            RetBoo = false;
                        }
                        else
                        {
                            M1Snr = snr;
                            // Authentication uses mode 0, the same first argument that InitCard
                            // gives rf_load_key for every OperType except CscPwd, and the sector
                            // is ChangeCscM1sector.
                            if (rf_authentication(IcDev, 0, CardParm.ChangeCscM1sector) != 0)
                            {
                                CardParm.Message = "校验客户密码KeyA失败！";
                                RetBoo = false;
                            }
                            else
                            {
                                // Blocks are numbered sector * 4 + i, so sector 3 reads blocks 12,
                                // 13 and 14. The loop stops at i = 2, so the sector's fourth block
                                // is never read and str[3] stays empty.
                                for (int i = 0; i <= 2; i++)
                                {
                                    byte[] databuff = new byte[16];
                                    // A failed block read records its message and the loop goes
                                    // on, so later blocks are still tried while RetBoo ends false.
                                    if (rf_read(IcDev, CardParm.ChangeCscM1sector * 4 + i, databuff) != 0)
                                    {
                                        CardParm.Message = "读取块" + (CardParm.ChangeCscM1sector * 4 + i).ToString() + "时错误！";
                                        RetBoo = false;
                                    }
                                    else
                                    {
                                        // Each 16-byte block is decoded as GB2312, with zero bytes
                                        // becoming '\0' characters, and the text is appended in
                                        // block order.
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
                // The device is closed whether or not the read worked, so each ReadCard call opens
                // and releases the reader on its own.
                ExitCard(CardParm);
                if (RetBoo)
                {
                    // On success the joined text goes to OutValule, and the per-block strings go
                    // to ProccesProduct (three filled entries and an empty fourth).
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

                    // The reader is reset before the USB handle is closed. An exception from
                    // either call is swallowed.
                    rf_reset(IcDev, 10);
                    Close_USB(IcDev);
                }
            }
            catch
            {
            }
            // IcDev is set to -1 even when closing threw, and InitCard reads that value as meaning
            // no device is open.
            IcDev = -1;
            return true;
        }
        //蜂鸣器
        public override bool BeepCard(FendaRelParm CardParm)
        {
            // Beeps on whatever handle IcDev holds at the moment, with the same 10 used by the
            // read paths.
            rf_beep(IcDev, 10);
            return true;
        }

        /// <summary>
        /// For "cardno" this sets ChangeCscM1sector to 1, and for any other type to 2. It then runs
        /// the same sequence as ReadCard: InitCard, rf_card, authenticate, read three blocks, halt,
        /// beep and ExitCard. The caller's sector is restored before the block strings are passed
        /// to ReadCardZbw2 together with type.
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
                // The caller's sector is saved before it is overridden, because InitCard loads
                // keys for whatever sector ChangeCscM1sector holds when it runs.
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
            // The sector is restored after ExitCard on both the success and the failure path, so
            // the caller's configured value survives even when reading failed or threw.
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
        /// A static identifier made of a display label and the class name, joined by "&amp;*".
        /// </summary>
        public static string CardType = "明华智能URF-35H-MEM&*" + "KmChangeMHrf35Mem";
    }
}
