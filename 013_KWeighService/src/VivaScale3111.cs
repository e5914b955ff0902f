/*
 * Reads a serial scale by event. After the port opens, the DataReceived handler parses each
 * 26-byte ASCII frame into WeightOut and IsStable, so the polled GetWeight does nothing. A frame
 * is accepted only when the read is exactly 26 bytes long with 0x02 first and 0x03 last. Any other
 * read is discarded, and no leftover bytes are kept. Zero and tare write fixed five-byte commands
 * to the port and log the action.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System;
using System.Globalization;
using System.IO.Ports;

namespace K.WeighService
{
    public class VivaScale3111 : CommonProtocol
    {
        #region 变量

        public static string ScaleNameType = "托利多-VIVA3111-计价秤*VivaScale3111";

        #endregion 变量

        #region 基础方法

        public VivaScale3111() : base()
        {
            //重置默认参数
            InitParam.DataBits = "7";
            InitParam.Parity = "1";
        }

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("VivaScale3111", "托利多-VIVA3111-计价秤", ScaleTypeEnum.Com);
        }

        /// <summary>
        /// With a threshold of 26, the DataReceived event fires once at least 26 bytes, one frame's
        /// worth, are in the receive buffer.
        /// </summary>
        protected override void OpenAfter()
        {
            //设置数据下发的模式：每次26个
            SerialPortCurrentInstance.ReceivedBytesThreshold = 26;
            //打开串口设置监听接收到数据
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

        #endregion 基础方法

        #region 特殊方法

        /// <summary>
        /// 发送置零发送电子秤第二条命令获取数据
        /// </summary>
        public override void SendZero()
        {
            byte[] cmd = { 0x04, 0x02, 0x31, 0x31, 0x03 };
            SendDataToScale(cmd);
            Log.WriteLog("VIVA3111：", "置零");
        }

        /// <summary>
        /// 发送去皮
        /// </summary>
        ///  <param name="rbuf">发送去皮命令</param>
        public override void SendTare(string rbuf)
        {
            byte[] cmd = { 0x04, 0x02, 0x31, 0x32, 0x03 };
            SendDataToScale(cmd);
            Log.WriteLog("VIVA3111：", "去皮");
        }

        #endregion 特殊方法

        #region 主要获取外界重量的方法

        /// <summary>
        /// 串口接收到数据才触发的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // The 50 ms pause gives the rest of a frame time to arrive before ReadExisting
                // empties the buffer.
                System.Threading.Thread.Sleep(50);
                string sbuf = SerialPortCurrentInstance.ReadExisting();
                Log.WriteLog("获取数据：" + sbuf);
                byte[] buffer = CharTranslateUtil.StrToAsciiByte(sbuf);
                var datares = CharTranslateUtil.BytesToString(buffer);
                // The bytes are compared through ToString, so "2" and "3" mean byte values 2 and
                // 3, the frame's start and end bytes.
                if (!string.IsNullOrEmpty(sbuf) && (buffer[0].ToString() == "2") && (buffer[buffer.Length - 1].ToString() == "3")
                    && (buffer.Length == 26))
                {
                    // The loop body runs once, because both paths end in break, so only the weight
                    // field at the fixed offsets is read.
                    int i = 0;
                    while (i < buffer.Length)
                    {
                        buffer[i] = 0x02;
                        //电子秤返回数据，下面5个电子秤有实际意义的数，可以通过ASCII转换成浮点数，除以1000获得kg数,不满100kg 【XX.XXX】
                        var weightStr = CharTranslateUtil.AsciiByteToStr(new[] { buffer[i + 6], buffer[i + 7], buffer[i + 8], buffer[i + 9], buffer[i + 10] });
                        //对重量数据进行格式处理
                        var weightInteger = weightStr.Substring(0, 2);
                        // The weight digits sit at indices 6 to 10 and are split 2+3, e.g. "12345"
                        // becomes "12.345", which parses as 12.345.
                        var weightDecimal = weightStr.Substring(2, 3);
                        weightStr = weightInteger + "." + weightDecimal;
                        //如果显示桥超载时，改变稳定性
                        if (weightStr.Trim() == "^^.^^^")
                        {
                            IsStable = false;
                        }
                        if (weightStr.Trim() == "uu.uuu") //显示桥无效
                        {
                            IsStable = false;
                        }

                        if (string.IsNullOrEmpty(weightStr)) break;
                        // For the overload or invalid markers this conversion throws. The catch
                        // logs it and the status check below is skipped, which leaves IsStable
                        // false.
                        WeightOut = Convert.ToDecimal(weightStr, CultureInfo.InvariantCulture);
                        break;
                    }

                    // Character 4 of the frame is the status: "0" means stable, "1" unstable, and
                    // anything else keeps the prior state. It is applied after the weight, so it
                    // decides the final IsStable.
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
                Log.WriteLog($"VIVA3111：", $"取重异常{ex}");
            }
        }

        /// <summary>
        /// 使用继承后的串口对象读取
        /// </summary>
        protected override void GetWeight()
        {
            //20210707 移到【收到数据时处理】
        }

        #endregion 主要获取外界重量的方法
    }
}
