/*
 * Runs a console service that turns numbered request files into customer-display output. It
 * coordinates with another process through counters kept in display.ini. StartService restores the
 * next index from "answer", starts a heartbeat task that writes the current ticks to "time" every
 * second, and then stays in monitor, which calls Exec every 100 ms. Exec handles at most one
 * Device\display{index}.txt per pass when "request" has reached index, then advances index and
 * writes it back to "answer". The static Customer keeps display settings from one file to the
 * next.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace CustomerDisplayService
{
    class Program
    {
        private static int index = 0;
        private static CustomerDisplay Customer = new CustomerDisplay(); 
        private static string oldkey = string.Empty;
        static void Main(string[] args)
        {
            // Marks exceptions from tasks that nobody waits on, such as the heartbeat task, as
            // observed when they are collected.
            TaskScheduler.UnobservedTaskException += (o, e) =>
            {
                e.SetObserved();
            };
            Console.WriteLine("开启客显服务");
            StartService();
            Console.ReadLine();
        }

        static void Test1()
        {
            CustomerDisplay cust = new CustomerDisplay();
            cust.Customer_Display_IsActive = true;
            cust.Customer_Display_Type = "LED8";
            cust.Customer_Display_PortName = "Com13";
            cust.Customer_Display_IsDynamicPrice = true;
            cust.Customer_Display_IsOpenCurrencyBox = true;
            cust.Customer_Display_IsUseSpeak = true;
            string data = "123.00";
            string type = "PRICE";
            cust.CurrentInstance.DisplayData(data, type);
            cust.CurrentInstance.DisplayData(data, "TOTAL");
        }
        /// <summary>
        /// 启动服务
        /// </summary>
        static void StartService()
        {
            string defaultValue = "-1";
            // "answer" stores the next index to process, so a restart resumes there. For example,
            // answer=5 means display5.txt is next. A missing key gives -1, and a value that cannot
            // be parsed gives 0.
            string value = IniHelper.Read("default", "answer", defaultValue);
            Int32.TryParse(value, out index);
            // This runs alongside monitor for the life of the process and writes the current
            // DateTime ticks to the "time" key once a second.
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    IniHelper.Write("default", "time", DateTime.Now.Ticks.ToString());
                    Thread.Sleep(1000);
                }
            });
            monitor();
        }

        static void monitor()
        {
            while (true)
            {
                try
                {
                    Exec();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("监听异常:" + ex.Message);
                    // The loop goes on after an exception without adding stack frames, and waits
                    // as after any pass.
                }
                Thread.Sleep(100);
            }
        }
        static void Exec()
        {
            string defaultValue = "-1";
            string value = IniHelper.Read("default", "request", defaultValue);
            Int32 number = 0;
            Int32.TryParse(value, out number);
            // Only one file is handled per pass. For example, with request=7 and index=5, files 5,
            // 6 and 7 are handled on three successive passes. When both keys are missing, both
            // values are -1, so the file display-1.txt is looked up.
            if (number >= index)
            {
                // For example, index 3 points to Device\display3.txt under the base directory.
                var filename = AppDomain.CurrentDomain.BaseDirectory + string.Format(@"\Device\display{0}.txt", index);
                CustomerDisplay(filename);
                // Index advances even when the file was missing or could not be parsed, so a
                // request number is never retried.
                index++;
                IniHelper.Write("default", "answer", index.ToString());
            }
        }

        static void CustomerDisplay(string filename)
        {
            Console.WriteLine("当前处理文件:" + filename);
            // A missing file returns without deleting anything, and Exec still counts the request
            // as handled.
            if (!File.Exists(filename))
            {
                return;
            }
            using (StreamReader sr = new StreamReader(filename))
            {
                var dataStr = sr.ReadToEnd();
                Console.WriteLine("读取数据:" + dataStr);
                int interval = 100;
                try
                {
                    // The file holds a CmdData in JSON form. Its Data value is turned back into
                    // JSON text and read again as a string-to-string dictionary. A null Data
                    // throws at ToString, and that exception is caught below.
                    CmdData cmdData = JsonConvert.DeserializeObject<CmdData>(dataStr);
                    if (cmdData != null && !string.IsNullOrEmpty(cmdData.Data.ToString()))
                    {
                        var buffer = string.Empty;
                        var buffertype = string.Empty;
                        var dicData = JsonConvert.DeserializeObject<Dictionary<string, string>>(cmdData.Data.ToString());
                        // After these two checks, oldkey always equals the incoming type whenever
                        // the key is present.
                        if (dicData.Keys.Contains("Customer_Display_Type"))
                        {
                            var displayType = dicData["Customer_Display_Type"];                            
                            if (string.IsNullOrEmpty(oldkey))
                            {
                                oldkey = displayType;
                            }
                            if ( !string.IsNullOrEmpty(oldkey) && oldkey != displayType)
                            {
                                oldkey = displayType;
                            }
                        }
                        if (dicData.Keys.Contains("Customer_Display_IsActive"))
                        {
                            // Only "1" means true, and any other value means false. Keys absent
                            // from the file leave earlier values in place, because Customer is
                            // static and persists across files.
                            Customer.Customer_Display_IsActive = dicData["Customer_Display_IsActive"] == "1" ? true : false;
                        }
                        if (dicData.Keys.Contains("Customer_Display_Type"))
                        {
                            Customer.Customer_Display_Type = dicData["Customer_Display_Type"];
                        }
                        if (dicData.Keys.Contains("Customer_Display_PortName"))
                        {
                            Customer.Customer_Display_PortName = dicData["Customer_Display_PortName"];

                        }
                        if (dicData.Keys.Contains("Customer_Display_IsDynamicPrice"))
                        {
                            Customer.Customer_Display_IsDynamicPrice = dicData["Customer_Display_IsDynamicPrice"] == "1" ? true : false;
                        }
                        if (dicData.Keys.Contains("Customer_Display_IsOpenCurrencyBox"))
                        {
                            Customer.Customer_Display_IsOpenCurrencyBox = dicData["Customer_Display_IsOpenCurrencyBox"] == "1" ? true : false;
                        }
                        if (dicData.Keys.Contains("Customer_Display_IsUseSpeak"))
                        {
                            Customer.Customer_Display_IsUseSpeak = dicData["Customer_Display_IsUseSpeak"] == "1" ? true : false;
                        }
                        if (dicData.Keys.Contains("buffer"))
                        {
                            buffer = dicData["buffer"];
                        }
                        if (dicData.Keys.Contains("buffertype"))
                        {
                            buffertype = dicData["buffertype"];
                        }
                        if (dicData.Keys.Contains("interval"))
                        {
                            Int32.TryParse(dicData["interval"].ToString(), out interval);
                        }
                        // Sends the buffer synchronously through CurrentInstance, which first
                        // copies the settings applied above. This path does not check IsActive. If
                        // no type has ever been set, CurrentInstance throws and the catch below
                        // logs the error.
                        Customer.CurrentInstance.DisplayData(buffer, buffertype);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("异常信息:"+ex.Message + "--" + ex.StackTrace);
                }
            }
            // Runs after the reader is disposed, so the file is no longer open. The file is
            // deleted even when parsing or display failed.
            File.Delete(filename);
        }


    }

    /// <summary>
    /// Shape of a request file as deserialized by Json.NET. Data holds the nested object of display
    /// settings and the text to send.
    /// </summary>
    public class CmdData
    {
        public string Key { get; set; }
        public Object Data { get; set; }
        public string Msg { get; set; }
        public string Time { get; set; }
    }
}
