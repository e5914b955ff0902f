/*
 * Drives a card reader through the native dcrf32_km.dll to read, write, blank and re-key either
 * three blocks of one sector on an M1 card or the user area of a 4442 memory card. Each operation
 * that touches the card first calls InitCard, which closes any held handle and opens a new one in
 * IcDev. When dc_card returns zero or less, the code takes the sector path: key loading,
 * authentication, then block access. Otherwise it takes the 4442 path: error counter, PIN check,
 * then byte access. CardParm carries the password, sector, input and operation type, and it
 * receives Message and OutValule. FirstInitCard, ClearCard and RenewCard are built from CheckPwd,
 * ChangeKey and WriteCard.
 */
using System;
using System.Text;
using System.Linq;
using System.Data;
using System.Net.Mail;
using System.Windows.Forms;
using System.Runtime.InteropServices;

/*
 * 操作层必须： InitCard BeepCard CheckPwd RenewCard
 * 写卡层必须： InitCard FirstInitCard ChangeKey ClearCard RenewCard CheckPwd
 * 
 */
namespace EvneTro.ZenvaRel
{
    /// <summary>
    /// 德卡剑龙读卡器
    /// </summary>
    public class FendaRelDkjl:FendaRelClass
    {
        /// <summary>
        /// dc_init returns the device handle that InitCard stores in IcDev; a negative return is
        /// treated as failure to open the port.
        /// </summary>
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_init(Int32 icdev, Int32 baud);
        /// <summary>
        /// Called only from ExitCard, and only while IcDev is zero or above.
        /// </summary>
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_exit(Int32 icdev);

        //读写器发声
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_beep(Int32 icdev, Int32 msec);

        /// <summary>
        /// Every function here returns Int16, and the callers below treat most non-zero returns as
        /// failure.
        /// </summary>
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_request(Int32 icdev, Int32 mode, out UInt16 tagtype);

        /// <summary>
        /// In this class the _hex forms are handed ASCII hex-digit text, such as the 12-character
        /// key string for a 6-byte key, while the plain forms get raw bytes.
        /// </summary>
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_load_key_hex(Int32 icdev, Int32 blocknr, Int32 sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// <summary>
        /// The parameter named blocknr carries the mode value 0 or 1 in this class's calls, paired
        /// with the same value in dc_authentication.
        /// </summary>
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_load_key(Int32 icdev, Int32 blocknr, Int32 sec, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// <summary>
        /// Takes a mode value and a sector number; every caller here treats only a zero return as
        /// success.
        /// </summary>
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_authentication(Int32 icdev, Int32 mode, Int32 secnr);

        /// <summary>
        /// ReadCard passes a fresh 16-byte buffer for each block it reads.
        /// </summary>
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_read(Int32 icdev, Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_read_hex(Int32 icdev, Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_write_hex(Int32 icdev, Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        /// <summary>
        /// WriteCard passes exactly 16 ASCII bytes per block.
        /// </summary>
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_write(Int32 icdev, Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_initval(Int32 icdev, Int32 blocknr, UInt32 val);

        /// <summary>
        /// Takes the new first key, four UInt16 access values, bk and the second key; ChangeKey
        /// passes the same array for both keys.
        /// </summary>
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_changeb3(Int32 icdev, Int32 secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] keyA,
           UInt16 b0, UInt16 b1, UInt16 b2, UInt16 b3, UInt16 bk, [MarshalAs(UnmanagedType.LPArray)] byte[] keyB);

        /// <summary>
        /// Its return value alone decides which card path an operation takes; the ref argument is
        /// filled into pTagType.
        /// </summary>
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_card(Int32 icdev, Int32 blocknr, ref Int32 Snr);

        /// <summary>
        /// Each card path calls dc_halt after its beep and before the reader is closed.
        /// </summary>
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_halt(Int32 icdev);

        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_reset(Int32 icdev, Int32 mtime);

        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_readval(Int32 icdev, Int32 adr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_increment(Int32 icdev, Int32 adr, Int32 rvalue);

        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_decrement(Int32 icdev, Int32 adr, Int32 rvalue);

        //4442密码校验
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_verifypin_4442(Int32 icdev, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_verifypin_4442_hex(Int32 icdev, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        //4442密码读取
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_readpin_4442(Int32 icdev, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_readpin_4442_hex(Int32 icdev, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        //4442密码修改
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_changepin_4442(Int32 icdev, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_changepin_4442_hex(Int32 icdev, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);
        //4442密码计数器
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_readpincount_4442(Int32 icdev);

        /// <summary>
        /// Offset and length are byte counts in the card's memory; this class reads 100 bytes and
        /// writes 64, both from offset 32.
        /// </summary>
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_read_4442(Int32 icdev, Int32 offset, Int32 len, byte[] w_string);
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_read_4442_hex(Int32 icdev, Int32 offset, Int32 len, byte[] w_string);
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_write_4442(Int32 icdev, Int32 offset, Int32 len, byte[] w_string);
        [DllImport("dcrf32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 dc_write_4442_hex(Int32 icdev, Int32 offset, Int32 len, byte[] w_string);

        // Hex字符和ASC字符相互转换
        [DllImport("MWIC_32_km.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 asc_hex(byte[] asc, byte[] hex, Int32 length);

        /// <summary>
        /// Like asc_hex above, this import comes from MWIC_32_km.dll, a second library that
        /// InitCard's CheckDll test does not look for.
        /// </summary>
        [DllImport("MWIC_32_km.dll", SetLastError = true, ExactSpelling = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        extern static Int16 hex_asc(byte[] hex, byte[] asc, Int32 length);        

        /// <summary>
        /// Opens or reopens the reader. Because every card operation calls this first, each call
        /// ends the previous session and starts a new one. It returns false with Message set when
        /// the DLL is missing, when dc_init fails or when an exception is thrown.
        /// </summary>
        public override bool InitCard(FendaRelParm CardParm)
        {
            bool bnResult = true;
            try
            {
                //检查动态库是否存在
                if (!CheckDll(CardParm.SysDir + "\\dcrf32_km.dll"))
                {
                    // Returns before IcDev is touched, so a handle opened earlier stays as it was.
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件dcrf32_km.dll"; return false;
                }

                //关闭原先初始化的资源
                if (IcDev > 0) { ExitCard(CardParm); }
                else { IcDev = -1; }

                // Only a positive IcDev is closed before reopening; a handle of 0 is not closed
                // and is simply replaced. The baud rate is forced to 115200 on every call,
                // overwriting whatever the caller put in BoundRate.
                CardParm.BoundRate = 115200;
                int ports = GetCom(CardParm.CscCom);
                // Casting the port from the CscCom setting to an integer through GetCom, the
                // result of dc_init becomes the shared handle used by every later call.
                IcDev = dc_init(ports, CardParm.BoundRate);
                // Zero counts as a valid handle here, which matches ExitCard's IcDev >= 0 test.
                if (IcDev >= 0) { bnResult = true; }
                else { CardParm.Message = "设备初始化失败!"; bnResult = false; }
            }
            catch (Exception ex)
            {
                CardParm.Message = "设备初始化失败,发生异常!" + ex.ToString();
                bnResult = false;
            }

            // Only the test, password-check and CscPwd operation types beep at open time. Read,
            // write and re-key paths stay silent here and beep later, once their card work is
            // done.
            if (bnResult)
            {
                //操作提示音
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd")
                {
                    BeepCard(CardParm);
                }
            }

            return bnResult;
        }

        /// <summary>
        /// Puts the caller's password on a card. It first tries the default "ffffff": if that opens
        /// the card, ChangeKey replaces it with the saved password; if not, it checks whether the
        /// card already accepts the saved password. Example: PassWord "123456" on a card still
        /// holding "ffffff". CheckPwd succeeds, ChangeKey(CardParm, "123456") writes the new key,
        /// PassWord is set back to "123456" and true is returned.
        /// </summary>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            bool nResult = false;
            string CscPwd = CardParm.PassWord;
            // CheckPwd and ChangeKey both read the current password from CardParm.PassWord, so the
            // default is put there temporarily and restored on both branches.
            CardParm.PassWord = "ffffff";
            if (CheckPwd(CardParm))
            {
                // At this point ChangeKey authenticates with "ffffff" and writes CscPwd. If CscPwd
                // is blank, ChangeKey falls back to the current password, so "ffffff" is written
                // again.
                if (ChangeKey(CardParm, CscPwd))
                {
                    nResult = true;
                }
                CardParm.PassWord = CscPwd;
            }
            else
            {
                CardParm.PassWord = CscPwd;
                // Second attempt: the card is treated as already set up when it accepts the
                // caller's own password.
                if (CheckPwd(CardParm))
                {
                    nResult = true;
                }
            }
            return nResult;
        }
        /// <summary>
        /// Reads the stored text into OutValule. On M1 it reads 48 bytes from three blocks of the
        /// configured sector; on 4442 it reads 100 bytes from offset 32. Both are decoded as
        /// GB2312. Any failure leaves OutValule empty, and the reader is closed at the end on every
        /// path.
        /// </summary>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool bnResult = true;
            int snr = 0;
            int pTagType=0;

            // Scratch buffer for dc_readpin_4442; only that call's return value is examined, not
            // the buffer contents.
            byte[] bStr = new byte[250];
            System.Text.StringBuilder sbMsg = new System.Text.StringBuilder();

            // M1Snr is set to 0; no card serial number is read into it by this method.
            M1Snr = snr;
            try
            {
                if (InitCard(CardParm))
                {
                    short iRet = 0;
                    // A return of zero or less leads to the M1 sector path below; a positive
                    // return leads to the 4442 path.
                    iRet = dc_card(IcDev, 1, ref pTagType);
                    //智能卡级别
                    if (iRet <= 0)
                    {
                        // On the sector path this call serves only as a card-present check, and
                        // its output is discarded.
                        iRet = dc_readpin_4442(IcDev, bStr);
                        if (iRet <= 0)//判断电源是否打开
                        {
                            CardParm.Message = "请插卡后再执行此操作！"; bnResult = false;
                        }
                        else
                        {

                            // A 6-byte key written as 12 hex digits is loaded with mode value 1,
                            // then the caller's key is loaded with mode value 0, and only mode 0
                            // is used to authenticate.
                            byte[] bsKey = System.Text.Encoding.ASCII.GetBytes("ffffffffffff");
                            iRet = dc_load_key_hex(IcDev, 1, CardParm.CscM1sector, bsKey);
                            if(iRet != 0){
                                CardParm.Message = "装载出厂密码KeyA失败！";
                                bnResult = false;
                            }else{
                                // "ffffff" is special-cased to six 0xFF bytes. Any other password
                                // is sent as its ASCII bytes, so "123456" becomes 0x31 to 0x36,
                                // and a password of another length gives a key of that length.
                                byte[] ClientKey = CardParm.PassWord == "ffffff" ? new byte[6] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF } : System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                                iRet = dc_load_key(IcDev, 0, CardParm.CscM1sector, ClientKey);
                                if(iRet != 0){
                                    CardParm.Message = "装载客户密码KeyA失败！";
                                    bnResult = false;
                                }else{
                                    M1Snr = snr;
                                    iRet = dc_authentication(IcDev, 0, CardParm.CscM1sector);
                                    if(iRet != 0){
                                        CardParm.Message = "校验客户密码KeyA失败！";
                                        bnResult = false;
                                    }else{
                                        // Reads blocks sector*4 through sector*4+2; for
                                        // CscM1sector 2 that is blocks 8, 9 and 10. A failing
                                        // block sets Message and the result but the loop
                                        // continues, and the false result later discards all
                                        // collected text.
                                        for (int i = 0; i <= 2; i++)
                                        {
                                            byte[] inputValue = new byte[16];
                                            iRet = dc_read(IcDev, CardParm.CscM1sector * 4 + i, inputValue);
                                            if(iRet != 0){
                                                CardParm.Message = "读取块" + (CardParm.CscM1sector * 4 + i).ToString() + "时错误！";
                                                bnResult=false;
                                            }
                                            else
                                            {
                                                System.Text.Encoding gb2312 = System.Text.Encoding.GetEncoding("gb2312");
                                                // Each block's 16 bytes are decoded and appended in
                                                // block order, so the output holds up to 48 bytes of
                                                // text including any stored padding.
                                                sbMsg.Append(gb2312.GetString(inputValue));
                                            }
                                        }
                                    }                            
                                }
                            }            
                        }       
                        // The beep and halt run whether or not the sector steps succeeded.
                        BeepCard(CardParm);
                        dc_halt(IcDev);
                    }
                    else
                    {                                                          
                        //查看4442客户库操作次数
                        if (dc_readpincount_4442(IcDev) == 0)
                        {
                            // An error counter of zero is reported as a locked card, and neither a
                            // read, a beep nor a halt follows.
                            CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                            bnResult = false;
                        }
                        else
                        {
                            byte[] w_string = new byte[100];

                            // Reads without verifying the PIN first, and counts only a negative
                            // return as a failed read.
                            if(dc_read_4442(IcDev, 32, 100, w_string) < 0)
                            {
                                CardParm.Message = "读卡信息错误！";  bnResult = false;
                            }
                            else
                            {
                                System.Text.Encoding gb2312 = System.Text.Encoding.GetEncoding("gb2312");
                                sbMsg.Append(gb2312.GetString(w_string));
                            }
                            BeepCard(CardParm);
                            dc_halt(IcDev);
                        }
                    }
                }
                else
                {
                    bnResult = false;
                }
            }
            catch
            {
                CardParm.Message = "读卡发生异常！"; bnResult = false;
            }
            // Runs on every path, including after an exception, so IcDev is always -1 when
            // ReadCard returns.
            ExitCard(CardParm);
            if (bnResult) { CardParm.OutValule = sbMsg.ToString(); }
            else { CardParm.OutValule = ""; }
            return bnResult;
        }

        /// <summary>
        /// Writes InputValule to the card after padding it with spaces to at least 64 characters.
        /// The M1 path stores the first 48 characters in three blocks; the 4442 path verifies the
        /// PIN and writes 64 bytes at offset 32, the area ReadCard reads. Unlike the other
        /// operations, it closes the reader only when OperType is "WriteCard".
        /// </summary>
        public override bool WriteCard(FendaRelParm CardParm)
        {        

            bool bnResult = true;
            int snr = 0;
            int pTagType = 0;
            byte[] bStr = new byte[250];

            // Empty input returns false before the reader is opened, with no Message set.
            if (CardParm.InputValule.Length <= 0) { return false; }
            // Example: "ABC" becomes "ABC" followed by 61 spaces; input of 64 characters or more
            // is kept unchanged and is not cut.
            if (CardParm.InputValule.Length < 64) { CardParm.InputValule = CardParm.InputValule.PadRight(64, ' '); }

            try
            {
                if (InitCard(CardParm))
                {
                    short iRet = 0;
                    iRet = dc_card(IcDev, 1, ref pTagType);
                    //智能卡级别
                    if (iRet <= 0)
                    {
                        iRet = dc_readpin_4442(IcDev, bStr);
                        if (iRet <= 0)//判断电源是否打开
                        {
                            CardParm.Message = "请插卡后再执行此操作！"; bnResult = false; 
                        }
                        else
                        {
                            
                            byte[] bsKey = System.Text.Encoding.ASCII.GetBytes("ffffffffffff");
                            iRet = dc_load_key_hex(IcDev, 1, CardParm.CscM1sector, bsKey);
                            if (iRet != 0)
                            {
                                CardParm.Message = "装载出厂密码KeyA失败！";
                                bnResult = false; 
                            }
                            else
                            {
                                byte[] ClientKey = CardParm.PassWord == "ffffff" ? new byte[6] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF } : System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                                iRet = dc_load_key(IcDev, 0, CardParm.CscM1sector, ClientKey);
                                if (iRet != 0)
                                {
                                    CardParm.Message = "装载客户密码KeyA失败！";
                                    bnResult = false; 
                                }
                                else
                                {
                                    M1Snr = snr;
                                    iRet = dc_authentication(IcDev, 0, CardParm.CscM1sector);
                                    if (iRet != 0)
                                    {
                                        CardParm.Message = "校验客户密码KeyA失败！"; bnResult = false;
                                    }
                                    else
                                    {
                                        string Result = CardParm.InputValule;
                                        // Each pass takes the next 16 characters from the front of
                                        // Result. With at least 64 characters there is always
                                        // enough for all three passes, and the characters after
                                        // the 48th never reach the M1 card.
                                        for (int i = 0; i <= 2; i++)
                                        {
                                            string bsR = Result.Substring(0, 16);
                                            Result = Result.Substring(16, Result.Length - 16);

                                            // ASCII encoding replaces any non-ASCII character with
                                            // '?', so exactly one byte is written per character.
                                            byte[] bsV = System.Text.Encoding.ASCII.GetBytes(bsR);

                                            iRet = dc_write(IcDev, CardParm.CscM1sector * 4 + i, bsV);
                                            // Here only a negative return counts as a failed
                                            // write, and the loop still goes on to the remaining
                                            // blocks.
                                            if (iRet < 0)
                                            {
                                                CardParm.Message = "写数据失败！"; bnResult = false;
                                            }
                                        }
                                    }                                   
                                }
                            }                                                         
                        }                  
                        BeepCard(CardParm);
                        dc_halt(IcDev);
                    }
                    else
                    {                                                    
                        //查看4442客户库操作次数
                        short re = 0;
                        re = dc_readpincount_4442(IcDev);
                        // Same lock check as ReadCard, made before any verification attempt uses
                        // up a try.
                        if (re == 0)
                        {
                            CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                            bnResult = false; 
                        }
                        else
                        {
                            //写卡
                            byte[] key = System.Text.Encoding.Default.GetBytes(CardParm.PassWord);
                            // For "ffffff", asc_hex packs the six hex characters into three bytes
                            // in a 4-byte buffer. Other passwords are passed as their
                            // default-encoded characters without packing.
                            if (CardParm.PassWord == "ffffff") { byte[] keyHex = new byte[4]; asc_hex(key, keyHex, 3); key = keyHex; }

                            // Zero means the PIN was accepted, and only then is the user area
                            // written.
                            if (dc_verifypin_4442(IcDev, key) == 0)
                            {
                                // Encodes with the system default encoding, while ReadCard decodes
                                // as GB2312. The write length stays at 64 bytes whatever the
                                // encoded length.
                                byte[] w_string_one = System.Text.Encoding.Default.GetBytes(CardParm.InputValule);

                                if (dc_write_4442(IcDev, 32, 64, w_string_one) != 0)
                                {
                                    CardParm.Message = "写卡失败！"; bnResult = false;
                                }
                            }
                            else
                            {
                                // After a failed check the counter is read again, and 3 - re
                                // becomes the error count shown; for example, re = 2 reports 1
                                // error.
                                re = dc_readpincount_4442(IcDev);
                                if (re == 0) { CardParm.Message = "客户库密码校验错误，此卡操作错误3次,已被锁定,不能再使用!"; bnResult = false; }
                                else { CardParm.Message = "客户库密码校验错误，此卡操作错误[" + (3 - re).ToString() + "]次,超过3次将被锁定,不能再使用!"; bnResult = false; }                      
                            }       
                            BeepCard(CardParm);
                            dc_halt(IcDev);
                        }
                    }
                }
                else
                {
                    bnResult = false;
                }
            }
            catch
            {  
                // An exception also sets CardParm.CheckPwd to false; this is the only place in the
                // class that assigns it.
                CardParm.CheckPwd = false; CardParm.Message = "写卡调用异常!"; bnResult = false;
            }

            // For any other operation type, such as the ClearCard step inside RenewCard, the
            // handle stays open in IcDev until the next InitCard closes it, provided it is
            // positive.
            if (CardParm.OperType == "WriteCard") { ExitCard(CardParm); }
            return bnResult;
        }
        /// <summary>
        /// Releases the handle if one is held, and always resets IcDev to -1. It returns true even
        /// when dc_exit throws.
        /// </summary>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            try
            {
                if (IcDev >= 0)
                {
                    dc_exit(IcDev);
                }
            }
            catch { }
            IcDev = -1;
            return true;
        }
        /// <summary>
        /// Beeps for 10 (the msec argument) on the current handle. Exceptions are swallowed and
        /// true is always returned, so callers cannot tell whether the reader sounded.
        /// </summary>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            try
            {
                dc_beep(IcDev, 10);
            }
            catch { }
            return true;
        }

        /// <summary>
        /// Authenticates with the current password in CardParm.PassWord, then writes a new one: pwd
        /// when it is not blank, otherwise the current password again. The M1 path sets the
        /// sector's keys with dc_changeb3; the 4442 path verifies the old PIN, then calls
        /// dc_changepin_4442. The reader is closed at the end on every path.
        /// </summary>
        public override bool ChangeKey(FendaRelParm CardParm, string pwd = null)
        {
            bool bnResult = true;
            int snr = 0;
            int pTagType = 0;

            byte[] bStr = new byte[250];

            try
            {
                if (InitCard(CardParm))
                {
                    short iRet = 0;
                    iRet = dc_card(IcDev, 1, ref pTagType);
                    //智能卡级别
                    if (iRet <= 0)
                    {
                        iRet = dc_readpin_4442(IcDev, bStr);
                        if (iRet <= 0)//判断电源是否打开
                        {
                            CardParm.Message = "请插卡后再执行此操作！"; bnResult = false; 
                        }
                        else
                        {                            
                            byte[] bsKey = System.Text.Encoding.ASCII.GetBytes("ffffffffffff");
                            iRet = dc_load_key_hex(IcDev, 1, CardParm.CscM1sector, bsKey);
                            if (iRet != 0)
                            {
                                CardParm.Message = "装载出厂密码KeyA失败！"; bnResult = false;
                            }
                            else
                            {
                                byte[] ClientKey;
                                // Same key mapping as ReadCard: "ffffff" becomes six 0xFF bytes,
                                // and anything else becomes its ASCII bytes.
                                if (CardParm.PassWord == "ffffff")
                                {
                                    ClientKey = new byte[6] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                                }
                                else
                                {
                                    ClientKey = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                                } 
                                iRet = dc_load_key(IcDev, 0, CardParm.CscM1sector, ClientKey);
                                if(iRet != 0){
                                    CardParm.Message = "装载客户密码KeyA失败！"; bnResult = false; 
                                }else{
                                    snr = 0;
                                    M1Snr = snr;
                                    iRet = dc_authentication(IcDev, 0, CardParm.CscM1sector);
                                    if(iRet!=0){
                                        CardParm.Message = "校验客户密码KeyA失败！"; bnResult = false; 
                                    }else{
                                        byte[] ClientPwd;

                                        //将客户需要进行修改的密码先转换为二进制数据再写入卡中
                                        if (string.IsNullOrWhiteSpace(pwd))
                                        {
                                            if (CardParm.PassWord == "ffffff")
                                            {
                                                ClientPwd = new byte[6] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                                            }
                                            else
                                            {
                                                ClientPwd = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                                            } 
                                        }
                                        else
                                        {
                                            ClientPwd = pwd == "ffffff" ? new byte[6] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF } : System.Text.Encoding.ASCII.GetBytes(pwd);
                                        }
                                        byte[] mykey = ClientPwd;
                                        // The four access values 0, 0, 0, 1 and bk 0 are sent
                                        // unchanged on every call.
                                        iRet = dc_changeb3(IcDev, CardParm.CscM1sector, ClientPwd, 0, 0, 0, 1, 0, mykey);
                                        if (iRet != 0)
                                        {
                                            CardParm.Message = "IC卡客户库密码写入失败!"; bnResult = false;
                                        }
                                    }                            
                                }
                            }                            
                        }                
                        BeepCard(CardParm);
                        dc_halt(IcDev);
                    }
                    else
                    {                        
                        //核对客户密码4444
                        short re = 0;
                        re = dc_readpincount_4442(IcDev);               
                        if (re == 0)
                        {
                            CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                            bnResult = false; 
                        }
                        else
                        {
                            // Before verification, the current password is turned into PIN bytes
                            // the same way CheckPwd does it.
                            byte[] pddhex = System.Text.Encoding.Default.GetBytes(CardParm.PassWord);
                            byte[]pd1dhex=new byte[4];
                            if (CardParm.PassWord == "ffffff")
                            {
                                // For the default password, asc_hex turns the 6 hex-digit
                                // characters into 3 bytes in pd1dhex, the 4442 PIN length.
                                asc_hex(pddhex, pd1dhex, 3);
                            }
                            else
                            {
                                pd1dhex = pddhex;
                            }                            

                            if (dc_verifypin_4442(IcDev, pd1dhex) == 0)
                            {
                                // This success text is set before the change and is overwritten if
                                // dc_changepin_4442 fails.
                                CardParm.Message = "核对密码成功！";                                

                                if (string.IsNullOrWhiteSpace(pwd)) { pddhex = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord); }
                                else { pddhex = System.Text.Encoding.ASCII.GetBytes(pwd); }
                                // The packed branch depends on the new password: pwd when given,
                                // otherwise the current password.
                                if ((string.IsNullOrWhiteSpace(pwd) ? CardParm.PassWord : pwd) == "ffffff")
                                {
                                    pd1dhex = new byte[4];
                                    asc_hex(pddhex, pd1dhex, 3);
                                }
                                else
                                {
                                    pd1dhex = pddhex;
                                } 

                                if (dc_changepin_4442(IcDev, pd1dhex) != 0)
                                { CardParm.Message = "IC卡客户库密码写入失败!"; bnResult = false; }
                            }
                            else
                            {
                                re = dc_readpincount_4442(IcDev);
                                if (re == 0) { CardParm.Message = "客户库密码校验错误，此卡操作错误3次,已被锁定,不能再使用!"; bnResult = false; }
                                else { CardParm.Message = "客户库密码校验错误，此卡操作错误[" + (3 - re).ToString() + "]次,超过3次将被锁定,不能再使用!"; bnResult = false; }                            
                            }                 
                            BeepCard(CardParm);
                            dc_halt(IcDev);
                        }                      
                    }
                }
                else
                {
                    bnResult = false;
                }
            }
            catch
            {
                CardParm.Message = "核对密码调用异常!";
                bnResult = false;
            }
            // Runs after both card paths and after exceptions, so the handle is always released.
            ExitCard(CardParm);           
            return bnResult;
        }
        /// <summary>
        /// Blanks the card by writing 64 spaces through WriteCard. It therefore needs the current
        /// password in CardParm.PassWord and closes the reader only when OperType is "WriteCard".
        /// On M1 it blanks three blocks (48 bytes); on 4442 it blanks 64 bytes at offset 32.
        /// </summary>
        public override bool ClearCard(FendaRelParm CardParm)
        {
            CardParm.InputValule = "".PadRight(64);            
            return WriteCard(CardParm);
        }
        /// <summary>
        /// Returns a card to a blank state with the default password: ClearCard runs with the
        /// current password, then ChangeKey sets "ffffff". ChangeKey is skipped when clearing
        /// fails, and CardParm.PassWord is not updated, so it still holds the old password
        /// afterwards.
        /// </summary>
        public override bool RenewCard(FendaRelParm CardParm)
        {
            bool bnResult = true;
            try
            {
                if (ClearCard(CardParm))
                {
                    // If ChangeKey fails, bnResult is false and CardParm.Message shows the failure.
                    if (ChangeKey(CardParm, "ffffff"))
                    {
                        bnResult = true;
                    }
                    else { bnResult = false; }
                } else {bnResult = false;}
            }
            catch (Exception ex) { CardParm.Message = "恢复初始化发生异常!" + ex.Message; bnResult = false; }
            return bnResult;
        }
        /// <summary>
        /// Confirms that CardParm.PassWord opens the card. On M1 it loads the key and authenticates
        /// the sector; on 4442 it verifies the PIN, and a failure message includes the error count.
        /// No card data is read or written, and the reader is closed on every path.
        /// </summary>
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            bool bnResult = true;
            int iRet = -1;
            int snr = 0;
            int pTagType = 0;

            byte[] bStr = new byte[250];

            // For CscPwd the caller's password is replaced with "ffffff" before anything else and
            // stays that way after the method returns.
            if (CardParm.OperType == "CscPwd") { CardParm.PassWord = "ffffff"; }
            try
            {
                if (InitCard(CardParm))
                {
                    iRet = dc_card(IcDev, 1, ref pTagType);
                    //智能卡级别
                    if (iRet <= 0)
                    {
                        iRet = dc_readpin_4442(IcDev, bStr);
                        if (iRet <= 0)//判断电源是否打开
                        {
                            CardParm.Message = "请插卡后再执行此操作！"; bnResult = false;
                        }
                        else
                        {
                            byte[] bsKey = System.Text.Encoding.ASCII.GetBytes("ffffffffffff");                            
                            iRet = dc_load_key_hex(IcDev, 1, CardParm.CscM1sector, bsKey);
                            if(iRet != 0){
                                CardParm.Message = "装载出厂密码KeyA失败！"; bnResult = false; 
                            }else{
                                byte[] ClientKey;
                                if (CardParm.PassWord == "ffffff")
                                {
                                    ClientKey = new byte[6] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                                }
                                else
                                {
                                    ClientKey = System.Text.Encoding.ASCII.GetBytes(CardParm.PassWord);
                                } 


                                // CscPwd uses mode value 1 and other operations use 0, and the
                                // same value is repeated in dc_authentication below.
                                if (CardParm.OperType == "CscPwd")
                                {
                                    iRet = dc_load_key(IcDev, 1, CardParm.CscM1sector, ClientKey);
                                }
                                else
                                {
                                    iRet = dc_load_key(IcDev, 0, CardParm.CscM1sector, ClientKey);
                                }

                                if(iRet != 0){
                                    CardParm.Message = "装载客户密码KeyA失败！"; bnResult = false; 
                                }else{
                                    snr = 0;
                                    M1Snr = snr;
                                    if (CardParm.OperType == "CscPwd")
                                    {
                                        iRet = dc_authentication(IcDev, 1, CardParm.CscM1sector);
                                    }
                                    else
                                    {
                                        iRet = dc_authentication(IcDev, 0, CardParm.CscM1sector);
                                    }
                                    if(iRet!=0){
                                        CardParm.Message = "校验客户密码KeyA失败！"; bnResult = false;
                                    }else {
                                        CardParm.Message = "核对密码成功！"; 
                                    }
                                }
                            }                                                    
                        }
                        BeepCard(CardParm);
                        dc_halt(IcDev);   
                    }
                    else
                    {
                        //查看4442客户库操作次数
                        short re = 0;
                        re = dc_readpincount_4442(IcDev);
                        if (re == 0)
                        {
                            CardParm.Message = "此卡操作错误3次,已被锁定,不能再使用!";
                            bnResult = false; 
                        }
                        else
                        {

                            // "ffffff" is packed into three bytes by asc_hex. Any other password
                            // is passed as its default-encoded bytes, with no packing and no fixed
                            // length.
                            byte[] pdd = System.Text.Encoding.Default.GetBytes(CardParm.PassWord);
                            byte[] pdd1 = new byte[4];

                            if (CardParm.PassWord == "ffffff")
                            {
                                asc_hex(pdd, pdd1, 3);
                            }
                            else
                            {
                                pdd1 = pdd;
                            }
                            iRet = dc_verifypin_4442(IcDev, pdd1);
                            if (iRet == 0)
                            {
                                CardParm.Message = "核对密码成功！"; 
                            }
                            else
                            {
                                // For example, re = 1 after a failed check produces a message
                                // reporting 2 errors.
                                re = dc_readpincount_4442(IcDev);
                                if (re == 0) { CardParm.Message = "客户库密码校验错误，此卡操作错误3次,已被锁定,不能再使用!"; bnResult = false; }
                                else { CardParm.Message = "客户库密码校验错误，此卡操作错误[" + (3 - re).ToString() + "]次,超过3次将被锁定,不能再使用!"; bnResult = false; }                           
                            }                
                            BeepCard(CardParm);
                            dc_halt(IcDev);
                        }                       
                    }
                }
                else
                {
                    bnResult = false;
                }
            }
            catch
            {
                CardParm.Message = "核对密码调用异常!";
                bnResult = false;
            }
            ExitCard(CardParm);
            return bnResult;
        }

        /// <summary>
        /// 德卡剑龙IC卡程序库说明
        /// 卡型号：4442卡型 + M1卡
        /// </summary>
        public static string CardType = "德卡剑龙D8&*FendaRelDkjl";
    }
}
