/*
 * Reads one weight from a serial scale per call. GetWeightFromScale copies the baud rate, data
 * bits and port name from comParams, fixes one stop bit and no parity, then closes and reopens the
 * port so a new SerialPort is built with those settings. After a half-second wait it takes the
 * buffered text, keeps the last carriage-return-separated piece, puts a decimal point before its
 * last three characters and parses it. The port is closed again afterwards, and the caller learns
 * the outcome through weightOut and messageOut, where -1 means no usable weight.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Threading;
namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 大华-ACS-AB系列计价秤
    /// </summary>
    public class DaHua_ACSAB : CalulateWeight
    {
        /// <summary>
        /// 大华-ACS-AB系列
        /// </summary>
        public static string ScaleNameType = "大华-ACS-AB系列*DaHua_ACSAB";
        public DaHua_ACSAB()
        {
        }

        #region 串口操作

        /// <summary>
        /// 打开串口
        /// </summary>
        public override void Open()
        {
            // Status is reset first, so Messages and Returns afterwards describe only this
            // attempt.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            Km_ScaleLog.WriteLog(this.GetType().Name, "OpenBegin", null);
            try
            {
                // A new SerialPort is created on every open, so settings changed since the last
                // call take effect. A port left open by the previous instance is closed first.
                if (this.IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                SerialPortCurrentInstance = new SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                if (IsOpened == false)
                {
                    SerialPortCurrentInstance.Open();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                // Open can return without throwing yet leave IsOpen false; that case is also
                // reported as FAILED.
                if (IsOpened == false)
                {
                    Messages = "DaHua_ACSAB打开端口失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (System.Exception e)
            {
                // Any exception from building or opening the port, such as a missing or busy port,
                // becomes FAILED with its text in Messages; nothing is rethrown.
                Km_ScaleLog.WriteLog(this.GetType().Name, "DaHua_ACSAB打开端口异常:" + e.Message.ToString(), null);
                Messages = "DaHua_ACSAB打开端口异常:" + e.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            Km_ScaleLog.WriteLog(this.GetType().Name, "OpenEnd", null);
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            Km_ScaleLog.WriteLog(this.GetType().Name, "CloseBegin", null);
            try
            {
                // Only a port this object marked open is closed; on an instance that never opened,
                // Close does nothing.
                if (this.IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (System.Exception e)
            {
                Km_ScaleLog.WriteLog(this.GetType().Name, "DaHua_ACSAB关闭端口异常:" + e.Message.ToString(), null);
                Messages = "DaHua_ACSAB关闭端口异常:" + e.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            Km_ScaleLog.WriteLog(this.GetType().Name, "CloseEnd", null);
        }


        /// <summary>
        /// 从电子秤上获取重量
        /// </summary>
        /// <param name="comParams">参数</param>
        /// <param name="scaleParams">参数</param>
        /// <param name="weightOut">重量</param>
        /// <param name="tareWeight">风皮重</param>
        /// <param name="messageOut">错误信息</param>
        public override void GetWeightFromScale(string[] comParams, string[] scaleParams, out decimal weightOut, out decimal tareWeight, out string messageOut)
        {
            // This scale supplies no tare, so tareWeight is always 0.
            tareWeight = 0M;
            Km_ScaleLog.WriteLog(this.GetType().Name, "GetWeightFromScaleBegin", null);
            // comParams needs at least three entries in this order: baud rate, data bits, port
            // name. With fewer, the call throws before any port work.
            string param = string.Format("GetWeightFromScale参数：BaudRate:{0},DataBits:{1},PortName:{2}",
                comParams[0], comParams[1], comParams[2]);
            Km_ScaleLog.WriteLog(this.GetType().Name, param, null);

            // -1 is the failure value the rest of the method tests for; it stays -1 unless a
            // nonzero weight is parsed.
            weightOut = -1M;
            string strMessage = string.Empty;
            this.BaudRate = Convert.ToInt32(comParams[0].ToString());
            this.DataBits = Convert.ToInt32(comParams[1].ToString());
            this.PortName = Convert.ToString(comParams[2].ToString());
            // Stop bits and parity are fixed here and not read from comParams.
            this.StopBits = StopBits.One;
            this.MyParity = System.IO.Ports.Parity.None;

            // Closing first lets Open build a port with the settings just assigned.
            this.Close();

            this.Open();
            // ReadExisting returns only what is already buffered and does not wait, so the pause
            // gives the scale time to send.
            Thread.Sleep(500);
            //执行取值操作
            string resultData = this.Returns == ScaleFunctionReturnValue.FAILED ? string.Empty : this.SerialPortCurrentInstance.ReadExisting();
            if (string.IsNullOrEmpty(resultData))
            {
                weightOut = -1;
            }
            else
            {
                // If several frames arrived, only the text after the last carriage return is used.
                string[] arrval = resultData.Split(new[] { '\r' });
                string valchanged = arrval[arrval.Length - 1];

                Km_ScaleLog.WriteLog(this.GetType().Name, "返回重量：" + valchanged, null);

                string oneResult = valchanged;
                // The last three characters become the fraction: "001250" becomes "001" + "." +
                // "250", which parses with invariant culture as 1.250.
                string oneResult1 = oneResult.Substring(0, oneResult.Length - 3);
                string oneResult2 = oneResult.Substring(oneResult1.Length, 3);
                valchanged = oneResult1 + "." + oneResult2;

                decimal val = Convert.ToDecimal(valchanged, CultureInfo.InvariantCulture);

                weightOut = WeightOut = val;

                Km_ScaleLog.WriteLog(this.GetType().Name, "取重：" + valchanged, null);


                // A zero reading is treated as a failure, with a prompt to put goods on the scale.
                if (weightOut == 0)
                {
                    weightOut = -1;
                    this.MessageOut = "电子秤称重为0，请检查电子秤是否已放商品。";
                    this.Messages = "电子秤称重为0，请检查电子秤是否已放商品。";
                    this.Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            // The port is closed after every reading, whether or not a weight was parsed.
            this.Close();

            if (weightOut == -1)
            {
                string strMess = "\n请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";
                // The generic connection message is used alone, or placed in front of the
                // zero-weight prompt set above.
                if (string.IsNullOrEmpty(MessageOut))
                {
                    MessageOut = strMess;
                }
                else
                {
                    MessageOut = strMess + " 或" + MessageOut;
                }
                this.Messages = MessageOut;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            else
            {
                this.MessageOut = string.Empty;
            }

            // The message is handed out and then cleared, and Messages and Returns are reset to
            // success, so callers learn the outcome only from weightOut and messageOut.
            messageOut = this.MessageOut;
            this.MessageOut = string.Empty;
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            Km_ScaleLog.WriteLog(this.GetType().Name, "GetWeightFromScaleEnd", null);
        }

        #endregion

    }
}
