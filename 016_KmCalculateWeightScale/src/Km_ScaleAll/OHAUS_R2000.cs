/*
 * Reads an OHAUS R2000 scale whose weight frames arrive over a serial port. Open creates the
 * SerialPort once and subscribes SerialPortCurrentInstance_DataReceived. That handler parses each
 * frame into the inherited WeightOut, IsStable, IsZero, IsOverLoad and IsBelowLoad fields. In this
 * class those values change only through the handler, which runs on the SerialPort's event thread
 * while other code reads the same fields. SendZero and SendTare write one-letter commands back
 * over the same port. Close unsubscribes and disposes the port, so a later Open starts from a
 * fresh instance.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class OHAUS_R2000 : CalulateWeight
    {
        public static string ScaleNameType = "奥豪斯-R2000-计价秤*OHAUS_R2000";
        public static string ScaleTip = "如果该电子秤出现取值不正确或取不到值的现象，\r\n" +
                                        "可尝试将该电子称在称上设置为连续打印，设置如下：\r\n" +
                                        "  1.长按[Menu]键，直至显示屏出现[M.E.N.U]，然后屏幕显示[C.A.L]\r\n" +
                                        "  2.单击[Print]键，直至屏幕出现[P.R.I.N.T]，然后单击[Zero]键\r\n" +
                                        "  3.单击[Print]键，直至屏幕出现[A.P.R.I.N.T]，然后单击[Zero]键\r\n" +
                                        "  4.屏幕显示[OFF]闪烁，然后单击[Print]键，直至屏幕显示[C.O.N.T]\r\n" +
                                        "  5.单击[Zero]键确认，然后点击[Menu]键返回";

        public OHAUS_R2000()
            : base()
        {
        }

        /// <summary>
        /// Default serial settings, returned as strings keyed by setting name: COM1 at 9600 baud, 8
        /// data bits and 1 stop bit.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>() { { "WeighPort", "COM1" }, { "BaudRate", "9600" }, { "DataLength", "8" }, { "StopLength", "1" }, { "OddEven", "0" } };
        }

        ///<summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // The port and its handler are created only when no instance exists, so repeated
                // Open calls never subscribe the handler twice.
                if (SerialPortCurrentInstance == null)
                {
                    SerialPortCurrentInstance = new SerialPort(this.PortName, BaudRate, MyParity, DataBits, StopBits);

                    // DataReceived is raised only once at least 22 bytes are buffered.
                    SerialPortCurrentInstance.ReceivedBytesThreshold = 22;

                    SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);
                }

                // IsOpened is set only when this call opens the port. If the port was already
                // open, IsOpened keeps whatever value it had.
                if (!SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Open();
                    IsOpened = true;
                    IsCheck = true;
                }

                if (IsOpened == false)
                {
                    Messages = "OHAUS_R2000请求打开端口失败：" + SerialPortCurrentInstance.IsOpen.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }

                Km_ScaleLog.WriteLog("打开端口,端口状态：" + SerialPortCurrentInstance.IsOpen.ToString(), "", null);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("端口打开异常：" + ex.Message.ToString(), "", null);
                Messages = "OHAUS_R2000端口打开异常:" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        public override void Close()
        {
            // The status is reset and the port is released, so Open creates it again.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (SerialPortCurrentInstance != null)
                {
                    // Unsubscribing pairs with the subscription in Open, so the new instance
                    // created there carries exactly one handler.
                    SerialPortCurrentInstance.DataReceived -= SerialPortCurrentInstance_DataReceived;
                    if (SerialPortCurrentInstance.IsOpen)
                    {
                        SerialPortCurrentInstance.Close();
                    }
                    SerialPortCurrentInstance.Dispose();
                    SerialPortCurrentInstance = null;
                }
                IsOpened = false;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("端口关闭异常：" + ex.Message.ToString(), "", null);
                Messages = "OHAUS_R2000端口关闭异常:" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 接收到数据
        /// </summary>
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            j = 0;
            // ReadExisting returns whatever characters are buffered at that moment.
            string comdata = SerialPortCurrentInstance.ReadExisting();
            try
            {
                // Overload and underload frames carry "Err 8.3" or "Err 8.4". They clear IsZero
                // and IsStable and leave WeightOut at its last value.
                IsOverLoad = comdata.Contains("Err 8.3");
                IsBelowLoad = comdata.Contains("Err 8.4");

                if (IsOverLoad || IsBelowLoad)
                {
                    IsZero = false;
                    IsStable = false;
                    return;
                }

                // The frame is read by fixed position. Characters 0 to 10 hold the number, parsed
                // with the invariant culture so a dot is the decimal separator and leading spaces
                // are allowed. Characters 12 to 16 hold the unit, and character 18 is the
                // stability mark, where a space means stable. Text shorter than 19 characters
                // throws and is reported in the catch.
                WeightOut = Convert.ToDecimal(comdata.Substring(0, 11), CultureInfo.InvariantCulture);
                IsStable = (comdata.Substring(18, 1) == " ");
                // IsZero is decided before the unit conversion, which cannot change it because
                // only zero divides to zero.
                IsZero = (WeightOut == 0);

                if (comdata.Substring(12, 5).Trim() == "g")
                {
                    // Grams become kilograms: a frame reading 1250 with unit "g" gives 1.25. Any
                    // other unit text leaves the number as it stands.
                    WeightOut = WeightOut / 1000;
                }

            }
            catch (Exception ex)
            {
                // The handler holds the event thread for 100 ms after a bad frame before logging
                // it.
                Thread.Sleep(100);
                Km_ScaleLog.WriteLog("获取值：" + comdata + "错误：" + ex.Message.ToString(), "", null);
                Messages = "获取值：" + comdata + "异常错误：" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 清零，发送清零命令给秤
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            string cmd = "Z\r\n";
            try
            {
                // Before Open, or after Close, SerialPortCurrentInstance is null, so this access
                // throws and ends up as FAILED in the catch.
                if (SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Write(cmd);
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog(" OHAUS_R2000", "SendZero 清零：" + ex.ToString(), null);
                Messages = " OHAUS_R2000SendZero清零：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 去皮，发送去皮命令给秤
        /// </summary>
        /// <param name="buffer">秤读到的重量值</param>
        public override void SendTare(string buffer)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            string cmd = "T\r\n";
            try
            {
                if (SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Write(cmd);
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("OHAUS_R2000", "SendTare 去皮：" + ex.ToString(), null);
                Messages = " OHAUS_R2000SendTare去皮：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
    }
}
