/*
 * Drives a contactless card reader through a native library to read, write, clear and re-key one
 * sector of a sector-based card. Each card operation opens the device through InitCard, which
 * stores the handle in IcDev. It then finds a card with rf_card and authenticates against the
 * trailer block sector*4+3, using a key built by SwitchKey. After that it works on the sector's
 * three data blocks. ReadCard closes the device at the end, while WriteCard, ClearCard and
 * CheckPwd leave it open, so FirstInitCard and RenewCard can follow them with ChangeKey on the
 * same handle. Results go back through CardParm: OutValule, Message and the returned bool.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace EvneTro.ZenvaRel
{
    /// <summary>
    /// Overrides the FendaRelClass card operations for one reader model. The card operations catch
    /// their own exceptions and report failure through CardParm.Message and a false result rather
    /// than by throwing.
    /// </summary>
    public class MingHuaRfCardReader : FendaRelClass
    {
        /// <summary>
        /// Pairs a display label with this class's name, separated by "&amp;*".
        /// </summary>
        public static string CardType = "明华M2-U010&*MingHuaRfCardReader";

        /// <summary>
        /// All imports bind to the same native library with stdcall. The calls below treat a return
        /// of 0 as success, except rf_init, whose return is the device handle and is negative on
        /// failure.
        /// </summary>
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_usbinit();    //初始化设备（USB）
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_init(int icdev, int blocknr);//初始化设备
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_load_key_hex(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_load_key(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_card(int icdev, int blocknr, ref int Snr);  //寻卡	/* 寻卡模式，(模式0X26 or 模式X52)*/
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_authentication(int icdev, int mode, int secnr);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_authentication_key(int icdev, int mode, int secnr, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_read(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_halt(int icdev);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_reset(int icdev, int msec);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_exit(int icdev);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_beep(int icdev, int msec);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_request(int icdev, int mode, out  ushort tagtype);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_request_std(int icdev, int mode, out  ushort tagtype);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_anticoll(int icdev, int bcnt, out  uint snr);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_select(int icdev, uint snr, out  byte size);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_authentication_2(int icdev, int mode, int keynr, int blocknr);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_write_hex(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_write(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short a_hex(byte[] asc, byte[] hex, int len);
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short hex_a(byte[] hex, byte[] asc, int len);

        /// <summary>
        /// rf_changeb3 rewrites a sector's trailer. It takes the sector number rather than a block
        /// number, then key A, the access-condition fields described beside each parameter, and key
        /// B.
        /// </summary>
        [DllImport("mwrf32_u010_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private extern static short rf_changeb3(int icdev, int secnr,
		  [MarshalAs(UnmanagedType.LPArray)]byte[] keyA,
          ushort b0, // bit4~7:B read condition/ bit0~3: B write condition
          ushort b1, // bit4~7:B read condition -- bit0~3: B write condition
          ushort b2, // bit4~7:B read condition -- bit0~3: B write condition
          ushort b3, // bit4~7:KEY-A read condition, KEY-B read/write condition
          ushort bk, // bit4~7:KEY-A write condition -- bit0~3:KEY-B write condition
		  [MarshalAs(UnmanagedType.LPArray)]byte[] keyB
        );

        /// <summary>
        /// Opens the reader and leaves the handle in IcDev for the calls that follow. Returns false
        /// with a message when the library file is missing, when rf_init fails, or when an
        /// exception occurs.
        /// </summary>
        public override bool InitCard(FendaRelParm CardParm)
        {
            bool result = true;
            try
            {
                // Checked before any native call, so a missing library file gets its own message
                // in Message instead of the generic exception text from the catch below.
                if (!CheckDll(CardParm.SysDir + "\\mwrf32_u010_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwrf32_u010_km.dll";
                    return false;
                }
                //初始化设备
                if (IcDev > 0)
                {
                    //有初始化过设备，直接关闭。
                    ExitCard(CardParm);
                }
                else
                {
                    // With no open handle, IcDev is set to -1 so it stays negative until rf_init
                    // succeeds.
                    IcDev = -1;
                }
                // The caller's BoundRate is overwritten: this reader is always opened at 115200,
                // and that value becomes rf_init's second argument.
                CardParm.BoundRate = 115200;

                // A negative result stays in IcDev, so a later ExitCard skips reset and exit for
                // it.
                IcDev = rf_init(GetCom(CardParm.CscCom), CardParm.BoundRate);
                if (IcDev < 0)
                {
                    CardParm.Message = "设备初始化失败!";
                    result = false;
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                result = false;
            }
            if (result)
            {
                // Beeps only for these three operation types, giving audible confirmation that the
                // device opened. Reads and writes beep on their own paths.
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd")
                {
                    BeepCard(CardParm);
                }
            }
            return result;
        }

        /// <summary>
        /// Moves a card from the default all-FF key to the customer key, or confirms that the card
        /// already carries the customer key.
        /// </summary>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            bool result = true;
            try
            {
                if (!CheckDll(CardParm.SysDir + "\\mwrf32_u010_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwrf32_u010_km.dll";
                    return false;
                }
                string OperType = CardParm.OperType;
                string pwd = CardParm.PassWord;
                // CscPwdSend makes CheckPwd authenticate in mode 0 with six 0xFF bytes instead of
                // CardParm.PassWord. CheckPwd restores PassWord itself but not OperType, so on the
                // success branch OperType is still CscPwdSend after this method returns.
                CardParm.OperType = "CscPwdSend";
                if (CheckPwd(CardParm))
                {
                    // A card that accepts the default key and whose target key is also the default
                    // needs no change.
                    if (CardParm.PassWord == "ffffffffffff")
                    {
                        result = true;
                    }
                    else if (!ChangeKey(CardParm))
                    {
                        // ChangeKey runs on the handle CheckPwd opened and left open after
                        // authenticating the trailer with the default key. It writes the customer
                        // key as both key A and key B.
                        result = false;
                    }
                }
                else//校验客户默认keyA失败。则使用客户密码进行keyA校验，看看原密码是否存在。
                {
                    // OperType must be restored before the retry, because CscPwd or CscPwdSend
                    // would make CheckPwd substitute the default key again. Success here means the
                    // card already holds the customer key, so nothing is written.
                    CardParm.PassWord = pwd;
                    CardParm.OperType = OperType;
                    if (!CheckPwd(CardParm))
                    {
                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                //使用密文改写KEYA失败。
                CardParm.Message = "发生未知异常!" + ex.Message;
                result = false;
            }
            return result;
        }

        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool result = true;
            int pSnr = 0;
            StringBuilder strData = new StringBuilder();
            // M1Snr is zeroed before the search, so a failed rf_card does not leave the previous
            // card's serial in place.
            M1Snr = pSnr;
            try
            {
                //初始化设备
                if (InitCard(CardParm))
                {
                    // rf_card with mode 1 searches for a card and fills pSnr with its serial; a
                    // non-zero return means no card was found.
                    if (rf_card(IcDev, 1, ref pSnr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        result = false;
                    }
                    else
                    {
                        M1Snr = pSnr;
                        byte[] mykey;
                        // A password of exactly twelve lowercase f's maps to six 0xFF bytes. Any
                        // other password is taken as its ASCII bytes and then passed through
                        // SwitchKey.
                        if (CardParm.PassWord == "ffffffffffff")
                        {
                            mykey = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                        }
                        else
                        {
                            mykey = Encoding.ASCII.GetBytes(CardParm.PassWord);
                        }
                        mykey = SwitchKey(CardParm, mykey);
                        //验证密码。
                        if (rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, mykey) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            result = false;
                        }
                        else
                        {
                            // Reads the sector's three data blocks; for example, sector 2 gives
                            // blocks 8, 9 and 10, with block 11 as the authenticated trailer. A
                            // failing block sets result to false, but the loop still tries the
                            // remaining blocks, and OutValule is then emptied even if other blocks
                            // read correctly.
                            for (int i = 0; i <= 2; i++)
                            {
                                byte[] readBuff = new byte[16];//读出数据缓冲区
                                if (rf_read(IcDev, CardParm.CscM1sector * 4 + i, readBuff) != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.CscM1sector * 4 + i).ToString() + "时错误！";
                                    result = false;
                                }
                                else
                                {
                                    // Each 16-byte block is decoded separately, so a GB2312
                                    // double-byte character split across a block boundary is not
                                    // rejoined.
                                    Encoding orencoding = Encoding.GetEncoding("gb2312");
                                    strData.Append(orencoding.GetString(readBuff));
                                }
                                // Pauses 30 ms after every block read, including the last one.
                                System.Threading.Thread.Sleep(30);
                            }
                            // rf_halt runs only after successful authentication, while the beep
                            // below runs whenever a card was found.
                            rf_halt(IcDev);
                        }
                        rf_beep(IcDev, 10);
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
            // The device is closed on every path, including failed authentication, failed reads
            // and exceptions.
            ExitCard(CardParm);
            if (result)
            {
                //添加空格的原因是由于我们自定义卡片密钥的时候，不建议用\x00
                CardParm.OutValule = strData.ToString().Replace('\x00', ' ');
            }
            else
            {
                CardParm.OutValule = "";
            }
            return result;
        }

        public override bool WriteCard(FendaRelParm CardParm)
        {
            bool result = true;
            int pSnr = 0;
            // An empty input is rejected before the device is opened.
            if (CardParm.InputValule.Length <= 0)
            {
                CardParm.Message = "写卡内容为空，请核对！";
                return false;
            }
            //写入的数据要保证为48位，共三个块。
            if (CardParm.InputValule.Length < 48)
            {
                // Short input is padded with spaces to 48 characters; for example, 10 characters
                // gain 38 spaces. Longer input is not cut here, but only three blocks are written,
                // so whatever remains in Input after the third pass is not written.
                CardParm.InputValule = CardParm.InputValule.PadRight(48);
            }
            try
            {
                //初始化设备
                if (InitCard(CardParm))
                {
                    // Zeroed before the search, as in ReadCard.
                    M1Snr = pSnr;
                    if (rf_card(IcDev, 1, ref pSnr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        result = false;
                    }
                    else
                    {
                        M1Snr = pSnr;
                        byte[] mykey;
                        if (CardParm.PassWord == "ffffffffffff")
                        {
                            mykey = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                        }
                        else
                        {
                            mykey = Encoding.ASCII.GetBytes(CardParm.PassWord);
                        }
                        mykey = SwitchKey(CardParm, mykey);
                        //验证密码。
                        if (rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, mykey) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            result = false;
                        }
                        else
                        {
                            string Input = CardParm.InputValule;
                            for (int i = 0; i <= 2; i++)
                            {
                                // Each pass takes as many of the next characters as fit in the 16
                                // bytes of block sector*4+i, so ASCII characters 0-15 go to the
                                // first data block.
                                string s16 = TakeBlock(ref Input);
                                // The block's hex text is padded on the right with '0' to 32
                                // digits. a_hex then packs those 32 characters into the 16-byte
                                // pData, two per byte, so unused tail positions are written as
                                // zero bytes.
                                string input = StrToHex(s16).PadRight(32, '0');
                                if (input.Length < 16)
                                {
                                    CardParm.Message = "请正确输入数据，数据长度不对！";
                                    result = false;
                                }
                                else
                                {
                                    byte[] pData = new byte[16];
                                    a_hex(System.Text.Encoding.ASCII.GetBytes(input), pData, 32);
                                    // A failed write records a message, but the loop still goes on
                                    // to the next block.
                                    if (rf_write(IcDev, CardParm.CscM1sector * 4 + i, pData) != 0)
                                    {
                                        CardParm.Message = "写数据失败！";
                                        result = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch
            {
                CardParm.Message = "写卡调用异常!";
                result = false;
            }
            // Beeps but does not close the device, so the IcDev handle is still open when
            // RenewCard calls ChangeKey after ClearCard.
            BeepCard(CardParm);
            return result;
        }

        /// <summary>
        /// 修改卡片控制字数据。
        /// 在这里：默认认为，全部是使用客户密码进行的测试。
        /// </summary>
        /// <param name="CardParm"></param>
        /// <param name="pwd">不为空时使用初始密钥。(只是在在重置卡片控制字时用到)</param>
        /// <returns></returns>
        public override bool ChangeKey(FendaRelParm CardParm, string pwd = null)
        {
            bool result = true;
            int cb3sted = -1;
            //1 校验客户扇区控制字
            try
            {
                byte[] mykey;
                // A blank pwd means the customer key from CardParm.PassWord, passed through
                // SwitchKey. Any non-blank pwd, whatever its text, selects six 0xFF bytes.
                if (string.IsNullOrWhiteSpace(pwd))
                {
                    mykey = Encoding.ASCII.GetBytes(CardParm.PassWord);
                    mykey = SwitchKey(CardParm, mykey);
                }
                else
                {
                    mykey = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                }
                // Key B is the same array as key A, so both keys of the sector end up equal.
                byte[] mykeyB = mykey;
                // Relies on the device handle and authentication left by the preceding call, since
                // ChangeKey neither opens the device nor searches for a card. The access-condition
                // arguments are fixed constants.
                cb3sted = rf_changeb3(IcDev, CardParm.CscM1sector, mykey, 0x00, 0x00, 0x00, 0x01, 0x00, mykeyB);
                if (cb3sted != 0)
                {
                    // The non-zero status from the library is appended to the message.
                    CardParm.Message = "IC卡客户库密码写入失败!" + cb3sted.ToString();
                    result = false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "IC卡客户库密码写入异常!" + ex.Message;
                result = false;
            }
            return result;
        }

        public override bool ClearCard(FendaRelParm CardParm)
        {
            //清除数据。
            CardParm.InputValule = "".PadRight(48);
            return WriteCard(CardParm);
        }

        public override bool RenewCard(FendaRelParm CardParm)
        {
            bool result = true;
            //1 写入初始数据。
            try
            {
                // Order matters: the data must be cleared while the card still accepts the current
                // password, and && skips ChangeKey if clearing fails. The non-blank second
                // argument makes ChangeKey write six 0xFF bytes as both keys.
                if (ClearCard(CardParm) && ChangeKey(CardParm, "fffffffffffff"))
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "恢复初始化发生异常!" + ex.Message;
                result = false;
            }
            return result;
        }

        public override bool ExitCard(FendaRelParm CardParm)
        {
            try
            {
                // A negative handle means nothing is open, so reset and exit are skipped.
                if (IcDev >= 0)
                {
                    rf_reset(IcDev, 10);//复位
                    rf_exit(IcDev);
                }
            }
            catch
            {
                //这里不给提示，只是关闭感应器。
            }
            // Set to -1 on every path, even when the native calls threw, so later calls see no
            // open device; the method always returns true.
            IcDev = -1;
            return true;
        }

        public override bool BeepCard(FendaRelParm CardParm)
        {
            try
            {
                // Also called when IcDev is negative after a failed open. Any exception is
                // swallowed and the method still returns true.
                rf_beep(IcDev, 10);
            }
            catch
            {
                //这里不给提示。
            }
            return true;
        }

        /// <summary>
        /// 这里校验的默认为客户扇区密码是否正常。
        /// </summary>
        /// <returns></returns>
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            bool result = true;
            int i = -1;
            int SnrOk = 0;
            try
            {
                string tmppwd = CardParm.PassWord;
                // For CscPwd and CscPwdSend the check uses the default key instead of the caller's
                // password. The caller's password is put back after the check.
                if (CardParm.OperType == "CscPwd" || CardParm.OperType == "CscPwdSend")
                {
                    CardParm.PassWord = "ffffffffffff";
                }
                // InitCard beeps before the card search for the CheckPwd and CscPwd operation
                // types.
                if (InitCard(CardParm))//初始化硬件
                {
                    M1Snr = SnrOk;
                    i = rf_card(IcDev, 1, ref SnrOk);//寻卡
                    if (i != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        result = false;
                    }
                    else
                    {
                        M1Snr = SnrOk;
                        byte[] mykey;
                        if (CardParm.PassWord == "ffffffffffff")
                        {
                            mykey = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                        }
                        else
                        {
                            mykey = Encoding.ASCII.GetBytes(CardParm.PassWord);
                        }
                        mykey = SwitchKey(CardParm, mykey);
                        // CscPwd authenticates in mode 1; every other operation type uses mode 0,
                        // the mode whose failure ReadCard and WriteCard report as KeyA.
                        if (CardParm.OperType == "CscPwd")
                        {
                            i = rf_authentication_key(IcDev, 1, CardParm.CscM1sector * 4 + 3, mykey);
                        }
                        else
                        {
                            i = rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, mykey);
                        }
                        if (i != 0)
                        {
                            CardParm.Message = "校验密码失败！";
                            result = false;
                        }
                    }
                }
                else
                {
                    result = false;
                }
                CardParm.PassWord = tmppwd;
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                result = false;
            }
            // The device is left open on both outcomes, which FirstInitCard relies on when it
            // calls ChangeKey next.
            return result;
        }

        public override byte[] SwitchKey(FendaRelParm CardParm, byte[] key)
        {
            byte[] mypwd;
            // Only for ErpVersion "ZHJ" with a non-default password is the key read as 12 hex
            // characters that a_hex packs into 6 bytes; for example, "A1B2C3D4E5F6" becomes 0xA1,
            // 0xB2, 0xC3, 0xD4, 0xE5, 0xF6. The test reads CardParm.PassWord, not the key
            // argument.
            if (CardParm.ErpVersion == "ZHJ" && CardParm.PassWord != "ffffffffffff")
            {
                mypwd = new byte[6];
                a_hex(key, mypwd, 12);
            }
            else
            {
                // Otherwise the bytes are returned as given, so a password outside the ZHJ case is
                // used as its raw ASCII bytes.
                mypwd = key;
            }
            return mypwd;
        }
    }
}
