/*
 * Reads a serial scale that pushes its readings rather than answering polls. Open creates the
 * SerialPort once, asks for DataReceived once at least 11 bytes are buffered, and hooks the
 * handler. The handler parses each frame into the shared WeightOut, IsStable, IsOverLoad and
 * IsZero fields. GetScaleReturnParams does no I/O and reports those fields, so it shows the last
 * good frame. SerialPort raises DataReceived on a thread-pool thread, so these fields are written
 * on a different thread from the one reading them. Port settings come from inherited fields, since
 * no ScaleInit is overridden here.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class AURORA_S1_RongTa_Pc : CalulateWeight
    {
        public static string ScaleNameType = "厦门容大-AURORA-S1-RongTa-PC秤*AURORA_S1_RongTa_Pc";
        public static string ScaleTip = "1、端口默认为COM2，可根据情况自行选择\r\n2、波特率：19200\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无";


        #region new
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>
            {
                { "WeighPort",  "COM2"},
                { "BaudRate",   "19200"},
                { "DataLength", "8"},
                { "StopLength", "1"},
                { "OddEven",    "0"}
            };
        }

        public override void Open()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // The port is built and the handler attached only while the field is null, so
                // repeated Open calls never subscribe twice. It also means later changes to
                // PortName or BaudRate do not reach an instance that already exists.
                if (this.SerialPortCurrentInstance == null)
                {                  
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.ReceivedBytesThreshold = 11;
                    SerialPortCurrentInstance.DataReceived += SerialPortCurrentInstance_DataReceived;
                }
                if (!this.SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Open();
                    // IsOpened and IsCheck are set only when this call opened the port; on a port
                    // that is already open they keep their values.
                    this.IsOpened = true;
                    this.IsCheck = true;
                }
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
                Km_ScaleLog.WriteLog("打开端口,端口状态：" + SerialPortCurrentInstance.IsOpen, "");
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("端口打开异常：" + ex.Message, "");
                this.Messages = "端口打开异常：" + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }      
        }

        public override void Close()
        {
            // The port is closed so that it is free again; a later Open reopens the same
            // instance without attaching the handler again.
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (SerialPortCurrentInstance != null && SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Close();
                }
                IsOpened = false;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("端口关闭异常：" + ex.Message, "", null);
                this.Messages = "AURORA_S1_RongTa_Pc端口关闭异常:" + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            j = 0;
            // ReadExisting takes everything buffered, which may be more or less than one frame.
            string buffer1 = CharTranslateUtil.StringToHex(this.SerialPortCurrentInstance.ReadExisting());
            Km_ScaleLog.WriteLog("获取值16进制：" + buffer1, "");
            try
            {
                // Text that does not start with "2" and end with "D" is dropped without error, and
                // Returns stays SUCCESS.
                if (!String.IsNullOrWhiteSpace(buffer1) && buffer1.Substring(0, 1) == "2" && buffer1.Substring(buffer1.Length - 1, 1) == "D")
                {
                    // Twelve hex digits after the first character make six bytes read as ASCII,
                    // and a dot is inserted after the third character. For example, "303031323334"
                    // gives the text "001234", then "001.234", then a weight of 1.234.
                    string StrRong = buffer1.Substring(1, 12);
                    byte[] buffer = new byte[StrRong.Length / 2];
                    for (int i = 0; i < (StrRong.Length / 2); i++) //为目标缓冲区建立字节  
                    {
                        //以16进制读取字符串，每2个字符转换为一个字节
                        byte bytin = Convert.ToByte(StrRong.Substring(i * 2, 2), 16);
                        buffer[i] = bytin;
                    }
                    string value = System.Text.Encoding.ASCII.GetString(buffer);
                    value = value.Insert(3, ".");
                    this.WeightOut = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    // The status is the two hex digits at index 15, so the text needs at least 17
                    // characters. A frame of 13 to 16 characters throws here after WeightOut was
                    // already updated, leaving the flags from the previous frame.
                    this.IsStable = (buffer1.Substring(15, 2) == "13" || buffer1.Substring(15, 2) == "1B" || buffer1.Substring(15, 2) == "33" || buffer1.Substring(15, 2) == "3B" ? true : false);
                    this.IsOverLoad = (buffer1.Substring(15, 2) == "43" ? true : false);
                    this.IsZero = (buffer1.Substring(15, 2) == "1B" || buffer1.Substring(15, 2) == "3B" ? true : false);
                }
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception se)
            {
                System.Threading.Thread.Sleep(100);
                Km_ScaleLog.WriteLog("获取值："+buffer1+"错误："+ se.Message, "");
                this.Messages = "获取值：" + buffer1 + "错误：" + se.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
           
        }

        public override void SendZero()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;

            //清零命令
            byte[] cZero = new byte[]{2,90,3,13};

            try
            {
                // The fixed command is written only while IsOpened is true. On a closed port
                // nothing is sent, yet the success message and log entry are still produced.
                if (this.IsOpened)
                {
                    SerialPortCurrentInstance.Write(cZero, 0, cZero.Length);
                }
                this.Messages = "AURORA_S1_RongTa_Pc清零成功";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
                Km_ScaleLog.WriteLog("AURORA_S1_RongTa_Pc：", "清零");
            }
            catch
            {
                 string sTemp = CharTranslateUtil.BytesToString(cZero);
                Km_ScaleLog.WriteLog("AURORA_S1_RongTa_Pc的发送清零命令状态：", "命令发送失败" + sTemp);
                this.Messages = "AURORA_S1_RongTa_Pc的发送清零命令状态：命令发送失败" + sTemp;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void SendTare(string rbuf)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            //清皮命令
            byte[] cTare = new byte[] { 2, 84, 3, 13 };
            try
            {
                // Works as SendZero does, with its own fixed command; a closed port likewise sends
                // nothing and still reports success.
                if (this.IsOpened)
                {
                    SerialPortCurrentInstance.Write(cTare, 0, cTare.Length);
                }
                Km_ScaleLog.WriteLog("AURORA_S1_RongTa_Pc：", "去皮");
                this.Messages = "AURORA_S1_RongTa_Pc去皮成功";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch
            {
                string sTemp = CharTranslateUtil.BytesToString(cTare);
                Km_ScaleLog.WriteLog("AURORA_S1_RongTa_Pc的发送去皮命令状态：", "命令发送失败" + sTemp);
                this.Messages = "AURORA_S1_RongTa_Pc的发送去皮命令状态：命令发送失败" + sTemp;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void GetScaleReturnParams(out Dictionary<string,string> dictParams)
        {
            // Only the fields the handler last set are reported. IsZero, IsSuttle, IsBelowLoad and
            // TareWeight are fixed text, so the zero state the handler computes is not passed on.
            // Weight uses decimal.ToString under the current culture.
            dictParams = new Dictionary<string, string>();
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", "false");
            dictParams.Add("IsSuttle", "false");
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", "false");
            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", "0");
            dictParams.Add("ErrorMessage", MessageOut);

        }


        #endregion


    }
}
