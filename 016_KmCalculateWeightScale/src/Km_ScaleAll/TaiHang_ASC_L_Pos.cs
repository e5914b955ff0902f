using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Net.Sockets;
using System.Diagnostics;
using System.IO;
namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class TaiHang_ASC_L_Pos : CalulateWeight
    {
        public static string ScaleNameType = "太航-ASC-L-Pos-PC秤*TaiHang_ASC_L_Pos";
        public static string ScaleTip = "1、该PC秤的端口一般为COM4";
        /// <summary>
        /// SendMessage replaces this with a new socket on each call, so it only ever refers to the
        /// latest connection.
        /// </summary>
        private Socket WorkingSocket;
        public bool SocketConneted = false;
        //停止启动Timer
        public bool STOPTimer = false;
        public TaiHang_ASC_L_Pos() { }
        /// <summary>
        /// 磅秤控件状态设置
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<String, String> ControlParams)
        {
            // Keys go in through Add, so the dictionary passed in must not already contain them.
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
            ControlParams.Add("lblTareWeight", "true");
            ControlParams.Add("lblNumTareWeight", "true");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "true");
            ControlParams.Add("Interval", "200");
        }

        public override void ScaleInit(String[] comParams)
        {
            Messages = "";//最近一次错误信息
            Returns = ScaleFunctionReturnValue.SUCCESS;//成功失败
            // The lookup is by process name without the .exe extension, and comParams is not used.
            Process[] _WeightService = Process.GetProcessesByName("WeightService");
            // Any count other than exactly one, including two or more, leads to a start attempt.
            // The start happens only if the executable exists at that path, and otherwise nothing
            // happens apart from the log line.
            if (_WeightService.Length != 1)
            {
                String Weightfilepath = "C:\\Users\\Administrator\\Desktop\\WeightService.exe";
                if (File.Exists(Weightfilepath))
                {
                    System.Diagnostics.Process.Start(Weightfilepath);
                }
            }
            Km_ScaleLog.WriteLog("太航ASC-L-Pos", "是否启动重量服务程序   " + _WeightService.Length, null);
        }

        public override void SendPriceCommandToScale(String priceParams)
        {
            Messages = "";//最近一次错误信息
            Returns = ScaleFunctionReturnValue.SUCCESS;//成功失败
            // Floatt writes the hex codes of the price characters, so "1.5" becomes "312E35",
            // which is then placed between the fixed prefix and suffix.
            string HexHexValue = Floatt(priceParams);
            string HexSmooth = "023135" + HexHexValue + "030D0A";
            SendMessage(HexSmooth);
        }

        public string SendMessage(string Message)
        {
            Messages = "";//最近一次错误信息
            Returns = ScaleFunctionReturnValue.SUCCESS;//成功失败
            // Two hex digits make one byte, so "4142" gives the bytes 0x41 and 0x42. With an odd
            // length the last digit is dropped. A non-hex pair throws FormatException before any
            // connection is made.
            byte[] dataOriginalFinal = new byte[Message.Length / 2];
            for (int i = 0; i < Message.Length / 2; i++)
            {
                Byte dd = Convert.ToByte(Message.Substring(i * 2, 2), 16);
                dataOriginalFinal[i] = dd;
            }
            Km_ScaleLog.WriteLog("太航ASC-L-Pos", "SendMessage的SendMessageaaaa: " + Message + DateTime.Now.ToString(), null);

            string oranges = string.Empty;
            // A new socket is opened for every message and closed again when it is done.
            WorkingSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Connect sits outside the try, so a refused connection throws to the caller rather
            // than returning an empty string. The callers shown here catch it.
            WorkingSocket.Connect("127.0.0.1", 1688);
            try
            {
                if (WorkingSocket != null && WorkingSocket.Connected)
                {
                    Km_ScaleLog.WriteLog("太航ASC-L-Pos", "SendMessage的SendMessagejjj: " + WorkingSocket.Connected.ToString(), null);
                    WorkingSocket.Send(dataOriginalFinal);
                    Km_ScaleLog.WriteLog("太航ASC-L-Pos", "SendMessage的SendMessagemmm: " + WorkingSocket.Available.ToString(), null);
                    // Waits up to one second for the reply before Available is read.
                    WorkingSocket.Poll(1000000, SelectMode.SelectRead);
                    // If nothing has arrived by the end of the poll wait, Available is 0 and the
                    // method returns an empty string while still reporting SUCCESS.
                    if (WorkingSocket.Available != 0)
                    {
                        byte[] recvFinish = new byte[WorkingSocket.Available];
                        WorkingSocket.Receive(recvFinish);
                        oranges = Encoding.ASCII.GetString(recvFinish);
                        Km_ScaleLog.WriteLog("太航ASC-L-Pos的cccc：", WorkingSocket.Available.ToString(), null);
                    }
                }
                else
                {
                    Km_ScaleLog.WriteLog("太航ASC-L-Pos的SendMessage连接Socket状态：", WorkingSocket.Connected.ToString(), null);
                    Messages = "太航ASC-L-Pos的SendMessage连接Socket状态：" + WorkingSocket.Connected.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception Ex)
            {
                Km_ScaleLog.WriteLog("太航ASC-L-Pos的SendMessage111命令：", Message, null);
                Km_ScaleLog.WriteLog("太航ASC-L-Pos的SendMessage111返回值：", oranges, null);
                Km_ScaleLog.WriteLog("太航ASC-L-Pos的SendMessag222错误情况：", Ex.ToString(), null);
                Messages = "太航ASC-L-Pos的SendMessage错误情况：" + Ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally
            {
                // The socket is closed after every exchange, whether the send worked or failed.
                WorkingSocket.Close();
            }
            return oranges;
        }
        /// <summary>
        ///获取磅秤反馈的参数
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal TareWeight = 0;
            decimal Weight = 0;
            dictParams = new Dictionary<string, string>();
            string Nats = string.Empty;
            // When STOPTimer is true, no command is sent. Weight and TareWeight are then reported
            // as 0, and the flags keep their earlier values.
            if (!STOPTimer)
            {
                try
                {
                    Nats = SendMessage("023130030D0A");
                    if (Nats != "")
                    {
                        // Three characters are removed from each end, so a 20-character reply
                        // keeps characters 3 through 16. A reply shorter than six characters
                        // throws and ends in the catch.
                        string WeightResults = Nats.Substring(3, Nats.Length - 6);
                        Km_ScaleLog.WriteLog("测试的WeightResults返回：", "截断字符前：" + Nats + "-后：" + WeightResults + "时间：" + DateTime.Now.ToString(), null);
                        string[] Pears = WeightResults.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // Fields are read by position: 0 is the weight, 2 the zero marker, 3 the
                        // stable marker and 4 the tare. The check only requires two fields, so a
                        // reply with fewer than five throws at Pears[4] and the call reports
                        // FAILED. Example: the trimmed text "1.250,0,0,1,0.100" gives a Weight of
                        // 1.250, a TareWeight of 0.100 and IsStable true.
                        if (Pears.Length > 1)
                        {
                            Weight = Convert.ToDecimal(Pears[0], CultureInfo.InvariantCulture);
                            this.WeightOut = Weight;
                            TareWeight = Convert.ToDecimal(Pears[4], CultureInfo.InvariantCulture);
                            if ("1".Equals(Pears[3]))
                            {
                                this.IsStable = true;
                            }
                            else
                            {
                                this.IsStable = false;
                            }
                            Km_ScaleLog.WriteLog("太航ASC-L-Pos", "SendMessage的SendMessageaaaa: " + TareWeight.ToString(), null);
                        }
                        // Any positive tare marks the reading as net. In the example above, 0.100
                        // sets IsSuttle.
                        if (TareWeight > 0)
                        {
                            this.IsSuttle = true;
                        }
                        else
                        {
                            this.IsSuttle = false;
                        }
                        // In the example, IsZero is false because 1.250 is nonzero, the sum 1.350
                        // is nonzero and field 2 is "0". A weight of -0.100 with a tare of 0.100
                        // sums to 0 and sets IsZero. When the weight is 0, the check stops before
                        // reading Pears[2].
                        if (Weight == 0 || TareWeight + Weight == 0 || "1".Equals(Pears[2]))
                        {
                            this.IsZero = true;
                        }
                        else
                        {
                            this.IsZero = false;
                        }
                    }
                    else
                    {
                        // An empty reply reuses the last WeightOut and leaves every flag as the
                        // previous poll set it, while TareWeight is still reported as 0.
                        Weight = this.WeightOut;
                    }
                }
                catch (Exception Ex)
                {
                    Km_ScaleLog.WriteLog("太航ASC-L-Pos的weight：", Weight.ToString("0.000"), null);
                    Km_ScaleLog.WriteLog("太航ASC-L-Pos的tareWeight：", TareWeight.ToString("0.000"), null);
                    Km_ScaleLog.WriteLog("太航ASC-L-Pos的GetScaleReturnParams错误情况：", Ex.ToString(), null);
                    Km_ScaleLog.WriteLog("太航ASC-L-Pos的vvv错误情况：", Nats, null);
                    Messages = "太航ASC-L-Pos的GetScaleReturnParams错误情况：" + Ex.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            // These entries are added whether or not the poll ran or failed, so the flags reflect
            // the last successful parse. Weight and TareWeight use plain ToString, so a parsed
            // 1.250 stays "1.250".
            dictParams.Add("IsStable", this.IsStable.ToString());
            dictParams.Add("IsZero", this.IsZero.ToString());
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            dictParams.Add("Weight", Weight.ToString());
            dictParams.Add("TareWeight", TareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }
        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            Messages = "";//最近一次错误信息
            Returns = ScaleFunctionReturnValue.SUCCESS;//成功失败
            string Retstr = string.Empty;
            try
            {
                Retstr = SendMessage("023132030D0A");
                Km_ScaleLog.WriteLog("太航ASC-L-Pos", "SendZero 返回清零状态：" + Retstr, null);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("太航ASC-L-Pos", "SendZero ：" + ex.ToString(), null);
                Messages = "太航ASC-L-Pos的SendZero异常：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally { }
        }
        /// <summary>
        /// 去皮
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            Messages = "";//最近一次错误信息
            Returns = ScaleFunctionReturnValue.SUCCESS;//成功失败
            string Retstr = string.Empty;
            try
            {
                // No tare command is sent when rbuf is empty or exactly "0.000". The method
                // returns SUCCESS in that case.
                if (rbuf == "0.000" || string.IsNullOrEmpty(rbuf))
                {
                    return;
                }

                string HexSee = "023131030D0A";
                Retstr = SendMessage(HexSee);
                Km_ScaleLog.WriteLog("太航ASC-L-Pos", "SendTare 返回去皮状态：" + Retstr, null);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("太航ASC-L-Pos", "SendTare 异常：" + ex.ToString(), null);
                Messages = "太航ASC-L-PosSendTare异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally { }
        }
        /// <summary>
        /// 清皮
        /// </summary>
        /// <param name="rbuf"></param>
        public override void CleanTare(string rbuf)
        {
            Messages = "";//最近一次错误信息
            Returns = ScaleFunctionReturnValue.SUCCESS;//成功失败
            string Retstr = string.Empty;
            try
            {
                // This sends the same command bytes as SendTare but without SendTare's check on
                // rbuf.
                Retstr = SendMessage("023131030D0A");
                Km_ScaleLog.WriteLog("太航ASC-L-Pos", "CleanTare 返回清皮状态：" + Retstr, null);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("太航ASC-L-Pos", "CleanTare ：" + ex.ToString(), null);
                Messages = "太航ASC-L-PosCleanTare：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally { }
        }

        /// <summary>
        /// Open needs no connection here, because SendMessage connects for each command.
        /// </summary>
        public override void Open()
        {
            Messages = "";//最近一次错误信息
            Returns = ScaleFunctionReturnValue.SUCCESS;//成功失败
        }
        public override void Close()
        {
            Messages = "";//最近一次错误信息
            Returns = ScaleFunctionReturnValue.SUCCESS;//成功失败
            try
            {
                // The socket is closed only when SocketConneted is true. Otherwise Close reports
                // SUCCESS without touching the socket.
                if (SocketConneted)
                {
                    WorkingSocket.Close();
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DiBalCS1105的CloseSocket状态：", WorkingSocket.Connected.ToString(), null);
                Km_ScaleLog.WriteLog("DiBalCS1105的CloseSocket错误情况：", ex.ToString(), null);
                Messages = "DiBalCS1105的CloseSocket错误情况：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            finally { }
        }
        /// <summary>
        /// Each byte of the text in the default code page is written as uppercase hex, so "12"
        /// becomes "3132".
        /// </summary>
        public string Floatt(string floatv)
        {
            byte[] bytesNoun = System.Text.Encoding.Default.GetBytes(floatv.ToCharArray());
            string orangesNoun = "";
            foreach (byte s in bytesNoun)
            {
                int intNoun = Convert.ToInt32((char)s);
                orangesNoun = orangesNoun + string.Format("{0:X}", intNoun);
            }
            return orangesNoun;
        }
        /// <summary>
        /// The hex text is parsed as a 32-bit integer, and its bytes are reversed into
        /// most-significant-first order on little-endian machines before ASCII decoding. "4142"
        /// gives the bytes 00 00 41 42, which decode to two NUL characters followed by "AB". More
        /// than eight hex digits overflow and throw.
        /// </summary>
        public string HexTo(string hex)
        {
            byte[] bytes = BitConverter.GetBytes(Convert.ToInt32(hex, 16));
            Array.Reverse(bytes);
            return Encoding.ASCII.GetString(bytes);
        }
    }
}
