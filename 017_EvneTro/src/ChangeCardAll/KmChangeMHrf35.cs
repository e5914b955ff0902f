using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.ServiceModel;

#region mwohurf35_km.dll动态库的函数说明
/*
函数名称	short Open_USB()
简    述	打开胜天宇牌USB读写器上电并返回设备句柄。)
参数说明	无
返 回 值	>0：成功，失败返回<0该函数功能与ISO14443标准一致，可完整支持A卡，能处在多卡」 
样例代码
int iRet;
iRet = Open_USB();
if (iRet < 0)
{
AfxMessageBox (“Open USB error!”);
}
*/

/*
函数名称	short Close_USB(short icdev)
简    述	关闭USB口(上电开启的USB口)
参数说明	icdev：USB设备句柄
返 回 值	
样例代码
int closeport_flag;
closeport_flag = Close_USB(iDevHandle);
if (! closeport_flag)
MessageBox(“关闭胜天宇USB读写器失败! ”);

rf_load_key_hex								
函数名称	short rf_load_key_hex(unsigned char  *keybuff, unsigned char  *hexkeybuff)	6
简    述	下载秘钥
参数名称	说明
keybuff	存储密钥的常规缓冲区
hexkeybuff	存储装置的hex值，它被加载到读卡器的内部缓冲中
返 回 值	Successful operation : 0，Falsch: <>0		
样例代码	nRetSta=rf_load_key_hex(pbuff, hexbuff);				

函数名称	short rf_load_key()	
简    述	下载秘钥	
参数名称	说明	
blocknr	块数	
sec	秘钥密码 0：A秘钥 1：B秘钥	
databuff	存储装置的hex值，它被加载到读卡器的内部缓冲中	
返 回 值	Successful operation : 0，Falsch: <>0			
样例代码	nRetSta=rf_load_key(3, glnSerialPort, keybuff);			

函数名称	short rf_card()	17
简    述	使卡片进入操作范围，并返回它的序列号	
参数名称	说明	
blocknr	需要读的块数	
Snr	串行的内存地址	
返 回 值	Successful operation : 0，Falsch: <>0	

函数名称	short rf_authentication()	24
简    述	认证命令	
参数名称	说明	
mode	认证模式 0：加载A秘钥 1：加载B密钥	
secnr	需要认证的块数	
返 回 值	Successful operation : 0，Falsch: <>0		
样例代码	err=rf_authentication(3, glnSerialPort, mode, 0,0x10);		

函数名称	short rf_read()	32
简    述	使用rf_auth寻址从块中读取数据	
参数名称	说明	
blocknr	需要读取数据的块数	
databuff	存储缓冲区的长度	
返 回 值	Successful operation : 0，Falsch: <>0		
样例代码	nRetSta=rf_read(3, glnSerialPort, 0x00, buff);		

函数名称	short rf_halt()	49
简    述	寻址时使临时使卡片进入休眠模式，直到它被复位或启动	
返 回 值	Successful operation : 0，Falsch: <>0	
样例代码	nRetSta=rf_halt(3, glnSerialPort);	

函数名称	short rf_reset()	50
简    述	显示复位信号，它保持一定的时间间隔有效。	
参数名称	说明	
msec	持续时间，以毫秒为单位	
返 回 值	Successful operation : 0，Falsch: <>0	
样例代码	nStatus = rf_reset(3, 100, glnSerialPort);	

函数名称	short rf_exit(int icdev)	59
简    述	退出端口，本函数与rf_init()函数成对出现。	
参数名称	说明	
返 回 值	Always return 0	
样例代码	nStatus = rf_exit(glnSerialPort);	

函数名称	short rf_beep(int icdev, unsigned int msec)	60
简    述	响一声提示音	
参数名称	说明	
msec	持续时间（毫秒）	
返 回 值	Successful operation : 0，Falsch: <>0	
样例代码	rf_beep(3, 100, glnSerialPort);	

rf_request								
函数名称	short rf_request(mode, &tagtype)	207
简    述	用指定的模式请求卡	
参数名称	说明	
mode	模式：0未休眠的所有卡（IDLE）；1休眠的卡（halt）	
tagtype	返回的卡片类型字（不包括16字）	
返 回 值	Successful operation : 0，Falsch: <>0		
样例代码	err=rf_request(0,&CardTypeword);		

函数名称	short rf_request_std(mode, tagtype)	215
简    述	用指定的模式请求卡，与iso14443标准相兼容	
参数名称	说明	
mode	模式：0未休眠的所有卡（IDLE）；1休眠的卡（halt）	
tagtype	返回的卡片类型字（不包括16字）	
返 回 值	Successful operation : 0，Falsch: <>0		
样例代码	err=rf_request_std(0,(unsigned char far *)&CardTypeword);		

函数名称	short rf_anticoll(bcnt, snr)	228
简    述	通过序列串号防碰撞	
参数名称	说明	
bcnt	序列串号所占的位数（当前最高位数为32，置为0）	
snr	返回的卡片序号	
返 回 值	Successful operation : 0，Falsch: <>0	
样例代码	err=rf_anticoll(0,CardSnr);	

函数名称	short rf_select(snr, size)	239
简    述	设定所选的卡	
参数名称	说明	
snr	卡片序号 短整形数字	
size	卡的容量 字符	
返 回 值	Successful operation : 0，Falsch: <>0		
样例代码	err=rf_select(CardSnr, *size);		

函数名称	rf_authentication_2						
简    述	非直接地装入密钥(来自 EEPROM)和验证						
参数名称	否定	预	输出	类型	取值范围	默认	备注
mode	验证模式	是	否	Int	0~1		
keynr	密钥地址	是	否	Int	0~31		
blocknr	块号	是	否	Int	0~15		
返 回 值	EEPROM 地址必须先前已加载密钥文件 0=OK，<>0=错误						
样例代码	rf_authentication_2(mode, 、keynr、 blocknr)( 恢复A密钥需输入该条命令：  rf_authentication_2 (0、0、3))						

rf_write								
函数名称	short rf_write(blocknr, databuff)	91
简    述	向指定的块写入16个字节的数据，注：不能向控制位写入数据	
参数名称	说明	
blocknr	块号	
databuff	写入数据的起始地址	
返 回 值	Successful operation : 0，Falsch: <>0		
样例代码	rf_write(blocknr, databuff)(err=rf_write_hex(glnSerialPort, i, writebuff))		

函数名称	short rf_write_hex(int icdev, unsigned int blocknr, unsigned char *databuff)	  88
简    述	向指定的块写入16个字节的数据，注：不能向控制位写入数据	
参数名称	说明	
blocknr	块数	
databuff	写入数据的起始地址	
返 回 值	Successful operation : 0，Falsch: <>0	
样例代码	Err=rf_write_hex(3, glnSerialPort, 0x01, writebuff);	

a_hex									
函数名称	short a_hex(unsigned char *asc,	94							
简    述	$ 将 ASC 码转化为十六进制数							

参数名称	说明
asc	输入 ASC 码
hex	转化后的十六进制数
len	转化后的十六进制数长度
返 回 值	Successful operation : 0，Falsch: <>0

函数名称	short hex_a(unsigned char *hex,	95
简    述	将十六进制数转化为 ASC 码	
参数名称	说明	
hex	输入的十六进制数	
asc	转化后的 ASC 码	
len	输入的十六进制数长度	
返 回 值	Successful operation : 0，Falsch: <>0	

rf_changeb3							
函数名称	short __stdcall rf_changeb3(int icdev, int secnr, unsigned char *keyA,	201					
简    述	修改密码 keyA、控制字、keyB						

参数名称	否定	Mandatory	输出	类型	取值范围	默认	备注		
secnr	扇区号	是	否	Int	0~7				
keyA		是	否	Byte array	0~0		Keyfile		
b0		是	否	int	0~0		0=OK，<>0=错误		
b1		是	否	int	0~0		0=OK，<>0=错误		
b2		是	否	int	0~0		0=OK，<>0=错误		
b3		是	否	int	0~0		0=OK，<>0=错误		
bk		是	否	int	0~0		0=OK，<>0=错误		
keyB		是	否	Byte array	0~0		Keyfile		
返 回 值	EEPROM 地址必须先前已加载密钥文件 0=OK，<>0=错误							
样例代码	rf_changeb3(3, glnSerialPort, KeyA(000000000000), 00, 00, 00, 80, 00, KeyB(000000000000))							
*/
#endregion

namespace EvneTro.ChangeCardAll
{
    /// <summary>
    /// 补卡调用第三方动态库类
    /// </summary>
    public class KmChangeMHrf35 : ChangeCardClass
    {
        /// <summary>
        /// 卡片名称
        /// </summary>
        public static string CardType = "明华奥汉URF-35&*KmChangeMHrf35";//卡名称

        #region 外部函数声明
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 Open_USB();
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 Close_USB(Int32 icdev);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_load_key_hex(Int32 icdev, Int32 blocknr, Int32 sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_load_key(Int32 icdev, int blocknr, int sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_card(Int32 icdev, int blocknr, ref int Snr);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_authentication(Int32 icdev, int mode, int secnr);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_read(Int32 icdev, int blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_halt(Int32 icdev);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_reset(Int32 icdev, Int32 msec);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_exit(Int32 icdev);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_beep(Int32 icdev, Int32 msec);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_request(Int32 icdev, Int32 mode, out UInt16 tagtype);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_request_std(Int32 icdev, Int32 mode, out UInt16 tagtype);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_anticoll(Int32 icdev, Int32 bcnt, out UInt32 snr);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_select(Int32 icdev, UInt32 snr, out byte size);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_authentication_2(Int32 icdev, Int32 mode, Int32 keynr, Int32 blocknr);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_write_hex(Int32 icdev, Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_write(Int32 icdev, Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 a_hex(byte[] asc, byte[] hex,Int32 len);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 hex_a(byte[] hex, byte[] asc, Int32 len);
        [DllImport("mwohurf35_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern Int16 rf_changeb3(Int32 icdev, Int32 secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] keyA, UInt16 b0, UInt16 b1, UInt16 b2, UInt16 b3, UInt16 bk, [MarshalAs(UnmanagedType.LPArray)] byte[] keyB);
        #endregion

        #region InitCard 卡初始化
        /// <summary>
        /// 卡初始化
        /// </summary>
        /// <param name="CardParm">卡动态库调用参数类</param>
        /// <returns>卡初始化是否成功</returns>
        public override bool InitCard(EvneTro.FendaRelParm CardParm)
        {
            bool success = true;
            int status = -1;
            try
            {
                if (!CheckDll(CardParm.SysDir + "\\mwohurf35_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件mwohurf35_km.dll";
                    return false;
                }
                if (this.IcDev > 0)
                {
                    this.ExitCard(CardParm);
                }
                else
                {
                    this.IcDev = -1;
                }

                #region 初始化设备
                CardParm.BoundRate = 115200;
                this.IcDev = Open_USB();
                // Open_USB returns a handle; zero is treated as success here, although ExitCard
                // only closes handles greater than zero.
                if (this.IcDev >= 0)
                {
                    #region 是否校验密码
                    // Loads the 12-character text "ffffffffffff" as key bytes, which the message
                    // below calls the factory KeyA, for the sector in ChangeCscM1sector.
                    byte[] keyA = System.Text.Encoding.ASCII.GetBytes("ffffffffffff");
                    status = rf_load_key_hex(this.IcDev, 1, CardParm.ChangeCscM1sector, keyA);
                    if (status != 0)
                    {
                        CardParm.Message = "装载出厂密码KeyA失败！";
                        success = false;
                    }
                    else
                    {
                        byte[] keyB;
                        // Choosing the key: the literal "ffffffffffff" becomes six 0xFF bytes. For
                        // the "泰格" POS with an empty password, the byte array from CardParm is
                        // used. Otherwise the ASCII bytes of the password text are used.
                        if (CardParm.ChangePassWord == "ffffffffffff")
                        {
                            keyB = new byte[6] { 255, 255, 255, 255, 255, 255 };
                        }
                        else if (CardParm.ChangePosName == "泰格" && CardParm.ChangePassWord == "")
                        {
                            keyB = CardParm.ChangePassWordByte;
                        }
                        else
                        {
                            keyB = System.Text.Encoding.ASCII.GetBytes(CardParm.ChangePassWord);
                        }
                        // SwitchKey may change the key before it is loaded, so the bytes sent can
                        // differ from the branch chosen above.
                        keyB = this.SwitchKey(CardParm, keyB);
                        // When setting a password (CscPwd), the key is loaded in mode 1; every
                        // other operation uses mode 0, and ReadCard authenticates with mode 0.
                        if (CardParm.OperType == "CscPwd")
                        {
                            status = rf_load_key(this.IcDev, 1, CardParm.ChangeCscM1sector, keyB);
                        }
                        else
                        {
                            status = rf_load_key(this.IcDev, 0, CardParm.ChangeCscM1sector, keyB);
                        }
                        if (status != 0)
                        {
                            CardParm.Message = "装载客户密码KeyA失败！";
                            success = false;
                        }
                    }
                    #endregion
                }
                else
                {
                    CardParm.Message = "设备初始化失败!";
                    success = false;
                }
                #endregion
            }
            catch 
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                success = false;
            }
            if (success)
            {
                // Beeps only for test and password operations; reads beep inside ReadCard.
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType=="CscPwd")
                {
                    this.BeepCard(CardParm);
                }
            }
            return success;
        }
        #endregion

        #region ReadCard 读卡
        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="CardParm">卡动态库调用参数类</param>
        /// <returns>读卡是否成功</returns>
        public override bool ReadCard(EvneTro.FendaRelParm CardParm)
        {
            bool success = true;
            int snr = 0;
            string[] sContent = new string[4] { "", "", "", "" };
            // The "百威" POS keeps the card number and the balance in separate sectors, so it uses
            // two reads; the balance is read only if the card number was read successfully.
            if (CardParm.ChangePosName == "百威")
            {
                success=this.ReadCardZbw(CardParm, "cardno");
                if (success)
                {
                    success = this.ReadCardZbw(CardParm, "cardamt");
                }
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                this.M1Snr = snr;
                try
                {
                    if (this.InitCard(CardParm))
                    {
                        // rf_card returns the card serial number through snr, which is saved in
                        // M1Snr.
                        if (rf_card(this.IcDev, 1, ref snr) != 0)
                        {
                            CardParm.Message = "请插卡后再执行此操作！";
                            success = false;
                        }
                        else
                        {
                            this.M1Snr = snr;
                            if (rf_authentication(this.IcDev, 0, CardParm.ChangeCscM1sector) != 0)
                            {
                                CardParm.Message = "校验客户密码KeyA失败！";
                                success = false;
                            }
                            else
                            {
                                // Reads the first three blocks of the sector, skipping the fourth
                                // block. Block number = sector × 4 + i, so sector 2 reads blocks
                                // 8, 9 and 10.
                                for (int i = 0; i <= 2; i++)
                                {
                                    byte[] varSector = new byte[16];
                                    // A failing block sets success to false but the loop continues;
                                    // Message holds the last failing block, and sContent keeps ""
                                    // for that block.
                                    if (rf_read(this.IcDev, CardParm.ChangeCscM1sector * 4 + i, varSector) != 0)
                                    {
                                        CardParm.Message = "读取块" + (CardParm.ChangeCscM1sector * 4 + i).ToString() + "时错误！";
                                        success = false;
                                    }
                                    else
                                    {
                                        System.Text.Encoding chs = System.Text.Encoding.GetEncoding("gb2312");
                                        sContent[i] = chs.GetString(varSector);
                                        sb.Append(sContent[i]);
                                    }
                                }
                                // Halts the card after reading, so it stays inactive until it is
                                // reset or requested again.
                                rf_halt(this.IcDev);
                            }
                            rf_beep(this.IcDev, 10);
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
                // Closes the device on both the success and failure paths before the result is
                // processed.
                this.ExitCard(CardParm);
                if (success)
                {
                    CardParm.OutValule = sb.ToString();
                    // ProccesProduct gets the three 16-byte block strings, decoded as GB2312; the
                    // fourth entry of sContent is always "".
                    this.ProccesProduct(CardParm, sContent);
                }
                else
                {
                    CardParm.OutValule = "";
                }
            }
            return success;
        }
        #endregion

        #region ExitCard 退出
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="CardParm">卡动态库调用参数类</param>
        /// <returns>退出发生是否成功</returns>
        public override bool ExitCard(EvneTro.FendaRelParm CardParm)
        {
            try
            {
                // Handles of zero or more are reset and closed; any exception here is swallowed,
                // so exit always reports success.
                if (this.IcDev >= 0)
                {
                    rf_reset(this.IcDev, 10);
                    Close_USB(this.IcDev);
                }
            }
            catch
            {
            }
            this.IcDev = -1;
            return true;
        }
        #endregion

        #region BeepCard 响一声提示
        /// <summary>
        /// 响一声提示
        /// </summary>
        /// <param name="CardParm">卡动态库调用参数类</param>
        /// <returns>响声是否成功</returns>
        public override bool BeepCard(EvneTro.FendaRelParm CardParm)
        {
            try
            {
                // Beeps for 10 ms; exceptions are swallowed, so a beep failure never fails the
                // calling operation.
                rf_beep(this.IcDev, 10);
            }
            catch
            { 
            }
            return true;
        }
        #endregion

        #region ReadCardZbw 读卡
        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="CardParm">卡动态库调用参数类</param>
        /// <returns>读卡是否成功</returns>
        public override bool ReadCardZbw(EvneTro.FendaRelParm CardParm,string type)
        {
            bool success = true;
            int snr = 0;
            int arg = 1;
            string[] sContent = new string[4] { "", "", "", "" };
            StringBuilder sb = new StringBuilder();
            this.M1Snr = snr;
            try
            {
                // The caller's sector is saved and then replaced with sector 1 for "cardno" and
                // sector 2 for anything else; it is restored after ExitCard, even when the read
                // fails.
                arg = CardParm.ChangeCscM1sector;
                if (type == "cardno")
                {
                    // Any type other than "cardno", for example "cardamt", reads sector 2.
                    CardParm.ChangeCscM1sector = 1;
                }
                else
                { CardParm.ChangeCscM1sector = 2; }
                // InitCard loads the keys for the sector set above, so the sector must be chosen
                // before initialization.
                if (this.InitCard(CardParm))
                {
                    if (rf_card(this.IcDev, 1, ref snr) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        success = false;
                    }
                    else
                    {
                        this.M1Snr = snr;
                        if (rf_authentication(this.IcDev, 0, CardParm.ChangeCscM1sector) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            success = false;
                        }
                        else
                        {
                            for (int i = 0; i <= 2; i++)
                            {
                                byte[] varSector = new byte[16];
                                if (rf_read(this.IcDev, CardParm.ChangeCscM1sector * 4 + i, varSector) != 0)
                                {
                                    CardParm.Message = "读取块" + (CardParm.ChangeCscM1sector * 4 + i).ToString() + "时错误！";
                                    success = false;
                                }
                                else
                                {
                                    System.Text.Encoding chs = System.Text.Encoding.GetEncoding("gb2312");
                                    sContent[i] = chs.GetString(varSector);
                                    sb.Append(sContent[i]);
                                }
                            }
                            rf_halt(this.IcDev);
                        }
                        rf_beep(this.IcDev, 10);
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
            this.ExitCard(CardParm);
            // The sector is restored before ReadCardZbw2 runs, so that method sees the caller's
            // sector value, not the sector that was read.
            CardParm.ChangeCscM1sector = arg;
            if (success)
            {
                CardParm.OutValule = sb.ToString();
                // The block contents and the type are passed on, so the card number and the
                // balance are handled separately.
                this.ReadCardZbw2(CardParm, sContent, type);
            }
            else
            {
                CardParm.OutValule = "";
            }
            return success;
        }
        #endregion

    }
}
