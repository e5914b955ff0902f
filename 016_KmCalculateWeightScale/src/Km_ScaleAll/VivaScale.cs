/*
 * Drives a price-computing scale over a serial port by polling. ScaleInit stores the port settings
 * on the base class, Open builds the SerialPort from them, and the command methods write fixed
 * ASCII frames through SendDataToScale. GetScaleReturnParams reads whatever text has arrived and
 * hands it to GetWeight as bytes. GetWeight joins those bytes to the ones carried over in
 * SaveData, finds the newest 26-byte frame, and updates the weight and the status flags. Open,
 * Close, ScaleInit, SendDataToScale and GetWeight first reset Messages and Returns to success,
 * then set them to FAILED with text when something goes wrong, so callers must check them after
 * each call.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Globalization;


namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 托利多-标准版-计价秤秤类   图片：复杂指令多打印类型。把串口调通即可
    /// </summary>
    public class VivaScale : CalulateWeight
    {
        //托利多-标准版-计价秤秤
        public static string ScaleNameType = "托利多-VIVA标准版-计价秤*VivaScale";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：7位\r\n4、停止位：1个\r\n5、奇偶校验：偶\r\n注意：打印使用指令打印，可根据情况自行选择";

        /// <summary>
        /// 字节数组来接收电子秤返回值
        /// </summary>
        public byte[] SaveData = new byte[1];

        public VivaScale()
        {
        }

        /// <summary>
        /// 去除默认参数设置
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // Returns the serial settings as strings keyed by setting name. A new dictionary is
            // built on every call, so a caller may change it freely.
            Dictionary<string, string> Params = new Dictionary<string, string>();
            Params.Add("WeighPort", "COM1");
            Params.Add("BaudRate", "9600");
            Params.Add("DataLength", "7");
            Params.Add("StopLength", "1");
            Params.Add("OddEven", "1");
            return Params;
        }

        /// <summary>
        /// 界面控制
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Uses Add, so ControlParams must not already hold any of these keys, or an
            // ArgumentException is thrown. Values are the strings "true" and "false", not
            // booleans; the tare labels, tare buttons and refresh button are switched off for this
            // scale.
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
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
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "false");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "290");
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A port that is already open is reused, so settings changed by ScaleInit after
                // opening take effect only after Close and a new Open.
                if (!IsOpened)
                {
                    // Arguments follow the SerialPort overload order: port name, baud rate,
                    // parity, data bits, stop bits.
                    SerialPortCurrentInstance = new SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);

                    this.SerialPortCurrentInstance.Open();
                    // IsOpened is read back from the port instead of being set to true, so the
                    // check below can report a port that did not open.
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                if (!this.IsOpened)
                {
                    Messages = "VivaScale请求打开端口失败：" + this.PortName + this.BaudRate.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                // Logged on every call, success or failure, with the full settings that were used.
                Km_ScaleLog.WriteLog("VivaScale", "请求打开端口状态：" + this.PortName + " " + this.BaudRate.ToString() + " " + this.MyParity.ToString() + " " + this.DataBits.ToString() + " " + this.StopBits.ToString(), null);
            }
            catch (Exception ex)
            {
                // Exceptions from creating or opening the port, for example an unknown or busy
                // port name, are kept in Messages and Returns instead of being rethrown.
                Km_ScaleLog.WriteLog("VivaScale的打开串口：", this.IsOpened.ToString() + " 错误:" + ex.ToString(), null);
                Messages = "VivaScale的打开串口：" + this.IsOpened.ToString() + "错误:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Close is skipped when IsOpened is false, so a second Close does nothing.
                if (this.IsOpened)
                {
                    this.SerialPortCurrentInstance.Close();
                    this.IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                // Only the IsOpened value is logged here, not the exception itself.
                Km_ScaleLog.WriteLog("VivaScale的关闭串口：", this.IsOpened.ToString(), null);
                Messages = "VivaScale的关闭串口：" + this.IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 秤初始化参数
        /// </summary>
        /// <param name="comParams"></param>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // A null array sets FAILED here, but execution still reaches the try block. Indexing
            // there throws, and the catch replaces Messages with the exception text, so Returns
            // ends FAILED either way.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("VivaScale的ScaleInit：", "初始参数为空", null);
                Messages = "VivaScale的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            try
            {
                // Expected order is [0] baud rate, [1] data bits, [2] port name, [3] stop-bit
                // code, [4] parity code. A shorter array or a non-numeric baud or data-bit value
                // throws and is reported by the catch. Fields assigned before the failing index
                // stay changed.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string stop = Convert.ToString(comParams[3].ToString());
                string par = Convert.ToString(comParams[4].ToString());
                // Stop-bit codes are 0 None, 1 One, 2 Two and 3 OnePointFive, and any other text
                // falls back to None. The SerialPort constructor rejects StopBits.None, so code 0
                // and unknown codes make Open report FAILED.
                switch (stop)
                {
                    case "0":
                        StopBits = StopBits.None;
                        break;
                    case "1":
                        StopBits = StopBits.One;
                        break;
                    case "2":
                        StopBits = StopBits.Two;
                        break;
                    case "3":
                        StopBits = StopBits.OnePointFive;
                        break;
                    default:
                        StopBits = StopBits.None;
                        break;
                }
                // Parity codes are 0 None, 1 Odd, 2 Even, 3 Mark and 4 Space, and any other text
                // falls back to None.
                switch (par)
                {
                    case "0":
                        MyParity = Parity.None;
                        break;
                    case "1":
                        MyParity = Parity.Odd;
                        break;
                    case "2":
                        MyParity = Parity.Even;
                        break;
                    case "3":
                        MyParity = Parity.Mark;
                        break;
                    case "4":
                        MyParity = Parity.Space;
                        break;
                    default:
                        MyParity = Parity.None;
                        break;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("VivaScale", "ScaleInit: " + ex.ToString(), null);
                Messages = "VivaScale的ScaleInit：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
 
        }

        /// <summary>
        /// 初始发送公零指令
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            // Every command here has the same layout: 0x04 (EOT), 0x02 (STX), two ASCII digit
            // characters naming the command, optional ESC-delimited data, then 0x03 (ETX). This
            // one sends command "10".
            byte[] buffer = { 0x04, 0x02, 0x31, 0x30, 0x03 };
            SendDataToScale(buffer);
        }

        /// <summary>
        /// 设置价格
        /// </summary>
        /// <param name="priceParams"></param>
        public override void SendPriceCommandToScale(string priceParams)
        {
            // A null or empty price becomes "0.0", which encodes as "000000".
            if (priceParams == null || priceParams == "")
            {
                priceParams = "0.0";
            }
            // The price is reduced to exactly four integer digits and two decimal digits. For
            // example, "12.5" splits into "12" and "5", giving "0012" and "50", so "001250".
            // Longer parts are cut from the right, so "12345.678" gives "1234" and "67". With two
            // or more dots, the decimals are "00".
            string[] strPrice = priceParams.Split('.');
            string intprice = strPrice[0].PadLeft(4, '0').Substring(0, 4);
            string decimailprice = "00";
            if (strPrice.Length == 1)
            {
                decimailprice = "00";
            }
            else if (strPrice.Length == 2)
            {
                decimailprice = strPrice[1].ToString().PadRight(2, '0').Substring(0, 2);
            }
            priceParams = intprice + decimailprice;
            string price = priceParams;
            int int1 = 0;
            int int2 = 0;
            int int3 = 0;
            int int4 = 0;
            int int5 = 0;
            int int6 = 0;
            // intprice is always four characters and decimailprice two, so this test passes and
            // all six characters are converted.
            if (price.Length == 6)
            {
                int1 = CharTranslateUtil.NumberAsciiValue(price.Substring(0, 1));
                int2 = CharTranslateUtil.NumberAsciiValue(price.Substring(1, 1));
                int3 = CharTranslateUtil.NumberAsciiValue(price.Substring(2, 1));
                int4 = CharTranslateUtil.NumberAsciiValue(price.Substring(3, 1));
                int5 = CharTranslateUtil.NumberAsciiValue(price.Substring(4, 1));
                int6 = CharTranslateUtil.NumberAsciiValue(price.Substring(5, 1));
            }
            // Command "01" carries the six converted price values between two ESC (0x1B) bytes.
            byte[] buffer = { 0x04, 0x02, 0x30, 0x31, 0x1B, (byte)int1, (byte)int2, (byte)int3, (byte)int4, (byte)int5, (byte)int6, 0x1B, 0x03 };
            SendDataToScale(buffer);
        }

        /// <summary>
        /// 去皮
        /// </summary>
        public override void SendTareWeightCommandToScale()
        {
            // Sends command "13", while SendTare sends "12"; both go through SendDataToScale.
            byte[] buffer = { 0x04, 0x02, 0x31, 0x33, 0x03 };
            SendDataToScale(buffer);
        }

        /// <summary>
        /// 发送命令
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(byte[] buffer)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // When the port is not open, nothing is written and Returns stays SUCCESS.
                if (IsOpened)
                {
                    this.SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }

            }
            catch
            {
                // Write failures, such as a timeout or a closed port, are logged with the bytes
                // rendered by BytesToString.
                string SendParams = CharTranslateUtil.BytesToString(buffer);
                Km_ScaleLog.WriteLog("VivaScale的发送命令状态：", "命令发送失败" + SendParams, null);
                Messages = "VivaScale的发送命令状态：命令发送失败" + SendParams;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 返回称重
        /// </summary>
        /// <param name="resultByte"></param>
        /// <returns></returns>
        private decimal GetWeight(byte[] resultByte)
        {
            // Returns the newest weight found, the previous WeightOut if no complete frame is
            // present, or 0 when parsing throws.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // Keeps the last reported weight when no complete frame is found, so a read with only
            // partial data does not report zero.
            decimal Weight = WeightOut;
            byte[] bytes;
            string strResult = CharTranslateUtil.BytesToString(resultByte);
            // An empty read is flagged FAILED with all status flags cleared, but parsing still
            // runs over the bytes carried over in SaveData.
            if (string.IsNullOrEmpty(strResult))
            {
                Km_ScaleLog.WriteLog("VivaScale的GetWeight.resultByte.ToString", "电子秤返回数据有问题" + strResult, null);
                IsStable = false;
                IsZero = false;
                IsSuttle = false;
                Messages = "VivaScale的GetWeight.resultByte.ToString电子秤返回数据有问题" + strResult;
                Returns = ScaleFunctionReturnValue.FAILED;

            }
            try
            {
                //先拼接处理以及处理上次粘帖的数据
                if (SaveData.Length > 0)       //先拼成完整的字节数组
                {
                    // Bytes left from the previous read are placed in front of the new ones, so a
                    // frame split across two reads is joined. For example, a 10-byte tail plus 16
                    // new bytes gives 26. SaveData starts as one zero byte, which is prepended to
                    // the first read and can never match a frame marker.
                    bytes = new byte[SaveData.Length + resultByte.Length];
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        if (i < SaveData.Length)
                        {
                            bytes[i] = SaveData[i];
                        }
                        else
                        {
                            bytes[i] = resultByte[i - SaveData.Length];
                        }
                    }
                }
                else
                {
                    bytes = resultByte;
                }

                // Scan backwards from the newest byte so that the last complete frame in the
                // buffer wins and older frames are skipped. If no frame is found, the weight and
                // the status flags keep their earlier values.
                for (int j = bytes.Length - 1; j >= 0; j--)         //倒着取数据解析称重
                {
                    // A frame is 26 bytes: 0x03 at index j closes it, and 0x02 must sit at j-25;
                    // the j-25 >= 0 test keeps that index in range. For example, in a 40-byte
                    // buffer with ETX at 39 and STX at 14, the status byte is at 18 (j-21) and the
                    // five weight characters are at 20 to 24 (j-19 to j-15).
                    if (bytes[j] == 3 && j - 25 >= 0)      //防止错位，通过结束符指令判断获取称重
                    {
                        //VIVA标准秤的指令过滤
                        if (bytes[j - 25] != 2)
                        {
                            // A 0x03 without STX 25 bytes earlier is treated as data. continue
                            // skips the SaveData update below for that byte only.
                            continue;
                        }
                        byte[] StateByte = new byte[1];
                        //VIVA标准秤的指令过滤
                        StateByte[0] = bytes[j - 21];                                               //取稳定状态
                        // ASCII '0' (48) marks stable and '1' (49) marks unstable. Any other byte
                        // leaves IsStable unchanged.
                        if (StateByte[0] == 48)
                        {
                            this.IsStable = true;
                        }
                        else if (StateByte[0] == 49)
                        {
                            this.IsStable = false;
                        }

                        // Five characters are split into two integer digits and three decimals, so
                        // "01234" becomes "01.234", which is 1.234.
                        string str = CharTranslateUtil.AsciiByteToStr(new byte[] { bytes[j - 19], bytes[j - 18], bytes[j - 17], bytes[j - 16], bytes[j - 15] });  //取称重重量
                        string intWeight = str.Substring(0, 2);
                        string pointWeight = str.Substring(2, 3);
                        str = intWeight + "." + pointWeight;
                        // An all-'^' field sets IsOverLoad and an all-'u' field sets IsBelowLoad.
                        // Each also clears IsStable, and each test resets its own flag when its
                        // marker is absent.
                        if (str.Trim() == "^^.^^^")
                        {
                            IsOverLoad = true;
                            IsStable = false;
                        }
                        else
                        {
                            IsOverLoad = false;
                        }
                        if (str.Trim() == "uu.uuu")
                        {
                            IsBelowLoad = true;
                            IsStable = false;
                        }
                        else
                        {
                            IsBelowLoad = false;
                        }
                        if (!String.IsNullOrEmpty(str))
                        {
                            // Convert.ToDecimal uses the invariant culture here, so the "." inserted
                            // above is read as the decimal separator on any machine running the
                            // checkout.
                            Weight = Convert.ToDecimal(str, CultureInfo.InvariantCulture);
                        }
                        //是否零位
                        if (Weight == 0)
                        {
                            this.IsZero = true;
                        }
                        else
                        {
                            this.IsZero = false;
                        }
                        // Set for every accepted frame. It is cleared only by the empty-read
                        // branch above.
                        this.IsSuttle = true;

                        //删除此次处理过的数据 并清除解析好的称重
                        if (bytes.Length - j <= 1)
                        {
                            // ETX was the last byte, so nothing carries over to the next read.
                            SaveData = new byte[0];
                            break;
                        }
                        // Bytes after the ETX may begin the next frame and are kept. For example,
                        // in a 30-byte buffer with ETX at 27, SaveData becomes bytes 28 and 29.
                        SaveData = new byte[bytes.Length - j - 1];
                        int n = 0;
                        for (int m = j + 1; m < bytes.Length; m++)
                        {
                            SaveData[n] = bytes[m];
                            n++;
                        }
                        break;
                    }
                    //没有处理到最后一位  继续保存数据
                    // At most a partial frame, the last 25 bytes, is kept for the next read.
                    SaveData = new byte[Math.Min(bytes.Length, 25)];
                    // Runs for each byte that does not close a valid frame and gives the same
                    // result every time. When no frame is found, the last up to 25 bytes remain;
                    // for example, a 40-byte buffer keeps bytes 15 to 39. A frame found later in
                    // the scan overwrites this value.
                    Array.Copy(bytes, bytes.Length - SaveData.Length, SaveData, 0, SaveData.Length);

                }
                return Weight;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("VivaScale的GetWeight:", "电子秤返回数据有问题" + ex.ToString(), null);
                Messages = "VivaScale的GetWeight:电子秤返回数据有问题" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
                // Flags set before the exception keep their values. Only the returned weight drops
                // to 0, and GetScaleReturnParams stores that 0 in WeightOut.
                return 0;
            }
        }

        /// <summary>
        /// 提供给plugin获取电子秤返回的稳定状态 零位状态 毛重 皮重  错误信息
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal weight = 0.0M;
            dictParams = new Dictionary<string, string>();
            try
            {
                // Each call consumes everything received since the previous one. ReadExisting
                // returns it as text, and StrToAsciiByte turns it back into bytes for GetWeight.
                byte[] resultByte = CharTranslateUtil.StrToAsciiByte(SerialPortCurrentInstance.ReadExisting());
                // Sets both the local weight and WeightOut, so the next GetWeight falls back to
                // this value. If the read throws, weight stays 0 and WeightOut is left unchanged.
                weight = WeightOut = GetWeight(resultByte);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("VivaScale", "GetScaleReturnParams的GetWeight方法，电子秤称重：" + weight.ToString()+ex.Message, null);
                Messages = "VivaScaleGetScaleReturnParams的GetWeight方法，电子秤称重：" + weight.ToString() +ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            // Flags are written as bool.ToString() results, "True" or "False". Weight uses the
            // current culture's number format.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 置零
        /// </summary>
        public override void SendZero()
        {
            // Sends command "11".
            byte[] buffer = { 0x04, 0x02, 0x31, 0x31, 0x03 };
            SendDataToScale(buffer);
        }

        /// <summary>
        /// 去皮
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            // Sends command "12".
            byte[] buffer = { 0x04, 0x02, 0x31, 0x32, 0x03 };
            SendDataToScale(buffer);
        }
    }

}
