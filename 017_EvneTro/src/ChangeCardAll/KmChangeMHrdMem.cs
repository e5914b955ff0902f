using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.ServiceModel;

#region Irfcard.dll动态库的内部函数
/*
Description: 初始化读卡设备。
Input  Param: port 所用端口，baud 通讯波特率。
Return Value: 通信设备标识符(非正表示初始化失败)。

extern "C" _declspec(dllexport) int __stdcall ic_init(int port, unsigned long baud);

Description: 关闭设备，应用程序退出前应调用本函数来关闭设备并释放资源。
Input  Param: icdev 通信设备标识符
Return Value: 成功返回 0，失败返回非 0。

extern "C" _declspec(dllexport) int __stdcall ic_exit(int icdev);

Description: 读取读卡器固件版本号。
Input  Param: icdev 通信设备标识符，len 版本号字符串的长度， ver=版本号。
Return Value: 成功返回 0，失败返回非 0。

extern "C" _declspec(dllexport) int __stdcall srd_ver(int icdev, int len, char * ver);

Description: 返回设备当前状态。
Input  Param: icdev 通信设备标识符。
Return Value: status = 设备状态响应值。

extern "C" _declspec(dllexport) int __stdcall get_status(int icdev, int * number);

Description: 发声（读卡器的蜂鸣器）。
Input  Param: icdev 通信设备标识符，time＝0-100，要求蜂鸣时间，单位10毫秒。
Return Value: 成功返回0，失败返回非0。

extern "C" _declspec(dllexport) int __stdcall dv_beep(int icdev, unsigned int time);

Description: 检测 4442 型卡片类型是否正确。
Input  Param: icdev 通信设备标识符。
Return Value: 成功返回0，失败返回非0。

extern "C" _declspec(dllexport) int __stdcall chk_4442(int icdev);

Description: 获取 4442 型卡密码校验剩余次数。
Input  Param: icdev 通信设备标识符。
Return Value: counter = 剩余次数，成功返回0，失败返回非0。

extern "C" _declspec(dllexport) int __stdcall rsct_4442(int icdev, int * counter);

Description: 写 4442 型 SLE4442 卡加密存储区块。
Input  Param: icdev 通信设备标识符，offset =偏移地址，len ＝ 数据长度， w_string ＝ 写入数据。
Return Value: 成功返回0，失败返回非0。

extern "C" _declspec(dllexport) int __stdcall swr_4442(int icdev, int offset, int len, unsigned char * w_string);

Description: 读 4442 型 SLE4442 卡加密存储区块
Input  Param: icdev 通信设备标识符，offset ＝偏移地址，len＝ 数据长度。
Return Value: success = 返回0，失败返回非0；ptr_data = 存储区数据缓冲区。

extern "C" _declspec(dllexport) int __stdcall srd_4442(int icdev, int offset, int len, unsigned char * r_string);

Description: 写 4442 型 SLE4442 卡安全存储区内容。
Input  Param: icdev 通信设备标识符，len ＝ 密码长度 3，p_string ＝ 写入密码。
Return Value: 成功返回0，失败返回非0。

extern "C" _declspec(dllexport) int __stdcall csc_4442(int icdev, int len, unsigned char * p_string);

Description: 全部擦除 4442 型 SLE4442 卡数据。注意：该函数可以删除已写入的
 4442 型卡数据，请慎用。
Input  Param: icdev 通信设备标识符，len ＝ 密码长度 3，p_string = 密码。
Return Value: 成功返回0，失败返回非0。

extern "C" _declspec(dllexport) int __stdcall wsc_4442(int icdev, int len, unsigned char * p_string);

Description: 读 4442 型 SLE4442 卡安全存储区内容。
Input  Param: icdev 通信设备标识符，len ＝ 密码长度 3，p_string ＝ 写入密码。
Return Value: 成功返回0，失败返回非0。

extern "C" _declspec(dllexport) int __stdcall rsc_4442(int icdev, int len, unsigned char * p_string);

Description: 将 ASC 码转化为 HEX
Input  Param: asc ＝ 输入 ASC 码，length ＝ 长度，hex ＝ 输出的 HEX 码
Return Value: 成功返回0，失败返回非0。

extern "C" _declspec(dllexport) int __stdcall asc_hex(unsigned char * asc, unsigned char * hex, int length);

Description: 将 HEX 码转化为 ASC
Input  Param: hex ＝ 输入 HEX 码，length ＝ 长度，asc ＝ 输出的 ASC 码
Return Value: 成功返回0，失败返回非0。

extern "C" _declspec(dllexport) int __stdcall hex_asc(unsigned char * hex, unsigned char * asc, int length);
extern "C" _declspec(dllexport) int __stdcall sam_slt_reset(int icdev, unsigned char cardSet, int * len, unsigned char * receive_data);
extern "C" _declspec(dllexport) int __stdcall sam_slt_protocol(int icdev, unsigned char CardType, int sLen, unsigned char *send_cmd, int *rLen, unsigned char *receive_data);
*/
#endregion

namespace EvneTro.ChangeCardAll
{
    /// <summary>
    /// 补卡调用第三方动态库类
    /// </summary>
    public class KmChangeMHrdMem : ChangeCardClass
    {
        /// <summary>
        /// 卡片名称
        /// </summary>
        public static string CardType = "明华KRD-EB-MEM&*KmChangeMHrdMem";//卡名称

        #region 外部函数声明
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int32 ic_init(Int32 com, Int32 baud);
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short ic_exit(Int32 icdev);
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short srd_ver(Int32 icdev, Int32 len, byte[] ver);
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short get_status(Int32 icdev, ref Int16 number);
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short dv_beep(Int32 icdev, Int16 time);
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short chk_4442(Int32 icdev);
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short rsct_4442(Int32 icdev, ref Int16 counter);
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short swr_4442(Int32 icdev, Int16 offset, Int16 len, byte[] w_string);
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short srd_4442(Int32 icdev, Int16 offset, Int16 len, byte[] r_string);
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short csc_4442(Int32 icdev, Int16 len, byte[] p_string);
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short wsc_4442(Int32 icdev, Int16 len, byte[] p_string);
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short rsc_4442(Int32 icdev, Int16 len, byte[] p_string);
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short asc_hex(byte[] asc, byte[] hex, Int32 length);
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short hex_asc(byte[] hex, byte[] asc, Int32 length);
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short sam_slt_reset(Int32 icdev, byte cardSet, ref Int16 len, byte[] receive_data);
        [DllImport("mwic_krdebmem_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short sam_slt_protocol(Int32 icdev, byte CardType, Int16 sLen, byte[] send_cmd, ref Int16 rLen, byte[] receive_data);
        #endregion

        #region InitCard 卡初始化
        /// <summary>
        /// 卡初始化
        /// </summary>
        /// <param name="CardParm">卡动态库调用参数类</param>
        /// <returns>卡初始化是否成功</returns>
        public override bool InitCard(EvneTro.FendaRelParm CardParm)
        {
            // The result starts as success and becomes false only in the catch block; every other
            // failure returns false directly and sets CardParm.Message first.
            bool success = true;
            int status = -1;
            try
            {
                // Checks for the vendor library before any P/Invoke call, so a missing file gives
                // a readable message instead of an exception on the first call.
                if (!CheckDll(CardParm.SysDir + "\\mwic_krdebmem_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwic_krdebmem_km.dll";
                    return false;
                }
                // A handle left open by an earlier call is closed before the port is opened again,
                // so each call starts with exactly one open device.
                if (this.IcDev > 0)
                {
                    this.ExitCard(CardParm);
                }
                else
                {
                    this.IcDev = -1;
                }

                // The port number comes from CardParm.CscCom through GetCom, at a fixed 9600 baud;
                // a result of zero or less means the port could not be opened.
                this.IcDev = ic_init(this.GetCom(CardParm.CscCom), 9600); 
                if (this.IcDev <= 0)
                {
                    CardParm.Message = "初始化端口失败！";
                    return false;
                }

                Int16 nState = 0;
                // The device state is stored in DevStatus even when the status call fails, so
                // callers can still see the last value that was read.
                status = get_status(this.IcDev, ref nState);
                this.DevStatus = nState;
                if (status != 0)
                {
                    CardParm.Message = "检测设备当前状态失败" + status.ToString();
                    return false;
                }

                #region 是否校验密码
                // The card checks below run only when CheckPwd is set; ReadCard and WriteCard set
                // it to true before calling this method.
                if (CardParm.CheckPwd) 
                {
                    // A state of zero is taken to mean that no card is inserted, so nothing is
                    // sent to the card.
                    if (this.DevStatus == 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        return false;
                    }

                    status = chk_4442(this.IcDev);
                    if (status != 0) 
                    {
                        CardParm.Message = "检查卡型失败!";
                        return false;
                    }

                    // Checks the remaining password attempts before trying the password, because a
                    // try on a card with zero attempts left cannot succeed.
                    Int16 cnt = 0;
                    status = rsct_4442(this.IcDev, ref cnt);
                    if (status != 0) 
                    {
                        CardParm.Message = "无效的卡!";
                        return false;
                    }
                    if (cnt == 0) 
                    {
                        CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                        return false;
                    }

                    // Read operations skip password verification; any OperType that contains
                    // "ReadCard" only needs the card type and counter checks.
                    if (!CardParm.OperType.Contains("ReadCard"))
                    {
                        byte[] hexPwd = new byte[4];
                        // Encoding.Default uses the machine's ANSI code page, so a password with
                        // non-ASCII characters gives different bytes on different systems.
                        byte[] ascPwd = System.Text.Encoding.Default.GetBytes(CardParm.ChangePassWord);
                        // With ReadPlan "1", only the literal "ffffff" is converted to 3 hex
                        // bytes. Any other password is sent as its raw character bytes. With other
                        // plans the whole string is hex-converted, for example "123456" becomes 3
                        // bytes.
                        if (CardParm.ReadPlan == "1")
                        {
                            if (CardParm.ChangePassWord == "ffffff")
                            {
                                Int32 cur = asc_hex(ascPwd, hexPwd, 3);
                            }
                            else
                            {
                                hexPwd = ascPwd;
                            }
                        }
                        else
                        {
                            Int32 cur = asc_hex(ascPwd, hexPwd, Math.Min(ascPwd.Length / 2, 3));
                        }
                        // Only the first 3 bytes of hexPwd are sent, whether the array came from
                        // asc_hex or from the raw characters.
                        status = csc_4442(this.IcDev, 3, hexPwd);
                        if (status != 0)
                        {
                            // After a failed check the counter is read again, so the message can
                            // show the attempts already used. For example, cnt 1 gives "2" used,
                            // and 3 attempts lock the card.
                            cnt = 0;
                            status = rsct_4442(this.IcDev, ref cnt);
                            if (status != 0)
                            {
                                CardParm.Message = "客户库密码校验错误，无效的卡!";
                                return false;
                            }
                            if (cnt == 0)
                            {
                                CardParm.Message = "客户库密码校验错误，此卡操作错误3次,已被锁定,不能再使用!";
                                return false;
                            }
                            CardParm.Message = "客户库密码校验错误，此卡操作错误[" + (3 - cnt).ToString() + "]次,超过3次将被锁定,不能再使用!";
                            return false;
                        }
                    }
                }
                #endregion
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                success = false;
            }

            if (success)
            {
                // The reader beeps here only for the test, password-check and password-set
                // operations; ReadCard and WriteCard beep themselves afterwards.
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd"|| CardParm.OperType=="CscPwd")
                {
                    this.BeepCard(CardParm); 
                } 
            }
            return success;
        }
        #endregion

        #region ReadCard 读卡
        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="CardParm">卡动态库调用参数类</param>
        /// <returns>读卡是否成功</returns>
        public override bool ReadCard(EvneTro.FendaRelParm CardParm)
        {
            bool success = true;
            int status = 0;
            StringBuilder sb = new StringBuilder();
            // M1Snr is reset to zero because this card type has no serial number to report.
            this.M1Snr = status;
            try
            {
                // Forces the card type and attempt-counter checks; a read never verifies the
                // password, because OperType contains "ReadCard".
                CardParm.CheckPwd = true;
                if (this.InitCard(CardParm))
                {
                    byte[] varSector = new byte[48];
                    // Reads 48 bytes of card memory starting at offset 32; WriteCard writes the
                    // same range.
                    if (srd_4442(this.IcDev, 32, 48, varSector) != 0)
                    {
                        CardParm.Message = "读卡信息错误！";
                        success = false;
                    }
                    else
                    {
                        System.Text.Encoding chs = System.Text.Encoding.GetEncoding("gb2312");
                        sb.Append(chs.GetString(varSector));
                    }
                }
                else
                {
                    // On failure CheckPwd is reset to false, so the flag does not carry over into
                    // the next call that uses the same CardParm.
                    CardParm.CheckPwd = false;
                    success = false;
                }
            }
            catch
            {
                CardParm.CheckPwd = false;
                CardParm.Message = "读卡发生异常！";
                success = false;
            }
            // Beep and exit run on both success and failure, so the device is always closed after
            // a read.
            this.BeepCard(CardParm);
            this.ExitCard(CardParm);
            if (success)
            {
                CardParm.OutValule = sb.ToString();
                int nLen = 0;
                // The card number is the text before the first NUL character, with trailing spaces
                // trimmed. If the data has no NUL, as after WriteCard's space padding, it is the
                // whole text, trimmed.
                nLen = sb.ToString().IndexOf("\0");
                string tmp = "";
                if (nLen >= 0)
                {
                    tmp = sb.ToString().Substring(0, nLen).TrimEnd();
                }
                else
                {
                    tmp = sb.ToString().TrimEnd();
                }

                CardParm.ChangeCardNo = tmp;
                // This card type stores no balance, so the amount is always reported as 0.00.
                CardParm.ChangeCardAmt = "0.00";
            }
            else
            {
                CardParm.OutValule = "";
            }
            return success;
        }
        #endregion

        #region WriteCard 写卡
        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="CardParm">卡动态库调用参数类</param>
        /// <returns>写卡是否成功</returns>
        public override bool WriteCard(EvneTro.FendaRelParm CardParm)
        {
            bool success = true;
            // Empty input is rejected without touching the device and without setting a message.
            if (CardParm.InputValule.Length <= 0)
            {
                return false;
            }
            // Short input is padded with spaces to the 48 bytes written below. For example, "A1"
            // becomes "A1" followed by 46 spaces. Characters that encode to more than one byte can
            // make the byte array longer than 48; only 48 bytes are passed.
            if (CardParm.InputValule.Length < 48)
            {
                CardParm.InputValule = CardParm.InputValule.PadRight(48, ' ');
            }

            try
            {
                CardParm.CheckPwd = true;
                // Unless OperType contains "ReadCard", InitCard verifies the customer password
                // first; swr_4442 is reached only after that check succeeds.
                if (this.InitCard(CardParm))
                {
                    byte[] w_string = System.Text.Encoding.Default.GetBytes(CardParm.InputValule);
                    int siTemp = swr_4442(this.IcDev, 32, 48, w_string);
                    if (siTemp != 0)
                    {
                        CardParm.Message = "写卡失败！";
                        success = false;
                    }
                }
                else
                {
                    CardParm.CheckPwd = false;
                    success = false;
                }
            }
            catch
            {
                CardParm.CheckPwd = false;
                CardParm.Message = "写卡调用异常!";
                success = false;
            }
            // The beep runs whether the write succeeded or failed.
            this.BeepCard(CardParm);
            return success;
        }
        #endregion

        #region ChangeKey 修改客户库密码
        /// <summary>
        /// 修改客户库密码
        /// </summary>
        /// <param name="CardParm">卡动态库调用参数类</param>
        /// <param name="pwd">要修改的密码或验证的密码</param>
        /// <returns>修改密码是否成功</returns>
        public override bool ChangeKey(EvneTro.FendaRelParm CardParm, string pwd = null)
        {
            bool success = true;
            try
            {
                // When pwd is given it takes the place of CardParm.ChangePassWord. Unlike
                // InitCard, this method uses ASCII encoding.
                byte[] ascPwd;
                byte[] hexPwd = new byte[4];
                if (string.IsNullOrWhiteSpace(pwd))
                {
                    ascPwd = System.Text.Encoding.ASCII.GetBytes(CardParm.ChangePassWord);
                }
                else
                {
                    ascPwd = System.Text.Encoding.ASCII.GetBytes(pwd);
                }

                if (CardParm.ReadPlan == "1")
                {
                    // This branch tests the pwd argument, not the resolved password, so "ffffff"
                    // is converted to hex only when it is passed in directly, as RenewCard does.
                    if (pwd == "ffffff")
                    {
                        Int32 cur = asc_hex(ascPwd, hexPwd, 3);
                    }
                    else
                    {
                        hexPwd = ascPwd;
                    }
                }
                else
                {
                    Int32 cur = asc_hex(ascPwd, hexPwd, Math.Min(ascPwd.Length / 2, 3));
                }
                // Writes the new 3-byte password to the card; it relies on an open device whose
                // password was already verified by an earlier InitCard.
                if (wsc_4442(this.IcDev, 3, hexPwd) != 0)
                {
                    CardParm.Message = "修改密码错误!";
                    return false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "IC卡客户库密码写入异常!" + ex.Message;
                success = false;
            }
            return success;
        }
        #endregion

        #region ClearCard 清卡
        /// <summary>
        /// 清卡（将卡片写入空格）
        /// </summary>
        /// <param name="CardParm">卡动态库调用参数类</param>
        /// <returns>清卡是否成功</returns>
        public override bool ClearCard(EvneTro.FendaRelParm CardParm)
        {
            // Clearing writes 48 spaces through WriteCard, so the same password check and memory
            // range apply.
            CardParm.InputValule = "".PadRight(48);
            return this.WriteCard(CardParm);
        }
        #endregion

        #region RenewCard 恢复初始化密码
        /// <summary>
        /// 恢复初始化密码
        /// </summary>
        /// <param name="CardParm">卡动态库调用参数类</param>
        /// <returns>恢复初始化密码是否成功</returns>
        public override bool RenewCard(EvneTro.FendaRelParm CardParm)
        {
            bool success = true;
            try
            {
                // The data is cleared first, while the current password is still valid, and only
                // then is the password reset to "ffffff". If the clear fails, the password is not
                // changed.
                if (this.ClearCard(CardParm) && this.ChangeKey(CardParm,"ffffff"))
                {
                    success = true;
                }
                else
                {
                    success = false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "恢复初始化发生异常!" + ex.Message;
                success = false;
            }
            return success;
        }
        #endregion

        #region ExitCard 退出
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="CardParm">卡动态库调用参数类</param>
        /// <returns>退出发生是否成功</returns>
        public override bool ExitCard(EvneTro.FendaRelParm CardParm)
        {
            Int16 nState = 0;
            // ic_exit is called only when the device still answers a status query; local state is
            // reset in every case, so the method always returns true.
            try
            {
                if (get_status(this.IcDev, ref nState) == 0)
                {
                    ic_exit(this.IcDev);
                }
            }
            catch
            {
            }
            this.DevStatus = 0;
            this.IcDev = -1;
            return true;
        }
        #endregion

        #region BeepCard 响一声提示
        /// <summary>
        /// 响一声提示
        /// </summary>
        /// <param name="CardParm">卡动态库调用参数类</param>
        /// <returns>响声是否成功</returns>
        public override bool BeepCard(EvneTro.FendaRelParm CardParm)
        {
            // The time is given in units of 10 ms, so 10 means about 100 ms; the result of the
            // call is ignored.
            try
            {
                dv_beep(this.IcDev, 10);
            }
            catch
            {
            }
            return true;
        }
        #endregion

    }
}
