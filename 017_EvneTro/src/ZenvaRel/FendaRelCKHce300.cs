/*
 * Drives an HCE-300 magnetic card reader through HCE_dll_km.dll. InitCard checks that the DLL file
 * exists and opens the serial port once, ReadCard and WriteCard call InitCard and then read or
 * write track 2, ExitCard closes the port, and BreakCard interrupts the device. IcDev, inherited
 * from FendaRelClass, records the open state: 1 means open, and ExitCard sets it back to -1 so the
 * next InitCard opens the port again. Each outcome is reported through the passed FendaRelParm.
 */
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace EvneTro.ZenvaRel
{
    public class FendaRelCKHce300 : FendaRelClass
    {
        /// <summary>
        /// Holds a display label and a class name separated by &amp;*; the part after the separator
        /// matches this class's name.
        /// </summary>
        public static string CardType = "HCE-300磁卡CK&*FendaRelCKHce300";

        /// <summary>
        /// All five entry points use StdCall; the int ones return a status code that the methods
        /// below translate into Message texts.
        /// </summary>
        [DllImport("HCE_dll_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int HCE300_Open(int comPort);

        [DllImport("HCE_dll_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int HCE300_Write(int trackNo, byte[] writeData);


        /// <summary>
        /// The DLL fills the caller's buffer in place; ReadCard passes 300 bytes and keeps only the
        /// text before the first zero byte.
        /// </summary>
        [DllImport("HCE_dll_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int HCE300_Read(int trackNo, byte[] ReadData);

        [DllImport("HCE_dll_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int HCE300_Close();

        [DllImport("HCE_dll_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void HCE300_Break();




        //初始化设备
        public override bool InitCard(FendaRelParm CardParm)
        {
           bool Result = true;

           try
           {

               // The DLL check runs before the IcDev test, so a missing file fails even when the
               // port was opened by an earlier call.
               if (CheckDll(CardParm.SysDir + @"\HCE_dll_km.dll") == false)
               {
                   CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件HCE_dll_km.dll";
                   return false;
               }
               //这部分是换了不同的驱动的，所以先判断一下
               if (IcDev == 1)
               {
                   KmLog.WriteLog("已初始化过了，不需要再调用初始化函数");
                   return true;
               }
               

               // Preset to -1 so that any Open code other than 0 or -11 ends in the port open
               // error branch below.
               IcDev = -1;

               KmLog.WriteLog("初始化开始");
               int iRetCode = HCE300_Open(GetCom(CardParm.CscComCK) + 1);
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
                   // This branch is reached for every Open code except 0 and -11, whatever the
                   // device actually reported.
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
            M1Snr = Uid;
            try
            {
                if (InitCard(CardParm))
                {
                    byte[] readData = new byte[300];

                    KmLog.WriteLog("读卡开始");
                    // Reads track 2; -14 is reported as a wait timeout of at most 120 seconds, and
                    // -15 or -16 as a user interruption.
                    iRetCode = HCE300_Read(2, readData);
                    KmLog.WriteLog("读卡结束");

                        // On success Message is not touched here, so it keeps InitCard's text, or
                        // a previous call's text if the port was already open.
                        if (iRetCode == 0)
                        {
                            Encoding encoding = Encoding.GetEncoding("gb2312");
                            // Decodes as GB2312 up to the first zero byte: a buffer holding
                            // '1','2','3',0,... gives 123, and with no zero byte all 300 bytes are
                            // decoded.
                            sb.Append(encoding.GetString(readData, 0, readData.TakeWhile(b => b != 0).Count()));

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
                        else if (iRetCode ==  -13)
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
                // Only the exception path clears CheckPwd; status code failures leave it
                // unchanged.
                CardParm.CheckPwd = false;
                CardParm.Message = "读卡发生异常！";
                Result = false;
            }

            // OutValule is written on every path: the track text on success and an empty string on
            // any failure.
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

            // Empty input returns false before any device call and without a Message; a null
            // InputValule throws from here, since this check sits outside the try.
            if (CardParm.InputValule.Length <= 0)
            {
                return false;
            }

            try
            {
                if (!InitCard(CardParm))
                {
                    return false;
                }


                // Bytes come from the process's default encoding with no trailing zero, and they
                // go to track 2, the same track ReadCard reads.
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
                        // Every other status, positive values included, is taken as failure.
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
            // The Close result is ignored; IcDev is reset so the next InitCard opens the port
            // again, and true is always returned.
            HCE300_Close();
            IcDev = -1;
            KmLog.WriteLog("关闭设备结束");
            return true;
        }

        //中断设备写卡或者读卡
        public override bool BreakCard(FendaRelParm CardParm)
        {
            KmLog.WriteLog("中断设备开始");
            // Break returns nothing, so BreakCard reports true whatever the device state.
            HCE300_Break();
            KmLog.WriteLog("中断设备结束");
            return true;
        }



        /// <summary>
        /// Does nothing and returns true; the port is opened lazily by InitCard.
        /// </summary>
        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            return true;
        }


    }
}
