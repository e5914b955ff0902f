/*
 * Wraps a native scale-and-printer library in which every call addresses device number 1. Open and
 * Close initialise and release the scale, and the inherited IsOpened flag tracks whether that
 * worked. GetScaleReturnParams reads state, weight and tare in one call, maps the state code onto
 * the inherited status flags, and then lets the base override produce the dictionary.
 * OpenPrinterInit and ClosePrinter initialise and release the printer side, and Print sends lines
 * described by an XML file. Every method except Print first resets Messages and Returns to
 * success.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class Bizerba_Scale : CalulateWeight
    {
        /// <summary>
        /// Display text whose part after the asterisk equals the class name.
        /// </summary>
        public static string ScaleNameType = "碧彩PC秤RIK系列*Bizerba_Scale";
        public static string ScaleTip = "1、选择秤即可\r\n        2、其他设置无要求\r\n        注意：打印使用指令打印，可根据情况自行选择";

        /// <summary>
        /// The imports use stdcall and default marshalling; each returns an int that the methods
        /// below treat as success when 0, and devno is passed as 1 in every call.
        /// </summary>
        [DllImport("BizScaleDLL.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int InitScale(int devno);

        [DllImport("BizScaleDLL.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int CloseScale(int devno);

        [DllImport("BizScaleDLL.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int GetStateWeightTare(int devno, ref int state, ref double weight, ref double tare);

        [DllImport("BizScaleDLL.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int Zero(int devno);

        [DllImport("BizScaleDLL.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int Tare(int devno);

        [DllImport("BizScaleDLL.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int InitPrinter(int devno);

        /// <summary>
        /// EntryPoint binds the ClosePrinter export under another name, so it does not clash with
        /// the ClosePrinter override below.
        /// </summary>
        [DllImport("BizScaleDLL.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "ClosePrinter")]
        private static extern int Close_Printer(int devno);

        /// <summary>
        /// With no CharSet given, str is marshalled as an ANSI string.
        /// </summary>
        [DllImport("BizScaleDLL.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int PrintText(int devno, string str, int FontSize, int fonttype, int fontstyle);

        [DllImport("BizScaleDLL.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int PrintImage(int devno, string filePath);

        public override void Open()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                Km_ScaleLog.WriteLog("Open()", "", null);
                // Only a 0 result from InitScale counts as opened; when the scale is already open,
                // no native call is made and the status is set to success.
                if (!this.IsOpened)
                    this.IsOpened = Bizerba_Scale.InitScale(1) == 0;
                if (!this.IsOpened)
                {
                    this.Messages = "BizScale打开端口失败！";
                    this.Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    this.Messages = "";
                    this.Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                Km_ScaleLog.WriteLog("Open() END", "", null);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("BizScale", "请求打开端口过程出错。错误原因：" + ex.Message, null);
                this.Messages = "BizScale请求打开端口过程出错。错误原因：" + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void Close()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // The result of CloseScale is not checked; IsOpened is cleared regardless.
                if (this.IsOpened)
                {
                    Bizerba_Scale.CloseScale(1);
                    this.IsOpened = false;
                    this.Messages = "";
                    this.Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("BizScale", "请求关闭端口过程出错。错误原因：" + ex.Message, null);
                this.Messages = "BizScale请求关闭端口过程出错。错误原因：" + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                double weight = 0.0;
                double tare = 0.0;
                int state = 0;
                int result = 0;
                // While not opened, InitScale is retried on every read and its result only logged;
                // IsOpened is left unchanged, so the retry repeats on each read until Open
                // succeeds.
                if (!this.IsOpened)
                {
                    Km_ScaleLog.WriteLog("设备未初始化，将重新初始化", "", null);
                    result = Bizerba_Scale.InitScale(1);
                    Km_ScaleLog.WriteLog("初始化结果：" + result.ToString(), "", null);
                }
                result = Bizerba_Scale.GetStateWeightTare(1, ref state, ref weight, ref tare);
                // WeightOut and IsZero are reset before each read, but IsStable, IsBelowLoad and
                // IsOverLoad keep their previous values when the call fails.
                this.WeightOut = decimal.Zero;
                this.IsZero = false;
                if (result == 0)
                {
                    this.WeightOut = Convert.ToDecimal(weight);
                    // State code mapping: 4 is the only code that makes IsStable false, 3 sets
                    // IsZero, 2 IsBelowLoad and 5 IsOverLoad. For example, state 3 makes IsStable
                    // and IsZero true, and state 4 makes all four false.
                    this.IsStable = state != 4;
                    this.IsZero = state == 3;
                    this.IsBelowLoad = state == 2;
                    this.IsOverLoad = state == 5;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("BizScale", "取重错误。错误原因：\n错误原因：" + ex.Message, null);
                this.Messages = "BizScale取重错误。错误原因：" + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            // The base override fills dictParams; afterwards Messages and Returns are forced to
            // success, so an error caught above shows only in the log.
            base.GetScaleReturnParams(out dictParams);
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        public override void SendZero()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A 0 result from Zero is success; any other code sets FAILED with a fixed
                // message.
                if (Bizerba_Scale.Zero(1) == 0)
                {
                    this.Messages = "";
                    this.Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                else
                {
                    this.Messages = "置零失败！";
                    this.Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                this.Messages = "BizScale清零失败:" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void SendTare(string str)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (Bizerba_Scale.Tare(1) == 0)
                {
                    this.Messages = "";
                    this.Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                else
                {
                    this.Messages = "去皮失败！";
                    this.Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception ex)
            {
                this.Messages = "BizScale去皮失败:" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void Print(Dictionary<string, string> printParams)
        {
            // Print has no try block: a missing charWidth or PrintXmlName key, a non-numeric
            // charWidth or an unreadable XML file throws to the caller, and the status members are
            // not reset.
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            string filename = printParams["PrintXmlName"].ToString();
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // while loading.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(filename);
            // GetElementsByTagName returns every ele element below the root, at any depth, in
            // document order, and each one causes at most one native print call whose result is
            // not checked.
            foreach (XmlNode elementsByTagName in xmlDocument.DocumentElement.GetElementsByTagName("ele"))
            {
                string attribute = ((XmlElement)elementsByTagName).GetAttribute("row");
                string innerText = ((XmlElement)elementsByTagName).InnerText;
                // The row attribute picks the output: QRCodeFile prints the image whose path is
                // the element text, and is skipped when the text is blank. br prints charWidth
                // spaces, for example 32 spaces for a charWidth of 32. Anything else, including a
                // missing attribute (which GetAttribute returns as an empty string), prints the
                // element text, with the same fixed font arguments.
                if (attribute == "QRCodeFile")
                {
                    string filePath = ((XmlElement)elementsByTagName).InnerText;
                    if (!string.IsNullOrWhiteSpace(filePath))
                        Bizerba_Scale.PrintImage(1, filePath);
                }
                else if (attribute == "br")
                    Bizerba_Scale.PrintText(1, new string(' ', charWidth), 37, 0, 0);
                else
                    Bizerba_Scale.PrintText(1, innerText, 37, 0, 0);
            }
        }

        public override void OpenPrinterInit()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            int result = -1;
            try
            {
                // A non-zero InitPrinter result is logged with its code and returns early as
                // FAILED.
                result = Bizerba_Scale.InitPrinter(1);
                if (result != 0)
                {
                    Km_ScaleLog.WriteLog("BizScale", "OpenPrinterInit 返回打印状态：失败" + result.ToString(), null);
                    this.Messages = "BizScaleOpenPrinterInit 返回打印状态：失败" + result.ToString();
                    this.Returns = ScaleFunctionReturnValue.FAILED;
                    return;
                }
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("BizScale", "OpenPrinterInit ：" + ex.ToString(), null);
                this.Messages = "BizScaleOpenPrinterInit:" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void ClosePrinter()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            int result = -1;
            try
            {
                // Calls the native ClosePrinter export through its renamed binding; a non-zero
                // code is written to the log with the code.
                result = Bizerba_Scale.Close_Printer(1);
                if (result != 0)
                {
                    Km_ScaleLog.WriteLog("BizScale", "ClosePrinter 返回打印状态：失败" + result.ToString(), null);
                    this.Messages = "BizScaleClosePrinter返回打印状态：失败" + result.ToString();
                    this.Returns = ScaleFunctionReturnValue.FAILED;
                }
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("BizScale", "ClosePrinter ：" + ex.ToString(), null);
                this.Messages = "BizScaleClosePrinter ：" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
    }
}
