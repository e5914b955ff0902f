/*
 * Drives a MIFARE-style RF card reader through the native mwrf32_km.dll. Each card operation
 * starts with InitCard, which opens the device handle, loads the factory key and the client key
 * for the configured sector, and may beep. ReadCard and WriteCard then find the card with rf_card,
 * authenticate the sector, and read or write its first three 16-byte blocks as one 48-byte text.
 * The device handle IcDev and the card serial M1Snr are fields shared by every method. ReadCard
 * always closes the device; CheckPwd and most WriteCard calls leave it open. ChangeKey never opens
 * the device itself, so FirstInitCard and RenewCard call CheckPwd or ClearCard first.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Data;

namespace EvneTro.ZenvaRel
{
    /// <summary>
    /// 明华操作卡片接口Dll封装
    /// </summary>
    public class FendaRelMHrfr010 : FendaRelClass
    {
        /// <summary>
        /// 类型
        /// </summary>
        public static string CardType = "明华RF-EYE-R010&*FendaRelMHrfr010";

        #region 私有方法

        #region 动态库函数调用

        /// <summary>
        /// 安装RF驱动(最多8个设备，接着从4序列波特率)
        /// </summary>
        /// <param name="icdev">0表示USB端口,1表示COM1...</param>
        /// <param name="baud">波特率</param>
        /// <returns>
        /// 	<para>返回值=0表示OK</para>
        /// </returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_init(Int32 icdev, Int32 baud);

        /// <summary>
        /// 配置当前串口为：
        /// 如果是同或上传，把上传数据从16进制变10进制,时间从0.1秒变0.01S；
        /// 如果从同或上传(隔离盒上传不变)，当前上传模式置为从同或；
        /// 否则，当前上传模式置为主同或。
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="mode">上传模式</param>
        /// <param name="baud">波特率</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_config(Int32 icdev, Int32 mode, Int32 baud);

        /// <summary>
        /// 关闭RF接口
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_exit(Int32 icdev);

        /// <summary>
        /// 采用ISO14443-A的方式找到要操作的卡(MIFARE one card)
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="mode">选择本次寻卡的模式</param>
        /// <param name="tagtype">返回卡类型</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_request(Int32 icdev, Int32 mode, out UInt16 tagtype);

        /// <summary>
        /// 卡防冲突(仅仅可以读出卡号而不能中止，也不能操作卡片的EEPROM)
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="bcnt">位计数器的值 MF one的bcnt=0 cpu的bcnt=8</param>
        /// <param name="snr">卡序列号</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_anticoll(Int32 icdev, Int32 bcnt, out UInt32 snr);

        /// <summary>
        /// 选定范围在1到32中任意的MIFARE卡(MF),范围在33到96中任意的CPU卡
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="snr">卡中的序列号</param>
        /// <param name="size">当前卡片的容量 0x08到0xff，详细参考CPU卡使用手册</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_select(Int32 icdev, UInt32 snr, out Byte size);

        /// <summary>
        /// 存入MF卡要操作的密码(HEX形式)
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="blocknr">块号(0...63)</param>
        /// <param name="sec">密钥验证方式/keya,keyb(0,1)</param>
        /// <param name="databuff">存放密钥的数组指针(HEX形式, 6字节)</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_load_key_hex(Int32 icdev, Int32 blocknr, Int32 sec, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);

        /// <summary>
        /// 存入MF卡要操作的密码
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="blocknr">块号(0...63)</param>
        /// <param name="sec">密钥验证方式/keya,keyb(0,1)</param>
        /// <param name="databuff">存放密钥的数组指针(HEX形式, 6字节)</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_load_key(Int32 icdev, Int32 blocknr, Int32 sec, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);

        /// <summary>
        /// 验证指定地址块的密码
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="mode">密码验证模式 0 或 1(A或B密码验证)</param>
        /// <param name="secnr">指定块地址</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_authentication(Int32 icdev, Int32 mode, Int32 secnr);

        /// <summary>
        /// 读出MF卡中某块范围在0...63的块中的数据(十进制形式)
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="blocknr">块号(0...63)</param>
        /// <param name="databuff">存放返回数据的数组指针</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_read(Int32 icdev, Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);

        /// <summary>
        /// 读出MF卡中某块范围在0...63的块中的数据(十六进制形式)
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="blocknr">块号(0...63)</param>
        /// <param name="databuff">存放返回数据的数组指针</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_read_hex(Int32 icdev, Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);

        /// <summary>
        /// 写入16进制的数据到MF卡(必须为14443-3 A 中定义的四种方式:4字节，8字节，12字节，16字节)
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="blocknr">块号(0...63)</param>
        /// <param name="databuff">写入卡中的数据</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_write_hex(Int32 icdev, Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);

        /// <summary>
        /// 写入10进制的数据到MF卡(必须为14443-3 A 中定义的四种方式:4字节，8字节，12字节，16字节)
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="blocknr">块号(0...63)</param>
        /// <param name="databuff">写入卡中的数据</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_write(Int32 icdev, Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);

        /// <summary>
        /// 将选取的卡设置为停止状态(所有的卡均不可以进行画面的操作了)
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="blocknr"></param>
        /// <param name="Snr"></param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_card(Int32 icdev, Int32 blocknr, ref int Snr);

        /// <summary>
        /// 将解除停止状态的卡从新设置为停止状态
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_halt(Int32 icdev);

        /// <summary>
        /// RF解除加密状态函数
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="msec">解除加密状态后保持的时间(10-1000ms)</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_reset(Int32 icdev, Int32 msec);


        /// <summary>
        /// 蜂鸣
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="msec">蜂鸣时间</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_beep(Int32 icdev, Int32 msec);

        /// <summary>
        /// 存储初始值
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="blocknr">块地址</param>
        /// <param name="val">存储值</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_initval(Int32 icdev, Int32 blocknr, UInt32 val);

        /// <summary>
        /// 标准寻本地区内的IC卡
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="mode">选择本次寻卡的模式 0,1</param>
        /// <param name="tagtype">返回卡类型</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_request_std(Int32 icdev, Int32 mode, out UInt16 tagtype);

        /// <summary>
        /// 装载卡片访问的密码（内部 KEYA,KEYB）
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="mode">模式(0 or 1=keyA, 4 or 5=keyB)</param>
        /// <param name="keynr">密码类型号</param>
        /// <param name="blocknr">扇区地址</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_authentication_2(Int32 icdev, Int32 mode, Int32 keynr, Int32 blocknr);

        /// <summary>
        /// ASCII到HEX变换
        /// </summary>
        /// <param name="asc">原始数据</param>
        /// <param name="hex">转换后数据</param>
        /// <param name="len">长度</param>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short a_hex(byte[] asc, byte[] hex, int len);

        //将hex字节串数据转换成ascii码串
        /// <summary>
        /// HEX到ASCII变换
        /// </summary>
        /// <param name="hex">原始数据</param>
        /// <param name="asc">转换后数据</param>
        /// <param name="len">长度</param>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short hex_a(byte[] hex, byte[] asc, int len);

        /// <summary>
        /// 改变指定扇区的数据区权限
        /// </summary>
        /// <param name="icdev">设备号</param>
        /// <param name="secnr">块号</param>
        /// <param name="keyA">KEYA类型</param>
        /// <param name="b0"></param>
        /// <param name="b1"></param>
        /// <param name="b2"></param>
        /// <param name="b3"></param>
        /// <param name="bk"></param>
        /// <param name="keyB">KEYB类型</param>
        /// <returns></returns>
        [DllImport("mwrf32_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern short rf_changeb3(Int32 icdev, Int32 secnr, [MarshalAs(UnmanagedType.LPArray)]byte[] keyA, UInt16 b0, UInt16 b1, UInt16 b2, UInt16 b3, UInt16 bk, [MarshalAs(UnmanagedType.LPArray)]byte[] keyB);

        #endregion


        #endregion

        #region 公共方法

        #region 底层实现

        /// <summary>
        /// 初始化IC卡
        /// </summary>
        /// <param name="CardParm">卡片参数</param>
        /// <returns></returns>
        public override bool InitCard(FendaRelParm CardParm)
        {
            // bret collects the overall result. Each failure path stores a message in
            // CardParm.Message and sets bret false, and execution still reaches the beep check at
            // the end.
            bool bret = true;
            Int32 rett = -1;
            try
            {
                // The library file is checked on disk before any rf_ call. A missing DLL is then
                // reported with its folder in Message, instead of reaching the generic exception
                // message in the catch below.
                if (!CheckDll(CardParm.SysDir + @"\mwrf32_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwrf32_km.dll";
                    return false;
                }
                // Only a handle above 0 is closed with ExitCard before reopening. This covers a
                // handle left open by an earlier CheckPwd or WriteCard.
                if (IcDev > 0)
                {
                    ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }

                // rf_init returns the device handle, and a negative value means it failed. GetCom
                // turns CscCom into the port argument.
                IcDev = rf_init(GetCom(CardParm.CscCom), CardParm.BoundRate);
                if (IcDev >= 0)
                {
                    // The factory key goes to the hex loader as twelve ASCII hex characters. The
                    // client key below goes to rf_load_key as raw bytes.
                    byte[] initcode = System.Text.Encoding.ASCII.GetBytes("ffffffffffff");
                    // The factory key is stored under mode 1 for the configured sector.
                    rett = rf_load_key_hex(IcDev, 1, CardParm.CscM1sector, initcode);
                    if (rett != 0)
                    {
                        CardParm.Message = "装载出厂密码KeyA失败！";
                        bret = false;
                    }
                    else
                    {
                        byte[] code;
                        // The twelve-f password becomes six 0xFF bytes directly. Any other
                        // password is passed as its ASCII bytes, so a six-character password gives
                        // a six-byte key unless SwitchKey converts it.
                        if (CardParm.PassWord == "ffffffffffff")
                        {
                            code = new byte[6] { 255, 255, 255, 255, 255, 255 };
                        }
                        else
                        {
                            code = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                        }
                        code = SwitchKey(CardParm, code);
                        // CscPwd stores the client key under mode 1, replacing the factory key
                        // loaded above. Every other operation type uses mode 0. CheckPwd and
                        // ReadCard authenticate with the same mode numbers.
                        if (CardParm.OperType == "CscPwd")
                        {
                            rett = rf_load_key(IcDev, 1, CardParm.CscM1sector, code);
                        }
                        else
                        {
                            rett = rf_load_key(IcDev, 0, CardParm.CscM1sector, code);
                        }
                        if (rett != 0)
                        {
                            CardParm.Message = "装载客户密码KeyA失败！";
                            bret = false;
                        }
                    }
                }
                else
                {
                    CardParm.Message = "设备初始化失败!";
                    bret = false;
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                bret = false;
            }
            // Only these three operation types beep here. ReadCard and WriteCard beep on their own
            // later.
            if (bret)
            {
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd")
                {
                    BeepCard(CardParm);
                }
            }
            return bret;
        }

        //首次初始化IC卡
        /// <summary>
        /// 首次初始化IC卡
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            // The card is first tested for the factory key. If it still has that key, the caller's
            // password is written to it; if not, the caller's password is checked instead.
            bool bret = true;
            try
            {
                if (!CheckDll(CardParm.SysDir + @"\mwrf32_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwrf32_km.dll";
                    return false;
                }

                // Both values are saved so the second CheckPwd can run with the caller's own
                // operation and password.
                string oldoper = CardParm.OperType;
                string oldpwd = CardParm.PassWord;
                // With CscPwdSend, CheckPwd authenticates mode 0 with the all-0xFF key, which
                // succeeds only if the card still holds the factory key.
                CardParm.OperType = "CscPwdSend";
                if (CheckPwd(CardParm))
                {
                    // By this point CheckPwd has restored PassWord. A factory-key password needs
                    // no change. Any other password goes through ChangeKey, which uses the open
                    // handle and sector authentication that CheckPwd left behind. On this branch
                    // OperType stays CscPwdSend.
                    if (CardParm.PassWord == "ffffffffffff")
                    {
                        bret = true;
                    }
                    else if (!ChangeKey(CardParm))
                    {
                        bret = false;
                    }
                }
                else
                {
                    // The card already has a non-factory key, so success depends only on whether
                    // the caller's own password authenticates.
                    CardParm.PassWord = oldpwd;
                    CardParm.OperType = oldoper;
                    if (!CheckPwd(CardParm))
                    {
                        bret = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                CardParm.Message = "发生未知异常!" + ex.Message;
                bret = false;
            }
            return bret;
        }

        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="CardParm">卡片参数</param>
        /// <returns>是否读卡成功</returns>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            // The three blocks are appended to vsb, and OutValule is set from it only when every
            // step succeeded.
            bool bret = true;
            Int32 rett = 0;
            System.Text.StringBuilder vsb = new StringBuilder();
            // M1Snr is reset to 0 before the attempt, so a failed search does not leave the
            // previous card's serial in it.
            M1Snr = rett;
            try
            {
                if (InitCard(CardParm))
                {
                    // A nonzero return means no card answered. On success, rett holds the card
                    // serial, which is copied to M1Snr.
                    if (rf_card(IcDev, 1, ref rett) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        bret = false;
                    }
                    else
                    {
                        M1Snr = rett;
                        // Mode 0 matches the slot where InitCard put the client key for any
                        // operation other than CscPwd.
                        rett = rf_authentication(IcDev, 0, CardParm.CscM1sector);
                        if (rett != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            bret = false;
                        }
                        else
                        {
                            // Reads blocks sector*4 through sector*4+2, so sector 3 gives blocks
                            // 12, 13 and 14, which is 48 bytes. Block sector*4+3 is never read. A
                            // failed block sets bret false, but the remaining blocks are still
                            // read.
                            for (int i = 0; i <= 2; i++)
                            {
                                byte[] vbcd = new byte[16];
                                rett = rf_read(IcDev, CardParm.CscM1sector * 4 + i, vbcd);
                                if (rett != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.CscM1sector * 4 + i).ToString() + "时错误！";
                                    bret = false;
                                }
                                else
                                {
                                    // Each 16-byte block is decoded separately as GB2312 before it
                                    // is appended.
                                    System.Text.Encoding gb = System.Text.Encoding.GetEncoding("gb2312");
                                    vsb.Append(gb.GetString(vbcd));

                                }
                                // Waits 30 ms after each block read, including failed ones.
                                System.Threading.Thread.Sleep(30);
                            }
                        }
                        // Beep and halt run whenever a card was found, whether or not
                        // authentication and the reads succeeded.
                        rf_beep(IcDev, 10);
                        rf_halt(IcDev);
                    }
                }
                else
                {
                    bret = false;
                }
            }
            catch
            {
                CardParm.Message = "读卡发生异常！";
                bret = false;
            }

            // ExitCard runs on every path, including after an exception, so ReadCard never leaves
            // the device open.
            ExitCard(CardParm);
            if (bret)
            {
                // NUL bytes in unused block space become spaces. Any failure gives an empty
                // OutValule instead of partial text.
                CardParm.OutValule = vsb.ToString().Replace('\0', ' ');
            }
            else
            {
                CardParm.OutValule = "";
            }
            return bret;
        }

        /// <summary>
        /// 写卡函数
        /// </summary>
        /// <param name="CardParm">卡片参数</param>
        /// <returns>是否写卡成功</returns>
        public override bool WriteCard(FendaRelParm CardParm)
        {
            // The input is written to the first three blocks of the sector. The device is closed
            // at the end only for the WriteCard operation type.
            bool bret = true;
            Int32 rett = 0;
            // This check is outside the try, so a null InputValule throws to the caller here.
            if (CardParm.InputValule.Length <= 0)
            {
                CardParm.Message = "写卡内容为空，请核对！";
                return false;
            }
            // Padding to 48 with spaces gives every block a slice, so "ABC" becomes ABC followed
            // by 45 spaces. Longer input is not cut here.
            if (CardParm.InputValule.Length < 48)
            {
                CardParm.InputValule = CardParm.InputValule.PadRight(48, ' ');
            }
            try
            {
                if (InitCard(CardParm))
                {
                    // M1Snr is cleared before the card search and set from rett once rf_card
                    // succeeds.
                    M1Snr = rett;
                    if (rf_card(IcDev, 1, ref rett) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        bret = false;
                    }
                    else
                    {
                        M1Snr = rett;
                        rett = rf_authentication(IcDev, 0, CardParm.CscM1sector);
                        if (rett != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            bret = false;
                        }
                        else
                        {
                            string fdata = CardParm.InputValule;
                            for (int i = 0; i <= 2; i++)
                            {
                                // Slice i, as many characters as fit in 16 bytes, goes to block
                                // sector*4+i. Example: with sector 1 and ASCII text, characters
                                // 0–15 go to block 4, 16–31 to block 5 and 32–47 to block 6.
                                string ffdata = TakeBlock(ref fdata);
                                // The hex string is padded with '0' to 32 digits, so a short slice
                                // fills the rest of its 16-byte block with zero bytes.
                                string adata = StrToHex(ffdata).PadRight(32, '0');
                                if (adata.Length < 16)
                                {
                                    CardParm.Message = "请正确输入数据，数据长度不对！";
                                    bret = false;
                                }
                                else
                                {
                                    byte[] wdata = new byte[16];
                                    // a_hex packs the 32 hex digits into the 16-byte buffer. Its
                                    // return value is overwritten by the write result without
                                    // being checked.
                                    rett = a_hex(System.Text.Encoding.ASCII.GetBytes(adata), wdata, 32);
                                    rett = rf_write(IcDev, CardParm.CscM1sector * 4 + i, wdata);
                                    // A failed block does not stop the loop. Later blocks are
                                    // still written, so the sector can end up partly updated while
                                    // the method returns false.
                                    if (rett != 0)
                                    {
                                        CardParm.Message = "写数据失败！";
                                        bret = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    bret = false;
                }
            }
            catch
            {
                CardParm.Message = "写卡调用异常!";
                bret = false;
            }
            // The beep runs on every path, including when InitCard or the card search failed.
            rf_beep(IcDev, 10);
            // Only the WriteCard operation type closes the device, and the card is not halted
            // here. Other callers, such as ClearCard inside RenewCard, keep IcDev open with the
            // sector authenticated for a following ChangeKey.
            if (CardParm.OperType == "WriteCard")
            {
                ExitCard(CardParm);
            }
            return bret;
        }

        /// <summary>
        /// 写入卡的扇区的密码，由普通密码写入指定密码
        /// </summary>
        /// <param name="CardParm">卡片参数</param>
        /// <param name="pwd">密码(默认系统密码,fffffffffffff)</param>
        /// <returns></returns>
        public override bool ChangeKey(FendaRelParm CardParm, string pwd = null)
        {
            // Writes a new key to the configured sector on the handle that is already open. It
            // does not open the device or authenticate the sector itself.
            bool bret = true;
            try
            {
                byte[] code;
                // A blank pwd writes the caller's PassWord after SwitchKey. Any non-blank pwd
                // writes six 0xFF bytes, whatever its text, and RenewCard relies on that.
                if (string.IsNullOrWhiteSpace(pwd))
                {
                    code = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                    code = SwitchKey(CardParm, code);
                }
                else
                {
                    code = new byte[6] { 255, 255, 255, 255, 255, 255 };
                }
                // bkread refers to the same array as code, so key A and key B are written with the
                // same six bytes.
                byte[] bkread = code;
                // This needs IcDev still open and the sector authenticated by an earlier CheckPwd
                // or WriteCard, as in FirstInitCard and RenewCard. The b0 to bk arguments are
                // fixed values passed with both keys.
                int rett = rf_changeb3(IcDev, CardParm.CscM1sector, code, 0, 0, 0, 1, 0, bkread);
                if (rett != 0)
                {
                    CardParm.Message = "IC卡客户库密码写入失败!";
                    bret = false;
                }
                else
                {
                    bret = true;
                }
            }
            catch (System.Exception ex)
            {
                CardParm.Message = "IC卡客户库密码写入异常!" + ex.Message;
                bret = false;
            }
            return bret;
        }

        /// <summary>
        /// 清空卡的内容,不修改密码
        /// </summary>
        /// <param name="CardParm">卡片参数</param>
        /// <returns></returns>
        public override bool ClearCard(FendaRelParm CardParm)
        {
            // Forty-eight spaces fill all three data blocks, and the keys are left as they are.
            // Whether the device stays open afterwards follows WriteCard's OperType rule.
            CardParm.InputValule = "".PadRight(48);
            return WriteCard(CardParm);
        }

        /// <summary>
        /// 恢复IC卡成初始化状态，同时清空卡的内容,即卡初始化
        /// </summary>
        /// <param name="CardParm">卡片参数</param>
        /// <returns></returns>
        public override bool RenewCard(FendaRelParm CardParm)
        {
            // The key is reset only after the clear succeeded. If ClearCard fails, the card keeps
            // its current key.
            bool bret = true;
            try
            {
                if (ClearCard(CardParm))
                {
                    // Any non-blank string selects the all-0xFF branch of ChangeKey, and this one
                    // relies on the handle that WriteCard left open.
                    if (ChangeKey(CardParm, "fffffffffffff"))
                    {
                        bret = true;
                    }
                    else
                    {
                        bret = false;
                    }
                }
                else
                {
                    bret = false;
                }

            }
            catch (System.Exception ex)
            {
                CardParm.Message = "恢复初始化发生异常!" + ex.Message;
                bret = false;
            }
            return bret;
        }

        /// <summary>
        /// 退出IC卡
        /// </summary>
        /// <param name="CardParm">卡片参数</param>
        /// <returns></returns>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            try
            {
                // Handles of 0 or more are reset and released.
                if (IcDev >= 0)
                {
                    // Each native call is retried once when it returns nonzero, and the second
                    // result is ignored.
                    if (rf_reset(IcDev, 10) != 0)
                    {
                        rf_reset(IcDev, 10);
                    }
                    if (rf_exit(IcDev) != 0)
                    {
                        rf_exit(IcDev);
                    }
                }
            }
            catch
            {

            }
            // The handle is set to -1 on every path, including swallowed exceptions, and the
            // method always returns true. Callers cannot detect a failed close.
            IcDev = -1;
            return true;
        }

        //卡扇区响
        /// <summary>
        /// 卡扇区响一声
        /// </summary>
        /// <param name="CardParm">卡片参数</param>
        /// <returns></returns>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            // Uses the current IcDev without checking it and ignores the rf_beep result, so the
            // method always reports success.
            rf_beep(IcDev, 10);
            return true;
        }

        /// <summary>
        /// 校验客户的IC卡密码
        /// </summary>
        /// <param name="CardParm">卡片参数</param>
        /// <returns>是否成功</returns>
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            // Authenticates the sector with the configured key and leaves the device open for the
            // next call.
            bool bret = true;
            Int32 rett = -1;
            // Snr receives the card serial from rf_card.
            Int32 Snr = 0;
            try
            {
                string oldpwd = CardParm.PassWord;
                // For these two operation types, the factory key is tried instead of the caller's
                // password. The original PassWord is put back after the attempt.
                if (CardParm.OperType == "CscPwd" || CardParm.OperType == "CscPwdSend")
                {
                    CardParm.PassWord = "ffffffffffff";
                }
                if (InitCard(CardParm))
                {
                    // M1Snr is cleared before the card search and updated once rf_card succeeds.
                    M1Snr = Snr;
                    rett = rf_card(IcDev, 1, ref Snr);
                    if (rett != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        bret = false;
                    }
                    else
                    {
                        M1Snr = Snr;
                        // Mode 1 for CscPwd matches InitCard storing the key under mode 1 for that
                        // type. Every other type uses mode 0.
                        if (CardParm.OperType == "CscPwd")
                        {
                            rett = rf_authentication(IcDev, 1, CardParm.CscM1sector);
                        }
                        else
                        {
                            rett = rf_authentication(IcDev, 0, CardParm.CscM1sector);
                        }
                        if (rett != 0)
                        {
                            CardParm.Message = "校验密码失败！";
                            bret = false;
                        }
                    }
                }
                else
                {
                    bret = false;
                }
                // The password is restored only when no exception was thrown. CheckPwd never calls
                // ExitCard, so the device stays open with the card authenticated, and
                // FirstInitCard's ChangeKey depends on that.
                CardParm.PassWord = oldpwd;
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                bret = false;
            }
            return bret;
        }

        //翻转卡密码
        public override byte[] SwitchKey(FendaRelParm CardParm, byte[] key)
        {
            // Converts the key only for ErpVersion ZHJ with a non-factory password: a_hex packs
            // twelve ASCII hex characters into a six-byte key. The test uses CardParm.PassWord,
            // not the key argument, and every other case returns the bytes unchanged.
            if (CardParm.ErpVersion == "ZHJ" && CardParm.PassWord != "ffffffffffff")
            {
                byte[] code = new byte[6];
                a_hex(key, code, 12);
                return code;
            }
            else
            {
                return key;
            }
        }

        #endregion
        #endregion


    }
}
