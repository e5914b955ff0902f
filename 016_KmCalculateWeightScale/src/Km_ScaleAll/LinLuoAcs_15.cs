/*
 * Reads a weighing scale's text stream from a serial port and turns the newest complete record
 * into a weight and status flags. ScaleInit converts five string settings into the port fields,
 * and Open builds and opens a SerialPort from them. GetScaleReturnParams drains whatever bytes
 * have arrived and passes them to GetWeight. GetWeight prepends the tail kept in SaveData from the
 * previous poll, so a record split across two reads can still be parsed. The calls must run in
 * order: ScaleInit, then Open, then repeated GetScaleReturnParams, and Close releases the port.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class LinLuoAcs_15 : CalulateWeight
    {
        //电子秤型号
        public static string ScaleNameType = "麟罗-ACS-15-计价秤*" + "LinLuoAcs_15";
        //控件提示
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n"
                                            + "2、波特率：9600\r\n" + "3、数据位：8位\r\n" + "4、停止位：1个\r\n" + "5、奇偶校验：无\r\n"
                                            + "注意：打印使用指令打印，可根据情况自行选择";
        /// <summary>
        /// Raw text carried between polls, capped at the last 100 characters; it starts empty, so
        /// the first poll parses only what was read then.
        /// </summary>
        public string SaveData = "";
        public LinLuoAcs_15() : base()
        {
        }
        /// <summary>
        /// 获取麟罗-ACS-15*LinLuoAcs_15设置默认值
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            Dictionary<string, string> dicParms = new Dictionary<string, string>();
            dicParms.Add("WeighPort", "COM1");
            dicParms.Add("BaudRate", "9600");
            dicParms.Add("DataLength", "8");
            dicParms.Add("StopLength", "1");
            dicParms.Add("OddEven", "0");
            return dicParms;
        }
        /// <summary>
        /// 操作界面显示
        /// </summary>
        /// <param name="ControlParams">拿到界面各控件</param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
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
        /// <summary>
        /// 开机初始化：
        /// </summary>
        /// <param name="comParams">参数：波特率、数据位、COM端口号、停止位、校验位</param>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // Execution still goes on into the try; indexing the null array throws there, so the
            // catch logs it and Returns stays FAILED.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("LinLuoAcs_15的ScaleInit：", "初始参数为空", null);
                Messages = "LinLuoAcs_15的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string stopBit = Convert.ToString(comParams[3].ToString());
                string odd = Convert.ToString(comParams[4].ToString());
                // Stop-bit codes "0" to "3" map to None, One, Two and OnePointFive; for example
                // "3" gives OnePointFive, and any other text falls back to None.
                switch (stopBit)
                {
                    case "0":
                        StopBits = System.IO.Ports.StopBits.None; break;
                    case "1":
                        StopBits = System.IO.Ports.StopBits.One; break;
                    case "2":
                        StopBits = System.IO.Ports.StopBits.Two; break;
                    case "3":
                        StopBits = System.IO.Ports.StopBits.OnePointFive; break;
                    default:
                        StopBits = System.IO.Ports.StopBits.None; break;
                }
                // Parity codes "0" to "4" map to None, Odd, Even, Mark and Space; unknown text
                // falls back to None.
                switch (odd)
                {
                    case "0":
                        MyParity = System.IO.Ports.Parity.None;
                        break;
                    case "1":
                        MyParity = System.IO.Ports.Parity.Odd;
                        break;
                    case "2":
                        MyParity = System.IO.Ports.Parity.Even;
                        break;
                    case "3":
                        MyParity = System.IO.Ports.Parity.Mark;
                        break;
                    case "4":
                        MyParity = System.IO.Ports.Parity.Space;
                        break;
                    default:
                        MyParity = System.IO.Ports.Parity.None;
                        break;
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception error)
            {
                Km_ScaleLog.WriteLog("LinLuoAcs_15", "ScaleInit: " + error.ToString(), null);
                Messages = "LinLuoAcs_15的ScaleInit异常：" + error.ToString();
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
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    // IsOpened is read back from the port rather than assumed, so the check below
                    // reports FAILED if the port did not open.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                if (!IsOpened)
                {
                    Messages = "LinLuoAcs_15打开端口失败！" + IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                // The log line is written on both outcomes and records the full port settings
                // used.
                Km_ScaleLog.WriteLog("LinLuoAcs_15", "请求打开端口状态：" + IsOpened.ToString() + " " + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString(), null);
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("LinLuoAcs_15", "Open打开异常：" + e.Message, null);
                Messages = "LinLuoAcs_15Open打开异常:" + e.Message;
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
                // Close is only called while IsOpened is set. IsOpened is then read back from the
                // port, so a port that stays open leads to FAILED.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                if (IsOpened)
                {
                    Messages = "LinLuoAcs_15的关闭串口失败！" + IsOpened.ToString();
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
                // The exception itself is dropped; the log and Messages carry only the IsOpened
                // state.
                Km_ScaleLog.WriteLog("LinLuoAcs_15的关闭串口：", IsOpened.ToString(), null);
                Messages = "LinLuoAcs_15的关闭串口异常：" + IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 计算重量
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // d stays 0 when the read or the parse throws, so Weight is reported as 0. If
            // ReadExisting throws, GetWeight is not called and the flags keep their values from
            // the last poll.
            decimal d = 0;
            dictParams = new Dictionary<string, string>();
            try
            {
                // ReadExisting returns whatever is buffered, which may be part of a record or
                // several records. With no port created yet, this throws and the catch reports
                // FAILED.
                string resultValue = SerialPortCurrentInstance.ReadExisting();
                Km_ScaleLog.WriteLog("LinLuoAcs_15的GetWeight.resultValue", "电子秤返回数据" + resultValue, null);
                d = WeightOut = GetWeight(resultValue);
            }
            catch (Exception error)
            {
                Km_ScaleLog.WriteLog("LinLuoAcs_15", "GetScaleReturnParams: " + error.ToString(), null);
                Messages = "LinLuoAcs_15GetScaleReturnParams:" + error.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            // The dictionary is filled after the catch, so callers get the same keys on success
            // and on failure.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", d.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 接收到数据时触发 
        /// </summary>
        /// <param name="resultValue"></param>
        private decimal GetWeight(string resultValue)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            IsStable = false;
            decimal weight = 0;
            // Only the flags are cleared here; parsing continues, and with a non-empty SaveData
            // the last kept record is parsed again. A null read with an empty SaveData makes
            // Regex.Split throw, so the catch returns 0.
            if (string.IsNullOrEmpty(resultValue))
            {
                Km_ScaleLog.WriteLog("LinLuoAcs_15的GetWeight.resultValue", "电子秤返回数据有问题" + resultValue, null);
                IsStable = false;
                IsZero = false;
                IsSuttle = false;
            }
            try
            {
                if(SaveData.Length>0)
                {
                    resultValue = SaveData + resultValue;
                }
                Km_ScaleLog.WriteLog("GetWeight", " 最终处理数据: " + resultValue, null);
                // For example "ST,GS,+ 0001.250KGST,GS,+ 0001.260KG" splits into "ST,GS,+
                // 0001.250", "ST,GS,+ 0001.260" and an empty string.
                string[] strsArray = System.Text.RegularExpressions.Regex.Split(resultValue, "KG");
                // Walks backwards so the newest record wins; in the example the empty tail is
                // skipped and "ST,GS,+ 0001.260" is used.
                for (int i = strsArray.Length - 1; i >= 0; i--)
                {
                    // A short leftover such as "ST,GS,+ 00" (10 characters) does not qualify; a
                    // full record such as "ST,GS,+ 0001.260" has 16.
                    if (strsArray[i].Contains(',') && strsArray[i].Length >= 14)
                    {
                        // A segment with fewer than three comma fields throws
                        // IndexOutOfRangeException, which sends control to the catch.
                        string[] strsArray1 = (strsArray[i]).ToString().Split(',');
                        string isWeight = strsArray1[0].Trim();
                        string suttle = strsArray1[1].Trim();
                        // The whole third field is the weight, "+ 0001.250" or "- 0001.250"
                        // too; its spaces are removed so the sign joins the digits.
                        string weightString = strsArray1[2].Replace(" ", "");
                        // For "ST,GS,+ 0001.260", stable becomes true, suttle becomes false and
                        // the weight is 1.260; "NT" in the second field sets IsSuttle.
                        IsStable = isWeight == "ST" ? true : false;
                        IsZero = Convert.ToDecimal(weightString, CultureInfo.InvariantCulture) == 0 ? true : false;
                        IsSuttle = suttle == "NT" ? true : false;
                        if (string.IsNullOrEmpty(weightString))
                            break;
                        //判断是否有负号
                        if (weightString.Contains("-"))
                        {
                            weightString = weightString.Replace(" ", "");
                        }
                        // The invariant culture fixes '.' as the decimal separator whatever the
                        // machine locale; "-0001.250" parses to -1.250.
                        weight = Convert.ToDecimal(weightString, CultureInfo.InvariantCulture);
                        // Only the newest qualifying record is used.
                        break;
                    }
                }
                // The whole combined text is kept, not just the unparsed tail. For example, 130
                // characters are cut to the last 100, which are characters 30 to 129.
                SaveData = resultValue;
                if (SaveData.Length > 100)
                {
                    SaveData = SaveData.Substring(SaveData.Length - 100,100);
                }
                Km_ScaleLog.WriteLog("GetWeight", " SaveData保存: " + SaveData, null);
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
                return weight;
            }
            catch (Exception error)
            {
                Km_ScaleLog.WriteLog("LinLuoAcs_15", "GetWeight: " + error.ToString(), null);
                Messages = "LinLuoAcs_15GetWeight异常:" + error.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
                return decimal.Zero;
            }
        }
    }
}
