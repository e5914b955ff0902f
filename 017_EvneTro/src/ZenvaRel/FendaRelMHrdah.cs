/*
 * Drives a contact IC card reader through the native MWIC_32_km.dll, implementing the
 * FendaRelClass operations for 4442-type cards. ReadCard, WriteCard and CheckPwd all go through
 * InitCard. InitCard opens the port and keeps the handle in IcDev and the card status in
 * DevStatus. When CheckPwd is set, it also checks the card type, the remaining-attempt counter and
 * the password before any data is touched. ReadCard and WriteCard share one data area starting at
 * card offset 32. ChangeKey never opens the device itself, so it only works while a session opened
 * and verified by InitCard, FirstInitCard or WriteCard is still open.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace EvneTro.ZenvaRel
{
    /// <summary>
    /// 明华奥汉IC读卡器
    /// </summary>
    public class FendaRelMHrdah : FendaRelClass
    {
        #region *****************************************导入底层库函数*****************************

        /// <summary>
        /// All imports bind to the same native library with stdcall. auto_init returns a device
        /// handle that callers treat as valid only when greater than zero. For the other calls,
        /// callers treat a return of 0 as success and any other value as failure.
        /// </summary>
        [DllImport(@"MWIC_32_km.dll", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern int auto_init(int icdev,int baud);//初始化函数

        [DllImport(@"MWIC_32_km.dll", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 ic_exit(Int32 icdev); //关闭设备及驱动

        [DllImport("MWIC_32_km.dll", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 srd_ver(Int32 icdev, Int32 len, Byte[] ver); //获取动态库版本号

        [DllImport("MWIC_32_km.dll", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 get_status(Int32 icdev, ref Int16 number); //检测设备是否连接

        [DllImport("MWIC_32_km.dll", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 dv_beep(Int32 icdev, Int16 time); //设备单次蜂鸣

        [DllImport("MWIC_32_km.dll", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 chk_4442(Int32 icdev); //动态检查卡型

        [DllImport("MWIC_32_km.dll", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rsct_4442(Int32 icdev,ref Int16 counter); //读取4442卡密码校验错误次数

        /// <summary>
        /// swr_4442 and srd_4442 take a card byte offset, a byte count and a buffer. In this class
        /// both are used with offset 32, so reads and writes address the same area.
        /// </summary>
        [DllImport("MWIC_32_km.dll", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 swr_4442(Int32 icdev, Int16 offset, Int16 len, Byte[] w_string);

        [DllImport("MWIC_32_km.dll", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 srd_4442(Int32 icdev, Int16 offset, Int16 len, Byte[] r_string);

        /// <summary>
        /// csc_4442 is the password check used by InitCard and FirstInitCard, and wsc_4442 is the
        /// password write used by ChangeKey. Callers always pass a length of 3, so only the first
        /// three bytes of the buffer are sent.
        /// </summary>
        [DllImport("MWIC_32_km.dll", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 csc_4442(Int32 icdev, Int16 len, Byte[] p_string);

        [DllImport("MWIC_32_km.dll", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 wsc_4442(Int32 icdev, Int16 len, Byte[] p_string);

        [DllImport("MWIC_32_km.dll", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 rsc_4442(Int32 icdev, Int16 len, Byte[] p_string);

        /// <summary>
        /// 将ASCII码转换成压缩HEX码，asc参数的长度，至少要为length的2倍，自动补f
        /// </summary>
        /// <param name="asc">要转换的asc码</param>
        /// <param name="hex">输出转换后的HEX码</param>
        /// <param name="length">长度，根据转换的情况，不能大于hex的长度</param>
        /// <returns></returns>
        [DllImport("MWIC_32_km.dll", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 asc_hex(byte[] asc, byte[] hex, Int32 length);

        /// <summary>
        /// 将HEX转换成ASCII码
        /// </summary>
        /// <param name="hex">HEX码</param>
        /// <param name="asc">转换后的ASCII码</param>
        /// <param name="length"></param>
        /// <returns></returns>
        [DllImport("MWIC_32_km.dll", CharSet = CharSet.Auto, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 hex_asc(byte[] hex, byte[] asc, Int32 length);

        /// <summary>
        /// 复位SAM卡
        /// </summary>
        /// <param name="icdev">设备标识符</param>
        /// <param name="cardSet">SAM卡接口卡座号</param>
        /// <param name="len">复位信息的长度，十六进制数</param>
        /// <param name="receive_data">复位信息</param>
        /// <returns></returns>
        [DllImport("MWIC_32_km.dll", CharSet = CharSet.Auto, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 sam_slt_reset(Int32 icdev, byte cardSet, ref Int16 len, byte[] receive_data);

        /// <summary>
        /// 用来发送开发者将要发送给SAM卡的APDU指令以及接收SAM卡返回的结果，当通过sam_slt_reset()函数复位之后，操作SAM卡之前必须先调用本函数
        /// </summary>
        /// <param name="icdev">设备标识符</param>
        /// <param name="CardType">卡座类型</param>
        /// <param name="sLen">发送的apdu指令的长度</param>
        /// <param name="send_cmd">发送的APDU指令</param>
        /// <param name="rLen">SAM卡返回的数据的长度</param>
        /// <param name="receive_data">SAM卡返回的结果</param>
        /// <returns></returns>
        [DllImport("MWIC_32_km.dll", CharSet = CharSet.Auto, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 sam_slt_protocol(Int32 icdev,byte CardType,Int16 sLen,byte[] send_cmd, ref Int16 rLen,byte[] receive_data);

        #endregion 

        #region IFendaRel 成员

        /// <summary>
        /// Public static string, so it can be read without creating an instance.
        /// </summary>
        public static String CardType = "明华奥汉&*FendaRelMHrdah";

        /// <summary>
        /// 初始化设备, 传入com口组合端口参数 9600,n,8,1
        /// 返回  true 成功， false 失败
        /// </summary>
        public override bool InitCard(FendaRelParm CardParm)
        {
            // isok only turns false in the catch block, because every failed check returns false
            // directly from inside the try. So isok is still true afterwards only when every check
            // passed.
            bool isok = true;
            Int32 ret = -1;
            try
            {
                //检查相关依赖文件
                if (!CheckDll(CardParm.SysDir + @"\MWIC_32_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + @"]是否有动态库文件MWIC_32_km.dll";
                    return false;
                }
                // A previous session is closed first, so reopening the port never leaves an older
                // handle open. Otherwise IcDev is normalised to -1.
                if (IcDev > 0)
                {
                    ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }
                
                // The baud passed to auto_init depends on the port number GetCom yields. When it
                // is 888, baud 0 is passed; any other port gets 9600.
                if (GetCom(CardParm.CscCom) == 888)
                {
                    IcDev = auto_init(GetCom(CardParm.CscCom),0); //激活设备
                }
                else
                {
                    IcDev = auto_init(GetCom(CardParm.CscCom),9600); //激活设备
                }

                if (IcDev <= 0)
                {
                    CardParm.Message = "初始化端口失败！";
                    return false;
                }

                Int16 devSstatus = 0;

                // get_status fills devSstatus, which is copied into DevStatus even when the call
                // fails. The insert check below treats a DevStatus of 0 as no card present.
                ret = get_status(IcDev, ref devSstatus);
                DevStatus = devSstatus;
                if (ret != 0)
                {
                    CardParm.Message = "检测设备当前状态失败" + ret.ToString();
                    return false;
                }

                // When CheckPwd is false, only the device is opened and its status read. None of
                // the card checks below run.
                if (CardParm.CheckPwd) //确认了操作部卡，才校验密码  读卡不校验密码
                {
                    //1、检查是否插卡
                    if (DevStatus == 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        return false;
                    }

                    //2、检查卡型
                    ret = chk_4442(IcDev);
                    if (ret != 0)
                    {
                        CardParm.Message = "检查卡型失败!";
                        return false;
                    }

                    //3、检查卡密码出错次数
                    Int16 count = 0;
                    // rsct_4442 returns the card's remaining-attempt counter. A value of 0 is
                    // treated as locked, and the messages below report 3 - count as the number of
                    // errors made.
                    ret = rsct_4442(IcDev, ref count);
                    if (ret != 0)
                    {
                        CardParm.Message = "无效的卡!";
                        return false;
                    }

                    if (count == 0)//出错次数已经超过3次
                    {
                        CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                        return false;
                    }

                    //4、校验卡密码
                    if (CardParm.OperType != "ReadCard") //读卡不校验密码
                    {
                        // The 4-byte buffer is filled in one of three ways, depending on ReadPlan
                        // and the password. Under ReadPlan "1", "ffffff" is packed into 3 bytes
                        // and any other password's raw encoded bytes replace the buffer. Otherwise
                        // the password is packed, two characters per byte.
                        byte[] pwd = new byte[4];
                        byte[] pwdasc = System.Text.Encoding.Default.GetBytes(CardParm.PassWord);
                        if (CardParm.ReadPlan == "1")
                        {
                            if (CardParm.PassWord == "ffffff")
                            {
                                asc_hex(pwdasc, pwd, 3);
                            }
                            else
                            {
                                pwd = pwdasc;
                            }
                        }
                        else
                        {
                            // The packed length is capped at the buffer size. For example, a
                            // 6-character password gives min(3, 4) = 3 bytes, a 10-character one
                            // gives min(5, 4) = 4, and a 1-character one gives 0.
                            asc_hex(pwdasc, pwd, Math.Min(pwdasc.Length / 2, pwd.Length));
                        }

                        ret = csc_4442(IcDev, 3, pwd);

                        if (ret != 0)
                        {
                            // After a failed check the counter is read again, so the message can
                            // show the updated attempt count. For example, a counter of 2 reports
                            // that 1 error has been made.
                            count = 0;
                            ret = rsct_4442(IcDev, ref count);
                            if (ret != 0)
                            {
                                CardParm.Message = "客户库密码校验错误，无效的卡!";
                                return false;
                            }
                            if (count == 0)//出错次数已经超过3次
                            {
                                CardParm.Message = "客户库密码校验错误，此卡操作错误3次,已被锁定,不能再使用!";
                                return false;
                            }

                            CardParm.Message = "客户库密码校验错误，此卡操作错误[" + (3 - count).ToString() + "]次,超过3次将被锁定,不能再使用!";
                            return false;
                        }
                    }
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                isok = false;
            }
            if (isok)
            {
                // The confirmation beep only happens on full success and only for these three
                // operation types. ReadCard and WriteCard beep on their own afterwards.
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd")
                {
                    //首次开卡蜂鸣提示
                    BeepCard(CardParm);
                }
            }
            return isok;
        }

        /// <summary>
        /// 首次开卡，必须传上县局编号，此方法会设置客户库密码 CheckPwd
        /// </summary>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            // Follows the same open and card-check sequence as InitCard, but always with the card
            // checks and without the OperType gates. It then verifies the card with the starting
            // password.
            bool isok = true;
            Int32 ret = -1;
            try
            {
                //检查相关依赖文件
                if (!CheckDll(CardParm.SysDir + @"\MWIC_32_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + @"]是否有动态库文件MWIC_32_km.dll";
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
                    IcDev = auto_init(GetCom(CardParm.CscCom),0); //激活设备
                }
                else
                {
                    IcDev = auto_init(GetCom(CardParm.CscCom),9600); //激活设备
                }

                if (IcDev <= 0)
                {
                    CardParm.Message = "初始化端口失败！";
                    return false;
                }

                Int16 devSstatus = 0;

                ret = get_status(IcDev, ref devSstatus);
                DevStatus = devSstatus;
                if (ret != 0)
                {
                    CardParm.Message = "检测设备当前状态失败" + ret.ToString();
                    return false;
                }

                //1、检查是否插卡
                if (DevStatus == 0)
                {
                    CardParm.Message = "请插卡后再执行此操作！";
                    return false;
                }

                //2、检查卡型
                ret = chk_4442(IcDev);
                if (ret != 0)
                {
                    CardParm.Message = "检查卡型失败!";
                    return false;
                }

                //3、检查卡密码出错次数
                Int16 count = 0;
                ret = rsct_4442(IcDev, ref count);
                if (ret != 0)
                {
                    CardParm.Message = "无效的卡!";
                    return false;
                }

                if (count == 0)//出错次数已经超过3次
                {
                    CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                    return false;
                }

                //4、首次开卡用ffffff校验一次
                byte[] pwd = new byte[4];
                // "ffffff" is tried first. If it is accepted, the card's password is replaced with
                // CardParm.PassWord. If it is rejected, CardParm.PassWord itself is tried, and
                // success there leaves the password unchanged.
                byte[] pwdasc = System.Text.Encoding.Default.GetBytes("ffffff");
                if (CardParm.ReadPlan == "1")
                {
                    asc_hex(pwdasc, pwd, 3);
                }
                else
                {
                    asc_hex(pwdasc, pwd, Math.Min(pwdasc.Length / 2, pwd.Length));
                }

                ret = csc_4442(IcDev, 3, pwd);

                if (ret != 0)
                {
                    //使用用户新密码进行校验
                    pwd = new byte[4];
                    pwdasc = System.Text.Encoding.Default.GetBytes(CardParm.PassWord);
                    if (CardParm.ReadPlan == "1")
                    {
                        // Under ReadPlan "1" the user password's raw encoded bytes are sent
                        // unpacked, the same way InitCard sends them.
                        pwd = pwdasc;
                    }
                    else
                    {
                        asc_hex(pwdasc, pwd, Math.Min(pwdasc.Length / 2, pwd.Length));
                    }

                    ret = csc_4442(IcDev, 3, pwd);

                    if (ret != 0)
                    {
                        // Both passwords were rejected, so the counter is re-read to report
                        // whether the card is now locked or how many errors have been made.
                        count = 0;
                        ret = rsct_4442(IcDev, ref count);
                        if (ret != 0)
                        {
                            CardParm.Message = "客户库密码和出厂密码都校验错误，无效的卡!";
                            return false;
                        }
                        if (count == 0)//出错次数已经超过3次
                        {
                            CardParm.Message = "客户库密码和出厂密码都校验错误，此卡操作错误3次,已被锁定,不能再使用!";
                            return false;
                        }
                        CardParm.Message = "客户库密码和出厂密码都校验错误，此卡操作错误[" + (3 - count).ToString() + "]次,超过3次将被锁定,不能再使用!";
                        return false;
                    }
                }
                else
                { 
                    //使用默认出厂密码重置新密码
                    if (!ChangeKey(CardParm))
                    {
                        CardParm.Message = "出厂密码校验成功，修改客户库密码错误!";
                        return false;
                    }
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                isok = false;
            }
            // The device is left open on return. No ExitCard is called here.
            return isok;
        }
        /// <summary>
        /// 读卡，内含调用初始化设备方法
        /// 返回  true 成功， false 失败，返回的信息在 OutValule
        /// </summary>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool isok = true;
            Int32 ret = 0;
            StringBuilder sbr = new StringBuilder();
            // M1Snr is set to 0 at this point, because ret has not yet been assigned by any call.
            M1Snr = ret; //无需获取卡序号
            try
            {
                // Setting CheckPwd makes InitCard verify the card's insertion, type and counter.
                // The password check still depends on OperType.
                CardParm.CheckPwd = true;
                if (InitCard(CardParm))
                {

                    // Reads 64 bytes from offset 32: the 48-byte data area that WriteCard fills,
                    // plus 16 more bytes.
                    Byte[] r_string = new Byte[48 + 16]; //明华读卡DLL里用的是64个字节，读取内容+16个字节，我们数据是48+16(多16字节总和校验)
                    ret = srd_4442(IcDev, 32, 48+16, r_string);
                    if (ret != 0)
                    {
                        CardParm.Message = "读卡信息错误！";
                        isok = false;
                    }
                    else
                    {
                        //将byte转string处理中文乱码
                        Encoding gb2312 = Encoding.GetEncoding("gb2312");
                        // All 64 bytes are decoded as GB2312, so the extra 16 bytes and any
                        // trailing space padding are included in OutValule.
                        sbr.Append(gb2312.GetString(r_string));
                    }
                }
                else
                {
                    CardParm.CheckPwd = false;
                    isok = false;
                }
            }
            catch
            {
                CardParm.CheckPwd = false;
                CardParm.Message = "读卡发生异常！";
                isok = false;
            }

            // Beep and ExitCard run whatever the outcome, so every read ends with the device
            // closed.
            BeepCard(CardParm);
            ExitCard(CardParm);

            if (isok)
            {
                CardParm.OutValule = sbr.ToString();
            }
            else
            {
                CardParm.OutValule = "";
            }

            return isok;
        }

        /// <summary>
        /// 写卡，内含调用初始化设备方法
        /// 返回  true 成功， false 失败，需写入的信息传入 InputValule
        ///明华底层一直往后写，如果后面有数据会把原来数据覆盖。信息长度是48（汉字24个，数字字母用汉字代替），不足长度后面用空格补足，所有区域全部覆盖的方式写卡；
        /// </summary>
        public override bool WriteCard(FendaRelParm CardParm)
        {
            bool isok = true;

            // Empty input returns false before the device is opened, and no Message is set.
            if (CardParm.InputValule.Length <= 0)
            {
                return false;
            }

            // Input is padded to 48 characters with spaces, so the write covers the whole area.
            // For example, "ABC" becomes "ABC" followed by 45 spaces.
            if (CardParm.InputValule.Length < 48)
            {
                CardParm.InputValule = CardParm.InputValule.PadRight(48, ' ');//右方向补空格
            }

            try
            {
                CardParm.CheckPwd = true;
                if (InitCard(CardParm))
                {
                    // Exactly 48 bytes are written at offset 32, whatever the encoded length is.
                    // That is the same area ReadCard reads.
                    Byte[] p_value = System.Text.Encoding.Default.GetBytes(CardParm.InputValule);
                    if (swr_4442(IcDev, 32, 48, p_value) != 0)
                    {
                        CardParm.Message = "写卡失败！";
                        isok = false;
                    }
                }
                else
                {
                    CardParm.CheckPwd = false;
                    isok = false;
                }
            }
            catch
            {
                CardParm.CheckPwd = false;
                CardParm.Message = "写卡调用异常!";
                isok = false;
            }

            // Unlike ReadCard, the device is not closed here. RenewCard relies on this, because
            // its later ChangeKey call reuses the open session.
            BeepCard(CardParm);

            return isok;
        }

        /// <summary>
        /// 修改IC卡客户库密码
        /// </summary>
        public override bool ChangeKey(FendaRelParm CardParm,string pwd=null)
        {
            // The password source is the pwd argument when it is not blank; otherwise it is
            // CardParm.PassWord. It is encoded as ASCII, whereas InitCard uses Encoding.Default.
            bool isok = true;
            try
            {
                Byte[] pwdasc;
                Byte[] pwdhex = new Byte[4];
                if (String.IsNullOrWhiteSpace(pwd))
                {
                    pwdasc = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                }
                else
                {
                    pwdasc = System.Text.Encoding.ASCII.GetBytes(pwd);
                }

                // Under ReadPlan "1", packing only happens when the pwd argument itself is
                // "ffffff". A CardParm.PassWord of "ffffff" with no argument is sent as raw bytes.
                if (CardParm.ReadPlan == "1")
                {
                    if (pwd == "ffffff")
                    {
                        asc_hex(pwdasc, pwdhex, 3);
                    }
                    else
                    {
                        pwdhex = pwdasc;
                    }
                }
                else
                {
                    asc_hex(pwdasc, pwdhex, Math.Min(pwdasc.Length / 2, pwdhex.Length));
                }

                // wsc_4442 acts on whatever session IcDev currently holds. A closed handle (-1)
                // makes this call run against no device.
                if (wsc_4442(IcDev, 3, pwdhex) != 0)
                {
                    CardParm.Message = "修改密码错误!";
                    return false;
                }
            }
            catch(Exception e)
            {
                CardParm.Message = "IC卡客户库密码写入异常!"+e.Message; 
                isok = false;
            }

            return isok;
        }

        /// <summary>
        /// 清卡
        /// </summary>
        public override bool ClearCard(FendaRelParm CardParm)
        {
            #region 使用覆盖写的方式，先写入空数据
            // A 64-character blank string is handed to WriteCard, which sends only its first 48
            // bytes to the card.
            CardParm.InputValule = "".PadRight(64);//初始化卡时需要清一次卡，这里直接将数据清空即可。
            return WriteCard(CardParm); 
            #endregion
        }

        /// <summary>
        /// 恢复初始化卡  初始密码为ffffff
        /// </summary>
        /// <returns></returns>
        public override bool RenewCard(FendaRelParm CardParm)
        {
            bool isok = true;
            try
            {
                // Short-circuit order matters here. ChangeKey runs only if ClearCard succeeded,
                // and it then uses the device session that WriteCard left open to set the password
                // back to "ffffff".
                if (ClearCard(CardParm) && ChangeKey(CardParm,"ffffff"))
                {
                    isok = true;
                }
                else
                {
                    isok = false;
                }

            }
            catch (Exception e)
            {
                CardParm.Message = "恢复初始化发生异常!" + e.Message;
                isok = false;
            }

            return isok;

        }

        /// <summary>
        /// 关闭设备
        /// </summary>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            Int16 status = 0;
            try
            {
                // ic_exit is only called when the status query succeeds on the current handle.
                // Exceptions are swallowed either way.
                if (get_status(IcDev, ref status) == 0)
                {
                    ic_exit(IcDev);
                }
            }
            catch
            {
            }
            // The state is reset and true is returned no matter what happened, so callers can call
            // ExitCard repeatedly.
            DevStatus = 0;
            IcDev = -1;
            return true;
        }



        /// <summary>
        /// 控制蜂鸣器
        /// </summary>
        /// <returns></returns>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            try
            {
                // Beeps with a time argument of 10 on whatever IcDev holds. The result and any
                // exception are ignored, so this always returns true.
                dv_beep(IcDev, 10);
            }
            catch
            {
            }
            return true;
        }

        public override bool CheckPwd(FendaRelParm CardParm)
        //验证用户卡密码
        {
            bool ret = true;

            // For OperType "CscPwd", the check runs against "ffffff" instead of the user's entry.
            // The entered password is restored afterwards so later calls, such as ChangeKey, still
            // see it.
            CardParm.CheckPwd = true;
            String pwdtemp = CardParm.PassWord; //暂存用户输入的想修改的用户密码，后面赋值回来
            if (CardParm.OperType == "CscPwd")
            {
                CardParm.PassWord = "ffffff";//这里用出厂密码匹配
            }

            if (!InitCard(CardParm))
            {
                ret = false; 
            }

            // The password and CheckPwd are restored whether or not InitCard succeeded. The device
            // session is left open for a following operation.
            CardParm.PassWord = pwdtemp;
            CardParm.CheckPwd = false;

            return ret;
        }

        #endregion
    }
}
