/*
 * Implements the base card operations for an M1 card reader through native calls. InitCard opens
 * the serial port and stores the handle in the inherited IcDev field. ExitCard closes that port
 * and resets IcDev to -1. Each card operation opens the port, asks for a card, runs anticollision
 * and select, and authenticates on one sector. ReadCard and WriteCard then read or write the
 * sector's first three blocks, and ChangeKey rewrites its trailer block. FirstInitCard and
 * RenewCard chain CheckPwd, ChangeKey and ClearCard, and results and messages go back through the
 * FendaRelParm object.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace EvneTro.ZenvaRel
{
    public class FendaRelMHslm:FendaRelClass
    {
        /// <summary>
        /// Display text, then an "&amp;*" separator, then this class's name.
        /// </summary>
        public static string CardType = "世通凌讯/致远 M1射频卡&*FendaRelMHslm";

        #region 外部方法引入

        /// <summary>
        /// 初始化设备
        /// </summary>
        /// <param name="icdev">com口号</param>
        /// <param name="baud">波特率 默认9600</param>
        [DllImport("MasterRD_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 rf_init_com(Int32 icdev, Int32 baud);

        /// <summary>
        /// 断连接
        /// </summary>
        [DllImport("MasterRD_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 rf_ClosePort();

        /// <summary>
        /// 验证密钥
        /// </summary>
        /// <param name="icdev">com口号</param>
        /// <param name="mode">验证模式 40 验证A密钥 60 验证B密钥</param>
        /// <param name="secnr">密钥</param>
        /// <param name="databuff">密码 6位字数组</param>
        [DllImport("MasterRD_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 rf_M1_authentication2(Int32 icdev, byte mode, int secnr, [MarshalAs(UnmanagedType.LPArray)] Byte[] databuff);

        /// <summary>
        /// 卡请求
        /// </summary>
        /// <param name="icdev">com口号</param>
        /// <param name="mode">ISO14443_A 和 ISO14443_B</param>
        /// <param name="tagtype">收到卡的准备应答信号类型，如果是ISO14443_A 则fx_request 执行成功后取出来的数值为0x4400</param>
        [DllImport("MasterRD_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 rf_request(Int32 icdev, byte mode, out Int32 tagtype);

        /// <summary>
        /// 读卡蜂鸣
        /// </summary>
        /// <param name="msec">毫秒</param>
        [DllImport("MasterRD_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 rf_beep(Int32 icdev, Int32 msec);

        /// <summary>
        /// 防碰撞
        /// </summary>
        /// <param name="icdev">com口号</param>
        /// <param name="bcnt">为卡来了准备好应答信号，被选中的一张卡参加防碰撞。收到的数据长度应该为卡的UID 长度 首次bcnt为0
        ///                    返回的UID字节长度 当返回的UID长度是4 ，即bcnt(返回的UID长度) = 4 </param>
        /// <param name="databuff">返回的UID数据，snr = 数据1 + 数据2 + 数据3 + 数据4</param>
        /// <param name="snr">返回的UID </param>
        [DllImport("MasterRD_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 rf_anticoll(Int32 icdev, byte bcnt, [MarshalAs(UnmanagedType.LPArray)] Byte[] databuff, out UInt32 snr);

        /// <summary>
        /// 锁定卡片
        /// </summary>
        /// <param name="icdev">com口号</param>
        /// <param name="databuff">传过来的UID数组 即rf_anticoll返回的databuff</param>
        /// <param name="snr">返回的UID </param>
        /// <param name="size">箱单存储包含有效字符的字节数</param>
        [DllImport("MasterRD_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 rf_select(Int32 icdev, [MarshalAs(UnmanagedType.LPArray)] Byte[] databuff, Byte snr, out UInt32 size);

        /// <summary>
        /// 读取卡信息
        /// </summary>
        /// <param name="icdev">com口号</param>
        /// <param name="blocknr">读扇区的块号 获取块号 先算出扇区，（扇区 * 4 + 具体块)</param>
        /// <param name="databuff">返回的数据</param>
        /// <param name="pLen">数据个数</param>
        [DllImport("MasterRD_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 rf_M1_read(Int32 icdev, Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)] Byte[] databuff, out Byte pLen);

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="icdev">com口号</param>
        /// <param name="blocknr">块号 获取块号 先算出扇区，（扇区 * 4 + 具体块)</param>
        /// <param name="databuff">待写入数据</param>
        [DllImport("MasterRD_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 rf_M1_write(Int32 icdev, Int32 blocknr, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        /// <summary>
        /// 命令卡片进入休眠状态
        /// </summary>
        /// <param name="icdev">com口号</param>
        [DllImport("MasterRD_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 rf_halt(Int32 icdev);

        /// <summary>
        /// 将字符串数组转成16进制数组
        /// </summary>
        [DllImport("MasterRD_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 asc_hex(Byte[] asc, Byte[] hex, Int32 len);

        /// <summary>
        /// 将16进制数组转成字符串数组
        /// </summary>
        [DllImport("MasterRD_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 hex_asc(Byte[] hex, Byte[] asc, Int32 len);

        /// <summary>
        /// 改变扇区 
        /// </summary>
        [DllImport("MasterRD_km.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int16 rf_changeb3(Int32 icdev, Int32 secnr, [MarshalAs(UnmanagedType.LPArray)] Byte[] keyA, UInt16 b0, UInt16 b1, UInt16 b2, UInt16 b3, UInt16 bk, [MarshalAs(UnmanagedType.LPArray)] Byte[] keyB);
        #endregion

        /// <summary>
        /// 接口设备初始化
        /// </summary>
        public override bool InitCard(FendaRelParm CardParm)
        {
            // Returns true only when the native port opened with a non-negative handle.
            // CardParm.Message always gets a result text.
            bool Status = true;
            try
            {
                // If the library file is missing from SysDir, the method returns false before any
                // native call is attempted.
                if (!CheckDll(CardParm.SysDir + "\\MasterRD_km.dll"))
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件MasterRD_km.dll";
                    return false;
                }
                //  先检查li是否初始化成功
                if (this.IcDev > 0)
                {
                    // A positive handle means an earlier session left the port open, so it is
                    // closed first. Otherwise the handle is reset to -1 before reopening.
                    ExitCard(CardParm);
                }
                else
                {
                    this.IcDev = -1;
                }
                //启动串口
                IcDev = rf_init_com(GetCom(CardParm.CscCom), CardParm.BoundRate);
                // rf_init_com's return value is kept as the handle, and any non-negative value
                // counts as success.
                if (IcDev >= 0)
                {
                    CardParm.Message = "设备初始成功!";
                }
                else
                {
                    CardParm.Message = "设备初始化失败!";
                    Status = false;
                }
             
            }
            catch
            {
                CardParm.Message = "设备初始化失败,发生异常!";
                Status = false;
            }          
            if (Status)
            {
                // Only these three operation types beep on open. ReadCard, ChangeKey and CheckPwd
                // also beep themselves when they finish.
                if (CardParm.OperType == "InitCardTest" || CardParm.OperType == "CheckPwd" || CardParm.OperType == "CscPwd")
                {
                    BeepCard(CardParm);
                }
            }
            return Status;
        }

        /// <summary>
        /// 首次写卡Key 
        /// </summary>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            // True only if the factory key was accepted and replaced, or if the card already
            // accepts the requested password.
            bool Status = false;
            //暂时保存
            string TempPathWord = CardParm.PassWord;

            //先用出厂密码校验 KeyA
            CardParm.PassWord = "ffffff";
            // CheckPwd opens and closes the port on its own. ChangeKey below then runs a full
            // fresh card session.
            if (CheckPwd(CardParm))
            {
                //出厂密码
                //从“ffffffffffff"变更为 TempPathWord
                if (ChangeKey(CardParm, TempPathWord))
                {
                    Status = true;
                }
                // PassWord is restored in both branches, so the caller's value is unchanged
                // afterwards. With ReadPlan "1" and a new password "123456", ChangeKey writes the
                // six ASCII bytes 0x31 to 0x36 as the key.
                CardParm.PassWord = TempPathWord;
            }
            else
            {
                //已有密码
                CardParm.PassWord = TempPathWord;
                // The factory key failed, so the card is probed with the requested password
                // instead. A match means the card was already set up.
                if (CheckPwd(CardParm))
                {
                    Status = true;
                }
            }

            return Status;
        }

        /// <summary>
        /// 读取卡信息
        /// </summary>
        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool Status = true;
            int tagtype = 0;
            StringBuilder CsnString = new StringBuilder();

            // M1Snr is cleared up front and set to the request's tagtype only after a successful
            // select. A failed read therefore leaves 0 there.
            M1Snr = tagtype;

            try
            {
                // InitCard puts its own failure text in Message. That is why the else branch below
                // only clears Status.
                if (InitCard(CardParm))
                {
                    //1.卡请求
                    //ISO14443_A 寻天线区内未进入休眠状态的卡M1 加密通讯使用
                    byte Mode = 0x52;
                    //tagtype 0x4400 代表卡已经就绪
                    if (rf_request(0, Mode, out tagtype) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        Status = false;
                    }
                    else
                    {
                        //2.防冲突M1卡返回序列号，防冲突时，先由rf_request发请求，有卡返回bcnt，然后通过bcnt，
                        //开始防冲撞
                        byte bcnt = 0x04;
                        // The buffer receives the UID from rf_anticoll and is passed unchanged to
                        // rf_select, which locks that same card.
                        byte[] databuf = new Byte[100];
                        uint snr = 0;
                        uint size;

                        //防冲撞 防冲撞返回   databuf0=59 databuf1 = DD databuf2 7A databuf3 1d  snr = 0x031d7add
                        if (rf_anticoll(0, bcnt, databuf, out snr) != 0)
                        {
                            CardParm.Message = "防冲撞失败！";
                            Status = false;
                        }
                        //选择M1卡（锁定卡片），此步骤在正式读卡之前必须进行
                        else if (rf_select(0, databuf, bcnt, out size) != 0)
                        {
                            CardParm.Message = "选卡失败！";
                            Status = false;
                        }
                        else
                        {
                            //以下功能为验证是否本超市制卡
                            byte[] keyb = new Byte[100];
                            //密码转成16进制
                            if (CardParm.ReadPlan == "1")
                            {
                                // "ffffff" is a marker for the factory key: twelve 'F' characters
                                // are packed by asc_hex into six key bytes. Any other password is
                                // used as its raw ASCII bytes, so a six-character password gives a
                                // six-byte key.
                                if (CardParm.PassWord == "ffffff")
                                {
                                    asc_hex(Encoding.ASCII.GetBytes("FFFFFFFFFFFF"), keyb, 6);
                                }
                                else
                                {
                                    keyb = Encoding.ASCII.GetBytes(CardParm.PassWord);
                                }
                            }
                            // Set only after select succeeds, whether or not the authentication
                            // below passes.
                            M1Snr = tagtype;
                            // Authentication uses block CscM1sector*4+1, so it stays inside the
                            // sector that is read. For sector 2 that is block 9, and the loop
                            // reads blocks 8, 9 and 10.
                            Mode = 0x61;
                            //操作第一个扇区，扇区不要跨区读取
                            // keyb 扇区密码
                            if (rf_M1_authentication2(0, Mode, (CardParm.CscM1sector) * 4 + 1, keyb) != 0)
                            {
                                CardParm.Message = "校验客户密码KeyA失败！";
                                Status = false;
                            }
                            else
                            {
                                //读卡
                                //一个扇区只存了48字节的数据
                                for (int ii = 0; ii <= 2; ii++)
                                {
                                    // Blocks +0 to +2 are read and the trailer block +3 is
                                    // skipped, giving 3 × 16 = 48 bytes.
                                    byte[] setcnr = new byte[16];//整块返回最大值16
                                    Byte bufSize;//块返回数据实际长度
                                    //3.1 读卡(块为单位)
                                    if (rf_M1_read(IcDev, CardParm.CscM1sector * 4 + ii, setcnr, out bufSize) != 0)
                                    {
                                        // A failed block sets Status false, but the loop still
                                        // tries the remaining blocks. OutValule ends up empty
                                        // anyway because Status is false.
                                        CardParm.Message = "读取块" + (CardParm.CscM1sector * 4 + ii) + "时错误！";
                                        Status = false;
                                    }
                                    else
                                    {
                                        // Each 16-byte block is decoded as GB2312 and appended in
                                        // block order.
                                        Encoding chs = Encoding.GetEncoding("gb2312");
                                        CsnString.Append(chs.GetString(setcnr));
                                    }

                                }

                            }
                            //3.8 完成读卡
                            rf_beep(this.IcDev, 10);//读卡（显示）成功提示声
                            // The card is halted after the beep whether or not authentication
                            // passed.
                            rf_halt(this.IcDev);
                        }
                    }
                }
                else
                {                   
                    Status = false;
                }
            }
            catch
            {
                CardParm.Message = "读卡发生异常！";
                Status = false;
            }
            // Runs after success, failure or an exception, so the port is always closed when
            // ReadCard returns.
            ExitCard(CardParm);//断开卡连接
            if (Status)
            {
                // NUL characters become spaces and nothing is trimmed. A block holding "ABC"
                // followed by 13 zero bytes yields "ABC" plus 13 spaces.
                CardParm.OutValule = CsnString.ToString().Replace('\0', ' ');
            }
            else
            {
                CardParm.OutValule = "";
            }
            return Status;
        }

        /// <summary>
        /// 写数据
        /// </summary>
        public override bool WriteCard(FendaRelParm CardParm)
        {
            bool Status = true;
            // The length checks run before the port is opened, so empty input never touches the
            // reader.
            if (CardParm.InputValule.Length <= 0)
            {
                CardParm.Message = "写卡内容为空，请核对！";
                return false;
            }
            // Padding guarantees the three 16-character slices below. Input longer than 48
            // characters keeps only its first 48 characters, and the rest is never written.
            if (CardParm.InputValule.Length < 48)
            {
                CardParm.InputValule = CardParm.InputValule.PadRight(48,' ');
            }
            try
            {
                if (InitCard(CardParm))
                {
                    byte Mode = 0x52;
                    //2.防冲突M1卡返回序列号，开始防冲撞
                    byte bcnt = 0x4;
                    byte[] databuf = new byte[100];//模式
                    uint snr = 0;//UI
                    uint size;
                    int tagtype;
                    if (rf_request(0, Mode, out tagtype) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        Status = false;
                    }
                    else if (rf_anticoll(0, bcnt, databuf, out snr) != 0)//防冲撞
                    {
                        CardParm.Message = "防冲撞失败！";
                        Status = false;
                    }
                    //选择M1卡（锁定卡片）
                    else if (rf_select(0, databuf, bcnt, out size) != 0)//选卡
                    {
                        CardParm.Message = "选卡失败！";
                        Status = false;
                    }
                    else
                    {
                        //3执行写卡，建议先抄表清空再写入
                        //以下功能为验证是否本超市制卡
                        //3.1 验证密钥
                        byte[] keyb = new byte[100];//MF 卡密码
                        //密码转成16进制
                        if (CardParm.ReadPlan == "1")
                        {
                            if (CardParm.PassWord == "ffffff")
                            {
                                asc_hex(Encoding.ASCII.GetBytes("FFFFFFFFFFFF"), keyb, 6);
                            }
                            else
                            {
                                keyb = Encoding.ASCII.GetBytes(CardParm.PassWord);
                            }
                        }
                        Mode = 0x61;
                        //操作第一个扇区，扇区不要跨区读取
                        if (rf_M1_authentication2(0, Mode, CardParm.CscM1sector * 4 + 1, keyb) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            Status = false;
                        }
                        else
                        {
                            //48字节，3块
                            string HexstrW = CardParm.InputValule;
                            for (int ii = 0; ii <= 2; ii++)
                            {
                                // Each pass cuts off the first 16 characters, so passes 0, 1 and 2
                                // take characters 0–15, 16–31 and 32–47.
                                string SubstrW = HexstrW.Substring(0, 16);//每次取16字节哦
                                HexstrW = HexstrW.Substring(16, HexstrW.Length - 16);
                                string HextstrW = StrToHex(SubstrW);
                                // A converted slice shorter than 16 characters is not written. The
                                // loop still goes on to the next block.
                                if (HextstrW.Length < 16)
                                {
                                    CardParm.Message = "请正确输入数据，数据长度不对！";
                                    Status = false;
                                }
                                else
                                {
                                    // The ASCII bytes of the converted slice are written to block
                                    // CscM1sector*4+ii, so the trailer block is never written
                                    // here.
                                    byte[] HexstrToW = Encoding.ASCII.GetBytes(HextstrW);
                                    //3.5 写卡
                                    if (rf_M1_write(this.IcDev, CardParm.CscM1sector * 4 + ii, HexstrToW) != 0)
                                    {
                                        // A failed block write does not stop the loop, so later
                                        // blocks may still be written.
                                        CardParm.Message = "写数据失败！";
                                        Status = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {                   
                    Status = false;
                }
            }
            catch
            {
                CardParm.Message = "写卡调用异常!";
                Status = false;
            }
            //完成写卡
            rf_beep(this.IcDev, 10);//写卡读卡一样 
            // The port is closed only for a direct WriteCard. When ClearCard or RenewCard use
            // another OperType, the port stays open. The next InitCard then sees the positive
            // handle and closes it before reopening.
            if (CardParm.OperType == "WriteCard")
            {
                ExitCard(CardParm);
            }
            return Status;
        }

        /// <summary>
        /// 修改扇区
        /// </summary>
        public override bool ChangeKey(FendaRelParm CardParm, string pwd = null)
        {

            // Authenticates with the current PassWord and rewrites the sector trailer with the new
            // key. The new key is pwd, or PassWord again when pwd is blank.
            bool Status = true;          
            try
            {
                if (InitCard(CardParm))
                {
                    byte Mode = 0x52;
                    //2.防冲突M1卡返回序列号，开始防冲撞
                    byte bcnt = 0x4;
                    byte[] databuf = new byte[100];
                    uint snr = 0;
                    uint size;
                    int tagtype;
                    if (rf_request(0, Mode, out tagtype) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        Status = false;
                    }
                    else if (rf_anticoll(0, bcnt, databuf, out snr) != 0)
                    {
                        CardParm.Message = "防冲撞失败！";
                        Status = false;
                    }
                    //选择M1卡（锁定卡片）
                    else if (rf_select(0, databuf, bcnt, out size) != 0)
                    {
                        CardParm.Message = "选卡失败！";
                        Status = false;
                    }
                    else
                    {
                        //以下功能为验证是否本超市制卡
                        byte[] keyb;
                        // keys carries the current key for authentication, using the same "ffffff"
                        // marker rule as ReadCard.
                        byte[] keys = new byte[100];
                        //密码转成16进制
                        if (CardParm.ReadPlan == "1")
                        {
                            if (CardParm.PassWord == "ffffff")
                            {
                                keyb = Encoding.ASCII.GetBytes("FFFFFFFFFFFF");
                                asc_hex(keyb, keys, 6);
                            }
                            else
                            {
                                keyb = Encoding.ASCII.GetBytes(CardParm.PassWord);
                                keys = keyb;
                            }
                        }
                        //修改 64  60 差别不大
                        Mode = 0x61;
                        //操作第一个扇区，扇区不要跨区读取
                        if (rf_M1_authentication2(0, Mode, CardParm.CscM1sector * 4 + 3, keys) != 0)//验证所在扇区
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            Status = false;
                        }
                        else
                        {
                            byte[] hexstr;
                            // The trailer is read back so that its middle bytes can be copied
                            // unchanged into the new trailer.
                            byte[] outtemp = new byte[32];//读出的32字节数据

                            Byte bufSize; //返回数据长度

                            //3.1 先读返回第3扇区尾块作后续修改用
                            if (rf_M1_read(IcDev, CardParm.CscM1sector * 4 + 3,outtemp,out bufSize) != 0)
                            {
                                CardParm.Message = "读取块" + (CardParm.CscM1sector * 4 + 3) + "失败！";
                                Status = false;
                            }
                            else
                            {
                                //3.9 改变密码的扇区写入串
                                hex_asc(outtemp, hexstr = new byte[32], 16);
                                // With no pwd, the new key is derived from PassWord, so the
                                // trailer is rewritten with the key it already authenticated with.
                                if (string.IsNullOrWhiteSpace(pwd) == true)
                                {
                                    if (CardParm.PassWord == "ffffff")
                                    {
                                        keyb = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

                                    }
                                    else
                                    {
                                        keyb = Encoding.ASCII.GetBytes(CardParm.PassWord);
                                    }
                                }
                                else
                                {
                                    // When pwd is given it is the new key, taken the same way as
                                    // PassWord above; RenewCard passes "ffffff" to put the
                                    // factory key back.
                                    keyb = pwd == "ffffff" ? new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF } : Encoding.ASCII.GetBytes(pwd);
                                }
                                // The six key bytes become 12 hex characters.
                                hex_asc(keyb, keys = new byte[100], 6);

                                // hexstr holds the old trailer as 32 hex characters, and keyHex
                                // holds the new key as 12.
                                Encoding chs = Encoding.GetEncoding("gb2312");
                                string KeyAtemp1 = chs.GetString(hexstr);
                                string keyHex = chs.GetString(keys, 0, 12);
                                // The first 12 and last 12 characters are replaced by the new key,
                                // and characters 12–19 are copied. In the M1 trailer layout the
                                // copied part is the four access-condition bytes. With pwd
                                // "123456" the string becomes "313233343536", then the 8 copied
                                // characters, then "313233343536".
                                KeyAtemp1 = keyHex + KeyAtemp1.Substring(12, 8) + keyHex;

                                keyb = Encoding.ASCII.GetBytes(KeyAtemp1);
                                // The 32 hex characters are packed into the 16 trailer bytes.
                                asc_hex(keyb, keys = new byte[16], 16);
                                //3.10 写入尾块
                                if (rf_M1_write(IcDev, CardParm.CscM1sector * 4 + 3, keys) != 0)
                                {
                                    // A failed trailer write leaves the old keys on the card, so
                                    // the current password still applies.
                                    CardParm.Message = "密码修改失败！";
                                    Status = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    Status = false;
                }
            }
            catch(Exception ex)
            {
                CardParm.Message = "IC卡客户库密码写入异常!"+ex.Message;
                Status = false;
            }
            //3.11完成密码修改
            rf_beep(this.IcDev, 10);
            // The port is closed after success, failure or an exception.
            ExitCard(CardParm);
            return Status;
        }

        /// <summary>
        /// 无条件清空
        /// </summary>
        public override bool ClearCard(FendaRelParm CardParm)
        {
            // Forty-eight spaces go through WriteCard's normal path, so the three data blocks are
            // overwritten and the trailer and keys stay the same.
            CardParm.InputValule = "".PadRight(48);
            return WriteCard(CardParm);
        }

        /// <summary>
        /// 恢复初始化
        /// </summary>
        public override bool RenewCard(FendaRelParm CardParm)
        {
            bool Status = true;
            try
            {
                // The factory key is restored only after the data blocks were cleared. A failed
                // clear leaves the key unchanged.
                if (ClearCard(CardParm))
                {
                    // The factory key "ffffff" is passed as the new key.
                    if (ChangeKey(CardParm, "ffffff"))
                    {
                        Status = true;
                    }
                    else
                    {
                        Status = false;
                    }
                }
                else
                {
                    Status = false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "恢复初始化发生异常!"+ex.Message;
                Status = false;
            }
            return Status;
        }

        /// <summary>
        /// 断开卡连接
        /// </summary>
        public override bool ExitCard(FendaRelParm CardParm)
        {
            // Exceptions from the native close are swallowed, so ExitCard returns true and cleanup
            // in the callers cannot throw.
            try
            {                
                // The port is closed only for a non-negative handle, but the handle is reset to -1 in
                // every case so the next InitCard starts from scratch.
                if (IcDev >= 0)
                {
                    rf_ClosePort();
                }
            }
            catch
            {

            }
            IcDev = -1;
            return true;
        }

        /// <summary>
        /// 蜂鸣提示
        /// </summary>
        public override bool BeepCard(FendaRelParm CardParm)
        {
            // InitCard calls this right after a successful open, so IcDev is then the freshly
            // returned handle.
            rf_beep(IcDev, 10);//读卡（显示）成功提示声
            return true;
        }

        /// <summary>
        /// 检查校验密码
        /// </summary>
        public override bool CheckPwd(FendaRelParm CardParm)
        {
            // Only authenticates. Success means the derived key opens the trailer block
            // CscM1sector*4+3, and no card data is read.
            bool Status = true;
            try
            {
                if (InitCard(CardParm))
                {
                    //不跨块读取
                    byte Mode = 0x52;
                    //2.防冲突M1卡返回序列号，开始防冲撞
                    byte bcnt = 0x4;
                    byte[] databuf = new byte[100];
                    uint snr = 0;
                    uint size;
                    int tagtype;
                    if (rf_request(0, Mode, out tagtype) != 0)
                    {
                        CardParm.Message = "请插卡后再执行此操作！";
                        Status = false;
                    }
                    else if (rf_anticoll(0, bcnt, databuf, out snr) != 0)
                    {
                        CardParm.Message = "防冲撞失败！";
                        Status = false;
                    }
                    //选择M1卡（锁定卡片）
                    else if (rf_select(0, databuf, bcnt, out size) != 0)
                    {
                        CardParm.Message = "选卡失败！";
                        Status = false;
                    }
                    else
                    {
                        //以下功能为验证是否本超市制卡,扇区密码
                        byte[] keyb = new Byte[100];
                        //密码转成16进制
                        if (CardParm.ReadPlan == "1")
                        {
                            // The key is derived exactly as in ReadCard, so a password that passes
                            // here also works for reading and writing.
                            if (CardParm.PassWord == "ffffff")
                            {
                                asc_hex(Encoding.ASCII.GetBytes("FFFFFFFFFFFF"), keyb, 6);
                            }
                            else
                            {
                                keyb = Encoding.ASCII.GetBytes(CardParm.PassWord);
                            }
                        }
                        //修改 64  60 差别不大
                        Mode = 0x61;
                        //操作第一个扇区，扇区不要跨区读取
                        //用扇区密码对块密码做验证操作
                        if (rf_M1_authentication2(0, Mode, CardParm.CscM1sector * 4 + 3, keyb) != 0)
                        {
                            CardParm.Message = "校验客户密码KeyA失败！";
                            Status = false;
                        }
                        else
                        {
                            // Status stays true from its initial value, so only this success
                            // message is set here.
                            CardParm.Message = "校验密码成功！";
                        }                       
                    }
                }
                else
                {                 
                    Status = false;
                }
            }
            catch (Exception ex)
            {
                CardParm.Message = "校验密码异常!" + ex.Message;
                Status = false;
            }
            // The beep and close run after every outcome. FirstInitCard relies on this, because
            // the next call opens a new session.
            rf_beep(this.IcDev, 10);
            ExitCard(CardParm);
            return Status;
        }       
    }
}
