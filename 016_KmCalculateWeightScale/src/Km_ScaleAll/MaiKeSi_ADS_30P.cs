/*
 * Reads a scale through an SdlSP object from the SdlSerialPort library and prints receipts over a
 * separate System.IO.Ports serial port. Open builds a new SdlSP, opens it on PortName and BaudRate
 * and starts reading, then opens the printer port at fixed settings. GetScaleReturnParams copies
 * the SdlSP properties into the base fields and the result dictionary. The zero and tare commands
 * are each followed by StartRead. Close closes both ports, and Print writes the rows of an XML
 * layout to the printer port.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using SdlSerialPort;
using System.Xml;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class MaiKeSi_ADS_30P : CalulateWeight
    {
        //电子秤型号
        public static string ScaleNameType = "耐克斯-ADS-30P-PC秤*" + "MaiKeSi_ADS_30P";
        //控件提示
        public static string ScaleTip = "1、端口默认为COM2，可根据情况自行选择\r\n"
                                            + "2、波特率：4800\r\n" + "3、数据位：8位\r\n" + "4、停止位：1个\r\n" + "5、奇偶校验：无\r\n"
                                            + "注意：打印使用串口打印方式，默认端口为COM3";
        /// <summary>
        /// Created on the first Open and reused afterwards. While it is null, Close and Print throw
        /// inside their try blocks and report FAILED.
        /// </summary>
        public SerialPort Prinslp = null;
        /// <summary>
        /// Replaced by a new SdlSP on every Open call.
        /// </summary>
        public ISdlinterface sdlinft;
        public MaiKeSi_ADS_30P() : base()
        {
            IsPCPrint = true;
        }

        #region  电子秤开机第一步
        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                sdlinft = new SdlSP();
                if (sdlinft.IsOpen == true)
                    sdlinft.Close();
                sdlinft.Open(PortName, BaudRate);
                if (sdlinft.IsOpen == true)
                {
                    // Read2 and StartRead run only after the port reports open; the value read
                    // into jj is not used.
                    ushort jj = 0;
                    sdlinft.Read2(ref jj);
                    sdlinft.StartRead();
                }

                if (Prinslp == null)
                {
                    // The printer port name comes from Km_ScaleLog.PrintName and uses fixed 9600,
                    // no parity, 8 data bits and one stop bit, independent of the scale's
                    // settings.
                    Prinslp = new SerialPort(Km_ScaleLog.PrintName, 9600, Parity.None, 8, StopBits.One);
                }
                if (!Prinslp.IsOpen)
                {
                    Prinslp.Open();
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception error)
            {
                Km_ScaleLog.WriteLog("\n请求打开端口过程出错。\n错误原因：" + error.Message+ "sdlinft.isopen:"+sdlinft.IsOpen, "",null);
                Messages = "MaiKeSi_ADS_30P请求打开端口过程出错。错误原因：" + error.Message+ "sdlinft.isopen:"+sdlinft.IsOpen;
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
                // If Open never ran, sdlinft is null and this throws, so the catch reports FAILED.
                if (sdlinft.IsOpen)
                    sdlinft.Close();
                if (Prinslp.IsOpen)
                {
                    Prinslp.Close();
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception error)
            {
                Km_ScaleLog.WriteLog("\n请求关闭端口过程出错。\n错误原因：" + error.Message, "",null);
                Messages = "MaiKeSi_ADS_30Pn请求关闭端口过程出错。错误原因：" + error.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 获取耐克斯-ADS-30P-PC秤*MaiKeSi_ADS_30P设置默认值
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            Dictionary<string, string> dicParms = new Dictionary<string, string>();
            dicParms.Add("WeighPort", "COM2");
            dicParms.Add("BaudRate", "4800");
            dicParms.Add("DataLength", "8");
            dicParms.Add("StopLength", "1");
            dicParms.Add("OddEven", "0");
            return dicParms;
        }
        #endregion

        /// <summary>
        /// 取重
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            dictParams = new Dictionary<string, string>();
            try
            {
                #region  耐克斯部分
                if (sdlinft.Isload)
                {
                    this.IsOverLoad = true;
                    sdlinft.IsZeroWarning = true;
                }
                else
                {
                    IsOverLoad = false;
                    sdlinft.IsZeroWarning = false;
                }
                if (sdlinft.Isoverload)
                {
                    this.IsBelowLoad = true;
                    sdlinft.IsZeroWarning = true;
                }
                else
                {
                    IsBelowLoad = false;
                    sdlinft.IsZeroWarning = false;
                }
                // Stable and zero are copied straight from the SdlSP properties, with no parsing
                // in this class.
                this.IsZero = sdlinft.IsZero;
                IsStable = sdlinft.Isstable;

                // If anything above throws, weightOut keeps its previous value and is still
                // reported below.
                this.weightOut = sdlinft.Weight;
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
                #endregion
            }
            #region  故障原因
            catch (Exception error)
            {
                Km_ScaleLog.WriteLog("耐克斯", "取重错误。错误原因：\n错误原因：" + error.Message, null);
                Messages = "耐克斯取重错误。错误原因：错误原因：" + error.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            #endregion
            // Filled after the catch, so every call returns the same seven keys.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public override void OpenCashDrawer()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // With the scale port closed, nothing is sent and the call still returns SUCCESS.
                if (sdlinft.IsOpen)
                {
                    sdlinft.SetOpenBox();
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception error)
            {
                Km_ScaleLog.WriteLog("耐克斯", "OpenCashDrawer ：" + error.ToString(),null);
                Messages = "耐克斯OpenCashDrawer:" + error.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 归零
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // There is no try here, so an exception, including a null sdlinft before Open, goes
            // straight to the caller.
            if (sdlinft.IsOpen)
            {
                sdlinft.SetZero();
                sdlinft.StartRead();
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
            if (sdlinft.IsOpen)
            {
                // As in SendZero, StartRead is called right after the command.
                sdlinft.SetTare();
                sdlinft.StartRead();
            }
        }
        public override void Print(Dictionary<string, string> printParams)
        {
            try
            {
                // With the printer port closed, nothing is written and Returns is still SUCCESS.
                if (Prinslp.IsOpen)
                {
                    string PrintXmlName = printParams["PrintXmlName"].ToString();
                    byte[] bin;
                    XmlDocument xd = new XmlDocument();
                    xd.Load(PrintXmlName);
                    XmlNodeList xnl = xd.DocumentElement.GetElementsByTagName("ele");
                    foreach (XmlNode xn in xnl)
                    {
                        string row = ((XmlElement)xn).GetAttribute("row");
                        string val = ((XmlElement)xn).InnerText;
                        if (row == "QRCodeFile")
                        {
                            // A non-blank QRCodeFile row only writes a log entry; nothing is
                            // printed for it.
                            if (!string.IsNullOrWhiteSpace(((XmlElement)xn).InnerText))
                            {
                                Km_ScaleLog.WriteLog("6", "", null);
                            }
                        }
                        else if (row == "br")
                        {
                            Prinslp.Write("\r\n");
                        }
                        else
                        {
                            // Row text is encoded with Encoding.Default, the system ANSI code
                            // page. The "\r\n" strings go through Write(string), which uses the
                            // port's own Encoding.
                            bin = System.Text.Encoding.Default.GetBytes(val);
                            Prinslp.Write(bin, 0, bin.Length);
                            Prinslp.Write("\r\n");

                        }
                    }
                    // Two extra line breaks follow the last row.
                    Prinslp.Write("\r\n" + "\r\n");
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception error)
            {
                Km_ScaleLog.WriteLog("耐克斯", "print 打印错误 ：" + error.ToString(), null);
                Messages = "耐克斯print 打印错误：" + error.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
    }
}
