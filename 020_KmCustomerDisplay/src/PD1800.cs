/*
 * Drives a customer display through three functions imported from a native library, which open a
 * serial port by number, write to it and close it. Open reduces the port name to a number and sets
 * the per-instance open flag. DisplayData sends the caller's text in one frame and then a second
 * frame carrying the value of the named entry in the command table. Close sends a single control
 * character before closing the port. The port name and command table sit in a static
 * CustomerDisplayInfo that is built once and shared by every instance, and DisplayData reopens
 * from that stored name, so Open must have stored a name first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Runtime.InteropServices;

namespace KmCustomerDisplay
{
    public class PD1800 : IKmCustomerDisplay
    {

        public const int BOUND_RATE = 9600;
        public const StopBits STOPBITS = StopBits.One;
        public const int DATABITS = 8;
        /// <summary>
        /// Static, so every PD1800 instance shares this one object, including the port name that
        /// any of them records; the CustomerDisplayInfo property builds it on first use.
        /// </summary>
        static CustomerDisplayInfo customerDisplayInfo;

        #region 自定义方法

        #region Net 不适用32位

        /// <summary>
        /// CloseCom and SendByte take no port argument, so the library itself holds the port that
        /// OpenCom opened.
        /// </summary>
        [DllImport("Pcom.dll", EntryPoint = "OpenCom", CallingConvention = CallingConvention.StdCall)]
        static extern bool OpenCom(int com);

        [DllImport("Pcom.dll", EntryPoint = "CloseCom", CallingConvention = CallingConvention.StdCall)]
        static extern bool CloseCom();

        /// <summary>
        /// Receives a string and its length in characters; every sender in this class builds that
        /// string from single characters via Share.GetCharByNumber, plus any caller text.
        /// </summary>
        [DllImport("Pcom.dll", EntryPoint = "SendByte")]
        static extern bool SendByte(string data, int length);
        #endregion

        /// <summary>
        /// 展示指令（显示指令名，值）
        /// </summary>
        public Dictionary<string, string> DisplayCommand
        {
            // Builds a new dictionary on every read, so changes to a returned table are lost;
            // DisplayData looks names up in the copy stored once in CustomerDisplayInfo. Example:
            // "TOTAL" maps to "2".
            get
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("CLEAR", "0");
                dic.Add("PRICE", "1");
                dic.Add("TOTAL", "2");
                dic.Add("RECEIVE", "3");
                dic.Add("CHANGE", "4");
                return dic;
            }
        }

        /// <summary>
        /// Per instance, unlike the shared info; within this class it is assigned only by Open from
        /// OpenCom's result, and DisplayData and Close read it.
        /// </summary>
        public bool isOpen = false;
        /// <summary>
        /// 打开客显
        /// </summary>
        /// <returns>成功和失败</returns>
        public bool Open(string portName)
        {
            try
            {
                // The digits of the port name are parsed, so "COM3" gives 3 and "COM12" gives 12.
                // If the name holds no digits, the value stays 1.
                int portNumer = 1;
                // A run of digits too large for an int also fails TryParse and falls back to port
                // 1; digits are taken from anywhere in the name, so "COM1-2" gives 12.
                if (!int.TryParse(new string(portName.Where(char.IsDigit).ToArray()), out portNumer)) portNumer = 1;
                // Stored before the open attempt, so even a failed open leaves this name for a
                // later reopen by DisplayData.
                this.CustomerDisplayInfo.PortName = portName;
                isOpen = OpenCom(portNumer);
            }
            catch (Exception ex)
            {
                // A null port name ends up here, because the digit filter throws on null, and Open
                // then reports false.
                Share.WriteLog("PD1800", string.Format("Open({0})", portName),ex);
                return false;
            }
            if (isOpen)
            {
                try
                {
                }
                catch (Exception ex)
                {
                    Share.WriteLog("PD1800", "Init,SetDisplayDimming,DisplayData", ex);
                    return false;
                }
            }
            // Returns OpenCom's result, which the open flag also keeps for later calls.
            return isOpen;
        }

        /// <summary>
        /// init
        /// </summary>
        public bool Init()
        {
            bool isSucess = false;
            string str = string.Empty;
            // Sends character code 27 followed by 64 and returns whether the native send reported
            // success.
            str = Share.GetCharByNumber(27) + Share.GetCharByNumber(64);
            isSucess = SendByte(str, str.Length);
            return isSucess;
        }

        /// <summary>
        /// Set Display Dimming
        /// </summary>
        /// <param name="level"></param>
        private bool SetDisplayDimming(int level)
        {
            bool isSucess = false;
            string str = string.Empty;
            // Writes the fixed pair of character codes 20 and 7 and returns the native send's
            // result.
            str = Share.GetCharByNumber(20) + Share.GetCharByNumber(7);
            isSucess = SendByte(str, str.Length);
            return isSucess;
        }
     
        /// <summary>
        /// 展示信息
        /// </summary>
        /// <returns></returns>
        public bool DisplayData(string data, string displayCommand)
        {
            Share.WriteLog("PD1800", "DisplayData接收参数,data:" + data + "---displayCommand" + displayCommand, null); 
            string tRtnData = string.Empty;

            try
            {

                bool opened = true;
                Share.WriteLog("PD1800", string.Format("isOpen:{0}", isOpen), null);
                // Reopens only when the flag is false; if that Open fails, nothing is sent and the
                // method returns false.
                if (!isOpen)
                {
                    opened = Open(this.CustomerDisplayInfo.PortName);
                    Share.WriteLog("PD1800", string.Format("Open状态:{0}", opened), null);
                    if (!opened) return false;
                }
                if (opened)
                {
                    tRtnData = string.Empty;
                    // Text frame: codes 27, 81 and 65, then the caller's data unchanged, then code
                    // 13. Example: data "12.50" gives a 9-character string made of three codes,
                    // the five characters of "12.50" and a trailing 13.
                    tRtnData = Share.GetCharByNumber(27) + Share.GetCharByNumber(81) + Share.GetCharByNumber(65) + data + Share.GetCharByNumber(13);
                    Share.WriteLog("PD1800", "sendText:" + tRtnData, null);
                    // The results of both sends are not checked, so a true result from this method
                    // means only that no exception was raised.
                    SendByte(tRtnData, tRtnData.Length);
                    if (!string.IsNullOrEmpty(displayCommand))
                    {//检查自定义指令是否存在
                        // An unknown name falls back to "PRICE". A null or empty name skips this
                        // check, so the lookup below throws and the catch returns false, after the
                        // text frame has already gone out.
                        if (!this.CustomerDisplayInfo.DisplayCommand.Keys.Contains(displayCommand))
                        {
                            displayCommand = "PRICE";
                        }
                    }
                    tRtnData = string.Empty;
                    // Indicator frame: codes 27 and 115, then the table value. Example: "TOTAL"
                    // sends 27, 115 and "2", while "DISCOUNT" is not a key and sends 27, 115 and
                    // "1", as for PRICE.
                    tRtnData = Share.GetCharByNumber(27) + Share.GetCharByNumber(115) + this.CustomerDisplayInfo.DisplayCommand[displayCommand].ToString();
                    SendByte(tRtnData, tRtnData.Length);          

                }

              
            }
            catch (Exception ex)
            {
                Share.WriteLog("PD1800", "DisplayData", ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 此设备无此功能
        /// </summary>
        /// <returns></returns>
        public bool OpenCurrencyBox()
        {
            return false;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            try
            {
                // When the flag is false, nothing is sent and the method returns true without
                // calling CloseCom.
                if (isOpen)
                {
                    string tRtnData = string.Empty;
                    // Code 12 goes out before the port is closed; the method returns CloseCom's
                    // result and does not modify isOpen.
                    tRtnData = Share.GetCharByNumber(12);
                    SendByte(tRtnData, tRtnData.Length);
                    return CloseCom();
                }
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("PD1800", "Close", ex);
                return false;
            }
        }

        #endregion

        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                // Built once per process, and the DisplayCommand copy taken here is the table
                // DisplayData uses; PortName stays unset until Open records it.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "PD1800";
                    customerDisplayInfo.CustomerDisplayName = "PD1800 桑达龙";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = PD1800.BOUND_RATE;
                    customerDisplayInfo.DataBits = PD1800.DATABITS;
                    customerDisplayInfo.IsCanUseSpeak = false;
                    customerDisplayInfo.IsCanDynamicPrice = true;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    customerDisplayInfo.DisplayCommand = DisplayCommand;
                }
                return customerDisplayInfo;
            }
        }
  
    }
}
