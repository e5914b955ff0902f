/*
 * Drives a Mifare 1 card reader through the native mwrf32_km.dll. It stores up to 48 bytes of text
 * in the three data blocks of one sector and manages that sector's keys. Each card operation opens
 * the reader through InitCard, which keeps the device handle in the shared IcDev field. It then
 * finds the card with rf_card and authenticates against the sector trailer with a key built by
 * SwitchKey before any block is read or written. ReadCard closes the reader when it is done, but
 * WriteCard and CheckPwd leave it open, and ChangeKey reuses that open handle without opening it
 * itself, which is the order FirstInitCard and RenewCard follow. Results and error text go back to
 * the caller through the FendaRelParm object.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
namespace EvneTro.ZenvaRel
{
    public class FendaRelMHrfm1 : FendaRelClass
    {
        /// <summary>
        /// Public label for this reader class: a display text, then "&amp;*", then the class name.
        /// </summary>
        public static string CardType = "明华M1射频卡&*FendaRelMHrfm1";

        /// <summary>
        /// 功能：端口初始化
        /// 说明：本函数用于串口、USB端口、USB设备的初始化
        /// 输入： 端口号，波特率(串口设备有效)
        /// <param name="port"> 端口号 </param>
        /// <param name="baud"> 波特率(串口设备有效) </param>
        /// 返回： 端口标识符
        /// </summary>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_init(int icdev, int baud);
        /// <summary>
        /// 功能：端口参数
        /// 说明：本函数用于通讯端口的参数配置
        /// 输入： 端口标识符：icdev；配置模式标识：mode（0-USB，4-非PCD模式）；配置参数信息：baud（-1）
        /// 返回： 端口配置是否正确
        /// </summary>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_config(int icdev, int mode, int baud);

        /// 功能：关闭端口
        /// 描述：本函数用于关闭计算机已打开的所有串口、USB端口或USB设备
        /// 输入： 端口标识符
        /// 输出： 状态字
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_exit(int icdev);
        /// 功能：寻卡
        /// 说明：本函数检查在操作范围内的所有Mifare-1卡
        /// 输入： 端口标识符：icdev；寻卡模式标识：mode：0-寻休眠卡，1-寻所有的卡，2-寻唤醒卡）
        /// 输出： 卡片类型：tagtype(TagType_one 本系类卡为0x4400,如使用者想要针对其他银行卡系的卡使用可参考该值进行转换)
        /// 返回： 状态标识
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_request(int icdev, int mode, out ushort tagtype);
        /// 功能：防碰撞
        /// 描述：本函数用于从操作范围内读取序列号
        /// 输入： 防碰撞起始位元长度：bcnt（0）
        /// 输出： 读取的卡号：snr
        /// 返回： 状态字
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_anticoll(int icdev, int bcnt, out uint snr);
        /// 功能：选定卡片
        /// 说明：本函数用于选定卡片，点亮读卡器红灯
        /// 输入： 端口标识符：icdev；所选择卡片的序列号：puisnr
        /// 输出： 卡片容量：puisize
        /// 返回： 状态字
        /// </summary>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_select(int icdev, uint snr, out byte size);
        /// 功能：装载密钥【Uint Packet + Hex Packet格式】*
        /// 说明：本函数用于数据装入读写模块的密钥缓冲区
        /// 输入： 端口标识符：icdev；目标块信息：blocknr；密钥验证AB类型：sec；密钥：databuff（HEX格式）
        /// 返回： 状态字
        /// </summary>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_load_key_hex(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// 功能：装载密钥【Uint Packet格式】
        /// 描述：本函数用于装载密钥
        /// 输入： 端口标识符：icdev；目标块信息：blocknr；密钥验证AB类型：sec；密钥：databuff（非HEX格式）
        /// 返回： 状态字
        /// </summary>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_load_key(int icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// 功能：校验密码
        /// 说明：本函数用于"mWRF"模块以其内部密码缓冲区的数据进行M1卡的密码校验
        /// 输入： 端口标识符：icdev；秘钥验证AB类型：mode(0=A密钥类型,1=B密钥类型)；块的扇区号：secnr
        /// 返回： 状态字
        /// </summary>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_authentication(int icdev, int mode, int secnr);
        /// 功能：读卡
        /// 描述：本函数用于验证相应的密钥后读取数据
        /// 输入： 端口标识符：icdev；秘钥验证AB类型：mode(0=A密钥类型,1=B密钥类型)；块的扇区号：secnr；验证密钥：databuff
        /// 返回： 状态字
        /// </summary>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_authentication_key(int icdev, int mode, int secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// 功能：读值*
        /// 说明：本函数用于对相应的块进行各种的数据存储功能
        /// 输入： 端口标识符：icdev；卡块信息：blocknr
        /// 输出： 返回的读取的数据：databuff(参照说明文档)
        /// 返回： 状态字
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_read(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// 功能：读值
        /// 说明：本函数用于对相应的块进行各种的数据存储功能
        /// 输入： 端口标识符：icdev；卡块信息：blocknr
        /// 输出： 返回的读取的数据：databuff(参照说明文档)
        /// 返回： 状态字
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_read_hex(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// 功能：写值*
        /// 描述：本函数用于对相应的块进行各种的数据存储功能
        /// 输入： 端口标识符：icdev；卡块信息：blocknr；写入的数据：databuff(参照说明文档)
        /// 返回： 状态字
        /// </summary>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_write_hex(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// 功能：写值
        /// 描述：本函数用于对相应的块进行各种的数据存储功能
        /// 输入： 端口标识符：icdev；卡块信息：blocknr；写入的数据：databuff(参照说明文档)
        /// 返回： 状态字
        /// </summary>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_write(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// <summary>
        /// 功能：读取卡号
        /// 描述：本函数用于快速方便的读取卡的序列号
        /// 输入： 端口标识符；0-表示指定的扇区内进行操作，1-表示无指定操作
        /// 输出： 读取的整型卡号
        /// 返回： 状态字
        /// </summary>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern short rf_card(int icdev, int blocknr, ref int Snr);
        /// 功能：休眠已选中卡片
        /// 说明：本函数将已选中卡片设置为休眠状态
        /// 输入： 端口标识符：icdev
        /// 返回： 状态字
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_halt(int icdev);
        /// 功能：设备复位
        /// 描述：本函数用于对端口关联的设备复位
        /// 输入： 端口标识符：icdev；延时时间：msec
        /// 返回： 状态字
        /// </summary>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_reset(int icdev, int msec);
        /// 功能：设备蜂鸣
        /// 描述：本函数用于对设备进行蜂鸣操作
        /// 输入： 端口标识符：icdev, 函鸣时间：msec
        /// 返回： 状态字
        /// </summary>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_beep(int icdev, int msec);
        /// 功能：设置钱包的初值
        /// 描述：本函数用于设置钱包初始化值
        /// 输入： 端口标识符：icdev；块信息：blocknr；设置的值：val
        /// 返回： 状态字
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_initval(int icdev, int blocknr, uint val);
        /// 功能：标准寻卡
        /// 描述：本函数用于只寻找操作范围内电平为高的标准卡
        /// 输入： 端口标识符：icdev；寻卡模式标识：mode(0x00)
        /// 输出： TagType(0x4400)
        /// 返回： 寻卡状态标识
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_request_std(int icdev, int mode, out ushort tagtype);
        /// 功能：校验密码2
        /// 说明：本函数用于"mWRF"模块以内部密码缓冲区的数据进行M1卡的密码校验
        /// 输入： 端口标识符：icdev；密钥验证类型：mode(0x00-KeyA，0x01-KeyB)；块的密钥区：keynr(0x00-0x1f)
        /// 返回： 校验密码状态标识
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short rf_authentication_2(int icdev, int mode, int keynr, int blocknr);
        /// HEX型转为ASCII型
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short a_hex(byte[] asc, byte[] hex, int len);
        /// ASCII型转为HEX型
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern private short hex_a(byte[] hex, byte[] asc, int len);
        /// 更改4扇区控制控制字符
        /// 端口标识符：icdev
        /// 块密钥验证类型：secnr
        /// 密钥：keyA；B0_decimal
        /// ？（控制字节）：B1_decimal
        /// ？（控制字节）：B2_decimal
        /// ？（控制字节）：B3_decimal
        /// 密钥验证方式：bk_decimal
        /// 密钥：keyB
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern short rf_changeb3(int icdev, int secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] keyA, ushort B0_decimal, ushort B1_decimal, ushort B2_decimal, ushort B3_decimal, ushort bk_decimal, [MarshalAs(UnmanagedType.LPArray)] byte[] keyB);
        public override bool InitCard(FendaRelParm CardParm)
        {
            bool ReturnValue = true;

            try
            {
                // The library file is checked before any P/Invoke call, so a missing library gives
                // a readable message instead of a load exception.
                if (CheckDll(CardParm.SysDir + "\\mwrf32_km.dll") == false)
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwrf32_km.dll";
                    return false;
                }
                // A handle above zero left from an earlier operation is closed first, so each
                // InitCard starts from a newly opened port.
                if (IcDev > 0)
                {
                    ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }
                // Any baud rate the caller set is overwritten, so this reader is always opened at
                // 115200.
                CardParm.BoundRate = 115200;
                IcDev = rf_init(GetCom(CardParm.CscCom), CardParm.BoundRate);
                // rf_init returns a negative handle on failure, and that value stays in IcDev.
                if (IcDev < 0)
                {
                    CardParm.Message = "设备初始化失败!";
                    ReturnValue = false;
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                ReturnValue = false;
            }
            if (ReturnValue)
            {
                // Only these operation types beep on a successful open. "CscPwdSend" is left out,
                // so the first silent probe in FirstInitCard makes no sound.
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd")
                {
                    BeepCard(CardParm);
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Prepares a card for use: if the sector still opens with the default key, its keys are
        /// set to the caller's password; otherwise the card must already accept that password.
        /// </summary>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            bool ReturnValue = true;
            try
            {
                if (CheckDll(CardParm.SysDir + "\\mwrf32_km.dll") == false)
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwrf32_km.dll";
                    return false;
                }
                string OldOperType = CardParm.OperType;
                string OldPwd = CardParm.PassWord;

                // "CscPwdSend" makes CheckPwd try the default all-0xff key as KeyA without
                // beeping.
                CardParm.OperType = "CscPwdSend";

                if (CheckPwd(CardParm))
                {
                    // CheckPwd restores PassWord before returning, so this compares the caller's
                    // own password: if it is the default key too, nothing needs changing.
                    if (CardParm.PassWord == "ffffffffffff")
                    {
                        ReturnValue = true;
                    }
                    else
                    {
                        //修改密码
                        if (!ChangeKey(CardParm))
                        {
                            ReturnValue = false;
                            return ReturnValue;
                        }
                    }
                }
                else
                {
                    CardParm.PassWord = OldPwd;
                    CardParm.OperType = OldOperType;

                    // The card no longer opens with the default key, so it counts as ready only if
                    // the caller's password authenticates as KeyA.
                    if (!CheckPwd(CardParm))
                    {
                        ReturnValue = false;
                        return ReturnValue;
                    }
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "发生未知异常!" + ex.Message;
                ReturnValue = false;
            }
            return ReturnValue;

        }

        /// <summary>
        /// Reads the sector's three data blocks as 48 bytes of text into CardParm.OutValule. The
        /// reader is closed at the end whether the read worked or not.
        /// </summary>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool ReturnValue = true;
            int ICCardNumber = 0;
            StringBuilder sb = new StringBuilder();
            M1Snr = ICCardNumber;
            try
            {
                if (InitCard(CardParm))
                {
                    // rf_card with mode 1 finds and selects a card and returns its serial number.
                    // A nonzero status is treated as no card present.
                    if (rf_card(IcDev, 1, ref ICCardNumber) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        ReturnValue = false;
                    }
                    else
                    {
                        M1Snr = ICCardNumber;
                        byte[] KeyA; 
                        // The literal default password is turned into six 0xff bytes. Any other
                        // password is passed on as its ASCII bytes, which SwitchKey may pack next.
                        if (CardParm.PassWord == "ffffffffffff")
                        {
                            KeyA = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                        }
                        else
                        {
                            KeyA = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                        }
                        KeyA = SwitchKey(CardParm, KeyA);//按ERP版本判断是否需要进行密码转换
                        // The trailer of sector n is block n*4+3, so sector 2 authenticates at
                        // block 11 with key type 0, KeyA.
                        if (rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, KeyA) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            ReturnValue = false;
                        }
                        else
                        {
                            // Blocks n*4 to n*4+2 are the data blocks, for example 8, 9 and 10 in
                            // sector 2. Each gives 16 bytes, so 48 bytes in all.
                            for (int Count = 0; Count <= 2; Count++)
                            {
                                byte[] DataBuff =new byte[16];
                                // A failed block sets the error but the loop goes on with the next
                                // blocks. The whole result is still discarded below, because
                                // ReturnValue is false.
                                if (rf_read(IcDev, CardParm.CscM1sector * 4 + Count, DataBuff) != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.CscM1sector * 4 + Count).ToString() + "时错误！";
                                    ReturnValue = false;
                                }
                                else
                                {
                                    // Each block is decoded as GB2312 on its own, so a two-byte
                                    // character that spans two blocks is decoded as two broken
                                    // halves.
                                    Encoding gb = Encoding.GetEncoding("gb2312");
                                    sb.Append(gb.GetString(DataBuff));
                                }
                                // The loop waits 30 ms after each block read, whether the read
                                // worked or failed.
                                System.Threading.Thread.Sleep(30);
                            }
                            // The card is halted only after a successful authentication. The beep
                            // below sounds whenever a card was found.
                            rf_halt(IcDev);
                        }
                        rf_beep(IcDev, 10);
                    }
                }
                else
                {
                    ReturnValue = false;
                }
            }
            catch
            {
                CardParm.Message = "读卡发生异常！";
                ReturnValue = false;
            }
            // Closes the reader on every path, including after an exception, and sets IcDev back
            // to -1.
            ExitCard(CardParm);
            if (ReturnValue)
            {
                //NUL改为空格，不然数据传输时，会出错
                CardParm.OutValule = sb.ToString().Replace('\0', ' ');
            }
            else
            {
                CardParm.OutValule = "";
            }
            return ReturnValue;
        }

        /// <summary>
        /// Writes CardParm.InputValule into the sector's three data blocks after authenticating
        /// with KeyA. It beeps at the end whatever the outcome, and the reader handle stays open in
        /// IcDev.
        /// </summary>
        public override bool WriteCard(FendaRelParm CardParm)
        {
            bool ReturnValue = true;
            int ICCardNumber = 0;
            //如果写卡内容为空，则不调用写卡函数写卡
            if (CardParm.InputValule.Length <= 0)
            {
                CardParm.Message = "写卡内容为空，请核对！";
                return false;
            }
            // Pads short input to 48 characters so the three slices below cannot run past the
            // end. Input longer than 48 is not cut here. Only what fits in the 48 bytes of the
            // three blocks is written.
            if (CardParm.InputValule.Length < 48)
            {
                CardParm.InputValule = CardParm.InputValule.PadRight(48, ' ');
            }
            try
            {
                if (InitCard(CardParm))
                {
                    // M1Snr is set to zero before the card is searched. It holds the real serial
                    // number only once rf_card succeeds.
                    M1Snr = ICCardNumber;
                    if (rf_card(IcDev, 1, ref ICCardNumber) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        ReturnValue = false;
                    }
                    else
                    {
                        M1Snr = ICCardNumber;
                        byte[] KeyA;
                        if (CardParm.PassWord == "ffffffffffff")
                        {
                            KeyA = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                        }
                        else
                        {
                            KeyA = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                        }
                        KeyA = SwitchKey(CardParm, KeyA);
                        if (rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, KeyA) != 0) //A密码验证
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            ReturnValue = false;
                        }
                        else
                        {
                            // ValueStr is consumed block by block through the ref argument, so
                            // each pass of the loop starts where the previous one stopped.
                            string ValueStr = CardParm.InputValule;
                            for (int Count = 0; Count <= 2; Count++)
                            {
                                // Takes as many of the next characters as fit in the 16 bytes of
                                // one block. For example, a 48-character ASCII value is split into
                                // characters 0-15, 16-31 and 32-47.
                                string TemValuIn = TakeBlock(ref ValueStr);

                                // A block of fewer than 16 bytes is padded with zero digits to the
                                // 32 that a_hex packs.
                                string Result = StrToHex(TemValuIn).PadRight(32, '0');
                                if (Result.Length < 16)
                                {
                                    CardParm.Message = "请正确输入数据，数据长度不对！";
                                    ReturnValue = false;
                                }
                                else
                                {
                                    byte[] TemWriteValue = new byte[16];
                                    // a_hex packs the 32 hex digits in pairs into 16 bytes, one
                                    // full block. The digit pair "41", for example, becomes byte
                                    // 0x41.
                                    a_hex(Encoding.ASCII.GetBytes(Result), TemWriteValue, 32);
                                    // Blocks are written in order n*4, n*4+1 and n*4+2. A failed
                                    // write sets the error but the later blocks are still tried.
                                    if (rf_write(IcDev, CardParm.CscM1sector * 4 + Count, TemWriteValue) != 0)
                                    {
                                        CardParm.Message = "写数据失败！";
                                        ReturnValue = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    ReturnValue = false;
                }
            }
            catch
            {
                CardParm.Message = "写卡调用异常!";
                ReturnValue = false;
            }
            BeepCard(CardParm);
            return ReturnValue;
        }

        /// <summary>
        /// 修改密码，KeyA与KeyB设置为同一密钥.
        /// 如果未传入密码，则使用CardParm.PassWord作为新密钥；
        /// 如果传入了密码，则将密钥改回初始化状态。
        /// </summary>
        /// <param name="CardParm"></param>
        /// <param name="pwd">密钥</param>
        public override bool ChangeKey(FendaRelParm CardParm,string pwd = null)
        {
            bool ReturnValue = true;
            int Pos = -1;
            try
            {
                byte[] KeyA;
                // A blank pwd means the caller's password, converted by SwitchKey, becomes the new
                // key. Any non-blank pwd, whatever its text, sets the keys back to six 0xff bytes.
                if (String.IsNullOrWhiteSpace(pwd))
                {
                    KeyA = Encoding.ASCII.GetBytes(CardParm.PassWord);
                    KeyA = SwitchKey(CardParm, KeyA);
                }
                else
                {
                    KeyA = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                }
                // KeyB is the same array as KeyA, so both keys of the sector end up equal.
                byte[] KeyB = KeyA;
                // rf_changeb3 uses the IcDev handle and the authenticated card that an earlier
                // CheckPwd or WriteCard left open. It takes the sector number itself, not the
                // trailer block number.
                Pos = rf_changeb3(IcDev, CardParm.CscM1sector, KeyA, 0, 0, 0, 1, 0, KeyB);

                if (Pos != 0)
                {
                    // The native status code is added to the message to help tell failures apart.
                    CardParm.Message = "IC卡客户库密码写入失败!" + Pos.ToString();
                    ReturnValue = false;
                }
            }
            catch (Exception e)
            {
                CardParm.Message = "IC卡客户库密码写入异常!" + e.Message;
                ReturnValue = false;
            }
            return ReturnValue;
        }

        public override bool ClearCard(FendaRelParm CardParm)
        {
            // 48 spaces fill all three blocks exactly, so WriteCard overwrites the earlier data in
            // full and no padding is needed.
            CardParm.InputValule = "".PadRight(48);
            return WriteCard(CardParm);
        }

        public override bool RenewCard(FendaRelParm CardParm)
        {
            bool ReturnValue = true;

            try
            {
                // ClearCard authenticates with the current password and leaves the reader open,
                // which ChangeKey needs. Because && short-circuits, the keys are reset only after
                // the data was cleared. The pwd text only has to be non-blank to choose the
                // default key.
                if (ClearCard(CardParm) && ChangeKey(CardParm, "fffffffffffff"))
                {
                    ReturnValue = true;
                }
                else
                {
                    ReturnValue = false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "恢复初始化发生异常!" + ex.Message;
                ReturnValue = false;
            }
            return ReturnValue;
        }

        //添加在此库中，代码有移植性才能调用公用方..
        public override bool ExitCard(FendaRelParm CardParm)
        {
            try
            {
                // A handle of -1 means no port is open, so reset and exit are skipped.
                if (IcDev >= 0)
                {
                    //复位并关闭设备
                    rf_reset(IcDev, 10);
                    rf_exit(IcDev);
                }
            }
            catch
            {

            }
            // The handle is cleared even if the native calls threw, so the next InitCard will not
            // try to close it again.
            IcDev = -1;
            return true;
        }

        /// <summary>
        /// Sounds the reader for 10 ms. Errors are swallowed and true is always returned, so it
        /// never fails an operation.
        /// </summary>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            try
            {
                //调用蜂鸣器
                rf_beep(IcDev, 10);
            }
            catch
            {

            }
            return true;
        }

        /// <summary>
        /// Checks that the card in the reader opens with the expected key. On success the reader
        /// handle stays open for later calls such as ChangeKey.
        /// </summary>
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            bool ReturnValue = true;
            int Pos = -1;
            int ICCardNumber = 0;

            try
            {
                // The caller's password is saved here because the two "CscPwd" modes test the
                // factory default key in its place. It is restored below only when the try block
                // finishes without an exception.
                string OldPassWord = CardParm.PassWord;
                if (CardParm.OperType == "CscPwd" || CardParm.OperType == "CscPwdSend")
                {
                    CardParm.PassWord = "ffffffffffff";
                }

                if (InitCard(CardParm))
                {
                    M1Snr = ICCardNumber;
                    Pos = rf_card(IcDev, 1, ref ICCardNumber);
                    if (Pos != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        ReturnValue = false;
                    }
                    else
                    {
                        M1Snr = ICCardNumber;
                        byte[] KeyA;
                        if (CardParm.PassWord == "ffffffffffff")
                        {
                            KeyA = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                        }
                        else
                        {
                            KeyA = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                        }
                        KeyA = SwitchKey(CardParm, KeyA);
                        // "CscPwd" checks the default key as KeyB (type 1); every other operation
                        // type checks it as KeyA (type 0).
                        if (CardParm.OperType == "CscPwd")
                        {
                            Pos = rf_authentication_key(IcDev, 1, CardParm.CscM1sector * 4 + 3, KeyA);
                        }
                        else
                        {
                            Pos = rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, KeyA);
                        }

                        if (Pos != 0)//密码验证
                        {
                            CardParm.Message = "校验密码失败！";
                            ReturnValue = false;
                        }
                    }
                }
                else
                {
                    ReturnValue = false;
                }
                CardParm.PassWord = OldPassWord;
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                ReturnValue = false;
            }
            return ReturnValue;
        }

        /// <summary>
        /// 按ERP版本转换密钥：需要转换时将12位ASCII密钥转为6字节密钥，
        /// 否则原样返回。
        /// </summary>
        /// <param name="CardParm"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public override byte[] SwitchKey(FendaRelParm CardParm, byte[] key)
        {
            byte[] result;
            if (CardParm.ErpVersion == "ZHJ" && CardParm.PassWord != "ffffffffffff")
            {
                result = new byte[6];
                // a_hex reads 12 ASCII hex digits from key, so a shorter password gives the native
                // call fewer bytes than it reads.
                a_hex(key, result, 12); 
            }
            else
            {
                // The same array is returned, not a copy, so the caller's key bytes are passed on
                // unchanged.
                result = key;
            }
            return result;
        }
    }
}
