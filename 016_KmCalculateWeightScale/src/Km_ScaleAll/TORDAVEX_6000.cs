/*
 * Talks to the scale over a SerialPort, with no vendor library involved. The port and its event
 * handler are created on the first Open, using whatever the inherited port settings hold at that
 * moment, and Close keeps that instance for the next Open. Each received chunk may update the
 * weight and the load and zero flags. Stability is judged from a list of earlier weights that this
 * class keeps itself. Zero and tare are single-character writes sent only while IsOpened is true.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using Km_CalculateWeightScale.Km_ScaleAll;
using Km_CalculateWeightScale;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// Driver for the TORDAVEX-6000 over SerialPort. Weight arrives in DataReceived events and is kept
    /// in the inherited WeightOut, IsStable and IsZero fields for the host to read.
    /// </summary>
    public class TORDAVEX_6000 : CalulateWeight
    {

        //PS程序中用到的参数
        public static string ScaleNameType = "evrorix-TORDAVEX-6000-PC秤*TORDAVEX_6000";
        public static string ScaleTip = "如果该PC秤出现取值不正确的现象，  \r\n可尝试修改该秤在PC秤的内部设置：\r\n  1.往右拨动开关[CAL]，按住[去皮]上电，进入内部设定。\r\n   (屏幕显示CAL。松开去皮键，CAL闪烁三次，显示F0)\r\n  2.将设置调到F5-1将波特率修改为“19200” \r\n  3.将设置调到F5-2将RS232奇偶校验位修改为“none”(无校验位) \r\n  4.将设置调到F5-3将通讯协议修改为“STE-1”(通讯格式) \r\n注意：[↑] 用于选择选项，[去皮]用于进去设置项目以及确定，[置零]用于返回";

        /// <summary>
        /// 存储串口读取的重量值
        /// </summary>
        List<string> weightHistory = new List<string>();

        /// <summary>
        /// No setup happens here; Open reads the inherited PortName, BaudRate, MyParity, DataBits
        /// and StopBits.
        /// </summary>
        public TORDAVEX_6000() { }


        /// <summary>
        /// 获取电子秤初始化参数
        /// </summary>
        public  static Dictionary<string, string> defaultArguments()
        {
            // Builds a new dictionary on every call, with string values.
            return new Dictionary<string, string>{
               {"WeighPort", "Com2"},
               {"BaudRate", "19200"},
               {"DataLength", "8"},
               {"StopLength", "1"},
               {"OddEven", "无"}
              };
        }


        /// <summary>
        /// 请求打开端口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Later Open calls reuse this instance. Settings changed after the first Open are
                // not applied, and the handler is never attached twice.
                if (SerialPortCurrentInstance == null)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    // DataReceived is raised once at least 16 bytes wait in the receive buffer, so
                    // shorter data waits for more to arrive.
                    SerialPortCurrentInstance.ReceivedBytesThreshold = 16;
                    SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);
                    
                }
                if (IsOpened == false)
                {

                    SerialPortCurrentInstance.Open();
                    // IsOpened mirrors the port's own state, so a failed open is reported by the
                    // check below.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                    Km_ScaleLog.WriteLog("TORDAVEX-6000", "请求打开端口状态：" + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString(), null);
                   
                }
                if (IsOpened == false)
                {
                    Messages = "TORDAVEX-6000请求打开端口失败：" + PortName + BaudRate.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception E)
            {
                Km_ScaleLog.WriteLog("TORDAVEX-6000的打开串口：" + IsOpened.ToString(), E.Message.ToString(), null);
                Messages = "TORDAVEX-6000请求打开端口异常：" + E.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 读取秤返回值
        /// </summary>
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // SerialPort raises this event on a secondary thread. It resets Messages and Returns
            // on every chunk, so a failure set by Open or a command is overwritten by the next
            // received data.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                j = 0;
                string metStr = string.Empty;
                // ReadExisting returns whatever is buffered, which may be part of a frame or
                // several frames.
                string elcString = SerialPortCurrentInstance.ReadExisting();
                if (elcString != null)
                {
                    // Both load flags are taken from the latest chunk only.
                    IsOverLoad = elcString.Contains("FO");
                    IsBelowLoad = elcString.Contains("FU");
                    if (elcString.Contains("="))
                    {
                        // The "1" prefix keeps a leading '=' from producing an empty first entry
                        // that RemoveEmptyEntries would drop, so strArry[1] is always the text
                        // after the first '='. For example, "=0052.100" becomes "1=0052.100" and
                        // splits into ["1", "0052.100"].
                        elcString = "1" + elcString;
                        string[] strArry ;
                        if (true)
                        {
                           strArry = elcString.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                           
                        }
                       
                        if (strArry != null && strArry.Length > 1)
                        {
                            metStr = strArry[1];
                            char[] metChars = metStr.ToCharArray();
                            // The text is reversed and its first eight characters parsed:
                            // "0052.100" -> "001.2500" -> 1.2500. Text shorter than eight
                            // characters leaves WeightOut unchanged.
                            Array.Reverse(metChars);//反转字符串
                            string key = new string(metChars);
                            if (key.Length >= 8)
                            {
                                WeightOut = Convert.ToDecimal(key.Substring(0, 8), CultureInfo.InvariantCulture);
                            }

                        }
                    }
                    else if (elcString.Contains("N"))
                    {
                        // Parsing starts at the first 'N', and every 'N' is then removed. "N
                        // 01.250kg" gives " 01.250", and the leading space is accepted by the
                        // number parse, yielding 1.250. With a '-', spaces are removed first and
                        // six characters are taken: "N- 0.125kg" -> "-0.125kg" -> -0.125.
                        elcString = elcString.Substring(elcString.IndexOf("N"));
                        if (elcString.Length > 7) 
                        {
                            metStr = elcString.Replace("N", "");
                            if (metStr.Contains("-"))
                            {
                                metStr = metStr.Replace(" ", "");
                                WeightOut = Convert.ToDecimal(metStr.Substring(0, 6), CultureInfo.InvariantCulture);
                            }
                            else {
                                WeightOut = Convert.ToDecimal(metStr.Substring(0, 7), CultureInfo.InvariantCulture);
                            }
                           
                        }
                        else
                        {
                            // A fragment of seven characters or fewer is only logged after a 100
                            // ms pause; WeightOut keeps its previous value.
                            Thread.Sleep(100);
                            Km_ScaleLog.WriteLog("ceshimmm:", elcString, null);
                        }
                    }

                    // The list is emptied once it passes 1024 entries. Until four entries build up
                    // again, IsStable keeps its last value.
                    if (weightHistory.Count > 1024) { weightHistory.Clear(); }
                    // This compares the entry four from the end with the last entry, both from
                    // earlier chunks, because the current weight is added only afterwards. For
                    // example, [1.200, 1.203, 1.210, 1.204] gives |1.200 - 1.204| = 0.004 <=
                    // 0.005, so the reading is stable.
                    if (weightHistory.Count >= 4)
                    {
                        decimal weightfirst = Convert.ToDecimal(weightHistory[weightHistory.Count - 4]);
                        decimal weightsecond = Convert.ToDecimal(weightHistory[weightHistory.Count - 1]);
                        decimal IsOff = 0.005M;
                        if (Math.Abs(weightfirst - weightsecond) <= IsOff)
                        {
                            IsStable = true;
                        }
                        else
                        {
                            IsStable = false;
                        }
                    }
                    // This is added even when the chunk held no weight, repeating the previous
                    // WeightOut.
                    weightHistory.Add(WeightOut.ToString());
                    // Only an exact 0 sets IsZero.
                    IsZero = WeightOut == 0 ? true : false;

                }
                Km_ScaleLog.WriteLog("取重:", WeightOut.ToString(), null);
            }
            catch (Exception E)
            {
                // Any parse or read exception pauses 100 ms, then logs and reports FAILED.
                // WeightOut keeps its last good value.
                Thread.Sleep(100);
                Km_ScaleLog.WriteLog("TORDAVEX-6000：", "取重异常" + E.ToString(), null);
                Messages = "TORDAVEX-6000：取重异常：" + E.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 电子秤去零
        /// </summary>
        public override void SendZero()
        {
            // While the port is closed nothing is written and Returns stays SUCCESS.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (IsOpened == true)
                {
                    SerialPortCurrentInstance.Write("Z");
                }
            }
            catch (Exception E)
            {
                Km_ScaleLog.WriteLog("TORDAVEX-6000的发送命令状态：清零失败" + IsOpened.ToString(), E.Message.ToString(), null);
                Messages = "TORDAVEX-6000的发送命令状态：清零失败" + E.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 电子秤去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            // rbuf is not used. While the port is closed nothing is written and Returns stays
            // SUCCESS.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (IsOpened == true)
                {
                    SerialPortCurrentInstance.Write("T");
                }
            }
            catch (Exception E)
            {
                Km_ScaleLog.WriteLog("TORDAVEX-6000的发送命令状态：去皮失败" + IsOpened.ToString(), E.Message.ToString(), null);
                Messages = "TORDAVEX-6000的发送命令状态：去皮失败" + E.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        public override void Close()
        {
            // The SerialPort instance is kept, so a later Open reopens it with the settings it was
            // created with.
            Messages = "";
            Returns =ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (IsOpened == true)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch (Exception E)
            {
                Km_ScaleLog.WriteLog("TORDAVEX-6000的关闭串口：", IsOpened.ToString() + "错误" + E.Message.ToString(), null);
                Messages = "TORDAVEX-6000的关闭串口：" + IsOpened.ToString() + "错误" + E.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

    }
}
