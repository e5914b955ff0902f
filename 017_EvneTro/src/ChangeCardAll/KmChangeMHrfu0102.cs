/*
 * Drives a contactless card reader through native functions of mwrf32_u010_km.dll to read one M1
 * card sector as text. InitCard checks that the library file is present, closes or clears the
 * handle kept in the inherited IcDev, and opens the device again. ReadCard and ReadCardZbw each
 * open the device through InitCard, find a card with rf_card and check key A with
 * rf_authentication_key on the sector's block sector*4+3. They then read the three blocks before
 * it, halt the card, beep and close through ExitCard. The decoded blocks are joined into
 * CardParm.OutValule, and the per-block strings go on to ProccesProduct or ReadCardZbw2.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;

namespace EvneTro.ChangeCardAll
{
    /// <summary>
    /// Every method shares the device handle held in IcDev; InitCard overwrites it with the result
    /// of rf_init, and ExitCard sets it back to -1 after closing.
    /// </summary>
    public class KmChangeMHrfu0102 : ChangeCardClass
    {
        /// <summary>
        /// The part after the '&amp;*' separator repeats this class's own name.
        /// </summary>
        public static string CardType = "明华M2-U010&*KmChangeMHrfu0102";

        #region  CPU卡函数

        #region 打开设备

        /// <summary>
        /// 打开usb通道
        /// </summary>
        /// <returns>-1 代表正确</returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_usbinit();

        /// <summary>
        /// 通过CPU串口,初始化设备
        /// </summary>
        /// <param name="icdev">0==>COM1, 1==>COM2, …, 14==>COM15，10-102对应USB0-10</param>
        /// <param name="blocknr">只是自动保存的那个咚咚，可以随便填写，设备会自己找到需要的</param>
        /// <returns>需后面当参数,使用</returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_init(
                                            int icdev,
                                            int blocknr
                                            );

        #endregion
        #region 卡操作

        #region 加载密钥
        /// <summary>
        /// 把密钥装载到非易失性存储器
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <param name="blocknr">指定密钥装载的位置(-1 表示装运输密钥一号区,0 表示装运输密钥二号区,1 表示装运输密钥三号区,2 表示装运输密钥四号区,3 表示装运输密钥五号区,4 表示装运输密钥六号区)</param>
        /// <param name="sec">密钥区 0 --15 区,一个密钥的有效长度不超过20 个字节,长度大于20 时只截取前20 个字节</param>
        /// <param name="databuff">密钥,一个密钥的有效长度为20 个字节</param>
        /// <returns></returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_load_key_hex(
                                                   int icdev,
                                                   int blocknr,
                                                   int sec,
                                                   [MarshalAs(UnmanagedType.LPArray)]
                                                   byte[] databuff
                                                   );


        /// <summary>
        /// Same parameters as rf_load_key_hex, bound to the export of this exact name; the byte
        /// array is passed as a pointer to its first element.
        /// </summary>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_load_key(
                                                   int icdev,
                                                   int blocknr,
                                                   int sec,
                                                    [MarshalAs(UnmanagedType.LPArray)]
                                                   byte[] databuff
                                                   );
        #endregion
        #region 请求卡
        /// <summary>
        /// (选择特定区域的逻辑加密卡, 申请激活这区域的加密卡进入工作状态,
        /// 使加密卡处于准备传送数据的状态,只对那些加密卡处于空闲状态的才有
        /// 效). 区域由区域的块号来指定,1 -- 带区域的值适合于M1 Standard
        ///    2 -- J3H512(SLE) SLE4442 : blocknr 等于地址
        ///    3 -- J3A816(SLE) SLE4428 : blocknr 等于地址
        ///    5 -- J2H081(IIC) AT24C01 : blocknr 等于地址
        ///    6 -- J2H162(IIC) AT24C02 : blocknr 等于地址
        ///    7 -- J2H003(IIC) AT24C64 : blocknr 等于地址
        ///    8 -- J2H010(IIC) AT24C128: blocknr 等于地址
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <param name="blocknr">1- 带区域的值适合于M1 ;2 -- J3H512(SLE) SLE4442 : blocknr 等于地址</param>
        /// <param name="Snr">把Snr (unsigned char Serial[2] 加密卡序列号) 地址传给了该函数后，
        /// 该函数的返回值如果为0 的话，说明进入工作状态，Snr 指向加密卡片返</param>
        /// <returns>返回<=0即为错误</returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_card(
                                               int icdev,
                                               int blocknr,
                                               ref int Snr
                                               );

        #endregion
        #region 装载密码
        /// <summary>
        /// Takes a mode and a sector but no key bytes; ReadCard and ReadCardZbw here use
        /// rf_authentication_key instead, which hands the key over in the same call.
        /// </summary>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_authentication(
                                                      int icdev,
                                                      int mode,
                                                      int secnr
                                                      );

        /// <summary>
        /// 该函数把密钥装入到设备的高速缓存中，进入高速缓存的密钥将作
        /// 为一个索引工作，如果成功后，只要设备不死机(断电或设备出现异常) ，用户可以
        /// 自行调用该函数把校验密钥装入到高速缓存中，假若要装入的密钥与该密钥在高速
        /// 缓存中有备份，则不需要重新装入(注意:该密钥对应的块必须已经被加锁，否则此
        /// 密钥有可能会被其他应用程序覆盖) ，mode 模式如下:
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <param name="mode">0 -- Load into keyA ;4 -- Load into keyB</param>
        /// <param name="secnr">存放有效密钥的密钥区 扇区0 --15,如果secnr在0~7 间，则是把数据块（secnr*4+3）的A 密码转存到密码缓冲区，
        /// 如果secnr在8~15 之间则是把数据块（（secnr-8）*4+3）的 B 密码转存到密码缓冲区。</param>
        /// <returns></returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_authentication_key(
                                                int icdev,
                                                int mode,
                                                int secnr,
                                                 [MarshalAs(UnmanagedType.LPArray)]
                                                byte[] databuff
                                                );
        #endregion
        #region 读卡
        /// <summary>
        /// (读带区域的值, 返回的结果是字符串)
        /// 随机读加密卡片中已存储的数据，操作完毕必须用rf_halt函数进行卡片的休眠操作
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <param name="blocknr">区域地址(值块)  1 -- 带区域的值适合于M1 Standard</param>
        /// <param name="databuff">储读出来的数据</param>
        /// <returns>返回0 表示成功, 小于0 表示失败</returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_read(
                                                   int icdev,
                                                   int blocknr,
                                                     [MarshalAs(UnmanagedType.LPArray)]
                                                      byte[] databuff
                                                      );
        #endregion
        #region 结束操作
        /// <summary>
        /// (将处于工作状态的卡置于空闲状态, 使其不可工作. 这个是非常重要的 )
        /// 卡片处于空闲状态时,还可被通讯设备方便的捕获到,设备自动寻卡时利用这一点判断卡片是否移开.
        /// 在操作卡片后必须执行卡片休眠操作，否则再次寻卡可能不成功.
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <returns></returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_halt(int icdev);

        /// <summary>
        /// 由PCD 发出的卡片复位信号（高低电平切换）
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <param name="msec">延时多少毫秒</param>
        /// <returns></returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_reset(int icdev, int msec);

        /// <summary>
        /// 关掉和通讯设备的通讯, 释放资源.
        /// 关闭与设备的的连接
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <returns></returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_exit(int icdev);
        #endregion
        #region 声音
        /// <summary>
        /// 蜂鸣
        /// </summary>
        /// <param name="icdev">通讯设备标识符，由rf_init函数返回</param>
        /// <param name="msec">持续时间(n毫秒)</param>
        /// <returns></returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_beep(int icdev, int msec);
        #endregion
        #endregion
        #region M1卡函数
        /// <summary>
        /// Same signature as rf_request_std below; tagtype is filled by the library through the out
        /// parameter.
        /// </summary>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_request(int icdev, int mode, out ushort tagtype);

        /// <summary>
        /// Inquire Card by Type
        /// </summary>
        /// <param name="icdev">Device Handle</param>
        /// <param name="mode">	REQUEST_ALL = 0x52在天线范围内所有的ISO14443 TypeA 卡片都可以被操作
        ///                     REQUEST_STD = 0x26仅在天线范围内的第一张ISO14443 TypeA 卡片可以被操作,
        ///                     当这张卡片进入休眠后, 由第二张卡片继续操作. 就是说仅仅能操作一张卡
        /// </param>
        /// <param name="tagtype">card type</param>
        /// <returns>0 = success</returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_request_std(int icdev, int mode, out ushort tagtype);

        /// <summary>
        /// ANTICOLLISION FUNCTION
        /// card return its SN
        /// </summary>
        /// <param name="icdev">Device Handle</param>
        /// <param name="bcnt">(bits) Number of bits whose values are known</param>
        /// <param name="snr">card's SN</param>
        /// <returns>0 = success</returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_anticoll(int icdev, int bcnt, out uint snr);

        /// <summary>
        /// 激活“已通过防冲突算法获得自己 ID 号”的单个加密卡，
        /// 并返回该选中的加密卡的应答消息（SAK）。
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="snr"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_select(int icdev,  uint snr, out byte size);

        /// <summary>
        ///  验证卡片密码
        /// </summary>
        /// <param name="icdev">Device Handle</param>
        /// <param name="mode">0 -- 用A密码验证, 4 -- 用B密码验证</param>
        /// <param name="keynr">密码在EEPROM 中的地址(低7 位表示密码索引号,第8 位表示密码A or B)
        ///             如果低7 位是从00--11(0B)表示扇区0～2，适用于S50卡那么使用A密码，则第8位为0，使用B密码，则第8位为1。</param>
        /// <param name="blocknr">准备操作的区域(对于逻辑加密卡,块号=区块号＊4)</param>
        /// <returns></returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_authentication_2(int icdev, int mode, int keynr, int blocknr);

        /// <summary>
        /// 向卡中写入数据，需用地址写入密码
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr"></param>
        /// <param name="databuff"></param>
        /// <returns></returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_write_hex(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)]
                                            byte[] databuff);

        /// <summary>
        /// 向卡中写入数据
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr">块地址</param>
        /// <param name="databuff">写入数据</param>
        /// <returns></returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_write(int icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)]
                                             byte[] databuff);
        #endregion
        #region 工具
        //short WINAPI a_hex(uchar *asc, uchar *hex, int len);
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short a_hex(byte[] asc, byte[] hex, int len);
        //short WINAPI hex_a(uchar *hex, uchar *asc, int len);
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short hex_a(byte[] hex, byte[] asc, int len);
        /// <summary>
        /// RT666 函数，修改块密码。(把控制字节与密码区域分开，不用每次都重写密码区域)
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="secnr"></param>
        /// <param name="keyA"></param>
        /// <param name="b0"></param>
        /// <param name="b1"></param>
        /// <param name="b2"></param>
        /// <param name="b3"></param>
        /// <param name="bk">!修改B密码则置 1</param>
        /// <param name="keyB"></param>
        /// <returns></returns>
        [DllImport("mwrf32_u010_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_changeb3(int icdev, int secnr, [MarshalAs(UnmanagedType.LPArray)]
                                              byte[] keyA, ushort b0, ushort b1, ushort b2, ushort b3, ushort bk,
            [MarshalAs(UnmanagedType.LPArray)]
                       byte[] keyB);
          #endregion

        #endregion

        #region M1卡函数
        #region 初始化
        /// <summary>
        /// Returns true only when the library file is found and rf_init gives a non-negative
        /// handle. rf_init receives the number GetCom derives from CscCom and the rate in
        /// BoundRate, which this method sets to 115200 first, so the caller's CardParm keeps that
        /// rate afterwards. Failures are reported as false with a text in CardParm.Message.
        /// </summary>
        public override bool InitCard(FendaRelParm CardParm)
        {
            bool success = true;
            try
            {
                // CheckDll gets the full path built from SysDir; without the library the method
                // returns false before any native call is made.
                if (!CheckDll(CardParm.SysDir + "\\mwrf32_u010_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwrf32_u010_km.dll";
                    return false;
                }
                // Only a handle above zero is closed through ExitCard; zero or a negative value is
                // simply set to -1 and then replaced by rf_init below.
                if (IcDev > 0)
                {
                    ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }

                // The caller's rate is replaced, and this value is passed in rf_init's second
                // argument.
                CardParm.BoundRate = 115200;

                IcDev = rf_init(GetCom(CardParm.CscCom), CardParm.BoundRate);
                // A negative handle means the device could not be opened; zero or more counts as
                // success.
                if (IcDev < 0)
                {

                    CardParm.Message = "设备初始化失败!";
                    success = false;
                }
            }
            catch
            {
                // Any exception from CheckDll, GetCom or the native call ends here, and a generic
                // message replaces whatever was set before.
                CardParm.Message = "设备初始化失败,发生异常!";
                success = false;
            }
            if (success)
            {
                // Only these three operation types beep on a successful open. ReadCard also goes
                // through InitCard, so a read with one of these types beeps once here and again
                // after the card is found.
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd")
                {
                    BeepCard(CardParm);
                }
            }
            return success;
        }
        #endregion
        #region 读卡
        /// <summary>
        /// Returns true only if a card is found, key A is accepted and all three reads succeed.
        /// Example: sector 2 checks the key with 11 (2*4+3) and reads blocks 8, 9 and 10. Every
        /// path after the special ChangePosName branch ends in ExitCard, so each call opens and
        /// closes the reader.
        /// </summary>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool success = true;
            int cardId = 0;
            // Four slots, but the loop fills only indices 0 to 2; index 3 stays an empty string
            // when pass reaches ProccesProduct.
            string[] pass = new string[4] { "", "", "", "" };
            // For this ChangePosName value the configured sector is not used. ReadCardZbw reads
            // the card number from sector 1 and then the amount from sector 2, and the second read
            // runs only if the first succeeded; each call opens and closes the device itself.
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
            // M1Snr is set to 0 before any card access, so if no card is found it holds 0 and not
            // the serial of an earlier card.
            M1Snr = cardId;
            try
            {
                if (InitCard(CardParm))
                {
                    // 1 goes in the blocknr position and the card serial is written into cardId;
                    // any non-zero result is reported as no card inserted.
                    int res = rf_card(IcDev, 1, ref cardId);
                    if (res != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        success = false;
                    }
                    else
                    {
                        M1Snr = cardId;

                        byte[] key_value1;
                        // Key choice: the exact text "ffffffffffff" becomes six 0xFF bytes. The
                        // ChangePosName value 泰格 with an empty password uses the prepared
                        // ChangePassWordByte. Anything else is sent as its ASCII bytes, so a
                        // 12-character password becomes 12 bytes, not 6.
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
                       
                        // Mode 0 selects key A, and secnr is given as the block number sector*4+3,
                        // for example 7 for sector 1; a non-zero result skips all reads.
                        res = rf_authentication_key(IcDev, 0, CardParm.ChangeCscM1sector * 4 + 3, key_value1);
                        if (res != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            success = false;
                        }
                        else
                        {
                            // Reads blocks sector*4 to sector*4+2, the ones before the block used
                            // for the key check, so block +3 never enters the text.
                            for (int iCount = 0; iCount <= 2; iCount++)
                            {
                                // A new 16-byte buffer, the size of one block, is used for each
                                // read.
                                byte[] buff = new byte[16];
                                // After a failed block the loop goes on to the next one. The
                                // message then names the last block that failed, and success stays
                                // false.
                                res = rf_read(IcDev, CardParm.ChangeCscM1sector * 4 + iCount, buff);
                                if (res != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.ChangeCscM1sector * 4 + iCount).ToString() + "时错误！";
                                    success = false;
                                }
                                else
                                {
                                    // Each block is decoded on its own as gb2312; zero bytes in a
                                    // block become '\0' characters in the string rather than
                                    // ending it.
                                    Encoding utf81 = Encoding.GetEncoding("gb2312");
                                    pass[iCount] = utf81.GetString(buff);
                                    xString.Append(pass[iCount]);
                                }
                            }
                            // rf_halt is reached only when the key check succeeded; after a key
                            // failure the device is closed without it.
                            rf_halt(IcDev);
                        }
                        // The beep sounds whenever a card was found, whether or not the key check
                        // or the reads succeeded.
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

            // The catch does not return, so this close runs after exceptions too, before the
            // result is published.
            ExitCard(CardParm);
            if (success)
            {
                // OutValule holds the three block strings joined, 48 bytes decoded; on failure it
                // is set to empty and ProccesProduct is not called.
                CardParm.OutValule = xString.ToString();
                ProccesProduct(CardParm, pass);
            }
            else
            {
                CardParm.OutValule = "";
            }
            return success;
        }
        #endregion
        #region 关闭
        /// <summary>
        /// When a handle is held it sends a 10 ms reset and closes the device, ignoring any
        /// exception. It then sets IcDev to -1 and returns true, so a second call sees -1 and makes
        /// no native calls.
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
        #endregion
        #region 蜂鸣
        /// <summary>
        /// Passes whatever IcDev holds without checking it first; any exception is ignored and the
        /// result is always true.
        /// </summary>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            try
            {
                rf_beep(IcDev, 10);
            }
            catch { }
            return true;
        }
        #endregion
        #region 百威
        /// <summary>
        /// Follows the same steps as ReadCard, but the sector is forced by type: "cardno" uses
        /// sector 1 (key on block 7, data blocks 4 to 6), and any other value uses sector 2 (block
        /// 11, data 8 to 10). Only the all-F and ASCII key cases apply here, so an empty password
        /// is sent as zero ASCII bytes.
        /// </summary>
        public override bool ReadCardZbw(FendaRelParm CardParm, string type)
        {
            bool success = true;
            int cardId = 0;
            // Saved before the try so that the caller's sector can be put back even after an
            // exception.
            int Old = CardParm.ChangeCscM1sector;
            string[] pass = new string[4] { "", "", "", "" };
            StringBuilder xString = new StringBuilder();
            M1Snr = cardId;
            try
            {
                if (type == "cardno")
                {
                    CardParm.ChangeCscM1sector = 1;
                }
                else
                {
                    CardParm.ChangeCscM1sector = 2;
                }
                // InitCard runs after the sector is forced; with an OperType of InitCardTest,
                // CheckPwd or CscPwd it beeps on every call.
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

                        byte[] key_value1;
                        if (CardParm.ChangePassWord == "ffffffffffff")
                        {
                            key_value1 = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                        }
                        else
                        {
                            key_value1 = Encoding.ASCII.GetBytes(CardParm.ChangePassWord);
                        }

                        res = rf_authentication_key(IcDev, 0, CardParm.ChangeCscM1sector * 4 + 3, key_value1);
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
                                // The pause follows every block, failed or not, so the three reads
                                // take at least 90 ms beyond the device time.
                                Thread.Sleep(30);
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
            // Restored only after ExitCard. The key check and the reads above all used the forced
            // sector, but ReadCardZbw2 sees the caller's sector again.
            CardParm.ChangeCscM1sector = Old;
            if (success)
            {
                CardParm.OutValule = xString.ToString();
                // Receives the forced sector's three block strings together with type.
                ReadCardZbw2(CardParm, pass, type);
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
