/*
 * Drives a PC scale through the native WintecAnyPos_373.dll. It opens a numbered COM port, polls
 * the device for a fixed-layout weight record, and forwards zero, tare and cash-drawer commands.
 * Only Open sets IsOpened, from the native open result, and Close clears it. GetWeight fills a
 * 32-byte buffer and decodes a status byte and two 7-character decimal fields into the inherited
 * WeightOut, TareWeight and IsStable members. Each public operation wraps its native call in
 * try/catch, so failures are logged to Log instead of thrown.
 */
using System;
using System.Globalization;
using System.Text;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using ZXing;
using ZXing.Common;
using Newtonsoft.Json;
using K.Service.Dtos.Weight;
using K.Service.Enums;

namespace K.WeighService
{
    public unsafe class WintecAnyPos_737: CalculateWeight
    {
        /// <summary>
        /// Holds the code from the most recent read_standard call and is overwritten on every
        /// GetWeight poll.
        /// </summary>
        public int returnValues;
        /// <summary>
        /// Each import below binds a stdcall export of WintecAnyPos_373.dll with ANSI string
        /// marshaling. OpenADCom takes the COM port number (1 for COM1) and the baud rate, and
        /// reports whether the port opened.
        /// </summary>
        [DllImport("WintecAnyPos_373.dll", EntryPoint = "OpenADCom", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool OpenADCom(int com, int baudrate);

        [DllImport("WintecAnyPos_373.dll", EntryPoint = "CloseADCom", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void CloseADCom();

        /// <summary>
        /// read_standard writes the device record into the array it is given. GetWeight passes a
        /// 32-byte array and reads bytes 0 through 15 from it.
        /// </summary>
        [DllImport("WintecAnyPos_373.dll", EntryPoint = "read_standard", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int read_standard(Byte[] str);

        [DllImport("WintecAnyPos_373.dll", EntryPoint = "PrintText", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintText(string str,int FontSize);

        [DllImport("WintecAnyPos_373.dll", EntryPoint = "BeginPrint", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BeginPrint();

        [DllImport("WintecAnyPos_373.dll", EntryPoint = "PrintBitmapFile", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmapFile(string bmpFilePath, int LabelAngle);

        [DllImport("WintecAnyPos_373.dll", EntryPoint = "send_zero", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_zero();

        [DllImport("WintecAnyPos_373.dll", EntryPoint = "send_tare", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_tare(string rbuf);

        [DllImport("WintecAnyPos_373.dll", EntryPoint = "clear_tare", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int clear_tare(string rbuf);

        [DllImport("WintecAnyPos_373.dll", EntryPoint = "OpenCashDrawerEx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx();


        [DllImport("WintecAnyPos_373.dll", EntryPoint = "CutPaper", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int CutPaper(int i);

        /// <summary>
        /// Returns the descriptor that identifies this driver by its class name, a display label
        /// and ScaleTypeEnum.AS000.
        /// </summary>
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel(@"WintecAnyPos_737", @"中科英泰-PC秤-S373", ScaleTypeEnum.AS000); ;
        }

        /// <summary>
        /// Opens the port only when IsOpened is false, so repeated calls do nothing once it is
        /// open. PortName is upper-cased before matching, so "com3" gives index 3. A name outside
        /// COM1–COM9, such as COM10, leaves the index at 0, and that 0 is still passed to
        /// OpenADCom. A null PortName throws on ToUpper, which ends in the catch and leaves
        /// IsOpened unchanged.
        /// </summary>
        public override void Open()
        {
            try
            {
                if (!IsOpened)
                {
                    int openIndex = 0;

                    string s = PortName.ToUpper();
                    switch (s)
                    {
                        case "COM1":
                            openIndex = 1;
                            break;
                        case "COM2":
                            openIndex = 2;
                            break;
                        case "COM3":
                            openIndex = 3;
                            break;
                        case "COM4":
                            openIndex = 4;
                            break;
                        case "COM5":
                            openIndex = 5;
                            break;
                        case "COM6":
                            openIndex = 6;
                            break;
                        case "COM7":
                            openIndex = 7;
                            break;
                        case "COM8":
                            openIndex = 8;
                            break;
                        case "COM9":
                            openIndex = 9;
                            break;
                        default:
                            break;
                    }


                    bool bOpen = OpenADCom(openIndex, BaudRate);

                    // IsOpened follows the native result, so a failed open leaves it false and the
                    // next Open call tries again.
                    IsOpened = bOpen;

                    Log.WriteLog("\n请求打开端口：" + bOpen, "", null);
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("\n请求打开端口过程出错。\n错误原因：" + e.Message, "", null);
            }
        }

        /// <summary>
        /// Closes only when IsOpened is set. The flag is cleared after CloseADCom returns, so if
        /// that call throws, IsOpened stays true.
        /// </summary>
        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    CloseADCom();

                    IsOpened = false;
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("\n请求关闭端口过程出错。\n错误原因：" + e.Message, "", null);
            }
        }

        /// <summary>
        /// Polls the scale once. Bit 0 of the status byte at buffer[0] sets IsStable, bit 1 marks
        /// zero and bit 2 marks a tare. Bytes 1–7 are the net weight text, byte 8 is a separator,
        /// and bytes 9–15 are the tare text. For example, status 0x05 reads as stable, not at zero,
        /// with tare.
        /// </summary>
        protected override void GetWeight()
        {
            Byte[] buffer = new Byte[32];

            string strNet = string.Empty;
            try
            {
                returnValues = read_standard(buffer);

                // Only return codes -1 and 240 count as a good read. Any other code leaves
                // WeightOut, TareWeight and IsStable as they were.
                if (buffer.Length >= 18)
                    if (returnValues == -1 || returnValues == 240)
                    {
                        strNet = "成功--";
                        strNet += "\n State：";
                        byte st = buffer[0];

                        if ((st & 0x01) == 0x01)
                        {
                            IsStable = true;
                            strNet += "稳定";
                        }
                        else
                        {
                            IsStable = false;
                            strNet += "动态";
                        }

                        if ((st & 0x02) == 0x02)
                        {
                            strNet += "零位";
                        }
                        else
                        {
                            strNet += "非零位";
                        }
                        if ((st & 0x04) == 0x04)
                        {
                            strNet += "有皮重";
                        }
                        else
                        {
                            strNet += "无皮重";
                        }

                        strNet += "\n Net_weight：" + Encoding.Default.GetString(buffer, 1, 7);
                        strNet += "\n FixSeparator：" + Encoding.Default.GetString(buffer, 8, 1);
                        strNet += "\n Tare_weight：" + Encoding.Default.GetString(buffer, 9, 7);

                        string netWeight = Encoding.Default.GetString(buffer, 1, 7);
                        // Convert.ToDecimal uses the invariant culture and throws on text that is
                        // blank or malformed. The catch below then logs the raw buffer, and
                        // WeightOut keeps its previous value.
                        WeightOut = Convert.ToDecimal(netWeight, CultureInfo.InvariantCulture);

                        // The tare field is parsed after WeightOut has already been assigned. A
                        // malformed tare text therefore still updates the net weight, while
                        // TareWeight keeps its old value.
                        string tareWeight = Encoding.Default.GetString(buffer, 9, 7);
                        TareWeight = Convert.ToDecimal(tareWeight, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        strNet = "失败";
                    }
            }
            catch (Exception ex)
            {
                // The log message appends the raw buffer as text, all but its last byte, so the
                // device record can be inspected after a parse failure.
                strNet = "异常:" + ex.Message;

                string message = "GetWeightFromScale 返回取重完整数据：" + strNet + Encoding.Default.GetString(buffer, 0, buffer.Length - 1);

                Log.WriteLog("WintecAnyPos", message, null);
            }
        }

        /// <summary>
        /// Sends the zero command. A return other than 240 is logged as failure, and exceptions are
        /// logged rather than thrown.
        /// </summary>
        public override void SendZero()
        {
            try
            {
                //返回 0 失败，返回 -16 成功 
                if (send_zero() != 240)
                {
                    Log.WriteLog("WintecAnyPos", "SendZero 返回清零状态：" + @"失败", null);
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("WintecAnyPos", "SendZero ：" + e, null);
            }
        }

        /// <summary>
        /// Passes rbuf unchanged to the native send_tare and logs any return other than 240 as
        /// failure.
        /// </summary>
        public override void SendTare(string rbuf)
        {
            try
            {
                //返回 0 失败，返回 -16 成功 
                if (send_tare(rbuf) != 240)
                {
                    Log.WriteLog("WintecAnyPos", "SendTare 返回去皮状态：" + @"失败", null);
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("WintecAnyPos", "SendTare ：" + e, null);
            }
        }

        /// <summary>
        /// Opens the cash drawer through OpenCashDrawerEx. As with the scale commands, only 240
        /// counts as success and anything else is logged.
        /// </summary>
        public override void OpenCashDrawer()
        {
            try
            {
                if (OpenCashDrawerEx() != 240)
                {
                    Log.WriteLog("WintecAnyPos_737", "OpenCashDrawer 返回钱箱状态：" + @"失败", null);
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("WintecAnyPos_737", "OpenCashDrawer ：" + e, null);
            }
        }
    }
}
