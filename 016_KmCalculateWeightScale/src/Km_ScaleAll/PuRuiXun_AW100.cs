/*
 * Polls a PuRuiXun AW100 scale over a serial port. GetScaleReturnParams writes a fixed query
 * command through SendDataToScale, waits, reads whatever text has arrived and hands it to
 * GetWeight. GetWeight converts that text to hex, joins it with any fragment left from the
 * previous poll, and parses the newest complete record into weight, tare and the stable, net and
 * zero flags. Open builds the SerialPort from the port name, baud rate, data bits, stop bits and
 * parity that ScaleInit stores. SaveData and the inherited result fields carry state between
 * polls, so a poll that brings nothing new reports the last good reading.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Threading;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    class PuRuiXun_AW100 : CalulateWeight
    {
        public static string ScaleNameType = "普瑞逊-AW100-PC秤*PuRuiXun_AW100";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无";

        /// <summary>
        /// Holds the hex text of an incomplete record between polls. GetWeight puts it in front of
        /// the next reading and then clears or replaces it.
        /// </summary>
        public String SaveData = "";
        /// <summary>
        /// 构造函数
        /// </summary>
        public PuRuiXun_AW100()
        {
        }

        /// <summary>
        /// 默认参数
        /// </summary>
        /// <returns>默认参数</returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // Default settings as strings: COM1, 9600 baud, 8 data bits, 1 stop bit and OddEven
            // code "0", which ScaleInit maps to no parity.
            return new Dictionary<string, string>() { { "WeighPort", "COM1" }, { "BaudRate", "9600" }, { "DataLength", "8" }, { "StopLength", "1" }, { "OddEven", "0" } };
        }

        /// <summary>
        /// UI控制相关
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Add throws if a key is already present, so the caller must pass a dictionary without
            // these keys.
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");        //稳定
            ControlParams.Add("lblStable", "true");
            ControlParams.Add("plZero", "false");         //零位
            ControlParams.Add("lblZero", "false");
            ControlParams.Add("plSuttle", "false");       //净重
            ControlParams.Add("lblSuttle", "false");
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "150");
        }

        /// <summary>
        /// 初始化电子秤
        /// </summary>
        /// <param name="comParams">初始化参数</param>
        public override void ScaleInit(String[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // A null array stops here with FAILED and leaves every port setting as it was.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("普瑞逊-AW100-PC秤的ScaleInit：", "初始参数为空", null);
                Messages = "普瑞逊-AW100-PC秤的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
                return;
            }

            try
            {
                // The expected order is baud rate, data bits, port name, stop-bit code, parity
                // code. Fewer than five items throws after the earlier settings have already been
                // applied, and non-numeric baud or data bits fail the same way.
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());
                String stopBits = Convert.ToString(comParams[3].ToString());
                String parity = Convert.ToString(comParams[4].ToString());

                // Stop-bit codes "0" to "3" map to None, One, Two and OnePointFive, and any other
                // text falls back to None.
                switch (stopBits)
                {
                    case "0":
                        this.StopBits = StopBits.None;
                        break;
                    case "1":
                        this.StopBits = StopBits.One;
                        break;
                    case "2":
                        this.StopBits = StopBits.Two;
                        break;
                    case "3":
                        this.StopBits = StopBits.OnePointFive;
                        break;
                    default:
                        this.StopBits = StopBits.None;
                        break;
                }

                // Parity codes "0" to "4" map to None, Odd, Even, Mark and Space, and anything
                // else gives None.
                switch (parity)
                {
                    case "0":
                        this.MyParity = Parity.None;
                        break;
                    case "1":
                        this.MyParity = Parity.Odd;
                        break;
                    case "2":
                        this.MyParity = Parity.Even;
                        break;
                    case "3":
                        this.MyParity = Parity.Mark;
                        break;
                    case "4":
                        this.MyParity = Parity.Space;
                        break;
                    default:
                        this.MyParity = Parity.None;
                        break;
                }

            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("普瑞逊-AW100-PC秤", "ScaleInit: " + ex.ToString(), null);
                Messages = "普瑞逊-AW100-PC秤的ScaleInit：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 发送数据给电子秤
        /// </summary>       
        /// <param name="buffer">发送命令</param>
        public override void SendDataToScale(byte[] buffer)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // While IsOpened is false nothing is written, and the call still reports SUCCESS.
                if (this.IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                Km_ScaleLog.WriteLog("普瑞逊-AW100-PC秤的发送命令状态：", "命令发送失败" + buffer, null);
                Messages = "普瑞逊-AW100-PC秤的发送命令状态：命令发送失败" + buffer;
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
                    this.SerialPortCurrentInstance = new SerialPort(this.PortName, BaudRate, MyParity, DataBits, StopBits);
                    this.SerialPortCurrentInstance.Open();
                    // IsOpened copies the port's own IsOpen instead of being set to true, so a
                    // port that did not open leaves it false.
                    this.IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }
                if (IsOpened == false)
                {
                    Messages = "普瑞逊-AW100-PC秤请求打开端口失败：" + PortName + BaudRate;
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                Km_ScaleLog.WriteLog("普瑞逊-AW100-PC秤", "请求打开端口状态：" + this.IsOpened.ToString() + " " + PortName + " " + BaudRate + " " +
                                                         MyParity.ToString() + " " + DataBits + " " + StopBits, null);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("普瑞逊-AW100-PC秤", "Open打开异常：" + ex.Message, null);
                Messages = "普瑞逊-AW100-PC秤Open打开异常：" + ex.Message;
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
                if (this.IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    // After closing, IsOpened mirrors the port's state. The SerialPort object is
                    // kept, and the next Open replaces it with a new one.
                    this.IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }

                if (this.IsOpened)
                {
                    Messages = "普瑞逊-AW100-PC秤的关闭串口失败！";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch
            {
                Km_ScaleLog.WriteLog("普瑞逊-AW100-PC秤的关闭串口：", this.IsOpened.ToString(), null);
                Messages = "普瑞逊-AW100-PC秤的关闭串口：" + this.IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        private decimal GetWeight(String resultByte)
        {
            Messages = "";
            // Resetting Returns here overwrites the status that SendDataToScale set earlier in the
            // same poll.
            Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal resultWeight = 0;
            string[] resultArr = null;
            try
            {
                // The rest of this method works on the hex text, reading two characters per byte.
                resultByte = CharTranslateUtil.StringToHex(resultByte);//字符转16进制
                Km_ScaleLog.WriteLog("普瑞逊-AW100-PC秤", "16进制后: " + resultByte, null);

                // A fragment saved by the previous poll goes first, so a record split across two
                // reads is joined back together.
                if (SaveData.Length > 0)
                {
                    resultByte = SaveData + resultByte;
                    SaveData = "";
                }

                Km_ScaleLog.WriteLog("普瑞逊-AW100-PC秤", "拼接后完整数据resultByte: " + resultByte, null);

                // The hex text is cut at every 'A' character, with empty pieces dropped. Only
                // pieces of 45 or more characters are parsed as records.
                string[] aStrs = resultByte.Split(new char[] { 'A' }, StringSplitOptions.RemoveEmptyEntries);
                // A single piece shorter than 44 characters means no full record yet. It is kept
                // in SaveData, the previous WeightOut is returned and IsStable is set to true. If
                // the text holds nothing but 'A', aStrs is empty, aStrs[0] throws, and the catch
                // returns the previous weight.
                if (aStrs.Length <= 1 && aStrs[0].Length < 44)
                {
                    resultWeight = WeightOut;
                    SaveData = aStrs[0];
                    IsStable = true;
                }
                else
                {
                    // Pieces are scanned from last to first, so the newest complete record wins.
                    // Each shorter piece met on the way is stored in SaveData, replacing the one
                    // before, and a lone piece of exactly 44 characters also ends up there. If no
                    // piece is long enough, SaveData holds the first piece and the method returns
                    // 0.
                    for (int index = aStrs.Length - 1; index >= 0; index--)
                    {
                        if (aStrs[index].Length >= 45)
                        {
                            // The first 42 hex characters of aStrs[index] give 21 bytes.
                            resultByte = aStrs[index].Substring(0, 42);

                            Km_ScaleLog.WriteLog("普瑞逊-AW100-PC秤", "取1-42位: " + resultByte, null);

                            byte[] resultByteList = new byte[resultByte.Length / 2];

                            for (int i = 0; i < resultByte.Length / 2; i++)
                            {
                                byte buffer = System.Convert.ToByte(resultByte.Substring(i * 2, 2), 16);
                                resultByteList[i] = buffer;
                            }

                            // The 21 bytes are read as ASCII and split on commas. Field 0 is the
                            // zero mark, field 1 the stable mark, field 3 the tare and field 4 the
                            // weight, parsed with the invariant culture. A record with fewer than
                            // five fields throws and keeps the previous weight.
                            resultArr = System.Text.Encoding.ASCII.GetString(resultByteList).Split(new Char[] { ',' });

                            resultWeight = Convert.ToDecimal(resultArr[4], CultureInfo.InvariantCulture);
                            tareWeight = Convert.ToDecimal(resultArr[3], CultureInfo.InvariantCulture);

                            if ("1".Equals(resultArr[1]))
                            {
                                IsStable = true;
                            }
                            else
                            {
                                IsStable = false;
                            }

                            // A positive tare marks the reading as net weight, and a tare of 0 or
                            // less clears that mark.
                            if (tareWeight > 0)
                            {
                                IsSuttle = true;
                            }
                            else
                            {
                                IsSuttle = false;
                            }

                            // Worked example: marks "0" and "1", tare 0.200 and weight 1.250 give
                            // stable, net and not zero. Weight -0.200 with tare 0.200 sums to 0
                            // and counts as zero, as does a zero mark of "1".
                            if (resultWeight == 0 || (tareWeight + resultWeight) == 0 || "1".Equals(resultArr[0]))
                            {
                                IsZero = true;
                            }
                            else
                            {
                                IsZero = false;
                            }

                            break;
                        }
                        else
                        {
                            SaveData = aStrs[index];
                            continue;
                        }
                    }
                }

                if (resultArr != null)
                {
                    Km_ScaleLog.WriteLog("普瑞逊-AW100-PC秤", "重量: " + resultWeight + " 皮重：" + tareWeight + "稳定位：" + resultArr[1] + "零位：" + resultArr[0], null);
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("普瑞逊-AW100-PC秤", "1111: " + ex.ToString(), null);
                // On any parse error the previous WeightOut is returned, so the caller's
                // assignment leaves the weight unchanged.
                resultWeight = WeightOut;
                Messages = "普瑞逊-AW100-PC秤取重异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            return resultWeight;
        }

        /// <summary>
        /// 取值（对应操作手册上2.3.3 RS232接口的查询命令）
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            string resultData = string.Empty;
            dictParams = new Dictionary<string, string>();
            try
            {
                Byte[] command = { 0x0A, 0x57, 0x0D, 0x35, 0x3A, 0x0D, 0x03 };
                SendDataToScale(command);
                // The 100 ms pause gives the scale time to answer. ReadExisting then takes only
                // what has arrived, and a partial reply is carried over through SaveData.
                Thread.Sleep(100);
                resultData = SerialPortCurrentInstance.ReadExisting();
                Km_ScaleLog.WriteLog("普瑞逊-AW100-PC秤", "获取数据:" + resultData, null);
                if (!string.IsNullOrEmpty(resultData))
                {
                    // Only a non-empty reply updates WeightOut. An empty one waits another 100 ms
                    // and leaves every reading as it was.
                    WeightOut = GetWeight(resultData);
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("普瑞逊-AW100-PC秤", "GetScaleReturnParams: " + ex.ToString(), null);
                Messages = "普瑞逊-AW100-PC秤GetScaleReturnParams异常:" + ex.ToString(); ;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            // The dictionary is built from the instance fields, so after an empty read or an error
            // it repeats the previous poll's values.
            dictParams.Add("IsStable", this.IsStable.ToString());
            dictParams.Add("IsZero", this.IsZero.ToString());
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            dictParams.Add("Weight", this.WeightOut.ToString());
            dictParams.Add("TareWeight", this.tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        /// <summary>
        /// 清零，发送清零命令给秤
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            Byte[] command = { 0x0A, 0x44, 0x5A, 0x31, 0x3E, 0x0D, 0x03 };

            try
            {
                // SendDataToScale handles write errors inside its own try and sets Returns itself,
                // so this catch covers only exceptions raised outside it.
                SendDataToScale(command);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("普瑞逊-AW100-PC秤", "SendZero 清零：" + ex.ToString(), null);
                Messages = "普瑞逊-AW100-PC秤SendZero清零：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 去皮，发送去皮命令给秤
        /// </summary>
        /// <param name="rbuf">秤读到的重量值</param>
        public override void SendTare(string rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            Byte[] command = { 0x0A, 0x44, 0x54, 0x31, 0x30, 0x0D, 0x03 };

            try
            {
                SendDataToScale(command);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("普瑞逊-AW100-PC秤", "SendTare 去皮：" + ex.ToString(), null);
                Messages = "普瑞逊-AW100-PC秤SendTare去皮：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
    }
}
