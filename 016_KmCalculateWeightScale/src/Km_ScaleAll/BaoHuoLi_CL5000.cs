/*
 * Drives a PC scale over a serial port with a framed ASCII command protocol: each command goes out
 * as a 0x01 byte, two hex digits, optional six decimal digits and a 0x04 byte. Replies are
 * collected in a byte queue, split on the same start and end bytes, and parsed into a weight and
 * status flags. Open creates and opens the port, then sends the capacity query and the
 * start-weighing command. Zero, tare and preset-tare use the same framing helper.
 * GetScaleReturnParams reads whatever bytes are waiting, feeds them to GetWeight and reports the
 * latest values, so callers poll it after Open. Print ignores the weighing port and writes an XML
 * layout as text to a second serial port.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Xml;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// The byte queue field lives as long as the object, so a frame split between two polls is
    /// completed on the next call. The tareWeight kept by SendTare and CleanTare is the only input
    /// to IsSuttle.
    /// </summary>
    public class BaoHuoLi_CL5000 : CalulateWeight
    {
        // 缓冲数据队列，每次处理前都要读取
        Queue<byte> m_queBuf = new Queue<byte>();
        public BaoHuoLi_CL5000()
        {
            IsPCPrint = true;
        }
        /// <summary>
        /// Builds a new dictionary of default connection settings on every call, so a caller may
        /// change it freely. Open passes the literal 57600 instead of reading any baud setting.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("WeighPort", "COM1");
            dic.Add("BaudRate", "57600");
            dic.Add("DataLength", "8");
            dic.Add("StopLength", "1");
            dic.Add("OddEven", "0");
            return dic;
        }
        /// <summary>
        /// The text after the asterisk equals the class name.
        /// </summary>
        public static string ScaleNameType = "宝获利-CL5000-PC秤*BaoHuoLi_CL5000";
        public static string ScaleTip = "1、端口默认为COM1\r\n注意：打印端口为COM2，请勿占用。";

        /// <summary>
        /// Writes the bytes exactly as given, with no framing, unlike SendCommandToADM. When
        /// IsOpened is false nothing is written and the success values set first stay in place. A
        /// write exception is caught and reported through Messages and Returns instead of being
        /// thrown.
        /// </summary>
        public override void SendDataToScale(byte[] buffer)
        {

            this.Messages = "";
            this.Returns = (int)Km_ScaleDll.returnFlag.successFlag;
            try
            {
                if (this.IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                    this.Messages = "宝获利发送命令成功";
                    this.Returns = (int)(Km_ScaleDll.returnFlag.successFlag);
                }
            }
            catch
            {
                Km_ScaleLog.WriteLog("宝获利发送命令状态：", "命令发送失败" + buffer, null);
                this.Messages = "宝获利发送命令状态：命令发送异常" + buffer;
                this.Returns = (int)(Km_ScaleDll.returnFlag.errorFlag);
            }
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        public override void Open()
        {
            this.Messages = "";
            this.Returns = (int)Km_ScaleDll.returnFlag.successFlag;
            try
            {

                // A new SerialPort is created only when no port object is open yet, so an open
                // port is kept.
                if (SerialPortCurrentInstance == null || !SerialPortCurrentInstance.IsOpen)
                {
                    // Baud is the literal 57600. Port name, parity, data bits and stop bits come
                    // from the inherited settings.
                    SerialPortCurrentInstance = new SerialPort(PortName, 57600, MyParity, DataBits, StopBits);
                }
                // 检查端口是否已经打开，未打开则打开
                if (!this.IsOpened || !SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Open();
                    // IsOpened is read back from the port itself, so Close and the command methods
                    // see the real state.
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                    // The capacity query is sent before the start-weighing command and neither
                    // waits for a reply. Any answer stays in the input buffer and is handled on
                    // the next GetScaleReturnParams poll.
                    this.SendCommandToADM(CADCommand.DF_ADM_GET_CAPA, 0, false);
                    this.SendCommandToADM(CADCommand.DF_ADM_START_WT, 0, false);

                }
                Km_ScaleLog.WriteLog("打开端口,端口状态：" + IsOpened.ToString(), "", null);
                this.Messages = " 打开端口,端口状态：" + IsOpened.ToString();
                this.Returns = (int)(Km_ScaleDll.returnFlag.successFlag);
            }
            catch (Exception es)
            {
                Km_ScaleLog.WriteLog("端口打开异常：" + es.Message.ToString(), "", null);// 类调试日志功能
                this.Messages = "宝获利端口打开异常" + es.Message.ToString();
                this.Returns = (int)(Km_ScaleDll.returnFlag.errorFlag);
            }
        }
        /// <summary>
        /// 关闭串口
        /// </summary>
        public override void Close()
        {
            this.Messages = "";
            this.Returns = (int)Km_ScaleDll.returnFlag.successFlag;

            try
            {
                // IsOpened is read back from the port after closing, so it turns false only if the
                // close took effect.
                if (this.IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                Km_ScaleLog.WriteLog("关闭端口,端口状态：" + IsOpened.ToString(), "", null);// 类调试日志功能
                this.Messages = "关闭端口,端口状态" + IsOpened.ToString();
                this.Returns = (int)(Km_ScaleDll.returnFlag.successFlag);
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("宝获利的关闭串口：", IsOpened.ToString() + "错误" + e.Message.ToString(), null);
                this.Messages = "宝获利的关闭串口：" + IsOpened.ToString() + "错误" + e.Message.ToString();
                this.Returns = (int)(Km_ScaleDll.returnFlag.errorFlag);
            }

        }

        /// <summary>
        /// 秤发送清零
        /// </summary>
        public override void SendZero()
        {
            this.Messages = "";
            this.Returns = (int)Km_ScaleDll.returnFlag.successFlag;
            // The logged text uses the same format as SendCommandToADM's no-data frame; for 0x65
            // that is 0x01, '6', '5', 0x04.
            Km_ScaleLog.WriteLog("宝获利：", "清零" + string.Format("\u0001{0:X2}\u0004", CADCommand.DF_ADM_SET_ZERO), null);
            try
            {
                // Nothing is sent when IsOpened is false, yet the success message and return are
                // still set below.
                if (IsOpened)
                {
                    this.SendCommandToADM(CADCommand.DF_ADM_SET_ZERO, 0, false);
                }
                this.Messages = "宝获利的发送清零成功";
                this.Returns = (int)(Km_ScaleDll.returnFlag.successFlag);
            }
            catch
            {
                Km_ScaleLog.WriteLog("宝获利的发送清零命令状态：", "命令发送失败" + string.Format("\u0001{0:X2}\u0004", CADCommand.DF_ADM_SET_ZERO), null);
                this.Messages = "宝获利的发送清零命令状态：命令发送失败" + string.Format("\u0001{0:X2}\u0004", CADCommand.DF_ADM_SET_ZERO);
                this.Returns = (int)(Km_ScaleDll.returnFlag.errorFlag);
            }

        }
        /// <summary>
        /// 秤发送去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            this.Messages = "";
            this.Returns = (int)Km_ScaleDll.returnFlag.successFlag;
            Km_ScaleLog.WriteLog("宝获利：", "去皮" + string.Format("\u0001{0:X2}\u0004", CADCommand.DF_ADM_SET_TARE), null);
            try
            {
                if (IsOpened)
                {
                    // The displayed weight at the moment of taring is kept as tareWeight.
                    // GetWeight derives IsSuttle from it and GetScaleReturnParams reports it;
                    // taring at 0.350 gives TareWeight "0.350" and IsSuttle true on the next
                    // parsed frame.
                    tareWeight = this.WeightOut;
                    this.SendCommandToADM(CADCommand.DF_ADM_SET_TARE, 0, false);
                }
                this.Messages = "宝获利的发送去皮成功";
                this.Returns = (int)(Km_ScaleDll.returnFlag.successFlag);
            }
            catch
            {
                Km_ScaleLog.WriteLog("宝获利的发送去皮命令状态：", "命令发送失败" + string.Format("\u0001{0:X2}\u0004", CADCommand.DF_ADM_SET_TARE), null);
                this.Messages = "宝获利的发送去皮命令状态：命令发送失败" + string.Format("\u0001{0:X2}\u0004", CADCommand.DF_ADM_SET_TARE);
                this.Returns = (int)(Km_ScaleDll.returnFlag.errorFlag);
            }
        }
        /// <summary>
        /// 秤发送清皮
        /// </summary>
        public override void CleanTare(string rbuf)
        {
            this.Messages = "";
            this.Returns = (int)Km_ScaleDll.returnFlag.successFlag;
            Km_ScaleLog.WriteLog("宝获利：", "清皮" + string.Format("\u0001{0:X2}\u0004", CADCommand.DF_ADM_SET_PRESET_TARE), null);
            try
            {
                if (IsOpened)
                {
                    // The tare is cleared locally before the preset-tare command goes out with no
                    // data. IsSuttle therefore turns false on the next parsed frame even if the
                    // write throws.
                    tareWeight = 0.0M;
                    this.SendCommandToADM(CADCommand.DF_ADM_SET_PRESET_TARE, 0, false);
                }
                this.Messages = "宝获利的发送清皮命令成功";
                this.Returns = (int)(Km_ScaleDll.returnFlag.successFlag);
            }
            catch
            {
                Km_ScaleLog.WriteLog("宝获利的发送清皮命令状态：", "命令发送失败" + string.Format("\u0001{0:X2}\u0004", CADCommand.DF_ADM_SET_PRESET_TARE), null);
                this.Messages = "宝获利的发送清皮命令状态：命令发送失败" + string.Format("\u0001{0:X2}\u0004", CADCommand.DF_ADM_SET_PRESET_TARE);
                this.Returns = (int)(Km_ScaleDll.returnFlag.errorFlag);
            }
        }
        /// <summary>
        /// Opens its own COM2 port at 9600 baud, 8 data bits, no parity and 1 stop bit on every
        /// call, and closes it in finally even when parsing or writing throws. Nothing is caught
        /// here, so a missing key, an unparsable charWidth or a bad XML path reaches the caller.
        /// </summary>
        public override void Print(Dictionary<string, string> printParams)
        {
            SerialPort sp = new SerialPort();
            sp.PortName = "COM2";
            sp.BaudRate = 9600;
            sp.Parity = Parity.None;
            sp.DataBits = 8;
            sp.StopBits = StopBits.One;
            // Open stays outside the try, so a failed open leaves nothing for finally to close.
            sp.Open();
            try
            {
            // Every string written below is encoded as GB2312.
            sp.Encoding = System.Text.Encoding.GetEncoding("GB2312");

            int charWidth = int.Parse(printParams["charWidth"].ToString());
            string PrintXmlName = printParams["PrintXmlName"].ToString();
            XmlDocument sXmlFile = new XmlDocument();
            sXmlFile.XmlResolver = null;
            sXmlFile.Load(PrintXmlName);
            // The row attribute decides each element's output: QRCodeFile writes the element text
            // itself, br writes two runs of charWidth spaces, and any other value writes the text
            // followed by CRLF.
            foreach (XmlNode node in sXmlFile.DocumentElement.GetElementsByTagName("ele"))
            {
                string SqlWhere = ((XmlElement)node).GetAttribute("row");
                string CheckMsg = ((XmlElement)node).InnerText;
                if (SqlWhere == "QRCodeFile")
                {
                    string imgfile = ((XmlElement)node).InnerText;
                    if (!String.IsNullOrWhiteSpace(imgfile))
                    {
                        sp.Write(imgfile);
                    }
                }
                else if (SqlWhere == "br")
                {
                    // With charWidth 32 this sends 64 spaces and no line break.
                    sp.Write(new string(' ', charWidth));
                    sp.Write(new string(' ', charWidth));
                }
                else
                {
                    sp.Write(CheckMsg);
                    sp.Write("\r\n");
                }
            }
            // Trailing padding after the last element, the same output as a br element.
            sp.Write(new string(' ', charWidth));
            sp.Write(new string(' ', charWidth));
            }
            finally
            {
                sp.Close();
            }
        }
        #region 私有方法
        /// <summary>
        /// 处理从秤取得的数据
        /// </summary>
        /// <param name="arrTemp"></param>
        private void GetWeight(byte[] arrTemp)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // 把取得的数据传入列队
                foreach (byte item in arrTemp)
                {
                    // Bytes are queued one at a time, so each 0x04 triggers a scan as soon as it
                    // arrives. Bytes after the last 0x04 stay queued for the next call.
                    m_queBuf.Enqueue(item);
                    // The loop runs while the newest byte is 0x04. Leading bytes are dropped one
                    // at a time until the queue starts with 0x01, so noise before a frame is
                    // discarded and the frame is kept; for example, 0x7F 0x01 … 0x04 drops 0x7F
                    // and then parses from 0x01.
                    while (m_queBuf.ElementAt(m_queBuf.Count - 1) == 0x04)
                    {
                        //数据包第一位为0x01时，读取数据，否则移除队列
                        if (m_queBuf.ElementAt(0) == 0x01)
                        {
                            //队列转换为数组
                            byte[] arrayTemp = m_queBuf.ToArray();
                            //清空队列
                            m_queBuf.Clear();
                            // A frame shorter than 13 bytes, or one whose bytes 3 and 4 match
                            // either excluded pair, is dropped without touching the weight. The
                            // queue is already empty in both cases.
                            if (arrayTemp.Length >= 13 && (arrayTemp[3] != 0x33 || arrayTemp[4] != 0x32) && (arrayTemp[3] != 0x30 || arrayTemp[4] != 0x41))
                            {
                                // Byte 2 is a single ASCII hex digit of status bits. For example,
                                // '9' gives 0x09: stable (0x01) and zero (0x08) are set, and bit
                                // 0x04 is clear.
                                byte sttTemp = Convert.ToByte(Encoding.ASCII.GetString(arrayTemp, 2, 1), 16);
                                string sStable = Encoding.ASCII.GetString(arrayTemp, 5, 1);
                                // Bytes 5 to 12 are eight ASCII characters, sign included, read as
                                // thousandths; "+0001250" gives 1250 / 1000 = 1.250.
                                WeightOut = Convert.ToDecimal(Encoding.ASCII.GetString(arrayTemp, 5, 8)) / 1000;
                                // Bit 0x04 marks out of range, and the sign character at byte 5
                                // decides which flag it sets: '+' sets IsOverLoad and '-' sets
                                // IsBelowLoad.
                                IsOverLoad = (((sttTemp & 0x04) > 0) && sStable == "+");
                                IsBelowLoad = (((sttTemp & 0x04) > 0) && sStable == "-");
                                IsStable = ((sttTemp & 0x01) > 0);
                                IsZero = ((sttTemp & 0x08) > 0);
                                // Net state comes from the locally stored tare, not from the
                                // frame.
                                IsSuttle = tareWeight > 0;
                            }

                        }
                        else
                        {
                            m_queBuf.Dequeue();
                        }
                        // The queue is empty after a parsed frame or after its last byte is
                        // dropped. ElementAt(Count - 1) on an empty queue would throw, so the loop
                        // must stop here.
                        if (m_queBuf.Count == 0)
                        {
                            break;
                        }
                    }

                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception es)
            {
                // A parse failure, such as a non-digit in the weight text, is logged and reported.
                // The bytes of arrTemp not yet queued are lost.
                Km_ScaleLog.WriteLog("BaoHuoLi_CL5000", "GetWeight解析异常：" + es.Message.ToString(), null);// 类调试日志功能
                this.Messages = "BaoHuoLi_CL5000秤GetWeight解析异常：" + es.Message.ToString();
                this.Returns = (int)Km_ScaleDll.returnFlag.errorFlag;
            }
        }
        /// <summary>
        /// 解析秤状态返回值
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Reopens a closed port without updating IsOpened. SerialPortCurrentInstance must
            // already have been created by Open, or this line throws.
            if (!SerialPortCurrentInstance.IsOpen)
            {
                SerialPortCurrentInstance.Open();
                Km_ScaleLog.WriteLog("SerialPortCurrentInstance.Open", "false", null);// 类调试日志功能
            }
            // Only the bytes already waiting are read, so the call does not block. With none
            // waiting, GetWeight gets an empty array and every flag keeps its previous value.
            byte[] arrTemp = new byte[SerialPortCurrentInstance.BytesToRead];
            SerialPortCurrentInstance.Read(arrTemp, 0, arrTemp.Length);
            this.GetWeight(arrTemp);
            dictParams = new Dictionary<string, string>();
            dictParams.Add("IsStable", IsStable.ToString());//是否稳定
            dictParams.Add("IsZero", IsZero.ToString());//是否零位
            dictParams.Add("IsSuttle", IsSuttle.ToString());//是否净重（去皮）
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());//是否超载
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());//是否低于零位
            // Weight and tare are formatted with three decimals, so 1.25 becomes "1.250".
            dictParams.Add("Weight", weightOut.ToString("f3"));
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);//返回状态
        }

        //写一个函数对整台秤下发命令
        private void SendCommandToADM(byte nADCmd, int nSetData, bool nUseData)
        {
            // Frames the command as 0x01, the command in two uppercase hex digits, the data in six
            // decimal digits only when nUseData is true, then 0x04. 0x65 without data gives four
            // characters, and 0x4A with 123 gives 0x01 "4A000123" 0x04. Every call in this class
            // passes false.
            string strOrder = "";
            if (nUseData)
            {
                strOrder = string.Format("\u0001{0:X2}{1:D6}\u0004", nADCmd, nSetData);
            }
            else
            {
                strOrder = string.Format("\u0001{0:X2}\u0004", nADCmd);
            }
            // Written as text using the port's encoding. Writing to a closed port throws, and each
            // caller here wraps the call in a try.
            SerialPortCurrentInstance.Write(strOrder);
        }
        /// <summary>
        /// Command codes for SendCommandToADM; this class uses only GET_CAPA, START_WT, SET_ZERO,
        /// SET_TARE and SET_PRESET_TARE. Several names share a value (0x0A, 0x32, 0x50 to 0x55,
        /// 0x58, 0x72, 0x7E), so they cannot be separate cases of one switch.
        /// </summary>
        private class CADCommand
        {
            public const byte DF_ADM_SET_WEIGHT = 0x50;
            public const byte DF_ADM_SET_NORMAL_AD = 0x51;
            public const byte DF_ADM_SET_GRAV_AD = 0x52;
            public const byte DF_ADM_SET_LINEAR_AD = 0x53;
            public const byte DF_ADM_SET_FILTER_AD = 0x54;
            public const byte DF_ADM_SET_RAW_AD = 0x55;

            public const byte DF_ADM_GET_CAL_ZERO = 0x00;
            public const byte DF_ADM_GET_CAL_SPAN = 0x01;
            public const byte DF_ADM_GET_PARAMETER = 0x02;
            public const byte DF_ADM_GET_CAL_RATIO = 0x03;
            public const byte DF_ADM_GET_CURVE_ZERO = 0x04;
            public const byte DF_ADM_GET_CURVE_MID = 0x05;
            public const byte DF_ADM_GET_CURVE_SPAN = 0x06;
            public const byte DF_ADM_GET_CURVE_RATIO = 0x07;
            public const byte DF_ADM_GET_CURVE_CALC = 0x08;
            public const byte DF_ADM_GET_DUAL = 0x09;
            public const byte DF_ADM_GET_CAPACITY = 0x0A;
            public const byte DF_ADM_GET_INT_RESOL = 0x0B;
            public const byte DF_ADM_GET_OVERLD_R = 0x0C;
            public const byte DF_ADM_GET_INIT_ZR_R = 0x0D;
            public const byte DF_ADM_GET_REZERO_R = 0x0E;
            public const byte DF_ADM_GET_TARESET_R = 0x0F;
            public const byte DF_ADM_GET_NULL_OUT_WT = 0x10;
            public const byte DF_ADM_GET_NULL_OUT_AD1 = 0x11;
            public const byte DF_ADM_GET_NULL_OUT_AD2 = 0x12;

            public const byte DF_ADM_GET_NULL_OUT_AD3 = 0x13;
            public const byte DF_ADM_GET_NULL_OUT_AD4 = 0x14;
            public const byte DF_ADM_GET_NULL_OUT_AD5 = 0x15;
            public const byte DF_ADM_GET_INI_ZR_FLAG = 0x16;
            public const byte DF_ADM_GET_GRVTY_CAL = 0x17;
            public const byte DF_ADM_GET_GRVTY_USE = 0x18;
            public const byte DF_ADM_GET_W_UNIT_CAL = 0x19;
            public const byte DF_ADM_GET_W_UNIT_USE = 0x1A;
            public const byte DF_ADM_GET_W_UNIT_CUR = 0x1B;
            public const byte DF_ADM_GET_MOTION_BAND = 0x1C;
            public const byte DF_ADM_GET_FILER_ON_BAND = 0x1D;
            public const byte DF_ADM_GET_FILER_OFF_BAND = 0x1E;
            public const byte DF_ADM_GET_FILER_BUFFER_SIZE = 0x1F;
            public const byte DF_ADM_GET_NULL_START_WT = 0x20;
            public const byte DF_ADM_GET_NULL_RESTART = 0x21;
            public const byte DF_ADM_GET_UPDATETIME1 = 0x22;
            public const byte DF_ADM_GET_UPDATETIME2 = 0x23;
            public const byte DF_ADM_GET_UPDATETIME3 = 0x24;
            public const byte DF_ADM_GET_ZERO = 0x25;
            public const byte DF_ADM_GET_TARE_INT = 0x26;
            public const byte DF_ADM_GET_TARE_EXT = 0x27;
            public const byte DF_ADM_GET_NULL_STOP_WT = 0x28;
            public const byte DF_ADM_GET_TARESET_LB_R = 0x29;
            public const byte DF_ADM_GET_HYST_MID_UP = 0x2A;
            public const byte DF_ADM_GET_HYST_MID_DN = 0x2B;
            public const byte DF_ADM_GET_CALZEROMIN = 0x2C;
            public const byte DF_ADM_GET_CALSPANMIN = 0x2D;
            public const byte DF_ADM_GET_CALZEROMAX = 0x2E;
            public const byte DF_ADM_GET_CALSPANMAX = 0x2F;
            public const byte DF_ADM_GET_ETC = 0x30;
            public const byte DF_ADM_GET_HYST_ZERO = 0x31;
            public const byte DF_ADM_GET_TIME_PERIOD = 0x32;
            public const byte DF_ADM_GET_CHARGE = 0x33;
            public const byte DF_ADM_GET_RECHARGE = 0x34;
            public const byte DF_ADM_GET_BAUDRATE = 0x35;
            public const byte DF_ADM_GET_VERSION = 0x36;
            public const byte DF_ADM_GET_HYST_SPAN = 0x37;
            public const byte DF_ADM_GET_EEP_DATA = 0x38;
            public const byte DF_ADM_GET_NULL_DBG_POINT = 0x39;
            public const byte DF_ADM_GET_NULL_EEP_ERASE = 0x3A;
            public const byte DF_ADM_GET_HYST_ENABLE = 0x3B;
            public const byte DF_ADM_GET_EEP_ADDR = 0x3C;
            public const byte DF_ADM_GET_CHECK_EEP = 0x3D;
            public const byte DF_ADM_GET_INIT_STAT = 0x3E;
            public const byte DF_ADM_GET_NULL_SAVE_SETS = 0x3F;

            public const byte DF_ADM_GET_FILTER_INCREASE_BAND = 0x58;

            public const byte DF_ADM_GET_CAPA = 0x0A;//碧彩增加            
            public const byte DF_ADM_SET_CAL_ZERO = 0x40;
            public const byte DF_ADM_SET_CAL_SPAN = 0x41;
            public const byte DF_ADM_SET_PARAMETER = 0x42;
            public const byte DF_ADM_SET_CAL_RATIO = 0x43;
            public const byte DF_ADM_SET_CURVE_ZERO = 0x44;
            public const byte DF_ADM_SET_CURVE_MID = 0x45;
            public const byte DF_ADM_SET_CURVE_SPAN = 0x46;
            public const byte DF_ADM_SET_CURVE_RATIO = 0x47;
            public const byte DF_ADM_SET_CURVE_CALC = 0x48;
            public const byte DF_ADM_SET_DUAL = 0x49;
            public const byte DF_ADM_SET_CAPACITY = 0x4A;
            public const byte DF_ADM_SET_INT_RESOL = 0x4B;
            public const byte DF_ADM_SET_OVERLD_R = 0x4C;
            public const byte DF_ADM_SET_INIT_ZR_R = 0x4D;
            public const byte DF_ADM_SET_REZERO_R = 0x4E;
            public const byte DF_ADM_SET_TARESET_R = 0x4F;
            public const byte DF_ADM_SET_OUT_WT = 0x50;
            public const byte DF_ADM_SET_OUT_AD1 = 0x51;
            public const byte DF_ADM_SET_OUT_AD2 = 0x52;
            public const byte DF_ADM_SET_OUT_AD3 = 0x53;
            public const byte DF_ADM_SET_OUT_AD4 = 0x54;
            public const byte DF_ADM_SET_OUT_AD5 = 0x55;
            public const byte DF_ADM_SET_INI_ZR_FLAG = 0x56;
            public const byte DF_ADM_SET_GRVTY_CAL = 0x57;
            public const byte DF_ADM_SET_GRVTY_USE = 0x58;
            public const byte DF_ADM_SET_W_UNIT_CAL = 0x59;
            public const byte DF_ADM_SET_W_UNIT_USE = 0x5A;
            public const byte DF_ADM_SET_W_UNIT_CUR = 0x5B;
            public const byte DF_ADM_SET_MOTION_BAND = 0x5C;
            public const byte DF_ADM_SET_FILTON_BAND = 0x5D;
            public const byte DF_ADM_SET_FILTOFF_BAND = 0x5E;
            public const byte DF_ADM_SET_FILTER_SIZE = 0x5F;
            public const byte DF_ADM_START_WT = 0x60;
            public const byte DF_ADM_RESTART = 0x61;
            public const byte DF_ADM_SET_UPDATETIME1 = 0x62;
            public const byte DF_ADM_SET_UPDATETIME2 = 0x63;
            public const byte DF_ADM_SET_UPDATETIME3 = 0x64;
            public const byte DF_ADM_SET_ZERO = 0x65;
            public const byte DF_ADM_SET_TARE = 0x66;
            public const byte DF_ADM_SET_PRESET_TARE = 0x67;
            public const byte DF_ADM_STOP_WT = 0x68;
            public const byte DF_ADM_SET_TARESET_LB_R = 0x69;
            public const byte DF_ADM_SET_HYST_MID_UP = 0x6A;
            public const byte DF_ADM_SET_HYST_MID_DN = 0x6B;
            public const byte DF_ADM_SET_CALZEROMIN = 0x6C;
            public const byte DF_ADM_SET_CALSPANMIN = 0x6D;
            public const byte DF_ADM_SET_CALZEROMAX = 0x6E;
            public const byte DF_ADM_SET_CALSPANMAX = 0x6F;
            public const byte DF_ADM_SET_ETC = 0x70;
            public const byte DF_ADM_SET_HYST_ZERO = 0x71;
            public const byte DF_ADM_SET_TIME_PERIOD = 0x72;
            public const byte DF_ADM_SET_CHARGE = 0x73;
            public const byte DF_ADM_SET_RECHARGE = 0x74;
            public const byte DF_ADM_SET_BAUDRATE = 0x75;
            public const byte DF_ADM_SET_NULL_VERSION = 0x76;
            public const byte DF_ADM_SET_HYST_SPAN = 0x77;
            public const byte DF_ADM_SET_EEP_DATA = 0x78;
            public const byte DF_ADM_SET_NULL_DBG_POINT = 0x79;
            public const byte DF_ADM_SET_EEP_ERASE = 0x7A;
            public const byte DF_ADM_SET_HYST_ENABLE = 0x7B;
            public const byte DF_ADM_SET_EEP_ADDR = 0x7C;
            public const byte DF_ADM_SET_NULL_CHECK_EEP = 0x7D;
            public const byte DF_ADM_SET_INIT_EEPROM = 0x7E;
            public const byte DF_ADM_CMD_INIT = 0x7E;//碧彩增加
            public const byte DF_ADM_SAVE_SETS = 0x7F;
            public const byte DF_ADM_SET_CASHDRAWER_OPEN = 0x72;
            public const byte DF_ADM_SET_CASHDRAWER_STATUS = 0x32;


        }
        #endregion
    }
}
