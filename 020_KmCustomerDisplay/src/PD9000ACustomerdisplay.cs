/*
 * Drives a customer display over a System.IO.Ports SerialPort. The port is held in a static field
 * and created on first use of CurrentSerialPort with odd parity, 8 data bits, one stop bit and the
 * PD1800 baud rate. DisplayData opens the port and sends a clear byte. For any command other than
 * CLEAR it then writes a label on the first line and the value right-aligned within 18 characters
 * on the second. Its finally block closes the port, so the port stays closed between calls. Open's
 * portName argument appears only in its log message, and the byte table behind the positioning
 * codes is per instance and filled on the first send.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;

namespace KmCustomerDisplay
{
    public class PD9000ACustomerdisplay : IKmCustomerDisplay
    {
        public const int BOUND_RATE = 9600;
        public const StopBits STOPBITS = StopBits.One;
        public const int DATABITS = 8;
        /// <summary>
        /// Assigned only while it is null, so the port name and settings chosen at creation stay in
        /// place for every later call in the process.
        /// </summary>
        static SerialPort serialPort;
        /// <summary>
        /// Static and shared by all instances; GetCurrentSerialPort reads its PortName only if this
        /// object already exists.
        /// </summary>
        static CustomerDisplayInfo customerDisplayInfo;

        #region 自定义方法
        /// <summary>
        /// 展示指令（显示指令名，值）
        /// </summary>
        public Dictionary<string, string> DisplayCommand
        {
            // Returns a new table on each read. Its values are not what SendDataToCustomerDisplay
            // sends, because that method matches the command name itself, so "WELCOME" gets the
            // default label there.
            get
            {
                //展示指令
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("CLEAR", "0");
                dic.Add("WELCOME", "1");
                dic.Add("PRICE", "2");
                dic.Add("TOTAL", "3");
                dic.Add("RECEIVE", "4");
                dic.Add("CHANGE", "5");
                return dic;
            }
        }

        public static SerialPort CurrentSerialPort
        {
            get
            {
                // Creation also tries to open the port, so the first read can return a port that
                // is already open.
                if (serialPort == null)
                {
                    serialPort = GetCurrentSerialPort();
                }               
                return serialPort;
            }
        }
        private static SerialPort GetCurrentSerialPort()
        {
            if (serialPort == null)
            {
                serialPort = new SerialPort();
                try
                {
                    // Uses the shared info's port name only if that object exists and has a
                    // non-empty name, otherwise "COM4"; nothing in this class sets that name.
                    serialPort.PortName = string.IsNullOrEmpty(customerDisplayInfo == null ? "" : customerDisplayInfo.PortName) ? "COM4" : customerDisplayInfo.PortName;
                    // Takes the baud rate from PD1800's constant rather than this class's own, and
                    // both are 9600.
                    serialPort.BaudRate = PD1800.BOUND_RATE;
                    serialPort.StopBits = StopBits.One;
                    serialPort.DataBits = DATABITS;
                    serialPort.Parity = Parity.Odd;
                    serialPort.Open();
                }
                catch (Exception)
                {
                    // A failed open is swallowed here, and the caller gets back a port that is not
                    // open instead of an exception.
                    serialPort.Close();
                    serialPort.Dispose();
                }
            }
            return serialPort;
        }

        #region IKmCustomerDisplay 成员
        /// <summary>
        /// 打开客显
        /// </summary>
        /// <returns>成功和失败</returns>
        public bool Open(string portName)
        {
            try
            {
                // Opens only when the port is closed, because SerialPort.Open throws on a port
                // that is already open.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // True only if the port is open afterwards; a missing or busy port raises an
                // exception, which is logged and turned into false.
                return CurrentSerialPort.IsOpen;
            }
            catch (Exception ex)
            {
                Share.WriteLog("PD9000ACustomerdisplay",string.Format("Open({0})",portName), ex);
                return false;
            }
        }

        /// <summary>
        /// init
        /// </summary>
        public bool Init()
        {
            try
            {
                // WriteLine appends the port's NewLine, "\n" by default, so the device receives
                // code 31 followed by a line feed, unlike Clear, which sends the lone byte.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(31));
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("PD9000ACustomerdisplay","Init()",ex);
                return false;
            }
        }

        public bool Clear()
        {
            try
            {
                //31 == h31  代表显示器的控制代码，结它和其它字母联合输出，可达到特定的显示动作
                byte[] clearCode = new byte[] { 31 };
                // A raw byte write with no newline, so exactly one byte goes out.
                CurrentSerialPort.Write(clearCode, 0, clearCode.Length);
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("PD9000ACustomerdisplay","Clear()",ex);
                return false;
            }
        }
        /// <summary>
        /// 打开钱盒
        /// </summary>
        /// <returns>成功和失败</returns>
        public bool OpenCurrencyBox()
        {
            try
            {
                // Also sent with WriteLine, so with the default NewLine three characters go out:
                // codes 2 and 77, then the newline. A true result means only that no exception
                // occurred.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(2) + //STX 正文开始
                                            Share.GetCharByNumber(77) //MODEL 提示音(M) 弹簧盒(G)
                                            );
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("PD9000ACustomerdisplay","OpenCurrencyBox()",ex);
                return false;
            }
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <returns>成功和失败</returns>
        public bool Close()
        {
            // Any exception here, including one from Dispose, yields false without a log entry.
            try
            {
                if (CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }
                CurrentSerialPort.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 展示信息
        /// </summary>
        /// <returns></returns>
        public bool DisplayData(string data, string displayCommand)
        {
            try
            {
                // Opens the port for this call only; the finally block closes it again whichever
                // path is taken.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // ToUpper makes the match case-insensitive. A null command throws here, and the
                // catch then returns false after the finally block has closed the port.
                if (displayCommand.ToUpper() == "CLEAR")
                {
                    return Clear();
                }
                // Clears for every other command even when data is empty, so an empty value leaves
                // the screen blank.
                Clear();
                if (!string.IsNullOrEmpty(data))
                {
                    // Passes the command first and the data second, the reverse of this method's
                    // parameter order.
                    SendDataToCustomerDisplay(displayCommand, data);
                }
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("CD7110CustomDisplay", string.Format("DisplayData({0},{1})",data,displayCommand), ex);
                return false;
            }
            finally
            {
                // Also runs after the early return for CLEAR and after a caught exception, so the
                // port is closed before each of those results reaches the caller.
                if (CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }
            }
        }

        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    // Stored upper-cased, so the type reads "PD9000ACUSTOMERDISPLAY".
                    customerDisplayInfo.CustomerDisplayType = "PD9000ACustomerdisplay".ToUpper();
                    customerDisplayInfo.CustomerDisplayName = "PD9000A 桑达";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = PD1800.BOUND_RATE;
                    customerDisplayInfo.DataBits = PD1800.DATABITS;
                    customerDisplayInfo.IsCanUseSpeak = false;
                    customerDisplayInfo.IsCanDynamicPrice = false;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    customerDisplayInfo.DisplayCommand = DisplayCommand;
                }
                return customerDisplayInfo;
            }
        }

        #endregion

        /// <summary>
        /// Builds a string with one character per code, in order. Example: {2, 77} gives a
        /// two-character string, and an empty array gives "".
        /// </summary>
        public string GetStringFormArray(int[] intArray)
        {
            string r = string.Empty;
            for (int i = 0; i < intArray.Length; i++)
            {
                r += Share.GetCharByNumber(intArray[i]);
            }
            return r;
        }

        /// <summary>
        /// Per instance and filled lazily. FillStatusDic uses Add, so a second call on a filled
        /// table throws on the first duplicate key.
        /// </summary>
        private Dictionary<string, byte[]> statusDic = new Dictionary<string, byte[]>();

        public void FillStatusDic()
        {
            statusDic.Add("LF", new byte[] { 10 });
            statusDic.Add("CR", new byte[] { 13 });
            statusDic.Add("CLEAR", new byte[] { 31 });
            statusDic.Add("VERTICAL_SCROLL", new byte[] { 18 });
            statusDic.Add("HORIZONTAL_SCCROLL", new byte[] { 17 });
            // CURSOR_POSITION and FIRSTLINE_FIRSTCOLUMN hold the same two bytes; the send code
            // uses FIRSTLINE_FIRSTCOLUMN and SECONDLINE_FIRSTCOLUMN.
            statusDic.Add("CURSOR_POSITION", new byte[] { 16, 0 });
            statusDic.Add("FIRSTLINE_FIRSTCOLUMN", new byte[] { 16, 0 });
            statusDic.Add("SECONDLINE_FIRSTCOLUMN", new byte[] { 16, 20 });
            statusDic.Add("SP", new byte[] { 32 });
        }

        /// <summary>
        /// A zero or negative count returns "", so values of 18 or more characters get no padding.
        /// Example: 3 gives three spaces.
        /// </summary>
        private string GetSpString(int countSpace = 1)
        {
            string sp = string.Empty;
            for (int i = 0; i < countSpace; i++)
            {
                sp += Share.GetCharByNumber(32);
            }
            return sp;
        }
        
        private void SendDataToCustomerDisplay(string commandType, string data)
        {
            // FillStatusDic adds LF first, so its presence marks the table as filled and limits
            // the fill to one call per instance.
            if (!statusDic.ContainsKey("LF")) {
                FillStatusDic();
            }
            string dataType = "  小计";
            // Labels are encoded with Encoding.Default, the system code page. The value below goes
            // through SerialPort.Write(string), which uses the port's own Encoding property (ASCII
            // unless changed).
            byte[] dataTypeByte = System.Text.Encoding.Default.GetBytes(dataType);
            // Every case sends the same sequence and differs only in the label: clear byte,
            // first-line position, label bytes, second-line position, padding, then the value. Any
            // name not listed uses the default label.
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    dataType = "  单价";
                    dataTypeByte = System.Text.Encoding.Default.GetBytes(dataType);
                    CurrentSerialPort.Write(statusDic["CLEAR"], 0, statusDic["CLEAR"].Length);
                    CurrentSerialPort.Write(statusDic["FIRSTLINE_FIRSTCOLUMN"], 0, statusDic["FIRSTLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(dataTypeByte, 0, dataTypeByte.Length);
                    CurrentSerialPort.Write(statusDic["SECONDLINE_FIRSTCOLUMN"], 0, statusDic["SECONDLINE_FIRSTCOLUMN"].Length);
                    // Right-aligns the value within 18 characters. Example: "12.50" has 5
                    // characters, so 13 spaces precede it.
                    CurrentSerialPort.Write(GetSpString(18 - data.Length));
                    CurrentSerialPort.Write(data);
                    break;
                case "TOTAL":
                    dataType = "  总计";
                    dataTypeByte = System.Text.Encoding.Default.GetBytes(dataType);
                    CurrentSerialPort.Write(statusDic["CLEAR"], 0, statusDic["CLEAR"].Length);
                    CurrentSerialPort.Write(statusDic["FIRSTLINE_FIRSTCOLUMN"], 0, statusDic["FIRSTLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(dataTypeByte, 0, dataTypeByte.Length);
                    CurrentSerialPort.Write(statusDic["SECONDLINE_FIRSTCOLUMN"], 0, statusDic["SECONDLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(GetSpString(18 - data.Length));
                    CurrentSerialPort.Write(data);
                    break;
                case "RECEIVE":
                    dataType = "  收款";
                    dataTypeByte = System.Text.Encoding.Default.GetBytes(dataType);
                    CurrentSerialPort.Write(statusDic["CLEAR"], 0, statusDic["CLEAR"].Length);
                    CurrentSerialPort.Write(statusDic["FIRSTLINE_FIRSTCOLUMN"], 0, statusDic["FIRSTLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(dataTypeByte, 0, dataTypeByte.Length);
                    CurrentSerialPort.Write(statusDic["SECONDLINE_FIRSTCOLUMN"], 0, statusDic["SECONDLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(GetSpString(18 - data.Length));
                    CurrentSerialPort.Write(data);
                    break;
                case "CHANGE":
                    dataType = "  找零";
                    dataTypeByte = System.Text.Encoding.Default.GetBytes(dataType);
                    CurrentSerialPort.Write(statusDic["CLEAR"], 0, statusDic["CLEAR"].Length);
                    CurrentSerialPort.Write(statusDic["FIRSTLINE_FIRSTCOLUMN"], 0, statusDic["FIRSTLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(dataTypeByte, 0, dataTypeByte.Length);
                    CurrentSerialPort.Write(statusDic["SECONDLINE_FIRSTCOLUMN"], 0, statusDic["SECONDLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(GetSpString(18 - data.Length));
                    CurrentSerialPort.Write(data);
                    break;
                default:
                    dataType = "  小计";
                    dataTypeByte = System.Text.Encoding.Default.GetBytes(dataType);
                    CurrentSerialPort.Write(statusDic["CLEAR"], 0, statusDic["CLEAR"].Length);
                    CurrentSerialPort.Write(statusDic["FIRSTLINE_FIRSTCOLUMN"], 0, statusDic["FIRSTLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(dataTypeByte, 0, dataTypeByte.Length);
                    CurrentSerialPort.Write(statusDic["SECONDLINE_FIRSTCOLUMN"], 0, statusDic["SECONDLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(GetSpString(18 - data.Length));
                    CurrentSerialPort.Write(data);
                    break;
            }
        }
        #endregion

    }
}
