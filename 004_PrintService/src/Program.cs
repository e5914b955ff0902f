/*
 * Polls print.ini for job requests and prints the matching job files. Main calls StartService,
 * which restores the job counter from the answer key, starts a heartbeat that writes the current
 * ticks to time every second, and then loops in monitor. Every 100 ms Timer_Elapsed compares
 * request with the counter. For each job, print reads Device\print{n}.txt, passes its settings and
 * bytes to PrintHelper, and deletes the file. The static index is the shared counter: it is
 * advanced and written back as answer after each job.
 */
using Newtonsoft.Json;
using PrintService.Print;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace PrintService
{
    class Program
    {
        /// <summary>
        /// Starts at 0, but StartService overwrites it from answer before polling begins.
        /// </summary>
        static int index = 0;
        static string path = @".\print.txt";
        static PrintHelper printHelper;
        static Stopwatch sw;

        static void Main(string[] args)
        {
            // Marks exceptions from faulted tasks as observed, so an unobserved failure in the
            // heartbeat task is not escalated.
            TaskScheduler.UnobservedTaskException += (o, e) => e.SetObserved();
            printHelper = new PrintHelper();
            sw = new Stopwatch();
            sw.Start();
            Console.WriteLine("启动打印服务");
            StartService();
            sw.Stop();
            Console.WriteLine($"启动时间:{sw.ElapsedMilliseconds}");
            Console.ReadLine();
        }

        /// <summary>
        /// 开启监听功能
        /// </summary>
        static void StartService()
        {
            var defaultValue = "-1";
            var answer = IniHelper.Read("default", "answer", defaultValue);

            // A missing answer gives -1, so the first job looked for is print-1.txt. A non-numeric
            // value gives 0.
            int.TryParse(answer, out index);
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    IniHelper.Write("default", "time", DateTime.Now.Ticks.ToString());
                    System.Threading.Thread.Sleep(1000);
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
                    Timer_Elapsed(null, null);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("监听异常:" + ex.Message);
                    // The loop goes on after any exception without adding stack frames.
                }
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// 定时监听打印信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            var defaultValue = "-1";
            var request = IniHelper.Read("default", "request", defaultValue);
            int rId = 0;
            int.TryParse(request, out rId);
            // Jobs are taken one per poll, in order, while request is at least index. With answer
            // 5 and request 7, three polls print print5, print6 and print7 and leave answer at 8.
            // Polling then idles until request reaches 8.
            if (rId >= index)
            {
                // print skips a missing job file, but it still counts, so the counter never stalls
                // on it.
                string filename = AppDomain.CurrentDomain.BaseDirectory + $"\\Device\\print{index}.txt";
                print(filename);
                index++;
                IniHelper.Write("default", "answer", index.ToString());
            }

        }

        private static void print(string filename)
        {
            Console.WriteLine("当前打印文件:" + filename);
            if (!File.Exists(filename))
            {
                return;
            }
            using (StreamReader sr = new StreamReader(filename, Encoding.UTF8))
            {
                string buffer = sr.ReadToEnd();
                Console.WriteLine("读取数据:" + buffer);
                // 打开打印机设置
                string printname = string.Empty;
                string com = string.Empty;
                string baudRate = string.Empty;
                string printerType = string.Empty;
                string moneyBoxPort = string.Empty;
                string moneyDictate = string.Empty;
                int interval = 100;
                try
                {
                    // The file holds a CmdData whose Data is re-serialised with ToString and
                    // parsed again as a dictionary of settings. A null Data throws here, and the
                    // catch logs it.
                    CmdData data = JsonConvert.DeserializeObject<CmdData>(buffer);
                    if (data != null && !string.IsNullOrEmpty(data.Data.ToString()))
                    {
                        var dictData = JsonConvert.DeserializeObject<Dictionary<string, object>>(data.Data.ToString());
                        if (dictData.Keys.Contains("printtype"))
                        {
                            printerType = dictData["printtype"].ToString();
                        }
                        if (dictData.Keys.Contains("printname"))
                        {
                            printname = dictData["printname"].ToString();
                        }
                        if (dictData.Keys.Contains("com"))
                        {
                            com = dictData["com"].ToString();
                        }
                        if (dictData.Keys.Contains("baudRate"))
                        {
                            baudRate = dictData["baudRate"].ToString();
                        }
                        if (dictData.Keys.Contains("interval"))
                        {
                            // interval stays 100 when the key is absent, but a non-numeric value
                            // becomes 0 through TryParse.
                            int.TryParse(dictData["interval"].ToString(), out interval);
                        }
                        if (dictData.Keys.Contains("moneyBoxPort"))
                        {
                            moneyBoxPort = dictData["moneyBoxPort"].ToString();
                        }
                        if (dictData.Keys.Contains("moneyDictate"))
                        {
                            moneyDictate = dictData["moneyDictate"].ToString();
                        }
                        // The printer is set up before the cash drawer is opened and before
                        // printing. The drawer command is sent only when moneyDictate is
                        // non-empty.
                        printHelper.SetPrint(printerType, printname, com, baudRate);
                        if (!string.IsNullOrEmpty(moneyDictate))
                        {
                            printHelper.UsbOpenCashBox(moneyBoxPort, moneyDictate);
                        }

                        //打印
                        if (dictData.Keys.Contains("buffer"))
                        {
                            var buff = dictData["buffer"];
                            // buffer is parsed back from its JSON text, so a JSON array of byte
                            // values becomes the print data.
                            byte[] printData = JsonConvert.DeserializeObject<byte[]>(buff.ToString());
                            printHelper.OrderPrint(printData, interval);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("异常信息:" + ex.Message + "--" + ex.StackTrace);
                    Share.WriteLog("print", "打印异常", ex);
                }

            }
            // The job file is deleted even when parsing or printing failed, so a failed job is
            // never retried. An exception while reading the file escapes to monitor and leaves the
            // file in place.
            File.Delete(filename);
        }
    }


    /// <summary>
    /// Command envelope read from a job file; only Data is read in this code.
    /// </summary>
    public class CmdData
    {
        public string Key { get; set; }

        public object Data { get; set; }

        public string Msg { get; set; }

        public string Time { get; set; }
    }
}
