/*
 * Drives a PC scale through the native pos_ad_dll.dll library instead of a serial port, so Open
 * and Close only reset status and all device work goes through P/Invoke calls.
 * GetScaleReturnParams asks the library to fill a 32-byte buffer, decodes a status byte and two
 * fixed-width weight fields from it, and returns them as strings in a dictionary. The tare, zero,
 * drawer and printer methods each forward one command, treat a return code of 0xF0 as success and
 * write any other outcome to Messages and Returns. Print reads an XML layout file, sends each
 * element to the library's text or bitmap routines, then feeds and optionally cuts the paper.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class ToledoISmartEvo : CalulateWeight
    {
        public ToledoISmartEvo()
        {          
            // IsPCPrint is set at construction, so it already holds before any other member of
            // this driver runs.
            this.IsPCPrint = true;
        }
        /// <summary>
        /// 显示界面控制组件
        /// </summary>
        /// <param name="ControlParams">控制参数</param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // These are the same keys as in the serial driver, but with the button panel, the tare
            // labels and the zero, tare and clear-tare commands switched on. As with any
            // Dictionary.Add, a key already in ControlParams throws ArgumentException.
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
        /// 返回运行参数
        /// </summary>
        /// <param name="返回参数内容"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Status is reset first; the branches below set FAILED only on a bad return code or an
            // exception.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            // 稳定状态
            decimal tareWeight = 0; //皮重
            decimal Weight = 0;
            // These locals have the same names as the inherited status flags and tareWeight and
            // hide them. This method therefore leaves the inherited fields unchanged, and only
            // WeightOut and the dictionary carry the reading out.
            bool IsStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;

            dictParams = new Dictionary<string, string>();
            int nRet = 0;
            // The library writes into this 32-byte buffer. The layout decoded below is a status
            // byte at [0], seven bytes of net weight text at [1..7], a separator at [8] and seven
            // bytes of tare text at [9..15].
            byte[] buf = new byte[32];
            string structStr = string.Empty;
            try
            {
                Km_ScaleLog.WriteLog("------------------------------", "");
                Km_ScaleLog.WriteLog("ToledoISmartEvo开始取重。", "");
                // The call blocks until the library returns. If pos_ad_dll.dll cannot be loaded,
                // DllNotFoundException is raised, and the catch below logs it.
                nRet = read_standard_stdcall(buf );
                Km_ScaleLog.WriteLog("ToledoISmartEvo读取成功。", "");
                if (buf.Length >= 18)
                {
                    // The return code selects the case: -2 means overload, -1 means underload,
                    // 0xF0 (240) means a valid reading, and anything else means failure.
                    if (-2 == nRet)
                    {
                        IsOverLoad = true;
                        // Beep sounds 1000 Hz for 100 ms and blocks for that time; on this path
                        // Weight stays 0 and Returns stays SUCCESS.
                        Beep(1000,100);
                    }
                    else if (-1 == nRet)
                    {
                        // The underload path matches the overload one: a beep, Weight 0, Returns
                        // SUCCESS, and only IsBelowLoad set.
                        IsBelowLoad = true;
                        Beep(1000, 100);
                    }
                    else if (0xF0 == nRet)
                    {
                        structStr = "成功--";

                        structStr += "\n State：";
                        // Bit 0 of the status byte is stability, bit 1 is zero and bit 2 is tare
                        // present. For example, 0x05 gives stable, non-zero and tare present, and
                        // 0x02 gives moving, zero and no tare.
                        byte stateData = buf[0];
                        if ((stateData & 0x01) == 0x01)
                        {
                            IsStable = true;
                            structStr += "稳定";
                        }
                        else
                        {
                            IsStable = false;
                            structStr += "动态";
                        }
                        if ((stateData & 0x02) == 0x02)
                        {
                            IsZero = true;
                            structStr += "零位";
                        }
                        else
                        {
                            IsZero = false;
                            structStr += "非零位";
                        }
                        if ((stateData & 0x04) == 0x04)
                        {
                            IsSuttle = true;
                            structStr += "有皮重";
                        }
                        else
                        {
                            IsSuttle = false;
                            structStr += "无皮重";
                        }

                        
                        // The fields are decoded with Encoding.Default, the system ANSI code page
                        // on .NET Framework, and the same seven-byte slices are parsed again
                        // below.
                        structStr += "\n Net_weight：" + System.Text.Encoding.Default.GetString(buf, 1, 7);
                        structStr += "\n FixSeparator：" + System.Text.Encoding.Default.GetString(buf, 8, 1);
                        structStr += "\n Tare_weight：" + System.Text.Encoding.Default.GetString(buf, 9, 7);

                        // Convert.ToDecimal uses the invariant culture and throws on text it cannot
                        // parse; that lands in the catch below with Returns set to -1 and Weight
                        // left at 0.
                        Weight = Convert.ToDecimal(System.Text.Encoding.Default.GetString(buf, 1, 7), CultureInfo.InvariantCulture);
                        // Convert.ToDecimal accepts leading spaces, so a tare field of "  0.150"
                        // gives 0.150. If only this parse throws, Weight keeps the net value
                        // already parsed when control reaches the catch.
                        tareWeight = Convert.ToDecimal(System.Text.Encoding.Default.GetString(buf, 9, 7), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Any other return code marks FAILED, and Weight and every flag stay at
                        // their defaults.
                        structStr = "失败";
                        Messages = "失败";
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }

                }
            }
            catch (Exception ex)
            {
                // The exception message replaces the text decoded above, so the log shows the
                // error followed by the raw buffer.
                structStr = "异常:"+ex.Message.ToString();
                // buf.Length - 1 is 31, so the log shows bytes 0 to 30 of the buffer as text.
                string exResult = "GetWeightFromScale 返回取重完整数据：" + structStr + System.Text.Encoding.Default.GetString(buf, 0, buf.Length - 1);
                Km_ScaleLog.WriteLog("ToledoISmartEvo", exResult);
                Messages = "ToledoISmartEvo:" + exResult;
                Returns = ScaleFunctionReturnValue.FAILED;
                //最后一位是结束符,需要去掉
            }
            // This line is reached on every path, so WeightOut and the dictionary are updated even
            // after a failure and hold 0 unless the net field was parsed first.
            Km_ScaleLog.WriteLog("ToledoISmartEvo解析成功返回数据：" + Weight.ToString(), "");
            //返回的值
            WeightOut = Weight;

            // The keys and their order match the serial driver, so a caller reads both drivers'
            // results the same way.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", Weight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 方法名：OpenPrinterInit 初始化打印机
        /// 功能描述：初始化打印机
        /// 参数：无
        /// 返回成功或失败
        /// </summary>
        /// <returns></returns>
        public override void OpenPrinterInit()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                //调用接口
                int ret = OpenPrinter();
                // 0xF0 is the library's success code here, as in every other wrapper in this
                // class; any other value becomes FAILED with no further detail.
                if (0xF0 != ret)
                {
                    Km_ScaleLog.WriteLog("ToledoISmartEvo", "OpenPrinterInit 返回打印状态：失败");
                    Messages = "ToledoISmartEvoOpenPrinterInit返回打印状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("ToledoISmartEvo", "OpenPrinterInit ：" + e.ToString());
                Messages = "ToledoISmartEvoOpenPrinterInit:" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 方法名：ClosePrinter 关闭打印机
        /// 功能描述：关闭打印机
        /// 参数：无
        /// 返回成功或失败
        /// </summary>
        /// <returns></returns>
        public override void ClosePrinter()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                //调用接口
                int ret = ClosePrinterEx();
                // Closing the printer follows the same pattern, and a failure here does not stop
                // later print calls from being attempted.
                if (0xF0 != ret)
                {
                    Km_ScaleLog.WriteLog("ToledoISmartEvo", "ClosePrinter 返回打印状态：失败");
                    Messages = "ToledoISmartEvoClosePrinter返回打印状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("ToledoISmartEvo", "ClosePrinter ：" + e.ToString());
                Messages = "ToledoISmartEvoClosePrinter:" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

        }

        /// <summary>
        /// 方法名：SendPreTare 预置去皮
        /// 功能描述：去皮
        /// 参数：去皮重量
        /// 参考示例：
        /// </summary> 
        /// <param name="str">状态名参数：去皮重量</param>
        public override void SendPreTare(string rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                byte[] buf = new byte[32];
                //调用接口
                int nRet = send_pre_tare(System.Text.Encoding.ASCII.GetBytes(rbuf));
                if (0xF0 != nRet)
                {
                    Km_ScaleLog.WriteLog("ToledoISmartEvo", "SendPreTare 返回去皮状态：失败");
                    Messages = "ToledoISmartEvoSendPreTare返回去皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }

            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("ToledoISmartEvo", "SendPreTare ：" + e.ToString());
                Messages = "ToledoISmartEvoSendPreTare:" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 方法名：SendTare 按键置数去皮
        /// 功能描述：去皮
        /// 参数：去皮重量
        /// 参考示例：
        /// </summary> 
        /// <param name="str">状态名参数：去皮重量</param>
        public override void SendTare(string rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                byte[] buf = new byte[32];
                //调用接口
                int nRet = set_tare_bykey(System.Text.Encoding.ASCII.GetBytes(rbuf));
                if (0xF0 != nRet)
                {
                    Km_ScaleLog.WriteLog("ToledoISmartEvo", "SendTare 返回去皮状态：失败");
                    Messages = "ToledoISmartEvoSendTare返回去皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }

            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("ToledoISmartEvo", "SendTare ：" + e.ToString());
                Messages = "ToledoISmartEvoSendTare:" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 方法名：CleanTare 清皮
        /// 功能描述：清除皮重
        /// 参数：两个数，数值一样
        /// 参考示例：CleanTare("a","a")
        /// </summary> 
        /// <param name="str">状态名参数：两个数，数值一样</param>
        public override void CleanTare(string rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                byte[] buf = new byte[32];
                //调用接口
                int nRet = clear_tare(System.Text.Encoding.ASCII.GetBytes(rbuf));
                if (0xF0 != nRet)
                {
                    Km_ScaleLog.WriteLog("ToledoISmartEvo", "CleanTare 返回清皮状态：失败");
                    Messages = "ToledoISmartEvoCleanTare返回清皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("ToledoISmartEvo", "CleanTare ：" + e.ToString());
                Messages = "ToledoISmartEvoCleanTare：" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 方法名：SendZero 清零
        /// 功能描述：置零
        /// 参数：无
        /// </summary> 
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                //调用接口
                int nRet = send_zero();
                if (0xF0 != nRet)
                {
                    Km_ScaleLog.WriteLog("ToledoISmartEvo", "SendZero 返回清零状态：失败");
                    Messages = "ToledoISmartEvoSendZero返回清零状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }

            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("ToledoISmartEvo", "SendZero ：" + e.ToString());
                Messages = "ToledoISmartEvoSendZero:" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        ///方法名：OpenCashDrawer 打开钱箱
        ///功能描述：打开钱箱
        ///参数：无
        ///参考示例：
        /// </summary>
        public override void OpenCashDrawer()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // The native call runs on a new thread, so this method returns at once with SUCCESS. A
            // failure is written to Messages and Returns later from that thread, possibly after
            // the caller has already read them.
            Thread mThread = new Thread(
            delegate ()
            {
                try
                {
                    //调用接口
                    int nRet = OpenCashDrawerEx();
                    if (0xF0 != nRet)
                    {
                        Km_ScaleLog.WriteLog("ToledoISmartEvo", "OpenCashDrawer 返回钱箱状态：失败");
                        Messages = "ToledoISmartEvoOpenCashDrawer返回钱箱状态：失败";
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                }
                catch (Exception e)
                {
                    Km_ScaleLog.WriteLog("ToledoISmartEvo", "OpenCashDrawer ：" + e.ToString());
                    Messages = "ToledoISmartEvoOpenCashDrawer:" + e.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            );
            // A new Thread is a foreground thread by default, so it keeps the process alive until
            // the drawer call returns.
            mThread.Start();
        }

        #region 00：20210713 打印方式比较特殊需要重写
        /// <summary>
        /// 电子秤打印方法
        /// 需要打印的内容
        /// </summary>
        /// <param name="printParams"></param>
        public override void Print(Dictionary<string, string> printParams)
        {
            // charWidth must parse as an int and PrintXmlName must name a loadable XML file. A
            // missing key, a bad number or a load error throws out of Print, since nothing here
            // catches it, and Messages and Returns are not touched.
            int char_width = int.Parse(printParams["charWidth"].ToString());
            string filename = printParams["PrintXmlName"].ToString();
            //深打印相关
            SetPrintContrast(5);//深打印
            XmlDocument xml = new XmlDocument();
            xml.Load(filename);
            // GetElementsByTagName returns every "ele" element at any depth under the root, in
            // document order.
            XmlNodeList root = xml.DocumentElement.GetElementsByTagName("ele");
            foreach (XmlNode node in root)
            {
                //输出节点的xml属性
                string row = (node as XmlElement).InnerText;
                string col = (node as XmlElement).GetAttribute("row").ToString();
                //输出节点个属性

                switch (col)
                {
                    // br prints charWidth spaces as a blank line; font size 23 and paper width 52
                    // are passed the same way on every text call.
                    case "br":
                        PrintTextByPaperWidth(new string(' ', char_width), 23, 52);
                        break;

                    case "QRCode":
                        // QrCode.bmp is looked up in the application base directory and printed at
                        // angle 0 only if it exists, so a missing file skips the element without
                        // error; the element text is not used in this case.
                        string qrCodeStr= AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                        if (File.Exists(qrCodeStr))
                        {
                            PrintBitmapFile(qrCodeStr, 0);
                        }
                        break;

                    // barcode gets no separate handling: its text prints like any other line.
                    case "barcode":
                        PrintTextByPaperWidth(row, 23, 52);
                        break;

                    default:
                        PrintTextByPaperWidth(row, 23, 52);
                        break;
                }

            }
            // Three blank lines follow the last element before the feed and the cut.
            PrintTextByPaperWidth(new string(' ', char_width), 23, 52);
            PrintTextByPaperWidth(new string(' ', char_width), 23, 52);
            PrintTextByPaperWidth(new string(' ', char_width), 23, 52);
            #region 切纸操作
            //切纸是否可用放在硬件的操作里面，调用的时候纠结和一次  
            //0 送纸一行，8 切纸
            BeginPrint(0);
            // Print_Cut is inherited and compared with the string "1", and any other value leaves
            // the paper uncut.
            if (this.Print_Cut == "1")
            {
                BeginPrint(8);
            }
            #endregion

        }
        #endregion

        /// <summary>
        /// Open 打开端口
        /// </summary>
        public override void Open()
        {
            // The library handles the connection, so no port is opened here and Open only resets
            // status.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// Close 关闭端口
        /// </summary>
        public override void Close()
        {
            // Close likewise releases nothing and only resets status.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// pos_ad_dll_DLLImport_read_baseinfo
        /// </summary>
        /// <param name="buf">buf</param>
        /// <returns>DLLImport结果</returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "read_baseinfo", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int read_baseinfo(byte[] buf);

        /// <summary>
        /// pos_ad_dll_DLLImport_read_standard_stdcall
        /// </summary>
        /// <param name="str">str</param>
        /// <returns>DLLImport结果</returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "read_standard_stdcall", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int read_standard_stdcall(byte[] str);

        /// <summary>
        /// EntryPointName
        /// </summary>
        /// <returns>DLLImport结果</returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "OpenPrinter", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int OpenPrinter();

        /// <summary>
        /// EntryPointName
        /// </summary>
        /// <returns>DLLImport结果</returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "ClosePrinterEx", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int ClosePrinterEx();

        /// <summary>
        /// EntryPointName
        /// </summary>
        /// <returns>DLLImport结果</returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "SetScaleType", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int SetScaleType(int scaleType);

        /// <summary>
        /// EntryPointName
        /// </summary>
        /// <returns>DLLImport结果</returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "BeginPrint", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int BeginPrint(int PrintType);

        /// <summary>
        /// EntryPointName
        /// </summary>
        /// <returns>DLLImport结果</returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "SetInvoiceParameter", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int SetInvoiceParameter(int HeaderReserveRows, int DataRows);

        /// <summary>
        /// EntryPointName
        /// </summary>
        /// <returns>DLLImport结果</returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "PrintText", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int PrintText(string str, int FontSize);

        /// <summary>
        /// EntryPointName
        /// </summary>
        /// <returns>DLLImport结果</returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "PrintTextByPaperWidth", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int PrintTextByPaperWidth(string str, int FontSize, int PaperWidth);

        /// <summary>
        /// EntryPointName
        /// </summary>
        /// <returns>DLLImport结果</returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "SetPrintContrast", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int SetPrintContrast(int Contrast);

        /// <summary>
        /// EntryPointName
        /// </summary>
        /// <returns>DLLImport结果</returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "PrintBitmapFile", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int PrintBitmapFile(string bmpFilePath, int LabelAngle);


        /// <summary>
        /// The byte arrays passed to these entry points are blittable, so the native side sees the
        /// array contents directly, and each call reports success as 0xF0.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "send_zero", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int send_zero();

        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "send_pre_tare", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int send_pre_tare(byte[] str);

        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "set_tare_bykey", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int set_tare_bykey(byte[] str);

        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "clear_tare", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int clear_tare(byte[] str);

        /// <summary>
        /// OpenCashDrawerEx is called from the worker thread started in OpenCashDrawer, not from
        /// the caller's thread.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("pos_ad_dll.dll", EntryPoint = "OpenCashDrawerEx", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int OpenCashDrawerEx();


        /// <summary>
        /// Beep takes a frequency in hertz and a duration in milliseconds and blocks until the tone
        /// ends.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern int Beep(int dw, int du);


        /// <summary>
        /// 静态属性 秤的类型名称
        /// </summary>
        public static string ScaleNameType = "托利多-ACS(iSmart)-PC秤*ToledoISmartEvo";
        /// <summary>
        /// 电子秤说明
        /// </summary>
        public static string ScaleTip = "1、对设置项无要求，选秤即可\r\n"
            + "注意：打印使用驱动打印，选择打印类型即可";

    }
}
