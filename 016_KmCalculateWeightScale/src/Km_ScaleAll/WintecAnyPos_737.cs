/*
 * Drives a PC scale and its receipt printer through pos_ad_dll_zhongkenew.dll. Open maps PortName
 * to a number and opens the native port once, tracked by IsOpened, which Close uses to decide
 * whether to close it. GetScaleReturnParams reads a text record, handles overload and underload
 * markers, and otherwise parses the status character, the weight before 'P' and the tare after it
 * into a string dictionary. Print builds a receipt from an XML file's "ele" elements and then
 * starts printing once. Every method except Print and the constructor resets Messages and Returns
 * first and sets FAILED on a non-240 code or an exception.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class WintecAnyPos_737 : CalulateWeight
    {

        /// <summary>
        /// 秤和打印机类型
        /// </summary>
        public static string ScaleNameType = "中科英泰-PC秤-S373*WintecAnyPos_737";

        /// <summary>
        /// 默认配置说明
        /// </summary>
        public static string ScaleTip = "1. 该PC秤默认端口COM6；\r\n2. 打印小票请选择打印机“TT-S373[中科英泰PC秤自带打印机]”\r\n   打印机默认端口COM2；";

        /// <summary>
        /// Holds the code from the most recent read_standard call and is overwritten on every read.
        /// It is kept even when the code is not 240.
        /// </summary>
        public int returnValues = 0;

        /// <summary>
        /// Takes a port number and baud rate and reports success as a bool, not as the 240 code
        /// used by the other calls.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"pos_ad_dll_zhongkenew.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern bool OpenADCom(int com, int baudrate);

        [System.Runtime.InteropServices.DllImport(@"pos_ad_dll_zhongkenew.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern void CloseADCom();

        /// <summary>
        /// The native reader writes into a StringBuilder of 256 characters. The rest of the class
        /// assumes a text record of at least 16 characters.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"pos_ad_dll_zhongkenew.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int read_standard(System.Text.StringBuilder str);

        /// <summary>
        /// The text is marshalled as an ANSI string. The last two calls use a different argument
        /// form from the WintecAnyPos.dll versions: a string here and no argument for BeginPrint.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"pos_ad_dll_zhongkenew.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int PrintText(string str, int FontSize);

        [System.Runtime.InteropServices.DllImport(@"pos_ad_dll_zhongkenew.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int BeginPrint();

        [System.Runtime.InteropServices.DllImport(@"pos_ad_dll_zhongkenew.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int PrintBitmapFile(string bmpFilePath, int LabelAngle);

        [System.Runtime.InteropServices.DllImport(@"pos_ad_dll_zhongkenew.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int send_zero();

        [System.Runtime.InteropServices.DllImport(@"pos_ad_dll_zhongkenew.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int send_tare(string rbuf);

        [System.Runtime.InteropServices.DllImport(@"pos_ad_dll_zhongkenew.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int clear_tare(string rbuf);

        [System.Runtime.InteropServices.DllImport(@"pos_ad_dll_zhongkenew.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int OpenCashDrawerEx();

        [System.Runtime.InteropServices.DllImport(@"pos_ad_dll_zhongkenew.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int CutPaper(int i);

        /// <summary>
        /// 构造
        /// </summary>
        public WintecAnyPos_737()
        {
            IsPCPrint = true;
        }

        /// <summary>
        /// 打开端口--继承实现
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // An open port is not reopened. Close clears IsOpened, which allows a later Open.
                if (!IsOpened)
                {
                    int p = 0;

                    // Matching ignores case, so "com6" gives 6. Names outside COM1–COM9, such as
                    // "COM10", leave p at 0, and 0 is passed to OpenADCom.
                    switch (PortName.ToUpper())
                    {
                        case "COM1":
                            p = 1;
                            break;
                        case "COM2":
                            p = 2;
                            break;
                        case "COM3":
                            p = 3;
                            break;
                        case "COM4":
                            p = 4;
                            break;
                        case "COM5":
                            p = 5;
                            break;
                        case "COM6":
                            p = 6;
                            break;
                        case "COM7":
                            p = 7;
                            break;
                        case "COM8":
                            p = 8;
                            break;
                        case "COM9":
                            p = 9;
                            break;

                    }

                    // IsOpened mirrors the result, so a failed open leaves it false and the next
                    // Open call tries again.
                    bool state = OpenADCom(p, this.BaudRate);
                    IsOpened = state;
                    if (!state)
                    {
                        Messages = "中科英泰-PC秤-S373请求打开端口失败：" + p.ToString() + this.BaudRate;
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                    // The open result is logged on every attempt, success or failure.
                    Km_ScaleLog.WriteLog(String.Format("\n请求打开端口：{0}", state), "", null);
                }
            }
            catch (Exception j)
            {
                Km_ScaleLog.WriteLog("\n请求打开端口过程出错。\n错误原因：" + j.Message, "", null);
                Messages = "中科英泰-PC秤-S373请求打开端口过程出错：" + j.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }


        /// <summary>
        /// 关闭端口--继承实现
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // CloseADCom is only called for a port this instance marked open, so a second
                // Close does nothing.
                if (IsOpened)
                {
                    CloseADCom();
                    IsOpened = false;
                }
            }
            catch (Exception f)
            {
                Km_ScaleLog.WriteLog("\n请求关闭端口过程出错。\n错误原因：" + f.Message, "", null);
                Messages = "中科英泰-PC秤-S373请求关闭端口过程出错：" + f.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 取得称重状态、重量信息
        /// </summary>
        /// <param name="dictParams">返回包含状态信息、称重信息的集合</param>
        /// <remarks>返回重量、皮重信息</remarks>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal VTareWeight = 0;//皮重
            decimal VWeight = 0;//毛重
            bool IsStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;
            string logStr = string.Empty;
            dictParams = new Dictionary<string, string>();
            // The capacity of 256 is the size the native reader writes into.
            System.Text.StringBuilder str = new System.Text.StringBuilder(256);

            try
            {
                // Each raw read is logged with its code before any checks.
                returnValues = read_standard(str);
                Km_ScaleLog.WriteLog("read_standard " + returnValues + " content " + str, "", null);
                // Both branches parse the text the same way. A non-240 code only adds an error
                // message, and Returns stays SUCCESS unless the text itself is short or cannot be
                // parsed.
                if (returnValues != 240)
                {
                    Km_ScaleLog.WriteLog("取重异常，错误码 " + returnValues, "", null);
                    this.Messages = "取重异常，错误码:" + returnValues;

                    string weightText = str?.ToString();
                    // A record shorter than 16 characters sets FAILED and leaves the weights at 0.
                    if (string.IsNullOrEmpty(weightText) || weightText.Length < 16)
                    {
                        Km_ScaleLog.WriteLog("取重异常，返回结果长度与预期不符:  " + weightText.Length, "", null);
                        this.Messages = "取重异常，返回结果与预期不符:" + weightText;
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                    else if (weightText.Contains("OL"))
                    {
                        // "OL" is tested before "UL", so a text holding both reports overload. The
                        // weight is set to the marker value 999 and the tare stays 0.
                        IsOverLoad = true;
                        VWeight = 999;
                        Km_ScaleLog.WriteLog("取重 超载  ", "", null);
                    }
                    else if (weightText.Contains("UL"))
                    {
                        // Underload sets the weight to -999, which the dictionary reports as
                        // "-999.000".
                        IsBelowLoad = true;
                        VWeight = -999;
                        Km_ScaleLog.WriteLog("取重 欠载  ", "", null);
                    }
                    else
                    {
                        // The weight is the text between index 1 and 'P'. Example: "1  1.250P
                        // 0.000" has 'P' at 8, so Substring(1, 7) is "  1.250", giving 1.250. The
                        // 7 characters after 'P', "  0.000", give a tare of 0.
                        VWeight = decimal.Parse(weightText.Substring(1, weightText.IndexOf('P') - 1).Replace(" ", ""), CultureInfo.InvariantCulture); ;
                        VTareWeight = decimal.Parse(weightText.Substring(weightText.IndexOf('P') + 1, 7).Replace(" ", ""), CultureInfo.InvariantCulture);
                        // The status is the first character. In the example above it is "1", so
                        // the reading is stable, not zero and carries no tare.
                        string status = weightText.Substring(0, 1);

                        // Only the odd digits 1, 3, 5 and 7 mark a stable reading. "0" or any
                        // other character leaves IsStable false.
                        if (status == "1" || status == "3" || status == "5" || status == "7")
                        {
                            IsStable = true;
                        }

                        // Status 7 forces the weight to 0 whatever was parsed, so IsZero below
                        // becomes true as well.
                        if (status == "7")
                        {
                            VWeight = 0;
                        }

                        if (VWeight == 0)
                        {
                            IsZero = true;
                        }

                        // IsSuttle here is derived from the tare, not read from a flag: a tare that
                        // is set means a net weight.
                        if (VTareWeight > 0)
                        {
                            IsSuttle = true;
                        }
                    }


                }
                else
                {
                    // The success branch repeats the same checks and parsing, without the
                    // error-code message.
                    string weightText = str?.ToString();

                    if (string.IsNullOrEmpty(weightText) || weightText.Length < 16)
                    {
                        Km_ScaleLog.WriteLog("取重异常，返回结果长度与预期不符:  " + weightText.Length, "", null);
                        this.Messages = "取重异常，返回结果与预期不符:" + weightText;
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                    else if (weightText.Contains("OL"))
                    {
                        IsOverLoad = true;
                        VWeight = 999;
                        Km_ScaleLog.WriteLog("取重 超载  ", "", null);
                    }
                    else if (weightText.Contains("UL"))
                    {
                        IsBelowLoad = true;
                        VWeight = -999;
                        Km_ScaleLog.WriteLog("取重 欠载  ", "", null);
                    }
                    else
                    {
                        // Text without 'P' makes IndexOf return -1, so Substring(1, -2) throws and
                        // the catch sets FAILED. A tare field shorter than 7 characters throws
                        // after the weight is already set, and that weight is still reported.
                        VWeight = decimal.Parse(weightText.Substring(1, weightText.IndexOf('P') - 1).Replace(" ", ""), CultureInfo.InvariantCulture); ;
                        VTareWeight = decimal.Parse(weightText.Substring(weightText.IndexOf('P') + 1, 7).Replace(" ", ""), CultureInfo.InvariantCulture);
                        string status = weightText.Substring(0, 1);

                        if (status == "1" || status == "3" || status == "5" || status == "7")
                        {
                            IsStable = true;
                        }

                        if (status == "7")
                        {
                            VWeight = 0;
                        }

                        if (VWeight == 0)
                        {
                            IsZero = true;
                        }

                        if (VTareWeight > 0)
                        {
                            IsSuttle = true;
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                logStr = "异常:" + ex.Message.ToString();
                Km_ScaleLog.WriteLog("WintecAnyPos_737", logStr, null);
                this.Messages = "WintecAnyPos_737" + logStr;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            // WeightOut gets the same value as "Weight", including the 999 and -999 markers.
            this.WeightOut = VWeight;//返回计算好值

            dictParams.Add("IsStable", IsStable.ToString()); //稳定
            dictParams.Add("IsZero", IsZero.ToString());//零位
            dictParams.Add("IsSuttle", IsSuttle.ToString());//净重状态
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());//超载
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());//欠载
            dictParams.Add("Weight", VWeight.ToString("f3"));//毛重
            dictParams.Add("TareWeight", VTareWeight.ToString("f3"));//皮重
            dictParams.Add("ErrorMessage", this.MessageOut);
            // ReturnValue repeats the Weight text.
            dictParams.Add("ReturnValue", VWeight.ToString("f3"));
            Km_ScaleLog.WriteLog("Weight ", VWeight.ToString("f3"), null);

        }

        /// <summary>
        /// 置零--继承实现
        /// </summary>
        public override void SendZero()
        {
            this.Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (send_zero() != 240)
                {
                    Km_ScaleLog.WriteLog("WintecAnyPos_737", "SendZero 返回清零状态：失败", null);
                    this.Messages = "WintecAnyPos_737SendZero返回清零状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_737", "SendZero ：" + e.ToString(), null);
                this.Messages = "WintecAnyPos_737SendZero：" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

        }

        /// <summary>
        /// 去皮--继承实现
        /// </summary>
        public override void SendTare(string rbuf)
        {
            this.Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (send_tare(rbuf) != 240)
                {
                    Km_ScaleLog.WriteLog("WintecAnyPos_737", "SendTare 返回去皮状态：失败", null);
                    this.Messages = "WintecAnyPos_737SendTare返回去皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_737", "SendTare ：" + e.ToString(), null);
                this.Messages = "WintecAnyPos_737SendTare：" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 清皮--继承实现
        /// </summary>
        public override void CleanTare(string rbuf)
        {
            this.Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // rbuf is ignored. clear_tare is always sent "0.000".
                if (clear_tare("0.000") != 240)
                {
                    Km_ScaleLog.WriteLog("WintecAnyPos_737", "CleanTare 返回清皮状态：失败", null);
                    this.Messages = "WintecAnyPos_737CleanTare返回清皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_737", "CleanTare ：" + e.ToString(), null);
                this.Messages = "WintecAnyPos_737CleanTare：" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// PC称-打印界面
        /// </summary>
        /// <param name="printParams">
        /// {charWidth}{PrintXmlName}
        /// </param>
        public override void Print(Dictionary<string, string> printParams)
        {
            // There is no try here. A missing "charWidth" or "PrintXmlName" key, a non-numeric
            // width or an unreadable XML file throws to the caller, and Messages and Returns are
            // not reset.
            int charWidth = int.Parse(printParams["charWidth"].ToString());

            string xmlFilePath = printParams["PrintXmlName"].ToString();
            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            xmldoc.Load(xmlFilePath);
            // Elements print in document order. The "row" attribute picks how each one is printed.
            System.Xml.XmlNodeList nodeList = xmldoc.DocumentElement.GetElementsByTagName("ele");
            foreach (System.Xml.XmlNode node in nodeList)
            {
                string rowIndex = ((System.Xml.XmlElement)node).GetAttribute("row");

                string aa = ((System.Xml.XmlElement)node).InnerText;
                // The element text is a bitmap file path, printed at angle 0. A blank path prints
                // nothing.
                if (rowIndex == "QRCodeFile")
                {
                    string filePath = ((System.Xml.XmlElement)node).InnerText;
                    if (!string.IsNullOrWhiteSpace(filePath))
                    {
                        PrintBitmapFile(filePath, 0);
                    }

                }
                else if (rowIndex == "br")
                {
                    // A "br" row sends two runs of charWidth spaces. Example: a width of 32 sends
                    // 64 spaces, which may wrap into blank lines depending on the printer width.
                    PrintText(new string(' ', charWidth), 0);
                    PrintText(new string(' ', charWidth), 0);
                }
                else
                {
                    // Any other row, including one with no "row" attribute, prints its text
                    // followed by a line break.
                    PrintText(aa, 0);
                    PrintText("\r\n", 0);
                }
            }
            // The text is queued first and BeginPrint runs once after the loop. No native return
            // code in Print is checked.
            BeginPrint();

            // The paper is cut only when Print_Cut is exactly "1".
            if (this.Print_Cut == "1")
            {
                CutPaper(1);
            }
        }

        /// <summary>
        /// 钱箱打开
        /// </summary>
        public override void OpenCashDrawer()
        {
            this.Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // A code other than 240 from the drawer call sets FAILED, and an exception does
                // the same.
                if (OpenCashDrawerEx() != 240)
                {
                    Km_ScaleLog.WriteLog("WintecAnyPos_737", "OpenCashDrawer 返回钱箱状态：失败", null);
                    this.Messages = "WintecAnyPos_737OpenCashDrawer返回钱箱状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_737", "OpenCashDrawer ：" + e.ToString(), null);
                this.Messages = "WintecAnyPos_737OpenCashDrawer：" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
    }
}
