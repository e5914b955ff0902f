/*
 * Adapts several scale models to the shared base classes by filling in WeightOut and IsStable,
 * plus TareWeight for one model, from each device's replies. Serial-port classes work in one of
 * two ways. Some poll by reading whatever is buffered in a GetWeight override. Others subscribe to
 * DataReceived in OpenAfter and leave GetWeight empty. Native-library classes call exported DLL
 * functions and treat a return code as success or failure. Every class reports errors through the
 * static Log class, which appends to one log file per day.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System.Runtime.InteropServices;
using J.Core;
using System.IO.Ports;
using System.Drawing;
using System.IO;


namespace K.WeighService
{
    #region 开士

    /// <summary>
    /// Parses a weight from the front of each buffered reply and judges stability from a running
    /// history of parsed weights rather than from any status field in the reply.
    /// </summary>
    public class KaiShiAcsAB : CommonProtocol
    {
        #region 属性

        /// <summary>
        /// Holds every weight parsed by GetWeight(string), newest last; only the last four entries
        /// are read for the stability check, and the list is cleared once it grows past 1024
        /// entries.
        /// </summary>
        private List<decimal> weightHistory = new List<decimal>();
        #endregion

        #region 接口实现

        /// <summary>
        /// 获取电子秤类型
        /// </summary>
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("KaiShiAcsAB", "上海凯士-ACS-AB系列", ScaleTypeEnum.Com);
        }

        /// <summary>
        /// 发送命令给电子秤
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            // The same single byte is what KaiShi_CAS_PLUS_U215CN sends before each read.
            byte[] cmd = { 0x50 };
            SendDataToScale(cmd);
        }

        /// <summary>
        /// 获取电子秤返回数据
        /// </summary>
        private decimal GetWeight(string resultByte)
        {
            // Works only on the first seven characters of the reply and inserts the decimal point
            // itself, so the scale is assumed to send digits with exactly three decimal places and
            // no point.
            Log.WriteLog("KaiShiAcsAB", "获取数据: " + resultByte);
            // Any length other than 4 or 5 after trimming leaves this at 0, and that 0 is still
            // pushed into the history and returned.
            decimal weight = 0;
            var weightNumOne = string.Empty;
            var weightNumTwo = string.Empty;
            var weightNumThree = string.Empty;
            string weightReturnValue = string.Empty;

            try
            {
                // Substring(0, 7) throws on replies shorter than seven characters; the caller only
                // passes replies of at least 19 characters.
                weightReturnValue = resultByte.Substring(0, 7).Trim();

                // Example: "1234" splits into "1" and "234", giving 1.234.
                if (weightReturnValue.Length == 4)
                {
                    //整数部分
                    weightNumOne = weightReturnValue.Substring(0, 1);//第一个取值位置
                                                                     //小数部分
                    weightNumTwo = weightReturnValue.Substring(1, 3);//第二个取值位置
                    weight = Convert.ToDecimal(weightNumOne + "." + weightNumTwo, CultureInfo.InvariantCulture);
                }
                // Example: "12345" splits into "12" and "345", giving 12.345; two digits is the
                // largest integer part handled.
                if (weightReturnValue.Length == 5)
                {
                    //整数部分
                    weightNumOne = weightReturnValue.Substring(0, 2);//第一个取值位置
                    //小数部分
                    weightNumTwo = weightReturnValue.Substring(2, 3);//第二个取值位置
                    weight = Convert.ToDecimal(weightNumOne + "." + weightNumTwo, CultureInfo.InvariantCulture);
                }
                // Clearing at 1025 entries empties the whole window, so IsStable keeps its
                // previous value until four new readings have arrived again.
                if (weightHistory.Count > 1024)
                {
                    weightHistory.Clear();
                }
                // The weight parsed from this frame is stored before stability is judged.
                weightHistory.Add(weight);
                // Compares the reading three frames back with the newest one. Example: 1.234,
                // 1.235, 1.236, 1.236 gives a drift of 0.002, which is stable, while 1.234
                // followed three frames later by 1.237 gives 0.003, which is not. With fewer than
                // four entries IsStable is left unchanged.
                if (weightHistory.Count >= 4)
                {
                    decimal drift = Math.Abs(weightHistory[weightHistory.Count - 4] - weightHistory[weightHistory.Count - 1]);
                    IsStable = drift <= 0.002m ? true : false;
                }

                Log.WriteLog("KaiShiAcsAB", "重量: " + weight.ToString());
            }
            catch (Exception ex)
            {
                Log.WriteLog("KaiShiAcsAB", "1111: " + ex?.ToString());
            }
            // When parsing throws, the exception is logged and the weight built so far is
            // returned, which is 0 if the failure came before a conversion.
            return weight;
        }
        /// <summary>
        /// Poll step: takes everything currently buffered on the port, so a read can hold part of a
        /// frame or several frames.
        /// </summary>
        protected override void GetWeight()
        {
            try
            {
                string resultByte = SerialPortCurrentInstance.ReadExisting();
                // Replies shorter than 19 characters are dropped rather than kept for the next
                // read, and the 100 ms sleep lets more data arrive before the next poll.
                if (!string.IsNullOrEmpty(resultByte) && resultByte.Length >= 19)
                {
                    WeightOut = GetWeight(resultByte);
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("KaiShiAcsAB", "GetScaleReturnParams: " + ex?.ToString());
            }
        }
      
        #endregion
    }

    #endregion

    #region 凯士

    /// <summary>
    /// Sends a request byte on every poll and decodes the digits from a hex rendering of the reply;
    /// any reply other than the unstable marker counts as stable.
    /// </summary>
    public class KaiShi_CAS_PLUS_U215CN : CommonProtocol
    {
        #region 接口实现

        /// <summary>
        /// 获取电子秤类型
        /// </summary>
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("KaiShi_CAS_PLUS_U215CN", "上海凯士-U215CN-计价秤", ScaleTypeEnum.Com);
        }

        /// <summary>
        /// 发送命令给电子秤
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            byte[] cmd = { 0x50 };
            SendDataToScale(cmd);
        }
        /// <summary>
        /// Decodes by position in the hex text. From index 5 of the hex string it takes ten
        /// characters. The first two give the integer digit, and the characters at 5, 7 and 9 give
        /// the three decimals. Example: a slice "362E303036" gives numOne "36", which contains "3"
        /// and so becomes "6"; then "0", "0" and "6" follow, giving 6.006.
        /// </summary>
        private decimal GetWeight(string resultByte)
        {

            // Starting from the current WeightOut means an empty reply, a short hex string or a
            // failed conversion returns the last good weight instead of 0.
            decimal weight = WeightOut;
            try
            {
                //先髹休眠100ms，否则会导致一些特殊包的数据出现取值不完整。比如22 02 03 02 30 30 30 30 30 20 4D 4B 34 0D 03
                Thread.Sleep(100);
                // An empty or null reply leaves resultHex empty in the normal case, so the
                // previous weight is returned unchanged.
                String resultHex = CharTranslateUtil.StringToHex(resultByte);
                if (!String.IsNullOrEmpty(resultHex))
                {
                    //获取数据是  *+++06.006
                    //根据实际捕获十六进制数据获取精确的包重数据
                    string weightStr = resultHex.Substring(5, 10);
                    // Substring(5, 10) needs at least 15 hex characters; shorter replies throw,
                    // are logged, and keep the previous weight.
                    if (!String.IsNullOrEmpty(weightStr))
                    {
                        //去除前两位数据
                        string numOne = weightStr.Substring(0, 2);
                        //秤上过5kg秤，index=1为3
                        if (numOne.Contains("3"))
                        {
                            // Only one integer digit survives this step, so numOne becomes a
                            // single character whenever either of its two characters is "3".
                            numOne = numOne.Substring(1, 1);
                        }
                        //获取第三段数据
                        string numTheeOne = weightStr.Substring(5, 1);
                        //获取第三段数据
                        string numTheeTwo = weightStr.Substring(7, 1);
                        //获取第三段数据
                        string numTheeThree = weightStr.Substring(9, 1);
                        //将三部分数据转化为decimal返回
                        weight = Convert.ToDecimal(numOne + "." + numTheeOne + numTheeTwo + numTheeThree, CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("KaiShi_CAS_PLUS_U215CN", "异常: " + ex?.ToString());
            }
            return weight;
        }

        /// <summary>
        /// The 0x50 request goes out on every poll, in addition to SendFirstCommandToScale, and the
        /// read that follows takes whatever is already buffered at that moment.
        /// </summary>
        protected override void GetWeight()
        {
            try
            {
                byte[] cmd = { 0x50 };
                SendDataToScale(cmd);
                string resultByte = SerialPortCurrentInstance.ReadExisting();

                // WeightOut is updated before stability is decided, so an unstable "?????" reply
                // still passes through the parser; when that parse fails, the previous weight is
                // kept.
                WeightOut = GetWeight(resultByte);
                // Any non-empty reply marks the reading stable, except the unstable reply "?????"
                // (hex 3F3F3F3F3F).
                if (!String.IsNullOrEmpty(resultByte) && CharTranslateUtil.StringToHex(resultByte) != "3F3F3F3F3F")
                {
                    IsStable = true;
                }
                else
                {
                    IsStable = false;
                    // The short sleep only yields between polls while the reply is empty or
                    // unstable.
                    Thread.Sleep(1);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("KaiShi_CAS_PLUS_U215CN", "GetScaleReturnParams: " + ex?.ToString());
            }
        }

        #endregion
    }

    #endregion

    #region 开士

    /// <summary>
    /// Event-driven driver: frames are parsed in the DataReceived handler wired up in OpenAfter,
    /// and GetWeight does nothing.
    /// </summary>
    public class KaiShi_CAS_PRPLUS : CommonProtocol
    {
        #region 接口实现

        /// <summary>
        /// 获取电子秤类型
        /// </summary>
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("KaiShi_CAS_PRPLUS", "上海凯士-PR PLUS-计价秤", ScaleTypeEnum.Com);
        }

        /// <summary>
        /// Runs after the base class opens the port; the handler must be attached here because
        /// GetWeight never reads the port for this model.
        /// </summary>
        protected override void OpenAfter()
        {
            // DataReceived is raised only once at least 25 bytes are waiting, which matches the
            // 25-character frame read in the handler.
            SerialPortCurrentInstance.ReceivedBytesThreshold = 25;
            SerialPortCurrentInstance.DataReceived += SerialPortCurrentInstance_DataReceived;

        }
        /// <summary>
        /// Last weight published by the handler, already divided by 1000, kept for the stability
        /// comparison on the next frame.
        /// </summary>
        public decimal oldWeight = 0;
        /// <summary>
        /// Runs on the serial port's event thread, not on the polling thread used by GetWeight in
        /// the other classes.
        /// </summary>
        void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            decimal weightout = 0;
            string buffer = SerialPortCurrentInstance.ReadExisting();
            string oldData = buffer;
            try
            {
                string weightValues = buffer;

                // Takes the last 25 characters as the newest frame and reads its first six
                // characters as the raw weight; a buffer shorter than 25 characters throws and is
                // only logged.
                weightValues = weightValues.Substring(weightValues.Length - 25, 6);
                weightout = Convert.ToDecimal(weightValues);
                double difference = Convert.ToDouble(weightout - oldWeight);
                // Converts the raw integer into the published unit. Example: "001250" becomes
                // 1250, then 1.25.
                weightout = weightout / 1000;
                //判断稳定
                if (weightout == oldWeight || difference == 0.002 || difference == -0.002)
                {
                    IsStable = true;
                }
                else
                {

                    IsStable = false;
                }
                // Saved only after the comparison, so the next frame is compared with this one.
                oldWeight = weightout;
                this.WeightOut = weightout;
            }
            catch (Exception ex)
            {
                Log.WriteLog("KaiShi_CAS_PRPLUS", "获取到秤的数据：" + oldData + " 获取数据报错: " + ex.Message);
            }


        }
        /// <summary>
        /// Left empty because the DataReceived handler already publishes the weight.
        /// </summary>
        protected override void GetWeight()
        {

        }

        #endregion
    }
    #endregion

    #region 麟罗

    /// <summary>
    /// Reads comma-separated text lines. Lines can be split across reads, so the unfinished tail of
    /// one read is kept and put in front of the next.
    /// </summary>
    public class LinLuoAcs_15 : CommonProtocol
    {
        #region 属性
        /// <summary>
        /// Unfinished text from the end of the previous read, prefixed to the next read before
        /// splitting.
        /// </summary>
        private string _saveData;
        #endregion

        #region 接口实现

        /// <summary>
        /// 获取电子秤类型
        /// </summary>
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("LinLuoAcs_15", "麟罗-ACS-15-计价秤", ScaleTypeEnum.Com);
        }

        /// <summary>
        /// Poll step: everything buffered is passed on, and the parser both sets IsStable and
        /// returns the weight.
        /// </summary>
        protected override void GetWeight()
        {
            try
            {
                string resultByte = SerialPortCurrentInstance.ReadExisting();
                WeightOut = GetWeight(resultByte);
            }
            catch (Exception ex)
            {
                Log.WriteLog("LinLuoAcs_15", "GetScaleReturnParams: " + ex?.ToString());
            }
        }

        /// <summary>
        /// 麟罗电子秤取重方法
        /// </summary>
        /// <param name="resultValue"></param>
        /// <returns></returns>
        private decimal GetWeight(string resultValue)
        {
            // IsStable is reset first, so it is true only when a complete line with status "ST" is
            // found in this read.
            IsStable = false;
            // Starts from the current weight, so a read without a usable line returns the previous
            // weight, while an exception returns 0.
            decimal weight = WeightOut;
            // Processing continues after this log entry. A null value with no saved tail makes
            // Split throw, and the catch then returns 0.
            if (string.IsNullOrEmpty(resultValue))
            {
                Log.WriteLog("LinLuoAcs_15的GetWeight.resultValue", "电子秤返回数据有问题" + resultValue);
                IsStable = false;
            }
            try
            {
                Log.WriteLog("GetWeight", " SaveData获取: " + _saveData);
                Log.WriteLog("GetWeight", " resultValue: " + resultValue);
                // Prepending the saved tail rebuilds a line that was cut off at the end of the
                // previous read.
                if (_saveData?.Length > 0)
                {
                    resultValue = _saveData + resultValue;
                }

                // After splitting on '\n', the last piece is either empty, when the data ended
                // with a newline, or an unfinished line.
                string[] resultWeight = resultValue.Split('\n');
                // Scans from the newest piece backwards, so the most recent complete line wins.
                // Each piece that does not qualify sets _saveData to the last piece before the
                // loop moves on.
                for (int i = resultWeight.Length - 1; i >= 0; i--)
                {
                    //判断是否有逗号
                    if (resultWeight[i].Contains(',') && resultWeight[i].Length >= 15)
                    {
                        //截取的时候数据长度顺序是：ST，GS，0.300kg, 计价:    0.00\r\n
                        string[] strTok = resultWeight[i].Split(',');
                        // The first comma-separated token is the status; only "ST" counts as
                        // stable.
                        string status = strTok[0].Trim();
                        // The third token holds the weight, cut to eight characters. A token
                        // shorter than eight characters throws, and GetWeight then returns 0.
                        var returnWeight = strTok[2].Substring(0, 8).Trim();
                        IsStable = status == "ST" ? true : false;

                        //麟罗电子秤返回负数情况处理
                        //返回结果为 "+ 0000.000"
                        //返回结果为 "- 0000.000"
                        if (returnWeight.Contains("-") || returnWeight.Contains("+"))
                        {
                            // Signed values come as "+ 0000.000" or "- 0000.000", longer than 8
                            // characters, so the whole field is taken without its unit; removing
                            // spaces lets the sign join the digits before conversion.
                            returnWeight = strTok[2].ToLower().Replace(" ", "").Replace("kg", "");
                        }
                        // An empty weight field keeps the previous weight but still takes the
                        // status just parsed.
                        if (!string.IsNullOrEmpty(returnWeight))
                            weight = Convert.ToDecimal(returnWeight, CultureInfo.InvariantCulture);
                        // When the matched line is the last piece of the split, nothing is carried
                        // over; otherwise the unfinished last piece is kept in _saveData.
                        if (resultWeight.Length - i <= 1)
                            break;
                        _saveData = resultWeight[resultWeight.Length - 1];
                        break;
                    }
                    _saveData = resultWeight[resultWeight.Length - 1];
                }
                Log.WriteLog("GetWeight", " SaveData保存: " + _saveData);
                Log.WriteLog("GetWeight", " weight: " + weight.ToString());

                // Normal path: returns the parsed or carried-over weight.
                return weight;
            }
            catch (Exception ex)
            {
                Log.WriteLog("LinLuoAcs_15", " GetWeight: " + ex?.ToString());
                // Any parsing failure returns 0, unlike the empty-data path, which keeps the
                // previous weight.
                return 0;
            }
        }
        #endregion
    }

    #endregion

    #region 公共字段

    /// <summary>
    /// Appends a framed entry to a daily log file. When called with a single argument, the message
    /// lands in the errorSource field.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// 写日志
        /// </summary>
        public static void WriteLog(string errorSource, string errorMethod = "", Exception e = null)
        {
            // The folder sits under the application base directory, joined with Windows backslash
            // separators.
            string path = AppDomain.CurrentDomain.BaseDirectory + "\\logs\\Weight";//Log地址

            // Every failure while logging is swallowed, so a logging problem never reaches the
            // scale code that called it.
            try
            {

                // CreateDirectory returns the existing folder or creates it, so the Exists branch
                // that follows covers no extra case.
                var dir = Directory.CreateDirectory(path);
                if (!dir.Exists)
                {
                    dir.Create();
                }

                // One file per calendar day, named from the current date, opened in append mode
                // with UTF-8.
                StreamWriter sw = new StreamWriter(path + "\\" + "Weight" + DateTime.Now.ToString("yyyyMMdd") + ".log", true, System.Text.Encoding.GetEncoding("utf-8"));

                string DividingLine = String.Format("================================{0}================================", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                sw.WriteLine(string.Empty);
                sw.WriteLine(DividingLine);

                sw.WriteLine("错 误 源: {0}", errorSource);
                sw.WriteLine("错误方法: {0}", errorMethod);
                // Exception details are written only when an exception object is passed; most
                // callers here put the exception text into the message instead.
                if (e != null)
                {
                    sw.WriteLine("错误消息: {0}", e.Message + (e.InnerException == null ? "" : e.InnerException.Message));
                    sw.WriteLine("调用堆栈: {0}", e.StackTrace);
                }

                sw.WriteLine(DividingLine);
                sw.WriteLine(string.Empty);
                sw.Flush();
                sw.Close();
            }
            catch (Exception)
            {

            }
        }
    }

    #endregion

    #region 龙飞

    /// <summary>
    /// 龙飞电子秤 ACS CS
    /// </summary>
    public class LongFei_ACS_CS : CalculateWeight
    {
        #region dll
        /// <summary>
        /// Every function from this library that is checked in this class treats a return of 240 as
        /// success.
        /// </summary>
        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int lf_init(int port, long baud);

        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int lf_exit(int icdev);

        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int send_zero();

        //回皮
        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int send_tare(string rbuf);

        //清皮
        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int clear_tare(string rbuf);

        //读标准净重和皮重
        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int read_standard(byte[] str);

        /// <summary>
        /// 开启钱箱
        /// </summary>
        /// <returns></returns>
        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx();

        /// <summary>
        /// 开始打印
        /// </summary>
        /// <returns></returns>
        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int BeginPrint();

        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintText(string str, int FontSize);

        /// <summary>
        /// 结束打印
        /// </summary>
        /// <returns></returns>
        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int ClosePrinterEx();

        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int PrintBitmapFile(string bmpFilePath, int LabelAngle);

        #endregion

        #region 属性

        /// <summary>
        /// Raw return code of the last read_standard call; GetWeight parses the buffer only when it
        /// is 240.
        /// </summary>
        public int returnValues = 0;
        #endregion

        #region 接口实现

        /// <summary>
        /// 获取电子秤类型
        /// </summary>
        public override ScaleTypeModel GetScaleType()
        {
            // This is the only model here that passes the extra true flag to ScaleTypeModel.
            return new ScaleTypeModel("LongFei_ACS_CS", "龙飞-ACS-CS-PC秤", ScaleTypeEnum.PcCommom, true);
        }

        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            // Open and Close only flip IsOpened; no library call such as lf_init is made in this
            // class.
            try
            {
                if (!IsOpened)
                {
                    IsOpened = true;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("LongFei_ACS_CS打开Open：" + ex.Message);
            }
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    IsOpened = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("LongFei_ACS_CS关闭Close：" + ex.Message);
            }
        }

        /// <summary>
        /// Reads net weight, tare and status from one fixed 32-byte buffer filled by the library.
        /// </summary>
        protected override void GetWeight()
        {
            byte[] weightbuf = new byte[32];


            try
            {
                // The buffer is passed as a byte array the library fills. Its length stays 32, so
                // only the 240 return code decides whether it is parsed.
                returnValues = read_standard(weightbuf);
                //返回的结构体字节数不足18，结构体的前9位是净重，后9位是皮重，因为返回 -29，所以不是净重，这里报错，所以判断大于18，去掉没必要出现的报错
                //weightbuf.Length >= 18 ---》重量字节
                if (weightbuf.Length >= 18 && returnValues == 240)
                {
                    // Bit 0 of the first byte is the stability flag.
                    byte statusbyte = weightbuf[0];
                    IsStable = (statusbyte & 1) == 1;
                    // Bytes 1 to 7 hold the net weight as text in the default encoding; a
                    // non-numeric value throws and is logged with the raw buffer.
                    string strm = System.Text.Encoding.Default.GetString(weightbuf, 1, 7);
                    WeightOut = Convert.ToDecimal(strm, CultureInfo.InvariantCulture);
                    // Bytes 9 to 15 hold the tare as text, parsed the same way.
                    string strt = System.Text.Encoding.Default.GetString(weightbuf, 9, 7);
                    TareWeight = Convert.ToDecimal(strt, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                // The log includes the buffer contents except its last byte, so the data around a
                // parse failure can be inspected.
                string error = "异常:" + ex.Message;
                string message = "GetWeightFromScale 返回取重完整数据：" + error + System.Text.Encoding.Default.GetString(weightbuf, 0, weightbuf.Length - 1);
                Log.WriteLog("LongFei", message);
            }
        }
        public override void SendZero()
        {
            try
            {
                // A return other than 240 is logged as a failed zeroing; nothing is retried.
                int state = send_zero();
                if (state != 240)
                {
                    Log.WriteLog("LongFei_ACS_CS清零SendZero：返回清零状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("LongFei_ACS_CS清零SendZero：" + ex);
            }
        }
        public override void SendTare(string rbuf)
        {
            try
            {
                // rbuf is passed to the library unchanged, and only the return code is checked.
                int returnValue = send_tare(rbuf);

                if (returnValue != 240)
                {
                    Log.WriteLog("LongFei_ACS_CS去皮SendTare：返回去皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("LongFei_ACS_CS去皮SendTare：" + ex);
            }
        }
        /// <summary>
        /// Same pattern as SendTare, but calls clear_tare; it is a public method of this class
        /// rather than an override.
        /// </summary>
        public void CleanTare(string rbuf)
        {
            try
            {
                int returnValue = clear_tare(rbuf);
                if (returnValue != 240)
                {
                    Log.WriteLog("LongFei_ACS_CS清皮CleanTare：返回清皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("LongFei_ACS_CS清皮CleanTare：" + ex.ToString());
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="buffer"></param>
        public override void Print(byte[] buffer)
        {
            // Null or empty buffers are ignored without logging.
            if (buffer == null || buffer.Length == 0)
            {
                return;
            }
            Log.WriteLog("LongFei_ACS_CS", "Print ：" + System.Text.Encoding.UTF8.GetString(buffer));

            string data = System.Text.Encoding.UTF8.GetString(buffer);

            if (!string.IsNullOrEmpty(data))
            {
                // The buffer is UTF-8 JSON holding a list of PrintPosData. Malformed JSON throws
                // here and is not caught in this method.
                List<PrintPosData> printDataList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PrintPosData>>(data);
                if (printDataList != null)
                {
                    foreach (var printPosData in printDataList)
                    {
                        if (!printPosData.isBmp && !string.IsNullOrEmpty(printPosData.content))
                        {
                            // A bare line break is printed at size 8 and any other text at size
                            // 24; entries marked isBmp or with empty content are skipped here.
                            if (printPosData.content == "\r\n")
                            {
                                PrintText("\r\n", 8);
                            }
                            else
                            {
                                PrintText(printPosData.content, 24);
                            }
                        }
                    }
                }
                // BeginPrint comes after all PrintText calls, and ClosePrinterEx is always called
                // afterwards; only BeginPrint's result is logged.
                int printResult = BeginPrint();

                Log.WriteLog("LongFei_ACS_CS", string.Format("BeginPrint:{0}", printResult));
                ClosePrinterEx();
            }
        }

        /// <summary>
        /// 打印图片
        /// </summary>
        /// <param name="buffer"></param>
        public void PrintBitmap(byte[] buffer)
        {
            // The image is first written to a file, because the library prints from a file path.
            var filename = SaveBmp(buffer);
            Log.WriteLog("PrintBitmap:" + filename);

            PrintBitmapFile(filename, 0);

        }
        private string SaveBmp(byte[] buffer)
        {
            // The path is fixed, so each call overwrites the previous temporary bitmap.
            var filename = System.AppDomain.CurrentDomain.BaseDirectory + "tempprint.bmp";
            using (MemoryStream stream = new MemoryStream(buffer))
            {
                using (Bitmap bm = new Bitmap(Image.FromStream(stream)))
                {

                    // The outer variable y runs across the width and is passed as the x
                    // coordinate, and x runs down the height as y, so every pixel is visited.
                    for (int y = 0; y < bm.Width; y++)   //这里是转化为灰色
                    {
                        for (int x = 0; x < bm.Height; x++)
                        {
                            Color pixelColor = bm.GetPixel(y, x);
                            //pixelColor.A  Alpha 分量-透明度 
                            int temp = (pixelColor.R + pixelColor.G + pixelColor.B) / 3;
                            // Gray is the average of the three channels, e.g. (200, 100, 30) gives
                            // 110. FromArgb with three values produces an opaque colour, so
                            // transparency is dropped.
                            bm.SetPixel(y, x, Color.FromArgb(temp, temp, temp));
                        }
                    }

                    // Saved in BMP format, which is the file PrintBitmap hands to PrintBitmapFile.
                    bm.Save(filename, System.Drawing.Imaging.ImageFormat.Bmp);
                }
            }
            return filename;
        }

        /// <summary>
        /// Converts the string's UTF-16 bytes into GB2312 bytes with Encoding.Convert; despite its
        /// name, the returned array holds GB2312 data.
        /// </summary>
        private static byte[] ConvertToGB2312(string unicodestring)
        {
            Encoding unicode = Encoding.Unicode; //Unicode字符集
            Encoding gb2312 = Encoding.GetEncoding("gb2312"); //gb2312字符集
            byte[] unicodebytes = unicode.GetBytes(unicodestring); //unicodestring字符串转换成unicode的二字节型数组
            byte[] utf8bytes = Encoding.Convert(unicode, gb2312, unicodebytes); //将unicode的二字节型数组转换成gb2312的字节数组
            return utf8bytes; //输出
        }

        /// <summary>
        /// 开启钱箱
        /// </summary>
        public override void OpenCashDrawer()
        {
            try
            {
                // Any result other than 240 is logged as a failure to open the drawer.
                if (OpenCashDrawerEx() != 240)
                {
                    Log.WriteLog("LongFei_ACS_CS打开钱箱OpenCashDrawer:返回钱箱状态：失败");
                }
            }
            catch (Exception ex)
            {

                Log.WriteLog("LongFei_ACS_CS打开钱箱OpenCashDrawer:" + ex);
            }

        }
        #endregion
    }

    #endregion

    #region 耐克斯
    /// <summary>
    /// Relies on a serial library object that reads in the background. GetWeight copies its weight
    /// and stability properties, and a second port is also opened.
    /// </summary>
    public class MaiKeSi_ADS_30P : CalculateWeight
    {
        #region 构造

        public MaiKeSi_ADS_30P()
        {
            // These defaults go into InitParam when the object is built; Open itself uses PortName
            // and BaudRate.
            this.InitParam.Com = "COM2";
            this.InitParam.BaudRate = "4800";
        }

        #endregion

        #region 属性

        /// <summary>
        /// 打印机的SerialPort实例
        /// </summary>
        public SerialPort Prinslp;
        public SdlSerialPort.ISdlinterface sdlinft;//声亮库对象
        #endregion

        #region 接口实现

        /// <summary>
        /// 获取电子秤类型
        /// </summary>
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("MaiKeSi_ADS_30P", "耐克斯-ADS-30P-PC秤", ScaleTypeEnum.PcCommom);
        }

        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            try
            {
                // An object still open from an earlier Open is closed, then a new library object
                // is created, so state from an earlier connection is not reused.
                if (sdlinft != null && sdlinft.IsOpen)
                {
                    sdlinft.Close();
                }
                sdlinft = new SdlSerialPort.SdlSP();
                // The port is opened with the base class's PortName and BaudRate.
                sdlinft.Open(this.PortName, this.BaudRate);
                if (sdlinft.IsOpen)
                {
                    // After a successful open, one status read is done and continuous reading is
                    // started, so GetWeight only has to read properties.
                    UInt16 readstatus = 0;
                    sdlinft.Read2(ref readstatus);
                    sdlinft.StartRead();
                }
                if (this.Prinslp == null)
                {
                    this.Prinslp = new SerialPort("COM3", 9600, Parity.None, 8, StopBits.One);//打印机都没用到,只为占个位置
                }
                // The second port is opened regardless of whether the scale port opened; a failure
                // here is logged together with the scale port state.
                if (!this.Prinslp.IsOpen)
                {
                    this.Prinslp.Open();
                }
            }
            catch (System.Exception ex)
            {
                Log.WriteLog("\n请求打开端口过程出错。\n错误原因：" + ex.Message + "sdlinft.isopen:" + sdlinft.IsOpen);
            }
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        public override void Close()
        {
            try
            {
                // Assumes Open has created both objects. If it has not, the resulting exception is
                // caught and logged.
                if (sdlinft.IsOpen)
                {
                    sdlinft.Close();
                }
                if (this.Prinslp.IsOpen)
                {
                    this.Prinslp.Close();
                }
            }
            catch (System.Exception ex)
            {
                Log.WriteLog("\n请求关闭端口过程出错。\n错误原因：" + ex.Message);
            }
        }

        /// <summary>
        /// Reads no port data itself; IsStable and WeightOut come straight from properties kept up
        /// to date by the library's background reading.
        /// </summary>
        protected override void GetWeight()
        {
            try
            {
                if (sdlinft.Isload)
                {
                    sdlinft.IsZeroWarning = true;
                }
                else
                {
                    sdlinft.IsZeroWarning = false;
                }
                if (sdlinft.Isoverload)//设置超载
                {
                    sdlinft.IsZeroWarning = true;
                }
                else
                {
                    sdlinft.IsZeroWarning = false;
                }
                this.IsStable = sdlinft.Isstable;
                this.WeightOut = sdlinft.Weight;
            }
            catch (System.Exception ex)
            {
                Log.WriteLog("耐克斯", "取重错误。错误原因：\n错误原因：" + ex.Message);
            }
        }

        /// <summary>
        /// 发送指令打开钱箱
        /// </summary>
        public override void OpenCashDrawer()
        {
            try
            {
                if (sdlinft.IsOpen)
                {
                    // The drawer command is sent only while the library port is open.
                    sdlinft.SetOpenBox();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("耐克斯", "OpenCashDrawer ：" + ex);
            }
        }

        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            // Reading is restarted after zeroing, and again after taring below, so weights keep
            // flowing after the command.
            if (sdlinft.IsOpen)
            {
                sdlinft.SetZero();
                sdlinft.StartRead();
            }
        }
        /// <summary>
        /// 去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            // rbuf is ignored; taring goes entirely through the library.
            if (sdlinft.IsOpen)
            {
                sdlinft.SetTare();
                sdlinft.StartRead();
            }
        }
        #endregion
    }
    #endregion

    #region MStar_MS安仕达

    /// <summary>
    /// 安仕达MS 1500(S600)
    /// </summary>
    public class MStar : CalculateWeight
    {
        #region dll

        /// <summary>
        /// The native library takes a model number and a zero-based port index; this class passes
        /// model 1.
        /// </summary>
        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool OpenDeviceEx(int model, int port, int baudRate);

        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool CloseDevice();

        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int InitImplement();

        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int ReadWeight(ref double weight, ref int status);

        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int PutZero();

        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int PeelOff(ref double tare);
        #endregion

        #region 接口实现

        /// <summary>
        /// 获取电子秤类型
        /// </summary>
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("MStar", "安仕达-MS-1500(S600)-PC秤", ScaleTypeEnum.PcCommom);
        }

        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            try
            {
                if (!IsOpened)
                {

                    // Example: "com12" is upper-cased to "COM12" and mapped to 11. Names that do
                    // not start with COM and parse as a positive number stay at index 0, which is
                    // COM1.
                    int portIndex = 0;
                    //DLL.OpenDeviceEx VB规定0=COM1,1=COM2,2=COM3,3=COM4所以默认为0
                    string port = PortName.ToUpper();
                    switch (port)
                    {
                        case "COM1":
                            portIndex = 0;
                            break;
                        case "COM2":
                            portIndex = 1;
                            break;
                        case "COM3":
                            portIndex = 2;
                            break;
                        case "COM4":
                            portIndex = 3;
                            break;
                        default:
                            // COMn beyond COM4 maps to n - 1 in the same way.
                            if (port.StartsWith("COM") && int.TryParse(port.Substring(3), out int comNo) && comNo > 0)
                            {
                                portIndex = comNo - 1;
                            }
                            break;
                    }
                    // InitImplement runs only after a successful open, and IsOpened mirrors the
                    // open result, so a failed open can be retried.
                    bool status = OpenDeviceEx(1, portIndex, BaudRate);
                    if (status)
                    {
                        InitImplement();
                    }
                    IsOpened = status;

                }
            }
            catch (System.Exception ex)
            {
                Log.WriteLog("MStar", "请求打开端口过程出错。错误原因：" + ex.Message);
            }
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    CloseDevice();
                    IsOpened = false;
                }
            }
            catch (System.Exception ex)
            {
                Log.WriteLog("MStar", "取重错误。错误原因：\n错误原因：" + ex.Message);
            }
        }

        /// <summary>
        /// WeightOut and IsStable are reset before each read, so any non-zero result from the
        /// library publishes weight 0 as unstable.
        /// </summary>
        protected override void GetWeight()
        {
            double weight = 0;
            try
            {
                int status = 0;

                //0: 获取动态重量成功，重量值的单位为m_attr.show_unit，m_attr.show_unit的类型在读出动态重量前有效，读出动态重量后无效 ，
                //在开秤后第一次读动态重量时， 要通过通讯参数获得，此后保存在电脑中做为已知参数 
                //  -1: 动态重量不稳定，但重量值是有效的. 
                //  -2: 称开关关闭. 
                //  -3: 超过电脑秤的最大称量. 
                //  -4 - -10 : 通讯出错. 
                //    重量为负值且重量值的绝对值超过9个字符的分度值，则仪表为下超差状态. 
                //    重量为正值且重量值超过最大秤量的9个字符的分度值，则仪表为上超差状态. 
                //    备注：按VB规定ByRef 参数相当于C语言的*p 指针类型
                //0: 数据读取 OK，是稳定数据。
                //1256: 该数据为动态数据，不稳定重量 
                //3: FSM空、归零、去皮，分别被传送给PC 
                //4：LSM是活动的且重量是稳定的(FSM接口2被禁止时)
                //-1：机械动作等情况造成的错误，或分度改变等情况造成的警告，都返回－1，重量数据无效 
                //注意，此方法，在超载过载时，还是会发送数据和稳定标记，需要在重量显示界面判断过载状态，做下超差和上超差的判断
                int readResult = ReadWeight(ref weight, ref status);
                this.WeightOut = 0;
                this.IsStable = false;
                if (readResult == 0)
                {
                    this.WeightOut = Convert.ToDecimal(weight);
                    // Status 0 (stable data) and 4 (LSM active, weight stable) count as stable;
                    // 1256 (dynamic data) and the other codes do not.
                    this.IsStable = status == 0 || status == 4;
                }
            }
            catch (System.Exception ex)
            {
                Log.WriteLog("MStar", "取重错误。错误原因：\n错误原因：" + ex.Message);
            }
        }

        public override void SendZero()
        {
            // The return value is ignored, so a failed zeroing is not logged.
            PutZero();
        }

        public override void SendTare(string rbuf)
        {
            // The current weight is handed to the library as the tare value by reference; the rbuf
            // argument is not used.
            double weight = Convert.ToDouble(WeightOut);
            PeelOff(ref weight);
        }
        #endregion
    }

    #endregion

    #region 安仕达MS 1300
    /// <summary>
    /// Uses the same native library as MStar, but with model 2 and a different success code.
    /// Stability is judged from two equal consecutive weights.
    /// </summary>
    public class MStar_1300 : CalculateWeight
    {

        /// <summary>
        /// Weight from the previous poll, compared with the current one to decide stability.
        /// </summary>
        public decimal oldWeight = 0;
        #region dll

        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool OpenDeviceEx(int model, int port, int baudRate);

        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool CloseDevice();

        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int InitImplement();

        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int ReadWeight(ref double weight, ref int status);

        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int PutZero();

        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int PeelOff(ref double tare);
        #endregion

        #region 接口实现

        /// <summary>
        /// 获取电子秤类型
        /// </summary>
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("MStar_1300", "安仕达-MS-1300-PC秤", ScaleTypeEnum.PcCommom);
        }

        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            try
            {
                if (!IsOpened)
                {
                    int portIndex = 0;
                    //DLL.OpenDeviceEx VB规定0=COM1,1=COM2,2=COM3,3=COM4所以默认为0
                    string port = PortName.ToUpper();
                    switch (port)
                    {
                        case "COM1":
                            portIndex = 0;
                            break;
                        case "COM2":
                            portIndex = 1;
                            break;
                        case "COM3":
                            portIndex = 2;
                            break;
                        case "COM4":
                            portIndex = 3;
                            break;
                        default:
                            // COMn beyond COM4 maps to n - 1 in the same way.
                            if (port.StartsWith("COM") && int.TryParse(port.Substring(3), out int comNo) && comNo > 0)
                            {
                                portIndex = comNo - 1;
                            }
                            break;
                    }
                    // Model 2 is passed here, where the MS-1500 class passes 1; the port mapping
                    // is the same.
                    bool status = OpenDeviceEx(2, portIndex, BaudRate);
                    if (status)
                    {
                        InitImplement();
                    }
                    IsOpened = status;
                }
            }
            catch (System.Exception ex)
            {
                Log.WriteLog("\n请求打开端口过程出错。\n错误原因：" + ex.Message);
            }
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    CloseDevice();
                    IsOpened = false;
                }
            }
            catch (System.Exception ex)
            {
                Log.WriteLog("\n请求关闭端口过程出错。\n错误原因：" + ex.Message);
            }
        }

        /// <summary>
        /// The status value is received but not used to judge stability.
        /// </summary>
        protected override void GetWeight()
        {
            int status = 0;//受返回调用的状态值，是判断返回的电子秤的状态
            try
            {
                double weight = 0;
                // This class treats 240 as success, while the MS-1500 class treats 0 as success
                // for the same call; on failure WeightOut keeps its previous value, reported as
                // not stable.
                bool read = ReadWeight(ref weight, ref status) == 240;
                if (read)
                {
                    this.WeightOut = Convert.ToDecimal(weight);
                }
                //根据电子秤返回的重量值判断电子秤是不是稳定的
                this.IsStable = read && oldWeight == this.WeightOut;
                // Example: 1.250 followed by 1.250 is stable, and 1.250 followed by 1.255 is not.
                // A failed read keeps the old value, so the next successful read can match it.
                oldWeight = this.WeightOut;
            }
            catch (System.Exception ex)
            {
                Log.WriteLog("MStar", "取重错误。错误原因：\n错误原因：" + ex.Message);
            }
        }

        public override void SendZero()
        {
            PutZero();
        }


        public override void SendTare(string rbuf)
        {
            // Same tare approach as MStar: the current weight is passed by reference, and rbuf is
            // ignored.
            double weight = Convert.ToDouble(WeightOut);
            PeelOff(ref weight);
        }
        #endregion
    }

    #endregion
    #region 奥豪斯
    /// <summary>
    /// OHAUS R2000 电子秤
    /// </summary>
    public class OHAUS_R2000 : CommonProtocol
    {
        #region 接口实现

        /// <summary>
        /// 获取电子秤类型
        /// </summary>
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("OHAUS_R2000", "奥豪斯-R2000-计价秤", ScaleTypeEnum.Com);
        }
        /// <summary>
        /// Frames arrive through DataReceived, and IsReadWeightFailCheck is turned on along with
        /// the handler.
        /// </summary>
        protected override void OpenAfter()
        {
            // The handler is raised once 22 bytes are waiting, enough for the fixed offsets read
            // up to index 18.
            SerialPortCurrentInstance.ReceivedBytesThreshold = 22;
            SerialPortCurrentInstance.DataReceived += SerialPortCurrentInstance_DataReceived;
            // Only this serial class sets the flag; the handler keeps ReadWeightFailCount at 0
            // while data keeps arriving.
            IsReadWeightFailCheck = true;
        }
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // The count is reset before parsing, so even a chunk that cannot be parsed counts as
            // received data.
            ReadWeightFailCount = 0;
            string buffer = SerialPortCurrentInstance.ReadExisting();
            try
            {
                // Characters 0 to 10 hold the signed number; conversion uses the invariant
                // culture.
                WeightOut = Convert.ToDecimal(buffer.Substring(0, 11), CultureInfo.InvariantCulture);
                // A space at index 18 means stable; any other character there means unstable.
                IsStable = buffer.Substring(18, 1) == " ";
                // Characters 12 to 16 hold the unit. Grams are converted to kilograms, e.g. 1250 g
                // becomes 1.25, and other units are kept as read.
                if (buffer.Substring(12, 5).Trim() == "g")
                {
                    WeightOut = WeightOut / 1000;
                }
            }
            catch (Exception ex)
            {
                // The sleep runs on the serial event thread before the bad chunk is logged, which
                // delays that thread's next event.
                Thread.Sleep(100);
                Log.WriteLog("获取值：" + buffer + "错误：" + ex.Message);
            }
        }

        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            // The zero command is sent as text ending in CR LF, only while the port is open.
            var cmd = "Z" + "\r" + "\n";
            try
            {
                if (SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Write(cmd);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(" OHAUS_R2000", "SendZero 清零：" + ex);
            }
        }

        /// <summary>
        /// 去皮
        /// </summary>
        public override void SendTare(string buffer)
        {
            // The tare command uses the same CR LF framing as SendZero; the buffer argument is not
            // used.
            var cmd = "T" + "\r" + "\n";
            try
            {
                if (SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Write(cmd);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("OHAUS_R2000", "SendTare 去皮：" + ex);
            }
        }


        /// <summary>
        /// Left empty because the DataReceived handler publishes every reading.
        /// </summary>
        protected override void GetWeight()
        {
        }

        #endregion
    }
    #endregion
}
