/*
 * Talks to a price-computing scale over a System.IO.Ports serial port by polling. ScaleInit turns
 * a positional string array into port settings held in inherited fields. Open builds and opens a
 * SerialPort from those fields. GetScaleReturnParams writes a request through SendDataToScale,
 * waits, reads whatever text has arrived and parses it as the weight. Calls must come in that
 * order, because Open uses what ScaleInit stored and a reading needs the port Open created. Each
 * method first resets Messages and Returns to success, and a caught exception replaces them with
 * FAILED and a message.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class ACS_G310 : CalulateWeight
    {
        public static string ScaleNameType = "迪宝-ACS-G310-计价秤*ACS_G310";
        /// <summary>
        /// Setup help text for the user; it lists the same port, 9600 baud, 8 data bits, 1 stop bit
        /// and no parity that defaultArguments supplies.
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无\r\n注意：打印使用指令打印，可根据情况自行选择";
        public byte[] SaveData =new byte[1];

        #region  电子秤实现规范
        /// <summary>
        /// ScaleInit reads a positional array in the order baud rate, data bits, port, stop bits,
        /// parity, so whoever builds it from these keys must reorder them. Here "1" and "0" select
        /// StopBits.One and Parity.None through its switches.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>
            {
                { "WeighPort",  "COM1"},
                { "BaudRate",   "9600"},
                { "DataLength", "8"},
                { "StopLength", "1"},
                { "OddEven",    "0"}
            };
        }

        //初始化界面状态
        public override void UIControl(Dictionary<string, string> ControlParams)
        {            
            // Dictionary.Add throws ArgumentException on a key already present, so ControlParams
            // must not hold any of these keys beforehand.
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "false");
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");
            ControlParams.Add("plZero", "true");
            ControlParams.Add("lblZero", "true");
            ControlParams.Add("plSuttle", "true");
            ControlParams.Add("lblSuttle", "true");
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "false");
            ControlParams.Add("SendTare", "false");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "300");
        }

        //模块1:电子秤初始化
        public override void ScaleInit(string[] comParams)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            // The method does not return here. With a null array the first index in the try block
            // throws NullReferenceException, and the catch replaces this message with the
            // exception text.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("ACS_G310的ScaleInit：", "初始参数为空");
                this.Messages = "ACS_G310的ScaleInit：初始参数为空";
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                //根据传入的comParams，设置称的初始化属性
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());
                string StopBit =Convert.ToString(comParams[3].ToString());
                string Parity =Convert.ToString(comParams[4].ToString());
                // SerialPort refuses StopBits.None with ArgumentOutOfRangeException. So "0" or any
                // unlisted code makes the SerialPort construction in Open throw, and Open reports
                // FAILED.
                switch (StopBit)
                {
                    case "0":
                        this.StopBits = System.IO.Ports.StopBits.None;
                        break;
                    case "1":
                        this.StopBits = System.IO.Ports.StopBits.One;
                        break;
                    case "2":
                        this.StopBits = System.IO.Ports.StopBits.Two;
                        break;
                    case "3":
                        this.StopBits = System.IO.Ports.StopBits.OnePointFive;
                        break;
                    default:
                        this.StopBits = System.IO.Ports.StopBits.None;
                        break;
                }
                // An unlisted code such as "9" becomes Parity.None rather than failing.
                switch (Parity)
                {
                    case "0":
                        this.MyParity = System.IO.Ports.Parity.None;
                        break;
                    case "1":
                        this.MyParity = System.IO.Ports.Parity.Odd;
                        break;
                    case "2":
                        this.MyParity = System.IO.Ports.Parity.Even;
                        break;
                    case "3":
                        this.MyParity = System.IO.Ports.Parity.Mark;
                        break;
                    case "4":
                        this.MyParity = System.IO.Ports.Parity.Space;
                        break;
                    default:
                        this.MyParity = System.IO.Ports.Parity.None;
                        break;
                }
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("ACS_G310", "ScaleInit: " + ex.ToString());
                this.Messages = "ACS_G310ScaleInit:" + ex.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

         /// <summary>
         /// Writes only while IsOpened is true; on a closed port nothing is sent and the call still
         /// reports success. SerialPort.Write(string) encodes with the port's Encoding, ASCII by
         /// default.
         /// </summary>
         public override void SendDataToScale(string buffer)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (this.IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer);
                }
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch
            {
                Km_ScaleLog.WriteLog("ACS_G310的发送命令状态：", "命令发送失败" + buffer);
                this.Messages = "ACS_G310的发送命令状态：命令发送失败" + buffer;
                // Returns is left at SUCCESS here, so the failure shows only in the log and in
                // Messages.
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
        }

        //模块2:打开端口
        public override void Open()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {                
                // A new SerialPort is built only when IsOpened is false, so Open on an open port
                // changes nothing and reports success again. A missing or busy port makes
                // SerialPort.Open throw. IsOpened then stays false, so a later Open tries again
                // with a fresh instance.
                if (!this.IsOpened)
                {
                    this.SerialPortCurrentInstance = new SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                    SerialPortCurrentInstance.Open();
                    this.IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }
                if (!this.IsOpened)
                {
                    this.Messages = "ACS_G310请求打开端口失败：" + this.PortName + this.BaudRate.ToString();
                    this.Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    this.Messages = "ACS_G310请求打开端口成功：" + this.PortName + this.BaudRate.ToString();
                    this.Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                Km_ScaleLog.WriteLog("ACS_G310", "请求打开端口状态：" + this.IsOpened.ToString()+" "+this.PortName+" "+this.BaudRate.ToString()+" "+this.MyParity.ToString()+" "+this.DataBits.ToString()+" "+this.StopBits.ToString());
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("ACS_G310", "Open打开异常：" + ex.Message);
                this.Messages = "ACS_G310Open打开异常：" + this.IsOpened.ToString()+ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        //模块3:关闭端口
        public override void Close()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Nothing happens unless IsOpened is true. The SerialPort object is kept until the
                // next Open replaces it.
                if (this.IsOpened)
                {
                    this.SerialPortCurrentInstance.Close();
                    this.IsOpened = this.SerialPortCurrentInstance.IsOpen;
                    this.Messages = "";
                    this.Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch 
            {
                Km_ScaleLog.WriteLog("ACS_G310的关闭串口：", this.IsOpened.ToString());
                this.Messages = "ACS_G310的关闭串口：" + this.IsOpened.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        //模块6:获取电子秤指定数据
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // When IsOpened is false the request is skipped and reading the port throws, which is
            // reported as FAILED. The reply must be plain number text parsed with the invariant
            // culture, so "1.235" gives 1.235. A reply that carries a unit or status text throws,
            // and Weight is reported as 0.
            decimal scaleWeight;
            scaleWeight = 0; 
            dictParams = new Dictionary<string, string>();
            try
            {
                string sendStr = "$";
                SendDataToScale(sendStr);
                // The scale is given 100 ms to answer before ReadExisting takes what is buffered.
                System.Threading.Thread.Sleep(100);
                string weight = this.SerialPortCurrentInstance.ReadExisting();
                // An empty read is not an error: WeightOut is left as it was, Weight is 0 and
                // Returns stays SUCCESS. A parsed value goes both to the local and to WeightOut.
                if (!string.IsNullOrEmpty(weight))
                {
                   scaleWeight = this.WeightOut = Convert.ToDecimal(weight, CultureInfo.InvariantCulture);
                   // This method only ever sets IsStable to true, so after one good reading the
                   // flag stays true for later calls, failed ones included.
                   IsStable = true;
                }   
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("ACS_G310", "GetScaleReturnParams: " + ex.ToString());
                this.Messages = "ACS_G310GetScaleReturnParams:" + ex.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            // The dictionary is filled whether or not the read succeeded. Weight comes from the
            // local, while the flags are inherited fields this method does not reset. ErrorMessage
            // is taken from MessageOut, not Messages.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", scaleWeight.ToString());
            dictParams.Add("TareWeight", this.tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        #endregion
    }
}
