/*
 * Drives a card reader through a native library to verify, read, write and reset the security code
 * and data area of a 4442-type card. Every public operation takes one FendaRelParm that carries
 * the inputs (port, password, data, operation type, ReadPlan) and receives Message and OutValule
 * back. InitCard and FirstInitCard open the port, keep the handle in IcDev and check the card and
 * its code. ReadCard, WriteCard and CheckPwd run InitCard first, while ChangeKey opens nothing and
 * uses the handle left open by an earlier call. ExitCard closes the handle and resets IcDev to -1
 * and DevStatus to 0.
 */
using System;
using System.Linq;
using System.Text;
using EvneTro;

namespace EvneTro.ZenvaRel
{
    /// <summary>
    /// 报电明华科IC卡读卡器DLL
    /// </summary>
    public class FendaRelMHrdTld : FendaRelClass
    {
        /// <summary>
        /// 设备类型
        /// </summary>
        public static string CardType = "明华奥汉(示例客户)&*FendaRelMHrdTld";

        #region DLL函数
        /// <summary>
        /// Each entry point is bound stdcall from the same native library. The wrappers below treat
        /// a zero short result as success. auto_init's int result is kept as the device handle and
        /// counts as valid only when it is above zero.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "auto_init", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int auto_init(int icdev, int baud);//自动搜索发现端口
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "ic_exit", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern short ic_exit(int icdev);//关闭发现端口
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "srd_ver", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern short srd_ver(int icdev, int len, byte[] ver);//读卡器动态库信息
        /// <summary>
        /// get_status fills number with the reader's card state. Callers store it in DevStatus and
        /// read 0 as no card inserted.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "get_status", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern short get_status(int icdev, ref short number);//读取IC卡状态
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "dv_beep", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern short dv_beep(int icdev, short time);//蜂鸣
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "chk_4442", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern short chk_4442(int icdev);//检查IC卡是否为4442
        /// <summary>
        /// rsct_4442 fills counter with what the messages treat as remaining code attempts: 0 means
        /// the card is locked, and 3 minus the counter is reported as the number of failed
        /// attempts.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "rsct_4442", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern short rsct_4442(int icdev, ref short counter);//读取4442卡剩余校验密码次数
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "swr_4442", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern short swr_4442(int icdev, short offset, short len, byte[] w_string);//写4442卡ASCII代码区
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "srd_4442", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern short srd_4442(int icdev, short offset, short len, byte[] r_string);//读取4442卡ASCII代码区
        /// <summary>
        /// csc_4442 is always called here with length 3, so only the first three bytes of the key
        /// array are passed as the code.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "csc_4442", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern short csc_4442(int icdev, short len, byte[] p_string);//校验4442安全码
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "wsc_4442", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern short wsc_4442(int icdev, short len, byte[] p_string);//写4442安全码
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "rsc_4442", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern short rsc_4442(int icdev, short len, byte[] p_string);//读4442安全码
        /// <summary>
        /// Callers pass the output byte count, half the text length, so six hex characters such as
        /// "ffffff" with length 3 pack into three bytes.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "asc_hex", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern short asc_hex(byte[] asc, byte[] hex, int length);//将ascii代码转化为16进制
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "hex_asc", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern short hex_asc(byte[] hex, byte[] asc, int length);//将16进制转化为ascii代码
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "sam_slt_reset", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern short sam_slt_reset(int icdev, byte cardSet, ref short len, byte[] receive_data);//SLT51_SAM卡操作  Reset 复位
        [System.Runtime.InteropServices.DllImport("MWIC_32_km.dll", EntryPoint = "sam_slt_protocol", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern short sam_slt_protocol(int icdev, byte CardType, short sLen, byte[] send_cmd, ref short rLen, byte[] receive_data);//SLT51_SAM卡操作 所有协议           

        #endregion

        #region 有卡初始化

        /// <summary>
        /// Opens the reader and, if asked, checks the card and its code, returning false with
        /// CardParm.Message set at the first failing step. When CardParm.CheckPwd is false it stops
        /// after reading the reader status, so it succeeds even with no card. When OperType is
        /// "ReadCard", the card type and lock counter are checked but no code is sent.
        /// </summary>
        public override bool InitCard(FendaRelParm CardParm)
        {
            bool returnValule = true;
            int initDeviceReturn = -1;//初始化设备
            try
            {
                if (!CheckDll(CardParm.SysDir + @"\MWIC_32_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件MWIC_32_km.dll";
                    return false;
                }

                // A handle above zero means a port is still open from an earlier call, so it is
                // closed first and each init starts from a closed port.
                if (IcDev > 0)
                {
                    ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }

                // A port value of 888 from GetCom is opened with baud 0, and any other port with
                // 9600. GetCom is evaluated again inside each branch.
                if (GetCom(CardParm.CscCom) == 888)
                {
                    IcDev = auto_init(GetCom(CardParm.CscCom), 0);
                }
                else
                {
                    IcDev = auto_init(GetCom(CardParm.CscCom), 9600);
                }
                // auto_init's result becomes the handle for every later call. Zero or below is a
                // failure, and IcDev keeps that value.
                if (IcDev <= 0)
                {
                    CardParm.Message = "初始化端口失败！";
                    return false;
                }

                short counter = 0;

                initDeviceReturn = get_status(IcDev, ref counter);
                // DevStatus is written before the return code is checked, so it holds whatever
                // get_status left in counter even when the call failed.
                DevStatus = counter;
                if (initDeviceReturn != 0)
                {
                    CardParm.Message = "检测设备当前状态失败" + initDeviceReturn.ToString();
                    return false;
                }
                if (CardParm.CheckPwd)
                {
                    if (DevStatus == 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        return false;
                    }

                    //1.验证卡类型
                    initDeviceReturn = chk_4442(IcDev);
                    if (initDeviceReturn != 0)
                    {
                        CardParm.Message = "检查卡型失败!";
                        return false;
                    }
                    //2.读取卡的状态
                    short cardStatus = 0;
                    initDeviceReturn = rsct_4442(IcDev, ref cardStatus);
                    if (initDeviceReturn != 0)
                    {
                        CardParm.Message = "无效的卡!";
                        return false;
                    }
                    // A zero count means the card is locked. It is checked before any code is
                    // sent, so a locked card gets no further attempt.
                    if (cardStatus == 0)
                    {
                        CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                        return false;
                    }

                    // The "ReadCard" operation skips sending the code, so a read needs only an
                    // inserted, unlocked card of the right type.
                    if (CardParm.OperType != "ReadCard")
                    {
                        // Builds the key buffer. With ReadPlan "1", the literal "ffffff" is packed
                        // from hex text into three bytes, while any other password is passed as
                        // its raw text bytes, so "123456" sends the characters "123". Other
                        // ReadPlan values always treat the password as hex text: "123456" packs
                        // into three bytes, capped at four.
                        byte[] hex = new byte[4];
                        byte[] wBytes = System.Text.Encoding.Default.GetBytes(CardParm.PassWord);
                        if (CardParm.ReadPlan == "1")
                        {
                            if (CardParm.PassWord == "ffffff")
                            {
                                asc_hex(wBytes, hex, 3);
                            }
                            else
                            {
                                hex = wBytes;
                            }
                        }
                        else
                        {
                            asc_hex(wBytes, hex, Math.Min(wBytes.Length / 2, hex.Length));
                        }
                        //3.操作4442卡
                        initDeviceReturn = csc_4442(IcDev, 3, hex);
                        // On a failed check the counter is read again so the message can report
                        // the attempts used. For example, a counter of 1 after the failure gives
                        // "[2]".
                        if (initDeviceReturn != 0)
                        {
                            cardStatus = 0;
                            initDeviceReturn = rsct_4442(IcDev, ref cardStatus);
                            if (initDeviceReturn != 0)
                            {
                                CardParm.Message = "客户库密码校验错误，无效的卡!";
                                return false;
                            }
                            if (cardStatus == 0)
                            {
                                CardParm.Message = "客户库密码校验错误，此卡操作错误3次,已被锁定,不能再使用!";
                                return false;
                            }
                            else
                            {
                                CardParm.Message = "客户库密码校验错误，此卡操作错误[" + (3 - cardStatus) + "]次,超过3次将被锁定,不能再使用!";
                                return false;
                            }
                        }
                    }
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                returnValule = false;
            }
            // Beeps only after a successful init, and only for the three test operation types.
            // ReadCard and WriteCard beep on their own.
            if (returnValule)
            {
                    if (CardParm.OperType == "InitCardTest" ||
                        CardParm.OperType == "CheckPwd" ||
                        CardParm.OperType == "CscPwd") //测试卡时哔一声
                    {
                        BeepCard(CardParm);
                    }
            }
            return returnValule;
        }


        #endregion
        #region 无卡初始化

        /// <summary>
        /// Prepares a card that may still carry the factory code. Unlike InitCard it always
        /// requires an inserted card. It tries "ffffff" first and, if that passes, writes the
        /// customer password with ChangeKey; otherwise it tries the customer password. A card
        /// matching neither code is therefore checked twice in one call.
        /// </summary>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            bool returnValule = true;
            int initDeviceReturn = -1;//初始化设备
            try
            {
                if (!CheckDll(CardParm.SysDir + @"\MWIC_32_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件MWIC_32_km.dll";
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
                else{
                    IcDev = auto_init(GetCom(CardParm.CscCom), 9600);
                }
                if (IcDev <= 0)
                {
                    CardParm.Message = "初始化端口失败！";
                    return false;
                }
               
                short counter = 0;
                initDeviceReturn = get_status(IcDev, ref counter);
                DevStatus = counter;
                if (initDeviceReturn != 0)
                {
                    CardParm.Message = "检测设备当前状态失败" + initDeviceReturn.ToString();
                    return false;
                }
                if (DevStatus == 0)
                {
                    CardParm.Message = "请插卡后再执行此操作！";
                    return false;
                }

                    //1.验证卡类型
                    initDeviceReturn = chk_4442(IcDev);
                    if (initDeviceReturn != 0)
                    {
                        CardParm.Message = "检查卡型失败!";
                        return false;
                    }
                    //2.读取卡的状态
                    short cardStatus = 0;
                    initDeviceReturn = rsct_4442(IcDev, ref cardStatus);
                    if (initDeviceReturn != 0)
                    {
                        CardParm.Message = "无效的卡!";
                        return false;
                    }
                    if (cardStatus == 0)
                    {
                        CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                        return false;
                    }
                    //3.判断是否是出厂密码
                    byte[] hex = new byte[4];
                    byte[] wBytes = System.Text.Encoding.Default.GetBytes("ffffff");
                    // The factory code is packed from hex text under either ReadPlan, and both
                    // branches give three bytes, because the capped length for "ffffff" is also 3.
                    if (CardParm.ReadPlan == "1")
                    {
                        asc_hex(wBytes, hex, 3);
                    }
                    else {
                        asc_hex(wBytes, hex, Math.Min(wBytes.Length / 2, hex.Length));
                    }
                    initDeviceReturn = csc_4442(IcDev, 3, hex);
                    if (initDeviceReturn != 0)//不是出厂密码，判断目标密码
                    {
                        hex = new byte[4];
                        wBytes = System.Text.Encoding.Default.GetBytes(CardParm.PassWord);
                        // In this retry, ReadPlan "1" always sends the password's raw text bytes,
                        // even when the password is "ffffff", unlike InitCard, which packs that
                        // value.
                        if (CardParm.ReadPlan == "1")
                        {
                            hex = wBytes;
                        }
                        else {
                            asc_hex(wBytes, hex, Math.Min(wBytes.Length / 2, hex.Length));
                        }
                        initDeviceReturn = csc_4442(IcDev, 3, hex);
                        if (initDeviceReturn != 0)
                        {
                            cardStatus = 0;
                            initDeviceReturn = rsct_4442(IcDev, ref cardStatus);
                            if (initDeviceReturn != 0)
                            {
                                CardParm.Message = "客户库密码和出厂密码都校验错误，无效的卡!";
                                return false;
                            }
                            if (cardStatus == 0)
                            {
                                CardParm.Message = "客户库密码和出厂密码都校验错误，此卡操作错误3次,已被锁定,不能再使用!";
                                return false;
                            }
                            else
                            {
                                CardParm.Message = "客户库密码和出厂密码都校验错误，此卡操作错误[" + (3 - cardStatus) + "]次,超过3次将被锁定,不能再使用!";
                                return false;
                            }
                        }//出厂密码和密码都不相同
                    }
                    else //如果出厂密码成功,清空数据,使用客户IC库密码
                    {
                        // ChangeKey writes through the handle this method still holds, right after
                        // the factory code was accepted. Any message ChangeKey sets is overwritten
                        // by the one below.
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
                returnValule = false;
            }
            // The port is left open on both success and failure, so closing it is left to a later
            // ExitCard.
            return returnValule;
        }


        #endregion

        #region 读卡
        /// <summary>
        /// 读卡
        /// </summary>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            // Runs InitCard with CheckPwd set, so an OperType other than "ReadCard" also verifies
            // the code before reading. Reads 64 bytes from card offset 32 and decodes them as
            // GB2312 into OutValule. It always beeps and closes the port, whatever the result. On
            // failure OutValule is set to an empty string.
            bool returnValule = true;
            int snrInt = 0;
            StringBuilder errInfo = new StringBuilder();
            // M1Snr is reset to 0 on every read.
            M1Snr = snrInt;
            try
            {
                CardParm.CheckPwd = true;
                if (InitCard(CardParm))
                {
                    byte[] tempByte = new byte[64];
                    if (srd_4442(IcDev, 32, 64, tempByte) != 0)
                    {
                        CardParm.Message = "读卡信息错误！";
                        returnValule = false;
                    }
                    else
                    {
                        // The whole 64-byte buffer is decoded, including the 16 bytes past the 48
                        // that WriteCard writes, and padding is not trimmed.
                        Encoding encoding = Encoding.GetEncoding("GB2312");//卡数据的编码方式

                        errInfo.Append(encoding.GetString(tempByte));
                    }
                }
                else
                {
                    // CheckPwd is cleared only on failure. After a successful read it stays true.
                    CardParm.CheckPwd = false;
                    returnValule = false;
                }
            }
            catch
            {
                CardParm.CheckPwd = false;
                CardParm.Message = "读卡发生异常！";
                returnValule = false;
            }
            BeepCard(CardParm);
            //关闭设备
            ExitCard(CardParm);
            if (returnValule)
            {
                CardParm.OutValule = errInfo.ToString();
            }
            else {
                CardParm.OutValule = "";
            }
            return returnValule;
        }

        #endregion

        #region 写卡
        /// <summary>
        /// 写卡
        /// </summary>
        public override bool WriteCard(FendaRelParm CardParm)
        {
            // Writes 48 bytes at card offset 32, the start of the range ReadCard reads. An empty
            // InputValule returns false before the device is touched and without a message;
            // shorter text is padded with spaces to 48 characters. Unlike ReadCard it does not
            // call ExitCard, so the port stays open for later calls such as RenewCard's ChangeKey.
            bool returnValule = true;
            if (CardParm.InputValule.Length <= 0) 
            {
                return false;
            }
            if (CardParm.InputValule.Length < 48)
            {
                CardParm.InputValule = CardParm.InputValule.PadRight(48, ' ');
            }

            try
            {
                CardParm.CheckPwd = true;
                if (InitCard(CardParm))
                {
                    // Encoding.Default may give more than one byte per character, and text longer
                    // than 48 characters is not cut. swr_4442 is still given a length of 48,
                    // whatever the array size.
                    byte[] bytes = System.Text.Encoding.Default.GetBytes(CardParm.InputValule);
                    if (swr_4442(IcDev, 32, 48, bytes) != 0)
                    {
                        CardParm.Message = "写卡失败！";
                        returnValule = false;
                    }
                }
                else {
                    CardParm.CheckPwd = false;
                    returnValule = false;
                }
            }
            catch
            {
                CardParm.CheckPwd = false;
                CardParm.Message = "写卡调用异常!";
                returnValule = false;
            }
            BeepCard(CardParm);
            return returnValule;
        }


        #endregion
        #region 写客户密码
        /// <summary>
        /// 写客户安全密码
        /// </summary>
        public override bool ChangeKey(FendaRelParm CardParm, string pwd = null)
        {
            // Writes a new security code through the current IcDev without opening the port, so an
            // earlier init on the same object must have left it open. When given, pwd takes the
            // place of CardParm.PassWord.
            bool returnValule = true;
            try
            {
                byte[] pwdbyte;
                byte[] hbytes = new byte[4];
                if (string.IsNullOrWhiteSpace(pwd))
                {
                    pwdbyte = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                }
                else {
                    pwdbyte = System.Text.Encoding.ASCII.GetBytes(pwd);
                }
                if (CardParm.ReadPlan == "1")
                {
                    // The factory code is hex-converted whether it comes from pwd or PassWord,
                    // matching how InitCard verifies it.
                    if ((string.IsNullOrWhiteSpace(pwd) ? CardParm.PassWord : pwd) == "ffffff")
                    {
                        asc_hex(pwdbyte, hbytes, 3);
                    }
                    else {
                        // The raw text bytes are used as the key array. The length passed to
                        // wsc_4442 covers three bytes of it.
                        hbytes = pwdbyte;
                    }
                }
                else {
                    // Other plans pack hex text: "a1b2c3" gives three bytes, and the count is
                    // capped at four.
                    asc_hex(pwdbyte, hbytes, Math.Min(pwdbyte.Length / 2, hbytes.Length));
                }



                // The key is laid out the same way InitCard builds it for csc_4442, so a code
                // written here verifies there under the same ReadPlan.
                if (wsc_4442(IcDev, 3, hbytes) != 0)
                {
                    CardParm.Message = "修改密码错误!";
                    return false;
                }

            }
            catch (Exception ex)
            {
                CardParm.Message = "IC卡客户库密码写入异常!" + ex.Message;
                returnValule = false;
            }

            return returnValule;
        }


        #endregion

        #region 清空卡数据
        //清空卡数据
        public override bool ClearCard(FendaRelParm CardParm)
        {
            // Blanks the data area by sending 64 spaces through WriteCard, which gives the card a
            // length of 48. Because it goes through InitCard, the code check applies as for any
            // write.
            CardParm.InputValule = "".PadRight(64);
            return WriteCard(CardParm);
        }


        #endregion

        #region 恢复IC卡出厂密码
        /// <summary>
        /// Restores the factory state. It clears the data area, then sets the code back to "ffffff"
        /// through ChangeKey, using the port that WriteCard leaves open. The &amp;&amp; skips the
        /// code write when clearing fails. Neither step closes the port.
        /// </summary>
        public override bool RenewCard(FendaRelParm CardParm)
        {
            bool returnValule = true;
            try
            {
                if (ClearCard(CardParm) && ChangeKey(CardParm, "ffffff"))
                {
                    returnValule = true;
                }
                else
                {
                    returnValule = false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "恢复初始化发生异常!" + ex.Message;
                returnValule = false;
            }
            return returnValule;
        }
        #endregion

        #region 关闭IC卡设备
        /// <summary>
        /// 关闭IC卡设备
        /// </summary>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            // Calls ic_exit only when get_status succeeds on the current handle. Exceptions are
            // swallowed and the state is reset anyway, so the method always returns true and
            // leaves IcDev at -1.
            short counter = 0;
            try
            {
                if (get_status(IcDev, ref counter) == 0)
                {
                    ic_exit(IcDev);
                }
            }
            catch
            {
            }
            DevStatus = 0;
            IcDev = -1;
            return true;
        }
        #endregion

        #region IC读写蜂鸣
        /// <summary>
        /// IC读写蜂鸣
        /// </summary>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            try
            {
                // Beeps with a time argument of 10 on whatever handle is current. Failures and
                // exceptions are ignored, so it always returns true.
                dv_beep(IcDev, 10);
            }
            catch
            {
            }
            return true;
        }

        #endregion

        #region 校验卡密码
        /// <summary>
        /// 校验卡密码
        /// </summary>
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            // Verifies the card's code through InitCard with CheckPwd forced on. For OperType
            // "CscPwd", the factory code "ffffff" is checked instead of CardParm.PassWord, which
            // is restored afterwards whatever the outcome. InitCard beeps on success for these
            // operation types. The port is left open, and CheckPwd is reset to false.
            bool returnValule = true;
            CardParm.CheckPwd = true;
            string oldPwd = CardParm.PassWord;
            if (CardParm.OperType == "CscPwd")
            {
                CardParm.PassWord = "ffffff";
            }
            if (!InitCard(CardParm))
            {
                returnValule = false;
            }
            CardParm.PassWord = oldPwd;

            CardParm.CheckPwd = false;
            return returnValule;
        }

        #endregion
    }
}
