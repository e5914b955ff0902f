/*
 * Reads one M1 card sector as text through a reader driven by mwrf32_mt.dll. Keys are handled in
 * two steps. InitCard opens the device and loads a factory key with rf_load_key_hex and the
 * customer key with rf_load_key, both for ChangeCscM1sector. ReadCard and ReadCardZbw then call
 * rf_authentication with only mode 0 and that sector number, so they depend on InitCard having
 * loaded keys for the same sector. After rf_card finds a card, the sector's three data blocks are
 * read, decoded as gb2312 and joined into CardParm.OutValule; the card is halted, the reader beeps
 * and ExitCard closes the handle in IcDev.
 */
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace EvneTro.ChangeCardAll
{
   /// <summary>
   /// All methods share the device handle in the inherited IcDev, which InitCard sets from rf_init
   /// and ExitCard resets to -1.
   /// </summary>
   public class KmChangeMTurfrM1:ChangeCardClass
    {
        /// <summary>
        /// The part after the '&amp;*' separator repeats this class's own name.
        /// </summary>
        public static string CardType = "明泰M1卡系列&*KmChangeMTurfrM1";

        #region M1函数
        /// <summary>
        /// 操作设备前的必须的初始化操作，
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="baud"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_init(
                                            int icdev,
                                            int baud
                                            );
        /// <summary>
        /// (通信设备初始化, 通过对加密卡的操作获得信息判断设备是否存在)
        /// (重定义通信设备 --Palm STG 专用)
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <param name="mode">0 -- 定义 IT48 为测试设备,1 -- 定义 T38 为测试设备</param>
        /// <param name="baud"> USB 设备的波特率与非 USB 设备的波特率不同：USB 设备的移动速度高（特别是低位数据 nJoy 和 STG），所以在相
        ///                         同时间内传送的数据更多，可使用较高的波特率；非 USB 设备可使用低的波特率。</param>
        /// <returns>返回0 表示成功, 小于0 表示失败</returns>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_config(
                                              int icdev,
                                              int mode,
                                              int baud
                                              );

        //short WINAPI rf_exit(int icdev);
        /// <summary>
        /// 关掉和通讯设备的通讯, 释放资源.
        /// 关闭与设备的连接
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_exit(int icdev);

        /// <summary>
        /// 按协议类型选择卡片
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <param name="mode">TYPE_A = 0x41 选择ISO14443 TypeA 卡片, TYPE_B = 0x42 选择 ISO14443 TypeB 卡片</param>
        /// <param name="tagtype">输出参数。用于返回选中卡片类型标识，其中：TYPE_A = 0x41; TYPE_A = 0x42。</param>
        /// <returns>返回0 表示成功, 小于0 表示失败 </returns>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_request(
                                               int icdev,
                                               int mode,
                                               out ushort tagtype
                                               );
        /// <summary>
        /// 防冲撞函数，防冲撞处理
        /// (读当前进入逻辑加密卡操作范围内的逻辑加密卡片序列号, 失败返回值<=0,成功=0 )
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <param name="bcnt">bcnt 初始必须设为0 测试时试过6，结果不行</param>
        /// <param name="snr">如果函数成功执行（返回值＝0）将返回| 检测到的加密卡序列号（4个字节），进行卡片的操作之前必须确主这个值 </param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_anticoll(int icdev, int bcnt, out uint snr);

        /// <summary>
        /// 激活“已通过防冲突算法获得自己 ID 号”的单个加密卡，
        /// 并返回该选中的加密卡的应答消息（SAK）。
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="snr"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_select(
                                              int icdev,  //通讯设备标识符，由rf_init 函数返回
                                              uint snr, //进入函数时由rf_anticoll 或 rf_request_std 函数返回，代表ISO14443 TypeA 操作范围内卡的序列号。
                                              out byte size   //输出参数。用于返回选中卡的应答消息（SAK）。
                                              );

        /// <summary>
        /// 把密钥装载到非易失性存储器
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <param name="blocknr">指定密钥装载的位置(-1 表示装运输密钥一号区,0 表示装运输密钥二号区,1 表示装运输密钥三号区,2 表示装运输密钥四号区,3 表示装运输密钥五号区,4 表示装运输密钥六号区)</param>
        /// <param name="sec">密钥区 0 --15 区,一个密钥的有效长度不超过20 个字节,长度大于20 时只截取前20 个字节</param>
        /// <param name="databuff">密钥,一个密钥的有效长度为20 个字节</param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_load_key_hex(
                                                   int icdev,
                                                   int blocknr,
                                                   int sec,
                                                   [MarshalAs(UnmanagedType.LPArray)]
                                                   byte[] databuff
                                                   );


        /// <summary>
        /// InitCard loads the customer key with this call, after SwitchKey, while the factory key
        /// goes through rf_load_key_hex.
        /// </summary>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_load_key(
                                                   int icdev,
                                                   int blocknr,
                                                   int sec,
                                                    [MarshalAs(UnmanagedType.LPArray)]
                                                   byte[] databuff
                                                   );


        /// <summary>
        /// Takes no key bytes. ReadCard and ReadCardZbw call it only after InitCard has loaded keys
        /// for the same sector, passing mode 0 and the sector number.
        /// </summary>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_authentication(
                                                      int icdev,
                                                      int mode,
                                                      int secnr
                                                      );

        /// <summary>
        /// (读带区域的值, 返回的结果是字符串)
        /// 随机读加密卡片中已存储的数据，操作完毕必须用rf_halt函数进行卡片的休眠操作
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <param name="blocknr">区域地址(值块)  1 -- 带区域的值适合于M1 Standard</param>
        /// <param name="databuff">储读出来的数据</param>
        /// <returns>返回0 表示成功, 小于0 表示失败</returns>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_read(
                                                   int icdev,
                                                   int blocknr,
                                                     [MarshalAs(UnmanagedType.LPArray)]
                                                      byte[] databuff
                                                      );

        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_read_hex(
                                                      int icdev,
                                                      int blocknr,
                                                      [MarshalAs(UnmanagedType.LPArray)]
                                                      byte[] databuff
                                                      );

        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_write_hex(
            int icdev,
            int blocknr,
            [MarshalAs( UnmanagedType.LPArray )]byte[] databuff
            );

        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_write(
            int icdev,
            int blocknr,
            [MarshalAs( UnmanagedType.LPArray )]byte[] databuff
            );
        /// <summary>
        /// Finds a card and writes its serial into Snr through the ref parameter; both read methods
        /// pass 1 as blocknr and treat any non-zero result as no card.
        /// </summary>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_card(
                                               int icdev,
                                               int blocknr,
                                               ref int Snr
                                               );
        /// <summary>
        /// (将处于工作状态的卡置于空闲状态, 使其不可工作. 这个是非常重要的 )
        /// 卡片处于空闲状态时,还可被通讯设备方便的捕获到,设备自动寻卡时利用这一点判断卡片是否移开.
        /// 在操作卡片后必须执行卡片休眠操作，否则再次寻卡可能不成功.
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_halt(int icdev);

        /// <summary>
        /// 由PCD 发出的卡片复位信号（高低电平切换）
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <param name="msec">延时多少毫秒</param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_reset(int icdev, int msec);
        /// <summary>
        /// 蜂鸣
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="msec">持续时间：毫秒</param>
        /// <returns></returns>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_beep(int icdev, int msec);

        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_initval(
                                               int icdev,
                                               int blocknr,
                                               uint val
                                                );



        /// <summary>
        /// Same signature as rf_request; tagtype is filled by the library through the out
        /// parameter.
        /// </summary>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_request_std(int icdev, int mode, out ushort tagtype);

        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_authentication_2(int icdev, int mode, int keynr, int blocknr);
        #endregion
        #region 工具
        //short WINAPI a_hex(uchar *asc, uchar *hex, int len);
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short a_hex(byte[] asc, byte[] hex, int len);
        //short WINAPI hex_a(uchar *hex, uchar *asc, int len);
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short hex_a(byte[] hex, byte[] asc, int len);

        /// <summary>
        /// Both keys are passed as byte arrays, with five ushort values between them.
        /// </summary>
        [DllImport("mwrf32_mt.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_changeb3(int icdev, int secnr, [MarshalAs(UnmanagedType.LPArray)]
                                              byte[] keyA, ushort b0, ushort b1, ushort b2, ushort b3, ushort bk,
                   [MarshalAs(UnmanagedType.LPArray)]
                       byte[] keyB);
        #endregion

        #region M1读卡
        /// <summary>
        /// Returns true only when the library file exists, rf_init gives a non-negative handle and
        /// both key loads return 0. The rate is taken from CardParm.BoundRate as given. Both loads
        /// use ChangeCscM1sector, so a later rf_authentication must name the same sector.
        /// </summary>
        public override bool InitCard(FendaRelParm CardParm)
        {
            bool success = true;
            int res = -1;
            try
            {
                // This checks mwrf32_mt.dll, the library every call in this class loads.
                if (!CheckDll(CardParm.SysDir + "\\mwrf32_mt.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwrf32_mt.dll";
                    return false;
                }
                // Only a handle above zero is closed through ExitCard; zero or a negative value is
                // just replaced by rf_init below.
                if (IcDev > 0)
                {
                    ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }

                IcDev = rf_init(GetCom(CardParm.CscCom), CardParm.BoundRate);

                if (IcDev >= 0)
                {
                    // The factory key is passed as the 12 ASCII characters of its hex text, not as
                    // six raw bytes, and is loaded with 1 in the blocknr position.
                    byte[] key_value = Encoding.ASCII.GetBytes("ffffffffffff");
                    res = rf_load_key_hex(IcDev, 1, CardParm.ChangeCscM1sector, key_value);
                    if (res != 0)
                    {
                        CardParm.Message = "装载出厂密码KeyA失败！";
                        success = false;
                    }
                    else
                    {
                        byte[] key_value1;
                        // All-F text gives six 0xFF bytes. The ChangePosName value 泰格 with an
                        // empty password gives ChangePassWordByte, and any other password gives
                        // its ASCII bytes, for example 12 bytes for a 12-character string.
                        if (CardParm.ChangePassWord == "ffffffffffff")
                        {
                            key_value1 = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                        }
                        else if (CardParm.ChangePosName == "泰格" && CardParm.ChangePassWord == "")
                        {
                            key_value1 = CardParm.ChangePassWordByte;
                        }
                        else
                        {
                            key_value1 = Encoding.ASCII.GetBytes(CardParm.ChangePassWord);
                        }

                        // The bytes loaded are whatever SwitchKey returns for the key chosen
                        // above.
                        key_value1 = SwitchKey(CardParm, key_value1);
                        if(CardParm.OperType=="CscPwd")//客户密码是KeyB
                        {
                            // Under CscPwd the customer key goes in with 1, the same value the
                            // factory key used above, and it is loaded after it; other operation
                            // types use 0.
                            res = rf_load_key(IcDev, 1, CardParm.ChangeCscM1sector, key_value1);
                        }
                        else
                        {
                            res = rf_load_key(IcDev, 0, CardParm.ChangeCscM1sector, key_value1);
                        }
                        // A failure with either value gives the same KeyA message and a false
                        // result.
                        if (res != 0)
                        {
                            CardParm.Message = "装载客户密码KeyA失败！";
                            success = false;
                        }
                    }
                }
                else
                {

                    CardParm.Message = "设备初始化失败!";
                    success = false;
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                success = false;
            }
            if (success)
            {
                // Only these operation types beep. This call sits outside the try, and BeepCard
                // here has no try block of its own, so an exception from the beep reaches the
                // caller of InitCard.
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd")
                {
                    BeepCard(CardParm);
                }
            }
            return success;
        }

        /// <summary>
        /// Returns true only if a card is found, the sector is authenticated and all three reads
        /// succeed. Example: sector 3 authenticates with 3 and reads blocks 12, 13 and 14. The
        /// reader is opened here through InitCard and closed again through ExitCard on every path
        /// after the special ChangePosName branch.
        /// </summary>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool success = true;
            int cardId = 0;
            // Only indices 0 to 2 are filled by the loop; index 3 reaches ProccesProduct as an
            // empty string.
            string[] pass = new string[4] { "", "", "", "" };
            // For this ChangePosName value the configured sector is not used: sector 1 is read
            // first, then sector 2, and the second read runs only if the first succeeded.
            if (CardParm.ChangePosName == "百威")
            {
                success = ReadCardZbw(CardParm, "cardno");
                if (success)
                {
                    success = ReadCardZbw(CardParm, "cardamt");
                }
                return success;
            }

            StringBuilder xString = new StringBuilder();
            // Set to 0 before the search, so a missing card leaves 0 rather than an earlier
            // serial.
            M1Snr = cardId;
            try
            {
                // InitCard has to run first, because it loads the keys that rf_authentication
                // checks below.
                if (InitCard(CardParm))
                {
                    int res = rf_card(IcDev, 1, ref cardId);
                    if (res != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        success = false;
                    }
                    else
                    {
                        M1Snr = cardId;

                        // Passes the sector number itself, not a block number, and mode 0 for key
                        // A; a non-zero result skips all reads.
                        res = rf_authentication(IcDev, 0, CardParm.ChangeCscM1sector);
                        if (res != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            success = false;
                        }
                        else
                        {
                            for (int iCount = 0; iCount <= 2; iCount++)
                            {
                                byte[] buff = new byte[16];
                                // Block sector*4+iCount, so the block at sector*4+3 is never read
                                // into the text.
                                res = rf_read(IcDev, CardParm.ChangeCscM1sector * 4 + iCount, buff);
                                if (res != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.ChangeCscM1sector * 4 + iCount).ToString() + "时错误！";
                                    success = false;
                                }
                                else
                                {
                                    // Each 16-byte block is decoded on its own; zero bytes become
                                    // '\0' characters in the string.
                                    Encoding utf81 = Encoding.GetEncoding("gb2312");
                                    pass[iCount] = utf81.GetString(buff);
                                    xString.Append(pass[iCount]);
                                }
                            }
                            // Reached only after a successful authentication; after a key failure
                            // the device is closed without halting the card.
                            rf_halt(IcDev);
                        }
                        // Sounds whenever a card was found, whatever the outcome of the key check
                        // and the reads.
                        rf_beep(IcDev, 10);
                    }
                }
                else
                {
                    success = false;
                }
            }
            catch
            {
                CardParm.Message = "读卡发生异常！";
                success = false;
            }

            // The catch does not return, so the device is closed on every path, exceptions
            // included.
            ExitCard(CardParm);
            if (success)
            {
                // The three block strings joined, 48 bytes decoded; on failure OutValule is
                // emptied and ProccesProduct is not called.
                CardParm.OutValule = xString.ToString();
                ProccesProduct(CardParm, pass);
            }
            else
            {
                CardParm.OutValule = "";
            }

            return success;
        }

        /// <summary>
        /// Sends a 10 ms reset and closes the device when a handle is held, ignoring exceptions. It
        /// then always stores -1 and returns true, so a repeated call makes no native calls.
        /// </summary>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            try
            {
                if (IcDev >= 0)
                {
                    rf_reset(IcDev, 10);
                    rf_exit(IcDev);
                }
            }
            catch
            {

            }
            IcDev = -1;
            return true;
        }
        /// <summary>
        /// Beeps for 10 ms on whatever IcDev holds and always returns true. There is no try block,
        /// so an exception from the library call reaches the caller.
        /// </summary>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            rf_beep(IcDev, 10);
            return true;
        }

        #region 百威
        /// <summary>
        /// Forces the sector by type before InitCard: "cardno" uses 1 and any other value uses 2,
        /// so both the key loads and the authentication target that sector. For sector 2 the data
        /// blocks are 8, 9 and 10.
        /// </summary>
        public override bool ReadCardZbw(FendaRelParm CardParm, string type)
        {
            bool success = true;
            int cardId = 0;
            // Replaced by the caller's sector as the first step of the try, and written back after
            // ExitCard.
            int oldsec = 1;
            string[] pass = new string[4] { "", "", "", "" };
            StringBuilder xString = new StringBuilder();
            M1Snr = cardId;
            try
            {

                oldsec = CardParm.ChangeCscM1sector;
                if (type == "cardno")
                {
                    CardParm.ChangeCscM1sector = 1;
                }
                else
                {
                    CardParm.ChangeCscM1sector = 2;
                }
                if (InitCard(CardParm))
                {
                    int res = rf_card(IcDev, 1, ref cardId);
                    if (res != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        success = false;
                    }
                    else
                    {
                        M1Snr = cardId;
                        res = rf_authentication(IcDev, 0, CardParm.ChangeCscM1sector);
                        if (res != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            success = false;
                        }
                        else
                        {
                            // Unlike the 30 ms pause used elsewhere, the three reads here run back
                            // to back; each block's text is appended only if its read returned 0.
                            for (int iCount = 0; iCount <= 2; iCount++)
                            {
                                byte[] buff = new byte[16];
                                res = rf_read(IcDev, CardParm.ChangeCscM1sector * 4 + iCount, buff);
                                if (res != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.ChangeCscM1sector * 4 + iCount).ToString() + "时错误！";
                                    success = false;
                                }
                                else
                                {
                                    Encoding utf81 = Encoding.GetEncoding("gb2312");
                                    pass[iCount] = utf81.GetString(buff);
                                    xString.Append(pass[iCount]);
                                }
                            }
                            rf_halt(IcDev);
                        }
                        rf_beep(IcDev, 10);
                    }
                }
                else
                {
                    success = false;
                }
            }
            catch
            {
                CardParm.Message = "读卡发生异常！";
                success = false;
            }

            ExitCard(CardParm);
            // Restored after the device is closed, so ReadCardZbw2 below sees the caller's sector,
            // not the forced one.
            CardParm.ChangeCscM1sector = oldsec;
            if (success)
            {
                CardParm.OutValule = xString.ToString();
                // Gets the forced sector's three block strings together with type.
                ReadCardZbw2(CardParm, pass,type);
            }
            else
            {
                CardParm.OutValule = "";
            }

            return success;
        }
        #endregion
        #endregion
    }
}
