/*
 * Talks to a scale through a TCP service on the local machine instead of a serial port.
 * SendMessage turns a hex command string into bytes, sends it and returns any ASCII reply that
 * arrives within a second. GetWeight, SendZero and SendTare each send their own fixed command
 * through it. GetWeight trims the reply and splits it on commas into weight, stability and tare.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace K.WeighService
{
    /// <summary>
    /// Polls a local TCP service for weight; each SendMessage call opens a fresh socket, waits for
    /// the reply and closes the socket again.
    /// </summary>
    public class TaiHang_ASC_L_Pos : CalculateWeight
    {

        public override Service.Dtos.Weight.ScaleTypeModel GetScaleType()
        {
            return new Service.Dtos.Weight.ScaleTypeModel("TaiHang_ASC_L_Pos", "太航-ASC-L-Pos-PC秤", Service.Enums.ScaleTypeEnum.Weigh);
        }

        /// <summary>
        /// Socket of the latest SendMessage call; each call replaces it, and Close reaches it
        /// through this field.
        /// </summary>
        Socket WorkingSocket;

        /// <summary>
        /// Close only touches WorkingSocket while this is true.
        /// </summary>
        public bool SocketConneted = false;
        /// <summary>
        /// While true, GetWeight sends nothing and the last values stay in place.
        /// </summary>
        public bool STOPTimer = false;
        public string SendMessage(string Message)
        {
            // Each two hex characters become one byte, so "A1FF" gives 0xA1 and 0xFF; an odd last
            // character is dropped, and non-hex text throws before any socket exists.
            byte[] brfs = new byte[Message.Length / 2];
            for (int ic = 0; ic < Message.Length / 2; ic++)
            {
                byte brf = Convert.ToByte(Message.Substring(ic * 2, 2), 16);
                brfs[ic] = brf;
            }
            Log.WriteLog("太航ASC-L-Pos", "SendMessage的SendMessageaaaa: " + Message + DateTime.Now.ToString());
            string rstMsg0 = string.Empty;
            // Connect is outside the try, so a refused connection throws to the caller without
            // being logged here.
            WorkingSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            WorkingSocket.Connect("127.0.0.1", 1688);
            try
            {
                if (WorkingSocket != null && WorkingSocket.Connected)
                {
                    Log.WriteLog("太航ASC-L-Pos", "SendMessage的SendMessagejjj: " + WorkingSocket.Connected.ToString());
                    WorkingSocket.Send(brfs);
                    Log.WriteLog("太航ASC-L-Pos", "SendMessage的SendMessagemmm: " + WorkingSocket.Available.ToString());
                    // Waits up to one second for the reply before Available is read.
                    WorkingSocket.Poll(1000000, SelectMode.SelectRead);
                    // If nothing arrived within the poll window, Available is 0 and the empty
                    // string is returned; otherwise one Receive takes exactly the bytes already
                    // buffered.
                    if (WorkingSocket.Available != 0)
                    {
                        byte[] Cresult = new byte[WorkingSocket.Available];
                        WorkingSocket.Receive(Cresult);
                        rstMsg0 = System.Text.ASCIIEncoding.ASCII.GetString(Cresult);
                        Log.WriteLog("太航ASC-L-Pos的cccc：", WorkingSocket.Available.ToString());
                    }
                }
                else
                {
                    Log.WriteLog("太航ASC-L-Pos的SendMessage连接Socket状态：", WorkingSocket.Connected.ToString());
                }
            }
            catch(Exception e)
            {
                Log.WriteLog("太航ASC-L-Pos的SendMessage111命令：", Message);
                Log.WriteLog("太航ASC-L-Pos的SendMessage111返回值：", rstMsg0);
                Log.WriteLog("太航ASC-L-Pos的SendMessag222错误情况：", e.ToString());
            }
            finally
            {
                // Runs on every path after a successful connect, so no socket outlives the call.
                WorkingSocket.Close();
            }
            
            return rstMsg0;
        }

        protected override void GetWeight()
        {
 
            string WeightResults = string.Empty;
            if (STOPTimer == false)
            {
                try
                {
                WeightResults = SendMessage("023130030D0A");

                    // The reply loses its first and last three characters, so a 20-character reply
                    // keeps characters 3 to 16; a reply under 6 characters throws into the catch.
                    if (!(WeightResults == ""))
                    {
                        //截断起始和末尾字符串
                        String WeightResults2 = WeightResults.Substring(3, WeightResults.Length - 6);

                        Log.WriteLog("测试的WeightResults返回：", "截断字符前：" + WeightResults + "-后：" + WeightResults2 + "时间：" + DateTime.Now.ToString()); //截断后
                        string[] result = WeightResults2.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                        if (result.Length > 1)
                        {
                            // Fields 0, 3 and 4 hold weight, stability and tare; WeightOut is set
                            // before field 4 is read, so a reply with two to four fields updates
                            // the weight and then ends in the catch.
                            WeightOut = Convert.ToDecimal(result[0], CultureInfo.InvariantCulture);
                            TareWeight = Convert.ToDecimal(result[4], CultureInfo.InvariantCulture);

                            //判断是否稳定（第四位数据为1是稳定，0是不稳定）
                            IsStable = "1".Equals(result[3]);
                            Log.WriteLog("太航ASC-L-Pos", "SendMessage的SendMessageaaaa: " + TareWeight.ToString());
                        }

                    }
                }
                catch (Exception e)
                {
                    Log.WriteLog("太航ASC-L-Pos的weight：", WeightOut.ToString("0.000"));
                    Log.WriteLog("太航ASC-L-Pos的tareWeight：", TareWeight.ToString("0.000"));
                    Log.WriteLog("太航ASC-L-Pos的GetScaleReturnParams错误情况：", e.ToString());

                    Log.WriteLog("太航ASC-L-Pos的vvv错误情况：", WeightResults);
                }

            }
        }

        public override void SendZero()
        {
            string ZeroResults = string.Empty;
            try
            {
                // The reply is logged but not examined.
                ZeroResults = SendMessage("023132030D0A");
                Log.WriteLog("太航ASC-L-Pos", "SendZero 返回清零状态：失败" + ZeroResults);
            }
            catch (Exception ex)
            {
                Log.WriteLog("太航ASC-L-Pos", "SendZero ：" + ex);
            }
        }


        public override void SendTare(string rbuf)
        {
            string TareResults = string.Empty;
            try
            {
                // A tare of "0.000" or an empty value sends nothing; otherwise the fixed tare
                // command is sent, not rbuf itself.
                if (rbuf == "0.000" || string.IsNullOrEmpty(rbuf))
                    return;

                string TareCode = "023131030D0A";

                TareResults = SendMessage(TareCode);

                Log.WriteLog("太航ASC-L-Pos", "SendTare 返回去皮状态：失败");
            }
            catch (Exception ex)
            {
                Log.WriteLog("太航ASC-L-Pos", "SendTare ：" + ex);
            }
        }

        /// <summary>
        /// Empty because SendMessage connects on each call.
        /// </summary>
        public override void Open()
        {

        }

        public override void Close()
        {
            try
            {
                if (SocketConneted)
                {
                    WorkingSocket.Close();
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("DiBalCS1105的CloseSocket状态：", WorkingSocket.Connected.ToString());
                Log.WriteLog("DiBalCS1105的CloseSocket错误情况：", e.ToString());
            }
        }

        public string Floatt(string floatv)
        {
            // Each byte of the string in the default encoding becomes unpadded uppercase hex, so
            // "1." gives "312E", while a byte below 0x10 gives a single digit.
            byte[] chars = Encoding.Default.GetBytes(floatv.ToCharArray());
            Encoding.ASCII.GetString(chars);
            string ac = "";
            foreach (byte c in chars)
            {
                Int32 ch = Convert.ToInt32((char)c);
                ac += string.Format("{0:X}", ch );
            }

            return ac;
        }
        /// <summary>
        /// 把16进制转换
        /// </summary>
        public string HexTo(string hex)
        {
            // The hex text is parsed as an int and its four bytes are reversed and read as ASCII;
            // on a little-endian machine "3132" becomes two NUL characters followed by "12".
            byte[] intToBytes = BitConverter.GetBytes(Convert.ToInt32(hex, 16));
            Array.Reverse(intToBytes);
            return System.Text.ASCIIEncoding.ASCII.GetString(intToBytes);
        }

    }
}
