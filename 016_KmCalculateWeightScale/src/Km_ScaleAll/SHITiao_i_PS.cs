/*
 * Drives a PC scale through functions imported from a native library, and drives a receipt printer
 * on a serial port. Open and Close wrap the library's port calls and keep IsOpened in step with
 * them. GetScaleReturnParams reads a raw integer weight and a status code, scales the weight to
 * three decimals and maps the code to stable, zero, overflow and below-load flags. SendZero,
 * SendTare and CleanTare forward to the library and report FAILED when the library returns
 * nonzero. OpenPrinterInit must run before Print, which writes the lines of an XML layout to the
 * port that OpenPrinterInit opened.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Xml;
namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class SHITiao_i_PS : CalulateWeight
    {
        /// <summary>
        ///0：非稳定,PanelWeightData背景为黄色 
        ///1：稳定值,PanelWeightData背景为绿色 
        ///97:稳定值且零点,PanelWeightData背景为绿色 
        ///65:非稳定且零点,PanelWeightData背景为黄色  
        ///103: 稳定值且净重,PanelWeightData背景为绿色 
        ///71: 非稳定值且净重,PanelWeightData背景为黄色 
        ///101: 稳定值且毛重,PanelWeightData背景为绿色 
        ///69: 非稳定值且毛重,PanelWeightData背景为绿色 
        ///116: 稳定值且负重,PanelWeightData背景为绿色
        ///84：非稳定值且负重,PanelWeightData背景为绿色
        ///100: 稳定值且皮重,PanelWeightData背景为绿色 
        ///68: 非稳定值且皮重,PanelWeightData背景为绿色
        ///117: 溢出值且稳定值,PanelWeightData背景为红色 
        ///85: 溢出值且非稳定值,PanelWeightData背景为红色 
        ///102: 稳定值且重载,PanelWeightData背景为绿色 
        ///70: 非稳定值且重载,PanelWeightData背景为黄色 
        ///168: 稳定值且负载,PanelWeightData背景为绿色 
        ///160: 非稳定值且负载,PanelWeightData背景为黄色      
        /// </summary>
        public int returnValues = 0;

        /// <summary>
        /// Fills two integers by reference: the first becomes the weight and the second goes into
        /// fweight. The int it returns is the status code that GetScaleReturnParams turns into
        /// flags.
        /// </summary>
        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int read_standard_C(ref int Pweight, ref int Ptare);
        /// <summary>
        /// Open treats a return of exactly 1 as success, and any other value leaves IsOpened false.
        /// </summary>
        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int openport();
        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern void closeport();
        /// <summary>
        /// For setzero and settare the callers treat 0 as success, which is the opposite of
        /// openport, where success is 1.
        /// </summary>
        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int setzero();
        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int settare();
        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int start_adcheck();

        /// <summary>
        /// The part after the asterisk matches this class's name.
        /// </summary>
        public static string ScaleNameType = "石田-i-PS-PC秤*SHITiao_i_PS";
        public static string ScaleTip = "1、对设置项无要求，选秤即可,默认的取重为：COM2\r\n注意：打印使用指令打印，选择COM4";

        public SHITiao_i_PS() { }
        /// <summary>
        /// 磅秤控件状态设置
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<String, String> ControlParams)
        {
            // Each key goes in through Add, so the dictionary passed in must not already hold any
            // of these keys, or an ArgumentException is thrown.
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
        /// 磅秤
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // openport is called only while IsOpened is false, so calling Open again on an
                // open scale returns SUCCESS without touching the library.
                if (!IsOpened)
                {
                    IsOpened = (openport() == 1);
                }

                if (!IsOpened)
                {
                    Messages = "SHITiao_i_PS请求打开端口失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                // A library that cannot be loaded or called surfaces as an exception here, and
                // Open reports it as FAILED instead of rethrowing it.
                Km_ScaleLog.WriteLog("SHITiao_i_PS打开端口异常：" + ex.Message, "", null);
                Messages = "SHITiao_i_PS打开端口异常：" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally { }
        }
        /// <summary>
        /// 关闭磅秤
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // closeport runs only when IsOpened is set, and IsOpened is cleared only after
                // closeport returns. If closeport throws, IsOpened stays true.
                if (IsOpened)
                {
                    closeport();
                    IsOpened = false;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("SHITiao_i_PS关闭端口异常：" + ex.Message, "", null);
                Messages = "SHITiao_i_PS关闭端口异常：" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally { }
        }

        /// <summary>
        ///获取磅秤反馈的参数
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // Nothing below assigns TareWeight, so it stays at this zero and the TareWeight entry
            // reads 0.000 on every call.
            decimal TareWeight = 0;
            decimal Weight = 0;
            bool isStable = false;
            bool isZero = false;
            bool isSuttle = false;
            bool isOverLoad = false;
            bool isBelowLoad = false;
            #region
            int weight = 0;
            int fweight = 0;
            int retcode = 0;
            #endregion
            dictParams = new Dictionary<string, string>();
            string errorMsg = string.Empty;
            try
            {
                // The status code comes back as the return value, and the weight comes back
                // through the first ref argument as an integer that is scaled by 0.001 on the next
                // line.
                retcode = read_standard_C(ref weight, ref fweight);
                // The multiplication is done in double before the conversion, so a raw 3005
                // becomes 3.005 and a raw 0 gives 0.
                Weight = Convert.ToDecimal(weight * 0.001);
                #region 负值时(*-1)
                // For the negative-weight status codes the weight sign is flipped, so a raw 1250 is
                // reported as -1.25.
                if (retcode == 116 || retcode == 84)
                {
                    Weight = Convert.ToDecimal(weight * (-0.001));
                }
                #endregion
                #region isStable:稳定状态，根据标识返回值为true或false
                // Only these codes set isStable; every code missing from this list reads as
                // unstable.
                if (retcode == 1 || retcode == 81 || retcode == 97 || retcode == 101 || retcode == 117 || retcode == 103 || retcode == 116 || retcode == 100 || retcode == 102 || retcode == 168)
                {
                    isStable = true;
                }
                else
                {
                    isStable = false;
                }
                #endregion
                #region isZero:等于0时返回true,根据标识返回值为true或false
                // isZero needs both a zero code (81 or 97) and a raw weight of exactly 0. Code 97
                // with a raw weight of 5 still reports not zero.
                if ((retcode == 81 || retcode == 97) && weight == 0)
                {
                    isZero = true;
                }
                else
                {
                    isZero = false;
                }
                #endregion
                #region isSuttle:净重状态，根据标识返回值为true或false（暂时无用）
                isSuttle = false;
                #endregion
                #region 重载状态，返回值为true或false
                // Only codes 71 and 70 set isBelowLoad. The negative-weight codes 116 and 84 leave
                // it false.
                if (retcode == 71 || retcode == 70)
                {
                    isBelowLoad = true;
                }
                else
                {
                    isBelowLoad = false;
                }
                #endregion
                #region 溢出值且稳定值,PanelWeightData背景为红色 
                // isOverLoad is set only by the overflow codes 117 and 85.
                if (retcode == 117 || retcode == 85)
                {
                    isOverLoad = true;
                }
                else
                {
                    isOverLoad = false;
                }
                #endregion
            }
            catch (Exception ex)
            {
                errorMsg = "异常:" + ex.Message.ToString();
                // The log line holds both the raw integer and the scaled value reached before the
                // failure, together with the open state.
                Km_ScaleLog.WriteLog("SHITiao_i_PS", weight + "zhong:" + Weight + "isOpen:" + IsOpened + errorMsg, null);
                Messages = "SHITiao_i_PS取重" + errorMsg;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally
            {
                // The finally block fills the dictionary even after an exception, so callers
                // always get all eight keys, with any flag not yet reached left at false. The "f3"
                // format turns 3.005 into "3.005" and 1.25 into "1.250".
                WeightOut = Convert.ToDecimal(Weight);
                dictParams.Add("IsStable", isStable.ToString());
                dictParams.Add("IsZero", isZero.ToString());
                dictParams.Add("IsSuttle", isSuttle.ToString());
                dictParams.Add("IsOverLoad", isOverLoad.ToString());
                dictParams.Add("IsBelowLoad", isBelowLoad.ToString());
                dictParams.Add("Weight", Weight.ToString("f3"));
                dictParams.Add("TareWeight", TareWeight.ToString("f3"));
                dictParams.Add("ErrorMessage", MessageOut);
            }
        }
        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A nonzero result is reported as FAILED and logged. The library does not throw in
                // that case, so the catch only handles failures of the call itself.
                if (setzero() != 0)
                {
                    Km_ScaleLog.WriteLog("SHITiao_i_PS", "SendZero 返回清零状态：失败", null);
                    Messages = "SHITiao_i_PSSendZero返回清零状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("SHITiao_i_PS", "SendZero ：" + ex.ToString(), null);
                Messages = "SHITiao_i_PSSendZero：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally
            {

            }
        }
        /// <summary>
        /// 去皮
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // rbuf is not used here, and only the result of settare decides the outcome.
                if (settare() != 0)
                {
                    Km_ScaleLog.WriteLog("SHITiao_i_PS", "SendTare 返回去皮状态：失败", null);
                    Messages = "SHITiao_i_PSSendTare 返回去皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("SHITiao_i_PS", "SendTare ：" + ex.ToString(), null);
                Messages = "SHITiao_i_PSSendTare：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally { }
        }
        /// <summary>
        /// 清皮
        /// </summary>
        /// <param name="rbuf"></param>
        public override void CleanTare(string rbuf)
        {
            Messages = "";//最近一次错误信息
            Returns = ScaleFunctionReturnValue.SUCCESS;//成功失败
            try
            {
                // This makes the same settare call as SendTare and reads its result in the same
                // way.
                if (settare() != 0)
                {
                    Km_ScaleLog.WriteLog("SHITiao_i_PS", "CleanTare 返回清皮状态：失败", null);
                    Messages = "SHITiao_i_PSCleanTare返回清皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("SHITiao_i_PS", "CleanTare ：" + ex.ToString(), null);
                Messages = "SHITiao_i_PSCleanTare：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally { }
        }

        public override void OpenPrinterInit()
        {
            try
            {
                Messages = "";//最近一次错误信息
                Returns = ScaleFunctionReturnValue.SUCCESS;//成功失败
                // A new port object is made only while none is open, and COM4 at 115200 8N1 is
                // fixed here rather than read from settings.
                if (SerialPortCurrentInstance == null || !SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance = new SerialPort("COM4", 115200, Parity.None, 8, StopBits.One);
                    SerialPortCurrentInstance.Open();
                }
                // This check runs whether the port was already open or was just opened, so both
                // cases pass through the same test.
                if (!SerialPortCurrentInstance.IsOpen)
                {
                    Km_ScaleLog.WriteLog("SHITiao_i_PS", "OpenPrinterInit 返回打印状态：失败", null);
                    Messages = "SHITiao_i_PSOpenPrinterInit返回打印状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("SHITiao_i_PS", "OpenPrinterInit ：" + ex.ToString(), null);
                Messages = "SHITiao_i_PSOpenPrinterInit：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally { }
        }

        public override void ClosePrinter()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // If no port object has been created yet, this access throws, and the catch
                // reports FAILED.
                if (SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Close();
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("SHITiao_i_PS", "ClosePrinter ：" + ex.ToString(), null);
                Messages = "SHITiao_i_PSClosePrinter：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally { }
        }

        /// <summary>
        /// 打印指令
        /// </summary>
        /// <param name="printParams"></param>
        public override void Print(Dictionary<String, String> printParams)
        {
            byte[] Bytes;
            // A missing PrintXmlName key throws KeyNotFoundException, and a missing or malformed
            // file throws from Load. Print catches neither, and it does not reset Messages or
            // Returns, so these failures reach the caller directly.
            String printXmlName = printParams["PrintXmlName"].ToString();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(printXmlName);
            // GetElementsByTagName searches all descendants, so "ele" elements at any depth are
            // printed in document order.
            XmlNodeList PrintModelList = xmlDoc.DocumentElement.GetElementsByTagName("ele");
            foreach (XmlNode ximemodel in PrintModelList)
            {
                string attRow = ((XmlElement)ximemodel).GetAttribute("row");
                string attValue = ((XmlElement)ximemodel).InnerText;
                // A QRCodeFile row never writes to the port. A blank one skips ahead to the next
                // element, and a non-blank one leaves the if with nothing sent.
                if (attRow == "QRCodeFile")
                {
                    if (String.IsNullOrWhiteSpace(((XmlElement)ximemodel).InnerText))
                    {
                        continue;
                    }
                }
                else if (attRow == "br")
                {
                    SerialPortCurrentInstance.Write("\r\n");
                }
                else
                {
                    // Encoding.Default is the machine's code page, so the bytes for non-ASCII text
                    // depend on the system the program runs on. Each text row is followed by CRLF,
                    // the same as a "br" row.
                    Bytes = System.Text.Encoding.Default.GetBytes(attValue);//文本
                    SerialPortCurrentInstance.Write(Bytes, 0, Bytes.Length);
                    SerialPortCurrentInstance.Write("\r\n");
                }
            }
            // Print_Cut is compared with the string "1". Any other value, including null, skips
            // the three-byte command that is sent after all rows.
            if (Print_Cut == "1")
            {
                byte[] sendMssage = new byte[] { 0x1D, 0x56, 0x01 };
                SerialPortCurrentInstance.Write(sendMssage, 0, sendMssage.Length);
            }
        }
    }
}
