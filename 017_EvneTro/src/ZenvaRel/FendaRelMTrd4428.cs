/*
 * Drives a contact card through the same native MWIC_32_mt.dll calls and the same shared IcDev and
 * DevStatus handling as FendaRelMT: InitCard opens and checks, FirstInitCard sets up fresh cards,
 * and ExitCard releases the handle. The 48 characters of the data area at card offset 32 pass
 * through asc_hex before swr_4442 writes them and through hex_asc after srd_4442 reads them, with
 * 'F' standing for a space both ways. ChangeKey always passes the password through asc_hex and
 * ignores ReadPlan. ReadCard, WriteCard and CheckPwd depend on InitCard having set IcDev.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;


namespace EvneTro.ZenvaRel
{
    /// <summary>
    /// 明泰IC卡rd4428  字段范例类  非接触式卡号是4字节6位，卡密码为3字节 无法当做rd4428类型使用（量不大）
    /// 注意：
    /// 1、明泰非接触式和接触式如果用户卡库密码都使用的是ffffff则需要实现类封装KmCardMTrd4428的方法，并在EvneTro中进行映射关系，
    /// 通过CardParm.ReadPlan的不同值进行来映射区分。
    /// 2、明泰非接触式和接触式如果客户不想使用记录卡片帐户余额，而留给客户自定义使用，请参考接触式即KmCardMTrd4428类的实现。接触式为1442
    /// </summary>
    public class FendaRelMTrd4428 : FendaRelClass
    {
        //导入动态库说明
        [DllImport("MWIC_32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern int ic_init(int icdev, int baud);

        //关闭连接
        [DllImport("MWIC_32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short ic_exit(int icdev);

        //读取dll动态版本
        [DllImport("MWIC_32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short srd_ver(int icdev, int len, Byte[] ver);

        //获取设备状态
        [DllImport("MWIC_32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short get_status(int icdev, ref short number);

        //蜂鸣器
        [DllImport("MWIC_32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short dv_beep(int icdev, short time);

        //验证IC卡类型为4442卡类型
        [DllImport("MWIC_32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short chk_4442(int icdev);

        //读客户卡累计时间
        [DllImport("MWIC_32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rsct_4442(int icdev, ref short counter);

        //写在线程序数据区
        [DllImport("MWIC_32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short swr_4442(int icdev, short offset, short len, Byte[] w_string);

        //读在线程序数据区
        [DllImport("MWIC_32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short srd_4442(int icdev, short offset, short len, Byte[] r_string);

        //校验客户卡密码
        [DllImport("MWIC_32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short csc_4442(int icdev, short len, Byte[] p_string);

        //修改客户密码
        [DllImport("MWIC_32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short wsc_4442(int icdev, short len, Byte[] p_string);

        //读密码数据区
        [DllImport("MWIC_32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rsc_4442(int icdev, short len, Byte[] p_string);

        //明泰新增ASC码转化为16进制
        [DllImport("MWIC_32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short asc_hex(Byte[] asc, Byte[] hex, int length);

        //明泰新增16进制码转化为ASC
        [DllImport("MWIC_32_mt.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short hex_asc(Byte[] hex, Byte[] asc, int length);


        //明泰是6位字符串  rd4428还是4683 所以此类没有较多实际价值 虽然沿用rd4428的算法，实际一点都不兼容，只为了满足远程服务的简单测试需要
        public FendaRelMTrd4428()
        {

        }

        //器件类型和指令集设置区  明泰的卡密码为3字节 而非6补足的
        public static string CardType = "明泰接触式(4428)&*FendaRelMTrd4428";//主类型&子类别,卡号

        #region IC卡接触式灵创接口函数

        /// <summary>
        /// 明泰IC卡初始化卡接口
        /// </summary>
        /// <param name="CardParm">CardParm.MessCode返回码：-1则表示参数错误，否则表示具体osa错误码</param>
        /// <returns></returns>
        public override bool InitCard(FendaRelParm CardParm)
        {
            // Same flow as FendaRelMT.InitCard; this class differs only in packing the data area as
            // hex in ReadCard and WriteCard.
            bool Result = true;
            int nIcDev = -1;//连接通道
            // RevPwd is the len argument for csc_4442, while the password buffer itself is 4
            // bytes.
            short RevPwd = 3;//密码区设置

            // Any exception in the checks below, including a failure to load the native library,
            // is caught and reported as the generic init-failed message.
            try
            {
                //判断动态库dll
                if (!CheckDll(CardParm.SysDir + "\\MWIC_32_mt.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]" + "是否有动态库文件MWIC_32_mt.dll";
                    return false;
                }

                //判断设备是否已经连接关闭
                if (IcDev > 0)
                    ExitCard(CardParm);
                else
                    IcDev = -1;
                //IC卡初始化操作
                if (GetCom(CardParm.CscCom) == 888)
                    IcDev = ic_init(GetCom(CardParm.CscCom), 9600);
                else
                    IcDev = ic_init(GetCom(CardParm.CscCom), 9600);

                // IcDev holds ic_init's return, and zero or less means the port did not open. An
                // older handle was passed to ExitCard just above.
                if (IcDev <= 0)
                {
                    CardParm.Message = "初始化端口失败！";
                    return false;
                }
                //检测设备当前状态
                short sWoringSatus = 0;
                // DevStatus takes the status before the return code is tested, so it is
                // overwritten even when get_status fails.
                nIcDev = get_status(IcDev, ref sWoringSatus);
                DevStatus = sWoringSatus;
                if (nIcDev != 0)
                {
                    CardParm.Message = "检测设备当前状态失败" + nIcDev.ToString();
                    return false;
                }
                // Without CheckPwd only the port and status are checked, so a test of the reader
                // alone needs no card.
                if (CardParm.CheckPwd)
                {
                    if (DevStatus == 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        return false;
                    }

                    nIcDev = chk_4442(IcDev);
                    if (nIcDev != 0)
                    {
                        CardParm.Message = "检查卡型失败!";
                        return false;
                    }
                    // Reads skip the counter and password, and every other operation must pass
                    // both.
                    if (CardParm.OperType != "ReadCard")//读卡操作不限制错误次数和密码
                    {

                        short sCounter = 0;
                        nIcDev = rsct_4442(IcDev, ref sCounter);
                        if (nIcDev != 0)
                        {
                            CardParm.Message = "无效的卡!";
                            return false;
                        }
                        // A counter of 0 ends the call before csc_4442, so a locked card is never
                        // offered a password again from here.
                        if (sCounter == 0)
                        {
                            CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                            return false;
                        }

                        // PassWord is converted as ASCII and handed to asc_hex with its own length
                        // into a 4-byte buffer, giving a count of 6 for a six-character password.
                        // A null PassWord throws and lands in the catch.
                        Byte[] CardPwd = new Byte[4];
                        Byte[] strbyte = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                        asc_hex(strbyte, CardPwd, strbyte.Length);
                        nIcDev = csc_4442(IcDev, RevPwd, CardPwd);
                        if (nIcDev != 0)
                        {
                            // The counter is re-read only to word the message; sCounter 2 yields 3
                            // - 2 = 1 error so far.
                            sCounter = 0;
                            nIcDev = rsct_4442(IcDev, ref sCounter);
                            if (nIcDev != 0)
                            {
                                CardParm.Message = "客户库密码校验错误，无效的卡!";
                                return false;
                            }
                            if (sCounter == 0)
                            {
                                CardParm.Message = "客户库密码校验错误，此卡操作错误3次,已被锁定,不能再使用!";
                                return false;
                            }
                            CardParm.Message = "客户库密码校验错误，此卡操作错误[" + (3 - sCounter).ToString() + "]次,超过3次将被锁定,不能再使用!";
                            return false;
                        }
                    }
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                Result = false;
            }
            // Reached only when no return fired in the try, so the beep confirms a successful test
            // or password-check call.
            if (Result)//放在这里是为了确保OperType类型的正确性
            {
                if ((CardParm.OperType == "InitCardTest") || (CardParm.OperType == "CheckPwd") || (CardParm.OperType == "CscPwd"))
                    BeepCard(CardParm);
            }

            return Result;
        }

        /// <summary>
        /// 明泰卡初始化卡接口，此方法的版本提供密码和出厂密码宽广的校验，可用密码校验肯定不一致，出厂密码校验一致可以修改卡密码与系统设定的密码一致;
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            // Needs a card in the reader on every call and never consults CheckPwd. It leaves the
            // port open without a beep, for ChangeKey and the caller.
            bool Result = true;
            int nIcDev = -1;//连接通道
            short RevPwd = 3;//密码区设置
            try
            {
                //判断动态库dll
                if (!CheckDll(CardParm.SysDir + "\\MWIC_32_mt.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]" + "是否有动态库文件MWIC_32_mt.dll";
                    return false;
                }

                //判断设备是否已经连接关闭
                if (IcDev > 0)
                    ExitCard(CardParm);
                else
                    IcDev = -1;
                //IC卡初始化操作
                if (GetCom(CardParm.CscCom) == 888)
                    IcDev = ic_init(GetCom(CardParm.CscCom), 0);
                else
                    IcDev = ic_init(GetCom(CardParm.CscCom), 9600);

                // The preceding lines open port 888 at baud 0 and any other port at 9600.
                if (IcDev <= 0)
                {
                    CardParm.Message = "初始化端口失败！";
                    return false;
                }
                //检测设备当前状态
                short sWoringSatus = 0;
                nIcDev = get_status(IcDev, ref sWoringSatus);
                DevStatus = sWoringSatus;
                if (nIcDev != 0)
                {
                    CardParm.Message = "检测设备当前状态失败" + nIcDev.ToString();
                    return false;
                }

                if (DevStatus == 0)
                {
                    CardParm.Message = "请插卡后再执行此操作！";
                    return false;
                }

                nIcDev = chk_4442(IcDev);
                if (nIcDev != 0)
                {
                    CardParm.Message = "检查卡型失败!";
                    return false;
                }
                short sCounter = 0;
                nIcDev = rsct_4442(IcDev, ref sCounter);
                if (nIcDev != 0)
                {
                    CardParm.Message = "无效的卡!";
                    return false;
                }
                if (sCounter == 0)
                {
                    CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                    return false;
                }

                // The "ffffff" text goes through Encoding.Default and asc_hex with a count of 6,
                // and is tried before the configured password.
                Byte[] CardPwd = new Byte[4];
                RevPwd = 3;
                Byte[] strbyte = System.Text.Encoding.Default.GetBytes("ffffff");
                asc_hex(strbyte, CardPwd, strbyte.Length);
                nIcDev = csc_4442(IcDev, RevPwd, CardPwd);
                // On rejection, PassWord is tried next, also encoded with Encoding.Default. If it
                // passes, nothing is written and the call succeeds.
                if (nIcDev != 0)//校验出厂密码不成功
                {
                    CardPwd = new Byte[4];
                    strbyte = System.Text.Encoding.Default.GetBytes(CardParm.PassWord);
                    RevPwd = 3;
                    asc_hex(strbyte, CardPwd, strbyte.Length);
                    nIcDev = csc_4442(IcDev, RevPwd, CardPwd);
                    if (nIcDev != 0)
                    {
                        // Both passwords failed, so the counter is read once more for the message;
                        // sCounter 3 shows 3 - 3 = 0 errors.
                        sCounter = 0;
                        nIcDev = rsct_4442(IcDev, ref sCounter);
                        if (nIcDev != 0)
                        {
                            CardParm.Message = "客户库密码和出厂密码都校验错误，无效的卡!";
                            return false;
                        }
                        if (sCounter == 0)
                        {
                            CardParm.Message = "客户库密码和出厂密码都校验错误，此卡操作错误3次,已被锁定,不能再使用!";
                            return false;
                        }
                        CardParm.Message = "客户库密码和出厂密码都校验错误，此卡操作错误[" + (3 - sCounter).ToString() + "]次,超过3次将被锁定,不能再使用!";
                        return false;
                    }
                }
                else
                {
                    // With "ffffff" accepted, ChangeKey with a null pwd writes PassWord through
                    // asc_hex on the open IcDev, so later InitCard calls verify the configured
                    // password.
                    if (!ChangeKey(CardParm, null))
                    {
                        CardParm.Message = "出厂密码校验成功，修改客户库密码错误!";
                        return false;
                    }
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                Result = false;
            }
            return Result;
        }

        /// <summary>
        /// 明泰IC卡读卡操作
        /// </summary>
        /// <param name="CardParm">IcDev赋值-1，CardParm.OutValue:返回读出的信息</param>
        /// <returns></returns>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool Result = true;
            int Operstatus = 0;
            StringBuilder OutStr = new StringBuilder();
            M1Snr = Operstatus;
            try
            {
                // CheckPwd true requires an inserted card of the right type. OperType "ReadCard"
                // then skips the password, and other types verify it.
                CardParm.CheckPwd = true;
                if (InitCard(CardParm))
                {
                    Byte[] TempstrReco = new Byte[48];//字节数组
                    Byte[] tempStrByte = new Byte[96];//记录数组
                    // srd_4442 fills 48 bytes from offset 32, the range WriteCard writes.
                    if (srd_4442(IcDev, 32, 48, TempstrReco) != 0)
                    {
                        CardParm.Message = "读卡信息错误！";
                        Result = false;
                    }
                    else
                    {
                        // hex_asc expands the bytes into hex characters, which reverses the
                        // asc_hex packing done in WriteCard. The 96-byte buffer holds the two
                        // characters of every byte read; the first 48 are the data.
                        hex_asc(TempstrReco, tempStrByte, 48);
                        Encoding code = Encoding.ASCII;
                        OutStr.Append(code.GetString(tempStrByte, 0, 48));
                    }
                }
                else
                {
                    // CheckPwd is cleared only when InitCard fails; a successful read leaves it
                    // true.
                    CardParm.CheckPwd = false;
                    Result = false;
                }
            }
            catch
            {
                CardParm.CheckPwd = false;
                CardParm.Message = "读卡发生异常！";
                Result = false;
            }

            // Runs on all paths, so the port is always released and IcDev is -1 when ReadCard
            // returns.
            BeepCard(CardParm);
            ExitCard(CardParm);
            if (Result)
            {
                // 'F' is what WriteCard stores for padding and for spaces, so turning it back into
                // a space restores the text. "12ab" written comes back as "12ab" plus 44 spaces.
                CardParm.OutValule = OutStr.ToString().Replace('F', ' ');
            }
            else
            {
                CardParm.OutValule = "";
            }
            return Result;
        }

        /// <summary>
        /// 明泰写卡操作
        /// </summary>
        /// <param name="CardParm">CardParm.MessCode返回码：-1则表示参数错误，否则表示具体osa错误码</param>
        /// <returns></returns>
        public override bool WriteCard(FendaRelParm CardParm)
        {
            bool Result = true;
            int Operstatus = 0;
            // Validation precedes the try, so a null InputValule surfaces to the caller as
            // NullReferenceException. Empty input, or input longer than 48, gives a message and
            // false.
            if (CardParm.InputValule.Length <= 0)
            {
                CardParm.Message = "写卡失败,卡号数据不符合写入规则，规则为(1-9或a-e)！";
                return false;
            }
            if (CardParm.InputValule.Length > 48)
            {
                CardParm.Message = "写卡失败,写入内容长度超出48字符！";
                return false;
            }
            // Spaces pass as well: ClearCard writes 48 of them.
            for (int i = 0; i < CardParm.InputValule.Length; i++)
            {
                // Only 0-9, a-e, A-E and space pass, and one bad character such as 'x' fails the
                // whole write.
                if ((CardParm.InputValule[i] < '0' || CardParm.InputValule[i] > '9') && (CardParm.InputValule[i] < 'a' || CardParm.InputValule[i] > 'e') && (CardParm.InputValule[i] < 'A' || CardParm.InputValule[i] > 'E') && CardParm.InputValule[i] != ' ')
                {
                    Operstatus++;
                    break;
                }
            }
            if (Operstatus > 0)
            {
                CardParm.Message = "写卡失败,卡号数据不符合写入规则，规则为(1-9或a-e)！";
                return false;
            }
            // The padded value replaces CardParm.InputValule and is visible to the caller; a
            // 10-character input gets 38 'F'.
            if (CardParm.InputValule.Length < 48)
                CardParm.InputValule = CardParm.InputValule.PadRight(48, 'F');
            try
            {
                CardParm.CheckPwd = true;
                if (InitCard(CardParm))
                {
                    Byte[] TempstrReco = new Byte[48];
                    // Unlike FendaRelMT, the characters are packed as hex before swr_4442 writes 48
                    // bytes at offset 32. Spaces are packed as the 'F' filler that ReadCard shows
                    // as spaces.
                    asc_hex(Encoding.ASCII.GetBytes(CardParm.InputValule.Replace(' ', 'F')), TempstrReco, 48);
                    // The 48 bytes produced by asc_hex are written at offset 32, the range
                    // ReadCard reads.
                    if (swr_4442(IcDev, 32, 48, TempstrReco) != 0)
                    {
                        CardParm.Message = "写卡失败！";
                        Result = false;
                    }
                }
                else
                {
                    CardParm.CheckPwd = false;
                    Result = false;
                }
            }
            catch
            {
                CardParm.CheckPwd = false;
                CardParm.Message = "写卡调用异常!";
                Result = false;
            }
            // Only OperType "WriteCard" closes the port. Otherwise IcDev stays open for the next
            // call, which RenewCard's ChangeKey relies on.
            BeepCard(CardParm);
            if (CardParm.OperType == "WriteCard")
                ExitCard(CardParm);
            return Result;
        }

        /// <summary>
        /// 明泰IC卡密码修改操作接口
        /// </summary>
        /// <param name="CardParm"></param>
        /// <param name="pwd">为空表示写入用户密码，否则直接使用此值写入修改卡密码</param>
        /// <returns></returns>
        public override bool ChangeKey(FendaRelParm CardParm, string pwd = null)
        {
            // No port is opened here; wsc_4442 uses whatever IcDev was left by an earlier
            // InitCard, FirstInitCard or WriteCard.
            bool Result = true;
            short RevPwd = 3;
            try
            {
                Byte[] strbyte;
                // A null or whitespace pwd falls back to CardParm.PassWord.
                if (string.IsNullOrWhiteSpace(pwd))
                {
                    strbyte = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                }
                else
                {
                    strbyte = System.Text.Encoding.ASCII.GetBytes(pwd);
                }
                Byte[] CardPwd = new Byte[4];
                RevPwd = 3;
                // There is no ReadPlan branch here. Every value goes through asc_hex with its full
                // length, e.g. "ffffff" with 6, the same way InitCard and FirstInitCard build the
                // password they verify.
                asc_hex(strbyte, CardPwd, strbyte.Length);
                // wsc_4442 gets 3 as its length, and a failure returns false with the port still
                // open.
                if (wsc_4442(IcDev, RevPwd, CardPwd) != 0)
                {
                    CardParm.Message = "修改密码错误!";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The exception's own text is appended to the message.
                CardParm.Message = "IC卡客户库密码写入异常!" + ex.Message;
                Result = false;
            }
            return Result;
        }

        /// <summary>
        /// 明泰IC卡清空卡内数据操作接口  14428应该不支持 需要保存卡号信息出厂时  怎么都不能清
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool ClearCard(FendaRelParm CardParm)
        {
            // Forty-eight spaces fill the whole data area that WriteCard writes.
            CardParm.InputValule = "".PadRight(48);
            // The 48 spaces become 48 'F' in WriteCard, and ReadCard shows them again as 48
            // spaces.
            return WriteCard(CardParm);
        }

        /// <summary>
        /// 明泰IC卡客户卡数据恢复至出厂操作接口
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool RenewCard(FendaRelParm CardParm)
        {
            bool Result = true;
            try
            {
                // Clearing runs first and must pass InitCard's password check, unless OperType is
                // "ReadCard". A failure there leaves the password untouched.
                if (ClearCard(CardParm))
                {
                    // "ffffff" is then written on the handle WriteCard left open; WriteCard closes
                    // that handle when OperType is "WriteCard".
                    if (ChangeKey(CardParm, "ffffff"))
                        Result = true;
                    else
                        Result = false;
                }
                else
                    Result = false;
            }
            catch (Exception ex)
            {
                // The exception's own text is appended to the message.
                CardParm.Message = "恢复初始化发生异常!" + ex.Message;
                Result = false;
            }
            return Result;
        }

        /// <summary>
        /// 明泰IC卡关闭端口接口
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            short sWoringSatus = 0;
            try
            {
                // ic_exit runs only if get_status succeeds on the handle, and exceptions are
                // ignored.
                if (get_status(IcDev, ref sWoringSatus) == 0)
                    ic_exit(IcDev);
            }
            catch
            {
            }
            // The shared state is always reset, so the next InitCard finds no handle to close; the
            // method returns true in every case.
            DevStatus = 0;
            IcDev = -1;
            return true;
        }

        /// <summary>
        /// 明泰IC卡蜂鸣一下
        /// </summary>
        /// <param name="CardParm"></param>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            try
            {
                // The beep time is 10 and the result is ignored, so BeepCard reports true even
                // with no open handle.
                dv_beep(IcDev, 10);
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// 校验卡密码
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            // For OperType "CscPwd" the check runs against "ffffff". Afterwards the configured
            // PassWord is put back and CheckPwd is set false, whatever the result, and the port
            // stays open after InitCard.
            bool Result = true;
            CardParm.CheckPwd = true;
            string OldPassWord = CardParm.PassWord;
            if (CardParm.OperType == "CscPwd")
                CardParm.PassWord = "ffffff";

            if (!InitCard(CardParm))
            {
                Result = false;
            }
            CardParm.PassWord = OldPassWord;
            CardParm.CheckPwd = false;
            return Result;
        }
        #endregion
    }
}
