/*
 * Drives an LK-602 magnetic card reader through Lk60xWIN_km.dll, whose two calls each take the
 * port as a setting string, so this class keeps no open-port state and ExitCard and FirstInitCard
 * do nothing. InitCard only checks that the DLL file exists; WriteCard calls it first, while
 * ReadCard calls the device directly. A positive status means success, and negative codes are
 * mapped to serial port, read or write, and ESC messages in FendaRelParm.Message.
 */
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace EvneTro.ZenvaRel
{
    public class FendaRelCKLk602 : FendaRelClass
    {
        /// <summary>
        /// Label and class name separated by &amp;*; the trailing part matches this class's name.
        /// </summary>
        public static string CardType = "LK-602磁卡CK&*FendaRelCKLk602";

        /// <summary>
        /// Each call takes the port string and a caller-allocated buffer marshalled as a native
        /// byte array; the read fills the buffer in place.
        /// </summary>
        [DllImport("Lk60xWIN_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int Rcard(string com, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);
        [DllImport("Lk60xWIN_km.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int Wcard(string com, [MarshalAs(UnmanagedType.LPArray)]byte[] databuff);

        //初始化设备
        public override bool InitCard(FendaRelParm CardParm)
        {
            bool Result = true;

            try
            {

                // Only the DLL file is checked: no port is opened, IcDev is not used, and success
                // sets no Message.
                if (CheckDll(CardParm.SysDir + @"\Lk60xWIN_km.dll") == false)
                {
                    CardParm.Message = "请检查您的目录下[" + CardParm.SysDir + "]是否有动态库文件Lk60xWIN_km.dll";
                    Result = false;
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
                // ReadCard skips InitCard, so a missing DLL shows up as an exception caught below
                // rather than as the missing-file message.
                byte[] readData = new byte[300];

                // The port text is CscComCK plus ': baud=9600'; for COM1 the DLL receives COM1:
                // baud=9600, so the speed is always 9600.
                iRetCode = Rcard(CardParm.CscComCK + ": baud=9600", readData);

                // Any positive return is success; zero falls through to the generic failure text.
                if (iRetCode > 0)
                {
                    Encoding encoding = Encoding.GetEncoding("gb2312");
                    // Text is cut at the first zero byte; the positive return value is not used as
                    // a length.
                    sb.Append(encoding.GetString(readData, 0, readData.TakeWhile(b => b != 0).Count()));

                }
                else if (iRetCode == -1)
                {
                    CardParm.Message = "所选串行口打不开！";
                    Result = false;
                }
                else if (iRetCode == -2 || iRetCode == -3)
                {
                    CardParm.Message = "串口设置错误！";
                    Result = false;
                }
                else if (iRetCode == -4)
                {
                    CardParm.Message = "读卡错误！";
                    Result = false;
                }
                else if (iRetCode == -5)
                {
                    CardParm.Message = "用户 ESC 退出当前操作！";
                    Result = false;
                }
                else
                {
                    CardParm.Message = "其他异常，读卡失败！";
                    Result = false;
                }



            }
            catch
            {
                // CheckPwd is cleared only on the exception path.
                CardParm.CheckPwd = false;
                CardParm.Message = "读卡发生异常！";
                Result = false;
            }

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

            // Empty input returns false without a Message; null throws from here, outside the try.
            if (CardParm.InputValule.Length <= 0)
            {
                return false;
            }

            try
            {
                if (InitCard(CardParm))
                {
                    // For input 12345 the encoded text is ;12345?, using the default encoding of
                    // the process.
                    byte[] writeData = Encoding.Default.GetBytes(
                    //一定要这样加，不然控制栏读取不了卡信息
                    ";" + CardParm.InputValule + "?");
                    iRetCode = Wcard(CardParm.CscComCK + ": baud=9600", writeData);

                    // Success leaves Message untouched; this class's InitCard sets no success
                    // text, so an earlier value remains.
                    if (iRetCode > 0)
                    {

                        Result = true;
                    }
                    else if (iRetCode == -1)
                    {
                        CardParm.Message = "所选串行口打不开！";
                        Result = false;
                    }
                    else if (iRetCode == -2 || iRetCode == -3)
                    {
                        CardParm.Message = "串口设置错误！";
                        Result = false;
                    }
                    else if (iRetCode == -4)
                    {
                        CardParm.Message = "写卡错误！";
                        Result = false;
                    }
                    else if (iRetCode == -5)
                    {
                        CardParm.Message = "用户 ESC 退出当前操作！";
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
                CardParm.CheckPwd = false;
                CardParm.Message = "写卡调用异常!";
                Result = false;
            }

            return Result;
        }
        //退出设备
        public override bool ExitCard(FendaRelParm CardParm)
        {

            // This class holds nothing open, so exiting has nothing to release.
            return true;
        }

        public override bool FirstInitCard(FendaRelParm CardParm)
        {
            return true;
        }







    }
}
