/*
 * Wraps a native scale library through P/Invoke. Open and Close call its init and close entry
 * points, guarded by IsOpened. GetScaleReturnParams asks the library for the current weight and a
 * state code, maps that code to the stable, zero, below-load and overload flags, and leaves
 * filling the result dictionary to the base class. Zero and tare call the library directly.
 * Printing uses its text, bitmap and print calls, with separate methods that open and close the
 * printer connection. Most methods catch exceptions and report the outcome through Messages and
 * Returns; Print has no catch.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class BiCai_XC800:CalulateWeight
    {
        #region 引出DLL函数和变量
        /// <summary>
        /// Every import uses stdcall. A missing DLL or entry point surfaces as an exception on the
        /// first call, which the calling method's catch, where it has one, reports as FAILED.
        /// </summary>
        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int InitScale();
        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int CloseScale();
        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int GetCurrentWeightAndState(ref double curWeight, ref int state);
        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int ZeroScale();

        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int SetTare();

        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int InitPrinter();

        /// <summary>
        /// Imported under another C# name because the ClosePrinter override below has the same
        /// parameter list.
        /// </summary>
        [DllImport("BiCai.dll", EntryPoint = "ClosePrinter", CallingConvention = CallingConvention.StdCall)]
        private static extern int Close_Printer();

        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int PrintText(string str, int FontSize);

        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int BeginPrint(int PrintType);

        [DllImport("BiCai.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int PrintBitmap(string filePath);
        #endregion

        public static string ScaleNameType = "碧彩-XC-800-PC秤*BiCai_XC800";
        public static string ScaleTip = "1、选择秤即可\r\n        2、其他设置无要求\r\n        3、安装路径不能带中文\r\n        注意：打印使用指令打印，可根据情况自行选择";

        public BiCai_XC800()
        {
            IsPCPrint = true;
        }
        /// <summary>
        /// 打开称重端口
        /// </summary>
        public override void Open()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // InitScale runs only when the scale is not already open. A result of 0 counts as
                // success; any other value leaves IsOpened false and reports FAILED.
                if (!this.IsOpened)
                {
                    int returns = InitScale();
                    this.IsOpened = returns == 0;
                }
                if (!this.IsOpened)
                {
                    this.Messages = "碧彩-XC-800打开端口失败！";
                    this.Returns = ScaleFunctionReturnValue.FAILED;
                    return;
                }
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception es)
            {
                Km_ScaleLog.WriteLog("碧彩-XC-800", "请求打开端口过程出错。错误原因：" + es.Message, null);
                this.Messages = "碧彩-XC-800请求打开端口过程出错。错误原因：" + es.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 关闭称重端口
        /// </summary>
        public override void Close()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (this.IsOpened)
                {
                    // The library's result is not checked, and IsOpened is cleared either way.
                    int returns = CloseScale();
                    this.IsOpened = false;
                    this.Messages = "";
                    this.Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception es)
            {
                Km_ScaleLog.WriteLog("碧彩-XC-800", "请求关闭端口过程出错。错误原因：" + es.Message, null);
                this.Messages = "碧彩-XC-800请求关闭端口过程出错。错误原因：" + es.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 设置返回值参数
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                double weight = 0.0;
                int state = 0;
                int returns = GetCurrentWeightAndState(ref weight, ref state);
                // Weight and IsZero are reset before the result is checked, so a nonzero library
                // result reports weight 0 and not-zero. IsStable, IsBelowLoad and IsOverLoad keep
                // their previous values.
                this.WeightOut = 0.0M;
                this.IsZero = false;
                if (returns == 0)
                {
                    this.WeightOut = Convert.ToDecimal(weight);//转换称的重量
                    // State 4 means unstable, 3 zero, 2 below load and 5 overload. State 3 gives
                    // stable and zero; state 4 gives unstable with the other three flags false.
                    this.IsStable = (state != 4);
                    this.IsZero = (state == 3);
                    this.IsBelowLoad = (state == 2);
                    this.IsOverLoad = (state == 5);
                }

            }
            catch (Exception es)
            {
                Km_ScaleLog.WriteLog("碧彩-XC-800", "取重错误。错误原因：\n错误原因：" + es.Message, null);
                this.Messages = "碧彩-XC-800取重错误。错误原因：" + es.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }

            // dictParams is filled by the base implementation. Messages and Returns are then
            // forced to success, so a failure caught above is not visible after the call.
            base.GetScaleReturnParams(out dictParams);
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }
        /// <summary>
        /// 称重清0
        /// </summary>
        public override void SendZero()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // The library's return value is ignored and IsOpened is not checked. Only an
                // exception sets FAILED.
                ZeroScale();
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception es)
            {
                this.Messages = "碧彩-XC-800清零失败:" + es.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 称重去皮
        /// </summary>
        /// <param name="str"></param>
        public override void SendTare(string str)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // As with zero, the return value is ignored and only an exception sets FAILED.
                SetTare();
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception es)
            {
                this.Messages = "碧彩-XC-800去皮失败:" + es.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="printParams"></param>
        public override void Print(Dictionary<string, string> printParams)
        {
            // Nothing is caught here, so a missing key, an unparsable charWidth or an unreadable
            // XML file throws to the caller.
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            string PrintXmlName = printParams["PrintXmlName"].ToString();
            XmlDocument sXmlFile = new XmlDocument();
            sXmlFile.XmlResolver = null;
            sXmlFile.Load(PrintXmlName);
            foreach (XmlNode node in sXmlFile.DocumentElement.GetElementsByTagName("ele"))
            {
                string SqlWhere = ((XmlElement)node).GetAttribute("row");
                string CheckMsg = ((XmlElement)node).InnerText;
                // A bitmap element prints the file named by its text and skips the text handling
                // below.
                if (SqlWhere == "QRCodeFile")
                {
                    string imgfile = ((XmlElement)node).InnerText;
                    if (!String.IsNullOrWhiteSpace(imgfile))
                    {
                        PrintBitmap(imgfile);
                    }
                    continue;
                }
                if (SqlWhere == "br")
                {
                    // A br element prints one run of charWidth spaces. All text goes out at font
                    // size 8, and nothing is appended to CheckMsg here.
                    PrintText(new string(' ', charWidth), 8);
                }
                else
                {
                    PrintText(CheckMsg, 8);
                }
            }
            // BeginPrint(0) runs once after all elements, and a second time when Print_Cut is "1".
            BeginPrint(0);
            if (Print_Cut == "1")
            {
                //切纸
                BeginPrint(0);
            }
        }

        /// <summary>
        /// 打印时初始化连接
        /// </summary>
        public override void OpenPrinterInit()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            int returnFlag = -1;
            try
            {
                // InitPrinter must return 0 for success. Print itself calls neither InitPrinter
                // nor Close_Printer; they are reached only through this method and ClosePrinter.
                returnFlag = InitPrinter();
                // A nonzero result is logged and leaves -1 for the caller, as does an
                // exception.
                if (returnFlag != 0)
                {
                    Km_ScaleLog.WriteLog("碧彩", "OpenPrinterInit 返回打印状态：失败" + returnFlag.ToString(), null);
                    this.Messages = "碧彩-XC-800OpenPrinterInit 返回打印状态：失败" + returnFlag.ToString();
                    this.Returns = ScaleFunctionReturnValue.FAILED;
                    return;
                }
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("碧彩", "OpenPrinterInit ：" + ex.ToString(), null);
                this.Messages = "碧彩-XC-800OpenPrinterInit:" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 打印时关闭连接
        /// </summary>
        public override void ClosePrinter()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            int returnFlag = -1;
            try
            {
                returnFlag = Close_Printer();
                // A nonzero close result is only logged and the method still
                // ends with Returns 1.
                if (returnFlag != 0)
                {
                    Km_ScaleLog.WriteLog("碧彩", "ClosePrinter 返回打印状态：失败" + returnFlag.ToString(), null);
                    this.Messages = "碧彩-XC-800ClosePrinter返回打印状态：失败" + returnFlag.ToString();
                    this.Returns = ScaleFunctionReturnValue.FAILED;
                }
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("碧彩", "ClosePrinter ：" + ex.ToString(), null);
                this.Messages = "碧彩-XC-800ClosePrinter ：" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
    }
}
