/*
 * Reads data from a sector-based RF card through native functions in mwrf32_u010_km.dll and passes
 * the decoded text to processing inherited from ChangeCardClass. InitCard checks the library,
 * closes an earlier handle and opens the reader with rf_init at 115200, storing the handle in the
 * inherited IcDev field, where -1 means closed. ReadCard and ReadCardZbw then detect the card,
 * record its serial in M1Snr and authenticate the chosen sector with a key built from
 * CardParm.ChangePassWord. They read three 16-byte blocks as gb2312 text and close the reader
 * through ExitCard before publishing the result. For the "brimerio" position ReadCard reads sector
 * 1 and then sector 2 through ReadCardZbw, which hands its blocks to ReadCardZbw2.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
namespace EvneTro.ChangeCardAll
{
    /// <summary>
    /// All reader state is the inherited IcDev handle, so each public method here acts on the
    /// handle from the most recent InitCard.
    /// </summary>
    public class KmChangeMHrfu010:ChangeCardClass
    {
        #region USB
        /// <summary>
        /// RF 初始化USBHID设备，连接设备
        /// </summary>
        /// <returns>成功返回设备句柄icdev,否则返回负数(小于0)</returns>
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_usbinit();

        #endregion
        /// <summary>
        /// The calls below treat 0 as success and anything else as failure, except rf_init, whose
        /// return value is the device handle and is negative on failure.
        /// </summary>
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_init(int icdev, int blocknr);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_load_key_hex(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_load_key(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_card(int icdev, int blocknr, ref int Snr);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_authentication(int icdev, int mode, int secnr);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_authentication_key(int icdev, int mode, int secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_read(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff); 
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_halt(int icdev);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_reset(int icdev, int msec);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_exit(int icdev);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_beep(int icdev, int msec);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_request(int icdev, int mode, out ushort tagtype);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_request_std(int icdev, int mode, out ushort tagtype);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_anticoll(int icdev, int bcnt, out uint snr);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_select(int icdev, uint snr, out byte size);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_authentication_2(int icdev, int mode, int keynr, int blocknr);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_write_hex(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_write(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short a_hex(byte[] asc, byte[] hex, int len);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short hex_a(byte[] hex, byte[] asc, int len);
        [DllImport("mwrf32_u010_km.dll")]
        private static extern short rf_changeb3(int icdev, int secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] keyA, UInt16 b0, UInt16 b1, UInt16 b2, UInt16 b3, UInt16 bk, [MarshalAs(UnmanagedType.LPArray)] byte[] keyB);

        /// <summary>
        /// The part after &amp;* repeats this class's name.
        /// </summary>
        public static string CardType = "明华M1-U010&*KmChangeMHrfu010";
        /// <summary>
        /// 初始化卡,设置通用上下文全局变量
        /// </summary>
        public override bool InitCard(FendaRelParm CardParm)
        {
            // Stays true unless a step below fails.
            bool ibResult = true;
            //选择动态库
            try
            {
                // The library is checked before any native call; if it is absent the method
                // returns false straight away, with no beep.
                if (!CheckDll(CardParm.SysDir + "\\mwrf32_u010_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwrf32_u010_km.dll";
                    return false; ;
                }
                //初始化
                if (IcDev > 0)
                {
                    // An earlier positive handle is closed first, and ExitCard resets IcDev to -1
                    // before it is reassigned.
                    ExitCard(CardParm);//判断上次初始化有没有正常关闭
                }
                else
                {
                    IcDev = -1;
                }
                // Any BoundRate set by the caller is replaced, so the open always uses 115200.
                CardParm.BoundRate = 115200;
                // The port number from GetCom and the fixed rate go to rf_init; the short it
                // returns is the handle for all later calls.
                IcDev = rf_init(GetCom(CardParm.CscCom), CardParm.BoundRate);
                if (IcDev < 0)
                {
                    CardParm.Message = "设备初始化失败!";
                    ibResult = false;
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                ibResult = false;
            }
            if (ibResult)
            {
                // The beep on open is limited to these operation types; plain reads beep only
                // after a card answers.
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd")
                {
                    BeepCard(CardParm);
                }
            }
            return ibResult;
        }

        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool ibResult = true;
            int cardnumber = 0;
            // The fourth slot is never written, so ProccesProduct always sees it as an empty
            // string.
            string[] bl = { "", "", "", "" };
            // For this position the read is split into a sector 1 pass and a sector 2 pass. The
            // second is skipped if the first fails, and each pass manages its own open and close.
            if (CardParm.ChangePosName == "brimerio")
            {//特殊逻辑
                ibResult =ReadCardZbw(CardParm, "cardno");
                if (ibResult)
                {
                     ibResult = ReadCardZbw(CardParm, "cardamt");
                }
            }
            else
            {
                System.Text.StringBuilder strCardData = new System.Text.StringBuilder();
                // Set to 0 first, so M1Snr holds no old serial if card detection fails.
                M1Snr = cardnumber;
                try{
                if (InitCard(CardParm))
                {
                    // With mode 1, rf_card fills cardnumber with the serial; any nonzero status
                    // becomes the no-card message.
                    if(rf_card(IcDev, 1, ref cardnumber)!=0)
                    {
                       CardParm.Message = "请插卡后再执行此操作！";
                       ibResult = false;
                    }
                    else
                    {
                        M1Snr = cardnumber;
                        byte[] ckeya;
                        // "ffffffffffff" is turned into six 0xFF bytes rather than read as text.
                        // An empty password at the 泰格 position uses ChangePassWordByte. Otherwise
                        // each password character becomes its ASCII byte, so "abc" gives 0x61,
                        // 0x62, 0x63.
                        if (CardParm.ChangePassWord == "ffffffffffff")
                        {
                            ckeya = new byte[6] { 255, 255, 255, 255, 255, 255 };
                        }
                        else if (CardParm.ChangePosName == "泰格" && CardParm.ChangePassWord == "")
                        {
                            ckeya = CardParm.ChangePassWordByte;
                        }
                        else
                        {
                            ckeya = System.Text.Encoding.ASCII.GetBytes(CardParm.ChangePassWord);
                        }
                        // Block sector*4+3 is authenticated. Sector 1 gives block 7, and the loop
                        // below then reads blocks 4, 5 and 6.
                        if (rf_authentication_key(IcDev, 0,CardParm.ChangeCscM1sector*4+3, ckeya) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            ibResult = false;
                        }
                        else
                        {
                            // A failed read does not stop the loop; the message names the failing
                            // block, and the later blocks are still attempted.
                            for (int i = 0; i <= 2; i++)
                            {
                                byte[] i161 = new byte[16];
                                if (rf_read(IcDev, CardParm.ChangeCscM1sector * 4 + i, i161) != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.ChangeCscM1sector * 4 + i).ToString() + "时错误！";
                                    ibResult = false;
                                }
                                else
                                {
                                    System.Text.Encoding encType = System.Text.Encoding.GetEncoding("gb2312");
                                    // Each block is decoded as gb2312 by itself, so a two-byte
                                    // character that spans two blocks is not rejoined.
                                    bl[i] = encType.GetString(i161);
                                    strCardData.Append(bl[i]);
                                }
                                // The loop waits 30 ms after every block, whatever the read
                                // result.
                                System.Threading.Thread.Sleep(30);
                            }
                            // The card is halted only on the path where authentication passed.
                            rf_halt(IcDev); 
                        }
                        // Any detected card triggers the beep, even when authentication or a read
                        // failed.
                        rf_beep(IcDev, 10);
                    }
                }
                else
                {
                    ibResult = false;
                }
                }
                catch
                {
                    CardParm.Message = "读卡发生异常！";
                    ibResult = false;
                } 
                // Runs on every path out of the try block, so the reader is closed before
                // OutValule is set.
                ExitCard(CardParm);
                if (ibResult)
                {
                    CardParm.OutValule = strCardData.ToString();
                    // On success OutValule holds the three decoded blocks joined, up to 48 bytes
                    // of text, and ProccesProduct gets them separately in bl.
                    ProccesProduct(CardParm, bl);
                }
                else
                {
                    // A failed read leaves OutValule empty rather than holding earlier text.
                    CardParm.OutValule = "";
                }
            }
            return ibResult;
        }
        
        /// <summary>
        /// Resets and closes the reader when IcDev is 0 or more, swallows native exceptions, then
        /// sets IcDev to -1 and returns true on every path.
        /// </summary>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            //关闭读写器
            try
            {
                if (IcDev >= 0)
                {
                    rf_reset(IcDev, 10);
                    rf_exit(IcDev);
                }
            }
            catch
            {
            }
            IcDev = -1;
            return true;

        }
        /// <summary>
        /// Uses whatever handle is current and ignores errors; the true result says nothing about
        /// whether the beep worked.
        /// </summary>
        public override bool BeepCard(FendaRelParm CardParm)
        {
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
        /// 读卡提供给百威特殊点的特制方法
        /// </summary>
        public override bool ReadCardZbw(FendaRelParm CardParm, string type)
        {
            // Repeats the ReadCard sequence for the sector picked by type and passes the blocks to
            // ReadCardZbw2 instead of ProccesProduct.
            bool ibResult = true;
            int cardnumber = 0;
            string[] bl = { "", "", "", "" };
            System.Text.StringBuilder strCardData = new System.Text.StringBuilder();
            M1Snr = cardnumber;
            try{
                // Only "cardno" maps to sector 1, and every other type maps to sector 2. The
                // sector is stored in CardParm, so it remains changed for later calls.
                if (type == "cardno")
                {
                    CardParm.ChangeCscM1sector = 1;
                }
                else
                {
                    CardParm.ChangeCscM1sector = 2;
                }
                // Each call opens a fresh handle, because InitCard closes one that is still open.
                if (InitCard(CardParm))
                {
                    if(rf_card(IcDev, 1, ref cardnumber)!=0)
                    {
                       CardParm.Message = "请插卡后再执行此操作！";
                       ibResult = false;
                    }
                    else
                    {
                        M1Snr = cardnumber;
                        byte[] ckeya;
                        // Unlike ReadCard, an empty password here yields an empty key array, with
                        // no 泰格 case.
                        if (CardParm.ChangePassWord == "ffffffffffff")
                        {
                            ckeya = new byte[6] { 255, 255, 255, 255, 255, 255 };
                        }
                        else
                        {
                            ckeya = System.Text.Encoding.ASCII.GetBytes(CardParm.ChangePassWord);
                        }
                        // Sector 2 authenticates block 11 and then reads blocks 8 to 10.
                        if (rf_authentication_key(IcDev, 0,CardParm.ChangeCscM1sector*4+3, ckeya) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            ibResult = false;
                        }
                        else
                        {
                            // These reads run back to back with no pause, and a failure in one
                            // block does not stop the others.
                            for (int i = 0; i <= 2; i++)
                            {
                                byte[] i161 = new byte[16];
                                if (rf_read(IcDev, CardParm.ChangeCscM1sector * 4 + i, i161) != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.ChangeCscM1sector * 4 + i).ToString() + "时错误！";
                                    ibResult = false;
                                }
                                else
                                {
                                    System.Text.Encoding encType = System.Text.Encoding.GetEncoding("gb2312");
                                    bl[i] = encType.GetString(i161);
                                    strCardData.Append(bl[i]);
                                }
                            }
                            // Halting happens only after a successful authentication.
                            rf_halt(IcDev); 
                        }
                        rf_beep(IcDev, 10);
                    }
                }
                else
                {
                    ibResult = false;
                }
                }
                catch
                {
                    CardParm.Message = "读卡发生异常！";
                    ibResult = false;
                }
                // The reader is closed on every path before the output is set.
                ExitCard(CardParm);
                if (ibResult)
                {
                    CardParm.OutValule = strCardData.ToString();
                    // The blocks and the type that chose the sector are passed on to ReadCardZbw2.
                    ReadCardZbw2(CardParm, bl, type);
                }
                else
                {
                    CardParm.OutValule = "";
                } 
            // In the "brimerio" flow this result decides whether ReadCard goes on to the second
            // sector.
            return ibResult;
        }
 
    }
}
