using System;

namespace EvneTro.ZenvaRel
{
    /// <summary>  
    /// 明华u010读卡器   
    /// </summary>  
    public class FendaRelMHrfu010 : FendaRelClass
    {
        #region  明华U010读卡器处理

        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_usbinit();

        /// <summary>
        /// 函 数 名：int __stdcall rf_init(int port, long baud)
        /// 函数功能：打开设备
        /// 入口参数：icdev: 通讯设备标识符。
        ///         Port 串口号,其系统串口号和Port对应关系:Port的取值为0－255;
        /// Baud波特率：9600、19200、38400、57600、115200
        /// 返 回 值：非负数,返回打开通信设备的句柄；失败返回-1。
        /// 说    明：分配设备资源，为设备通讯做好准备。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_init(Int32 icdev, Int32 blocknr);

        /// <summary>
        /// 函 数 名：int __stdcall rf_load_key_hex(int icdev, int key_mode, const unsigned char * key)
        /// 函数功能：向指定的RAM块中装入校验密码 
        /// 入口参数：icdev: 通讯设备标识符
        /// Key_mode:密钥装入模式:0 把key做为密钥装入MCU的模拟EEPROM
        ///                       1 把key做为密钥临时装入MCU的RAM;
        /// Key :16位Hex字符的KEY值如:"FFFFFFFFFFFF"
        /// 返 回 值：装入密钥的扇区号,失败返回-1。
        /// 说    明：向指定的SECTOR装入校验密码,应尽量在传送中进行加密。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_load_key_hex(Int32 icdev, Int32 blocknr, Int32 sec, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] databuff);

        /// <summary>
        /// 函 数 名：int __stdcall rf_load_key(int icdev, int key_mode, const unsigned char * key)
        /// 函数功能：向指定的RAM块中装入校验密码 
        /// 入口参数：icdev: 通讯设备标识符
        /// Key_mode:密钥装入模式:0 把key做为密钥装入MCU的模拟EEPROM
        ///                       1 把key做为密钥临时装入MCU的RAM;
        /// Key :16位字符的KEY值如:"FFFFFFFFFFFF"
        /// 返 回 值：装入密钥的扇区号,失败返回-1。
        /// 说    明：向指定的SECTOR装入校验密码,应尽量在传送中进行加密。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_load_key(Int32 icdev, Int32 blocknr, Int32 sec, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] databuff);

        /// <summary>
        /// 函 数 名：int __stdcall rf_card(int icdev, int _Mode, unsigned long *snr)
        /// 函数功能：对天线范围内的卡进行防碰撞处理并得到序列号
        /// 入口参数：icdev: 通讯设备标识符。
        /// Mode 标准M1卡: 0―IDLE模式, 1―ALL模式
        /// Mode TypeB卡: 0―IDLE模式, 1―ALL模式
        /// Snr 返回序列号,如果有多张时,返回唯一的卡号
        /// 返 回 值：0,成功，失败返回-1。
        /// 说    明：对天线范围内的卡进行防碰撞处理并得到序列号。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_card(Int32 icdev, Int32 blocknr,ref Int32 Snr);

        /// <summary>
        /// 函 数 名：int __stdcall rf_authentication(int icdev, int mode, int secnr)
        /// 函数功能：验证扇区密码
        /// 入口参数：icdev: 通讯设备标识符
        /// Mode 验证方式：0 KEYA 验证 1 KEYB 验证;
        /// Secnr 要验证的扇区号Sector(0-15)
        /// 返 回 值：0,成功 失败返回－1。
        /// 说    明：验证指定扇区密码。在一个扇区内第一次对某块存取操作之前，先调用此函数。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_authentication(Int32 icdev, Int32 mode, Int32 secnr);

        /// <summary>
        /// 函 数 名：int __stdcall rf_authentication_key(int icdev, int mode, int secnr, const unsigned char * key)
        /// 函数功能：验证16进制密码指定扇区密码
        /// 入口参数：Icdev: 通讯设备标识符
        /// Mode 验证方式：0 KEYA 验证 1 KEYB 验证;
        /// Secnr 要验证的扇区号Sector(0-63)
        /// Key 16位Hex字符的KEY值如:"FFFFFFFFFFFF"
        /// 返 回 值：0,成功 失败返回－1。
        /// 说    明：验证指定扇区密码。在一个扇区内第一次对某块存取操作之前，先调用此函数。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_authentication_key(Int32 icdev, Int32 mode, Int32 secnr, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] databuff);

        /// <summary>
        /// 函 数 名：int __stdcall rf_read(int icdev, char _Adr, unsigned char *_Data)
        /// 函数功能：读取指定块号数据
        /// 入口参数：icdev: 通讯设备标识符
        /// Blocknr 绝对块号Block(0-63)。
        /// 返 回 值：0,操作成功,失败返回－14。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_read(Int32 icdev, Int32 blocknr, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] databuff);

        /// <summary>
        /// 函 数 名：int __stdcall rf_halt(int icdev)
        /// 函数功能：设备进入暂停工作模式
        /// 入口参数：icdev: 通讯设备标识符
        /// 返 回 值：0,操作成功,失败返回－1。
        /// 说    明：使设备进入“HALT”工作模式,应在完成一次读写操作过程后进入HALT工作模式。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_halt(Int32 icdev);

        /// <summary>
        /// 函 数 名：int __stdcall rf_reset(int icdev, int msec)
        /// 函数功能：设备关闭非接触式射频功能
        /// 入口参数：icdev: 通讯设备标识符
        /// Msec工作延时(单位: 毫秒。0：表示不延时退出工作模式)
        /// 返 回 值：0,操作成功,失败返回－1。
        /// 说    明：射频区关电指定时间，使设备进入一种低功耗工作模式。
        /// 注    意：完成一次IC卡操作后最好调用此函数关闭射频区另外调用所有操作IC卡API函数之前必须调用rf_reset(hidHandle,10)打开射频区
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_reset(Int32 icdev, Int32 msec);

        /// <summary>
        /// 函 数 名：int __stdcall rf_exit( int icdev)
        /// 函数功能：释放端口资源
        /// 入口参数：icdev: 通讯设备标识符
        /// 返 回 值：0,操作成功,失败返回－1。
        /// 说    明：释放端口资源
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_exit(Int32 icdev);

        /// <summary>
        /// 函 数 名：int __stdcall rf_beep(int icdev, int msec)
        /// 函数功能：设备内部蜂鸣器响指定时间
        /// 入口参数：icdev: 通讯设备标识符
        /// Msec蜂鸣时间(单位：毫秒,最大值255毫秒)
        /// 返 回 值：0,操作成功,失败返回－1。
        /// 说    明：令设备内部蜂鸣器发声指定时间。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_beep(Int32 icdev, Int32 msec);

        /// <summary>
        /// 函 数 名：int __stdcall rf_request(int icdev, unsigned char _Mode, unsigned int *TagType)
        /// 函数功能：寻卡
        /// 入口参数：icdev: 通讯设备标识符
        /// Mode IDLE: 0―寻未休眠的卡    ALL : 1―寻所有的卡
        /// TagType 传送的是一个位图格式的卡类型
        /// 返 回 值：0,操作成功,失败返回－1。
        /// 说    明：天线区内寻卡,并返回卡片类型,整个一次完整的对卡片操作过程相当于:
        /// 先调用rf_request，再调用rf_anticoll，再调用rf_select如果返回信息只有卡类型,可查阅表备注卡类型。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_request(Int32 icdev, Int32 mode, out UInt16 tagtype);

        /// <summary>
        /// 函 数 名：int __stdcall rf_request_std(int icdev, unsigned char _Mode, unsigned int *TagType)
        /// 函数功能：标准卡寻卡
        /// 入口参数：icdev: 通讯设备标识符
        /// Mode IDLE: 0―寻未休眠的卡    ALL : 1―寻所有的卡
        /// TagType 传送的是一个位图格式的卡类型
        /// 返 回 值：0,操作成功,失败返回－1。
        /// 说    明：标准卡天线区内寻卡,并返回卡片类型,整个一次完整的对标准卡卡片操作过程相当于:
        /// 先调用rf_request，再调用rf_anticoll，再调用rf_select如果返回信息只有卡类型,可查阅表备注卡类型。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_request_std(Int32 icdev, Int32 mode, out UInt16 tagtype);

        /// <summary>
        /// 函 数 名：int __stdcall rf_anticoll(int icdev, char _Bcnt, unsigned long*_Snr)
        /// 函数功能：读取卡片的唯一序列号
        /// 入口参数：icdev: 通讯设备标识符
        /// Bcnt 操作卡的个数=0
        /// Snr 唯一的卡片序列号
        /// 返 回 值：0,操作成功；失败返回－1。
        /// 说    明：能读到卡的唯一序列号,如天线区有多张卡,则返回当前选择到的M1卡的序列号。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_anticoll(Int32 icdev, Int32 bcnt, out UInt32 snr);

        /// <summary>
        /// 函 数 名：int __stdcall rf_select(int icdev,unsigned long _Snr,unsigned char _Size)
        /// 函数功能：读取卡片容量
        /// 入口参数：icdev: 通讯设备标识符
        /// Snr 唯一的卡片序列号
        /// Size 返回卡的容量
        /// 返 回 值：0,操作成功；失败返回－1。
        /// 说    明：读取卡片容量。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_select(Int32 icdev, UInt32 snr, out Byte size);

        /// <summary>
        /// 函 数 名：int __stdcall rf_authentication_2(int icdev,unsigned char mode ,
        /// unsigned char keynr,  unsigned char _Adr)
        /// 函数功能：验证扇区密码_读卡模块函数
        /// 入口参数：icdev: 通讯设备标识符
        /// Mode 验证模式
        /// 0X0A = 0(验证A)  0X0B = 1(验证B)
        /// 0XF0 = 2(将密钥放到4442卡测试密钥中测试A) 0XF1 = 3(将密钥放到4442卡测试密钥中测试B)
        /// Keynr 0-31
        /// Adr 区号绝对地址,0-63
        /// 返 回 值：0,操作成功
        /// 失败返回－1
        /// 说    明：读卡模块专用
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_authentication_2(Int32 icdev, Int32 mode, Int32 keynr, Int32 blocknr);

        /// <summary>
        /// 函 数 名：int __stdcall rf_write_hex(int icdev, int Blocknr,  const unsigned char * Data)
        /// 函数功能：向指定块中写入数据
        /// 入口参数：icdev: 通讯设备标识符
        /// Blocknr: 绝对块号,最大0-63。
        /// Data 16字节16进制数字字符，如"000102030405060708090A0B0C0D0E0F"
        /// 返 回 值：0,操作成功。失败返回－1。
        /// 说    明：向指定块中写入16进制数字字符，如"000102030405060708090A0B0C0D0E0F"。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_write_hex(Int32 icdev, Int32 blocknr, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] databuff);

        /// <summary>
        /// 函 数 名：int __stdcall rf_write(int icdev, int Blocknr,  const unsigned char * Data)
        /// 函数功能：向指定块中写入数据
        /// 入口参数：icdev: 通讯设备标识符
        /// Blocknr: 绝对块号,最大0-63。
        /// Data 16字节数据
        /// 返 回 值：0,操作成功。失败返回－1。
        /// 说    明：向指定块中写入16字节数据。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_write(Int32 icdev, Int32 blocknr, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] databuff);

        /// <summary>
        /// 函 数 名：int __stdcall a_hex(unsigned char * asc, unsigned char * hex, int len)
        /// 函数功能：ascii字符串格式转换为BCD格式
        /// 入口参数：asc: 字符串
        /// Hex BCD格式
        /// Len 待转换的字符串的长度
        /// 返 回 值：0,操作成功,失败返回－1。
        /// 说    明：ascii字符串格式转换为BCD格式。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 a_hex(byte[] asc, byte[] hex, int len);

        /// <summary>
        /// 函 数 名：int __stdcall hex_a(unsigned char* hex, unsigned char * asc, int len)
        /// 函数功能：BCD格式转化为ASCII格式
        /// 入口参数：asc： ASCII格式;
        /// hex BCD格式
        /// len BCD格式中待转换的字符串长度
        /// 返 回 值：0,操作成功,失败返回－1。
        /// 说    明：BCD格式转化为ASCII格式
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 hex_a(byte[] hex, byte[] asc, int len);

        /// <summary>
        /// 函 数 名：int __stdcall rf_changeb3(int icdev,int Sectornr, 
        /// const unsigned char *KeyA,unsigned int b0,unsigned int b1,unsigned int b2, 
        /// unsigned int b3,unsigned int bk,const unsigned char *KeyB)
        /// 函数功能：修改某一Sector密码控制块
        /// 入口参数：icdev： 通讯设备标识符
        /// Sectornr: Sector号
        /// *KeyA: 原Sector KEYA
        /// b0~b3,bk: Sector中的块0~3的存取控制位、密码控制块的存取控制位。
        /// *KeyB: 原Sector KEYB
        /// 返 回 值：0,操作成功,失败返回－1。
        /// 说    明：修改某一扇区密码控制块。
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mwrf32_u010_km.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern Int16 rf_changeb3(Int32 icdev, Int32 secnr, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] keyA, UInt16 b0, UInt16 b1, UInt16 b2, UInt16 b3, UInt16 bk, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] keyB);

        #endregion

        #region 实现接口
        public override bool InitCard(FendaRelParm CardParm)
        {
            bool blnReturn = true;
            try
            {
                // The native library is checked for in SysDir before any P/Invoke call. The
                // message tells the user which folder to look in.
                if (!CheckDll(CardParm.SysDir + @"\mwrf32_u010_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwrf32_u010_km.dll";
                    return false;
                }

                // A handle of 0 is treated as not open, just like -1. Only a positive handle is
                // closed before reopening.
                if (IcDev > 0)
                {
                    this.ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }


                // The baud rate is always forced to 115200, whatever the caller supplied, and the
                // value is written back into CardParm.
                CardParm.BoundRate = 115200;
                IcDev = rf_init(GetCom(CardParm.CscCom), CardParm.BoundRate);
                if (IcDev < 0)
                {
                    CardParm.Message = "设备初始化失败!";
                    blnReturn = false;
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                blnReturn = false;
            }

            if (blnReturn)
            {
                // The buzzer sounds on open only for these three operation types, so that the user
                // hears when a password check is starting.
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd"
                    || CardParm.OperType == "CscPwd")
                {
                    this.BeepCard(CardParm);
                }
            }
            return blnReturn;
        }

        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            bool blnReturn = true;
            try
            {
                if (!CheckDll(CardParm.SysDir + @"\mwrf32_u010_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwrf32_u010_km.dll";
                    return false;
                }

                string OperType = CardParm.OperType;
                string PassWord = CardParm.PassWord;

                // "CscPwdSend" makes CheckPwd test the default ffffffffffff Key A instead of the
                // caller's password. If that succeeds, the card still holds the default key and
                // can be given the caller's password.
                CardParm.OperType = "CscPwdSend";
                if (this.CheckPwd(CardParm))
                {
                    // When the caller's own password is the default one, there is nothing to
                    // change. CheckPwd has already put the caller's password back into
                    // CardParm.PassWord.
                    if (CardParm.PassWord == "ffffffffffff")
                    {
                        blnReturn = true;
                    }
                    else
                    {
                        if (!this.ChangeKey(CardParm))
                        {
                            blnReturn = false;
                        }
                    }
                }
                else
                {
                    // The default key was rejected, so the card is treated as already set up. The
                    // caller's password and operation type are restored and checked instead.
                    CardParm.PassWord = PassWord;
                    CardParm.OperType = OperType;
                    if (!this.CheckPwd(CardParm))
                    {
                        blnReturn = false;
                    }
                }

            }
            catch (Exception ex)
            {
                CardParm.Message = "发生未知异常!" + ex.Message;
                blnReturn = false;
            }

            return blnReturn;
        }
        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool blnReturn = true;
            Int32 intSnr = 0;
            // The text from the three blocks is collected here and copied to OutValule only if
            // every step succeeded.
            System.Text.StringBuilder cardText = new System.Text.StringBuilder();
            M1Snr = intSnr;
            try
            {
                if (InitCard(CardParm))
                {
                    if (rf_card(IcDev, 1, ref intSnr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        blnReturn = false;
                    }
                    else
                    {
                        M1Snr = intSnr;
                        byte[] KeyA;
                        // The default password becomes six 0xff bytes. Any other password is taken
                        // as ASCII bytes and then adjusted by SwitchKey.
                        if (CardParm.PassWord == "ffffffffffff")
                        {
                            KeyA = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                        }
                        else
                        {
                            KeyA = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                        }
                        KeyA = this.SwitchKey(CardParm, KeyA);
                        // Authentication targets block CscM1sector * 4 + 3, the sector trailer.
                        // For sector 2 that is block 11, and the data blocks read below are 8, 9
                        // and 10. Mode 0 checks Key A.
                        if (rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, KeyA) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            blnReturn = false;
                        }
                        else
                        {
                            for (int j = 0; j <= 2; j++)
                            {
                                byte[] datac = new byte[16];
                                // A failed read marks the whole result false but still tries the
                                // other blocks. Only the 16-byte buffers that were read
                                // successfully are appended.
                                if (rf_read(IcDev, CardParm.CscM1sector * 4 + j, datac) != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.CscM1sector * 4 + j).ToString() + "时错误！";
                                    blnReturn = false;
                                }
                                else
                                {
                                    // The 48 bytes are decoded as GB2312. This is how two-byte
                                    // Chinese text stored across a block is recovered.
                                    System.Text.Encoding gb = System.Text.Encoding.GetEncoding("gb2312");
                                    cardText.Append(gb.GetString(datac));
                                }
                                // A 30 ms pause comes between block reads. The reader is given
                                // time after each command.
                                System.Threading.Thread.Sleep(30);
                            }
                            // Halting the card ends this read session after the blocks have been
                            // read.
                            rf_halt(IcDev);
                        }
                        rf_beep(IcDev, 10);
                    }
                }
                else
                {
                    blnReturn = false;
                }
            }
            catch
            {
                CardParm.Message = "读卡发生异常！";
                blnReturn = false;
            }

            // The device is closed whether the read succeeded, failed or threw.
            this.ExitCard(CardParm);

            if (blnReturn)
            {
                // NUL bytes from short or unwritten blocks are shown as spaces. On any failure the
                // output is emptied so that partial data is never returned.
                CardParm.OutValule = cardText.ToString().Replace('\0', ' ');
            }
            else
            {
                CardParm.OutValule = "";
            }

            return blnReturn;
        }
        public override bool WriteCard(FendaRelParm CardParm)
        {
            bool blnReturn = true;
            Int32 intSnr = 0;

            // An empty value is rejected before the reader is opened, so no device handle is left
            // open on this path.
            if (CardParm.InputValule.Length <= 0)
            {
                CardParm.Message = "写卡内容为空，请核对！";
                return false;
            }

            // The input is padded to 48 characters so that the three 16-character Substring calls
            // below never run past the end of the string.
            if (CardParm.InputValule.Length < 48)
            {
                CardParm.InputValule = CardParm.InputValule.PadRight(48, ' ');
            }
            try
            {
                if (this.InitCard(CardParm))
                {
                    M1Snr = intSnr;
                    if (rf_card(IcDev, 1, ref intSnr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        blnReturn = false;
                    }
                    else
                    {
                        M1Snr = intSnr;
                        byte[] KeyA;
                        if (CardParm.PassWord == "ffffffffffff")
                        {
                            KeyA = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                        }
                        else
                        {
                            KeyA = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                        }
                        KeyA = this.SwitchKey(CardParm, KeyA);
                        if (rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, KeyA) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            blnReturn = false;
                        }
                        else
                        {
                            string dataLeft = CardParm.InputValule;
                            for (int j = 0; j <= 2; j++)
                            {
                                // The input is consumed as many characters as fit in 16 bytes per
                                // block for blocks sector*4 to sector*4+2. Only the first 48 bytes
                                // reach the card. Anything longer is ignored.
                                string blockText = TakeBlock(ref dataLeft);
                                string datab = StrToHex(blockText).PadRight(32, '0');
                                // A failed block sets the message and the false result, but the
                                // loop still goes on to the remaining blocks.
                                if (datab.Length < 16)
                                {
                                    CardParm.Message = "请正确输入数据，数据长度不对！";
                                    blnReturn = false;
                                }
                                else
                                {
                                    byte[] aHex = new byte[16];
                                    // a_hex packs 32 hex characters into the 16 bytes that
                                    // rf_write expects. For example, "41424344..." becomes 0x41,
                                    // 0x42, 0x43, 0x44 and so on.
                                    a_hex(System.Text.Encoding.ASCII.GetBytes(datab), aHex, 32);
                                    if (rf_write(IcDev, CardParm.CscM1sector * 4 + j, aHex) != 0)
                                    {
                                        CardParm.Message = "写数据失败！";
                                        blnReturn = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    blnReturn = false;
                }
            }
            catch
            {
                CardParm.Message = "写卡调用异常!";
                blnReturn = false;
            }

            this.BeepCard(CardParm);

            return blnReturn;
        }
        public override bool ChangeKey(FendaRelParm CardParm, string pwd=null)
        {
            bool blnReturn = true;
            Int32 rt = -1;
            try
            {
                byte[] KeyA;
                // An empty pwd means "write the caller's password". Any non-empty pwd, whatever
                // its text, selects the six 0xff bytes.
                if (string.IsNullOrWhiteSpace(pwd))
                {
                    KeyA = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                    KeyA = this.SwitchKey(CardParm, KeyA);
                }
                else
                {
                    KeyA = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                }
                byte[] newKeyA = KeyA;
                // The same array is passed as both the Key A and Key B arguments, so both trailer
                // keys receive the same value. The access bits given are 0,0,0,1 for blocks 0 to 3
                // and 0 for the key block.
                rt = rf_changeb3(IcDev, CardParm.CscM1sector, KeyA, 0x00, 0x00, 0x00, 0x01, 0x00, newKeyA);
                if (rt != 0)
                {
                    CardParm.Message = "IC卡客户库密码写入失败!" + rt.ToString();
                    blnReturn = false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "IC卡客户库密码写入异常!" + ex.Message;
                blnReturn = false;
            }

            return blnReturn;
        }
        public override bool ClearCard(FendaRelParm CardParm)
        {
            // Clearing writes 48 spaces through WriteCard. It therefore needs the current password
            // to authenticate, just like a normal write.
            CardParm.InputValule = "".PadRight(48);
            return this.WriteCard(CardParm);
        }
        public override bool RenewCard(FendaRelParm CardParm)
        {
            bool blnReturn = true;
            try
            {
                if (this.ClearCard(CardParm))
                {
                    // The string is only tested for being non-empty, so this call writes the six
                    // 0xff bytes as the sector key. The card must be cleared first, while the
                    // current password still authenticates.
                    if (this.ChangeKey(CardParm, "fffffffffffff"))
                    {
                        blnReturn = true;
                    }
                    else
                    {
                        blnReturn = false;
                    }
                }
                else
                {
                    blnReturn = false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "恢复初始化发生异常!" + ex.Message;
                blnReturn = false;
            }
            return blnReturn;
        }
        public override bool ExitCard(FendaRelParm CardParm)
        {
            try
            {
                if (IcDev >= 0)
                {
                    // The 10 ms reset switches off the antenna field before the port is released.
                    rf_reset(IcDev, 10);
                    rf_exit(IcDev);
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "关闭设备异常" + ex.Message;
            }
            // The handle is always cleared and true is always returned, even when closing throws.
            // Callers can therefore always reopen afterwards.
            IcDev = -1;
            return true;
        }
        public override bool BeepCard(FendaRelParm CardParm)
        {
            try
            {
                // Beep failures are swallowed. The beep is only a signal and never changes the
                // result of an operation.
                rf_beep(IcDev, 10);
            }
            catch
            {
            }
            return true;
        }
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            bool blnReturn = true;
            Int32 rt = -1;
            Int32 intSnr = 0;
            try
            {
                string pass = CardParm.PassWord;
                if (CardParm.OperType == "CscPwd" ||
                    CardParm.OperType == "CscPwdSend")
                {
                    // "CscPwd" and "CscPwdSend" always check against the default key. The caller's
                    // password is saved in pass and put back afterwards.
                    CardParm.PassWord = "ffffffffffff";
                }

                if (InitCard(CardParm))
                {
                    M1Snr = intSnr;
                    rt = rf_card(IcDev, 1, ref intSnr);
                    if (rt != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        blnReturn = false;
                    }
                    else
                    {
                        M1Snr = intSnr;
                        byte[] KeyA;
                        if (CardParm.PassWord == "ffffffffffff")
                        {
                            KeyA = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                        }
                        else
                        {
                            KeyA = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                        }
                        KeyA = this.SwitchKey(CardParm, KeyA);

                        if (CardParm.OperType == "CscPwd")
                        {
                            // "CscPwd" checks the sector with Key B (mode 1). Every other
                            // operation type, including "CscPwdSend", checks Key A (mode 0).
                            rt = rf_authentication_key(IcDev, 1, CardParm.CscM1sector * 4 + 3, KeyA);
                        }
                        else
                        {
                            rt = rf_authentication_key(IcDev, 0, CardParm.CscM1sector * 4 + 3, KeyA);
                        }

                        if (rt != 0)
                        {
                            CardParm.Message = "校验密码失败！";
                            blnReturn = false;
                        }
                    }
                }
                else
                {
                    blnReturn = false;
                }
                // The caller's password is restored on both the success and failure paths. If an
                // exception is thrown, this line is skipped and the default key stays in
                // CardParm.PassWord.
                CardParm.PassWord = pass;
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                blnReturn = false;
            }

            return blnReturn;
        }

        public override byte[] SwitchKey(FendaRelParm CardParm, byte[] key)
        {
            byte[] newKey;
            // For ZHJ, a non-default password is taken as 12 hex characters and packed into the 6
            // key bytes. For example, "A1B2C3D4E5F6" becomes 0xA1, 0xB2, 0xC3, 0xD4, 0xE5, 0xF6.
            if (CardParm.ErpVersion == "ZHJ" && CardParm.PassWord!= "ffffffffffff")
            {
                newKey = new byte[6];
                a_hex(key, newKey, 12);
            }
            else
            {
                // In every other case the key bytes are passed through unchanged. These are the
                // six 0xff bytes, or the ASCII bytes of the password.
                newKey = key;
            }
            return newKey;
        }
        #endregion

        #region 属性

        public static string CardType = "明华M1-U010&*FendaRelMHrfu010";

        #endregion
    }
}
