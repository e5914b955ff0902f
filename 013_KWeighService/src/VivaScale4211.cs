/*
 * Reads a serial scale by event. Once the port is open, the DataReceived handler waits briefly and
 * reads the buffered text. For a read of exactly 26 bytes framed by 0x02 and 0x03, it updates
 * WeightOut, IsStable and IsOverLoad. The polled GetWeight is empty because all parsing happens in
 * the handler. An overload reading sets IsOverLoad and keeps the previous WeightOut instead of
 * parsing the marker. Zero, tare and the first command write fixed five-byte frames to the port.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System;
using System.Globalization;
using System.IO.Ports;

namespace K.WeighService
{
    public class VivaScale4211 : CommonProtocol
    {
        #region 判断重量是否超载

        /// <summary>
        /// 是否超载
        /// </summary>
        public bool IsOverLoad { get; set; }

        #endregion

        #region 基础方法

        public VivaScale4211() : base()
        {
            InitParam.DataBits = "7";
            InitParam.Parity = "2";
        }

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("VivaScale4211", "托利多-VIVA4211定制版-计价秤", ScaleTypeEnum.Com);
        }

        /// <summary>
        /// 设置数据下发的模式：每次18个
        /// </summary>
        protected override void OpenAfter()
        {
            // The event fires once 18 bytes are buffered, but the handler accepts only 26-byte
            // reads, so its 50 ms wait has to let the rest of the frame arrive.
            SerialPortCurrentInstance.ReceivedBytesThreshold = 18;
            SerialPortCurrentInstance.DataReceived += SerialPortCurrentInstance_DataReceived;
        }

        /// <summary>
        /// 连接电子秤后，下发给电子秤的第一条命令
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            byte[] cmd = { 0x04, 0x02, 0x31, 0x33, 0x03 };
            SendDataToScale(cmd);
        }

        public void SendTareWeightCommandToScale()
        {
            // Sends the same bytes as SendFirstCommandToScale.
            byte[] cmd = { 0x04, 0x02, 0x31, 0x33, 0x03 };
            SendDataToScale(cmd);
        }

        #endregion

        #region 监听到信息后进行判断处理的方法

        /// <summary>
        /// 串口接收到数据才触发的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                System.Threading.Thread.Sleep(50);
                //接收电子秤返回的字符串
                string sbuf = SerialPortCurrentInstance.ReadExisting();
                Log.WriteLog("获取数据：" + sbuf);
                //将电子秤返回的字符串转成ASCII码，对ASCII码的形式进行处理
                byte[] buffer = CharTranslateUtil.StrToAsciiByte(sbuf);
                var datares = CharTranslateUtil.BytesToString(buffer);
                // A read shorter or longer than 26 bytes, such as two frames at once, is dropped
                // entirely, and nothing is kept for the next event.
                if (!string.IsNullOrEmpty(sbuf) &&buffer[0].ToString() == "2" &&buffer[buffer.Length - 1].ToString() == "3"&& buffer.Length == 26)
                {
                    int i = 0;
                    while (i < buffer.Length)
                    {
                        buffer[i] = 0x02;
                        //电子秤返回数据，下面5个电子秤有实际意义的数，可以通过ASCII转换成浮点数，除以1000获得kg数,不满100kg 【XX.XXX】
                        var weightStr = CharTranslateUtil.AsciiByteToStr(new[] { buffer[i + 6], buffer[i + 7], buffer[i + 8], buffer[i + 9], buffer[i + 10] });
                        //对重量数据进行格式处理
                        var weightInteger = weightStr.Substring(0, 2);
                        var weightDecimal = weightStr.Substring(2, 3);
                        weightStr = weightInteger + "." + weightDecimal;
                        //如果显示桥超载时，改变稳定性
                        if (weightStr.Trim() == "^^.^^^")
                        {
                            // Overload is flagged before the number is parsed, so the break below
                            // skips Convert.ToDecimal and WeightOut keeps its last value.
                            IsOverLoad = true;
                            IsStable = false;
                        }
                        else
                        {
                            IsOverLoad = false;
                        }
                        if (weightStr.Trim() == "uu.uuu") //显示桥无效
                        {
                            IsStable = false;
                        }

                        if (string.IsNullOrEmpty(weightStr)|| IsOverLoad) break;
                        // The invalid marker "uu.uuu" still reaches this conversion, which throws;
                        // the catch logs it and the status check is skipped.
                        WeightOut = Convert.ToDecimal(weightStr, CultureInfo.InvariantCulture);
                        break;
                    }
                    // The status character at index 4 is applied last, so "0" sets IsStable to
                    // true even when the overload check above cleared it.
                    if (sbuf.Substring(4, 1) == "0")
                    {
                        IsStable = true;
                    }
                    else if (sbuf.Substring(4, 1) == "1")
                    {
                        IsStable = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog($"VivaScale：", $"取重异常{ex}");
            }
        }

        /// <summary>
        /// 使用继承后的串口对象读取
        /// </summary>
        protected override void GetWeight()
        {
            //20210707 移到【收到数据时处理】
        }

        #endregion

        #region 特殊方法

        /// <summary>
        /// 发送置零发送电子秤第二条命令获取数据
        /// </summary>
        public override void SendZero()
        {
            byte[] cmd = { 0x04, 0x02, 0x31, 0x31, 0x03 };
            SendDataToScale(cmd);
            Log.WriteLog("VivaScale：", "置零");
        }

        /// <summary>
        /// 发送去皮
        /// </summary>
        ///  <param name="rbuf">发送去皮命令</param>
        public override void SendTare(string rbuf)
        {
            byte[] cmd = { 0x04, 0x02, 0x31, 0x32, 0x03 };
            SendDataToScale(cmd);
            Log.WriteLog("VivaScale：", "去皮");
        }

        #endregion
    }
}
