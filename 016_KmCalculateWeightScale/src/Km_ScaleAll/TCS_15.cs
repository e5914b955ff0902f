/*
 * Reads a serial-port scale that pushes its data. Open creates the port once from the base class's
 * port settings, sets a 16-byte receive threshold and attaches the DataReceived handler. That
 * handler parses each batch of text into WeightOut and the IsOverLoad, IsBelowLoad, IsStable and
 * IsZero properties. It understands two text formats, one marked by '=' and one by 'N', and it
 * judges stability from a rolling list of earlier weights. SendZero and SendTare each write one
 * letter, and Close shuts the port but keeps the object so that Open can reopen it.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;
namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class TCS_15 : CalulateWeight
    {
        public static string ScaleNameType = "建宇-TCS-15-PC秤*TCS_15";
        public static string ScaleTip = "如果该PC秤出现取值不正确的现象，  \r\n可尝试修改该秤在PC秤的内部设置：\r\n  1.往右拨动开关[CAL]，按住[去皮]上电，进入内部设定。\r\n   (屏幕显示CAL。松开去皮键，CAL闪烁三次，显示F0)\r\n  2.将设置调到F5-1将波特率修改为“19200” \r\n  3.将设置调到F5-2将RS232奇偶校验位修改为“none”(无校验位) \r\n  4.将设置调到F5-3将通讯协议修改为“STE-1”(通讯格式) \r\n注意：[↑] 用于选择选项，[去皮]用于进去设置项目以及确定，[置零]用于返回";
        /// <summary>
        /// Holds each reading as text. Only the handler uses it, and it is emptied once it grows
        /// past 1024 entries.
        /// </summary>
        private List<string> weightHistory = new List<string>();
        public TCS_15() { }
        /// <summary>
        /// Default port settings that match the 19200 baud and the no-parity setup described in
        /// ScaleTip.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>
            {
                {"WeighPort","COM2"},
                {"BaudRate","19200"},
                {"DataLength","8"},
                {"StopLength","1"},
                {"OddEven","0"}
            };
        }
        /// <summary>
        /// 磅秤
        /// </summary>
        public override void Open()
        {
            Messages = "";//最近一次错误信息
            Returns = ScaleFunctionReturnValue.SUCCESS;//成功失败
            {
                try
                {
                    // The port object and its handler are created only while none exists, so the
                    // handler is attached only once. Port settings changed later do not reach an
                    // existing instance.
                    if (SerialPortCurrentInstance == null)
                    {
                        SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                        // DataReceived is raised only after at least 16 bytes are waiting, so
                        // shorter frames sit in the buffer until more data arrives.
                        SerialPortCurrentInstance.ReceivedBytesThreshold = 16;
                        SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);
                    }
                    if (!IsOpened)
                    {
                        SerialPortCurrentInstance.Open();
                        IsOpened = SerialPortCurrentInstance.IsOpen;
                        Km_ScaleLog.WriteLog("TCS_15", "请求打开端口状态：" + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString(), null);
                    }
                    if (!IsOpened)
                    {
                        Messages = "TCS_15请求打开端口失败：" + PortName + BaudRate.ToString();
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                }
                catch (Exception ex)
                {
                    Km_ScaleLog.WriteLog("TCS_15的打开串口：" + IsOpened.ToString(), ex.Message.ToString(), null);
                    Messages = "TCS_15请求打开端口异常：" + ex.Message.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                finally { }
            }
        }
        /// <summary>
        /// SerialPort raises this on its own thread, not the caller's, and it writes the shared
        /// weight and flag properties that other methods read.
        /// </summary>
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            Messages = "";//最近一次错误信息
            Returns = ScaleFunctionReturnValue.SUCCESS;//成功失败
            try
            {
                j = 0;
                string strNoun = string.Empty;
                // ReadExisting returns everything buffered at that moment, so one call can hold
                // several frames or only part of one.
                String returnValues = SerialPortCurrentInstance.ReadExisting();
                if (returnValues != null)
                {
                    // Both load flags are recomputed on every batch, so each clears as soon as a
                    // batch arrives without its marker.
                    IsOverLoad = returnValues.Contains("FO");
                    IsBelowLoad = returnValues.Contains("FU");
                    if (returnValues.Contains("="))
                    {
                        // The leading "1" keeps the text before the first '=' non-empty, so
                        // RemoveEmptyEntries cannot drop it and Noun[1] is always the segment
                        // after the first '='. Without it, "=00521.00" would put that segment at
                        // Noun[0].
                        returnValues = "1" + returnValues;
                        string[] Noun = returnValues.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                        if (Noun != null && Noun.Length > 1)
                        {
                            strNoun = Noun[1];
                            Char[] Charn = strNoun.ToCharArray();
                            // The segment is read backwards. For example "00521.00" reverses to
                            // "00.12500", and its first eight characters parse as 0.125. If the
                            // reversed text is shorter than eight characters, WeightOut keeps its
                            // previous value.
                            Array.Reverse(Charn);
                            string Verb = new string(Charn);
                            if (Verb.Length >= 8)
                            {
                                WeightOut = Convert.ToDecimal(Verb.Substring(0, 8), CultureInfo.InvariantCulture);
                            }
                        }
                    }
                    else if (returnValues.Contains("N"))
                    {
                        // The text is cut from the first 'N', and every 'N' is then removed. For
                        // "N  1.234kg" the first seven characters, "  1.234", parse as 1.234
                        // because decimal parsing accepts leading spaces. A batch of seven
                        // characters or fewer from the 'N' on is only logged after a 100 ms pause.
                        returnValues = returnValues.Substring(returnValues.IndexOf("N"));
                        if (returnValues.Length > 7)
                        {
                            strNoun = returnValues.Replace("N", "");
                            // For a negative reading the spaces are removed so the sign sits next
                            // to the digits. " -1.234kg" becomes "-1.234kg", and its first six
                            // characters give -1.234.
                            if (strNoun.Contains("-"))
                            {
                                strNoun = strNoun.Replace(" ", "");
                                WeightOut = Convert.ToDecimal(strNoun.Substring(0, 6), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                WeightOut = Convert.ToDecimal(strNoun.Substring(0, 7), CultureInfo.InvariantCulture);
                            }
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(100);
                            Km_ScaleLog.WriteLog("ceshimmm:", returnValues, null);
                        }
                    }
                    if (weightHistory.Count > 1024)
                    {
                        weightHistory.Clear();
                    }
                    // The fourth-from-last and last stored readings are compared before the
                    // current one is added. Stored readings of 1.230 and 1.234 differ by 0.004 and
                    // count as stable, while 1.230 and 1.240 do not. With fewer than four entries,
                    // including just after a clear, IsStable keeps its last value.
                    if (weightHistory.Count >= 4)
                    {
                        decimal one = Convert.ToDecimal(weightHistory[weightHistory.Count - 4]);
                        decimal Noun = Convert.ToDecimal(weightHistory[weightHistory.Count - 1]);
                        if (Math.Abs(one - Noun) <= 0.005M)
                        {
                            IsStable = true;
                        }
                        else
                        {
                            IsStable = false;
                        }
                    }
                    // The value is appended even when this batch matched neither format, so an
                    // unchanged WeightOut is recorded again.
                    weightHistory.Add(WeightOut.ToString());
                    // IsZero is true only when the weight is exactly 0, so 0.001 already counts as
                    // not zero.
                    IsZero = WeightOut == 0 ? true : false;
                }
                Km_ScaleLog.WriteLog("取重:", WeightOut.ToString(), null);
            }
            catch (Exception ex)
            {
                // Parse failures from malformed batches land here. WeightOut and the flags keep
                // the values they had reached before the failure.
                System.Threading.Thread.Sleep(100);
                Km_ScaleLog.WriteLog("TCS：", "取重异常" + ex.ToString(), null);
                Messages = "TCS：取重异常：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            Messages = "";//最近一次错误信息
            Returns = ScaleFunctionReturnValue.SUCCESS;//成功失败
            try
            {
                // When the port is not open, nothing is sent and the method still reports SUCCESS.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write("Z");
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("TCS_15的发送命令状态：清零失败" + IsOpened.ToString(), ex.Message.ToString(), null);
                Messages = "TCS_15的发送命令状态：清零失败" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally { }
        }
        /// <summary>
        /// 去皮
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            Messages = "";//最近一次错误信息
            Returns = ScaleFunctionReturnValue.SUCCESS;//成功失败
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write("T");
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("TCS_15的发送命令状态：去皮失败" + IsOpened.ToString(), ex.Message.ToString(), null);
                Messages = "TCS_15的发送命令状态：去皮失败" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally { }
        }
        public override void Close()
        {
            Messages = "";//最近一次错误信息
            Returns = ScaleFunctionReturnValue.SUCCESS;//成功失败
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    // IsOpened is taken from the port's actual state after Close, and the port
                    // object is kept, so a later Open reuses it without attaching the handler
                    // again.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("TCS_15的关闭串口：", IsOpened.ToString() + "错误" + ex.Message.ToString(), null);
                Messages = "TCS_15的关闭串口：" + IsOpened.ToString() + "错误" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally { }
        }
    }
}
