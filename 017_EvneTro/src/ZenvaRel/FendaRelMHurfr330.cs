/*
 * Drives a contactless card reader through the native library mwrf32_km.dll to read and write the
 * three 16-byte data blocks of one card sector and to set that sector's key. Each public operation
 * opens the reader with InitCard, finds a card with rf_card, and authenticates the sector's
 * trailer block with a key built from CardParm.PassWord by SwitchKey. Only after that does it read
 * or write blocks. The device handle IcDev and the last card serial M1Snr are shared across calls.
 * ReadCard closes the reader when it finishes, but WriteCard and CheckPwd leave it open, and
 * ChangeKey depends on that because it opens nothing itself. Results and error text go back to the
 * caller through CardParm.OutValule and CardParm.Message.
 */
using System;
using System.Linq;
using System.Text;

namespace EvneTro.ZenvaRel
{
    /// <summary>
    /// IcDev holds the open reader handle, and -1 means closed. M1Snr holds the serial of the last
    /// card found, or 0 after an operation resets it. The password string of twelve f characters
    /// stands for the six-byte all-0xFF default key in every method here.
    /// </summary>
    public class FendaRelMHurfr330 : FendaRelClass
    {
        public static string CardType = "明华URF-R330&*FendaRelMHurfr330";

        /// <summary>
        /// 初始化读卡器，打开串口
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="baud"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_init(int icdev, int baud);

        /// <summary>
        /// Each native entry point in this class binds to mwrf32_km.dll with StdCall. The callers
        /// here treat a return of 0 as success. The one exception is rf_init, whose non-negative
        /// result is kept as the device handle.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_config(int icdev, int mode, int baud);

        /// <summary>
        /// 关闭串口
        /// </summary>
        /// <param name="icdev"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_exit(int icdev);

        /// <summary>
        /// 请求感应区内符合设定模式条件的卡，未被挂起的卡返回卡类型
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="mode"></param>
        /// <param name="tagtype"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_request(int icdev, int mode, out ushort tagtype);

        /// <summary>
        /// 防冲突检测，读取卡片序列号
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="bcnt"></param>
        /// <param name="snr"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_anticoll(int icdev, int bcnt, out UInt32 snr);

        /// <summary>
        /// 选中卡
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="snr">卡序列号，4字节</param>
        /// <param name="size">卡容量，返回8表示8位S50卡，返回18表示18位S50卡，返回2表示S70卡，返回3表示超级卡，返回其他值则无法识别</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_select(int icdev, uint snr, out byte size);

        /// <summary>
        /// 下载密钥至密钥缓冲区
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr"></param>
        /// <param name="sec"></param>
        /// <param name="databuff"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_load_key_hex(int icdev, int blocknr, int sec,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] databuff);

        /// <summary>
        /// 下载密钥至密钥缓冲区
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr">写入密钥缓冲区的地址</param>
        /// <param name="sec">密钥格式，=0 为ASCII码格式，=1 为16 进制格式</param>
        /// <param name="databuff">已装载进缓冲区的密钥内容，用户密钥为6位十进制数</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_load_key(int icdev, int blocknr, int sec,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] databuff);

        /// <summary>
        /// 校验密码
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="mode"></param>
        /// <param name="secnr">要效验密码的扇区号</param>
        /// <param name="databuff"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_authentication_key(int icdev, int mode, int secnr,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] databuff);

        /// <summary>
        /// 校验密码verify password
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="mode">密码模式， =1 校验A密钥， =2 较研B密钥</param>
        /// <param name="secnr">要校验密码的扇区号，=Addr/4，Addr=0-63</param>
        /// <returns></returns>

        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_authentication(int icdev, int mode, int secnr);

        /// <summary>
        /// 读出16字节数据
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr"></param>
        /// <param name="databuff"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_read(int icdev, int blocknr,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] databuff);

        // 读出32字节数据
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_read_hex(int icdev, int blocknr,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] databuff);

        // 写入32字节数据
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_write_hex(int icdev, int blocknr,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] databuff);

        /// <summary>
        /// 写入16字节数据
        /// write data to pointed block
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr"></param>
        /// <param name="databuff"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_write(int icdev, int blocknr,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] databuff);

        /// <summary>
        /// 验证卡片是否在该读卡器上
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr"></param>
        /// <param name="Snr"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_card(int icdev, int blocknr, ref int Snr);

        // 控制射频模块使卡片进入挂起状态
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_halt(int icdev);

        /// <summary>
        /// 控制射频模块使卡片中电源
        /// 复位 /opens and closes the carrier and stays there for 'duration'ms.
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="msec">复位时间，1-255 duration 的单位为ms</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_reset(int icdev, int msec);

        /// <summary>
        /// 蜂鸣器发声， /sounds for 'duration'ms  
        /// </summary>
        /// <param name="icdev"></param>
        /// <returns></returns>

        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_beep(int icdev, int msec);

        /// <summary>
        /// 块四格式初始化
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="blocknr"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_initval(int icdev, int blocknr, uint val);

        /// <summary>
        /// 请求感应区内符合设定模式条件的卡，未被挂起的卡返回卡类型
        /// mode：请求模式，="ALL"对所有卡，="STD"对未到休眠状态的卡
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="mode"></param>
        /// <param name="tagtype"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
          CharSet = System.Runtime.InteropServices.CharSet.Auto,
          SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_request_std(int icdev, int mode, out ushort tagtype);

        /// <summary>
        /// 验证扇区密码
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="mode"></param>
        /// <param name="keynr"></param>
        /// <param name="blocknr"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
          CharSet = System.Runtime.InteropServices.CharSet.Auto,
          SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_authentication_2(int icdev, int mode, int keynr, int blocknr);

        /// <summary>
        /// 16进制字符串转字节
        /// </summary>
        /// <param name="asc"></param>
        /// <param name="hex"></param>
        /// <param name="len"></param>
        /// <returns></returns>

        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
          CharSet = System.Runtime.InteropServices.CharSet.Auto,
          SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 a_hex(byte[] asc, byte[] hex, int len);

        /// <summary>
        /// 字节转16进制字符串
        /// </summary>
        /// <param name="asc"></param>
        /// <param name="hex"></param>
        /// <param name="len"></param>
        /// <returns></returns>

        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
          CharSet = System.Runtime.InteropServices.CharSet.Auto,
          SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 hex_a(byte[] hex, byte[] asc, int len);

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="secnr">扇区号</param>
        /// <param name="keyA">6bytes cur.block’sViriKeyA</param>
        /// <param name="b0">作访问限制的存储位,0-1byte（4位）0x00 控制块0，3块，0X40 3块，0X10 0块，0X50 控制块3，3块
        /// 只读-1块
        /// </param>
        /// <param name="b1"></param>
        /// <param name="b2"></param>
        /// <param name="b3">作访问限制的存储位，1-3bytes（24位）0x00 控制块0，块0，3块 0x07 控制块1，块1，3块
        /// 密钥b和块1，块0可用，其他侧不可用
        /// </param>
        /// <param name="bk">作访问限制的存储位,0-1byte（4位）0x00 控制块0，块0，3块 0x01 控制块1，块1，3块
        /// </param>
        /// <param name="keyB">new.block’sViriKeyB,6bytes
        /// </param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("mwrf32_km.dll",
          CharSet = System.Runtime.InteropServices.CharSet.Auto,
          SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern Int16 rf_changeb3(int icdev, int secnr,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] keyA,
            UInt16 b0, UInt16 b1, UInt16 b2, UInt16 b3, UInt16 bk,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] keyB);

        /// <summary>
        /// Checks that the library file exists, closes any handle still open, opens the reader and
        /// stores the new handle in IcDev. It returns false with Message set when the file is
        /// missing, the handle is negative or an exception is thrown. Every other operation calls
        /// it first, so each call reopens the reader.
        /// </summary>
        public override bool InitCard(FendaRelParm CardParm)
        {
            bool success = true;
            try
            {
                // A missing file ends the method before any native call, so no beep is sounded and
                // IcDev keeps its earlier value.
                if (!CheckDll(CardParm.SysDir + "\\mwrf32_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwrf32_km.dll";
                    return false;
                }
                // Closing first means that repeated calls, for example CheckPwd followed by
                // WriteCard, do not open the port again while the earlier handle is still held.
                if (IcDev > 0)
                    ExitCard(CardParm);
                else
                    IcDev = -1;
                // Overwrites any rate the caller set, so CardParm.BoundRate reads 115200 after
                // every call that gets this far.
                CardParm.BoundRate = 115200;
                IcDev = rf_init(GetCom(CardParm.CscCom), CardParm.BoundRate);
                // A negative rf_init result is kept in IcDev. ExitCard treats that value as closed
                // and skips rf_exit.
                if (IcDev < 0)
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
                // Only these three operation types beep on success. ReadCard and WriteCard sound
                // the buzzer themselves later.
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd")
                    BeepCard(CardParm);
            }
            return success;
        }

        /// <summary>
        /// Moves a card that still uses the default sector key over to the caller's key, or
        /// confirms the card already accepts the caller's key. Returns true in either case.
        /// </summary>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            bool success = true;
            try
            {
                // This checks mwrf32_km.dll, the library every call in this class loads.
                if (!CheckDll(CardParm.SysDir + "\\mwrf32_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwrf32_km.dll";
                    return false;
                }
                // Saved so the fallback branch can retry with the caller's own operation type and
                // password.
                String OldOperType = CardParm.OperType;
                String OldPwd = CardParm.PassWord;
                // With this OperType, CheckPwd swaps in the default password and authenticates in
                // mode 0. A true result therefore means the sector still accepts the all-0xFF key.
                // In this branch OperType stays CscPwdSend when the method returns.
                CardParm.OperType = "CscPwdSend";
                if (CheckPwd(CardParm))
                {
                    // CheckPwd has already put the caller's password back, so this compares the
                    // caller's value. If it is the default, the card needs no new key.
                    if (CardParm.PassWord == "ffffffffffff")
                        success = true;
                    else
                    {
                        // Writes the caller's key into the sector trailer. It uses the handle
                        // CheckPwd left open and the authentication CheckPwd just made.
                        if (!ChangeKey(CardParm))
                            success = false;
                    }
                }
                else
                {
                    // The default key was refused. Success now depends on whether the card accepts
                    // the caller's own password under the caller's original OperType.
                    CardParm.PassWord = OldPwd;
                    CardParm.OperType = OldOperType;
                    if (!CheckPwd(CardParm))
                    {
                        success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "发生未知异常!" + ex.Message;
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Opens the reader, authenticates the sector, and reads its three data blocks as GB2312
        /// text into OutValule. It always closes the reader before returning.
        /// </summary>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool success = true;
            int Snr = 0;
            System.Text.StringBuilder sbmsg = new StringBuilder();
            // Reset to 0 before anything else, so a failed read never leaves the serial of an
            // earlier card behind.
            this.M1Snr = Snr;
            try
            {
                if (this.InitCard(CardParm))
                {
                    // A nonzero result means no card answered. Snr is then not copied into M1Snr.
                    if (rf_card(IcDev, 1, ref Snr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        success = false;
                    }
                    else
                    {
                        this.M1Snr = Snr;
                        byte[] keyData;
                        // The default password becomes six 0xFF bytes. Any other password becomes
                        // its ASCII bytes, which SwitchKey may then turn from hex text into
                        // binary.
                        if (CardParm.PassWord == "ffffffffffff")
                            keyData = new byte[6] { 255, 255, 255, 255, 255, 255 };
                        else
                            keyData = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                        keyData = SwitchKey(CardParm, keyData);
                        // The key is checked against the trailer block of the sector. For example,
                        // CscM1sector 2 gives block 11, and the loop below then reads blocks 8, 9
                        // and 10.
                        if (rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, keyData) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            success = false;
                        }
                        else
                        {
                            // Only blocks sector*4+0 to sector*4+2 hold data, 3 × 16 = 48 bytes.
                            // The trailer block is never read. A failed block sets success false but
                            // the loop still reads the rest.
                            for (int i = 0; i <= 2; i++)
                            {
                                byte[] bufffer = new byte[16];
                                if (rf_read(IcDev, CardParm.CscM1sector * 4 + i, bufffer) != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.CscM1sector * 4 + i).ToString() + "时错误！";
                                    success = false;
                                }
                                else
                                {
                                    // Each 16-byte block is decoded on its own and appended in
                                    // block order, so the text comes out in the same order
                                    // WriteCard stored it.
                                    System.Text.Encoding ascii = System.Text.Encoding.GetEncoding("gb2312");
                                    sbmsg.Append(ascii.GetString(bufffer));
                                }
                                // Pauses 30 ms after every block, including failed ones, so the
                                // loop takes at least 90 ms.
                                System.Threading.Thread.Sleep(30);
                            }
                            // rf_halt runs only after a successful authentication. A card that
                            // failed authentication is not halted.
                            rf_halt(IcDev);
                        }
                        // The beep sounds whenever a card was found, even if authentication
                        // failed.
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
            // Runs on every path, including after an exception, so IcDev is always -1 when
            // ReadCard returns.
            this.ExitCard(CardParm);
            if (success)
            {
                // NUL characters from zero bytes in the blocks are turned into spaces.
                CardParm.OutValule = sbmsg.ToString().Replace('\0', ' ');
            }
            else
            {
                // Any failure empties OutValule. This includes one bad block out of three, and the
                // blocks that were read are discarded.
                CardParm.OutValule = "";
            }
            return success;
        }

        /// <summary>
        /// Writes CardParm.InputValule across the sector's three data blocks. It leaves the reader
        /// open and beeps on every path.
        /// </summary>
        public override bool WriteCard(FendaRelParm CardParm)
        {
            bool success = true;
            int Snr = 0;
            // Empty text is rejected before the reader is touched. InputValule must not be null,
            // because this check runs outside the try.
            if (CardParm.InputValule.Length <= 0)
            {
                CardParm.Message = "写卡内容为空，请核对！";
                return false;
            }
            // Text shorter than 48 characters (3 blocks of 16) is padded with spaces, so all three
            // blocks are always written over. For example, "ABC" becomes ABC followed by 45
            // spaces. The padded text is stored back into CardParm.
            if (CardParm.InputValule.Length < 48)
                CardParm.InputValule = CardParm.InputValule.PadRight(48, ' ');
            try
            {
                if (this.InitCard(CardParm))
                {
                    M1Snr = Snr;
                    if (rf_card(IcDev, 1, ref Snr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        success = false;
                    }
                    else
                    {
                        M1Snr = Snr;
                        byte[] keyData;
                        if (CardParm.PassWord == "ffffffffffff")
                            keyData = new byte[6] { 255, 255, 255, 255, 255, 255 };
                        else
                            keyData = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                        keyData = SwitchKey(CardParm, keyData);
                        // This is the same mode 0 check on the trailer block that ReadCard uses,
                        // so a password that reads a card also writes it.
                        if (rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, keyData) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            success = false;
                        }
                        else
                        {
                            // temp is consumed by TakeBlock over the three passes.
                            // CardParm.InputValule itself keeps the full padded text.
                            string temp = CardParm.InputValule;
                            for (int i = 0; i <= 2; i++)
                            {
                                // Each pass takes as many of the next characters as fit in the 16
                                // bytes of block sector*4+i; short text is padded with zero digits
                                // to 32.
                                string strPerson = TakeBlock(ref temp);
                                string strPerson1 = StrToHex(strPerson).PadRight(32, '0');
                                if (strPerson1.Length < 16)
                                {
                                    CardParm.Message = "请正确输入数据，数据长度不对！";
                                    success = false;
                                }
                                else
                                {
                                    byte[] sendBuff = new byte[16];
                                    // a_hex turns 32 hex characters into 16 bytes, which is one
                                    // block. Its length argument therefore counts characters, not
                                    // bytes.
                                    a_hex(System.Text.Encoding.ASCII.GetBytes(strPerson1), sendBuff, 32);
                                    // A failed block does not stop the loop. A later failure
                                    // overwrites Message, and success stays false.
                                    if (rf_write(IcDev, CardParm.CscM1sector * 4 + i, sendBuff) != 0)
                                    {
                                        CardParm.Message = "写数据失败！";
                                        success = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    success = false;
                }
            }
            catch
            {
                CardParm.Message = "写卡调用异常!";
                success = false;
            }
            // There is no ExitCard here, so IcDev stays open and the sector stays authenticated.
            // RenewCard relies on this when it calls ChangeKey right after ClearCard.
            this.BeepCard(CardParm);
            return success;
        }

        /// <summary>
        /// 写入客户密码
        /// </summary>
        /// <param name="CardParm"></param>
        /// <param name="pwd">pwd为空，则代表用正常密码，否则初始化为默认密码</param>
        /// <returns></returns>
        public override bool ChangeKey(FendaRelParm CardParm, String pwd = null)
        {
            // Writes a new key into the sector trailer through rf_changeb3 on the current IcDev.
            // It never opens the reader or selects a card, so a prior call on this instance must
            // have done both.
            bool success = true;
            int staus = -1;
            try
            {
                byte[] ptKeyB;
                // The text of pwd is never used. Any non-blank pwd selects six 0xFF bytes.
                // RenewCard's thirteen-character argument therefore still produces the six-byte
                // default key.
                if (String.IsNullOrWhiteSpace(pwd))
                {
                    // Builds the key the same way ReadCard and WriteCard do for a non-default
                    // password: ASCII bytes passed through SwitchKey. Authentication later on can
                    // then rebuild the same bytes.
                    ptKeyB = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                    ptKeyB = SwitchKey(CardParm, ptKeyB);
                }
                else
                {
                    ptKeyB = new byte[6] { 255, 255, 255, 255, 255, 255 };
                }
                // pt4 refers to the same array, so key A and key B receive identical bytes.
                byte[] pt4 = ptKeyB;
                // The four access values and the final byte are passed through unchanged. The
                // caller's CscM1sector selects which trailer is rewritten.
                staus = rf_changeb3(this.IcDev, CardParm.CscM1sector, ptKeyB, 0,//访问限制 -2-1
                                     0, 0, 0x01, 0x00, pt4);
                if (staus != 0)
                {
                    // The native status code is appended to the message so a failure can be told
                    // apart by its number.
                    CardParm.Message = "IC卡客户库密码写入失败!" + staus.ToString();
                    success = false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "IC卡客户库密码写入异常!" + ex.Message;
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Forty-eight spaces fill all three data blocks. The write goes through WriteCard, so it
        /// needs the card's current password in CardParm.PassWord.
        /// </summary>
        public override bool ClearCard(FendaRelParm CardParm)
        {
            CardParm.InputValule = "".PadRight(48);
            return WriteCard(CardParm);
        }

        /// <summary>
        /// Blanks the data blocks first and then puts the default key back. The order matters,
        /// because clearing still needs the current key.
        /// </summary>
        public override bool RenewCard(FendaRelParm CardParm)
        {
            bool success = true;
            try
            {
                if (ClearCard(CardParm))
                {
                    // Reached only after a successful clear. It reuses the handle and
                    // authentication WriteCard left open. Any non-blank argument selects the
                    // default key.
                    if (ChangeKey(CardParm, "fffffffffffff"))
                        success = true;
                    else
                        success = false;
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

        /// <summary>
        /// Resets the carrier and closes the reader. It always returns true, and any exception from
        /// the native calls is ignored.
        /// </summary>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            try
            {
                // Only a handle of 0 or more is reset and closed. IcDev is then set to -1
                // regardless, so calling ExitCard twice is harmless.
                if (IcDev >= 0)
                {
                    // rf_reset holds the carrier change for 10 ms before rf_exit releases the
                    // port.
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
        /// Sounds the buzzer for 10 ms on the current handle. It always returns true, so callers
        /// cannot tell whether it sounded.
        /// </summary>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            try
            {
                rf_beep(IcDev, 10);
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Authenticates the sector trailer with a key built from the password. For CscPwd and
        /// CscPwdSend it tries the default key instead. It restores CardParm.PassWord afterwards
        /// and leaves the reader open.
        /// </summary>
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            bool success = true;
            int result = -1;
            int Snr = 0;
            try
            {
                // Keeps the caller's password so it can be put back after the default is
                // substituted below.
                string szpwd = CardParm.PassWord;//恢复回去用的
                // These two operation types test whether the card still has the factory key,
                // whatever password the caller supplied.
                if (CardParm.OperType == "CscPwd" || CardParm.OperType == "CscPwdSend")
                    CardParm.PassWord = "ffffffffffff";
                // There is no ExitCard anywhere in this method, so a later ChangeKey can use the
                // same handle and authentication.
                if (InitCard(CardParm))
                {
                    M1Snr = Snr;
                    result = rf_card(IcDev, 1, ref Snr);
                    if (result != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        success = false;
                    }
                    else
                    {
                        M1Snr = Snr;
                        byte[] keyData;
                        if (CardParm.PassWord == "ffffffffffff")
                            keyData = new byte[6] { 255, 255, 255, 255, 255, 255 };
                        else
                            keyData = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                        keyData = SwitchKey(CardParm, keyData);
                        // CscPwd authenticates with mode 1. Every other type uses mode 0, the same
                        // mode ReadCard and WriteCard use. Both modes check the trailer block of
                        // the sector.
                        if (CardParm.OperType == "CscPwd")
                            result = rf_authentication_key(IcDev, 1, CardParm.CscM1sector * 4 + 3, keyData);
                        else
                            result = rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, keyData);
                        if (result != 0)
                        {
                            CardParm.Message = "校验密码失败！";
                            success = false;
                        }
                    }
                }
                else
                {
                    success = false;
                }
                // Runs on every path that does not throw, so the caller sees its own password
                // again, including after a failed check.
                CardParm.PassWord = szpwd;
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Returns the key bytes used for authentication and key writes.
        /// </summary>
        public override byte[] SwitchKey(FendaRelParm CardParm, byte[] key)
        {
            byte[] newKey;
            // Only for ErpVersion "ZHJ" with a non-default password, the password is read as 12
            // hex characters. For example, A1B2C3D4E5F6 becomes the bytes A1 B2 C3 D4 E5 F6, and
            // the seventh byte of newKey stays 0. In every other case the same array comes back
            // unchanged, so a 6-character ASCII password gives 6 key bytes.
            if (CardParm.ErpVersion == "ZHJ" && CardParm.PassWord != "ffffffffffff")
            {
                newKey = new byte[7];
                a_hex(key, newKey, 12);
            }
            else
            {
                newKey = key;
            }
            return newKey;
        }
    }
}
