/*
 * Drives a USB card reader through the native mwohurf35_km.dll to read, write, clear and re-key
 * one sector of a Mifare card. InitCard opens the device and loads keys into the reader, and
 * ReadCard, WriteCard and CheckPwd call it before they find the card and authenticate sector
 * CscM1sector. Once authenticated, ReadCard and WriteCard work on the first three 16-byte blocks
 * of that sector, 48 bytes in all. ChangeKey rewrites the sector's trailer through the device
 * handle IcDev, which a preceding CheckPwd or WriteCard must have left open and authenticated. The
 * reader handle IcDev and the last card serial M1Snr are shared by every operation, and ExitCard
 * resets IcDev to -1.
 */
using Microsoft.Win32;
using System;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace EvneTro.ZenvaRel
{
    /// <summary>
    /// Reader implementation for this device, overriding the FendaRelClass operations with calls
    /// into the native library's P/Invoke entry points declared below.
    /// </summary>
    public class FendaRelMHrf35 : FendaRelClass
    {
        // 上接口：功能说明：打开USB口
        // 输入 无	
        // 输出 设备标识符icdev 
        // 设备标识符icdev(成功则返回大于0的整数，否则返回负数)
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short Open_USB();

        // 上接口：功能说明：关闭设备
        // 输入 设备标识符icdev 
        // 输出 无	
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short Close_USB(int icdev);

        // 上接口：功能说明： 将16进制格式的密码装入读写器的指定密码存储区 
        // 输入  int  icdev 设备标识符；
        //  int  blocknr 待装载的密码存储地址(取值范围0~31)；
        //  int  sec 需要密码验证的区域 (每sec=4 block)，取值范围0~15,用户区域 无需密码 
        //  unsigned char _stdcall *password 密码(6字节十六进制，如FFFFFFFFFFFF)
        // 输出 1：成功	
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_load_key_hex(Int32 icdev, Int32 blocknr, Int32 sec ,[MarshalAs(UnmanagedType.LPArray)]byte[] databuff);

        // 上接口：功能说明： 将密码装入读写器的指定密码存储区 
        // 输入  int  icdev 设备标识符；
        //  int  blocknr 待装载的密码存储地址(取值范围0~31)；
        //  int  sec 需要密码验证的区域 (每sec=4 block)，取值范围0~15,用户区域 无需密码 
        //  unsigned char _stdcall *password 密码(6字节)
        // 输出 1：成功	
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_load_key(Int32 icdev, Int32 blocknr, Int32 sec, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);

        // 函数功能：寻可用的单一的M1卡
        // 输入  int  icdev	设备标识符；
        //	int  mode	寻卡模式值=0：卡片全部复位（冷启动）；
        //				1：只对处于halt状态的卡进行唤醒（热启动）
        // 输出  Snr	卡片序列号	 
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_card(Int32 icdev, Int32 blocknr, ref Int32 Snr);

        // 上接口：功能说明：验证已装载的密钥 
        // 输入   icdev 设备标识符；
        //  mode 密钥验证模式；
        //  secnr 数据扇区号；
        // 输出  无
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_authentication(Int32 icdev, Int32 mode, Int32 secnr);

        // 函数功能：读块数据
        // 输入  int  icdev 		设备标识符；
        //	int  blocknr		绝对块地址(S50卡0～63)
        // 输出  unsigned char *databuff	读取的16字节数据
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_read(Int32 icdev, Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);

        // 上接口：功能说明：设置卡进入休眠状态，只对 Mifare卡有效。 
        // 输入   icdev 设备标识符；
        // 输出  无
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_halt(Int32 icdev);

        // 函数功能：射频卡复位
        // 输入  int  icdev	设备标识符；
        //	int  msec 	射频关闭时间，0无关闭
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_reset(Int32 icdev, Int32 msec);

        // 函数功能： 关闭设备并释放资源。
        // 输入 int  icdev 设备标识符
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_exit(Int32 icdev);

        // 函数功能：设备发声音效
        // 输入  int  icdev 	设备标识符
        //	int  msec	    音效发声持续时间,单位ms
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_beep(Int32 icdev, Int32 msec);


        // 函数功能: 射频卡请求，该函数请求范围内卡（未经过 halt 的卡）。
        // 输入  int  icdev 设备标识符
        //	int  mode 寻卡模式，7 : SELECT_ALL 表示选择所有符合Mifare 1 Card
        //		 	    特征的卡；REQUEST_STD 表示选择天线区内未进入休眠状态的卡
        // 输出  unsigned short* tagtype	卡片类型代码	
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_request(Int32 icdev, Int32 mode, out UInt16 tagtype);

        // 函数功能:射频卡请求，该函数只请求处于 Ready 状态的卡
        // 输入  int  icdev 设备标识符
        //	int  mode 寻卡模式，7 : SELECT_ALL 表示选择所有符合Mifare 1 Card
        //		 	    特征的卡；REQUEST_STD 表示选择天线区内未进入休眠状态的卡
        // 输出  unsigned short* tagtype 卡片类型代码	
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_request_std(Int32 icdev, Int32 mode, out UInt16 tagtype);

        // 函数功能: 防冲突函数，该函数返回可用射频卡的唯一序列号。
        // 输入  int  icdev 设备标识符
        //	int  bcnt 冲突检测等级，SEL == 0x93 时值为0， SEL == 0x95 时值为1，
        //                            SEL == 0x97 时值为2（Mifare 1 Card 默认为0）
        // 输出  unsigned int* snr	卡片序列号
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_anticoll(Int32 icdev, Int32 bcnt, out UInt32 snr);

        // 函数功能：射频卡选定函数。 返回卡片容量。
        // 输入  int  icdev 设备标识符
        //	unsigned int snr 卡序列号，4 字节
        // 输出  unsigned char* size 容量参数，S50 代码为 0x08
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_select(Int32 icdev, UInt32 snr, out byte size);

        // 函数功能： 验证卡片密码，验证卡处于正常工作状态。
        // 参数说明：  int  icdev 设备标识符
        //	int  mode 密码验证模式
        //	int  keynr 密码存储地址
        //	int  blocknr 验证块号
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_authentication_2(Int32 icdev, Int32 mode, Int32 keynr, Int32 blocknr);

        // 函数功能：写卡函数。
        // 参数说明：   int  icdev 设备标识符
        //	 int  blocknr 块号
        //	 unsigned char* data 数据，16 字节十六进制格式
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_write_hex(Int32 icdev, Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);

        // 函数功能：写卡函数。
        // 参数说明：   int  icdev 设备标识符
        //	 int  blocknr 块号
        //	 unsigned char* data 数据，16 字节(0x00 - 0xFF)
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_write(Int32 icdev, Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);

        // 函数功能：将ASCII字串转换成HEX格式返回 
        // len 转换的长度
        // 输出： hex,转换后返回HEX格式
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short a_hex(byte[] asc, byte[] hex, Int32 len);
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short hex_a(byte[] hex, byte[] asc, Int32 len);

        // 上接口：功能说明：  修改扇区尾块的相关设置 
        // 输入   icdev                  设备标识符ID；
        //  secnr                  扇区所在的区域,取值范围0到15；
        //  unsigned char   * keyA            输入6字节密钥；
        //  const unsigned int  b0            存取控制字bit6:bit7 bit8 组成的3bit二进制数；
        //  const unsigned int  b1            存取控制字bit3:bit4 bit5 组成的3bit二进制数；  
        //  const unsigned int  b2            存取控制字bit0:bit1 bit2 组成的3bit二进制数；
        //  const unsigned int  b3            存取控制字bit6:bit7 bit8 组成的3bit二进制数；
        //  const unsigned int  bk            存取控制字bit0:bit1 bit2 组成的3bit二进制数；
        //  unsigned char   * keyB            输入6字节密钥；
        // 输出  无        修改扇区尾块的相关设置
        [DllImport("mwohurf35_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern short rf_changeb3(Int32 icdev, Int32 secnr, [MarshalAs(UnmanagedType.LPArray)]byte[] keyA,
                                                                               UInt16 b0,UInt16 b1,UInt16 b2,UInt16 b3,UInt16 bk,
                                                                               [MarshalAs(UnmanagedType.LPArray)]byte[] keyB);

        #region 卡操作
        // 装载密钥进入内存
        public override bool InitCard(FendaRelParm CardParm)
        {
            // The result starts true and each failing step sets it false. Message carries the
            // reason back to the caller.
            bool rmcode = true;
            int st = -1;
            try
            {
                // If the native library file is missing, the method returns at once, before any
                // P/Invoke call would fail to load it.
                if (!CheckDll(CardParm.SysDir + "\\" + "mwohurf35_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwohurf35_km.dll";
                    return false;
                }

                // 已经开启进程，关闭并重新初始化
                if (IcDev > 0)
                {
                    // ExitCard resets and closes the old handle and sets IcDev to -1, so each
                    // InitCard starts from a freshly opened device.
                    ExitCard(CardParm);
                }
                else
                    IcDev = -1;

                // The baud rate is recorded on the parameter object only. Open_USB takes no
                // arguments, so nothing here passes this value to the device.
                CardParm.BoundRate = 115200;

                // The short handle is widened into IcDev, and a value of zero or more counts as an
                // open device.
                IcDev = Open_USB();
                if (IcDev >= 0)
                {
                    // Key material as twelve ASCII hex characters, the form rf_load_key_hex takes,
                    // loaded into key slot 1 for sector CscM1sector.
                    byte[] key = System.Text.Encoding.ASCII.GetBytes("ffffffffffff");

                    // 此处需装载factory_key,用于校验信息
                    st = rf_load_key_hex(IcDev, 1, CardParm.CscM1sector, key);
                    // A nonzero status from the native call means failure, so the customer key is
                    // not loaded after a failed factory-key load.
                    if (st != 0)
                    {
                        CardParm.Message = "装载出厂密码KeyA失败！";
                        rmcode = false;
                    }
                    else
                    {
                        byte[] passWord;

                        // The factory password text is turned into six raw 0xFF bytes rather than
                        // its twelve ASCII characters, so that it matches the raw form rf_load_key
                        // takes.
                        if (CardParm.PassWord == "ffffffffffff")
                        {
                            passWord = new byte[6] { 255, 255, 255, 255, 255, 255 };
                        }
                        else
                        {
                            passWord = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                        }

                        // SwitchKey may turn the ASCII password into a six-byte key. Example: with
                        // ErpVersion "ZHJ" and a 12-character password, twelve characters go in
                        // and six bytes come out.
                        passWord = SwitchKey(CardParm, passWord);

                        // The slot chosen here must match the authentication mode CheckPwd uses
                        // for the same OperType: slot 1 with mode 1 for CscPwd, slot 0 with mode 0
                        // otherwise. For CscPwd, this load overwrites the factory key placed in
                        // slot 1 just above.
                        if (CardParm.OperType == "CscPwd")    // "查看客户库密码":
                        {
                            // 此处需装载客户密码,用于校验控制字
                            st = rf_load_key(IcDev, 1, CardParm.CscM1sector, passWord);
                        }
                        else
                        {
                            // 此处需装载客户密码,其他扇区
                            st = rf_load_key(IcDev, 0, CardParm.CscM1sector, passWord);
                        }

                        // The device is left open even when a key load fails. Callers such as
                        // ReadCard close it through ExitCard, and others leave it open.
                        if (st != 0)
                        {
                            CardParm.Message = "装载客户密码KeyA失败！";
                            rmcode = false;
                        }
                    }
                }
                else
                {
                    CardParm.Message = "设备初始化失败!";
                    rmcode = false;
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                rmcode = false;
            }

            // Only these three operation types beep here. Read and write operations beep
            // themselves once the card work is done.
            if (rmcode)
            {
                // 判断是否出现不操作卡的动作
                if ((CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd")
                    || (CardParm.OperType == "CscPwd"))
                {
                    BeepCard(CardParm);
                }
            }

            return rmcode;
        }

        //第一次初始化卡，需要先用初始密码验证，验证失败再用客户密码验证
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            // Decides which password the card currently carries by trying the factory key first,
            // then the customer key, and moves a card still on the factory key over to the
            // customer key.
            bool rmcode = true;
            try
            {
                if (!CheckDll(CardParm.SysDir + "\\" + "mwohurf35_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwohurf35_km.dll";
                    return false;
                }

                // Both values are kept so that the fallback check can run with the caller's own
                // settings after the factory-key attempt changes OperType.
                string oldOperType = CardParm.OperType;
                string oldpassword = CardParm.PassWord;

                // 设置为用初始密码验证客户库
                CardParm.OperType = "CscPwdSend";
                
                // 初始密码验证通过
                if (CheckPwd(CardParm))
                {
                    // 初始密码通过了，客户密码不是初始密码就改为客户密码
                    if (CardParm.PassWord == "ffffffffffff")
                    {
                        // The customer password is the factory one, so the card already holds the
                        // right key and nothing is written.
                        rmcode = true;// 密码是初始密码
                    }
                    else
                    {
                        // ChangeKey opens nothing itself. It depends on the handle and the sector
                        // authentication that CheckPwd just left in place, and with a null pwd it
                        // writes the customer password as both keys.
                        if(!ChangeKey(CardParm, null))
                            rmcode = false;// 修改为客户密码失败！
                    }
                }
                else
                {// 初始密码通不过，用客户密码验证
                    // With the caller's OperType restored, CheckPwd loads and checks the customer
                    // password, unless that OperType is CscPwd or CscPwdSend, which substitute the
                    // factory key.
                    CardParm.PassWord = oldpassword;
                    CardParm.OperType = oldOperType;

                    // 设置为客户密码
                    if (CheckPwd(CardParm))
                    {
                        // 是客户密码
                        rmcode = true;
                    }
                    else
                    {
                        rmcode = false;// 密码既不是初始密码也不是客户密码
                    }
                }
            }
            catch(Exception err)
            {
                CardParm.Message = "发生未知异常!" + err.Message;
                rmcode = false;
            }
            return rmcode;
        }

        // 读卡
        public override bool ReadCard(FendaRelParm CardParm)
        {
            // Snr receives the card serial from rf_card, and Str gathers the decoded text of the
            // three blocks.
            bool rmcode = true;
            int st = -1;
            Int32 Snr = 0;
            StringBuilder Str = new StringBuilder();
           
            // 记录上次的卡号
            M1Snr = Snr;

            try
            {
                // InitCard opens the device and loads the keys. If it fails, its Message is kept
                // and the result is false.
                if (InitCard(CardParm))
                {
                    // A nonzero status means no card answered, and nothing further is tried on the
                    // card.
                    st = rf_card(IcDev, 1, ref Snr);
                    if (st != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        rmcode = false;
                    }
                    else
                    {
                        // 记录上次的卡号
                        M1Snr = Snr;

                        // 验证客户库密码
                        if (rf_authentication(IcDev, 0, CardParm.CscM1sector) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            rmcode = false;
                        }
                        else
                        {
                            // Blocks 0 to 2 of the sector are read. Example: sector 3 gives
                            // absolute blocks 12, 13 and 14, and block 15, the trailer that
                            // ChangeKey rewrites, is never read.
                            for (int i = 0; i <= 2; i++)
                            {
                                byte[] getdata = new byte[16];
                                // Each read fills a new 16-byte buffer. A failed block sets the
                                // result false, and the loop still goes on to the next block.
                                st = rf_read(IcDev, CardParm.CscM1sector * 4 + i, getdata);

                                if (st != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.CscM1sector * 4 + i).ToString() +
                                        "时错误！";
                                    rmcode = false;
                                }
                                else
                                {
                                    // Each block's 16 bytes are decoded as GB2312, so a
                                    // double-byte character split across two blocks decodes per
                                    // block.
                                    System.Text.Encoding enc1 = System.Text.Encoding.GetEncoding("gb2312");
                                    Str.Append(enc1.GetString(getdata));
                                }
                            }

                            // The card is put into halt state once the sector has been read.
                            rf_halt(IcDev);
                        }
                        // The beep sounds whenever a card was found, even when authentication
                        // failed.
                        rf_beep(IcDev, 10);
                    }
                }
                else
                {
                    rmcode = false;
                }
            }
            catch
            {
                CardParm.Message = "读卡发生异常！";
                rmcode = false;
            }

            // The device is closed on every path, including after an exception, before the output
            // is set.
            ExitCard(CardParm);

            if (rmcode)
            {
                // Zero bytes, as on a blank block, are shown as spaces. Example: 48 zero bytes
                // give 48 spaces.
                CardParm.OutValule = Str.ToString().Replace('\0',' ');
            }
            else
            {
                CardParm.OutValule = "";
            }

            return rmcode;
        }

        // 写卡
        public override bool WriteCard(FendaRelParm CardParm)
        {
            bool rmcode = true;
            int st = -1;
            Int32 Snr = 0;

            // An empty input is rejected before the device is touched, so no block is written.
            if (CardParm.InputValule.Length <= 0)
            {
                CardParm.Message = "写卡内容为空，请核对！";
                return false;
            }

            // Input is padded with spaces to 48 characters, the size of three blocks. Example:
            // "ABC" becomes "ABC" followed by 45 spaces.
            if(CardParm.InputValule.Length < 48)
            {
                CardParm.InputValule = CardParm.InputValule.PadRight(48, ' ');
            }

            try
            {
                // Unlike ReadCard, this method does not close the device afterward. RenewCard
                // relies on that when it calls ChangeKey right after the clear.
                if (InitCard(CardParm))
                {
                    // 记录上次的卡号
                    M1Snr = Snr;

                    st = rf_card(IcDev, 1, ref Snr);
                    if (st != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        rmcode = false;
                    }
                    else
                    {
                        // 记录上次的卡号
                        M1Snr = Snr;

                        // 验证客户库密码
                        if (rf_authentication(IcDev, 0, CardParm.CscM1sector) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            rmcode = false;
                        }
                        else
                        {
                            // A local copy is handed to TakeBlock by reference, so the blocks are
                            // taken from it and CardParm.InputValule keeps the padded text.
                            string InputData = CardParm.InputValule;
                            for (int i = 0; i <= 2; i++)
                            {
                                // Each pass takes as many of the next characters as fit in 16
                                // bytes, so for ASCII text the three passes cover characters 0-15,
                                // 16-31 and 32-47. Anything past 48 bytes is never written.
                                string BlockLoadData = TakeBlock(ref InputData);

                                // The hex text for one block is filled with '0' up to 32
                                // characters, the hex form of 16 bytes. Example: 20 hex characters
                                // get 12 zeros appended.
                                string Dstr = StrToHex(BlockLoadData).PadRight(32, '0');

                                if (Dstr.Length < 16)
                                {
                                    CardParm.Message = "请正确输入数据，数据长度不对！";
                                    rmcode = false;
                                }
                                else
                                {
                                    // A fresh 16-byte buffer is used for each block, so no data
                                    // carries over between blocks.
                                    byte[] WriteData = new byte[16];

                                    // a_hex gets the 32 ASCII characters of Dstr and the 16-byte
                                    // buffer it fills for the block.
                                    a_hex(System.Text.Encoding.ASCII.GetBytes(Dstr), WriteData, 32);
                                    // The target is block CscM1sector * 4 + i, so only the
                                    // sector's first three blocks are written and its trailer is
                                    // left alone.
                                    if (rf_write(IcDev, CardParm.CscM1sector * 4 + i, WriteData) != 0)
                                    {
                                        CardParm.Message = "写数据失败！";
                                        rmcode = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    rmcode = false;
                }
            }
            catch
            {
                CardParm.Message = "写卡调用异常!";
                rmcode = false;
            }

            // The beep sounds whether or not the write succeeded, and the result alone reports the
            // outcome.
            BeepCard(CardParm);
            return rmcode;
        }

        // 修改控制字
        public override bool ChangeKey(FendaRelParm CardParm, string pwd = null)
        {
            // Rewrites the trailer of sector CscM1sector through the current IcDev, so a caller
            // must open the device and authenticate that sector first.
            bool rmcode = true;
            try
            {
                byte[] keyb3;

                // 为空就是要写客户密码，否则写初始密码
                if (string.IsNullOrWhiteSpace(pwd))
                {
                    // 这时候db3存放客户密码
                    keyb3 = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                    // The key goes through the same SwitchKey conversion as in InitCard, so the
                    // stored key matches what InitCard will later load for authentication.
                    keyb3 = SwitchKey(CardParm, keyb3);
                }
                else
                {
                    // 这时候db3存放初始密码
                    keyb3 = new byte[6] { 255, 255, 255, 255, 255, 255 };
                }
                
                // keyA与keyB存放相同的密码
                byte[] keya = keyb3;
                // The same array is passed as both keyA and keyB. The numeric arguments are the
                // access-condition values the rf_changeb3 declaration describes, and a nonzero
                // status reports the failure.
                if (rf_changeb3(IcDev, CardParm.CscM1sector, keya, 0, 0, 0, 1, 0, keyb3) != 0)
                {
                    CardParm.Message = "IC卡客户库密码写入失败!";
                    rmcode = false;
                }
            }
            catch (System.Exception err)
            {
                CardParm.Message = "IC卡客户库密码写入异常!" + err.Message;
                rmcode = false;
            }
            return rmcode;
        }

        // 清卡
        public override bool ClearCard(FendaRelParm CardParm)
        {
            // 48 spaces fill all three data blocks, and WriteCard does the device work and beeps.
            CardParm.InputValule = "".PadRight(48);
            return WriteCard(CardParm);
        }

        // 恢复初始化
        public override bool RenewCard(FendaRelParm CardParm)
        {
            // Clears the data blocks, then puts the factory key back. Only the fact that the
            // string passed to ChangeKey is non-empty matters, since its content is never read.
            // The && stops the key change if the clear fails.
            bool rmcode = true;
            try
            {
                // 先清卡
                if (ClearCard(CardParm) && ChangeKey(CardParm, "fffffffffffff"))
                {
                    rmcode = true;
                }
                else
                {
                    rmcode = false;
                }
            }
            catch (System.Exception err)
            {
                CardParm.Message = "恢复初始化发生异常!" + err.Message;
                rmcode = false;
            }

            return rmcode;
        }

        // 释放
        public override bool ExitCard(FendaRelParm CardParm)
        {
            try
            {

                // A handle of -1 means nothing is open, so the native calls are skipped and only
                // the reset below runs.
                if (IcDev >= 0)
                {
                    rf_reset(IcDev, 10);
                    Close_USB(IcDev);
                }
            }
            catch
            {
            }
            // IcDev is reset even when the native calls throw, so the next InitCard always opens a
            // new handle, and the method always returns true.
            IcDev = -1;
            return true;
        }

        // 发声
        public override bool BeepCard(FendaRelParm CardParm)
        {
            try
            {
                // The native beep is called even when IcDev is -1. Any exception it raises is
                // swallowed, and the method always returns true.
                rf_beep(IcDev, 10);
            }
            catch
            {
            }
            return true;
        }

        // 检查密码
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            // Authenticates sector CscM1sector with the password chosen by OperType and leaves the
            // device open for the caller, which ChangeKey depends on.
            bool rmcode = true;
            int st = -1;
            int Snr = 0;

            try
            {
                // 保存当前PWD
                string oldpwd = CardParm.PassWord;

                // 恢复初始化和验证出厂密码的时候使用初始密码
                if ((CardParm.OperType == "CscPwd")
                 || (CardParm.OperType == "CscPwdSend"))
                {
                    // For these two operation types the factory password replaces the caller's
                    // password, and oldpwd lets it be put back after the check.
                    CardParm.PassWord = "ffffffffffff";
                }

                // InitCard loads keys from the possibly substituted PassWord into the slot chosen
                // by OperType, ready for the authentication below.
                if (InitCard(CardParm))
                {
                    // 记录上次的卡号
                    M1Snr = Snr;

                    // As in ReadCard, rf_card gets 1, and a nonzero status means no card was
                    // found.
                    st = rf_card(IcDev, 1, ref Snr);
                    if (st != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        rmcode = false;
                    }
                    else
                    {
                        // 记录上次的卡号
                        M1Snr = Snr;

                        if (CardParm.OperType == "CscPwd")
                        {
                            // 此doTyp=1是用控制字验证
                            st = rf_authentication(IcDev, 1, CardParm.CscM1sector);
                        }
                        else//客户密码
                        {
                            st = rf_authentication(IcDev, 0, CardParm.CscM1sector);
                        }

                        // A nonzero status from either authentication mode means the loaded key
                        // did not open the sector.
                        if (st != 0)
                        {
                            CardParm.Message = "校验密码失败！";
                            rmcode = false;
                        }
                    }
                }
                else
                {
                    rmcode = false;
                }

                // 恢复pwd
                CardParm.PassWord = oldpwd;
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                rmcode = false;
            }

            return rmcode;
        }

        /// <summary>
        /// Returns the key bytes InitCard and ChangeKey pass to the reader, converting them only in
        /// one case.
        /// </summary>
        public override byte[] SwitchKey(FendaRelParm CardParm, byte[] key)
        {
            // 自研软件的字符是直接写入卡内，其它供应商是ＨＥＸ后写入卡内
            byte[] passWord;
            // Conversion depends on CardParm.PassWord, not on the bytes passed in. So when the
            // factory password is in effect, the six raw 0xFF bytes pass through unchanged.
            if (CardParm.ErpVersion == "ZHJ" && CardParm.PassWord != "ffffffffffff")
            {
                passWord = new byte[6];
                // Twelve input characters go to a_hex for a six-byte key, so this branch expects a
                // key of at least twelve bytes.
                a_hex(key, passWord, 12);
            }
            else
            {
                // The same array is returned, not a copy, so the caller gets back exactly the
                // bytes it passed in.
                passWord = key;
            }

            return passWord;
        }

        #endregion

        /// <summary>
        /// Static label whose text after the '*' is the name of this class.
        /// </summary>
        public static string CardType = "明华奥汉URF-35&*FendaRelMHrf35";
    }
}
