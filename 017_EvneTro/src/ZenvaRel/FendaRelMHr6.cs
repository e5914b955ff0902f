/*
 * Drives a USB card reader through the native mwReader_km.dll. It handles two kinds of card:
 * Mifare contactless cards, whose key A is passed as 12 hex characters, and 4442 contact cards,
 * whose three-byte password comes from the first six hex characters. Every public operation calls
 * InitCard first to open the device and store its handle in the inherited IcDev. It then picks the
 * card path from the status of slot 0, runs its authenticate, read or write calls, and beeps,
 * halts and closes through ExitCard. FendaRelParm carries all inputs in (PassWord, CscM1sector,
 * ReadPlan, OperType, InputValule) and all results out (Message, OutValule), and several calls
 * rewrite PassWord on the way. FirstInitCard, ClearCard and RenewCard are built from CheckPwd,
 * WriteCard and ChangeKey, and each of those opens and closes the device again.
 */
using System;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text;

namespace EvneTro.ZenvaRel
{
    /// <summary>
    /// 明华R6系列双界面读写器，使用mwReader_km.dll
    /// </summary>
    public class FendaRelMHr6 : FendaRelClass
    {

        public static string CardType = "明华澳汉R6系列双界面&*FendaRelMHr6";

        /// <summary>
        /// 明华R6设备打开
        /// </summary>
        /// <param name="port"></param>
        /// <param name="paras"></param>
        /// <param name="handle"></param>
        /// <returns></returns>
        [DllImport("mwReader_km.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwDevOpen(string port, string paras, out IntPtr handle);


    /// <summary>
    /// 设备蜂鸣
    /// </summary>
    /// <param name="devhandle"></param>
    /// <param name="beeptime"></param>
    /// <param name="interval"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    [DllImport("mwReader_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwDevBeep(Int32 devhandle, Int32 beeptime, Int32 interval, Int32 t);

    /// <summary>
    /// 设备关闭
    /// </summary>
    /// <param name="devhandle"></param>
    /// <returns></returns>
    [DllImport("mwReader_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwDevClose(Int32 devhandle);

    /// <summary>
    /// mwRequest函数用于寻卡
    /// </summary>
    /// <param name="devhandle">:IC卡通讯设备标识符</param>
    /// <param name="openmode">卡开始状态 =1 下电状态;=0   上电状态 </param>
    /// <param name="cardtype">返回的卡类型 0----Mifare_One(S50)卡 1----Mifare_One(S70)卡 2----Mifare_UltraLight卡 3----Mifare_Pro(X)卡</param>
    /// <returns></returns>
    [DllImport("mwReader_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwRequest(Int32 devhandle, Int32 openmode, ref Int32 cardtype);

        /// <summary>
        /// mwHalt 函数用于结束Mifare 1卡通讯
        /// </summary>
        /// <param name="devhandle"></param>
        /// <returns></returns>
        [DllImport("mwReader_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwHalt(Int32 devhandle);
        /// <summary>
        /// mwMifareAuth,ASCII码卡验证 验证Mifare卡指定扇区密码A
        /// </summary>
        /// <param name="devhandle"></param>
        /// <param name="mode">=0验证密码A =4验证密码B</param>
        /// <param name="sectorNo">卡扇区号,M1卡(0-15),如果输入的扇区号大于15，将验证卡片所有扇区的密码。如验证3扇区，则应输入3。</param>
        /// <param name="databuff">密码(12 个字节)，如 ":1234567890123456"。</param>
        /// <returns>-3 ----指定结果，认证失败  0 ----指定结果，认证成功</returns>

        [DllImport("mwReader_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwMifareAuthHex(Int32 devhandle, Int32 mode, Int32 sectorno, Byte[] databuff);

        [DllImport("mwReader_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwMifareAuth(Int32 devhandle, Int32 mode, Int32 sectorno, Byte[] databuff);

        /// <summary>
        /// mwOpenCard函数用于打开Mifare 1卡，进入Mifare 1卡的通讯状态
        /// </summary>
        /// <param name="devhandle"></param>
        /// <param name="mode">=0下电状态  =1上电状态</param>
        /// <param name="databuff"></param>
        /// <returns></returns>
        [DllImport("mwReader_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwOpenCard(Int32 devhandle, Int32 mode, Byte[] databuff);

        /// <summary>
        /// mwMifareWrite写Mifare One卡指定块
        /// </summary>
        /// <param name="devhandle"></param>
        /// <param name="blockNo">要写入的块号</param>
        /// <param name="databuff">要写入的数据缓冲区，如"0123456789ABCDEF"。</param>
        /// <returns></returns>
        [DllImport("mwReader_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwMifareWrite(Int32 devhandle, Int32 blockNo, Byte[] databuff);

        /// <summary>
        /// mwMifareRead 读取Mifare卡指定块
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blockNo">要读的块号</param>
        /// <param name="blockData">读出数据的缓冲区</param>
        /// <returns></returns>
        [DllImport("mwReader_km.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwMifareRead(Int32 icdev, Int32 blockNo, Byte[] blockData);

        /// <summary>
        /// BinToHex 将数据转化为HEX方式表述
        /// </summary>
        /// <param name="databuff1">HEX数据</param>
        /// <param name="databuff">输入数据地址</param>
        /// <param name="srcLen">输入数据长度</param>
        /// <returns></returns>
        [DllImport("mwReader_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 BinToHex(Byte[] databuff1, Byte[] databuff, Int32 srcLen);

        /// <summary>
        /// mwGetCardStatus 获取IC卡座状态
        /// </summary>
        /// <param name="devhandle"></param>
        /// <param name="slotnum">0卡座表示ISO7816接触式IC卡座 100 射频方式</param>
        /// <param name="cardstatus">卡片状态  0x00无卡 0x01有卡并有应用指令1 该指令值可能以后有所改变</param>
        /// <returns></returns>
        [DllImport("mwReader_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwGetCardStatus(Int32 devhandle, Int32 slotnum, ref Int32 cardstatus);



        /// <summary>
        /// mwGetErrorCounter4442函数用于读取4442的出错计数器数值。
        /// </summary>
        /// <param name="devhandle"></param>
        /// <param name="counter">输出4442出错计数器的数值。</param>
        /// <returns></returns>
        [DllImport("mwReader_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwGetErrorCounter4442(Int32 devhandle, ref Int16 counter);

        /// <summary>
        /// mwVerifyPassword4442函数用于4442卡安全模式验证
        /// </summary>
        /// <param name="devhandle"></param>
        /// <param name="databuff">用于传递三字节密码，如"FFFFFF"。</param>
        /// <returns></returns>
        [DllImport("mwReader_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwVerifyPassword4442(Int32 devhandle, Byte[] databuff);

        /// <summary>
        /// 修改密码
        /// mwChangePassword4442函数用于修改4442卡的安全模式验证密码。
        /// </summary>
        /// <param name="devhandle"></param>
        /// <param name="databuff">用于传递3字节密码，如"FFFFFF"。</param>
        /// <returns></returns>
        [DllImport("mwReader_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwChangePassword4442(Int32 devhandle, Byte[] databuff);

        /// <summary>
        /// mwRead4442用于读取4442卡内部存储单元值。
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="offset">起始地址</param>
        /// <param name="length">要读取的长度</param>
        /// <param name="data">存放数据缓冲区</param>
        /// <returns></returns>
        [DllImport("mwReader_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwRead4442(Int32 icdev, Int32 offset, Int32 length, Byte[] data);

        /// <summary>
        /// mwWrite4442函数用于写4442卡，修改存储器内容。写4442卡前须验证密码，验密成功后方可进行写卡操作。
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="offset">数据在4442卡中的起始地址</param>
        /// <param name="length">要写的数据长度</param>
        /// <param name="data">存放数据的缓冲区</param>
        /// <returns></returns>
        [DllImport("mwReader_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 mwWrite4442(Int32 icdev, Int32 offset, Int32 length, Byte[] data);






        /// <summary>
        /// 发卡器初始化
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool InitCard(FendaRelParm CardParm)
        {
            // Starts as success; only the DLL check returns early, and every later failure just
            // clears this flag so the beep and password padding below still run.
            bool WorkState = true;
            try
            {
                // The DLL is looked for under CardParm.SysDir, so a missing file is reported with
                // that directory before any native call is made.
                string sheadHR6S = CardParm.SysDir + "\\mwReader_km.dll";
                if (CheckDll(sheadHR6S) == false)
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwReader_km.dll";
                    return false;
                }

                // Only a positive IcDev counts as an open handle, here and in ExitCard, so a
                // handle left open by an earlier call is closed before the device is reopened.
                if (IcDev > 0)
                    ExitCard(CardParm);
                else
                    IcDev = -1;

                // Written onto CardParm before the open; the USB open call below does not take it.
                CardParm.BoundRate = 115200;

                // An empty parameter string is passed, which per the note lets the library search
                // for the device itself.
                string sParas = ""; // 连接参数要求，必须以'/0'结束(如果为空则启用自动查找功能)

                IntPtr IcDev0;
                // A non-negative return means the open succeeded and IcDev0 holds the handle.
                if (mwDevOpen("USB", sParas, out IcDev0) >= 0)
                {
                    // In a 64-bit process IntPtr.ToInt32 throws OverflowException for a value
                    // outside the Int32 range, and the catch below reports that as an
                    // initialization exception.
                    IcDev = IcDev0.ToInt32();
                }
                else
                {
                    CardParm.Message = "设备初始化失败!";
                    WorkState = false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "设备初始化失败,发生异常!" + ex.ToString();
                WorkState = false;
            }

            if (WorkState == true)
            {
                // The reader beeps here only after a successful open and only for these three
                // OperType values; read and write beep later, once the card work is done.
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd")
                    BeepCard(CardParm);
            }

            if (CardParm.ReadPlan == "1")
            {
                // Runs even when the open failed. It pads PassWord with 'F' and cuts it to 12
                // characters, so "123456" becomes "123456FFFFFF" and a 14-character value loses
                // its last two. A value that is already 12 characters long is left unchanged, so
                // repeated InitCard calls do no harm.
                CardParm.PassWord = (CardParm.PassWord + "FFFFFFFFFFFF").Substring(0, 12);
            }


            return WorkState;
        }

        /// <summary>
        /// 首次初始化卡片
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            // Stays false unless one of the two paths below succeeds.
            bool WorkState = false;

            string sCscPwd = CardParm.PassWord;

            // Tries the factory key first to find out whether the card has been initialized yet;
            // the caller's password is kept in sCscPwd.
            CardParm.PassWord = "ffffffffffff";

            // CheckPwd opens and closes the device on its own. For OperType "CscPwd" it overwrites
            // PassWord with the factory value anyway.
            if (CheckPwd(CardParm) == true)
            {
                // The caller's password must be back in place before ChangeKey, because with no
                // pwd argument ChangeKey builds the new Mifare key A from PassWord and
                // authenticates with the factory key.
                CardParm.PassWord = sCscPwd;
                if (ChangeKey(CardParm) == true)
                    WorkState = true;
                // ChangeKey runs InitCard, which can pad PassWord when ReadPlan is "1", so
                // PassWord is set back to exactly what the caller passed in.
                CardParm.PassWord = sCscPwd;
            }
            else
            {
                // The factory key failed, so the card may already carry the caller's key; success
                // then means it is already initialized.
                CardParm.PassWord = sCscPwd;
                if (CheckPwd(CardParm) == true)
                    WorkState = true;
            }

                // Returns true either when the factory key was replaced or when the caller's key
                // already works.
                return WorkState;
        }

        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool WorkState = true;

            Int32 lrc = 0;

            Int32 cardstatus = 0;
            // Receives the data returned by mwOpenCard, which is not read afterwards.
            byte[] databuff = new byte[250];
            StringBuilder ret_str = new StringBuilder();
            // Resets the inherited M1Snr to zero at the start of every read.
            M1Snr = lrc;
            try
            {
                if (InitCard(CardParm) == true)
                {
                    // Slot 0 is the contact slot. Its status decides which kind of card the rest
                    // of the method works with.
                    mwGetCardStatus(IcDev, 0, ref cardstatus);
                    // A status of 0 or below (nothing in the contact slot) sends the call down the
                    // Mifare path; any positive status is handled as a 4442 contact card.
                    if (cardstatus <= 0)//IC卡
                    {
                        // Mode 1 is passed to open the card; a result of 0 or below is taken to
                        // mean no card is present.
                        if (mwOpenCard(IcDev, 1, databuff) <= 0)
                        {
                            CardParm.Message = "请插卡后再执行此操作！";
                            WorkState = false;
                        }
                        else
                        {
                            // The key goes over as ASCII text, so PassWord must be 12 hex
                            // characters for mwMifareAuthHex, for example "FFFFFFFFFFFF" becomes
                            // 12 bytes.
                            byte[] pwd_byte = Encoding.ASCII.GetBytes(CardParm.PassWord);
                            // Mode 0 authenticates key A for sector CscM1sector; any non-zero
                            // result counts as failure.
                            if (mwMifareAuthHex(IcDev, 0, CardParm.CscM1sector, pwd_byte) != 0)
                            {
                                CardParm.Message = "校验客户密码KeyA失败！";
                                WorkState = false;
                            }
                            else
                            {
                                // Reads the first three blocks of the sector and leaves out block
                                // 3. For sector 2 that means blocks 8, 9 and 10, giving 48 bytes.
                                // A failing block does not stop the loop; it only clears
                                // WorkState, which later empties OutValule.
                                for (int i = 0; i <= 2; i++)
                                {
                                    byte[] buf = new byte[16];
                                    if (mwMifareRead(IcDev, CardParm.CscM1sector * 4 + i, buf) <= 0)
                                    {
                                        // The message holds the absolute block number, so sector 2
                                        // with i = 1 reports block 9.
                                        CardParm.Message = "读取块" + (CardParm.CscM1sector * 4 + i) + "时错误！";
                                        WorkState = false;
                                    }
                                    else
                                    {
                                        // Each 16-byte block is decoded as GB2312. If the runtime
                                        // cannot supply that encoding, GetEncoding throws and the
                                        // catch reports the generic read error.
                                        System.Text.Encoding readdata = System.Text.Encoding.GetEncoding("gb2312");
                                        ret_str.Append(readdata.GetString(buf));
                                    }
                                }
                            }
                        }
                        // Beep and mwHalt run whether the open, the authentication or the reads
                        // succeeded or not.
                        BeepCard(CardParm);
                        mwHalt(IcDev);
                    }
                    else//4442卡
                    {
                        Int16 counter = 0;
                        // Any non-zero return from the counter read is reported as an invalid
                        // card.
                        lrc = mwGetErrorCounter4442(IcDev, ref counter);
                        if (lrc != 0)
                        {
                            CardParm.Message = "无效的卡!";
                            WorkState = false;
                            // The jump to the exit label skips the beep and mwHalt, but the device
                            // is still closed there.
                            goto read_c_card_exit;
                        }

                        // A counter of 0 is reported as a card locked after three failed
                        // operations, and nothing is read from it.
                        if (counter == 0)
                        {
                            CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                            WorkState = false;
                            goto read_c_card_exit;
                        }

                        byte[] pwd_data = new byte[4];
                        byte[] iPWD = System.Text.Encoding.Default.GetBytes(CardParm.PassWord);

                        if (CardParm.ReadPlan == "1")
                        {
                            if (CardParm.PassWord == "ffffffffffff")
                            {
                                StrTOAsc("ffffff", ref pwd_data);
                            }
                            else
                            {
                                StrTOAsc(CardParm.PassWord, ref pwd_data);
                            }
                        }
                        else
                        {
                            if (CardParm.PassWord == "ffffffffffff")
                            {
                                StrTOAsc("ffffff", ref pwd_data);
                            }
                            else
                            {
                                StrTOAsc(CardParm.PassWord, ref pwd_data);
                            }

                        }

                        byte[] read_buf = new byte[100];
                        // Reads 100 bytes from card address 32. This covers the 64 bytes that
                        // WriteCard stores at that address plus the 36 bytes after them. Only a
                        // negative return counts as failure.
                        if (mwRead4442(IcDev, 32, 100, read_buf) < 0)
                        {
                            CardParm.Message = "读卡信息错误！";
                            WorkState = false;
                        }
                        else
                        {
                            System.Text.Encoding readdata = System.Text.Encoding.GetEncoding("gb2312");
                            ret_str.Append(readdata.GetString(read_buf));
                        }
                        BeepCard(CardParm);
                        mwHalt(IcDev);
                    }
                }
                else
                    WorkState = false;
            }
            catch
            {
                CardParm.Message = "读卡发生异常！";
                WorkState = false;
            }
        // Every exit path meets here: gotos from the 4442 checks, the end of the try, and the
        // catch. The device is closed in each case.
        read_c_card_exit:

            ExitCard(CardParm);


            // On success, NUL bytes from unused card space become spaces, so "AB\0\0" turns into
            // "AB  ". On any failure OutValule is set to an empty string.
            if (WorkState == true)
                CardParm.OutValule = ret_str.ToString().Replace('\0', ' ');
            else
                CardParm.OutValule = "";
            return WorkState;
        }

        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool WriteCard(FendaRelParm CardParm)
        {
            bool WorkState = true;

            Int32 lrc = 0;


            Int32 cardstatus = 0;
            byte[] databuff = new byte[250];
            // This check runs before the try and without opening the device, so an empty input
            // returns false with no message, and a null InputValule throws to the caller.
            if (CardParm.InputValule.Length <= 0)
                return false;

            // Pads to 64 characters with spaces. Input already 64 characters or longer is left as
            // it is.
            if (CardParm.InputValule.Length < 64)
                CardParm.InputValule = CardParm.InputValule.PadRight(64, ' ');

            try
            {
                if (InitCard(CardParm) == true)
                {
                    // Picks the card path the same way ReadCard does: status 0 or below means
                    // Mifare, positive means 4442.
                    mwGetCardStatus(IcDev, 0, ref cardstatus);
                    if (cardstatus <= 0)//IC卡
                    {
                        if (mwOpenCard(IcDev, 1, databuff) <= 0)
                        {
                            CardParm.Message = "请插卡后再执行此操作！";
                            WorkState = false;
                        }
                        else
                        {

                            // The key goes over as ASCII text, the same way as in ReadCard.
                            byte[] pwd_byte = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                            if (mwMifareAuthHex(IcDev, 0, CardParm.CscM1sector, pwd_byte) != 0)
                            {
                                CardParm.Message = "校验客户密码KeyA失败！";
                                WorkState = false;
                            }
                            else
                            {
                                // The Mifare path takes only the first 48 characters, in three
                                // 16-character pieces. Characters 48 to 63 and beyond are never
                                // written to the card.
                                String tmpValue = CardParm.InputValule;
                                for (int i = 0; i <= 2; i++)
                                {
                                    // Cannot run short, because InputValule has at least 64
                                    // characters, more than the 48 the three pieces need.
                                    string value = tmpValue.Substring(0, 16);
                                    tmpValue = tmpValue.Substring(16, tmpValue.Length - 16);
                                    // ASCIIEncoding turns any non-ASCII character into '?', so
                                    // text that ReadCard decodes as GB2312 only round-trips when
                                    // it is plain ASCII.
                                    byte[] valuebyte = System.Text.Encoding.ASCII.GetBytes(value);
                                    // Writes blocks sector*4 to sector*4+2. Only a negative result
                                    // counts as failure, and a failed block does not stop the
                                    // following ones.
                                    if (mwMifareWrite(IcDev, CardParm.CscM1sector * 4 + i, valuebyte) < 0)
                                    {
                                        CardParm.Message = "写数据失败！";
                                        WorkState = false;
                                    }
                                }
                            }

                        }
                        // Beeps and halts after the Mifare work, whether or not it succeeded.
                        BeepCard(CardParm);
                        mwHalt(IcDev);

                    }
                    else//4442卡
                    {
                        Int16 counter = 0;
                        // Reads the 4442 error counter before verifying; the messages treat a
                        // count of 0 as a locked card.
                        lrc = mwGetErrorCounter4442(IcDev, ref counter);
                        if (lrc != 0)
                        {
                            CardParm.Message = "无效的卡!";
                            WorkState = false;
                        }
                        if (counter == 0)
                        {
                            CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                            WorkState = false;
                        }


                        byte[] pwd_data = new byte[4];
                        byte[] iPWD = System.Text.Encoding.Default.GetBytes(CardParm.PassWord);

                        // Every branch below gives the same three bytes. StrTOAsc uses only the
                        // first six hex characters, and the first six of "ffffffffffff" are
                        // "ffffff".
                        if (CardParm.ReadPlan == "1")
                        {
                            if (CardParm.PassWord == "ffffffffffff")
                            {
                                StrTOAsc("ffffff", ref pwd_data);
                            }
                            else
                            {
                                StrTOAsc(CardParm.PassWord, ref pwd_data);
                            }
                        }
                        else
                        {
                            if (CardParm.PassWord == "ffffffffffff")
                            {
                                StrTOAsc("ffffff", ref pwd_data);
                            }
                            else
                            {
                                StrTOAsc(CardParm.PassWord, ref pwd_data);
                            }
                        }

                        // The 4442 write happens only after this verification returns 0.
                        if (mwVerifyPassword4442(IcDev, pwd_data) == 0)
                        {
                            // InputValule has at least 64 characters, and each character encodes
                            // to at least one byte, so there are at least 64 bytes here. Only the
                            // first 64 are written.
                            byte[] write_data = System.Text.Encoding.Default.GetBytes(CardParm.InputValule);
                            // Writes 64 bytes starting at card address 32, the area that ReadCard
                            // reads from.
                            if (mwWrite4442(IcDev, 32, 64, write_data) != 0)
                            {
                                CardParm.Message = "写卡失败！";
                                WorkState = false;
                            }
                        }
                        else
                        {
                            // Reads the counter again after the failed verification so the message
                            // shows the count left after this attempt.
                            counter = 0;
                            lrc = mwGetErrorCounter4442(IcDev, ref counter);
                            if (lrc != 0)
                            {
                                CardParm.Message = "客户库密码校验错误，无效的卡!";
                                WorkState = false;
                            }

                            if (counter == 0)
                            {
                                CardParm.Message = "客户库密码校验错误，此卡操作错误3次,已被锁定,不能再使用!";
                                WorkState = false;
                            }
                            else
                            {
                                // The number of failures shown is 3 minus the counter, so a
                                // counter of 1 reports 2 failures.
                                CardParm.Message = "客户库密码校验错误，此卡操作错误[" + (3 - counter) + "]次,超过3次将被锁定,不能再使用!";
                                WorkState = false;
                            }


                        }
                        BeepCard(CardParm);
                        mwHalt(IcDev);
                    }
                }
                else
                    WorkState = false;
            }
            catch
            {
                // Only this catch changes CardParm.CheckPwd; no other path in the method touches
                // it.
                CardParm.CheckPwd = false;
                CardParm.Message = "写卡调用异常!";
                WorkState = false;
            }

            // The device is closed here only when OperType is "WriteCard". Otherwise IcDev stays
            // open, and the next InitCard closes it before reopening.
            if (CardParm.OperType == "WriteCard")
                ExitCard(CardParm);

            return WorkState;
        }

        
        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            try
            {
                // Only a positive handle is closed, and exceptions from the native call are
                // swallowed.
                if (IcDev > 0)
                    mwDevClose(IcDev);
            }
            catch { }
            // Set to -1 whatever happened above, so the next InitCard sees no open handle.
            IcDev = -1;
            return true;

        }

        /// <summary>
        /// 蜂鸣一下
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool BeepCard(FendaRelParm CardParm)
        {

            try
            {
                // Sends beeptime 1, interval 1 and t 2 to the current IcDev, even when IcDev is
                // -1. Any exception is swallowed.
                mwDevBeep(IcDev, 1, 1, 2);
            }
            catch
            {

            }
            // Always reports success, so a caller cannot tell whether the beep happened.
            return true;
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool ChangeKey(FendaRelParm CardParm, string pwd = null)
        {
            // Starts as success. The Mifare path clears it when authentication or the trailer
            // write fails, and the 4442 path returns false directly instead.
            bool WorkState = true;

            // InitCard can pad PassWord before any key is derived from it below.
            if (InitCard(CardParm) == true)
            {
                try
                {

                    Byte[] keyByte;
                    Byte[] authPwd;

                    Int32 cardstatus = 0;
                    byte[] databuff = new byte[250];
                    // The first status read only decides whether the card needs mwOpenCard. The
                    // second read below picks the card path.
                    mwGetCardStatus(IcDev, 0, ref cardstatus);
                    // mwOpenCard is called only when the contact slot is empty. A 4442 card
                    // therefore goes straight to the else branch without it.
                    if (cardstatus <= 0 && mwOpenCard(IcDev, 1, databuff) <= 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        WorkState = false;
                    }
                    else
                    {
                        // Status 0 or below picks the Mifare path, matching ReadCard and
                        // WriteCard.
                        mwGetCardStatus(IcDev, 0, ref cardstatus);
                        if (cardstatus <= 0)//IC卡
                        {
                            // The ReadPlan "1" branch and the other branch assign exactly the same
                            // values.
                            if (CardParm.ReadPlan == "1")
                            {
                                if (string.IsNullOrWhiteSpace(pwd))
                                {
                                    keyByte = BuildM1Trailer(CardParm.PassWord);
                                    // With no pwd, the card is assumed to still hold the factory
                                    // key. The new key A comes from the hex digits of CardParm.PassWord.
                                    authPwd = System.Text.Encoding.ASCII.GetBytes("ffffffffffff");
                                }
                                else
                                {
                                    // A non-empty pwd writes the literal trailer, whose first six
                                    // bytes are all 0xFF, and authenticates with the current
                                    // PassWord. RenewCard takes this path.
                                    keyByte = new Byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x07, 0x80, 0x69, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                                    authPwd = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                                }
                            }
                            else
                            {
                                if (string.IsNullOrWhiteSpace(pwd))
                                {
                                    keyByte = BuildM1Trailer(CardParm.PassWord);
                                    authPwd = System.Text.Encoding.ASCII.GetBytes("ffffffffffff");
                                }
                                else
                                {
                                    keyByte = new Byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x07, 0x80, 0x69, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                                    authPwd = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                                }
                            }

                            // Authenticates key A of CscM1sector with the chosen key before the
                            // sector's trailer block is overwritten.
                            if (mwMifareAuthHex(IcDev, 0, CardParm.CscM1sector, authPwd) != 0)
                            {
                                CardParm.Message = "校验客户密码KeyA失败！";
                                WorkState = false;
                            }
                            else if (mwMifareWrite(IcDev, CardParm.CscM1sector * 4 + 3, keyByte) < 0)
                            {
                                // A failed trailer write clears WorkState but leaves Message as it
                                // was.
                                WorkState = false;
                            }
                            else
                            {
                                CardParm.Message = "修改密码成功!";
                            }
                        }
                        else//4442卡
                        {

                            // The four-byte arrays are replaced by StrTOAsc, which always assigns
                            // a new three-byte array through the ref parameter.
                            byte[] pwd_data = new byte[4];
                            byte[] authpwd_data = new byte[4];

                            if (string.IsNullOrWhiteSpace(pwd))
                            {
                                keyByte = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                                authPwd = System.Text.Encoding.ASCII.GetBytes("fff");
                            }
                            else
                            {
                                keyByte = System.Text.Encoding.ASCII.GetBytes(pwd);
                                authPwd = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                            }


                            // Both ReadPlan branches are the same. With the factory PassWord, the
                            // new and old passwords are both FF FF FF. With any other PassWord,
                            // its first three bytes become the new password and FF FF FF is used
                            // to verify.
                            if (CardParm.ReadPlan == "1")
                            {
                                if (CardParm.PassWord == "ffffffffffff")
                                {
                                    StrTOAsc("ffffff", ref pwd_data);
                                    StrTOAsc(CardParm.PassWord, ref authpwd_data);
                                }
                                else
                                {
                                    StrTOAsc(CardParm.PassWord, ref pwd_data);
                                    StrTOAsc("ffffff", ref authpwd_data);
                                }

                            }
                            else
                            {
                                if (CardParm.PassWord == "ffffffffffff")
                                {
                                    StrTOAsc("ffffff", ref pwd_data);
                                    StrTOAsc(CardParm.PassWord, ref authpwd_data);
                                }
                                else
                                {
                                    StrTOAsc(CardParm.PassWord, ref pwd_data);
                                    StrTOAsc("ffffff", ref authpwd_data);
                                }

                            }

                            // An explicit pwd overrides the choice above: pwd becomes the new
                            // password and PassWord is the old one to verify. RenewCard's
                            // "ffffffffffff" therefore sets FF FF FF after checking the current
                            // password.
                            if (!string.IsNullOrWhiteSpace(pwd))
                            {
                                StrTOAsc(pwd, ref pwd_data);
                                StrTOAsc(CardParm.PassWord, ref authpwd_data);
                            }

                            // The old password has to verify before mwChangePassword4442 is
                            // called.
                            int iPWD = mwVerifyPassword4442(IcDev, authpwd_data);
                            if (iPWD != 0)
                            {
                                CardParm.Message = "核对原密码错误!";
                                // This early return skips mwHalt and ExitCard, so IcDev stays open
                                // until the next InitCard closes it.
                                return false;
                            }

                            // Writes the new three-byte password. A non-zero result is reported as
                            // a failed change.
                            int iPWD1 = mwChangePassword4442(IcDev, pwd_data);

                            if (iPWD1 != 0)
                            {
                                CardParm.Message = "修改密码错误!";
                                return false;
                            }

                        }
                    }
                    // Reached after the Mifare path, or after a successful 4442 change.
                    mwHalt(IcDev);

                }
                catch (Exception e)
                {
                    CardParm.Message = "IC卡客户库密码写入异常!" + e.Message;
                    WorkState = false;
                }
            }
            else
                WorkState = false;

            // Closes the device after the Mifare path, after a successful 4442 change, after an
            // exception, and after a failed open.
            ExitCard(CardParm);
            return WorkState;
        }

        /// <summary>
        /// 恢复卡为空卡
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool ClearCard(FendaRelParm CardParm)
        {
            // Overwrites the caller's InputValule with 64 spaces. WriteCard then writes spaces to
            // all three Mifare data blocks, or to the 64 bytes at address 32 on a 4442 card.
            CardParm.InputValule = "".PadRight(64);
            // Whether WriteCard closes the device depends on OperType, as WriteCard's own ending
            // shows.
            return WriteCard(CardParm);
        }

        /// <summary>
        /// 完全进行恢复初始化
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool RenewCard(FendaRelParm CardParm)
        {
            bool WorkState = true;

            try
            {
                // The data is cleared first. ChangeKey runs only when the clear succeeded, so a
                // failed write leaves the key unchanged.
                if (ClearCard(CardParm) == true)
                {
                    // A non-empty pwd makes ChangeKey restore the factory trailer. When ChangeKey
                    // fails, WorkState becomes false.
                    if (ChangeKey(CardParm, "ffffffffffff") == true)
                        WorkState = true;
                    else
                        WorkState = false;
                }
                else
                    WorkState = false;
            }
            catch (Exception e)
            {
                CardParm.Message = "恢复初始化发生异常!"+e.Message;
                WorkState = false;
            }

            // True only when the clear and the key reset both succeeded.
            return WorkState;

        }

        /// <summary>
        /// 只是检查密码
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            bool WorkState = true;

            Int32 lrc = 0;


            Int32 cardstatus = 0;
            byte[] databuff = new byte[250];
            // For OperType "CscPwd" the factory key is tested whatever PassWord was. The caller's
            // PassWord is overwritten and not restored here.
            if (CardParm.OperType == "CscPwd")
            {
                CardParm.PassWord = "ffffffffffff";
            }

            StringBuilder ret_str = new StringBuilder();
            // Resets the inherited M1Snr to zero, as ReadCard does.
            M1Snr = lrc;

            try
            {
                if (InitCard(CardParm) == true)
                {
                    mwGetCardStatus(IcDev, 0, ref cardstatus);
                    if (cardstatus <= 0)//IC卡
                    {
                        if (mwOpenCard(IcDev, 1, databuff) <= 0)
                        {
                            CardParm.Message = "请插卡后再执行此操作！";
                            WorkState = false;
                        }
                        else
                        {
                            // The key goes over as ASCII text, so PassWord must be 12 hex
                            // characters for mwMifareAuthHex.
                            byte[] pwd_byte = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);

                            if (mwMifareAuthHex(IcDev, 0, CardParm.CscM1sector, pwd_byte) != 0)
                            {
                                CardParm.Message = "校验客户密码KeyA失败！";
                                WorkState = false;
                            }
                            else
                            {
                                CardParm.Message = "客户库密码校验成功!";

                            }
                        }

                        BeepCard(CardParm);
                        mwHalt(IcDev);
                        // The Mifare path always ends here, whatever the result, so the 4442 code
                        // below runs only for a card in the contact slot.
                        goto read_c_card_exit;
                    }

                    // From here on the card is a 4442: the counter is read before any password is
                    // tried.
                    Int16 counter = 0;
                    lrc = mwGetErrorCounter4442(IcDev, ref counter);
                    if (lrc != 0)
                    {
                        CardParm.Message = "无效的卡!";
                        WorkState = false;
                        goto read_c_card_exit;
                    }

                    if (counter == 0)
                    {
                        CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                        WorkState = false;
                        goto read_c_card_exit;
                    }

                    // Every branch gives the same three bytes, because StrTOAsc uses only the
                    // first six hex characters. The three-byte array is also replaced inside
                    // StrTOAsc.
                    byte[] pwd_data = new byte[3];
                    if (CardParm.ReadPlan == "1")
                    {
                        if (CardParm.PassWord == "ffffffffffff")
                        {
                            StrTOAsc("ffffff", ref pwd_data);
                        }
                        else
                        {
                            StrTOAsc(CardParm.PassWord, ref pwd_data);
                        }
                    }
                    else
                    {
                        if (CardParm.PassWord == "ffffffffffff")
                        {
                            StrTOAsc("ffffff", ref pwd_data);
                        }
                        else
                        {
                            StrTOAsc(CardParm.PassWord, ref pwd_data);
                        }
                    }

                    // On success, WorkState stays true and only the message changes.
                    if (mwVerifyPassword4442(IcDev, pwd_data) == 0)
                    {
                        CardParm.Message = "客户库密码校验成功!";
                        goto read_c_card_exit;

                    }
                    else
                    {
                        counter = 0;
                        lrc = mwGetErrorCounter4442(IcDev, ref  counter);
                        if (lrc != 0)
                        {
                            CardParm.Message = "客户库密码校验错误，无效的卡!";
                            WorkState = false;
                            goto read_c_card_exit;
                        }

                        if (counter == 0)
                        {
                            CardParm.Message = "客户库密码校验错误，此卡操作错误3次,已被锁定,不能再使用!";
                            WorkState = false;
                            goto read_c_card_exit;
                        }
                        else
                        {
                            // The number of failures shown is 3 minus the counter read after this
                            // attempt, so a counter of 2 reports 1 failure.
                            CardParm.Message = "客户库密码校验错误，此卡操作错误[" + (3 - counter) + "]次,超过3次将被锁定,不能再使用!";
                            WorkState = false;
                            goto read_c_card_exit;
                        }

                    }
                }
                else
                {
                    WorkState = false;
                }
            }
            catch (Exception e)
            {
                CardParm.Message = "读卡发生异常！" + e.ToString();
                WorkState = false;
            }
        // Every path comes here and closes the device, including the Mifare path and the catch.
        read_c_card_exit:

            ExitCard(CardParm);


            // Nothing is ever appended to ret_str in this method, so OutValule ends up as an empty
            // string whether the check passed or failed.
            if (WorkState == true)
                CardParm.OutValule = ret_str.ToString();

            else
                CardParm.OutValule = "";
            return WorkState;



        }

        /// <summary>
        /// 将十六进制密码字符串转换为3字节密码
        /// </summary>
        /// <param name="Spwd"></param>
        /// <param name="OutPwd"></param>
        public void StrTOAsc(string Spwd, ref byte[] OutPwd)
        {
            // The result is always exactly three bytes, whatever the length of Spwd.
            byte[] pwdBytes = new byte[3];
            for (int i = 0; i < pwdBytes.Length; i++)
            {
                // Needs at least two characters. A string of length 0 or 1, or an odd-length tail
                // such as "abc" after its first pair, makes Substring throw. A non-hex pair makes
                // Convert.ToByte throw FormatException.
                string hexPart = Spwd.Substring(0, 2);
                pwdBytes[i] = Convert.ToByte(hexPart, 16);
                // The last pair is kept and not removed, so a short input repeats it. "ab" gives
                // AB AB AB, and "123456FFFFFF" gives 12 34 56.
                if (Spwd.Length - 2 > 0)
                    Spwd = Spwd.Substring(2, Spwd.Length - 2);
            }
            // Replaces the caller's array rather than filling it, so the size the caller allocated
            // has no effect.
            OutPwd = pwdBytes;
        }

        /// <summary>
        /// 由十六进制密码组成M1卡扇区控制块
        /// </summary>
        /// <param name="keyA"></param>
        /// <returns></returns>
        private static byte[] BuildM1Trailer(string keyA)
        {
            // Only the first six bytes of this template are changed. The other ten stay as
            // written, the same values as the literal used in ChangeKey.
            byte[] trailer = new Byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x07, 0x80, 0x69, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
            // Needs at least 12 hex characters in keyA; a shorter string makes Substring throw and
            // non-hex text throws FormatException. "A0A1A2A3A4A5" gives A0 A1 A2 A3 A4 A5 as the
            // first six bytes.
            for (int i = 0; i < 6; i++)
                trailer[i] = Convert.ToByte(keyA.Substring(i * 2, 2), 16);
            return trailer;
        }
    }
}
