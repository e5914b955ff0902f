/*
 * Drives a contactless card reader through P/Invoke into mwrf32_u010_km.dll, reading one sector of
 * an M1 card and passing its text to the base-class parsers. ReadCard runs InitCard (library
 * check, closing any earlier handle, rf_init), then detects a card and authenticates key A on the
 * sector trailer. It reads the three data blocks as GB2312 text, halts the card and beeps, and
 * calls ExitCard on every path before parsing. IcDev is the state all steps share: InitCard sets
 * it, each library call uses it and ExitCard resets it to -1. One point-of-sale name instead goes
 * through ReadCardZbw twice, once for the number sector and once for the amount sector.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace EvneTro.ChangeCardAll
{
    public class KmChageMHrf35Lt : ChangeCardClass
    {
        /// <summary>
        /// Holds a label and the class name joined by "&amp;*".
        /// </summary>
        public static string CardType = "明华奥汉HRF-35LT&*KmChageMHrf35Lt";

        #region 明华直钱版417dll

        /// <summary>
        /// Entry points of the reader library. The calls this class makes count as successful only
        /// when they return 0, except rf_init, which returns the device handle and is negative on
        /// failure.
        /// </summary>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_usbinit();

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_init(int icdev, int blocknr);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_load_key_hex(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);//hex to hex;

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_load_key(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);//hex

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_card(int icdev, int blocknr, ref int Snr);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_authentication(int icdev, int mode, int secnr);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_authentication_key(int icdev, int mode, int secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_read(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_halt(int icdev);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_reset(int icdev, int msec);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_exit(int icdev);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_beep(int icdev, int msec);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_request(int icdev, int mode, out UInt16 tagtype);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_request_std(int icdev, int mode, out UInt16 tagtype);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_anticoll(int icdev, int bcnt, out UInt32 snr);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_select(int icdev, UInt32 snr, out Byte size);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_authentication_2(int icdev, int mode, int keynr, int blocknr);//mode=0 keyA

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_write_hex(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_write(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short a_hex(byte[] asc, byte[] hex, int len);

        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short hex_a(byte[] hex, byte[] asc, int len);
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern short rf_changeb3(int icdev, int secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] keyA,
                                                                UInt16 b0, UInt16 b1, UInt16 b2, UInt16 b3, UInt16 bk, [MarshalAs(UnmanagedType.LPArray)] byte[] keyB);

        #endregion

        public override bool InitCard(FendaRelParm CardParm)
        {
            bool result = true;
            try
            {
                // The file is checked at SysDir before any library call, so a missing file returns
                // false with a message.
                if (!CheckDll(CardParm.SysDir + "\\mwrf32_u010_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwrf32_u010_km.dll";
                    return false;
                }
                else
                {
                    // Any handle at or above 0 is closed through ExitCard before a new one is
                    // opened. A new instance starts with IcDev 0, so its first call also runs
                    // ExitCard.
                    if (this.IcDev >= 0)
                    {
                        ExitCard(CardParm);
                    }
                    else
                    {
                        IcDev = -1;
                    }

                    // The baud rate is fixed at 115200 whatever the caller set, and is written
                    // back into CardParm. The port index comes from GetCom, so "COM3" opens index
                    // 2 and "USB" opens index 888.
                    CardParm.BoundRate = 115200;
                    this.IcDev = rf_init(GetCom(CardParm.CscCom), CardParm.BoundRate);

                    if (this.IcDev < 0)
                    {
                        CardParm.Message = "设备初始化失败!";
                        result = false;
                    }
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                result = false;
            }

            if (result)
            {
                // Only these three operation types beep at init. ReadCard gives its own beep after
                // reading instead.
                if ((CardParm.OperType == "InitCardTest") || (CardParm.OperType == "CheckPwd") || (CardParm.OperType == "CscPwd"))
                {
                    BeepCard(CardParm);
                }
            }

            return result;
        }

        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool result = true;
            string[] strBuff = new string[4] { "", "", "", "" };
            // For this point-of-sale name, the number and amount are read by two separate
            // ReadCardZbw calls, each opening and closing the device. The second call runs only if
            // the first succeeds, and its result is returned.
            if (CardParm.ChangePosName == "百威")
            {
                if (ReadCardZbw(CardParm, "cardno"))
                {
                    return this.ReadCardZbw(CardParm, "cardamt");
                }
                else
                {
                    return false;
                }
            }
            int _snr = 0;

            StringBuilder sb = new StringBuilder();
            this.M1Snr = _snr;
            try
            {
                // InitCard either leaves a new handle in IcDev or sets the failure message.
                if (InitCard(CardParm))
                {
                    //马克IC
                    if (rf_card(IcDev, 1, ref _snr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        result = false;
                    }
                    else
                    {
                        M1Snr = _snr;
                        byte[] key;

                        //M1密码
                        if (CardParm.ChangePassWord == "ffffffffffff")
                        {
                            key = new byte[6] { 255, 255, 255, 255, 255, 255 };
                        }
                        else if ((CardParm.ChangePosName == "泰格") && (CardParm.ChangePassWord == ""))
                        {
                            key = CardParm.ChangePassWordByte;
                        }
                        else
                        {
                            key = System.Text.Encoding.ASCII.GetBytes(CardParm.ChangePassWord);
                        }
                        // Key A (mode 0) is checked on the sector's trailer block, sector*4+3:
                        // sector 2 gives block 11, and blocks 8, 9 and 10 are read below.
                        if (rf_authentication_key(IcDev, 0, CardParm.ChangeCscM1sector * 4 + 3, key) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            result = false;
                        }
                        else
                        {
                            // A failed block sets result to false and writes its message, but the
                            // loop continues. That block's slot stays "", and strBuff[3] is never
                            // filled.
                            for (int i = 0; i <= 2; i++)
                            {
                                byte[] _buff = new byte[16];
                                if (rf_read(this.IcDev, CardParm.ChangeCscM1sector * 4 + i, _buff) != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.ChangeCscM1sector * 4 + i).ToString() + "时错误！";
                                    result = false;
                                }
                                else
                                {
                                    System.Text.Encoding gb2312 = System.Text.Encoding.GetEncoding("gb2312");
                                    // Each 16-byte block is decoded as GB2312, so NUL padding
                                    // stays in the string until the parsers cut it.
                                    strBuff[i] = gb2312.GetString(_buff);

                                    sb.Append(strBuff[i]);
                                }
                            }
                            rf_halt(IcDev);
                        }

                        rf_beep(this.IcDev, 10);
                    }
                }
                else
                {
                    result = false;
                }

            }

            catch
            {
                CardParm.Message = "读卡发生异常！";
                result = false;

            }
            // Runs on every path after the try, so rf_exit is called even after a failed read or
            // an exception.
            ExitCard(CardParm);
            if (result)
            {
                // On success, OutValule receives the three block texts joined together, and
                // ProccesProduct fills ChangeCardNo and ChangeCardAmt from strBuff.
                CardParm.OutValule = sb.ToString();
                this.ProccesProduct(CardParm, strBuff);
            }
            else
            {
                CardParm.OutValule = "";
            }
            return result;
        }

        public override bool ExitCard(FendaRelParm CardParm)
        {
            try
            {
                // Only a negative handle is skipped, since rf_init may return 0 as a valid
                // handle.
                if (this.IcDev >= 0)
                {
                    rf_reset(this.IcDev, 10);
                    rf_exit(this.IcDev);
                }
            }
            catch
            {
            }
            this.IcDev = -1;
            return true;
        }

        public override bool BeepCard(FendaRelParm CardParm)
        {
            try
            {
                // Both the status and any exception are ignored, so the method returns true even
                // with no open handle.
                rf_beep(this.IcDev, 10);
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Reads one field per call: the type picks the sector, and ReadCardZbw2 then picks the
        /// block within it.
        /// </summary>
        public override bool ReadCardZbw(FendaRelParm CardParm, string type)
        {
            bool result = true;
            string[] strBuff = new string[4] { "", "", "", "" };

            int _snr = 0;

            StringBuilder sb = new StringBuilder();
            M1Snr = _snr;
            try
            {
                //百威接口 cardno块号为1并且cardmat的块号为2,其他不变
                if (type == "cardno")
                {
                    // The sector is written into CardParm and stays changed after the call.
                    // "cardno" uses sector 1 (blocks 4 to 6, trailer 7); anything else uses sector
                    // 2 (blocks 8 to 10, trailer 11).
                    CardParm.ChangeCscM1sector = 1;
                }
                else
                {
                    CardParm.ChangeCscM1sector = 2;
                }
                if (InitCard(CardParm))
                {
                    //马克IC
                    if (rf_card(IcDev, 1, ref _snr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        result = false;
                    }
                    else
                    {
                        M1Snr = _snr;
                        byte[] key;

                        //M1密码
                        if (CardParm.ChangePassWord == "ffffffffffff")
                        {
                            key = new byte[6] { 255, 255, 255, 255, 255, 255 };
                        }
                        else
                        {
                            key = System.Text.Encoding.ASCII.GetBytes(CardParm.ChangePassWord);
                        }
                        if (rf_authentication_key(IcDev, 0, CardParm.ChangeCscM1sector * 4 + 3, key) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            result = false;
                        }
                        else
                        {
                            for (int i = 0; i <= 2; i++)
                            {
                                byte[] _buff = new byte[16];
                                if (rf_read(this.IcDev, CardParm.ChangeCscM1sector * 4 + i, _buff) != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.ChangeCscM1sector * 4 + i).ToString() + "时错误！";
                                    result = false;
                                }
                                else
                                {
                                    System.Text.Encoding gb2312 = System.Text.Encoding.GetEncoding("gb2312");
                                    strBuff[i] = gb2312.GetString(_buff);

                                    sb.Append(strBuff[i]);
                                }
                                // A 30 ms pause follows each block read, whether or not the read
                                // succeeded.
                                System.Threading.Thread.Sleep(30);
                            }
                            rf_halt(IcDev);
                        }

                        rf_beep(this.IcDev, 10);
                    }
                }
                else
                {
                    result = false;
                }

            }

            catch
            {
                CardParm.Message = "读卡发生异常！";
                result = false;

            }
            ExitCard(CardParm);
            if (result)
            {
                // OutValule holds only this sector's text, so after ReadCard's two calls it holds
                // the amount sector. ReadCardZbw2 then takes block 5 for the number or block 10
                // for the amount.
                CardParm.OutValule = sb.ToString();
                ReadCardZbw2(CardParm, strBuff, type);
            }
            else
            {
                CardParm.OutValule = "";
            }
            return result;
        }
    }
}
