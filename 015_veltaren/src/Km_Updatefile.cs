//下载更新
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace veltaren
{
    /// <summary>
    /// Form that fetches an update package URL, downloads the package (resuming a partial file when
    /// possible), extracts it into Km_BalanceParm.FileDir and closes itself on success. The work
    /// runs on a background thread, while progress and log lines go to the form's controls.
    /// </summary>
    public class Km_Updatefile : Form
    {

        /// <summary>
        /// All paths derive from Km_BalanceParm.FileDir, so it must be set before the form is
        /// created. The download starts inside the constructor, before the form is shown.
        /// </summary>
        public Km_Updatefile()
        {
            InitializeComponent();
            // With the cross-thread check off, ShowInfo can write textBox1 directly from the
            // worker thread; SetProgressBar still marshals through Invoke.
            Control.CheckForIllegalCrossThreadCalls = false;
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException); //这句才是关键，去掉原有的崩溃窗口
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException); //这句也是关键
            // Downloads land in FileDir\comdown, and the package is extracted into FileDir itself.
            DecomFileDir = Km_BalanceParm.FileDir;
            FilePath = Km_BalanceParm.FileDir + "\\comdown";
            IniPath = Km_BalanceParm.FileDir + "\\kmjxc.ini";
            DirectoryInfo dir = Directory.CreateDirectory(FilePath);
            if (!dir.Exists)
            {
                dir.Create();
            }
            dir = Directory.CreateDirectory(DecomFileDir);
            if (!dir.Exists)
            {
                dir.Create();
            }

            if (Excecute)
            {
                MessageBox.Show("正在执行中请稍后！", "提示信息");
                return;
            }
            // IsBackground lets the process exit without waiting for a download still in progress.
            // Excecute marks the run so that button1_Click refuses to start a second one.
            new Thread(() =>
            {
                Excecute = true;
                AutoDown();
                Excecute = false;
            }){ IsBackground = true}.Start();
        }
        /// <summary>
        /// Stop is reset at the start of each download and checked before each chunk is written;
        /// when it is true, the download returns false.
        /// </summary>
        private bool Stop = false;
        /// <summary>
        /// Looks up the package URL, then makes up to four attempts (tryCount 0 to 3). A failed
        /// download increments the count and retries. A failed extraction stops at once. A
        /// successful extraction deletes the zip, sets the bar to 100 and closes the form.
        /// </summary>
        public void AutoDown()
        {
          
            string StrXMLName = DecomFileDir;
            string zipName = FilePath + "\\" + FileName;
            string unZipName = FilePath + "\\comUpdate";

            int tryCount = 0;
            bool IsSuccess = false;

            GetUpdateInfo();
            // GetUpdateInfo clears DownUrl before the lookup, so an empty value here means the
            // lookup failed and nothing is downloaded.
            if (DownUrl != "")
            {
                do
                {
                    bool IsDownS = DeownloadFile(DownUrl, FilePath);
                    if (IsDownS)
                    {
                        SetProgressBar(75);
                        ShowInfo("2.正在解压......");
                        ShowInfo("  压缩包路径：" + zipName);
                        ShowInfo("  解压路径：" + StrXMLName);
                       
                        //解压到指定文件夹并覆盖已经存在的XML
                        if (ZipHelper.UpFileApi(zipName, unZipName, StrXMLName))
                        {
                            IsSuccess = true;
                            ShowInfo("  解压完成！");
                        }
                        else {
                            IsSuccess = false;
                            ShowInfo("  解压失败！请检查程序都已有退出！");
                            break;
                        }

                        if (IsSuccess)
                        {
                            File.Delete(zipName);
                            SetProgressBar(100);
                            ShowInfo(ToolName + "下载成功！");
                            this.Close();
                            break;
                        }
                    }
                    tryCount++;
                } while (tryCount < 4);
            }
        }
        /// <summary>
        /// desFile arrives as a folder, and the package path becomes that folder plus FileName.
        /// Returns true only when the whole remaining stream has been written. Every failure is
        /// reported through ShowInfo and returns false.
        /// </summary>
        private bool DeownloadFile(string sourceFile, string desFile)
         {
            bool success = false;
            long fileLength = 0;
            System.IO.FileStream saveFileStream = null;
            System.IO.Stream remoteStream = null;

            ShowInfo("1.开始下载......");
            Stop = false;
            DirectoryInfo dir = Directory.CreateDirectory(desFile);
            if (!dir.Exists)
            {
                dir.Create();
            }

            string PathUrl = desFile;
            string exeName = FileName;

            // Appends the file name with exactly one separator: both "C:\d\" and "C:\d" give
            // "C:\d\ComUpdate.zip".
            if (desFile.EndsWith("\\"))
            {
                desFile += exeName;
            }
            else
            {
                desFile = desFile + "\\" + exeName;
            }

            // Every file in the folder except the package is removed, so only a partial
            // ComUpdate.zip can survive to be resumed; errors during deletion are ignored.
            try
            {
                //遍历desFile目录下的全部文件并删除
                for (int i = 0; i < System.IO.Directory.GetFiles(PathUrl).ToList().Count; i++)
                {
                    string file = System.IO.Directory.GetFiles(PathUrl)[i];
                    if (file != desFile) //删除非保留文件
                    {
                        System.IO.File.Delete(file); //直接删除 其他后缀的文件
                    }
                }
            }
            catch (Exception)
            {
            }



            try
            {
                #region 开关1
                //得到URL远线文件长度
                long lenth = GetHttpLength(sourceFile);

                // A length of 0 means the HEAD request threw or did not return 200, so nothing is
                // downloaded.
                if(lenth == 0)
                {
                    ShowInfo("  文件请求长度是0无法下载");
                    return false;
                }
                //判断要保存的文件是否存在
                if (System.IO.File.Exists(desFile))
                {
                    //根据要保存文件的绝对路径创建FileStream 的实例
                    saveFileStream = System.IO.File.OpenWrite(desFile);
                    //设置保存文件流的当前位置
                    fileLength = saveFileStream.Length;

                    // A local file at least as long as the remote one is discarded and the
                    // download restarts from zero. A shorter file is kept and appended to.
                    // Example: remote 10,000 bytes and local 4,096 bytes resume writing at offset
                    // 4,096.
                    if (fileLength >= lenth)
                    {
                        saveFileStream.Close();
                        System.IO.File.Delete(desFile);

                        saveFileStream = new System.IO.FileStream(desFile, System.IO.FileMode.Create);
                        fileLength = 0;

                    }
                    else
                    {
                        //设置保存文件流的当前长度
                        saveFileStream.Seek(fileLength, System.IO.SeekOrigin.Current);
                    }

                }
                else
                {
                    //创建FileStream 的实例
                    saveFileStream = new System.IO.FileStream(desFile, System.IO.FileMode.Create);
                    fileLength = 0;
                }

                //打开网络连接
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(new System.Uri(sourceFile));

                request.ProtocolVersion = HttpVersion.Version10;
                // The Range header asks only for bytes fileLength through lenth, so a resumed file
                // fetches just its missing tail.
                request.AddRange("bytes", fileLength, lenth);

                System.Net.WebResponse remoteFileResponse = request.GetResponse();

                //获得远端文件的流
                remoteStream = remoteFileResponse.GetResponseStream();
                // The response is read in 512-byte chunks until Read returns 0.
                byte[] buffer = new byte[512];


                int bytesRead = 0;

                bytesRead = remoteStream.Read(buffer, 0, 512);

                //下载文件
                long n = fileLength;

                while (bytesRead > 0)
                {
                    if (Stop)
                    {
                        ShowInfo("手工暂停!");
                        return false;
                    }

                    n = n + bytesRead;

                    // Progress is n/lenth rounded to two decimals, times 100. Example: 5,120 of
                    // 10,000 bytes gives 0.512, then 0.51, then 51. A value of exactly 100 is
                    // shown as 98 until the loop ends and the bar is set to 100; anything above
                    // 100 is clamped to 100.
                    if (Convert.ToInt32(Math.Round(((n * 1.0) / (lenth * 1.0)), 2) * 100 * 1.0) == 100)
                    {
                        SetProgressBar(98);
                    }
                    else if (Convert.ToInt32(Math.Round(((n * 1.0) / (lenth * 1.0)), 2) * 100 * 1.0) > 100)
                    {
                        SetProgressBar(100);
                    }
                    else
                    {
                        SetProgressBar(Convert.ToInt32(Math.Round(((n * 1.0) / (lenth * 1.0)), 2) * 100 * 1.0));
                    }



                    saveFileStream.Write(buffer, 0, bytesRead);
                    bytesRead = remoteStream.Read(buffer, 0, 512);
                }
                SetProgressBar(100);
                ShowInfo("  下载完成！");
                success = true;
                #endregion
            }
            catch (Exception ex)
            {
                ShowInfo("  下载文件时异常：" + ex.Message);
            }
            finally
            {
                // Both streams are closed on every path, including pause and exception, so a
                // partial file stays on disk for the next attempt to resume.
                if (remoteStream != null)
                {
                    remoteStream.Close();
                    remoteStream.Dispose();
                }
                if (saveFileStream != null)
                {
                    saveFileStream.Close();
                    saveFileStream.Dispose();
                }
            }
            return success;
        }

        /// <summary>
        /// 获取远程下载文件大小
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private static long GetHttpLength(string url)
        {
            // Sends a HEAD request with a 5-second timeout and returns Content-Length only for a
            // 200 response. A WebException is logged and gives 0; other exceptions, such as one
            // from a malformed URL, propagate.
            long length = 0;
            try
            {
                // SecurityProtocol is process-wide, so this setting also applies to the later
                // download request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.CreateDefault(new Uri(url));
                req.Method = "HEAD";
                req.Timeout = 5000;
                HttpWebResponse rsp = (HttpWebResponse)req.GetResponse();
                if (rsp.StatusCode == HttpStatusCode.OK)
                {
                    length = rsp.ContentLength;
                }
                rsp.Close();

                return length; //以字节为单位
            }
            catch (WebException webex)
            {
                Km_Log.WriteLog("获取文件长度时异常：" + webex.Message);
                return 0;
            }
        }

        public void ShowInfo(string msg)
        {
            // Prefixes each line with a yyyy-MM-dd HH:mm:ss fff timestamp and three spaces before
            // appending it to textBox1; the log receives only the bare message.
            textBox1.Text += DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff   ") + msg + "\r\n";
            Km_Log.WriteLog(msg);
        }

        /// <summary>
        /// Queries the update service and stores the package location in DownUrl. Returns false on
        /// a request error, on a ResultCode other than "1", or on an empty URL. When several files
        /// are listed, the loop leaves the last file_url in DownUrl.
        /// </summary>
        private bool GetUpdateInfo()
        {
            string errorMsg = "";
            string url = "http://oss.vendor.example/weixinjishufuWS/OSSService.asmx/GetProductUpdateToolUrl?file_name=Tool";
            string bginfo = Km_HttpHelper.HttpByC("GET",url, "text/html;charset=UTF-8", 9000, "", ref errorMsg);

            DownUrl = "";
            if (errorMsg != "")
            {
                ShowInfo("获取获取" + ToolName + "下载信息:" + errorMsg);
                return false;
            }
           
             
                    // The body is parsed as JSON into Filestr; a malformed body throws here and is
                    // not caught in this method.
                    Filestr info = Newtonsoft.Json.JsonConvert.DeserializeObject<Filestr>(bginfo);
               
                    if (info.ResultCode == "1")
                    {

                    foreach (FilePoduct item in info.file)
                    {
                        DownUrl = item.file_url;
                    }
                    if (DownUrl == "")
                        {
                            MessageBox.Show("没有获取" + ToolName + "信息!", "提示信息");
                            ShowInfo("没有获取" + ToolName + "信息!");
                            return false;
                        }
                        else {
                            return true;
                        }
                    }
                    else {
                        ShowInfo("获取" + ToolName + ":" + info.ResultMsg);
                        return false;
                    }
        }
        /// <summary>
        /// 进程调用
        /// </summary>
        /// <param name="exePath">EXE路径</param>
        /// <param name="argument">EXE参数</param>
        /// <returns></returns>
        public static int RunExeByProcess(string exePath, string argument = "", string windowstyle = "")
        {
            // Starts exePath without the shell, with standard input and output redirected, and
            // returns 1 without waiting for the process to finish.
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = exePath;
            p.StartInfo.Arguments = argument;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true; //重定向输出
            p.StartInfo.RedirectStandardInput = true;

            //窗口创建风格 
            if (windowstyle != "")
            {
                // "min" minimizes and "max" maximizes; any other non-empty value hides the window,
                // and "" keeps the default style.
                if (windowstyle == "min")
                {
                    p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized;
                }
                else if (windowstyle == "max")
                {
                    p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized;
                }
                else
                {
                    p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                }
            }
            p.Start();
            // AutoFlush on the redirected input makes each write reach the child process without
            // an explicit Flush.
            p.StandardInput.AutoFlush = true;

            return 1;
        }

        private string DecomFileDir = "";
        private string FilePath = "";
        private string IniPath = "";
        /// <summary>
        /// The same name is used for the download target and for the zip that AutoDown extracts and
        /// then deletes.
        /// </summary>
        private string FileName = "ComUpdate.zip";
        /// <summary>
        /// Filled by GetUpdateInfo and read by AutoDown to decide whether to download at all.
        /// </summary>
        private string DownUrl = "";
        private string ToolName = "升级组件";

        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr FindWindow(string strClass, string strWindow);
        /// <summary>
        /// 委托
        /// </summary>
        /// <param name="ipos"></param>
        private delegate void SetPos(int ipos);

        /// <summary>
        /// Called from the worker thread. When InvokeRequired is true, the SetPos delegate re-runs
        /// this method on the UI thread. The value must stay within the bar's default 0 to 100
        /// range, or setting Value throws.
        /// </summary>
        private void SetProgressBar(int ipos)
        {
            if (this.InvokeRequired)
            {
                SetPos set = new SetPos(SetProgressBar);
                this.Invoke(set, new object[] { ipos });
            }
            else
            {
                progressBar1.Value = Convert.ToInt32(ipos);
            }
        }

        /// <summary>
        /// True while an AutoDown run is active; it is checked before a new run starts.
        /// </summary>
        private bool Excecute = false;
        /// <summary>
        /// Starts another download run on a background thread unless one is already marked active.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (Excecute)
            {
                MessageBox.Show("正在执行中请稍后！", "提示信息");
                return;
            }

            new Thread(() =>
            {
                Excecute = true;
                AutoDown();
                Excecute = false;
            }) { IsBackground = true }.Start();
        }

        private void Km_UpdateForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Logs only the message text of exceptions raised on the UI thread; no dialog is
            // shown.
            Km_Log.WriteLog(e.Exception.Message);
        }
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Logs the message of an exception no handler caught; this event cannot stop the
            // process from ending afterwards.
            Km_Log.WriteLog((e.ExceptionObject as Exception).Message);
        }

        /// <summary>
        /// Builds a fixed layout: a progress bar inside groupBox1 and a multiline log box placed
        /// over groupBox2's area. The form opens centered on screen.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(9, 20);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(272, 23);
            this.progressBar1.TabIndex = 0;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(21, 89);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(272, 167);
            this.textBox1.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.progressBar1);
            this.groupBox1.Location = new System.Drawing.Point(12, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(287, 57);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "操作进程";
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(13, 76);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(286, 186);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "提示信息";
            // 
            // Km_Updatefile
            // 
            this.ClientSize = new System.Drawing.Size(311, 274);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Name = "Km_Updatefile";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
