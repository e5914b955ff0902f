/*
 * Reads a serial scale that sends readings without being asked. After the port opens, a
 * DataReceived handler parses each burst into WeightOut and appends it to a short history.
 * Stability comes from comparing entries in that history. Zero and tare are single letters written
 * back on the same port.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO.Ports;
using K.Core.Extensions;
using K.Service.Enums;
using K.Core;

namespace K.WeighService
{
    public class TCS_15:CommonProtocol
    {

        /// <summary>
        /// String form of each reading the handler recorded, oldest first; it feeds the stability
        /// check and is emptied once it holds more than 1024 entries.
        /// </summary>
        private List<string> weightHistory = new List<string>(); 
        
        public TCS_15()
            : base()
        {
            // Default port settings, written into the inherited InitParam.
            base.InitParam.Com = "COM2";
            base.InitParam.BaudRate = "19200";
        }

        public override Service.Dtos.Weight.ScaleTypeModel GetScaleType()
        {
            return new Service.Dtos.Weight.ScaleTypeModel("TCS_15", "建宇-TCS-15-PC秤", Service.Enums.ScaleTypeEnum.Weigh);
        }

        protected override void OpenAfter()
        {
            // DataReceived is raised only once at least 16 bytes are waiting, so a handler call
            // normally sees a fuller burst rather than a few characters.
            SerialPortCurrentInstance.ReceivedBytesThreshold = 16;//需要设定该参数
            SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);
        }


        void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                string pws = string.Empty;

                string readStr = SerialPortCurrentInstance.ReadExisting();
                
                if (readStr != null)
                {
                    // The '=' frame carries its digits reversed: the last piece goes in front of
                    // the first and the result is reversed, so "21.000=00" joins as "0021.000",
                    // reverses to "000.1200" and gives 0.12; fewer than 8 characters leaves
                    // WeightOut unchanged.
                    if(readStr.Contains("="))
                    {
                        //情况1
                        string[] parts = readStr.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                        if(parts != null)
                        {
                            //parts.LongCount-1就是最后的元素下标
                            pws = parts[(int)(parts.LongCount() -1)] + parts[0];//取重结果
                            char[] Carray = pws.ToCharArray();
                            Array.Reverse(Carray);
                            string ReverseString = new string(Carray);
                            if (ReverseString.Length >= 8)
                            { 
                                WeightOut = Convert.ToDecimal(ReverseString.Substring(0, 8), CultureInfo.InvariantCulture);
                            }
                        }
                    }
                    else if(readStr.Contains("N"))
                    {
                        //情况2
                        readStr = readStr.Substring(readStr.IndexOf("N"));
                        Char[] Carray = readStr.ToCharArray();
                        // After cutting to the first 'N', 7 characters or fewer only pause 100 ms;
                        // otherwise 'N' is removed and 7 characters parsed, so "N0012.50kg" gives
                        // 12.50, while "N-  1.250" loses its spaces and 6 characters give -1.25.
                        if (readStr.Length > 7)
                        {
                            pws = readStr.Replace("N", "");
                            if (pws.Contains("-"))
                            {
                                pws = pws.Replace(" ", "");
                                WeightOut = Convert.ToDecimal(pws.Substring(0, 6), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                WeightOut = Convert.ToDecimal(pws.Substring(0, 7), CultureInfo.InvariantCulture);
                            }
                        }
                        else
                        { 
                            Thread.Sleep(100);
                        }
                    }


                    // A burst matching neither shape still records an entry, repeating the
                    // previous WeightOut.
                    if (weightHistory.Count > 1024)
                    {
                        weightHistory.Clear();
                    }

                    weightHistory.Add(WeightOut.ToString());

                    // Stable means the latest entry equals the one three earlier; the two between
                    // are not compared, so "1.20, 1.25, 1.20, 1.20" counts as stable.
                    if (weightHistory.Count >= 4)
                    {

                        IsStable = (weightHistory[weightHistory.Count - 4] == weightHistory[weightHistory.Count - 1]) ? true : false;
                    }
                }

            }
            catch (Exception ex)
            {
                // A failed read or parse skips the history update for that burst and is logged
                // after a 100 ms pause.
                Thread.Sleep(100);
                Log.WriteLog("TCS：", "取重异常" + ex);
            }
        }

        

        /// <summary>
        /// Writes "Z" only while the port is open; write errors are logged with the open state.
        /// </summary>
        public override void SendZero()
        {
           try
            {
                if(IsOpened)
                {
                    SerialPortCurrentInstance.Write("Z");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("TCS_15的发送命令状态："+"清零失败"+IsOpened.ToString(), e.Message);
            } 
        }


        /// <summary>
        /// Writes the fixed character "T" while the port is open; the value passed in is not sent.
        /// </summary>
        public override void SendTare(string rbuf)
        {
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write("T");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("TCS_15的发送命令状态：" + "去皮失败" + IsOpened.ToString(), e.Message);
            } 
        }



        /// <summary>
        /// Empty because readings arrive through the handler registered in OpenAfter.
        /// </summary>
        protected override void GetWeight()
        {
            
        }
    }
}
