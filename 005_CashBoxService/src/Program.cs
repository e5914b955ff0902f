/*
 * Runs a file-based request loop for opening the cash drawer. At startup it reads "answer" from
 * cashbox.ini as the next index and starts a background task that writes the current tick count to
 * "time" every second. It then polls every 100 ms: when "request" is at least the index, it
 * handles Device\cashbox{index}.txt, increments the index and writes it back as "answer". Each
 * file holds CmdData JSON whose Data is a map of printer settings. PrintHelper tries to open the
 * drawer, UsbPrinterImpl.OpenDrawer is the fallback, and the file is deleted only after the first
 * attempt succeeds.
 */
using CashBoxService.Print;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace CashBoxService
{
    class Program
    {
        /// <summary>
        /// One instance serves every request. SetPrint overwrites its settings on each file.
        /// </summary>
        private static PrintHelper printHelper;
        private static Stopwatch sw;
        private static int index=0;

        static void Main(string[] args)
        {
            // Marks unobserved task exceptions as observed, so a failed background task does not
            // escalate.
            TaskScheduler.UnobservedTaskException += (o, e) => { e.SetObserved(); };
            printHelper = new PrintHelper();
            sw = new Stopwatch();
            sw.Start();
            Console.WriteLine("启动钱箱服务");
            StartService();
            sw.Stop();
            Console.WriteLine(string.Format("启动时间:{0}", sw.ElapsedMilliseconds));
            
            Console.ReadLine();
        }

        /// <summary>
        /// Does the same index setup as StartService, then runs a single Exec pass instead of the
        /// loop.
        /// </summary>
        private static void Test()
        {
            string defaultValue = "-1";
            string s_answer = IniHelper.Read("default", "answer", defaultValue);
            int.TryParse(s_answer, out index);
            Console.WriteLine(string.Format("当前index:{0}", index));

            Exec();
        }

        /// <summary>
        /// 启动服务
        /// </summary>
        private static void StartService()
        {
            string defaultValue = "-1";
            string s_answer = IniHelper.Read("default", "answer", defaultValue);
            // With no "answer" key the index becomes -1. The first pass then sees a request of at
            // least -1, looks for cashbox-1.txt, and moves the index to 0.
            int.TryParse(s_answer, out index);
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    //检测服务是否挂起
                    IniHelper.Write("default", "time", DateTime.Now.Ticks.ToString());
                    Thread.Sleep(1000);
                }
            });
            // monitor loops forever on this thread.
            monitor();
        }

        /// <summary>
        /// 监听钱箱请求
        /// 原理：一直监听设备Device目录下是否存在cash文件，如存在，则读取文件内容
        /// </summary>
        private static void monitor()
        {
            while(true)
            {
                try
                {
                    Exec();
                }
                catch (Exception ex)
                {
                    // Errors are printed, and polling carries on with the next pass.
                    Console.WriteLine("监听异常:" + ex.Message);
                }
                Thread.Sleep(100);
            }
        }

        private static void Exec()
        {
            string defaultValue = "-1";
            string s_request = IniHelper.Read("default", "request", defaultValue);
            int request = 0;
            // A missing key gives "-1", and text that does not parse gives 0.
            int.TryParse(s_request, out request);
            // Handles at most one file per pass. For example, with request 5 and index 3, the
            // passes handle cashbox3, cashbox4 and cashbox5, after which index 6 stops the work.
            if (request >= index)
            {
                Console.WriteLine(string.Format("当前索引,request:{0}---index:{1}", request, index));
                string filename = AppDomain.CurrentDomain.BaseDirectory + string.Format(@"\Device\cashbox{0}.txt", index);
                cashBox(filename);
                // The index moves on even when the file was missing or the drawer failed. A failed
                // file stays on disk but is not looked at again.
                index++;
                IniHelper.Write("default", "answer", index.ToString());
            }
        }

        /// <summary>
        /// 钱箱操作
        /// </summary>
        /// <param name="filename"></param>
        private static void cashBox(string filename)
        {
            Console.WriteLine("当前处理文件:" + filename);
            // A missing file is skipped, and Exec still advances the index.
            if (!File.Exists(filename)) return;//判断文件是否存在
            bool isSuc = false;
            using (StreamReader sr = new StreamReader(filename))//读取文件
            {
                string str = sr.ReadToEnd();//读取所有数据
                Console.WriteLine("读取数据:" + str);
                string printType = string.Empty;
                string printName = string.Empty;
                string com = string.Empty;
                string baudRate = string.Empty;
                string moneyBoxPort = string.Empty;
                string moneyDictate = string.Empty;
                int interval = 100;
                try
                {
                    CmdData cmd = JsonConvert.DeserializeObject<CmdData>(str);
                    // A null Data throws at ToString. The catch below logs it.
                    if (cmd != null && !string.IsNullOrEmpty(cmd.Data.ToString()))
                    {
                        // Data is turned back into JSON text and read as a string-to-string map.
                        // Keys are case-sensitive, and a nested object or array value makes this
                        // throw.
                        Dictionary<string, string> i_Dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(cmd.Data.ToString());
                        if (i_Dic.Keys.Contains("printtype"))
                            printType = i_Dic["printtype"].ToString();
                        if (i_Dic.Keys.Contains("printname"))
                            printName = i_Dic["printname"].ToString();
                        if (i_Dic.Keys.Contains("com"))
                            com = i_Dic["com"].ToString();
                        if (i_Dic.Keys.Contains("baudRate"))
                            baudRate = i_Dic["baudRate"].ToString();
                        if (i_Dic.Keys.Contains("moneyBoxPort"))
                            moneyBoxPort = i_Dic["moneyBoxPort"];
                        if (i_Dic.Keys.Contains("moneyDictate"))
                            moneyDictate = i_Dic["moneyDictate"];
                        if (i_Dic.Keys.Contains("interval"))
                        {
                            // Stays at 100 when the key is absent. Text that does not parse makes
                            // TryParse set 0.
                            int.TryParse(i_Dic["interval"].ToString(), out interval);
                        }
                        printHelper.SetPrint(printType, printName, com, baudRate);
                        isSuc = printHelper.UsbOpenCashBox(moneyBoxPort, moneyDictate, interval);
                        // The fallback runs only when a printer name was given.
                        if ((!isSuc) && (!string.IsNullOrEmpty(printName)))
                        {
                            UsbPrinterImpl.OpenDrawer(printName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("异常信息:" + ex.Message + "--" + ex.StackTrace);
                    Share.WriteLog("cashBox", "开钱箱异常", ex);
                }
            }
            if (isSuc)
            {
                // Deleted only after the first attempt succeeded, so a file whose drawer open
                // failed is kept.
                File.Delete(filename);//删除文件
            }
        }
    }
}
