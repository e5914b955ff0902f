/*
 * Reads data from a sector-based RF card through native functions in mwrf32_km.dll and passes the
 * decoded text to processing inherited from ChangeCardClass. Each read opens the reader with
 * InitCard, detects the card and authenticates the sector's last block with a key built from
 * CardParm.ChangePassWord. It then reads the three blocks before that one as gb2312 text and
 * closes the reader with ExitCard before publishing anything. The reader handle lives in the
 * inherited IcDev field, where -1 means closed, and the card serial goes into M1Snr. When
 * ChangePosName is "brimerio", ReadCard instead runs ReadCardZbw for sector 1 and then sector 2,
 * and each call hands its blocks to ReadCardZbw2.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
namespace EvneTro.ChangeCardAll
{
    /// <summary>
    /// The only device state used here is the inherited IcDev handle, so every method works on
    /// whichever reader InitCard opened last.
    /// </summary>
    public class KmChangeMHrfm1:ChangeCardClass
    {
        #region mwrf32.dll
        /// <summary>
        /// The code treats a return of 0 from these calls as success and any other value as
        /// failure, except rf_init, whose result is kept as the device handle and is negative on
        /// failure.
        /// </summary>
        [DllImport("mwrf32_km.dll")]

        private static extern short rf_init(int icdev, int baud);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_config(int icdev, int mode, int baud);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_exit(int icdev);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_request(int icdev, int mode, out ushort tagtype);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_anticoll(int icdev, int bcnt, out uint snr);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_select(int icdev, uint snr, out byte size);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_load_key_hex(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_load_key(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_authentication(int icdev, int mode, int secnr);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_authentication_key(int icdev, int mode, int secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_read(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_read_hex(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_write_hex(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_write(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_card(int icdev, int blocknr, ref int Snr);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_halt(int icdev);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_reset(int icdev, int msec);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_beep(int icdev, int msec);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_initval(int icdev, int blocknr, uint val);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_request_std(int icdev, int mode, out ushort tagtype);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_authentication_2(int icdev, int mode, int keynr, int blocknr);//0x60 验证A密钥 0x61 验证B密钥
        [DllImport("mwrf32_km.dll")]
        private static extern short a_hex(byte[] asc, byte[] hex, int len);
        [DllImport("mwrf32_km.dll")]
        private static extern short hex_a(byte[] hex, byte[] asc, int len);
        [DllImport("mwrf32_km.dll")]
        private static extern short rf_changeb3(int icdev, int secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] keyA, UInt16 b0, UInt16 b1, UInt16 b2, UInt16 b3, UInt16 bk, [MarshalAs(UnmanagedType.LPArray)] byte[] keyB);
        #endregion
        /// <summary>
        /// The text after the &amp;* separator is this class's own name.
        /// </summary>
        public static string CardType = "明华M1射频卡&*KmChangeMHrfm1";
        /// <summary>
        /// 初始化卡,设置通用上下文全局变量
        /// </summary>
        public override bool InitCard(FendaRelParm CardParm)
        {
            // Starts true so that only a failing step below has to change it.
            bool ibResult = true;
            //选择动态库
            try
            {
                // The library path is checked before any native call is made; on failure the
                // method returns at once and skips the beep at the end.
                if (!CheckDll(CardParm.SysDir + "\\mwrf32_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwrf32_km.dll";
                    return false; ;
                }
                //初始化
                if (IcDev > 0)
                {
                    // A positive handle left from an earlier call is closed first, and ExitCard
                    // also puts IcDev back to -1 before the new open.
                    ExitCard(CardParm);//判断上次初始化有没有正常关闭
                }
                else
                {
                    IcDev = -1;
                }
                // The caller's BoundRate is overwritten, so this reader always opens at 115200
                // whatever value was configured.
                CardParm.BoundRate = 115200;
                // GetCom turns the configured port setting into the int passed as the first
                // argument, and the returned short becomes the handle that every later native call
                // uses.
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
                // Only these operation types beep on a successful open; ordinary reads beep later,
                // once a card has been found.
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
            // ProccesProduct receives four slots, but only indexes 0 to 2 are ever filled, so the
            // last one always stays empty.
            string[] bl = { "", "", "", "" };
            // For this position the whole read is handed to two ReadCardZbw calls. The second runs
            // only if the first succeeds, and each call opens and closes the reader itself.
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
                // Reset to 0 so that a failed card detection leaves no serial from an earlier
                // read.
                M1Snr = cardnumber;
                try{
                if (InitCard(CardParm))
                {
                    // rf_card is called with mode 1 and writes the card serial into cardnumber; a
                    // nonzero return is reported as no card present.
                    if(rf_card(IcDev, 1, ref cardnumber)!=0)
                    {
                       CardParm.Message = "请插卡后再执行此操作！";
                       ibResult = false;
                    }
                    else
                    {
                        M1Snr = cardnumber;
                        byte[] ckeya;
                        // The all-f password becomes six 0xFF bytes. The 泰格 position with an empty
                        // password uses the prepared byte array. Any other password is taken as
                        // its ASCII characters, so "123456" becomes the bytes 0x31 to 0x36.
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
                        // Authentication targets block sector*4+3. For sector 2 that is block 11,
                        // which comes before data blocks 8, 9 and 10 in the loop below. Mode 0 is
                        // the mode the failure message calls key A.
                        if (rf_authentication_key(IcDev, 0,CardParm.ChangeCscM1sector*4+3, ckeya) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            ibResult = false;
                        }
                        else
                        {
                            // A failed block read sets the flag and message, but the loop still
                            // tries the remaining blocks. Text from blocks that did succeed is
                            // appended and then dropped, because ibResult is false.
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
                                    // Each 16-byte block is decoded separately, so a two-byte
                                    // character split across a block boundary is not rejoined.
                                    System.Text.Encoding encType = System.Text.Encoding.GetEncoding("gb2312");
                                    bl[i] = encType.GetString(i161);
                                    strCardData.Append(bl[i]);
                                }
                            }
                            // The card is halted only after authentication succeeded.
                            rf_halt(IcDev); 
                        }
                        // The beep sounds whenever a card was detected, even if authentication or
                        // a block read failed.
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
                // This line runs after success, failure and a caught exception alike, so the
                // reader is released before any result is published.
                ExitCard(CardParm);
                if (ibResult)
                {
                    // OutValule receives up to 48 bytes of decoded text joined together, and
                    // ProccesProduct gets the same blocks one by one.
                    CardParm.OutValule = strCardData.ToString();
                    ProccesProduct(CardParm, bl);
                }
                else
                {
                    // On any failure the output is cleared, so no data from a previous read
                    // remains in it.
                    CardParm.OutValule = "";
                }
            }
            return ibResult;
        }
        
        /// <summary>
        /// Resets and closes an open handle and ignores native exceptions. It always leaves IcDev
        /// at -1 and returns true, so a second call in a row does nothing.
        /// </summary>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            //关闭读写器
            try
            {
                // Any handle of 0 or more is closed here, matching what InitCard treats as a
                // successful open.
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
        /// Beeps on the current handle and swallows any error. The result is always true, so
        /// callers cannot tell whether the beep happened.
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
            // Follows the same read sequence as ReadCard, but the sector comes from type and the
            // blocks go to ReadCardZbw2 instead of ProccesProduct.
            bool ibResult = true; 
            int cardnumber = 0;
            string[] bl = { "", "", "", "" }; 
            System.Text.StringBuilder strCardData = new System.Text.StringBuilder();
            M1Snr = cardnumber; 
            try{
                // "cardno" selects sector 1 and any other type, such as "cardamt", selects sector
                // 2. The choice is written into CardParm.ChangeCscM1sector and stays set after
                // this method returns.
                if (type == "cardno")
                {
                    CardParm.ChangeCscM1sector = 1;
                }
                else
                {
                    CardParm.ChangeCscM1sector = 2;
                }
                // InitCard closes any handle left open, so two calls in a row from ReadCard open
                // the reader afresh each time.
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
                        // The 泰格 position has no special case here, so an empty password becomes
                        // an empty key array.
                        if (CardParm.ChangePassWord == "ffffffffffff")
                        {
                            ckeya = new byte[6] { 255, 255, 255, 255, 255, 255 };
                        }
                        else 
                        {
                            ckeya = System.Text.Encoding.ASCII.GetBytes(CardParm.ChangePassWord);
                        } 
                        // For sector 1 this authenticates block 7, and for sector 2 block 11.
                        if (rf_authentication_key(IcDev, 0,CardParm.ChangeCscM1sector*4+3, ckeya) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            ibResult = false;
                        }
                        else
                        {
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
                                // A 30 ms pause follows every block, whether or not the read
                                // succeeded.
                                System.Threading.Thread.Sleep(30);
                            }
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
                ExitCard(CardParm);
                if (ibResult)
                {
                    CardParm.OutValule = strCardData.ToString(); 
                    // ReadCardZbw2 receives the blocks and the same type string that chose the
                    // sector.
                    ReadCardZbw2(CardParm, bl, type);
                }
                else
                {
                    CardParm.OutValule = "";
                } 
            return ibResult;
        }
    }
}
