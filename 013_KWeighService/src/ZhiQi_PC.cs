/*
 * Serial-port driver for a PC scale built on CommonProtocol, with COM2 as the default port. Each
 * poll sends a one-byte request, takes whatever text is waiting on the port, and turns it into a
 * hex string. It checks that string's first and last digits, then rebuilds seven ASCII characters
 * from a 14-digit slice to get the weight. Zero and tare commands go out only while the port is
 * open, and send failures are logged, not thrown.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using K.Service.Enums;
using K.Service.Dtos.Weight;
using System.IO.Ports;
using System.Threading;



namespace K.WeighService
{
    public class ZhiQi_PC : CommonProtocol
    {
        public ZhiQi_PC()
        {
            InitParam.Com = "COM2";
        }

        #region Override Methods

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("ZhiQi_PC", "智崎-PC秤", ScaleTypeEnum.Pc);
        }

        /// <summary>
        /// The command is written only when IsOpened is true, but the log entry is written either
        /// way.
        /// </summary>
        public override void SendZero()
        {
            try
            {
                if (this.IsOpened)
                {
                    SerialPortCurrentInstance.Write("ZK" + "\r\n");
                }
                Log.WriteLog("AURORA_S1_RongTa_Pc：", "清零", null);
            }
            catch
            {
                Log.WriteLog("AURORA_S1_RongTa_Pc的发送命令状态：", "命令发送失败ZK", null);
            }
        }

        public override void SendTare(string rbuf)
        {
            byte[] sendBytes = new byte[5] { 0X3C, 0X3E, 0X54, 0X4B, 0X09 };//<>TK\t
            try
            {
                if (this.IsOpened)
                {
                    SerialPortCurrentInstance.Write(sendBytes, 0, sendBytes.Length);
                }

                Log.WriteLog("AURORA_S1_RongTa_Pc：", "去皮", null);
            }
            catch
            {
                string s = CharTranslateUtil.BytesToString(sendBytes);
                Log.WriteLog("AURORA_S1_RongTa_Pc的发送命令状态：", "命令发送失败" + s, null);
            }
        }


        #endregion

        #region CalculateWeight Methods
        /// <summary>
        /// Returns the previous WeightOut when the text is blank, has the wrong first or last hex
        /// digit, or fails to parse. A non-matching frame waits 80 ms before returning, and an
        /// exception waits 100 ms.
        /// </summary>
        private decimal GetWeight(string resultByte)
        {
            Log.WriteLog("获取值：" + resultByte, "", null);
            var hexstr = CharTranslateUtil.StringToHex(resultByte);
            Log.WriteLog("获取值16进制：" + hexstr, "", null);
            if (string.IsNullOrWhiteSpace(hexstr))
            {
                return WeightOut;
            }
            try
            {
                if (hexstr.Substring(0, 1) == "1" && hexstr.Substring(hexstr.Length - 1, 1) == "4")
                {
                    // Hex digits 4-17 are read in pairs, so "31" becomes byte 0x31, the character
                    // '1'. Spaces are stripped from the resulting seven characters before the
                    // invariant-culture parse.
                    var strWeight = hexstr.Substring(4, 14);
                    byte[] weightBytes = new byte[strWeight.Length / 2];
                    Log.WriteLog("重量2：" + strWeight, "", null);
                    for (int i = 0; i < strWeight.Length / 2; i++)
                    {
                        byte asciiByte = Convert.ToByte(strWeight.Substring(i * 2, 2), 16);
                        weightBytes[i] = asciiByte;
                    }

                    var temp = Encoding.ASCII.GetString(weightBytes);
                    temp = temp.Replace(" ", "");//替换掉一切空格
                    Log.WriteLog("重量3：" + temp, "", null);
                    WeightOut = Convert.ToDecimal(temp, CultureInfo.InvariantCulture);
                    // Stability comes from the raw reply containing 'S' anywhere.
                    IsStable = resultByte.Contains("S") ? true : false;
                }
                else
                {
                    Thread.Sleep(80);
                }
            }
            catch (Exception ex)
            {
                Thread.Sleep(100);
                Log.WriteLog("获取值：" + hexstr + "错误：" + ex.Message, "", null);
            }

            return WeightOut;
        }

        protected override void GetWeight()
        {
            byte[] cmd = new byte[1] { 0X11 };//11H
            SendDataToScale(cmd);
            // ReadExisting returns only what has already arrived, so the reply may be empty or
            // partial. An empty read waits 50 ms instead of parsing.
            var result = SerialPortCurrentInstance.ReadExisting();
            if (!string.IsNullOrWhiteSpace(result))
            {
                WeightOut = this.GetWeight(result);
            }
            else
            {
                Thread.Sleep(50);
            }
        }
        #endregion
    }
}
