/*
 * Drives a scale-and-printer unit. Weighing, zeroing, taring and the cash drawer go through
 * functions exported by WintecAnyPos_T_L_L_15.dll, while receipts are written as raw bytes to a
 * SerialPort on COM4. GetScaleReturnParams turns the ANSI text returned by ReadWeight into status
 * flags and a weight, stores the weight in WeightOut and returns every value as a string in a new
 * dictionary. Each public operation first clears Messages and sets Returns to SUCCESS, then sets
 * FAILED with a message on a bad device code or a caught exception, so callers read those two
 * members after each call. Print needs OpenPrinterInit to have opened the port; ClosePrinter
 * closes it again.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// Messages, Returns, WeightOut, MessageOut, IsPCPrint, Print_Cut and SerialPortCurrentInstance
    /// are not declared in this class, so they come from CalulateWeight; the overrides below only
    /// set or read them.
    /// </summary>
    public class WintecAnyPos_T_L_L_15_T_L_L_15 : CalulateWeight
    {
        /// <summary>
        /// 该秤的名称：台衡_T-L-L-15/L-10B-PC秤*WintecAnyPos_T_L_L_15_T_L_L_15。
        /// </summary>
        public static string ScaleNameType = "台衡_T_L_L-15/L-10B-PC秤*WintecAnyPos_T_L_L_15_T_L_L_15";
        //说明
        public static string ScaleTip = "1、对设置项无要求，选秤即可,默认的取重为：COM4\r\n注意：打印使用指令打印，选择COM4";

        #region 称重DLL
        /// <summary>
        /// 电子称返回值
        /// </summary>
        public int returnValues;

        /// <summary>
        /// 返回称重数
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "ReadWeight", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern IntPtr ReadWeightPtr();
        #endregion
        #region 打印DLL
        /// <summary>
        /// 打开端口
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "OpenPrinter", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int OpenPrinter();

        /// <summary>
        /// 打印文字
        /// </summary>
        /// <param name="str"></param>
        /// <param name="FontSize"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "PrintText", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int PrintText(string str, int FontSize);
        /// <summary>
        /// 停止打印
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "ClosePrinterEx", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int ClosePrinterEx();
        /// <summary>
        /// 开始打印
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "BeginPrint", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int BeginPrint();


        /// <summary>
        /// 打印位图
        /// </summary>
        /// <param name="bmpFilePath"></param>
        /// <param name="LabelAngle"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "PrintBitmap", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int PrintBitmap(string bmpFilePath, int LabelAngle);

        /// <summary>
        /// 清零
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "SendZero", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int Send_Zero();

        /// <summary>
        /// 去皮
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "SendTare", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int Send_Tare();
        /// <summary>
        /// 打开钱箱
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "OpenCashBox", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int OpenCashBox();

        #endregion


        /// <summary>
        /// 构造函数
        /// </summary>
        public WintecAnyPos_T_L_L_15_T_L_L_15()
        {
            IsPCPrint = true;//1 驱动打印；false 打印机打印
        }

        /// <summary>
        /// 功能描述：增加秤与其他构件的显示控制。
        /// 参数：ControlParams：true-显示；flase-不显示、Interval-设置时间间隔（单位:毫秒）
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<String, String> ControlParams)
        {
            // Dictionary.Add throws ArgumentException on a key that is already present, so the
            // caller must pass a dictionary that does not yet hold these names. Every weight panel
            // and label and the zero, tare and clear-tare buttons are shown, the refresh-weight
            // button is hidden, and Interval is 100 ms.
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");
            ControlParams.Add("plZero", "true");
            ControlParams.Add("lblZero", "true");
            ControlParams.Add("plSuttle", "true");
            ControlParams.Add("lblSuttle", "true");
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "true");
            ControlParams.Add("lblNumTareWeight", "true");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "true");
            ControlParams.Add("Interval", "100");
        }


        /// <summary>
        /// 功能描述：读取秤的状态（清零、稳定、皮重）、毛重、净重、皮重。
        /// 参数/返回值：dictParams返回状态、毛重、净重、皮重...
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // The status is reset first so that a failure from an earlier call does not carry
            // over; any flag or weight the reply does not set stays false or zero.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // outTareWeight is not assigned anywhere below, so TareWeight is always reported as
            // "0.000".
            decimal outTareWeight = 0.0000M, outWeight = 0.0000M;
            // IsBelowLoad is not set by this method either, so it is always reported as False.
            bool IsStable = false, IsZero = false, IsSuttle = false, IsOverLoad = false, IsBelowLoad = false;
            dictParams = new Dictionary<string, string>();

            // This 32-byte array is replaced by the reply's bytes after the read; that byte count
            // is what the length test checks, and the catch logs the array.
            byte[] buffall = new byte[32];
            string outmsg = string.Empty;

            string weightInfo = string.Empty;
            try
            {
                // PtrToStringAnsi copies the ANSI text that the pointer from ReadWeight points to
                // into a managed string.
                weightInfo = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ReadWeightPtr());//读取称重
                buffall = Encoding.Default.GetBytes(weightInfo);//字符串转为byte[]类型

                // Overload is detected from an "OL" substring anywhere in the reply, independent
                // of the WGT: parsing, so it is reported even when no weight is parsed.
                if (weightInfo.Contains("OL"))
                {
                    IsOverLoad = true;
                }
                else
                {
                    IsOverLoad = false;
                }
                // Parsing needs at least 18 bytes and the WGT: marker. Otherwise nothing throws,
                // Returns stays SUCCESS, and the flags and the weight stay false and zero.
                if (buffall.Length >= 18 && weightInfo.Contains("WGT:"))
                {
                    weightInfo = weightInfo.Replace("WGT:", "");
                    // Once the marker is removed, the text before the first 'P' holds a
                    // one-character status code followed by the weight; the later pieces are not
                    // read. Example: a first piece "10.525" gives status '1' and weight 0.525.
                    string[] weightInfoArray = weightInfo.Split('P');
                    Km_ScaleLog.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendZero 5555：" + weightInfo);

                    outmsg = "成功--";
                    // Split always returns at least one element, so this branch runs whenever the
                    // marker matched.
                    if (weightInfoArray.Length > 0)
                    {
                        outmsg += "\n State：";
                        // Status codes: '1', '3' and '5' mean stable; only '3' means zero; '4' and
                        // '5' mean a tare is set. So '5' is stable with a tare, '4' is moving with
                        // a tare, and a code such as '2' leaves all three flags false.
                        if (weightInfoArray[0].Substring(0, 1) == "1" || weightInfoArray[0].Substring(0, 1) == "3" || weightInfoArray[0].Substring(0, 1) == "5") //判断称是否稳定
                        {
                            IsStable = true;
                            outmsg += "稳定";
                        }
                        else
                        {
                            IsStable = false;
                            outmsg += "动态";
                        }

                        if (weightInfoArray[0].Substring(0, 1) == "3")   //判断是否是零位
                        {
                            IsZero = true;
                            outmsg += "零位";
                        }
                        else
                        {
                            IsZero = false;
                            outmsg += "非零位";
                        }

                        if (weightInfoArray[0].Substring(0, 1) == "5" || weightInfoArray[0].Substring(0, 1) == "4") //判断是否有皮重
                        {
                            IsSuttle = true;
                            outmsg += "有皮重";
                        }
                        else
                        {
                            IsSuttle = false;
                            outmsg += "无皮重";
                        }

                        // Convert.ToDecimal uses the invariant culture and throws on blanks or
                        // letters, which leads into the catch with Returns = -1. An empty first
                        // field makes Substring(0, 1) throw the same way.
                        outWeight = Convert.ToDecimal(weightInfoArray[0].Substring(1), CultureInfo.InvariantCulture);   //先给毛重
                    }
                }
            }
            catch (Exception E)
            {
                // On any exception the weight stays 0 and Returns becomes FAILED. The message
                // carries the exception text plus the reply bytes, except the last one, decoded
                // back to text.
                outmsg = "异常:" + E.Message.ToString();
                string Str = "GetWeightFromScale 返回取重完整数据：" + outmsg + System.Text.Encoding.Default.GetString(buffall, 0, buffall.Length - 1);

                Km_ScaleLog.WriteLog("WintecAnyPos_T_L_L_15", Str);

                Messages = "WintecAnyPos_T_L_L_15" + Str;
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // WeightOut is written on both paths, so after a failed read it holds 0 rather than
            // the previous weight.
            WeightOut = outWeight;

            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // Format "f3" always gives three decimals in the current culture, so 0.5 becomes
            // "0.500". The flags are written as "True" or "False".
            dictParams.Add("Weight", outWeight.ToString("f3"));
            dictParams.Add("TareWeight", outTareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
        }





        /// <summary>
        /// 功能描述：清零。
        /// 参数/返回值：
        /// Messages：异常信息，返回为1，正常为空，异常则返回异常描述。
        /// Returns：返回代码，1正常、-1异常
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // The device call signals success with 240; any other value is logged and turned
                // into FAILED. An exception from the native call, such as a missing DLL or entry
                // point, is caught below.
                if (Send_Zero() != 240)
                {
                    Km_ScaleLog.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendZero 返回清零状态：失败");
                    Messages = "WintecAnyPos_T_L_L_15_T_L_L_15SendZero返回清零状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception Ex)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendZero ：" + Ex.ToString());
                Messages = "WintecAnyPos_T_L_L_15_T_L_L_15" + "SendZero：" + Ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 功能描述：称皮重处理。
        /// 参数/返回值：
        /// Messages：异常信息，返回为1，正常为空，异常则返回异常描述。
        /// Returns：返回代码，1正常、-1异常
        /// </summary>
        public override void SendTare(String rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Same 240 convention as SendZero. The rbuf argument is not passed to the device.
                if (Send_Tare() != 240)//去皮
                {
                    Km_ScaleLog.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendTare 返回去皮状态：失败");
                    Messages = "WintecAnyPos_T_L_L_15_T_L_L_15SendTare返回去皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception Ex)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendTare ：" + Ex.ToString());
                Messages = "WintecAnyPos_T_L_L_15_T_L_L_15" + "SendTare：" + Ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 功能描述：重新称皮重。
        /// 参数/返回值：
        /// Messages：异常信息，返回为1，正常为空，异常则返回异常描述。
        /// Returns：返回代码，1正常、-1异常
        /// </summary>
        public override void CleanTare(String rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // This sends the same native tare command as SendTare, so on this unit setting and
                // clearing the tare go through one call; rbuf is not used.
                if (Send_Tare() != 240)//去皮
                {
                    Km_ScaleLog.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "CleanTare 返回清皮状态：失败");
                    Messages = "WintecAnyPos_T_L_L_15_T_L_L_15CleanTare返回清皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception Ex)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "CleanTare ：" + Ex.ToString());
                Messages = "WintecAnyPos_T_L_L_15_T_L_L_15" + "CleanTare：" + Ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        #region 国双打印机相关功能
        /// <summary>
        /// 功能描述：打印机初始化，并验证是否正常。
        /// 返回值：Messages：异常信息，返回为1，正常为空，异常则返回异常描述。
        ///         Returns：返回代码，1正常、-1异常
        /// </summary>
        public override void OpenPrinterInit()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // The port and settings are fixed at COM4, 115200 baud, 8N1, as the ScaleTip says.
                // A new SerialPort is created only while none is open, so a port that is already
                // open is kept.
                if (SerialPortCurrentInstance == null || !SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance = new SerialPort("COM4", 115200, Parity.None, 8, StopBits.One);
                    SerialPortCurrentInstance.Open();
                }
                // Reports FAILED if the port is still not open after the attempt. An Open failure,
                // such as COM4 missing or in use, throws instead and lands in the catch.
                if (!SerialPortCurrentInstance.IsOpen)
                {
                    Km_ScaleLog.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "OpenPrinterInit 返回打印状态：失败");
                    Messages = "WintecAnyPos_T_L_L_15_T_L_L_15OpenPrinterInit 返回打印状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception Ex)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "OpenPrinterInit ：" + Ex.ToString());
                Messages = "WintecAnyPos_T_L_L_15_T_L_L_15" + "OpenPrinterInit：" + Ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 功能描述：打印机关闭。
        /// 参数：无
        /// 返回值：无
        /// </summary>
        public override void ClosePrinter()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // If OpenPrinterInit never created a port, SerialPortCurrentInstance is null here
                // and the resulting exception is reported as FAILED. A port that is already closed
                // is left as it is.
                if (SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Close();
                }
            }
            catch (Exception Ex)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "ClosePrinter ：" + Ex.ToString());
                Messages = "WintecAnyPos_T_L_L_15_T_L_L_15" + "ClosePrinter：" + Ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 功能描述：打印秤单功能。
        /// 参数/返回值：printParams：打印参数集合。
        /// 返回值：相关异常信息在该对象中返回。
        /// </summary>
        /// <param name="printParams"></param>
        public override void Print(Dictionary<string, string> printParams)
        {
            // A missing "PrintXmlName" key, an unreadable file or a closed port is caught and
            // reported through Messages and Returns.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
            byte[] WriteBuffer;
            string PrintXmlName = printParams["PrintXmlName"].ToString();
            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            // With XmlResolver set to null, loading does not fetch external DTDs or entities the
            // file refers to.
            xmldoc.XmlResolver = null;
            xmldoc.Load(PrintXmlName);//PrintOutBill.xml
            // Each <ele> element anywhere under the root is one output item, taken in document
            // order. Its row attribute picks the kind of output and its text is the content.
            foreach (System.Xml.XmlNode node in xmldoc.DocumentElement.GetElementsByTagName("ele"))
            {
                System.Xml.XmlElement printParamsElement = (System.Xml.XmlElement)node;
                string sRow = printParamsElement.GetAttribute("row");  //获取元素的属性值
                string s = printParamsElement.InnerText;
                // For QRCodeFile the element text is a bitmap path handed to the DLL's
                // PrintBitmap, and a blank path is skipped. The return code of PrintBitmap is not
                // checked, so a bitmap that does not print still leaves Returns at SUCCESS.
                if (sRow == "QRCodeFile")
                {
                    string BmpPath = printParamsElement.InnerText;
                    if (!String.IsNullOrWhiteSpace(BmpPath))
                    {
                        PrintBitmap(BmpPath, 0);
                    }
                }
                else if (sRow == "br") //换行
                {
                    // A br row emits only CRLF, so consecutive br elements produce blank lines.
                    SerialPortCurrentInstance.Write("\r\n");
                }
                else
                {
                    // Any other row, including an element without a row attribute (GetAttribute
                    // then returns an empty string), writes its text bytes followed by CRLF. An
                    // empty element therefore still produces an empty line.
                    WriteBuffer = Encoding.Default.GetBytes(s);
                    SerialPortCurrentInstance.Write(WriteBuffer, 0, WriteBuffer.Length);
                    SerialPortCurrentInstance.Write("\r\n");
                }
            }
            // The three-byte command is sent once, after every element, and only when Print_Cut is
            // exactly the string "1".
            if (Print_Cut == "1")
            {
                byte[] command = new byte[] { 29, 86, 1 };
                SerialPortCurrentInstance.Write(command, 0, command.Length);
            }
            }
            catch (Exception Ex)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "Print ：" + Ex.ToString());
                Messages = "WintecAnyPos_T_L_L_15_T_L_L_15" + "Print：" + Ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 功能描述：打开钱箱。
        /// 参数/返回值：
        /// Messages：异常信息，返回为1，正常为空，异常则返回异常描述。
        /// Returns：返回代码，1正常、-1异常
        /// </summary>
        public override void OpenCashDrawer()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Unlike the scale calls, which expect 240, the cash-drawer call treats 1 as
                // success.
                if (OpenCashBox() != 1)
                {
                    Km_ScaleLog.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "OpenCashDrawer 返回钱箱状态：失败");
                    Messages = "WintecAnyPos_T_L_L_15_T_L_L_15OpenCashDrawer 返回钱箱状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception Ex)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "OpenCashDrawer ：" + Ex.ToString());
                Messages = "WintecAnyPos_T_L_L_15_T_L_L_15" + "OpenCashDrawer：" + Ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        #endregion



        /// <summary>
        /// 初始化
        /// </summary>
        public override void Open()
        {
            // No device work happens here. The DLL is loaded on the first native call and the
            // printer port is opened by OpenPrinterInit, so this only resets the status.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
        }


        /// <summary>
        /// 关闭并回收内存
        /// </summary>
        public override void Close()
        {
            // The serial port is left open here; only ClosePrinter closes it.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
        }
    }
}
