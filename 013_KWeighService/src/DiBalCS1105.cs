using K.Service.Dtos.Weight;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace K.WeighService
{
    /// <summary>
    /// 迪宝电子秤CS1105
    /// </summary>
    public class DiBalCS1105 : CalculateWeight
    {
        /// <summary>
        /// One socket carries every command. It is created in Open.
        /// </summary>
        private Socket WorkingSocket = null;
        /// <summary>
        /// Set only by Open. Close reads it to decide whether to send "#C#".
        /// </summary>
        public bool SocketConneted = false;
        /// <summary>
        /// While true, GetWeight sends nothing, so a "#WD#" poll does not fall between print steps.
        /// It is a plain field with no locking.
        /// </summary>
        public bool STOPTimer = false;
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel(nameof(DiBalCS1105), "迪宝-CS1105-PC秤", Service.Enums.ScaleTypeEnum.PcWeight);
        }
        public override void Open()
        {
            if (System.IO.File.Exists("C:\\ScaleConnector\\ScaleConnector.exe"))
            {
                // Process.Start returns without waiting, so Connect can run before the helper
                // listens. Then Connect throws and the catch logs it.
                System.Diagnostics.Process.Start("C:\\ScaleConnector\\ScaleConnector.exe");
            }
            string devStatus = string.Empty;
            try
            {
                WorkingSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                WorkingSocket.Connect("127.0.0.1", 9090);
                if (WorkingSocket.Connected)
                {
                    SocketConneted = true;
                    // The "#I#" reply is kept only for the log in the catch block.
                    devStatus = SendMessage("#I#");
                }
                else
                {
                    SocketConneted = false;
                    Log.WriteLog("DiBalCS1105的OpenSocket打开失败！");
                }

            }
            catch (System.Exception ext)
            {
                Log.WriteLog("DiBalCS1105的OpenSocket状态：", WorkingSocket.Connected.ToString());
                Log.WriteLog("DiBalCS1105的OpenSocket错误情况：", ext.ToString());
                Log.WriteLog("DiBalCS1105的OpenDevices状态：", devStatus);
            }

        }
        public string SendMessage(string Message)
        {
            // Every command is logged with a timestamp, each poll included.
            Log.WriteLog("DiBalCS1105", "SendMessage的SendMessage: " + Message + System.DateTime.Now.ToString());
            string cmdReturn = string.Empty;
            try
            {
                if (WorkingSocket != null && WorkingSocket.Connected == true)
                {
                    WorkingSocket.Send(Encoding.Default.GetBytes(Message));
                    // Waits up to one second for the reply, then 50 ms more so the rest of a reply
                    // split across packets can arrive. With no reply, the result stays empty.
                    WorkingSocket.Poll(1000000, SelectMode.SelectRead);
                    Thread.Sleep(50);
                    // Available is read once after the pause. Bytes that arrive later stay queued
                    // and come back with the next command's reply.
                    if (WorkingSocket.Available != 0)
                    {
                        byte[] recvData = new byte[WorkingSocket.Available];
                        WorkingSocket.Receive(recvData);
                        cmdReturn = Encoding.Default.GetString(recvData);
                    }
                }
                else
                {
                    Log.WriteLog("DiBalCS1105的SendMessage连接Socket状态：", WorkingSocket.Connected.ToString());
                }

            }
            catch (System.Exception ext)
            {
                Log.WriteLog("DiBalCS1105的SendMessage命令：", Message);
                Log.WriteLog("DiBalCS1105的SendMessage返回值：", cmdReturn);
                Log.WriteLog("DiBalCS1105的SendMessage错误情况：", ext.ToString());
            }
            // Returns "" when there is no reply, no connection or an exception.
            return cmdReturn;
        }


        protected override void GetWeight()
        {
            if (!STOPTimer)
            {
                try
                {
                    var returnStr = SendMessage("#WD#");
                    // "#1#1250#1#100#" splits into ["1", "1250", "1", "100"], giving weight 1.25,
                    // stable, and tare 0.1. The first field must be "1".
                    string[] returnValue = returnStr.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (returnValue.Length > 1 && "1".Equals(returnValue[0]))
                    {
                        int dresult;
                        if (int.TryParse(returnValue[1], out dresult))
                        {
                            // The integer is divided by 1000. A non-integer field leaves WeightOut
                            // unchanged.
                            WeightOut = System.Convert.ToDecimal(dresult / 1000.0);
                        }
                        // A reply with only two or three fields throws here or at the tare index.
                        // The catch logs it after WeightOut has already been updated.
                        this.IsStable = ("1".Equals(returnValue[2])) ? true : false;
                        int tresult;
                        if (int.TryParse(returnValue[3], out tresult))
                        {
                            TareWeight = System.Convert.ToDecimal(tresult / 1000.0);
                        }
                    }
                }
                catch (System.Exception ext)
                {
                    Log.WriteLog("DiBalCS1105的GetScaleReturnParams错误情况：", ext.ToString());
                }
            }
        }

        /// <summary>
        /// 电子秤平台长度电子秤PC秤(迪宝CS1105型号)
        /// </summary>
        /// <param name="comParams"></param>
        /// <param name="scaleParams"></param>
        /// <param name="printInfo"></param>
        /// <param name="printParams"></param>
        /// <param name="messageOut"></param>
        public void ScalePrintInfo(string[] comParams, string[] scaleParams, string printInfo, string[] printParams, out string messageOut)
        {
            Log.WriteLog("DiBalCS1105", "ScalePrintInfo的PrintInfo: " + printInfo);
            // Pauses polling and waits 150 ms before the print file is written and sent.
            this.STOPTimer = true;
            Thread.Sleep(150);
            messageOut = string.Empty;
            // These parsed values are not used; a short array or non-numeric text is passed over,
            // so polling is always resumed below.
            if (printParams != null && printParams.Length > 2)
            {
                int.TryParse(printParams[0], out int fontsize);
                int.TryParse(printParams[1], out int disable);
                string blackMark = printParams[2];
            }
            try
            {
                //将打印文本写入文本文件文本文件
                string fileName = "";
                fileName = @"C:/DiBalPrintInfo.txt";
                // The file is deleted first, so it holds only this text even though the writer
                // opens in append mode.
                if (System.IO.File.Exists(fileName))
                    System.IO.File.Delete(fileName);
                StreamWriter streamWriter;
                // GB2312 is the encoding the helper reads the file in. WriteLine adds a trailing
                // newline.
                streamWriter = new StreamWriter(fileName, true, System.Text.Encoding.GetEncoding("gb2312"));
                streamWriter.WriteLine(printInfo);
                streamWriter.Flush();
                streamWriter.Close();
                // Gives "#LP#C:/DiBalPrintInfo.txt#".
                string print = "#LP#FILE#".Replace("FILE", fileName);
                SendMessage(print);
            }
            catch (System.Exception ext)
            {
                Log.WriteLog("DiBalCS1105", "ScalePrintInfo的PrintInfo: " + printInfo);
                Log.WriteLog("DiBalCS1105", "ScalePrintInfo错误情况：" + ext);
            }
            Thread.Sleep(150);
            this.STOPTimer = false;
        }

        public override void SendZero()
        {
            string reCmd = string.Empty;
            try
            {
                reCmd = this.SendMessage("#WZ#");
                // Failure is logged only for the exact reply "#0#". An empty reply (timeout) is
                // not logged.
                if (reCmd == "#0#") Log.WriteLog("DiBalCS1105", "SendZero 返回清零状态：失败");
            }
            catch (System.Exception ext)
            {
                Log.WriteLog("DiBalCS1105", "SendZero ：" + ext);
            }
        }

        public override void SendTare(string rbuf)
        {
            string reCmd = string.Empty;
            try
            {
                // Only "0.000" and empty skip the command, so "0" still sends "#TS#0#".
                if (rbuf == "0.000" || string.IsNullOrEmpty(rbuf))
                {
                    return;
                }
                // "1.25" becomes 1250, giving "#TS#1250#". The decimal is parsed in the current
                // culture, and non-numeric text throws into the catch.
                var tare = System.Convert.ToInt32(System.Convert.ToDecimal(rbuf) * 1000).ToString();
                var tareStr = "#TS#A#".Replace("A", tare);
                reCmd = this.SendMessage(tareStr);
                if (reCmd == "#0#") Log.WriteLog("DiBalCS1105", "SendTare 返回去皮状态：失败");
            }
            catch (System.Exception ext)
            {
                Log.WriteLog("DiBalCS1105", "SendTare ：" + ext);
            }
        }

        public override void OpenCashDrawer()
        {
            string reCmd = string.Empty;
            try
            {
                reCmd = this.SendMessage("#CO#");
                if (reCmd == "#0#") Log.WriteLog("DiBalCS1105", "OpenCashDrawer 返回钱箱状态：失败");
            }
            catch (System.Exception ext)
            {
                Log.WriteLog("DiBalCS1105", "OpenCashDrawer ：" + ext);
            }
        }
        /// <summary>
        /// 发送关闭命令
        /// </summary>
        public override void Close()
        {
            try
            {
                // Sends "#C#" only after a successful Open. The socket itself and SocketConneted
                // are left as they are.
                if (this.SocketConneted == true)
                {
                    this.SendMessage("#C#");
                }
            }
            catch (System.Exception ext)
            {
                Log.WriteLog("DiBalCS1105的CloseSocket状态：", WorkingSocket.Connected.ToString());
                Log.WriteLog("DiBalCS1105的CloseSocket错误情况：", ext.ToString());
            }
        }

        /// <summary>
        /// 电子秤打印方法
        /// </summary>
        /// <param name="printInfo"></param>
        public void PrintAction(string printInfo)
        {
            // Same file and "#LP#" steps as ScalePrintInfo, but without pausing polling or
            // catching exceptions, so a file or encoding error reaches the caller.
            string fileName = "";
            fileName = @"C:/DiBalPrintInfo.txt";
            if (System.IO.File.Exists(fileName))
                System.IO.File.Delete(fileName);
            StreamWriter streamWriter;
            streamWriter = new StreamWriter(fileName, true, System.Text.Encoding.GetEncoding("gb2312"));
            streamWriter.WriteLine(printInfo);
            streamWriter.Flush();
            streamWriter.Close();
            string print = "#LP#FILE#".Replace("FILE", fileName);
            this.SendMessage(print);
        }
    }
}
