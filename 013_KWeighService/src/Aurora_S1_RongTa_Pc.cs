/*
 * Receives weight frames by event instead of polling: OpenAfter subscribes to the port's
 * DataReceived, and the handler parses each arrival, so GetWeight is empty. The handler
 * hex-encodes the received text and checks its first and last hex characters. It then decodes six
 * ASCII bytes into a weight with three decimals and reads stability from a status pair. Zero and
 * tare write fixed four-byte commands. Defaults are COM2 at 19200 baud.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Threading;
using K.Service.Dtos.Weight;
using K.Service.Enums;

namespace K.WeighService
{

    /// <summary>
    /// AURORA-S1-容大系列recv
    /// </summary>
    public class AURORA_S1_RongTa_Pc : CommonProtocol
    {

        public AURORA_S1_RongTa_Pc()
        {
            InitParam.Com = "COM2";
            InitParam.BaudRate = "19200";
        }

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("AURORA_S1_RongTa_Pc","厦门容大-AURORA-S1-RongTa-PC秤",ScaleTypeEnum.PC);
        }

        protected override void OpenAfter()
        {
            // DataReceived is raised only once at least 11 bytes are buffered.
            SerialPortCurrentInstance.ReceivedBytesThreshold = 11;
            SerialPortCurrentInstance.DataReceived += SerialPortCurrentInstance_DataReceived;
        }

       
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Reset on every receive event, before and regardless of whether the frame parses.
            ReadWeightFailCount = 0;
            string hex = CharTranslateUtil.StringToHex(SerialPortCurrentInstance.ReadExisting());
            Log.WriteLog("获取值16进制：" + hex, "");

            try
            {
                if (!string.IsNullOrWhiteSpace(hex) && hex.Substring(0, 1) == "2" && hex.Substring(hex.Length - 1, 1) == "D")
                {
                    // Hex characters 1 to 12 form six bytes of ASCII text. For the text "001250",
                    // a point is inserted after the third character, giving "001.250" and a weight
                    // of 1.25.
                    string strHEX = hex.Substring(1, 12);
                    byte[] asciiBytes = new byte[strHEX.Length / 2];
                    for (int i = 0; i < strHEX.Length / 2; i++)
                    {
                        var asciiByte = Convert.ToByte(strHEX.Substring(i * 2, 2), 16);
                        asciiBytes[i] = asciiByte;
                    }
                    string li_Weight = System.Text.Encoding.ASCII.GetString(asciiBytes);
                    li_Weight = li_Weight.Insert(3, ".");
                    WeightOut = Convert.ToDecimal(li_Weight, CultureInfo.InvariantCulture);
                    // Hex characters 15 and 16 matching any of the four listed pairs mark the
                    // reading stable.
                    IsStable = (hex.Substring(15, 2) ==  "13" || hex.Substring(15, 2) == "1B" || hex.Substring(15, 2) == "33" || hex.Substring(15, 2) == "3B");
                }
            }
            catch (Exception exc)
            {
                // The handler sleeps 100 ms on the event thread before logging a malformed frame.
                Thread.Sleep(100);
                Log.WriteLog("获取值：" + hex + "错误：" + exc.Message, "");
            }
        }

        public override void SendZero()
        {
            //02 5A 03 0D
            byte[] bufferAgree = new byte[4] { 2, 90, 3, 13 };
            try
            {
                // When the port is closed nothing is sent, yet the zero is still logged.
                if(IsOpened)
                {
                    SerialPortCurrentInstance.Write(bufferAgree, 0, bufferAgree.Length);
                }
                Log.WriteLog("AURORA_S1_RongTa_Pc：", "清零");
            }
            catch 
            {
                var strDebug = CharTranslateUtil.BytesToString(bufferAgree);
                Log.WriteLog("AURORA_S1_RongTa_Pc的发送命令状态：", "命令" + "发送失败" + strDebug);
            }
        }

        public override void SendTare(string rbuf)
        {
            //02 54 03 0D
            byte[] bufferAgree = new byte[4] { 2, 84, 3, 13 };
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(bufferAgree, 0, bufferAgree.Length);
                }
                Log.WriteLog("AURORA_S1_RongTa_Pc：", "去皮");
            }
            catch 
            {
                var strDebug = CharTranslateUtil.BytesToString(bufferAgree);
                Log.WriteLog("AURORA_S1_RongTa_Pc的发送命令状态：", "命令" + "发送失败"  + strDebug);
            }
        }

        protected override void GetWeight()
        {
        }
    }
}
