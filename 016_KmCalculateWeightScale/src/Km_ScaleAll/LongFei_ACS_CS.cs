/*
 * Drives a scale, a receipt printer and a cash drawer through functions exported by lf_pos_dll.dll
 * instead of a .NET serial port. Open and Close only set IsOpened. Weighing passes a fixed 32-byte
 * buffer to read_standard and decodes a status byte and two 7-character weight fields from it. The
 * zero, tare, clear-tare and cash-drawer calls each treat a native return of 0xf0 as success and
 * any other value as FAILED. Print sends the rows of an XML layout through PrintText, then calls
 * BeginPrint and ClosePrinterEx.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class LongFei_ACS_CS:CalulateWeight
    {

        #region  API方法声明
        /// <summary>
        /// Last code from read_standard; GetScaleReturnParams decodes the buffer only when it
        /// equals 0xf0.
        /// </summary>
        public int returnValues;
        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int lf_init(
             int port,
             long baud
        );

        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int lf_exit(
             int icdev
        );

        //清零
        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int send_zero(
        );
        //去皮
        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int send_tare(
            [MarshalAs(UnmanagedType.LPStr)]
        string rbuf
        );
        //清皮
        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int clear_tare(
            [MarshalAs(UnmanagedType.LPStr)]
        string rbuf
        );
        //取重
        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int read_standard(
           byte[] str
        );

        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx(
          
        );
        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int BeginPrint(
 
        );
        /// <summary>
        /// The text is marshalled as an ANSI string, so it goes through the system code page; Print
        /// passes 8 or 24 as the second argument.
        /// </summary>
        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintText(
      [MarshalAs(UnmanagedType.LPStr)]
        string str,
      int FontSize
        );
        [DllImport("lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int ClosePrinterEx(

        );
        #endregion

    
        //电子秤型号
        public static string ScaleNameType = "龙飞-ACS-CS-PC秤*" + "LongFei_ACS_CS";
        //控件提示
        public static string ScaleTip = "1、对设置项无要求，选秤即可";
        public LongFei_ACS_CS() : base()
        {
            IsPCPrint = true;
        }
        #region  电子秤开机进程
        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        { 
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (!IsOpened)
                {
                    IsOpened = true;
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception error)
            {
                Km_ScaleLog.WriteLog("LongFei_ACS_CS打开Open：" + error.Message,"",null);
                Messages = "LongFei_ACS_CS打开Open：" + error.Message;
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
                if (IsOpened)
                {
                    IsOpened = false;
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception error)
            {
                Km_ScaleLog.WriteLog("LongFei_ACS_CS关闭Close：" + error.Message, "",null);
                Messages = "LongFei_ACS_CS关闭Close：" + error.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        #endregion  
        #region  取重
        /// <summary>
        /// 取重
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            dictParams = new Dictionary<string, string>();
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal tareWeightDec = 0;
            decimal weightDec = 0;
            bool isStable = false;
            bool isZero = false;
            bool isSuttle = false;
            bool isOverLoad = false;
            bool isBelowLoad = false;
            dictParams = new Dictionary<string, string>();
            // Buffer layout as decoded below: byte 0 status, bytes 1-7 net weight text, byte 8
            // separator, bytes 9-15 tare weight text.
            byte[] strBytes = new byte[32];
            string str = string.Empty;
            try
            {

                returnValues = read_standard(strBytes);

                if (strBytes.Length >= 18)
                {
                    if (this.returnValues == 0xf0)
                    {                      
                        str = "成功--";
                        str += "\n State：";
                        byte state = strBytes[0];
                        // Status bits: bit 0 stable, bit 1 zero, bit 2 tare present. For example
                        // 0x05 gives stable, not zero, tare present.
                        if ((state & 0x01) == 0x01)
                        {
                            isStable = true;
                            str += "稳定";
                        }
                        else
                        {
                            isStable = false;
                            str += "动态";
                        }
                        if ((state & 0x02) == 0x02)
                        {
                            isZero = true;
                            str += "零位";
                        }
                        else
                        {
                            isZero = false;
                            str += "非零位";
                        }
                        if ((state & 0x04) == 0x04)
                        {
                            isSuttle = true;
                            str += "有皮重";
                        }
                        else
                        {
                            isSuttle = false;
                            str += "无皮重";
                        }
                        // str collects a readable trace of the decode; it is written out only by
                        // the catch below.
                        str += "\n Net_weight：" + System.Text.Encoding.Default.GetString(strBytes, 1, 7);
                        str += "\n FixSeparator：" + System.Text.Encoding.Default.GetString(strBytes, 8, 1);
                        str += "\n Tare_weight：" + System.Text.Encoding.Default.GetString(strBytes, 9, 7);
                        // The weights are parsed with the invariant culture. Text that cannot be
                        // parsed throws, and the catch logs the raw buffer.
                        weightDec = Convert.ToDecimal(System.Text.Encoding.Default.GetString(strBytes, 1,7), CultureInfo.InvariantCulture);
                        tareWeightDec = Convert.ToDecimal( System.Text.Encoding.Default.GetString(strBytes, 9, 7), CultureInfo.InvariantCulture);
                        Messages = "";
                        Returns = ScaleFunctionReturnValue.SUCCESS;
                    }
                    else
                    {
                        str = "失败";
                        Messages = "LongFei取重返回失败！";
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                }
            }
            catch (Exception ex)
            {
                str = "异常:" + ex.Message.ToString();
                Km_ScaleLog.WriteLog("LongFei", "GetWeightFromScale 返回取重完整数据：" + str + Encoding.Default.GetString(strBytes, 0, strBytes.Length - 1), null);
                Messages = "LongFei" + "GetWeightFromScale 返回取重完整数据：" + str + Encoding.Default.GetString(strBytes, 0, strBytes.Length - 1);
                Returns = ScaleFunctionReturnValue.FAILED;
            }
                // WeightOut is written on every path, so a failed read sets it to 0.
                this.WeightOut = weightDec;
                dictParams.Add("IsStable", isStable.ToString());
                dictParams.Add("IsZero", isZero.ToString());
                dictParams.Add("IsSuttle", isSuttle.ToString());
                dictParams.Add("IsOverLoad", isOverLoad.ToString());
                dictParams.Add("IsBelowLoad", isBelowLoad.ToString());
                // "f3" always gives three decimals, for example 1.25 becomes "1.250"; it formats
                // with the current culture, so the separator follows the machine locale.
                dictParams.Add("Weight", weightDec.ToString("f3"));
                dictParams.Add("TareWeight", tareWeightDec.ToString("f3"));
                dictParams.Add("ErrorMessage", this.MessageOut);

        }

        /// <summary>
        /// 清零
        /// </summary>
        public override  void SendZero()
        {
             Messages = "";
             Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if(send_zero()!=0xf0)
                { 
                    Km_ScaleLog.WriteLog("LongFei_ACS_CS清零SendZero：返回清零状态：失败", "",null);
                    Messages = "LongFei_ACS_CS清零SendZero：返回清零状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "清零成功！";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception error)
            {
                 Km_ScaleLog.WriteLog("LongFei_ACS_CS清零SendZero：" + error.ToString(), "",null);
                Messages = "LongFei_ACS_CS清零SendZero：" + error.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 去皮
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        { 
             Messages = "";
             Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if(send_tare(rbuf)!=0xf0)
                {
                    Km_ScaleLog.WriteLog("LongFei_ACS_CS去皮SendTare：返回去皮状态：失败", "",null);
                    Messages = "LongFei_ACS_CS去皮SendTare：返回去皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "去皮成功";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception error)
            {
                 Km_ScaleLog.WriteLog("LongFei_ACS_CS去皮SendTare：" + error.ToString(), "",null);
                Messages = "LongFei_ACS_CS去皮SendTare：" + error.ToString();
                Returns =ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 清皮
        /// </summary>
        /// <param name="rbuf"></param>
        public override  void CleanTare(string rbuf)
        {
             Messages = "";
             Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if(clear_tare(rbuf)!=0xf0)
                {
                    Km_ScaleLog.WriteLog("LongFei_ACS_CS清皮CleanTare：返回清皮状态：失败", "",null);
                    Messages = "LongFei_ACS_CS清皮CleanTare：返回清皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "清皮成功";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception error)
            {
                Km_ScaleLog.WriteLog("LongFei_ACS_CS清皮CleanTare：" + error.ToString(), "",null);
                Messages = "LongFei_ACS_CS清皮CleanTare：" + error.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        #endregion

        #region  打印内容
        /// <summary>
        /// 组装报表
        /// </summary>
        public override void Print(Dictionary<string, string> printParams)
        {
           int charWidth = int.Parse(printParams["charWidth"].ToString());
           int panelWidth = int.Parse(printParams["panelWidth"].ToString());
            string PrintXmlName = printParams["PrintXmlName"].ToString();
            XmlDocument xd = new XmlDocument();
            xd.Load(PrintXmlName);
            // Elements are handled in document order. A missing row attribute reads as an empty
            // string and falls through to the plain-text branch.
            XmlNodeList xnl = xd.DocumentElement.GetElementsByTagName("ele");
            foreach (XmlNode xn in xnl)
            {
                string row = ((XmlElement)xn).GetAttribute("row");
                string val = ((XmlElement)xn).InnerText;
                // A QRCodeFile row prints nothing, whether its text is blank or not.
                if (row == "QRCodeFile")
                {
                    if (string.IsNullOrWhiteSpace(((XmlElement)xn).InnerText))
                    {
                        continue;
                    }
                }
                else if (row == "br")
                {
                    //换行
                    PrintText(new string(' ', charWidth), 8);
                    PrintText(new string(' ', charWidth), 8);
                }
                else
                {
                    // Other rows print their text at size 24, each followed by a separate "\r\n"
                    // call at size 8.
                    PrintText(val, 24);
                    //换行
                    PrintText("\r\n",8);
                }
            }

            // BeginPrint is called only after every row has been sent with PrintText; neither
            // return code is checked.
            BeginPrint();
            ClosePrinterEx();
        }

        /// <summary>
        /// Only 0xF0 from OpenCashDrawerEx counts as success.
        /// </summary>
        public override void OpenCashDrawer()
        {
             Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if(OpenCashDrawerEx()!=0xF0)
                {
                     Km_ScaleLog.WriteLog("LongFei_ACS_CS打开钱箱OpenCashDrawer:返回钱箱状态：失败","",null);
                     Messages = "LongFei_ACS_CS打开钱箱OpenCashDrawer:返回钱箱状态：失败";
                     Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }

            }
            catch(Exception error)
            { 
                 Km_ScaleLog.WriteLog("LongFei_ACS_CS打开钱箱OpenCashDrawer:" + error.ToString(), "",null);
                 Messages = "LongFei_ACS_CS打开钱箱OpenCashDrawer:" + error.ToString();
                 Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        #endregion
 

 
    }
}
