/*
 * Drives a MIFARE-style contactless card reader through a native library to read, write, clear and
 * rekey three data blocks of one card sector. InitCard starts each card operation: it passes the
 * library path to CheckDll, closes any open handle and opens the port into the shared IcDev
 * handle. CheckPwd, ReadCard and WriteCard then select a card and authenticate the sector trailer
 * with a key built from CardParm.PassWord and SwitchKey. They work on blocks sector*4 to
 * sector*4+2, with CardParm carrying input, results and messages both ways. ChangeKey neither
 * opens nor authenticates, so it must follow a call that leaves an authenticated handle open, as
 * FirstInitCard and RenewCard arrange.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
namespace EvneTro.ZenvaRel
{
    /// <summary>
    ///  明泰读卡器
    /// </summary>
    public class FendaRelMTurfrM1 : FendaRelClass
    {
        /// <summary>
        /// Display name and class name joined by "&amp;*" into one string.
        /// </summary>
        public static string CardType = "明泰M1卡系列" + "&*" + "FendaRelMTurfrM1";
        #region 公共方法

        /// <summary>
        /// 设备初始化
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool InitCard(FendaRelParm CardParm)
        {
            bool Back = true;
            try
            {
                // The library path goes to CheckDll first; on failure the method returns early
                // with a message and makes no device call.
                if (!CheckDll(CardParm.SysDir + @"\mwrf32_mt.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + @"]mwrf32_mt.dll";
                    return false;
                }
                // A handle above zero is closed through ExitCard before reopening, which also
                // resets it to -1; any other value is just set to -1, so only the rf_init result
                // below decides success.
                if (IcDev > 0)
                    ExitCard(CardParm);
                else
                    IcDev = -1;
                // The caller's baud rate is overwritten, so every open uses 115200 whatever
                // CardParm held.
                CardParm.BoundRate = 115200;
                ///====设备初始化（端口，波特率）//115200
                IcDev = rf_init(GetCom(CardParm.CscCom), CardParm.BoundRate);
                ///////----设备初始化失败。
                if (IcDev < 0)
                {
                    // A negative result from rf_init is treated as failure; zero or more is kept
                    // in IcDev and used by every later native call.
                    CardParm.Message = "设备初始化失败!";
                    Back = false;
                }
            }
            catch
            {
                // Any exception from the file check or the native calls is reported as an
                // initialization failure rather than thrown.
                CardParm.Message = "设备初始化失败,发生异常!";
                Back = false;
            }
            if (Back)
            {
                // Only these three operation types get a confirmation beep on a successful open,
                // so opens made for other operations do not beep here.
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd")
                {
                    BeepCard(CardParm);
                }
            }
            return Back;
        }
        /// <summary>
        /// 刷新客户卡
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            bool back = true;
            try
            {
                if (!CheckDll(CardParm.SysDir + @"\mwrf32_mt.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + @"]mwrf32_mt.dll";
                    return false;
                }
                // The caller's operation type and password are saved because CheckPwd is first run
                // with OperType CscPwdSend, which makes it try the all-f default key in mode 0.
                string _iptype = CardParm.OperType;
                string _pwd = CardParm.PassWord;
                CardParm.OperType = "CscPwdSend";
                // If the card still answers to the default key it is treated as new. An all-f
                // caller password needs no change; otherwise ChangeKey writes the caller's key
                // using the handle CheckPwd left open and authenticated. In this branch OperType
                // stays CscPwdSend on return.
                if (this.CheckPwd(CardParm))
                {
                    if (CardParm.PassWord == "ffffffffffff")
                    {
                        back = true;
                    }
                    else if (!this.ChangeKey(CardParm, null))
                    { back = false; }
                }
                else
                {
                    // Default key rejected: the card is taken as already keyed, so the saved type
                    // and password are restored and checked as given, and that check decides the
                    // result.
                    CardParm.PassWord = _pwd;
                    CardParm.OperType = _iptype;
                    if (!this.CheckPwd(CardParm))
                    {
                        back = false;
                    }
                }
            }
            catch (Exception e)
            {
                CardParm.Message = "发生未知异常!" + e.Message;
                back = false;
            }
            return back;
        }
        /// <summary>
        /// 卡片的读操作
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool Back = true;
            int Ic_Snr = 0;
            System.Text.StringBuilder Bi = new StringBuilder();
            // M1Snr is cleared before detection, so if rf_card fails it stays 0 instead of holding
            // an earlier card's serial.
            M1Snr = Ic_Snr;
            try
            {
                // InitCard reopens the device on every read; when it fails, its own message is
                // left in CardParm.
                if (InitCard(CardParm))
                {
                    // rf_card is called with mode 1 and fills Ic_Snr with the card serial; a
                    // nonzero status is reported as no card present.
                    if (rf_card(IcDev, 1, ref Ic_Snr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        Back = false;
                    }
                    else
                    {
                        M1Snr = Ic_Snr;
                        byte[] pwdbytes;
                        // The all-f literal maps straight to six 0xFF bytes; any other password is
                        // taken as ASCII text and then reshaped by SwitchKey.
                        if (CardParm.PassWord == "ffffffffffff")
                        { pwdbytes = new byte[6] { 255, 255, 255, 255, 255, 255 }; }
                        else
                        { pwdbytes = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord); }
                        pwdbytes = this.SwitchKey(CardParm, pwdbytes);
                        // Mode 0 authenticates KeyA against the sector trailer block. Example:
                        // CscM1sector 2 gives trailer block 11, and the loop below reads blocks 8,
                        // 9 and 10.
                        if (rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, pwdbytes) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            Back = false;
                        }
                        else
                        {
                            // A failed block sets Back to false, but the loop still tries the
                            // remaining blocks; any failure makes the returned text empty.
                            for (int i = 0; i <= 2; i++)
                            {
                                byte[] _data = new byte[16];
                                // Each pass uses a fresh 16-byte buffer, so a failed read leaves
                                // no bytes from an earlier block.
                                if (rf_read(IcDev, CardParm.CscM1sector * 4 + i, _data) != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.CscM1sector * 4 + i).ToString() + "时错误！";
                                    Back = false;
                                }
                                else
                                {
                                    // Each 16-byte block is decoded on its own as GB2312 and
                                    // appended, so 48 bytes in total become the text.
                                    Encoding _Encoding = Encoding.GetEncoding("GB2312");
                                    Bi.Append(_Encoding.GetString(_data));
                                }
                                //读操作按时间长了读不了就休息30毫秒
                                System.Threading.Thread.Sleep(30);
                            }
                            // rf_halt runs only after successful authentication; the beep below
                            // sounds whenever a card was found, even if authentication or a read
                            // failed.
                            rf_halt(IcDev);
                        }
                        rf_beep(IcDev, 10);
                    }
                }
                else { Back = false; }
            }
            catch
            {
                CardParm.Message = "读卡发生异常！";
                Back = false;
            }
            // ExitCard runs on every path, exceptions included, so the handle is closed and IcDev
            // is -1 when ReadCard returns.
            ExitCard(CardParm);
            // Zero bytes in unused block space become spaces; on failure OutValule is set to the
            // empty string, so no partial read reaches the caller.
            if (Back == true)
            { CardParm.OutValule = Bi.ToString().Replace('\0', ' '); }
            else
            { CardParm.OutValule = ""; }
            return Back;
        }
        /// <summary>
        /// 卡片的写操作
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool WriteCard(FendaRelParm CardParm)
        {
            bool Back = true;
            int Ic_Snr = 0;
            // An empty input is rejected before the device is opened.
            if (CardParm.InputValule.Length <= 0)
            {
                CardParm.Message = "写卡内容为空，请核对！";
                return false;
            }
            // Short input is padded to 48 characters here; the byte-based padding further down is
            // what fixes the block length, since GB2312 characters can take two bytes.
            if (CardParm.InputValule.Length < 48)
            {
                CardParm.InputValule = CardParm.InputValule.PadRight(48, ' ');
            }
            try
            {
                if (InitCard(CardParm))
                {
                    // As in ReadCard, M1Snr is zeroed until a card is detected.
                    M1Snr = Ic_Snr;
                    if (rf_card(IcDev, 1, ref Ic_Snr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        Back = false;
                    }
                    else
                    {
                        M1Snr = Ic_Snr;
                        byte[] pwdbytes;
                        // The key bytes are built exactly as in ReadCard, so reads and writes
                        // authenticate with the same key for a given CardParm.
                        if (CardParm.PassWord == "ffffffffffff")
                        { pwdbytes = new byte[6] { 255, 255, 255, 255, 255, 255 }; }
                        else
                        { pwdbytes = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord); }
                        pwdbytes = this.SwitchKey(CardParm, pwdbytes);
                        if (rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, pwdbytes) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            Back = false;
                        }
                        else
                        {
                            // Input longer than 48 characters is cut to the first 48; the text is
                            // stored as GB2312 bytes, space padded to the 48 bytes of the three blocks.
                            string inputstr = CardParm.InputValule.Length > 48 ? CardParm.InputValule.Substring(0, 48) : CardParm.InputValule;
                            Encoding _Encoding = Encoding.GetEncoding("GB2312");
                            // Trailing spaces are removed and padding is recomputed by byte count.
                            // Example: two Chinese characters take 4 GB2312 bytes, so 44 spaces
                            // are added, giving exactly 48 bytes.
                            inputstr = inputstr.TrimEnd(' ');
                            inputstr = inputstr + new string(' ', Math.Max(0, 48 - _Encoding.GetByteCount(inputstr)));
                            byte[] inputbytes = _Encoding.GetBytes(inputstr);
                            for (int i = 0; i <= 2; i++)
                            {
                                // Each pass takes the next 16 bytes as 32 hex digits; text that
                                // needs more than 48 bytes gives empty output for every pass.
                                string Hexstr = inputbytes.Length > 48 ? "" : BitConverter.ToString(inputbytes, i * 16, 16).Replace("-", "");
                                // A 16-byte chunk yields 32 hex digits, so any non-empty chunk
                                // passes this check; only the empty string produced for oversized
                                // text fails it.
                                if (Hexstr.Length < 16)
                                {
                                    CardParm.Message = "请正确输入数据，数据长度不对！";
                                    // Oversized text fails every chunk, so no block is written.
                                    Back = false;
                                }
                                else
                                {
                                    byte[] _data = new byte[16];
                                    // a_hex packs the 32 ASCII hex digits back into 16 raw bytes,
                                    // so rf_write receives the same bytes as that slice of
                                    // inputbytes.
                                    a_hex(System.Text.Encoding.ASCII.GetBytes(Hexstr), _data, 32);

                                    // Blocks are written in order sector*4, +1, +2; a failed write
                                    // does not stop the later blocks, so a card can be left partly
                                    // written.
                                    if (rf_write(IcDev, CardParm.CscM1sector * 4 + i, _data) != 0)
                                    {
                                        CardParm.Message = "写数据失败！";
                                        Back = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    Back = false;
                }
            }
            catch
            {
                CardParm.Message = "写卡调用异常!";
                Back = false;
            }
            // WriteCard beeps on every outcome and does not call ExitCard, so IcDev stays open
            // and, after success, authenticated for a following ChangeKey, as RenewCard relies on.
            BeepCard(CardParm);
            return Back;
        }
        /// <summary>
        /// 密码修改
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool ChangeKey(FendaRelParm CardParm,string pwd=null)
        {
            bool Back = true;
            int _Status = -1;
            try
            {
                byte[] _Kuakey;
                // With no pwd the new key comes from CardParm.PassWord through SwitchKey; any
                // non-blank pwd, whatever its text, selects six 0xFF bytes instead, which is how
                // RenewCard restores the default key.
                if (string.IsNullOrWhiteSpace(pwd))
                {
                    _Kuakey = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                    _Kuakey = this.SwitchKey(CardParm, _Kuakey);
                }
                else { _Kuakey = new byte[6] { 255, 255, 255, 255, 255, 255 }; }
                // The same array is passed as both KeyA and KeyB, so both keys of the sector end
                // up equal.
                byte[] _Kuakey2 = _Kuakey;
                // rf_changeb3 works on the handle an earlier call opened and authenticated; the
                // four access arguments and bk are passed as fixed values, and a nonzero status
                // counts as failure.
                _Status = rf_changeb3(IcDev, CardParm.CscM1sector, _Kuakey, 0, 0, 0, 1, 0, _Kuakey2);
                if (_Status != 0)
                {
                    // The native status code is appended to the message, so the caller can see
                    // which error the library returned.
                    CardParm.Message = "IC卡客户库密码写入失败!" + _Status.ToString();
                    Back = false;
                }
            }
            catch (Exception e)
            {
                CardParm.Message = "IC卡客户库密码写入异常!" + e.Message;
                Back = false;
            }
            return Back;
        }
        /// <summary>
        /// 清除客户卡
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool ClearCard(FendaRelParm CardParm)
        {
            // Clearing is a write of 48 spaces through WriteCard, so it needs the current key in
            // CardParm.PassWord and leaves the device open afterward.
            CardParm.InputValule = "".PadRight(48);
            return WriteCard(CardParm);
        }
        /// <summary>
        /// 恢复到初始状态
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool RenewCard(FendaRelParm CardParm)
        {
            bool Back = true;
            try
            {
                // The && means the key is reset only after the data blocks were cleared, and
                // ChangeKey then uses the handle WriteCard left authenticated. The thirteen-f
                // argument only needs to be non-blank to select the all-0xFF key.
                if (ClearCard(CardParm) && ChangeKey(CardParm,"fffffffffffff"))
                {
                    Back = true;
                }
                else
                { Back = false; }
            }
            catch (Exception e)
            {
                CardParm.Message = "恢复初始化发生异常!" + e.Message;
                Back = false;
            }
            return Back;
        }
        /// <summary>
        /// 退出卡
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            try
            {
                // Handles of zero or more are treated as open; IcDev is set to -1 in every case
                // so later calls reopen the device.
                if (IcDev >= 0)
                {
                    // rf_reset is called with 10 for its msec argument before rf_exit releases the
                    // handle.
                    rf_reset(IcDev, 10);
                    rf_exit(IcDev);
                }
            }
            catch (Exception e)
            {
                // Close errors are only recorded in Message; ExitCard returns true in every case.
                CardParm.Message = "关闭设备异常" + e.Message;
            }
            IcDev = -1;
            return true;
        }
        /// <summary>
        /// 提示音
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            try
            {
                // Beeps on the current IcDev; native errors are swallowed and true is always
                // returned, so the result says nothing about the reader.
                rf_beep(IcDev, 10);
            }
            catch { }
            return true;
        }
        /// <summary>
        /// 密码校验
        /// </summary>
        /// <param name="CardParm">参数</param>
        /// <returns></returns>
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            bool _return = true;
            int Status = -1;
            int Ic_Snr = 0;
            try
            {
                // The caller's password is saved and put back once the checks finish without an
                // exception, so forcing the default key below does not stay in CardParm.
                string old_iPwd = CardParm.PassWord;
                if (CardParm.OperType == "CscPwd" || CardParm.OperType == "CscPwdSend")//检测数否为冲卡或者刷卡
                {//操作类型为冲卡或刷卡则密码默认为12个f
                    CardParm.PassWord = "ffffffffffff";
                }
                // InitCard runs with OperType unchanged, so opens for CheckPwd and CscPwd beep,
                // while CscPwdSend opens do not.
                if (InitCard(CardParm))
                {
                    M1Snr = Ic_Snr;
                    Status = rf_card(IcDev, 1, ref Ic_Snr);
                    if (Status != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        _return = false;
                    }
                    else
                    {
                        M1Snr = Ic_Snr;
                        byte[] _kuaphbytes;
                        if (CardParm.PassWord == "ffffffffffff")
                        { _kuaphbytes = new byte[6] { 255, 255, 255, 255, 255, 255 }; }
                        else { _kuaphbytes = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord); }
                        _kuaphbytes = this.SwitchKey(CardParm, _kuaphbytes);
                        // Only CscPwd authenticates with mode 1; every other type, CscPwdSend
                        // included, uses mode 0, the KeyA mode that ReadCard and WriteCard use.
                        if (CardParm.OperType == "CscPwd")
                        {
                            Status = rf_authentication_key(IcDev, 1, CardParm.CscM1sector * 4 + 3, _kuaphbytes);
                        }
                        else
                        {
                            Status = rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, _kuaphbytes);
                        }
                        if (Status != 0)
                        {
                            CardParm.Message = "校验密码失败！";
                            _return = false;
                        }
                    }
                }
                else
                {
                    _return = false;
                }
                // The device is not closed here: after a successful check the card stays selected
                // and authenticated, which ChangeKey in FirstInitCard depends on.
                CardParm.PassWord = old_iPwd;
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                _return = false;
            }
            return _return;
        }
        /// <summary>
        /// 将输入的密码变换为非特格式
        /// </summary>
        /// <param name="CardParm"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public override byte[] SwitchKey(FendaRelParm CardParm, byte[] key)
        {
            byte[] _kuakey;
            // Only when ErpVersion is ZHJ and the password is not the all-f literal are the 12 key
            // bytes read as hex digits and packed into 6. Example: the text A1B2C3D4E5F6 becomes
            // bytes A1 B2 C3 D4 E5 F6. The test looks at CardParm.PassWord, not at key.
            if (CardParm.ErpVersion == "ZHJ" && CardParm.PassWord != "ffffffffffff")
            {
                _kuakey = new byte[6];
                a_hex(key, _kuakey, 12);
            }
            else { _kuakey = key; }
            return _kuakey;        
        }
        #endregion
        #region 注册DLL 关联API
        /// <summary>
        /// 硬件初始化
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="baud"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_init(int icdev, int baud);
        /// <summary>
        /// 配置读卡器,此函数重新配置读卡器
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="mode"></param>
        /// <param name="baud"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_config(int icdev, int mode, int baud);
        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <param name="icdev"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_exit(int icdev);
        /// <summary>
        /// 对Mifare标准协议卡片进行寻卡操作
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="mode"></param>
        /// <param name="tagtype"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_request(int icdev, int mode, out ushort tagtype);
        /// <summary>
        /// 进行防冲突处理，从天线工作区中选出一片卡来进一步操作。要配套执行读卡命令。
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="bcnt"></param>
        /// <param name="snr"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_anticoll(int icdev, int bcnt, out uint snr);
        /// <summary>
        /// 选中Mifare标准协议卡片
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="snr"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_select(int icdev, uint snr, out byte size);
        /// <summary>
        /// 将存放在读卡器缓冲区的密码装入EEPROM
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr"></param>
        /// <param name="sec"></param>
        /// <param name="databuff"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_load_key_hex(int icdev, int blocknr, int sec,
                                            [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// <summary>
        /// 供非主控计算机使用，将密码Hex数据进行len＝12字节bcc加密校验后装入EEPROM(下载密钥)
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr"></param>
        /// <param name="sec"></param>
        /// <param name="databuff"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_load_key(int icdev, int blocknr, int sec,
                                            [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// <summary>
        /// 采用EEPROM中的密码验证块地址具体是哪个扇区
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="mode"></param>
        /// <param name="secnr"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_authentication(int icdev, int mode, int secnr);
        /// <summary>
        /// 用非特密码验证
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="mode"></param>
        /// <param name="secnr"></param>
        /// <param name="databuff"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_authentication_key(int icdev, int mode, int secnr,
                                            [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// <summary>
        /// 十进制读对应块地址的数据信息
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr"></param>
        /// <param name="databuff"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_read(int icdev, int blocknr,
                                                        [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// <summary>
        /// 十六进制读对应块地址的数据信息
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr"></param>
        /// <param name="databuff"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_read_hex(int icdev, int blocknr,
                                                    [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// <summary>
        /// 十六进制写对应块地址的数据信息
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr"></param>
        /// <param name="databuff"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_write_hex(int icdev, int blocknr,
                                                        [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// <summary>
        /// 十进制写对应块地址的数据信息
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr"></param>
        /// <param name="databuff"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_write(int icdev, int blocknr,
                                                            [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// <summary>
        /// 三步一次完成对Mifare标准协议卡的操作
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr"></param>
        /// <param name="snr"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_card(int icdev, int blocknr, ref Int32 snr);
        /// <summary>
        /// 使Mifare标准协议卡片中止工作状态，进入空闲状态
        /// </summary>
        /// <param name="icdev"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_halt(int icdev);
        /// <summary>
        /// 读卡器天线场重启激活，使得天线工作区无卡
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="msec"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_reset(int icdev, int msec);
        /// <summary>
        /// 控制读卡器声光报警指示
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="msec"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_beep(int icdev, int msec);
        /// <summary>
        /// 对钱包结构扇区块进行减值的初始化操作
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_initval(int icdev, int blocknr,
                                                        uint val);
        /// <summary>
        /// 符合国际标准的寻卡操作
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="mode"></param>
        /// <param name="tagtype"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_request_std(int icdev, int mode, out ushort tagtype);
  
        /// <summary>
        /// 用总控密码验证对应块号
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="mode"></param>
        /// <param name="keynr"></param>
        /// <param name="blocknr"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_authentication_2(int icdev, int mode, int keynr, int blocknr);
        /// <summary>
        /// 实现字符流对应的Hex码操作，如　字符流"AC"对应Hex码?“AC，表示两字节。
        /// </summary>
        /// <param name="asc"></param>
        /// <param name="hex"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short a_hex(byte[] asc, byte[] hex, int len);
        /// <summary>
        /// 实现Hex码对应的字符流操作，如 Hex码?“AC，它对应字符流"AC"
        /// </summary>
        /// <param name="hex"></param>
        /// <param name="asc"></param>
        /// <param name="len"></param>
        /// <returns></returns>     
        [DllImport("mwrf32_mt.dll")]
        private static extern short hex_a(byte[] hex, byte[] asc, int len);

        /// <summary>
        /// 修改指定扇区密钥a与KEY b
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="secnr"></param>
        /// <param name="keyA"></param>
        /// <param name="b0"></param>
        /// <param name="b1"></param>
        /// <param name="b2"></param>
        /// <param name="b3"></param>
        /// <param name="bk"></param>
        /// <param name="keyB"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll")]
        private static extern short rf_changeb3(int icdev, int secnr,
                                      [MarshalAs(UnmanagedType.LPArray)] byte[] keyA, ushort b0, ushort b1, ushort b2, ushort b3, ushort bk,
                                      [MarshalAs(UnmanagedType.LPArray)] byte[] keyB );
        #endregion
    }
}
