/*
 * Drives an HCE-323 magnetic card reader through HCE300_API.dll, following the same sequence as
 * FendaRelCKHce300. InitCard verifies the DLL file and opens the serial port once, ReadCard and
 * WriteCard open on demand and then read or write track 2, ExitCard closes the port, and BreakCard
 * interrupts. IcDev, inherited from FendaRelClass, records the open state, with 1 meaning open and
 * -1 closed. Apart from the DLL name, the one difference in behaviour is how ReadCard cuts the
 * returned buffer into text.
 */
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace EvneTro.ZenvaRel
{
    public class FendaRelCKHce323 : FendaRelClass
    {
        /// <summary>
        /// Label and class name joined by &amp;*; the text after the separator is this class's
        /// name.
        /// </summary>
        public static string CardType = "HCE-323磁卡CK&*FendaRelCKHce323";

        /// <summary>
        /// These imports have the same signatures as the HCE-300 ones, bound to HCE300_API.dll with
        /// StdCall.
        /// </summary>
        [DllImport("HCE300_API.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int HCE300_Open(int comPort);

        [DllImport("HCE300_API.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int HCE300_Write(int trackNo, byte[] writeData);

        [DllImport("HCE300_API.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int HCE300_Read(int trackNo, byte[] ReadData);


        [DllImport("HCE300_API.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int HCE300_Close();


        [DllImport("HCE300_API.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void HCE300_Break();




        //初始化设备
        public override bool InitCard(FendaRelParm CardParm)
        {
            bool Result = true;

            try
            {

                // The file check comes first, so a missing DLL is reported even if IcDev is
                // already 1.
                if (CheckDll(CardParm.SysDir + @"\HCE300_API.dll") == false)
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件HCE300_API.dll";
                    return false;
                }
                //这部分是换了不同的驱动的，所以先判断一下
                if (IcDev == 1)
                {
                    KmLog.WriteLog("已初始化过了，不需要再调用初始化函数");
                    return true;
                }


                // Starts at -1 so an Open result other than 0 or -11 lands in the port open error
                // message.
                IcDev = -1;

                KmLog.WriteLog("初始化开始");
                int iRetCode = HCE300_Open(GetCom(CardParm.CscComCK) + 1);
                // Both 0 and -11 from Open are accepted as an open device.
                if (iRetCode == 0 || iRetCode == -11)
                {
                    IcDev = 1;
                }
                KmLog.WriteLog("初始化结束");

                if (IcDev == 1)
                {
                    CardParm.Message = "设备初始化成功！";
                    Result = true;
                }
                else if (IcDev == 0)
                {
                    CardParm.Message = "通信失败！";
                    return false;
                }
                else if (IcDev == -1)
                {
                    CardParm.Message = "串口打开错误！";
                    return false;
                }
                else if (IcDev == -3)
                {
                    CardParm.Message = "串口设置错误！";
                    return false;
                }
                else
                {
                    CardParm.Message = "设备初始化失败，其他异常错误！";
                    return false;
                }

            }
            catch
            {
                // Exceptions from the file check or the native call end here with a generic
                // failure text.
                CardParm.Message = "设备初始化失败,发生异常!";
                Result = false;
            }
            return Result;
        }
        //读取卡磁道信息
        public override bool ReadCard(FendaRelParm CardParm)
        {
            bool Result = true;
            int iRetCode = -1;
            int Uid = 0;


            StringBuilder sb = new StringBuilder();
            // M1Snr is zeroed on every read regardless of outcome.
            M1Snr = Uid;
            try
            {
                if (InitCard(CardParm))
                {
                    byte[] readData = new byte[300];

                    KmLog.WriteLog("读卡开始");
                    // Reads track 2 into the 300-byte buffer; -14 means the wait for a card ran
                    // past 120 seconds.
                    iRetCode = HCE300_Read(2, readData);
                    KmLog.WriteLog("读卡结束");

                    // Success leaves Message as InitCard or an earlier call set it.
                    if (iRetCode == 0)
                    {
                        Encoding encoding = Encoding.GetEncoding("gb2312");
                        // Decodes all 300 bytes as GB2312 and removes only trailing zero
                        // characters: '1','2','3',0,0 gives 123, but '1','2',0,'3',0 keeps the
                        // inner zero and gives 12, a NUL character, then 3.
                        sb.Append(encoding.GetString(readData).TrimEnd('\0'));

                    }
                    else if (iRetCode == -1)
                    {
                        CardParm.Message = "读卡失败！";
                        Result = false;
                    }
                    else if (iRetCode == -10)
                    {
                        CardParm.Message = "磁卡读写机没有打开！";
                        Result = false;
                    }
                    else if (iRetCode == -13)
                    {
                        CardParm.Message = "输入错误参数！";
                        Result = false;
                    }
                    else if (iRetCode == -14)
                    {
                        CardParm.Message = "等待读卡时间超时,(最长时间为120秒)！";
                        Result = false;
                    }
                    else if (iRetCode == -15)
                    {
                        CardParm.Message = "用户中断操作！";
                        Result = false;
                    }
                    else if (iRetCode == -16)
                    {
                        CardParm.Message = "用户按ESC中断读取操作！";
                        Result = false;
                    }
                    else
                    {
                        CardParm.Message = "其他异常，读卡失败！";
                        Result = false;
                    }



                }
                else
                {
                    Result = false;
                }
            }
            catch
            {
                // CheckPwd is cleared only when the read throws.
                CardParm.CheckPwd = false;
                CardParm.Message = "读卡发生异常！";
                Result = false;
            }

            // OutValule always gets a value: the decoded text or, on any failure, an empty string.
            if (Result)
            {

                CardParm.OutValule = sb.ToString();
            }
            else
                CardParm.OutValule = "";

            return Result;
        }
        //写入卡磁道信息
        public override bool WriteCard(FendaRelParm CardParm)
        {
            bool Result = true;
            int iRetCode = -1;

            // An empty InputValule returns false with no device call and no Message; null throws,
            // because the check is outside the try.
            if (CardParm.InputValule.Length <= 0)
            {
                return false;
            }

            try
            {
                if (!InitCard(CardParm))
                {
                    // InitCard has already written the failure text into Message.
                    return false;
                }


                // Encoded with the default encoding of the process and written to track 2 with no
                // terminating zero.
                byte[] writeData = Encoding.Default.GetBytes(CardParm.InputValule);
                iRetCode = HCE300_Write(2, writeData);

                if (iRetCode == 0)
                {
                    CardParm.Message = "写卡成功！";
                    Result = true;
                }
                else if (iRetCode == -1)
                {
                    CardParm.Message = "写卡失败！";
                    Result = false;
                }
                else if (iRetCode == -10)
                {
                    CardParm.Message = "磁卡读写机没有打开！";
                    Result = false;
                }
                else if (iRetCode == -13)
                {
                    CardParm.Message = "输入错误参数！";
                    Result = false;
                }
                else if (iRetCode == -14)
                {
                    CardParm.Message = "等待读卡时间超时,(最长时间为120秒)！";
                    Result = false;
                }
                else if (iRetCode == -15)
                {
                    CardParm.Message = "用户中断操作！";
                    Result = false;
                }
                else if (iRetCode == -16)
                {
                    CardParm.Message = "用户按ESC中断读取操作！";
                    Result = false;
                }
                else if (iRetCode == -17)
                {
                    CardParm.Message = "数据写入为空！";
                    Result = false;
                }
                else
                {
                    // Unlisted codes, including positive ones, count as failure.
                    CardParm.Message = "其他异常，读卡失败！";
                    Result = false;
                }

            }
            catch
            {
                CardParm.CheckPwd = false;
                CardParm.Message = "写卡调用异常!";
                Result = false;
            }

            return Result;
        }
        //退出设备
        public override bool ExitCard(FendaRelParm CardParm)
        {
            KmLog.WriteLog("关闭设备开始");
            // Ignores the Close status, resets IcDev to -1 so a later InitCard reopens the port,
            // and always reports true.
            HCE300_Close();
            IcDev = -1;
            KmLog.WriteLog("关闭设备结束");
            return true;
        }

        //中断设备写卡或者读卡
        public override bool BreakCard(FendaRelParm CardParm)
        {
            KmLog.WriteLog("中断设备开始");
            // Break has no status to check, so true is returned unconditionally.
            HCE300_Break();
            KmLog.WriteLog("中断设备结束");
            return true;
        }



        /// <summary>
        /// No work happens at this stage; opening happens in InitCard.
        /// </summary>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            return true;
        }
    }
}
