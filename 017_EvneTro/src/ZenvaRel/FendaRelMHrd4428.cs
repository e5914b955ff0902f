/*
 * Drives a contact memory-card reader through exported functions of a native library. It opens the
 * port, checks card presence and type, verifies the card's security code, reads and writes a fixed
 * data area, changes the code, beeps and closes. InitCard is the shared entry point: it closes any
 * handle held in the inherited IcDev, opens a new one and stores the reader status in DevStatus.
 * When CardParm.CheckPwd is set, it also verifies the code before ReadCard or WriteCard touch the
 * data at address 32. FirstInitCard tries a factory code first and, if the card accepts it, writes
 * the caller's password through ChangeKey. Results go back as a bool, with text in
 * CardParm.Message and CardParm.OutValule; ChangeKey and BeepCard use whatever handle IcDev holds,
 * so they must follow a successful init.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
namespace EvneTro.ZenvaRel
{
    /// <summary>
    /// 明华奥汉(4428)(明华4428卡)
    /// </summary>
    public class FendaRelMHrd4428 : FendaRelClass
    {
        /// <summary>卡类型</summary>
        public static new string CardType = "明华奥汉(4428)&*FendaRelMHrd4428";

        /// <summary>
        /// Every DllImport below binds to this library, and InitCard and FirstInitCard check that
        /// the file exists under CardParm.SysDir before calling into it.
        /// </summary>
        private const string TmpDllName = "MWIC_32_km.dll";

        /// <summary>
        /// Opens the reader on the port number from GetCom; callers treat a result greater than
        /// zero as the device handle and anything else as failure.
        /// </summary>
        [DllImport(TmpDllName, EntryPoint = "auto_init", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int auto_init(int icdev, int baud);

        [DllImport(TmpDllName, EntryPoint = "ic_exit", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short ic_exit(int icdev);

        [DllImport(TmpDllName, EntryPoint = "srd_ver", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short srd_ver(int icdev, int len, byte[] ver);

        /// <summary>
        /// Fills number with the reader status; callers take 0 in it as no card inserted and a
        /// nonzero return as a failed query.
        /// </summary>
        [DllImport(TmpDllName, EntryPoint = "get_status", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short get_status(int icdev, ref short number);

        [DllImport(TmpDllName, EntryPoint = "dv_beep", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short dv_beep(int icdev, short time);

        [DllImport(TmpDllName, EntryPoint = "chk_4442", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short chk_4442(int icdev);

        /// <summary>
        /// Reads the remaining-attempts counter for code checks; callers take 0 as a locked card
        /// and report 3 - counter as tries already used.
        /// </summary>
        [DllImport(TmpDllName, EntryPoint = "rsct_4442", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rsct_4442(int icdev, ref short counter);

        [DllImport(TmpDllName, EntryPoint = "swr_4442", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short swr_4442(int icdev, short offset, short len, byte[] w_string);

        [DllImport(TmpDllName, EntryPoint = "srd_4442", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short srd_4442(int icdev, short offset, short len, byte[] r_string);

        /// <summary>
        /// Presents a code of len bytes to the card; len is 2 or 3 depending on ReadPlan, and a
        /// return of 0 means the code matched.
        /// </summary>
        [DllImport(TmpDllName, EntryPoint = "csc_4442", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short csc_4442(int icdev, short len, byte[] p_string);

        /// <summary>
        /// Writes a new code of len bytes to the card; only ChangeKey calls it, after the card has
        /// been opened.
        /// </summary>
        [DllImport(TmpDllName, EntryPoint = "wsc_4442", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short wsc_4442(int icdev, short len, byte[] p_string);

        [DllImport(TmpDllName, EntryPoint = "rsc_4442", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short rsc_4442(int icdev, short len, byte[] p_string);

        /// <summary>
        /// Converts hex-digit text to bytes; callers pass about half the text length as length,
        /// e.g. six characters with length 3.
        /// </summary>
        [DllImport(TmpDllName, EntryPoint = "asc_hex", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short asc_hex(byte[] asc, byte[] hex, int length);

        [DllImport(TmpDllName, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short hex_asc(byte[] hex, byte[] asc, int length);

        [DllImport(TmpDllName, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short sam_slt_reset(int icdev, byte cardSet, ref short len, byte[] receive_data);

        [DllImport(TmpDllName, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short sam_slt_protocol(int icdev, byte CardType, short sLen, byte[] send_cmd, ref short rLen, byte[] receive_data);

        #region  初始化IC卡驱动程序
        /// <summary>
        /// 初始化IC卡驱动程序
        /// </summary>
        /// <param name="CardParm">参数说明：CardParm IC卡返回参数说明</param>
        /// <returns>成功：true 失败：false Message 返回，错误说明</returns>
        public override bool InitCard(FendaRelParm CardParm)
        {
            // Success turns false only in the catch; each check failure returns false at once with
            // Message set, so the closing beep runs only after every check passed.
            bool Success = true;
            int tmpRet = -1;
            // Code length passed to csc_4442: 3 bytes by default, 2 when ReadPlan is "1".
            short outPlan = 3;
            try
            {
                /////先检测dll文件是不是存在
                if (!CheckDll(CardParm.SysDir + "\\" + TmpDllName))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件" + TmpDllName;
                    return false;
                }
                // A handle from an earlier call is closed first, so the instance never holds two
                // open ports; ExitCard also resets IcDev to -1.
                if (IcDev > 0)
                {
                    ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }
                // GetCom's result is the port argument; when it equals 888, baud 0 is passed,
                // otherwise 9600.
                if (GetCom(CardParm.CscCom) == 888)
                {
                    IcDev = auto_init(GetCom(CardParm.CscCom), 0);
                }
                else
                {
                    IcDev = auto_init(GetCom(CardParm.CscCom), 9600);
                }
                if (IcDev <= 0)
                {
                    CardParm.Message = "初始化端口失败！";
                    return false;
                }
                Int16 mDevStatus = 0;
                // The status is copied into DevStatus before the return code is checked, so
                // DevStatus changes even when the query fails.
                tmpRet = get_status(IcDev, ref mDevStatus);
                DevStatus = mDevStatus;
                if (tmpRet != 0)
                {
                    CardParm.Message = "检测设备当前状态失败" + tmpRet;
                    return false;
                }
                //检测密码
                if (CardParm.CheckPwd)
                {
                    //no card
                    if (DevStatus == 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        return false;
                    }
                    // The card type must check out before any code check; a nonzero result stops
                    // here.
                    tmpRet = chk_4442(IcDev);
                    if (tmpRet != 0)
                    {
                        CardParm.Message = "检查卡型失败!";
                        return false;
                    }
                    //错误3次锁定
                    if (CardParm.OperType != "ReadCard")
                    {
                        Int16 counter = 0;
                        tmpRet = rsct_4442(IcDev, ref counter);
                        if (tmpRet != 0)
                        {
                            CardParm.Message = "无效的卡!";
                            return false;
                        }
                        if (counter == 0)
                        {
                            CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                            return false;
                        }
                        //密码校验
                        byte[] hex_key = new byte[4];
                        // The password is converted with the system default code page, so only
                        // ASCII hex digits give predictable bytes.
                        byte[] asc_key = Encoding.Default.GetBytes(CardParm.PassWord);
                        // ReadPlan "1" uses a 2-byte code: "ffff" goes through hex conversion,
                        // while any other password's raw text bytes are sent unchanged.
                        if (CardParm.ReadPlan == "1")
                        {
                            outPlan = 2;
                            if (CardParm.PassWord == "ffff")
                            {
                                asc_hex(asc_key, hex_key, 3);
                            }
                            else
                            {
                                hex_key = asc_key;
                            }
                        }
                        else
                        {
                            // Other plans read the password as hex text: a six-character password
                            // gives Math.Min(6 / 2, 4) = 3 output bytes, and longer text is capped
                            // at 4.
                            asc_hex(asc_key, hex_key, Math.Min(asc_key.Length / 2, hex_key.Length));
                        }
                        // outPlan tells the card how many bytes of hex_key to compare.
                        tmpRet = csc_4442(IcDev, outPlan, hex_key);
                        if (tmpRet != 0)
                        {
                            // After a failed check the counter is read again so the message can
                            // report tries used, e.g. counter 1 gives "[2]".
                            counter = 0;
                            tmpRet = rsct_4442(IcDev, ref counter);
                            if (tmpRet != 0)
                            {
                                CardParm.Message = "客户库密码校验错误，无效的卡!";
                                return false;
                            }
                            if (counter == 0)
                            {
                                CardParm.Message = "客户库密码校验错误，此卡操作错误3次,已被锁定,不能再使用!";
                                return false;
                            }
                            else
                            {
                                CardParm.Message = "客户库密码校验错误，此卡操作错误[" + (3 - counter) + "]次,超过3次将被锁定,不能再使用!";
                                return false;
                            }
                        }

                    }
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                Success = false;
            }
            // Only test and password-check operations beep here; ReadCard and WriteCard beep on
            // their own after the data step.
            if (Success == true)
            {
                if (CardParm.OperType == "InitCardTest" ||
                    CardParm.OperType == "CheckPwd"
                    || CardParm.OperType == "CscPwd")
                {

                    BeepCard(CardParm);
                }
            }

            return Success;
        }
        #endregion

        #region  初始化IC卡驱动程序
        /// <summary>
        /// 初始化IC卡驱动程序
        /// </summary>
        /// <param name="CardParm">参数说明：CardParm IC卡返回参数说明</param>
        /// <returns>成功：true 失败：false Message 返回，错误说明</returns>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            // Repeats InitCard's port, status and card-type checks, but always requires a card and
            // always verifies a code, whatever OperType is.
            bool Success = true;
            int tmpRet = -1;
            short outPlan = 3;
            try
            {
                /////先检测dll文件是不是存在
                if (!CheckDll(CardParm.SysDir + "\\" + TmpDllName))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件" + TmpDllName;
                    return false;
                }
                if (IcDev > 0)
                {
                    ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }
                if (GetCom(CardParm.CscCom) == 888)
                {
                    IcDev = auto_init(GetCom(CardParm.CscCom), 0);
                }
                else
                {
                    IcDev = auto_init(GetCom(CardParm.CscCom), 9600);
                }
                if (IcDev <= 0)
                {
                    CardParm.Message = "初始化端口失败！";
                    return false;
                }
                Int16 mDevStatus = 0;
                tmpRet = get_status(IcDev, ref mDevStatus);
                DevStatus = mDevStatus;
                if (tmpRet != 0)
                {
                    CardParm.Message = "检测设备当前状态失败" + tmpRet;
                    return false;
                }
                //检测密码
                //no card
                if (DevStatus == 0)
                {
                    CardParm.Message = "请插卡后再执行此操作！";
                    return false;
                }
                tmpRet = chk_4442(IcDev);
                if (tmpRet != 0)
                {
                    CardParm.Message = "检查卡型失败!";
                    return false;
                }
                //错误3次锁定
                Int16 nMhCounter = 0;
                tmpRet = rsct_4442(IcDev, ref nMhCounter);
                if (tmpRet != 0)
                {
                    CardParm.Message = "无效的卡!";
                    return false;
                }
                if (nMhCounter == 0)
                {
                    CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                    return false;
                }
                // Factory code: "ffff" converted with length 2 for ReadPlan "1", otherwise
                // "ffffff" converted to Math.Min(6 / 2, 4) = 3 bytes.
                byte[] hex_key = new byte[4];
                byte[] asc_key;
                //密码校验
                if (CardParm.ReadPlan == "1")
                {
                    outPlan = 2;
                    asc_key = Encoding.Default.GetBytes("ffff");
                    asc_hex(asc_key, hex_key, 2);
                }
                else
                {
                    outPlan = 3;
                    asc_key = Encoding.Default.GetBytes("ffffff");
                    asc_hex(asc_key, hex_key, Math.Min(asc_key.Length / 2, hex_key.Length));
                }
                
                // If the factory code matches, the card is taken as new and gets the caller's
                // password; if not, the caller's password is tried as the current code.
                tmpRet = csc_4442(IcDev, outPlan, hex_key);
                if (tmpRet != 0)
                {
                    // hex_key is reset so no factory bytes remain when a shorter password is
                    // converted into it.
                    hex_key = new byte[4];
                    //出厂密码校验失败，再校验客户库密码
                    asc_key = Encoding.Default.GetBytes(CardParm.PassWord);
                    if (CardParm.ReadPlan == "1")
                    {
                        outPlan = 2;
                        // For ReadPlan "1" the password's raw bytes are sent, as InitCard does for
                        // any password other than "ffff".
                        hex_key = asc_key;
                    }
                    else
                    {
                        outPlan = 3;
                        asc_hex(asc_key, hex_key, Math.Min(asc_key.Length / 2, hex_key.Length));
                    }
                    tmpRet = csc_4442(IcDev, outPlan, hex_key);
                    if (tmpRet != 0)
                    {
                        // The counter is read again so the message can report how many tries are
                        // left before the card locks.
                        nMhCounter = 0;
                        tmpRet = rsct_4442(IcDev, ref nMhCounter);
                        if (tmpRet != 0)
                        {
                            CardParm.Message = "客户库密码和出厂密码都校验错误，无效的卡!";
                            return false;
                        }
                        if (nMhCounter == 0)
                        {
                            CardParm.Message = "客户库密码和出厂密码都校验错误，此卡操作错误3次,已被锁定,不能再使用!";
                            return false;
                        }
                        else
                        {
                            CardParm.Message = "客户库密码和出厂密码都校验错误，此卡操作错误[" + (3 - nMhCounter) + "]次,超过3次将被锁定,不能再使用!";
                            return false;
                        }
                    }
                }
                else
                {
                    //修改密码
                    if (!ChangeKey(CardParm))
                    {
                        // ChangeKey is called without pwd here, so it writes CardParm.PassWord
                        // onto the card that just accepted the factory code.
                        CardParm.Message = "出厂密码校验成功，修改客户库密码错误!";
                        return false;
                    }
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                Success = false;
            } 
            // Unlike InitCard, no beep is given on success, and the port stays open.
            return Success;
        }
        #endregion

        #region  读IC卡
        /// <summary>
        /// 读IC卡
        /// </summary>
        /// <param name="CardParm">参数说明：CardParm IC卡返回参数说明</param>
        /// <returns>成功：true 失败：false Message 返回，错误说明</returns>
        public override bool ReadCard(FendaRelParm CardParm)
        {

            bool Success = true;
            int mCnt = 0;
            StringBuilder mIcInfo = new StringBuilder();
            // M1Snr is reset to 0 at the start of every read.
            M1Snr = mCnt;
            try
            {
                // Forces the checking path in InitCard; with OperType "ReadCard" this still skips
                // code verification, so only card presence and type are required.
                CardParm.CheckPwd = true;
                if (InitCard(CardParm))
                {
                    //操作
                    byte[] mInfo = new byte[64];
                   
                    // Reads 64 bytes starting at address 32, the same area WriteCard writes.
                    if (srd_4442(IcDev, 32, 64, mInfo) != 0)
                    {
                        CardParm.Message = "读卡信息错误！";
                        Success = false;
                    }
                    else
                    {
                        // The whole 64-byte buffer is decoded as gb2312, so trailing padding stays
                        // in OutValule.
                        Encoding utf8 = Encoding.GetEncoding("gb2312");
                        mIcInfo.Append(utf8.GetString(mInfo));
                    }
                }
                else
                {
                    // CheckPwd is cleared on failure; after a successful read it is left true.
                    CardParm.CheckPwd = false;
                    Success = false;
                }
            }
            catch
            {
                CardParm.CheckPwd = false;
                CardParm.Message = "读卡发生异常！";
                Success = false;
            }
            // The beep and exit run on every path, so the port is closed after each read whether
            // it worked or not.
            BeepCard(CardParm);
            ExitCard(CardParm);/////退出卡
            if (Success)
            {
                CardParm.OutValule = mIcInfo.ToString();
            }
            else
            {
                // OutValule is emptied on failure so no earlier value is left behind.
                CardParm.OutValule = "";
            }
            return Success;
        }
        #endregion

        #region  写IC卡
        /// <summary>
        /// 写IC卡
        /// </summary>
        /// <param name="CardParm">参数说明：CardParm IC卡返回参数说明</param>
        /// <returns>成功：true 失败：false Message 返回，错误说明</returns>
        public override bool WriteCard(FendaRelParm CardParm)
        {
            bool Success = true;
       
            // This test sits outside the try: empty input returns false without Message, and null
            // input throws to the caller.
            if (CardParm.InputValule.Length <= 0)
            {
                return false;
            }
            /////写卡为48字节
            if (CardParm.InputValule.Length < 48)
            {
                // Shorter text is padded with spaces to 48 characters; longer text is not cut
                // here.
                CardParm.InputValule = CardParm.InputValule.PadRight(48, ' ');
            }
            try
            {
                CardParm.CheckPwd = true;
                if (InitCard(CardParm))
                {
                    //操作
                    byte[] mBuffer = System.Text.Encoding.Default.GetBytes(CardParm.InputValule);
                    // Only the first 48 bytes of mBuffer are written, starting at address 32.
                    if (swr_4442(IcDev, 32, 48, mBuffer) != 0)
                    {
                        CardParm.Message = "写卡失败！";
                        Success = false;
                    }
                }
                else
                {
                    CardParm.CheckPwd = false;
                    Success = false;
                }
            }
            catch
            {
                CardParm.CheckPwd = false;
                CardParm.Message = "写卡调用异常!";
                Success = false;
            }
            BeepCard(CardParm);
            // The port is closed only for OperType "WriteCard"; other callers, such as RenewCard,
            // find IcDev still open after the write.
            if (CardParm.OperType == "WriteCard")
            {
                ExitCard(CardParm);/////退出卡
            }

            return Success;
        }
        #endregion

        #region  修改密码
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="CardParm">参数说明：CardParm IC卡返回参数说明</param>
        /// <returns>成功：true 失败：false Message 返回，错误说明</returns>
        public override bool ChangeKey(FendaRelParm CardParm,string pwd=null)
        {
            bool Success = true;
            short outPlan = 3;
            try
            {
                byte[] mBuffer;
                byte[] hex_key = new byte[4] ;
                // A non-blank pwd replaces CardParm.PassWord; null or whitespace falls back to the
                // password.
                if (string.IsNullOrWhiteSpace(pwd))
                {
                    mBuffer = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                }
                else
                {
                    mBuffer = System.Text.Encoding.ASCII.GetBytes(pwd);
                }
                
                if (CardParm.ReadPlan == "1")
                {
                    outPlan = 2;
                    // Under ReadPlan "1" the factory string "ffffff" is swapped for "ffff", the
                    // 2-byte form FirstInitCard checks.
                    if (pwd == "ffffff")
                    {
                        mBuffer = System.Text.Encoding.ASCII.GetBytes("ffff");
                        asc_hex(mBuffer, hex_key, 2);
                    }
                    else
                    {
                        // Any other password is written as its raw ASCII bytes.
                        hex_key = mBuffer;
                    }
                }
                else
                {
                    outPlan = 3;
                    // Same hex conversion as InitCard: "ffffff" gives Math.Min(6 / 2, 4) = 3
                    // bytes.
                    asc_hex(mBuffer, hex_key, Math.Min(mBuffer.Length / 2, hex_key.Length));
                }
                
                // Uses IcDev as it stands, so the port must already be open and the card accepted
                // by InitCard or FirstInitCard.
                if (wsc_4442(IcDev, outPlan, hex_key) != 0)
                {
                    CardParm.Message = "修改密码错误!";
                    return false;
                }
            }
            catch(Exception ex)
            {
                CardParm.Message = "IC卡客户库密码写入异常!" + ex.Message;
                Success = false;
            }
            return Success;
        }
        #endregion

        #region  清空M1卡
        /// <summary>
        /// 清空M1卡
        /// </summary>
        /// <param name="CardParm">参数说明：CardParm IC卡返回参数说明</param>
        /// <returns>成功：true 失败：false Message 返回，错误说明</returns>
        public override bool ClearCard(FendaRelParm CardParm)
        {
            // Sixty-four spaces need no padding in WriteCard, which writes their first 48 bytes
            // and blanks the data area.
            CardParm.InputValule = "".PadRight(64);
            return WriteCard(CardParm);
        }
        #endregion

        #region  恢复初始化
        /// <summary>
        /// 恢复初始化
        /// </summary>
        /// <param name="CardParm">参数说明：CardParm IC卡返回参数说明</param>
        /// <returns>成功：true 失败：false Message 返回，错误说明</returns>
        public override bool RenewCard(FendaRelParm CardParm)
        {
            bool Success = true;
            try
            {
                // The && short-circuits, so the factory code is written only after the clear
                // succeeded; ChangeKey relies on the port WriteCard left open, which holds only
                // when OperType is not "WriteCard".
                if (ClearCard(CardParm) && ChangeKey(CardParm,"ffffff"))
                {

                    Success = true;
                }
                else
                {
                    Success = false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "恢复初始化发生异常!" + ex.Message;
                Success = false;
            }
            return Success;
        }
        #endregion

        #region  关闭IC卡驱动程序
        /// <summary>
        /// 关闭IC卡驱动程序
        /// </summary>
        /// <param name="CardParm">参数说明：CardParm IC卡返回参数说明</param>
        /// <returns>成功：true 失败：false Message 返回，错误说明</returns>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            //关卡
            Int16 nStatus = 0;
            try
            {
                // ic_exit runs only when the reader still answers a status query; either way the
                // fields are reset and true is returned.
                if (get_status(IcDev, ref nStatus) == 0)
                {
                    ic_exit(IcDev);///退出
                }
            }
            catch
            {
            }
            // With IcDev at -1, the next InitCard skips the close step.
            DevStatus = 0;
            IcDev = -1;
            return true;
        }
        #endregion
        #region  设备响铃
        /// <summary>
        /// 设备响铃
        /// </summary>
        /// <param name="CardParm">参数说明：CardParm IC卡返回参数说明</param>
        /// <returns>成功：true 失败：false Message 返回，错误说明</returns>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            try
            {
                // Any exception is swallowed, so the beep never changes a caller's result.
                dv_beep(IcDev, 10);
            }
            catch
            {
            }
            return true;
        }
        #endregion

        #region  检测密码
        /// <summary>
        /// 检查卡密码是否相同
        /// </summary>
        /// <param name="CardParm">参数说明：CardParm IC卡返回参数说明</param>
        /// <returns>成功：true 失败：false Message 返回，错误说明</returns>
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            bool Success = true;
            CardParm.CheckPwd = true;
            string pwd = CardParm.PassWord;
            // For CscPwd the check uses the factory code instead of the caller's password: "ffff"
            // for ReadPlan "1" and "ffffff" otherwise, as FirstInitCard tries it. The original
            // password is put back afterwards, even when InitCard fails.
            if (CardParm.OperType == "CscPwd")
            {
                CardParm.PassWord = CardParm.ReadPlan == "1" ? "ffff" : "ffffff";
            }
            // With OperType "CheckPwd" or "CscPwd", a successful InitCard also beeps.
            if (!InitCard(CardParm))
            {
                Success = false;
            }
            CardParm.PassWord = pwd;
            // CheckPwd is cleared afterwards so later calls verify the code only if they set it
            // again.
            CardParm.CheckPwd = false;
            return Success;
        }
        #endregion
    }
}
