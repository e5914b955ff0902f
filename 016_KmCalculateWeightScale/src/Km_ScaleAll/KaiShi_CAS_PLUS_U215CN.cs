/*
 * Polls the scale by request and reply. Each GetScaleReturnParams call writes command byte 0x50,
 * waits, reads whatever has arrived and parses it in GetWeight. GetWeight compares the reply's
 * StringToHex form against fixed strings for an unstable reply and for a zero reply, then takes
 * the whole part and three decimals from fixed positions in that form. ScaleInit, Open, Close and
 * SendDataToScale handle the settings and IsOpened the same way as in KaiShiAcsAB. The dictionary
 * reports the weight parsed during that call, not WeightOut.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO.Ports;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class KaiShi_CAS_PLUS_U215CN : CalulateWeight
    {
        //支持的秤
        public static string ScaleNameType = "上海凯士-U215CN-计价秤*KaiShi_CAS_PLUS_U215CN";

        //告示信息
        public static string ScaleTip = @"如果该电子秤出现取值不正确的现象，
可尝试将该电子称在称上设置为应答模式，设置如下：
  1.同时按下 “清除”+“0”键，进入通讯模式设置界面
  2.输入模式代码（0、1、2、3）3为应答模式
  3.按“去皮”保存设置";

        public string SaveData = "";

        /// <summary>
        /// 默认值
        /// </summary>
        /// <returns></returns>
        public static new Dictionary<string, string> defaultArguments()
        {
            // OddEven "0" maps to Parity.None in ScaleInit's parity mapping.
            return new Dictionary<string, string> { 
                { "WeighPort", "COM1"},
                {"BaudRate","9600"},
                {"DataLength","8"},
                {"StopLength","1"},
                {"OddEven","0"}
            };
        }

        /// <summary>
        /// UI的显示类型
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Every key is added with Add, so a dictionary that already holds any of them makes
            // the call throw.
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            ControlParams.Add("plSuttle", "false");
            ControlParams.Add("lblSuttle", "false");
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero","true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "200");
        }
        /// <summary>
        /// 电子秤参数初始化
        /// </summary>
        /// <param name="comParams">各种参数</param>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // A null array stops the method before any port field changes.
            if (comParams == null)
            {
                //写日志
                Km_ScaleLog.WriteLog("KaiShi_CAS_PLUS_U215CN：", "初始参数为空", null);
                Messages = "KaiShi_CAS_PLUS_U215CN的ScaleInit:初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
                return;
            }
            try
            {
                // Expected order: [0] baud, [1] data bits, [2] port name, [3] stop-bit code, [4]
                // parity code. A non-numeric baud rate or data-bit count throws into the catch,
                // and fields assigned before the failure keep their new values.
                base.BaudRate = Convert.ToInt32(comParams[0].ToString()); //波特率
                base.DataBits = Convert.ToInt32(comParams[1].ToString());   //数据位
                base.PortName = Convert.ToString(comParams[2].ToString());   //端口号
                string stopbit = Convert.ToString(comParams[3].ToString());  //停止位 0无 1一位 2两位
                string oddeven = Convert.ToString(comParams[4].ToString());  //校验位 0无 奇 偶

                // Only "0" to "3" are recognised; any other stop-bit code is treated like "0".
                switch (stopbit)
                {
                    case "0":
                        base.StopBits = StopBits.None;
                        break;
                    case "1":
                        base.StopBits = StopBits.One;
                        break;
                    case "2":
                        base.StopBits = StopBits.Two;
                        break;
                    case "3":
                        base.StopBits = StopBits.OnePointFive;
                        break;
                    default:
                        base.StopBits = StopBits.None;
                        break;
                }
                // Only "0" to "4" are recognised; any other parity code gives Parity.None.
                switch (oddeven)
                {
                    case "0":
                        base.MyParity = Parity.None;
                        break;
                    case "1":
                        base.MyParity = Parity.Odd;
                        break;
                    case "2":
                        base.MyParity = Parity.Even;
                        break;
                    case "3":
                        base.MyParity = Parity.Mark;
                        break;
                    case "4":
                        base.MyParity = Parity.Space;
                        break;
                    default:
                        base.MyParity = Parity.None;
                        break;
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                //写日志
                Km_ScaleLog.WriteLog("KaiShi_CAS_PLUS_U215CN", "ScaleInit: " + ex.ToString(), null);
                Messages = "KaiShi_CAS_PLUS_U215CN的ScaleInit异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 发获第一条命令给电子秤
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            //开市普通电子秤的发送命令给电子秤的代码
            byte[] buffer = new byte[] { 0x50 };
            // This is the same byte that GetScaleReturnParams sends on each poll.
            SendDataToScale(buffer);
        }
        /// <summary>
        /// 通过秤端口发送数据
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(byte[] buffer)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A port that is not open is skipped without error and SUCCESS is reported.
                if (this.IsOpened)
                {
                    this.SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch
            {
                string b = "KaiShi_CAS_PLUS_U215CN的发送命令状态：";
                string a = "命令发送失败";
                byte[] bytes = buffer;
                // ToString on a byte array gives its type name, not its contents.
                string str2 = ((bytes == null) ? null : bytes.ToString());
                Km_ScaleLog.WriteLog(b, a +  str2, null);

                string c = "KaiShi_CAS_PLUS_U215CN的发送命令状态：命令发送失败";
                byte[] bufferT = buffer;
                string str4 = ((bufferT == null) ? null : bufferT.ToString());
                Messages = c + str4;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A new SerialPort is created only while IsOpened is false, so a port that is
                // already open is kept.
                if (!this.IsOpened)
                {
                    // A new SerialPort is built on every Open made while IsOpened is false, each
                    // time from the current base settings.
                    this.SerialPortCurrentInstance = new SerialPort(base.PortName, base.BaudRate, base.MyParity, base.DataBits, base.StopBits);
                    this.SerialPortCurrentInstance.Open();
                    // IsOpened mirrors the port's real state after Open.
                    this.IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }
                if (!this.IsOpened)
                {
                    Messages = "KaiShi_CAS_PLUS_U215CN打开端口失败！" + IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                Km_ScaleLog.WriteLog("KaiShi_CAS_PLUS_U215CN", "请求打开端口状态：" + IsOpened.ToString() + " " + PortName + " " + BaudRate.ToString() +
                    " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString(), null);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("KaiShi_CAS_PLUS_U215CN", "Open打开异常：" + ex.Message, null);
                Messages = "KaiShi_CAS_PLUS_U215CN中Open打开异常！" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 关闭端口
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // IsOpened is read back from the port after closing, and FAILED is reported only
                // if the port still reports open.
                if (this.IsOpened)
                {
                    this.SerialPortCurrentInstance.Close();
                    this.IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }
                if (this.IsOpened)
                {
                    Messages = "KaiShi_CAS_PLUS_U215CN的关闭串口失败！" + IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch
            {
                // This catch logs only the IsOpened flag and not the exception.
                Km_ScaleLog.WriteLog("KaiShi_CAS_PLUS_U215CN的关闭串口：", IsOpened.ToString(), null);
                Messages = "KaiShi_CAS_PLUS_U215CN的关闭串口：" + IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 字符串转换成重量
        /// </summary>
        /// <param name="resultByte"></param>
        /// <returns></returns>
        private decimal GetWeight(string resultByte)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal weight = 0;
            try
            {
                // This wait comes on top of the 100 ms already spent in GetScaleReturnParams, so
                // each poll blocks for at least about 200 ms.
                Thread.Sleep(100);

                // All comparisons and offsets below apply to the string that
                // CharTranslateUtil.StringToHex returns, not to the raw reply.
                string strdata = CharTranslateUtil.StringToHex(resultByte);

                // The unstable reply sets MessageOut and FAILED, but parsing goes on. The SUCCESS
                // written at the end replaces Messages and Returns, and only MessageOut keeps the
                // text.
                if (strdata == "3F3F3F3F3F")
                {
                    MessageOut = "\n"+"电子秤不稳定，获得称重商品的重量无效。";
                    Messages = "电子秤不稳定，获得称重商品的重量无效。";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                // The zero replies and an empty string set WeightOut to -1. For the non-empty
                // forms the parse below still runs and returns its own value.
                if (strdata == "22020302E303030204B47" || strdata == "22020302E303030" || string.IsNullOrEmpty(strdata))
                {
                    WeightOut = -1;
                    MessageOut = "\n" + "电子秤称重为0，请检查电子秤是否已放商品。";
                    Messages = "电子秤称重为0，请检查电子秤是否已放商品。";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }

                if (!string.IsNullOrEmpty(strdata))
                {
                    // newStr is the ten characters starting at index 5, and a shorter string
                    // throws into the catch. For "22020302E303030", newStr is "302E303030".
                    string newStr = strdata.Substring(5, 10);
                    if (!string.IsNullOrEmpty(newStr))
                    {
                        string whole = newStr.Substring(0, 2);
                        // If either of the first two characters is '3', only the second is kept.
                        // For "30" this gives "0"; a pair without a '3' is kept whole.
                        if (whole.Contains("3"))
                        {
                            whole = whole.Substring(1, 1);
                        }
                        // The decimals are taken from newStr's characters at positions 5, 7 and 9.
                        // In the example they are "0", "0" and "0", so the weight is 0.000.
                        string dot1 = newStr.Substring(5, 1);
                        string dot2 = newStr.Substring(7, 1);
                        string dot3 = newStr.Substring(9, 1);
                        // The invariant culture makes '.' the decimal separator on any locale.
                        weight = Convert.ToDecimal(whole + "." + dot1 + dot2 + dot3, CultureInfo.InvariantCulture);
                    }
                }
                // Every path that does not throw ends here, including the unstable and zero cases,
                // so Returns always reads SUCCESS after them.
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("KaiShi_CAS_PLUS_U215CN", "异常: " + ex.ToString(), null);
                Messages = "KaiShi_CAS_PLUS_U215CN中GetWeight异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            // Returns 0 when nothing was parsed or an exception was caught.
            return weight;
        }
        /// <summary>
        /// 获取数据到返回值
        /// </summary>
        /// <param name="dictParams">返回的参数</param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            //发送命令
            decimal weight = 0;
            dictParams = new Dictionary<string, string>();
            try
            {
                // The request is sent on every poll, but SendDataToScale writes only while
                // IsOpened is true; reading is attempted either way.
                byte[] buffer = new byte[] { 0x50 };
                this.SendDataToScale(buffer);

                // The scale is given 100 ms to answer the request before the buffer is read.
                Thread.Sleep(100);
                // Takes everything buffered at this moment, which may include leftovers from
                // earlier replies.
                string data = this.SerialPortCurrentInstance.ReadExisting();
                weight = GetWeight(data);
                // The scale counts as stable for any non-empty reply other than the unstable one.
                // IsZero is never set in this class.
                if (!string.IsNullOrEmpty(data) && CharTranslateUtil.StringToHex(data) != "3F3F3F3F3F")
                {
                    // A non-empty reply marks the scale stable, unless it is the unstable reply.
                    IsStable = true;
                }
                else
                {
                    IsStable = false;
                    Thread.Sleep(1);
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("KaiShi_CAS_PLUS_U215CN", "GetScaleReturnParams: " + ex.ToString(), null);
                Messages = "KaiShi_CAS_PLUS_U215CN中GetScaleReturnParams异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // The log shows the local weight, which stays 0 if an exception was caught.
            Km_ScaleLog.WriteLog("KaiShi_CAS_PLUS_U215CN", "重量: " + weight.ToString(), null);
            //解析返回值并返回
            dictParams.Add("IsStable", this.IsStable.ToString());
            dictParams.Add("IsZero", this.IsZero.ToString());          
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            // Reports the weight parsed during this call. WeightOut is only touched by GetWeight's
            // zero-reply branch.
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", base.tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }
    }
}
