/*
 * Drives a PC scale through native functions in RM5800PC.dll, each returning an int that this
 * class treats as success only when it equals 240. Open and Close just report success, and each
 * operation calls the DLL directly. GetScaleReturnParams decodes a 32-byte frame into status bits
 * plus weight and tare text. The zero, tare and cash-drawer methods each map one native call onto
 * Messages and Returns. The printing methods queue text with PrintText and then trigger output
 * with BeginPrint.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Xml;
using System.Web;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// Holds no instance state of its own; every method reads from or writes to the inherited
    /// status fields.
    /// </summary>
    public class DiGiRM5800 : CalulateWeight
    {
        public static string ScaleNameType = "寺岗RM-5800-PC秤*DiGiRM5800";
        public static string ScaleTip = "1、对设置项无要求，选秤即可\r\n注意：打印使用驱动打印，选择打印类型即可";

        /// <summary>
        /// Every import uses ANSI marshalling and stdcall. read_standard is handed a buffer to
        /// fill, PrintText receives already-encoded bytes, and string arguments are converted to
        /// ANSI by the marshaller.
        /// </summary>
        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int read_standard(Byte[] str);

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int OpenPrinter();

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int PrintText(Byte[] str, Int32 FontSize);

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int ClosePrinterEx();

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int BeginPrint(int PrintType);

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int PrintBitmap(string bmpFilePath, int LabelAngle);

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int send_zero();

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int send_tare(string rbuf);

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int OpenCashDrawerEx();

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int CutPaper();

        public DiGiRM5800()
            : base()
        {
            this.IsPCPrint = true;
        }


        /// <summary>
        /// No connection is opened here, because the DLL functions are called directly; this only
        /// resets the status to SUCCESS.
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// Dictionary.Add throws if any of these keys already exists. btnRefWeight is the only
        /// control switched off.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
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
        /// Reads one frame with read_standard and uses it only when the call returns 240. Byte 0
        /// holds status bits (0x01 stable, 0x02 zero, 0x04 reported as IsSuttle), bytes 1 to 7 hold
        /// the weight text and bytes 9 to 15 the tare text. Example: status 0x05 gives stable and
        /// IsSuttle true with zero false, and weight text "  1.250" parses to 1.250.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal tareWeight = 0;
            decimal weight = 0;
            Boolean boolStable = false;
            Boolean boolZero = false;
            Boolean boolSelling = false;
            // These two flags are never set below, so IsOverLoad and IsBelowLoad are always
            // reported as False.
            Boolean boolOverload =false;
            Boolean  boolBelowload= false;

            dictParams = new Dictionary<string, string>();

            int result = 0;
            Byte[] Buff = new Byte[32];
            String message = String.Empty; ;
            try
            {
                result = read_standard(Buff);
                // This is always true, since Buff is allocated at 32 bytes. Only result decides
                // whether the frame is used.
                if (Buff.Length >= 18)
                {
                    // Any other return value leaves weight and tare at 0 and every flag false, and
                    // marks the call FAILED.
                    if (result == 240)
                    {
                        Byte ScaleStatus = Buff[0];
                        if ((ScaleStatus & 0x01) == 0x01)
                            boolStable = true;                         
                        else
                            boolStable = false;
                        if ((ScaleStatus & 0x02) == 0x02)
                            boolZero = true;
                        else
                            boolZero = false;

                        if ((ScaleStatus & 0x04) == 0x04)
                            boolSelling = true;
                        else
                            boolSelling = false;

                        // Parses using the invariant culture. Text that is not numeric throws, the
                        // catch returns -1, and the weight stays 0.
                        weight = Convert.ToDecimal(Encoding.Default.GetString(Buff, 1, 7), System.Globalization.CultureInfo.InvariantCulture);
                        // If the weight text parses but the tare text throws, weight keeps its
                        // parsed value while the call is marked FAILED.
                        tareWeight = Convert.ToDecimal(Encoding.Default.GetString(Buff, 9, 7), System.Globalization.CultureInfo.InvariantCulture);

                        Messages = "";
                        Returns = ScaleFunctionReturnValue.SUCCESS;
                    }
                    else
                    {
                        Messages = "寺岗RM-5800-PC秤取重返回失败！";
                        Returns = ScaleFunctionReturnValue.FAILED;                    
                    }
                }
            }
            catch (Exception ex)
            {
                message = "异常:" + ex.Message.ToString();

                // Logs the first 31 bytes of the frame, decoded as text, after the exception
                // message.
                string Remark = "GetWeightFromScale 返回取重完整数据：" + message + System.Text.Encoding.Default.GetString(Buff, 0, Buff.Length - 1);
                Km_ScaleLog.WriteLog("DiGiRM5800", Remark, null);
                Messages = "寺岗RM-5800-PC秤取重异常：" + Remark;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            // WeightOut is updated on every call and is 0 after a failed read.
            this.WeightOut = weight;        
            dictParams.Add("IsStable", boolStable.ToString());
            dictParams.Add("IsZero", boolZero.ToString());
            dictParams.Add("IsSuttle", boolSelling.ToString());
            dictParams.Add("IsOverLoad", boolOverload.ToString());
            dictParams.Add("IsBelowLoad", boolBelowload.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }


        /// <summary>
        /// Succeeds only on 240, and on success Messages holds a confirmation text instead of
        /// staying empty.
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (send_zero() != 240)
                {
                    Km_ScaleLog.WriteLog("DiGiRM5800", "SendZero 返回清零状态：失败", null);
                    Messages = "DiGiRM5800SendZero返回清零状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                    return;
                }
                Messages = "清零成功！";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiGiRM5800", "SendZero ：" + ex.ToString(), null);
                Messages = "DiGiRM5800SendZero清零异常：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// rbuf is passed unchanged to the DLL as an ANSI string; no numeric conversion or empty
        /// check is done here.
        /// </summary>
        public override void SendTare(string rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {                
                if ( send_tare(rbuf) != 240)
                {
                    Km_ScaleLog.WriteLog("DiGiRM5800", "SendTare 返回去皮状态：失败", null);
                    Messages = "DiGiRM5800SendTare返回去皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                    return;
                }
                Messages = "去皮成功！";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiGiRM5800", "SendTare ：" + ex.ToString(), null);
                Messages = "DiGiRM5800SendTare去皮异常:" +ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// Clears tare with the same send_tare call as SendTare, so the effect depends on the rbuf
        /// text the caller passes.
        /// </summary>
        public override  void CleanTare(string rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {                
                if (send_tare(rbuf) != 240)
                {
                    Km_ScaleLog.WriteLog("DiGiRM5800", "CleanTare 返回清皮状态：失败", null);
                    Messages = "DiGiRM5800CleanTare返回清皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                    return;
                }

                Messages = "清皮成功!";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiGiRM5800", "CleanTare ：" + ex.ToString(), null);
                Messages = "DiGiRM5800CleanTare清皮异常："+ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }


        /// <summary>
        /// Wraps OpenPrinter: 240 means success, and any other value is logged and reported as
        /// FAILED.
        /// </summary>
        public override void OpenPrinterInit()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (OpenPrinter() != 240)
                {
                    Km_ScaleLog.WriteLog("DiGiRM5800", "OpenPrinterInit 返回打印状态：失败", null);
                    Messages = "DiGiRM5800OpenPrinterInit返回打印状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                    return;
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiGiRM5800", "OpenPrinterInit ：" + ex.ToString(), null);
                Messages = "DiGiRM5800OpenPrinterInit异常："+ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// Counterpart of OpenPrinterInit, wrapping ClosePrinterEx with the same 240 rule.
        /// </summary>
        public override void ClosePrinter()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (ClosePrinterEx() != 240)
                {
                    Km_ScaleLog.WriteLog("DiGiRM5800", "ClosePrinter 返回打印状态：失败", null);
                    Messages = "DiGiRM5800ClosePrinter返回打印状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                    return;
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiGiRM5800", "ClosePrinter ：" + ex.ToString(), null);
                Messages = "DiGiRM5800ClosePrinter异常："+ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// Prints printInfo as one block: PrintText queues it and BeginPrint(0) outputs it. A
        /// non-240 return or an exception is only logged; Messages and Returns are left unchanged,
        /// and messageOut is always empty.
        /// </summary>
        public override void ScalePrintInfo(string[] comParams, string[] scaleParams, string printInfo, string[] printParams, out string messageOut)
        {
            messageOut = string.Empty;
            int OutStatus = 0;
            int result = 0;
            string QRCode = string.Empty;

            int FontSize = 24;         
      
            Byte[] textByte = new Byte[40960];
            // A non-empty printParams must hold at least three entries, with numeric text at 0 and
            // 1. They are read outside the try, so bad input throws to the caller.
            if (printParams != null && printParams.Length > 0)
            {
                FontSize = Convert.ToInt32(printParams[0]);
                int LabelAngle = Convert.ToInt32(printParams[1]);
                if (!string.IsNullOrEmpty(printParams[2]))
                {
                    QRCode = printParams[2];
                }
            }
            // Overrides the size read from printParams, so text always goes out at size 9.
            FontSize = 9;
            // When no QR code value was given, appends six lines of seven spaces after the text.
            if (string.IsNullOrEmpty(QRCode))
            {
                printInfo = printInfo + "       \r\n       \r\n       \r\n       \r\n       \r\n       ";
            }
            // The trailing NUL byte ends the text for the native call.
            textByte = Encoding.Default.GetBytes(printInfo + "\0");
            try
            {
                OutStatus = PrintText(textByte, FontSize);
                result = BeginPrint(0);
                if (OutStatus != 240 || result != 240)
                {
                    Km_ScaleLog.WriteLog("DiGiRM5800", "寺岗PC电子秤打印失败",null);
                }
            }
            catch (Exception ex)
            {

                string outStr = string.Format("打印文本执行情况:打印文本设置执行:{0},打印文本打印执行:{1}", OutStatus, result).ToString();
                Km_ScaleLog.WriteLog("DiGiRM5800", "ScalePrintInfo " + outStr + ex.ToString(), null);
            }
        }

        /// <summary>
        /// Wraps OpenCashDrawerEx with the same 240 rule as the other native wrappers.
        /// </summary>
        public override void OpenCashDrawer()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (OpenCashDrawerEx() != 240)
                {
                    Km_ScaleLog.WriteLog("DiGiRM5800", "OpenCashDrawer 返回钱箱状态：失败", null);
                    Messages = "DiGiRM5800OpenCashDrawer返回钱箱状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                    return;
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiGiRM5800", "OpenCashDrawer ：" + ex.ToString(), null);
                Messages = "DiGiRM5800OpenCashDrawer异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// Reads charWidth and PrintXmlName from printParams, then sends each "ele" element of the
        /// XML layout to PrintText at size 8. After that come eight lines of charWidth spaces, then
        /// BeginPrint(0), then CutPaper. There is no try/catch, so a missing key, non-numeric
        /// charWidth, unreadable XML or DLL load failure throws to the caller. Return codes other
        /// than CutPaper's are ignored.
        /// </summary>
        public override void Print(Dictionary<string, string> printParams)
        {
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            string PrintXmlName = printParams["PrintXmlName"].ToString();

            byte[] TextByte = new Byte[40960];
            byte[] TextEnd = new Byte[40960];
            XmlDocument doc = new XmlDocument();
            doc.Load(PrintXmlName);
            XmlNodeList nodelist = doc.DocumentElement.GetElementsByTagName("ele");
            int FontSize=8;
            foreach (XmlNode node in nodelist)
            {
                string typeValue = ((XmlElement)node).GetAttribute("row").ToString();
                string nodeValue = "";
                switch (typeValue)
                {
                    case "br":
                        // For "br" rows, TextEnd is still the zero-filled 40960-byte buffer
                        // allocated above; it is replaced with spaces only after the loop.
                        PrintText(TextEnd, FontSize);
                        break;
                    case "QRCode":
                        break;
                    default:
                        nodeValue += ((XmlElement)node).InnerText;
                        break;
                }
                if (nodeValue != "" )
                {
                    // Element text is sent as Encoding.Default bytes; "QRCode" elements and
                    // elements with empty text send nothing.
                    PrintText(Encoding.Default.GetBytes(nodeValue), FontSize);
                }


            }
            // Example: charWidth 32 gives a 32-space line, which is sent eight times below.
            string endStrS = new string(' ', charWidth);
            TextEnd = Encoding.Default.GetBytes(endStrS);
            PrintText(TextEnd, FontSize);


            PrintText(TextEnd, FontSize);

            PrintText(TextEnd, FontSize);

            PrintText(TextEnd, FontSize);

            PrintText(TextEnd, FontSize);

            PrintText(TextEnd, FontSize);

            PrintText(TextEnd, FontSize);
            PrintText(TextEnd, FontSize);


            // BeginPrint outputs everything queued by the PrintText calls and CutPaper follows;
            // only CutPaper's status is logged.
            BeginPrint(0);
            int status = CutPaper();
            Km_ScaleLog.WriteLog("DiGiRM5800", "  CutPaper ：" + status.ToString(), null);
        }
    }
}
