/*
 * Drives a PC scale through a separate connector program that ScaleInit starts and that listens on
 * local TCP port 9090 for short '#'-delimited text commands. Open connects and sends "#I#". Every
 * later operation goes through SendMessage, which writes one command, returns whatever reply bytes
 * arrive within a second, and records success or failure in Messages and Returns.
 * GetScaleReturnParams polls "#WD#" and parses the weight, stability and net fields. The two print
 * paths write text to a fixed GB2312 file and send its path with "#LP#", raising STOPTimer so
 * polling stays off the socket until printing finishes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.IO.Ports;
using System.Xml;
using System.Web;
using System.Net.Sockets;
using System.Threading;
namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// Inherits its status fields (Messages, Returns, IsStable, IsZero, IsSuttle and others) from
    /// CalulateWeight; the methods here set them, and callers read them after each call.
    /// </summary>
    public class DiBalCS1105 : CalulateWeight
    {
        /// <summary>
        /// The text after the '*' is this class's name.
        /// </summary>
        public static string ScaleNameType = "迪宝-CS1105-PC秤*DiBalCS1105";
        public static string ScaleTip = "1、对设置项无要求，选称即可\r\n注意：打印使用驱动打印，选择打印类型即可";

        /// <summary>
        /// Created by Open and shared by every command; SendMessage checks that it exists and is
        /// connected before writing.
        /// </summary>
        private Socket WorkingSocket;
        /// <summary>
        /// Set by Open after a successful connect; Close sends "#C#" only while it is true.
        /// </summary>
        public bool SocketConneted;
        /// <summary>
        /// While true, GetScaleReturnParams makes no "#WD#" exchange, so a print command has the
        /// socket to itself; both print methods raise it and lower it again after a final 150 ms
        /// sleep.
        /// </summary>
        public bool STOPTimer;


        public DiBalCS1105()
            : base()
        {
            this.IsPCPrint = true;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if any of these keys is already present, so the
        /// caller must pass a dictionary without them. btnRefWeight is the only control switched
        /// off.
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
            ControlParams.Add("Interval", "200");
        }


        /// <summary>
        /// Starts the connector executable only if it exists at its fixed path. If it is missing,
        /// nothing is started and the method still reports SUCCESS, so the failure shows up later
        /// when Open cannot connect. comParams is not read.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            string DiBalAppPath = "C:\\ScaleConnector\\ScaleConnector.exe";
            if (File.Exists(DiBalAppPath))
            {
                System.Diagnostics.Process.Start(DiBalAppPath);
            }
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

        }

        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            string Responsestring = string.Empty;
            try
            {
                WorkingSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                WorkingSocket.Connect("127.0.0.1", 9090);
                if (WorkingSocket.Connected)
                {
                    SocketConneted = true;
                    // Handshake; the reply is kept only for the error log and is not checked, and
                    // the reset that follows overrides any failure SendMessage recorded for it.
                    Responsestring = this.SendMessage("#I#");

                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                else
                {
                    SocketConneted = false;
                    Km_ScaleLog.WriteLog("DiBalCS1105的OpenSocket打开失败！", null, null);
                    Messages = "DiBalCS1105的OpenSocket打开失败！";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiBalCS1105的OpenSocket状态：", WorkingSocket.Connected.ToString(), null);
                Km_ScaleLog.WriteLog("DiBalCS1105的OpenSocket错误情况：", ex.ToString(), null);
                Km_ScaleLog.WriteLog("DiBalCS1105的OpenDevices状态：", Responsestring, null);
                Messages = "DiBalCS1105的Open打开异常！" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// Multiplies the price by 1000 and formats it with no decimals, so "12.5" becomes "12500"
        /// and the command "#IP#12500#". Convert.ToDecimal uses the current culture and throws on
        /// non-numeric text; this method has no try/catch, so that exception reaches the caller.
        /// </summary>
        public override void SendPriceCommandToScale(string priceParams)
        {
            //#IP#PRICE# PRICE单位公斤，格式0

            string CommandStr = "#IP#PRICE#";
            string value = (Convert.ToDecimal(priceParams) * 1000).ToString("0");
            string Command = CommandStr.Replace("PRICE", value);
            this.SendMessage(Command);

        }
        /// <summary>
        /// Synchronous request and reply. It clears Messages and Returns, sends the command as
        /// Encoding.Default bytes, and returns the reply text. It returns an empty string when not
        /// connected, on timeout or on any socket error, so an empty return always comes with
        /// Returns set to FAILED.
        /// </summary>
        public string SendMessage(string Message)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            Km_ScaleLog.WriteLog("DiBalCS1105", "SendMessage的SendMessage: " + Message + DateTime.Now.ToString(), null);
            string Responsestring = string.Empty;
            try
            {
                if (WorkingSocket != null && WorkingSocket.Connected)
                {
                    WorkingSocket.Send(Encoding.Default.GetBytes(Message));
                    // Busy-waits until at least one reply byte arrives, for up to one second. If
                    // the connector does not answer in that time, the command fails.
                    DateTime deadline = DateTime.Now.AddSeconds(1);
                    while (WorkingSocket.Available == 0)
                    {
                        if (DateTime.Now > deadline)
                        {
                            throw new TimeoutException("DiBalCS1105的SendMessage等待应答超时");
                        }
                        Thread.Sleep(1);
                    }
                    // Reads only the bytes already buffered when the first byte shows up. Any part
                    // of a reply that arrives later stays in the socket and is returned along with
                    // the next command's reply.
                    byte[] data = new byte[WorkingSocket.Available];
                    WorkingSocket.Receive(data);
                    Responsestring = Encoding.Default.GetString(data);
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                else
                {
                    Km_ScaleLog.WriteLog("DiBalCS1105的SendMessage连接Socket状态：", WorkingSocket.Connected.ToString(), null);
                    Messages = "DiBalCS1105的SendMessage连接Socket状态失败：" + WorkingSocket.Connected.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiBalCS1105的SendMessage命令：", Message, null);
                Km_ScaleLog.WriteLog("DiBalCS1105的SendMessage返回值：", Responsestring, null);
                Km_ScaleLog.WriteLog("DiBalCS1105的SendMessage错误情况：", ex.ToString(), null);
                Messages = "DiBalCS1105的SendMessage错误异常！" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            return Responsestring;
        }
        /// <summary>
        /// Polls one "#WD#" reply. Example: "#1#1250#1#300#" splits, with empty pieces dropped,
        /// into ["1","1250","1","300"], giving weight 1.25, stable, tareWeight 0.3, IsSuttle true
        /// and IsZero false. Weight and tareWeight start at 0 on every call. While STOPTimer is set
        /// they are reported as 0 and every flag keeps its previous value.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal tareWeight = 0;
            decimal Weight = 0;
            dictParams = new Dictionary<string, string>();

            if (!this.STOPTimer)
            {
                try
                {
                    //负值0是取重状态 1是风格 2是稳定状态 3净重
                    string responseStr = SendMessage("#WD#");
                    string[] result = responseStr.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                    // The first field must be "1" for the reply to be parsed. Fields 2 and 3 are
                    // indexed directly, so a reply with only two or three fields throws and is
                    // reported through the catch as FAILED. If the first field is not "1",
                    // IsStable keeps its old value, IsSuttle becomes false and IsZero becomes
                    // true.
                    if (result.Length > 1 && "1".Equals(result[0]))
                    {
                        int intWeight = 0;
                        if (int.TryParse(result[1], out intWeight))
                        {
                            // Field 1 is an integer in thousandths: 1250 gives 1.25. If it does
                            // not parse, Weight stays 0.
                            Weight = Convert.ToDecimal(intWeight / 1000d);
                        }
                        if ("1".Equals(result[2]))
                        {
                            IsStable = true;
                        }
                        else
                        {
                            IsStable = false;
                        }
                        int nettWeight = 0;
                        if (int.TryParse(result[3], out nettWeight))
                        {
                            // Field 3 is scaled the same way and reported to callers as the tare
                            // value.
                            tareWeight = Convert.ToDecimal(nettWeight / 1000d);
                        }
                    }
                    if (tareWeight > 0)
                    {
                        IsSuttle = true;
                    }
                    else
                    {
                        IsSuttle = false;
                    }
                    // Zero when the gross reading is 0, or when weight and tare cancel out, for
                    // example weight -0.3 with tare 0.3.
                    if (Weight == 0 || tareWeight + Weight == 0)
                    {
                        IsZero = true;
                    }
                    else
                    {
                        IsZero = false;
                    }
                }
                catch (Exception ex)
                {
                    Km_ScaleLog.WriteLog("DiBalCS1105的weight：", Weight.ToString("0.000"), null);
                    Km_ScaleLog.WriteLog("DiBalCS1105的tareWeight：", tareWeight.ToString("0.000"), null);
                    Km_ScaleLog.WriteLog("DiBalCS1105的GetScaleReturnParams错误情况：", ex.ToString(), null);
                    Messages = "DiBalCS1105的GetScaleReturnParams错误情况：" + ex.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }

            // Every key is written on every call, even after a failure or while polling is paused;
            // ErrorMessage is taken from MessageOut.
            dictParams.Add("IsStable", this.IsStable.ToString());
            dictParams.Add("IsZero", this.IsZero.ToString());
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            dictParams.Add("Weight", Weight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }
        /// <summary>
        /// Writes printInfo to the fixed file and sends its path with "#LP#", the same steps as
        /// PrintAction, but wrapped in STOPTimer. messageOut is always returned empty; errors go to
        /// Messages and Returns.
        /// </summary>
        public override void ScalePrintInfo(string[] comParams, string[] scaleParams, string printInfo, string[] printParams, out string messageOut)
        {
            Km_ScaleLog.WriteLog("DiBalCS1105", "ScalePrintInfo的PrintInfo:" + printInfo, null);
            STOPTimer = true;
            // Gives a poll that already passed the STOPTimer check time to finish its exchange
            // before the print command is sent on the same socket.
            Thread.Sleep(150);
            messageOut = string.Empty;
            try
            {
                string PrintInfoFile = "";
                PrintInfoFile = "C:/DiBalPrintInfo.txt";

                if (File.Exists(PrintInfoFile))
                {
                    // Deleting first means the append-mode writer below starts from an empty file,
                    // so the file holds only this print.
                    File.Delete(PrintInfoFile);
                }
                StreamWriter sw = new StreamWriter(PrintInfoFile, true, System.Text.Encoding.GetEncoding("gb2312"));
                sw.WriteLine(printInfo);
                sw.Flush();
                sw.Close();

                //#LP#填写完整的文件路径#
                string CommandStr = "#LP#FILE#";
                string Command = CommandStr.Replace("FILE", PrintInfoFile);
                this.SendMessage(Command);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiBalCS1105", "ScalePrintInfo的PrintInfo: " + printInfo, null);
                Km_ScaleLog.WriteLog("DiBalCS1105", "ScalePrintInfo错误情况：" + ex.ToString(), null);
                Messages = "DiBalCS1105ScalePrintInfo错误情况：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            Thread.Sleep(150);
            this.STOPTimer = false;

        }


        /// <summary>
        /// Sends "#WZ#". Only the exact reply "#0#" counts as a refusal. Any other non-empty reply
        /// keeps the SUCCESS set by SendMessage, and a timeout or socket error keeps its FAILED.
        /// </summary>
        public override void SendZero()
        {
            string OutStatus = string.Empty;
            try
            {
                OutStatus = this.SendMessage("#WZ#");

                if (OutStatus == "#0#")
                {
                    Km_ScaleLog.WriteLog("DiBalCS1105", "SendZero 返回清零状态：失败", null);
                    Messages = "DiBalCS1105SendZero返回清零状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiBalCS1105", "SendZero ：" + ex.ToString(), null);
                Messages = "DiBalCS1105SendZero:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// Converts the kilogram text to whole thousandths and sends "#TS#&lt;value&gt;#". For
        /// example, "1.25" gives 1250 and "#TS#1250#"; Convert.ToInt32 rounds halves to even, so
        /// "1.2345" gives 1234. "0.000", null and empty send nothing and leave Messages and Returns
        /// unchanged, while "0" is still sent.
        /// </summary>
        public override void SendTare(string rbuf)
        {
            string OutStatus = string.Empty;
            try
            {
                if (rbuf == "0.000" || string.IsNullOrEmpty(rbuf))
                {
                    return;
                }
                string wegith = Convert.ToInt32((Convert.ToDecimal(rbuf) * 1000)).ToString();
                //#TS#A#去皮信号启动
                string CommandStr = "#TS#A#";
                string Command = CommandStr.Replace("A", wegith);
                OutStatus = this.SendMessage(Command);

                if (OutStatus == "#0#")
                {
                    Km_ScaleLog.WriteLog("DiBalCS1105", "SendTare 返回去皮状态：失败", null);
                    Messages = "DiBalCS1105SendTare返回去皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiBalCS1105", "SendTare ：" + ex.ToString(), null);
                Messages = "DiBalCS1105SendTare:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// Sends "#TR#" without reading rbuf; a "#0#" reply is handled as in SendZero.
        /// </summary>
        public override void CleanTare(string rbuf)
        {
            string OutStatus = string.Empty;
            try
            {
                //#TR#去皮信号清除
                OutStatus = this.SendMessage("#TR#");

                if (OutStatus == "#0#")
                {
                    Km_ScaleLog.WriteLog("DiBalCS1105", "CleanTare 返回清皮状态：失败", null);
                    Messages = "DiBalCS1105CleanTare 返回清皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiBalCS1105", "CleanTare ：" + ex.ToString(), null);
                Messages = "DiBalCS1105CleanTare ：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// Sends "#CO#"; the reply is handled as in SendZero.
        /// </summary>
        public override void OpenCashDrawer()
        {
            string OutStatus = string.Empty;
            try
            {
                //#CO#钱箱打开
                OutStatus = this.SendMessage("#CO#");

                if (OutStatus == "#0#")
                {
                    Km_ScaleLog.WriteLog("DiBalCS1105", "OpenCashDrawer 返回钱箱状态：失败", null);
                    Messages = "DiBalCS1105OpenCashDrawer 返回钱箱状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiBalCS1105", "OpenCashDrawer ：" + ex.ToString(), null);
                Messages = "DiBalCS1105OpenCashDrawer ：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// Sends "#C#" only if Open has connected.
        /// </summary>
        public override  void Close()
        {
            try
            {
                if (this.SocketConneted)
                {
                    SendMessage("#C#");
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiBalCS1105的CloseSocket状态：", WorkingSocket.Connected.ToString(), null);
                Km_ScaleLog.WriteLog("DiBalCS1105的CloseSocket错误情况：", ex.ToString(), null);
                Messages = "DiBalCS1105的CloseSocket错误情况：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// The layout file path comes from printParams["PrintXmlName"]; a missing key throws
        /// KeyNotFoundException before polling is paused. XML load errors are caught below and
        /// reported as FAILED.
        /// </summary>
        public override void Print(Dictionary<string, string> printParams)
        {
            string PrintXmlName = printParams["PrintXmlName"].ToString();
            this.STOPTimer = true;
            Thread.Sleep(150);
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(PrintXmlName);
                XmlNodeList nodelist = doc.DocumentElement.GetElementsByTagName("ele");
                StringBuilder printInfo = new StringBuilder();
                // Each "ele" element is handled by its "row" attribute. "br" adds a blank line,
                // "QRCode" adds nothing, and any other value adds the element's text left-aligned
                // at width 56. Elements with empty text add nothing.
                foreach (XmlNode node in nodelist)
                {
                    string typeValue = ((XmlElement)node).GetAttribute("row").ToString();
                    string nodeValue = "";
                    switch (typeValue)
                    {
                        case "br":
                            // The FormatStr result is appended to printInfo as a blank line.
                            printInfo.Append(PrintHelp.FormatStr(" ", "left", 56, 0, true));
                            break;
                        case "QRCode":
                            break;

                        default:
                            nodeValue += ((XmlElement)node).InnerText;
                            break;
                    }
                    if (nodeValue != "")
                    {
                        printInfo.Append(PrintHelp.FormatStr(nodeValue, "left", 56, 0, true));
                    }
                }
                // Sent as one block while STOPTimer is still raised.
                PrintAction(printInfo.ToString());
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiBalCS1105", "ScalePrintInfo的PrintXmlName: " + PrintXmlName, null);
                Km_ScaleLog.WriteLog("DiBalCS1105", "ScalePrintInfo错误情况：" + ex.ToString(), null);
                Messages = "DiBalCS1105的ScalePrintInfo错误情况：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            Thread.Sleep(150);
            this.STOPTimer = false;
        }

        /// <summary>
        /// Does the same file write and "#LP#" command as ScalePrintInfo but does not pause polling
        /// itself; Print raises STOPTimer around this call. Exceptions from the file write go to
        /// the caller.
        /// </summary>
        public void PrintAction(string printInfo)
        {
            string PrintInfoFile = "";
            PrintInfoFile = "C:/DiBalPrintInfo.txt";

            if (File.Exists(PrintInfoFile))
            {
                File.Delete(PrintInfoFile);
            }
            StreamWriter sw = new StreamWriter(PrintInfoFile, true, System.Text.Encoding.GetEncoding("gb2312"));
            sw.WriteLine(printInfo);
            sw.Flush();
            sw.Close();

            //#LP#填写完整的文件路径#
            string CommandStr = "#LP#FILE#";
            string Command = CommandStr.Replace("FILE", PrintInfoFile);
            this.SendMessage(Command);
        }
    }
}
