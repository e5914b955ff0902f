/*
 * Drives an M1 card reader through the native YLE280_APIKM.dll and implements the FendaRelClass
 * operations: opening the port, authenticating a sector, reading and writing its three data
 * blocks, changing or restoring the sector key, beeping and closing. ReadCard, WriteCard and
 * CheckPwd all go through InitCard. That method opens the port and, when CardParm.CheckPwd is
 * true, reads the serial number, selects the card, loads the key derived from CardParm.PassWord
 * and authenticates the sector given by CardParm.CscM1sector. Those callers set CheckPwd to true
 * around the call and back to false afterwards, so the flag is shared state on the parameter
 * object. The open result is kept in the inherited IcDev field, which ExitCard resets to -1.
 * Results come back through CardParm.Message, CardParm.OutValule and the bool return.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace EvneTro.ZenvaRel
{
    /// <summary>
    /// YLE280系列读卡器的动态库封装类
    /// </summary>
    public class FendaRelM1Yle280 : FendaRelClass
    {
        /// <summary>
        /// 读卡器类型，例如可能：YLE280->0 YLE280BU->3,YLE140EU->5，YLE300C->11
        /// YLE280->0, YLE280BU = 3, YLE140EU = 5
        /// </summary>
        public static string CardType = "YLE-280系列M1读写器&*FendaRelM1Yle280";


        #region YLE280_API.dll
        /// <summary>
        /// 打开串口，并与读卡器通讯握手，函数描述：打开串口，并与读卡器通讯握手
        /// 备注：C++请加#pragma pack(1)
        /// 参数说明：
        /// Name=com  out=com  type=*int
        /// 传入后为打开的串口号，传出后也为打开的串口号，但传入的类型必须为int*类型，不要直接传一个字符。
        /// Name=[0,0]  out=[-1,3]  type=char[2]
        /// 传入串口号为二位字符组格式串，如“01”，传出的类型为未打开返回“-1”，已打开名为“-2”，通讯错误“-3”。
        /// </summary>
        /// <param name="com">通讯端口号为Int整型</param>
        /// <returns></returns>
       
        [DllImport("YLE280_APIKM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto,SetLastError = true)]
        private static extern int YLE280_Open(int com);

        /// <summary>
        /// 关闭打开的串口，函数描述：关闭打开的串口
        /// </summary>
        /// <returns></returns>
        
        [DllImport("YLE280_APIKM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int YLE280_Close();



        /// <summary>
        /// 射频场复位，函数描述：射频场复位
        /// </summary>
        /// <returns></returns>
        
        [DllImport("YLE280_APIKM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int YLE280_Reset();

        /// <summary>
        /// 红灯亮，函数描述：红灯亮
        /// </summary>
        /// <returns></returns>
        
        [DllImport("YLE280_APIKM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto,SetLastError = true)]
        private static extern int YLE280_RedLedOn();

        /// <summary>
        /// 请求卡、防冲突，函数描述：寻卡处理,命令M1卡进入工作状态，有就绪，激活，请求卡和防碰撞功能
        ///Name=databuff  out=databuff  type=unsigned char*
        ///请求方式为一个字节。第一字符：0-寻全部卡，1-寻未休眠卡。如果是取二进制卡序列号，传入的缓冲区最小为2个字节；如果是取十六制卡序，返回卡序列号为八位。
        /// </summary>
        /// <param name="databuff">请求方式</param>
        /// <returns></returns>
        
        [DllImport("YLE280_APIKM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int YLE280_SelectCard([MarshalAs(UnmanagedType.LPArray)]byte[] databuff);

        /// <summary>
        /// 取卡序列号，函数描述：取卡序列号。
        ///Name=databuff  out=databuff  out=serial  type=string
        ///请求方式为无字符。返回卡序列号为八位。
        /// </summary>
        /// <param name="databuff"></param>
        /// <returns></returns>
        
        [DllImport("YLE280_APIKM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int YLE280_GetSerialNo([MarshalAs(UnmanagedType.LPArray)]byte[] databuff);

        /// <summary>
        /// 字符转十六进制数据
        ///Name=asc      type=unsigned char*
        ///传入的检测字符数据，如 FFFF
        ///Name=hex  out=hex type=unsigned char*
        ///传出时转成十进制数据，如{ 0xFF, 0xFF}
        ///Name=  return=  type=int
        ///返回值等于传出缓冲区的长度。
        /// </summary>
        /// <param name="asc"></param>
        /// <param name="hex"></param>
        /// <returns></returns>
        [DllImport("YLE280_APIKM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 UB_Str2Hex(byte[] asc, byte[] hex);

        /// <summary>
        /// 十六进制数据转字符
        ///Name=hex=[h,0]      type=unsigned char*
        ///长度len指定的Hex数组
        ///Name=len=h      type=unsigned char
        ///Hex数组长度
        ///Name=asc=[h/2,0]    out=asc type=unsigned char*
        ///ASCII数组(h/2长度)
        /// </summary>
        /// <param name="hex"></param>
        /// <param name="len"></param>
        /// <param name="asc"></param>
        /// <returns></returns>
        [DllImport("YLE280_APIKM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 UB_Hex2Str(byte[] hex, int len, byte[] asc);


        /// <summary>
        /// 密钥装载，函数描述：密码装载
        ///Name=databuff  out=databuff  type=unsigned char*[6]
        ///装载操作，数据为六个字节。
        ///Name=msec=0    type=unsigned char
        ///指定装载卡的Msec块。
        /// </summary>
        /// <param name="msec">指定装载卡的Msec块</param>
        /// <param name="key">装载操作，数据为六个字节 密码使用十六进制密码</param>
        /// <returns></returns>
        
        [DllImport("YLE280_APIKM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 YLE280_TransKey(int msec, byte[] key);

        /// <summary>
        /// 密码验证，函数描述：M1卡密码校验
        ///Name=mode=0    type=unsigned char
        ///密码操作方式，目前只支持0x00（校验KeyA）
        ///Name=secnr=09  type=unsigned char
        ///验证的块号，范围0-63
        /// </summary>
        /// <param name="icdev"></param>
        /// <param name="mode">密码操作方式，目前只支持0x00（校验KeyA）</param>
        /// <param name="secnr">验证的块号，范围0-63</param>
        /// <returns></returns>
        
        [DllImport("YLE280_APIKM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 YLE280_Authentication(int icdev, int mode, int secnr);


        /// <summary>
        /// 蜂鸣器响，函数描述：蜂鸣器响
        ///Name=secnr=11  type=unsigned char
        ///蜂鸣时间，单位10ms，范围1~255
        /// </summary>
        /// <param name="secnr">蜂鸣时间单位10ms，范围1~255</param>
        /// <returns></returns>
        
        [DllImport("YLE280_APIKM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 YLE280_PlayBuzzer(int secnr);

        /// <summary>
        /// 读数据块，函数描述：读M1卡数据块
        ///Name=blocknr=09    type=unsigned char
        ///读数据块操作方式，范围0-63
        ///Name=databuff =unsigned char* out=databuff =unsigned char*
        ///必须为2个字节，第一字符：块号，第二个字符：0x00
        ///Name=mode=0     type=unsigned char
        ///读数据块操作方式，目前只支持数据块验证密码（第块必须验证）
        /// </summary>
        /// <param name="blocknr"></param>
        /// <param name="databuff"></param>
        /// <param name="Mode"></param>
        /// <returns></returns>
        
        [DllImport("YLE280_APIKM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int YLE280_ReadBlock(int blocknr, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff, int Mode);

        /// <summary>
        /// 写数据块，函数描述：写M1卡数据块
        /// Name=blocknr=09  type=unsigned char
        /// 写数据块号，范围0-63
        /// Name=databuff  out=databuff  type=unsigned char*
        /// 必须为32个字节
        /// </summary>
        /// <param name="blocknr"></param>
        /// <param name="databuff"></param>
        /// <param name="Mode"></param>
        /// <returns></returns>
        
        [DllImport("YLE280_APIKM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 YLE280_WriteBlock(int blocknr, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff, int Mode);

        /// <summary>
        /// 调用动态库的YLE280_RedLedOn入口
        /// </summary>
        /// <returns></returns>
        
        [DllImport("YLE280_APIKM.dll", EntryPoint = "YLE280_RedLedOn", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int YLE280_HaltCard();

        /// <summary>
        /// 修改密钥，函数描述：M1卡密钥修改
        /// Name=Secnr=09  	type=unsigned char
        /// 修改的控制块号，范围0-63
        /// Name=KeyA&KeyC  type=unsigned char*
        /// 必须为12位十六进制字符(6Byte)
        /// Name=KeyB    type=unsigned char*
        /// 必须为12位十六进制字符(6Byte)
        /// Name=BlockBuff  type=unsigned char*
        /// 必须为三个字节, 也可为NULL, 为NULL时, 缺省的为:0x7F, 0x07, 0x88
        /// Name=Mode=0  type=unsigned char
        /// 密码形式，目前只支持0x00
        /// </summary>
        /// <param name="Secnr"></param>
        /// <param name="KeyA"></param>
        /// <param name="KeyB"></param>
        /// <param name="KeyC"></param>
        /// <param name="Mode"></param>
        /// <returns></returns>
        
        [DllImport("YLE280_APIKM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int YLE280_ModifyKey(int Secnr, byte[] KeyA, byte[] KeyB, byte[] KeyC, int Mode);

        #endregion

        /// <summary>
        /// 不需要弹出调试提示.
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool InitCard(FendaRelParm CardParm)
        {
            // _rtn stays true through the open step; the branches below either set it or return
            // false early, and at the end it decides whether the beep is played.
            var _rtn = true;
            int _rtnState = -1;
            try
            {
                //1、判断动态库是不是存在
                if (!CheckDll(CardParm.SysDir + @"\YLE280_APIKM.dll") || !CheckDll(CardParm.SysDir + @"\PCOMM.dll"))
                {
                    // Both YLE280_APIKM.dll and PCOMM.dll must pass CheckDll under SysDir;
                    // otherwise the message names the directory and no native call is made.
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + @"]是否有动态库文件YLE280_APIKM.dll和PCOMM.dll";
                    return false;
                }
                //2、执行动态库内嵌的YLE280_Open方法
                if (IcDev == 1)
                {
                    // When IcDev holds 1 the port is closed before reopening; any other value is
                    // reset to -1, and either way the next line overwrites IcDev with the open
                    // result.
                    YLE280_Close();
                }
                else
                {
                    IcDev = -1;
                }
                // YLE280_Open's return is both the status checked below and the value stored in
                // IcDev; GetCom's result for CscComCK is passed as the port number.
                IcDev = YLE280_Open(GetCom(CardParm.CscComCK));

                // Both 0 and -11 count as a usable reader; -1 and -13 get specific messages and
                // every other code gets the generic one, all returning false.
                if (IcDev == 0 || IcDev == -11)
                {
                    CardParm.Message = "设备初始化成功！";
                    _rtn = true;
                }
                else
                {
                    if (IcDev == -1)
                    {
                        CardParm.Message = "读卡器打开失败,与读卡器通讯握手失败，可能您的读卡器插头没插好！";
                        return false;
                    }
                    if (IcDev == -13)
                    {
                        CardParm.Message = "读卡器打开失败,传入的读卡器端口号错误！";
                        return false;
                    }
                    CardParm.Message = "设备初始化失败，其他异常错误！";
                    return false;
                }
            }
            catch
            {
                // Any exception during the library check or the open step returns false with a
                // generic message; the key steps below are outside this try.
                CardParm.Message = "设备初始化失败,发生异常!";
                return false;
            }

            // With CheckPwd false the method ends after opening the port; with it true the card
            // must also be present, selected and authenticated for the configured sector.
            if (CardParm.CheckPwd) //带密码的初始化
            {

                // One 30-byte buffer receives the serial number and is then handed to SelectCard
                // as its request buffer.
                byte[] _tmmpuff = new byte[30];

                _rtnState = YLE280_GetSerialNo(_tmmpuff);
                // Only 0 is success here; -1 and -10 have their own messages and any other code
                // falls through to the generic one.
                if (_rtnState == 0)
                {
                    _rtn = true;
                }
                else
                {
                    if (_rtnState == -1)
                    {
                        CardParm.Message = "获取卡序列号失败!";
                        return false;
                    }
                    if (_rtnState == -10)
                    {
                        CardParm.Message = "读卡器未打卡!";
                        return false;
                    }

                    CardParm.Message = "其他异常，获取卡序列号失败!";
                    return false;
                }

                //选卡
                _rtnState = YLE280_SelectCard(_tmmpuff);
                // SelectCard and the key calls below fail only on a negative return, whereas
                // GetSerialNo fails on any nonzero code.
                if (_rtnState < 0)
                {
                    CardParm.Message = "选择卡失败!";
                    return false;
                }

                //装载客户库密钥KeyA  
                var TmpPwd = CardParm.PassWord.PadLeft(12, 'F');
                // The padded text is 12 hex characters, for example "1234" becomes "FFFFFFFF1234";
                // a longer password is not truncated. UB_Str2Hex then turns the 12 ASCII
                // characters into 6 key bytes inside the 12-byte buffer.
                var TmpByte = Encoding.ASCII.GetBytes(TmpPwd);
                var _TmpPwd = new byte[12];
                UB_Str2Hex(TmpByte, _TmpPwd);
                // The key is loaded for the sector number in CscM1sector before authentication
                // uses it.
                _rtnState = YLE280_TransKey(CardParm.CscM1sector, _TmpPwd);
                if (_rtnState < 0)
                {
                    CardParm.Message = "装载客户库密钥失败!";
                    return false;
                }

                //校验客户库密钥KeyA
                var _m1Page = (CardParm.CscM1sector + 1) * 4 - 1;
                // _m1Page is the last block of the sector at four blocks per sector: sector 2
                // gives (2+1)*4-1 = 11. It is passed together with the sector number and 0.
                _rtnState = YLE280_Authentication(CardParm.CscM1sector, _m1Page, 0);
                if (_rtnState < 0)
                {
                    CardParm.Message = "校验客户库密钥KeyA失败!";
                    return false;
                }


            }

            // The beep confirms success only for the OperType values InitCardTest, CheckPwd and
            // CscPwd; other operations stay silent.
            if (_rtn)
            {
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd")
                {
                    BeepCard(CardParm);
                }
            }
            return _rtn;
        }
        /// <summary>
        /// 第一次初始化,不需要带密码，第一次初始化时流程，初始化不带密码认证-》尝试恢复默认密码（FFFFFFFFFFFF）-》若不成功则使用客户密码修改-》
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            // Unlike InitCard, this path always reads, selects and authenticates the card,
            // whatever the value of CheckPwd.
            var _rtn = true;
            int _rtnState = -1;
            try
            {
                //1、判断动态库是不是存在
                if (!CheckDll(CardParm.SysDir + @"\YLE280_APIKM.dll") || !CheckDll(CardParm.SysDir + @"\PCOMM.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + @"]是否有动态库文件YLE280_APIKM.dll和PCOMM.dll";
                    return false;
                }
                //2、执行动态库内嵌的YLE280_Open方法
                if (IcDev == 1)
                {
                    // An already-open reader is shut through ExitCard, which also halts it and
                    // resets IcDev to -1, rather than only closing the port.
                    ExitCard(CardParm);
                }
                else
                {
                    IcDev = -1;
                }
                IcDev = YLE280_Open(GetCom(CardParm.CscComCK));

                // Status handling matches InitCard: 0 or -11 continue, -1 and -13 get specific
                // messages, and everything else fails generically.
                if (IcDev == 0 || IcDev == -11)
                {
                    CardParm.Message = "设备初始化成功！";
                    _rtn = true;
                }
                else
                {
                    if (IcDev == -1)
                    {
                        CardParm.Message = "读卡器打开失败,与读卡器通讯握手失败，可能您的读卡器插头没插好！";
                        return false;
                    }
                    if (IcDev == -13)
                    {
                        CardParm.Message = "读卡器打开失败,传入的读卡器端口号错误！";
                        return false;
                    }
                    CardParm.Message = "设备初始化失败，其他异常错误！";
                    return false;
                }
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                return false;
            }

            
            // Reading the serial number and selecting the card mirror InitCard and must succeed
            // before any key can be loaded.
            byte[] _tmmpuff = new byte[30];

            _rtnState = YLE280_GetSerialNo(_tmmpuff);
            if (_rtnState == 0)
            {
                _rtn = true;
            }
            else
            {
                if (_rtnState == -1)
                {
                    CardParm.Message = "获取卡序列号失败!";
                    return false;
                }
                if (_rtnState == -10)
                {
                    CardParm.Message = "读卡器未打卡!";
                    return false;
                }

                CardParm.Message = "其他异常，获取卡序列号失败!";
                return false;
            }

            //选卡
            _rtnState = YLE280_SelectCard(_tmmpuff);
            if (_rtnState < 0)
            {
                CardParm.Message = "选择卡失败!";
                return false;
            }

            //装载FFFFFFFFFFFF
            var TmpPwd = "FFFFFFFFFFFF";
            // The all-F key is tried first, converted to 6 bytes in the same way as a client
            // password.
            var TmpByte = Encoding.ASCII.GetBytes(TmpPwd);
            var _TmpPwd = new byte[12];
            UB_Str2Hex(TmpByte, _TmpPwd);
            _rtnState = YLE280_TransKey(CardParm.CscM1sector, _TmpPwd);
            if (_rtnState < 0)
            {
                CardParm.Message = "装载客户库密钥失败!";
                return false;
            }

            //校验客户库密钥KeyA
            var _m1Page = (CardParm.CscM1sector + 1) * 4 - 1;
            // A failed authentication with the all-F key sends control to the client-key attempt.
            // A successful one leads to ChangeKey, which rewrites the sector with the client key.
            _rtnState = YLE280_Authentication(CardParm.CscM1sector, _m1Page, 0);
            if (_rtnState < 0)
            {
                // The client key is derived as in InitCard, e.g. "1234" becomes "FFFFFFFF1234",
                // then loaded and authenticated. Failure at either step returns false, while
                // success keeps _rtn true without changing the key.
                TmpPwd = CardParm.PassWord.PadLeft(12, 'F');
                var _TmpPwd2 = Encoding.ASCII.GetBytes(TmpPwd);
                _TmpPwd = new byte[12];
                UB_Str2Hex(_TmpPwd2, _TmpPwd);
                _rtnState = YLE280_TransKey(CardParm.CscM1sector, _TmpPwd);
                if (_rtnState < 0)
                {
                    CardParm.Message = "装载客户库密钥失败!";
                    return false;
                }

                _m1Page = (CardParm.CscM1sector + 1) * 4 - 1;
                _rtnState = YLE280_Authentication(CardParm.CscM1sector, _m1Page, 0);
                if (_rtnState < 0)
                {
                    CardParm.Message = "校验客户库密钥KeyA失败!";
                    return false;
                }
            }
            else //默认密码校验通过，改为客户密码
            {
                // ChangeKey acts on the sector just authenticated with the all-F key and writes
                // the client key as both KeyA and KeyB; on failure its message stays in
                // CardParm.Message.
                if(!ChangeKey(CardParm))
                {
                    _rtn = false;
                }
            }

            return _rtn;
        }
        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            var _rtn = true;
            int _rtnState = 0;
            var _outDatas = new StringBuilder();
            // M1Snr is set to 0 at the start of every read.
            M1Snr = _rtnState;

            try
            {
                // Setting CheckPwd forces InitCard to authenticate the sector. It is set back to
                // false on both the normal path and the catch path.
                CardParm.CheckPwd = true;
                if (InitCard(CardParm))
                {
                    for (var _k = 0; _k <= 2; _k++)  //每个扇区连续读3个数据块
                    {
                        var TmpBuf = new byte[16];
                        // Block numbers are sector*4 + 0..2, so sector 3 reads blocks 12, 13 and
                        // 14; the fourth block of the sector is never read here.
                        _rtnState = EvneTro.ZenvaRel.FendaRelM1Yle280.YLE280_ReadBlock(CardParm.CscM1sector * 4 + _k, TmpBuf, 0);
                        // A failed block records its number in Message and clears _rtn, but the
                        // loop still tries the remaining blocks.
                        if (_rtnState != 0)
                        {
                            CardParm.Message = "读取块" + (CardParm.CscM1sector * 4 + _k) + "时错误！";
                            _rtn = false;
                        }
                        else
                        {
                            // Each 16-byte block is decoded as GB2312 and appended as is; nothing
                            // is trimmed, so three good blocks give the text of all 48 bytes.
                            var TmpCoding = Encoding.GetEncoding("gb2312");
                            _outDatas.Append(TmpCoding.GetString(TmpBuf));
                        }
                    }

                }
                else
                {
                    _rtn = false;
                }
                CardParm.CheckPwd = false;
            }
            catch
            {
                CardParm.CheckPwd = false;
                CardParm.Message = "读卡发生异常！";
                _rtn = false;
            }
            // OutValule gets the joined text only if every step succeeded; any block error
            // discards the partial data and leaves an empty string.
            if (_rtn)
            {
                CardParm.OutValule = _outDatas.ToString();
            }
            else
            {
                CardParm.OutValule = "";
            }

            return _rtn;
        }

        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool WriteCard(FendaRelParm CardParm )
        {
            var _rtn = true;
            // Empty input returns false before the reader is opened and leaves Message unchanged.
            if (CardParm.InputValule.Length <= 0) return false;
            try
            {
                CardParm.CheckPwd = true;
                // The reader is opened and the sector authenticated first; blocks are written only
                // if that succeeds.
                if (InitCard(CardParm))
                {
                    // Input shorter than 48 characters, the size of three 16-byte blocks, is
                    // right-padded with spaces. Only three passes are made, so anything TakeBlock
                    // has not consumed by then is not written.
                    if (CardParm.InputValule.Length < 48)
                        CardParm.InputValule = CardParm.InputValule.PadRight(48, ' ');
                    var _tmpInput = CardParm.InputValule;
                    for (var _k = 0; _k <= 2; _k++)
                    {
                        // Each pass takes as many of the next characters as fit in the 16
                        // bytes of one block; short text is padded with zero digits to 32.
                        var _tmpValule = TakeBlock(ref _tmpInput);
                        var _sValule = StrToHex(_tmpValule).PadRight(32, '0');

                        if (_sValule.Length < 16)
                        {
                            CardParm.Message = "请正确输入数据，数据长度不对！";
                            _rtn = false;
                        }
                        else
                        {
                            byte[] _blockData = new byte[16];
                            short _tmpVule2 = 0;
                            // UB_Str2Hex turns the 32 hex characters into 16 bytes, e.g. "FFFF"
                            // becomes 0xFF, 0xFF, which fills _blockData for the write.
                            UB_Str2Hex(Encoding.ASCII.GetBytes(_sValule), _blockData);
                            // The target block is sector*4 + pass, the same three blocks ReadCard
                            // reads. A nonzero return marks failure, but later blocks are still
                            // written.
                            _tmpVule2 = EvneTro.ZenvaRel.FendaRelM1Yle280.YLE280_WriteBlock(CardParm.CscM1sector * 4 + _k, _blockData, 0);
                            if (_tmpVule2 != 0)
                            {
                                CardParm.Message = "写数据失败！";
                                _rtn = false;
                            }
                        }

                    }

                }
                else
                {
                    _rtn = false;
                }
                CardParm.CheckPwd = false;
            }
            catch
            {
                CardParm.CheckPwd = false;
                CardParm.Message = "写卡调用异常!";
                _rtn = false;
            }
            // Only OperType WriteCard halts and closes the reader afterwards, even when writing
            // failed; exceptions there are swallowed so they cannot change the result.
            if (CardParm.OperType == "WriteCard")
            {
                try
                {
                    EvneTro.ZenvaRel.FendaRelM1Yle280.YLE280_HaltCard();
                    ExitCard(CardParm);
                }
                catch
                {
                }
            }



            return _rtn;
        }

        /// <summary>
        /// 结束读卡器应用
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            // Setting IcDev to -1 after closing means the next InitCard takes its reset branch
            // instead of closing again; the method returns true regardless of the native results.
            YLE280_HaltCard();
            YLE280_Close();
            IcDev = -1;
            return true;
        }

        /// <summary>
        /// 蜂鸣器响
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            // 10 units of 10 ms give a 100 ms beep; the native return code is ignored and true is
            // returned.
            YLE280_PlayBuzzer(10);
            return true;
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool ChangeKey(FendaRelParm CardParm,string pwd = null)
        {
            // The reader is neither opened nor authenticated here; the call acts on the session
            // the caller set up, as FirstInitCard does after authenticating with the all-F key.
            var _rtn = true;
            try
            {
                byte[] TmpByte; 

                // Without pwd the key comes from PassWord padded with F to 12 characters. An
                // explicit pwd is used as given, so it must already be 12 hex characters.
                if(string.IsNullOrWhiteSpace(pwd))
                {
                    TmpByte = Encoding.ASCII.GetBytes(CardParm.PassWord.PadLeft(12, 'F'));
                }else
                {
                    TmpByte = Encoding.ASCII.GetBytes(pwd);
                }
                    
                // 12 hex characters convert to 6 bytes, which fit in these 7-byte buffers.
                byte[] _TmpPwd = new byte[7];
                byte[] _TmpPwd1 = new byte[7];

                UB_Str2Hex(TmpByte, _TmpPwd);
                // The same key buffer is passed as both KeyA and KeyB, while the third buffer
                // holds the bytes converted from this fixed constant; any nonzero return from
                // YLE280_ModifyKey counts as failure.
                UB_Str2Hex(Encoding.ASCII.GetBytes("FF078069FFFF"), _TmpPwd1);

                if (YLE280_ModifyKey(CardParm.CscM1sector, _TmpPwd, _TmpPwd, _TmpPwd1, 0) != 0)
                {
                    CardParm.Message = "IC卡密码写入失败!";
                    _rtn = false;
                }
            }
            catch (Exception TmpErr)
            {
                // Unlike the other handlers, this one appends the exception text to the message.
                CardParm.Message = "IC卡密码写入异常!" + TmpErr.Message;
                _rtn = false;
            }
            return _rtn;
        }

        /// <summary>
        /// 清空扇区内容
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool ClearCard(FendaRelParm CardParm)
        {
            // Forty-eight spaces fill all three data blocks with space bytes through WriteCard,
            // which also opens and authenticates; WriteCard's OperType check still decides whether
            // the reader is closed afterwards.
            CardParm.InputValule = "".PadRight(48);
            return WriteCard(CardParm);
        }

        /// <summary>
        /// 密码恢复
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool RenewCard(FendaRelParm CardParm)
        {            
            var _rtn = true;
            try
            {
                // Because of &&, the key is reset only if clearing succeeded, and the explicit
                // all-F value means PassWord is not used for the new key.
                if (ClearCard(CardParm) && ChangeKey(CardParm, "FFFFFFFFFFFF"))
                    _rtn = true;
                else
                    _rtn = false;
            }
            catch (Exception TmpErr)
            {
                CardParm.Message = "恢复初始化发生异常!" + TmpErr.Message;
                _rtn = false;
            }
            return _rtn;
        }

        /// <summary>
        /// 检测卡密码
        /// </summary>
        /// <param name="CardParm"></param>
        /// <returns></returns>
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            var _rtn = true;
            try
            {
                // PassWord is saved so the temporary substitution below can be undone after
                // InitCard.
                string pwd = CardParm.PassWord;
                if(CardParm.OperType == "CscPwd")
                {
                    // For CscPwd the check is made with the all-F key instead of the stored
                    // password; InitCard also beeps for this OperType on success.
                    CardParm.PassWord = "ffffffffffff";
                }

                // With CheckPwd true, InitCard runs the full serial, select, load-key and
                // authenticate sequence, so the result shows whether the key opens the sector.
                CardParm.CheckPwd = true;
                if (!InitCard(CardParm))
                {
                    _rtn = false;
                }
                CardParm.CheckPwd = false;
                CardParm.PassWord = pwd;
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                _rtn = false;
            }
            return _rtn;
        }
    }
}
