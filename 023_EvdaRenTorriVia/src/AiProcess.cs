/*
 * Starts the recognition executable from the work directory on a random local port and keeps it
 * alive. Run starts a background loop and spins until the first ping succeeds or the start fails.
 * Each pass of the loop kills leftover copies, starts the child, pings it for up to about 30 s,
 * blocks until it exits, and then starts it again. Shared volatile flags drive the loop: exited
 * stops it, listenId retires loops from an earlier Run, serverState marks a reachable child, and
 * startFailed tells Run that the first start gave up. Callers set the three events before Run;
 * StartedEvent fires on the loop thread after each successful ping.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;

namespace EvdaRen.TorriVia
{
    /// <summary>
    /// 该类用于启动AI识别服务进程，
    /// 该进程用于AI识别及机器学习相关功能。
    /// 进程可以随机端口运行，并可以获取到他所在的HTTP端口
    /// </summary>
    internal class AiProcess
    {
        /// <summary>
        /// 遇到崩溃，重新启动，回调类型
        /// </summary>
        public delegate void AiProcessEventFunc();

        /// <summary>
        /// 服务进程名
        /// </summary>
        private const string aiProcessName = "torrivia.exe";
        /// <summary>
        /// 日志
        /// </summary>
        private readonly AiLogger log = new AiLogger();
        /// <summary>
        /// 工作目录
        /// </summary>
        private string workDir = ".";
        /// <summary>
        /// 退出状态
        /// </summary>
        private volatile bool exited = true;
        /// <summary>
        /// 服务状态
        /// </summary>
        private volatile bool serverState;
        /// <summary>
        /// 监听循环编号
        /// </summary>
        private volatile int listenId;
        /// <summary>
        /// 启动失败
        /// </summary>
        private volatile bool startFailed;

        /// <summary>
        /// 获取运行端口
        /// </summary>
        /// <returns></returns>
        public int Port { get; private set; }

        /// <summary>
        /// 服务启动事件
        /// </summary>
        public AiProcessEventFunc StartedEvent { set; get; }

        /// <summary>
        /// 服务结束事件
        /// </summary>
        public AiProcessEventFunc ExitEvent { set; get; }

        /// <summary>
        /// 收到系统关机信号事件回调函数
        /// </summary>
        public AiProcessEventFunc SystemShutdownEvent { set; get; }

        /// <summary>
        /// 新建一个AI服务
        /// </summary>
        /// <param name="logPrint"></param>
        public AiProcess(AiLogger.Print logPrint = null)
        {
            log.SetPrint(logPrint);
        }

        /// <summary>
        /// 杀死存在的服务
        /// 用于扫除该类产生的服务遗留进程
        /// </summary>
        private void Kill()
        {
            // Kills every process named "torrivia", including ones this class did not start, so a
            // leftover copy cannot hold the service.
            try
            {
                var processName = aiProcessName;
                // Process.GetProcessesByName takes the name without its extension, so ".exe" is
                // cut off: "torrivia.exe" gives index 8 and the name "torrivia".
                int find = processName.LastIndexOf(".exe");
                if (find > 0)
                {
                    processName = processName.Remove(find);
                }

                foreach (var process in Process.GetProcessesByName(processName))
                {
                    try
                    {
                        // WaitForExit ensures the old copy is gone before a port is picked and a
                        // new child started. A failure on one process is logged, and the remaining
                        // processes are still tried.
                        process.Kill();
                        process.WaitForExit();
                        process.Dispose();
                    }
                    catch (Exception e)
                    {
                        log.Warn(e.Message);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message);
            }
        }

        /// <summary>
        /// 重新设置服务端状态
        /// </summary>
        private void ReSet()
        {
            // Called after every child exit and from Exit, so Port reads 0 and Run's wait does not
            // see the success of a child that has already ended.
            serverState = false;
            Port = 0;
        }

        /// <summary>
        /// ping 一次HTTP服务，服务算启动成功
        /// </summary>
        private bool CheckHttpServer(int port)
        {
            try
            {
                // Tries every 500 ms while i counts 0, 500, … 29500. That is at most 60 connection
                // attempts, about 30 s plus connect time.
                for (int i = 0; i < 30000; i += 500)
                {
                    if (AiTools.PingHost("127.0.0.1", port))
                    {
                        serverState = true;
                        break;
                    }
                    Thread.Sleep(500);
                }

                // serverState is only set true here, and ReSet clears it after each child ends, so
                // false means no attempt in this start connected.
                if (!serverState)
                {
                    log.Fatal("ping http server failed");
                    return false;
                }
                // Runs synchronously after serverState is set, so Run may already return true
                // while this handler is still running. An exception from the handler lands in the
                // catch and counts as a failed check.
                StartedEvent?.Invoke();
                return true;
            }
            catch (Exception e)
            {
                log.Fatal($"ping http server failed, exception message [{e}]");
                return false;
            }
        }

        /// <summary>
        /// 将参数加上引号，避免参数被拆分
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Follows the Windows command-line parsing rule. Backslashes are literal unless they
            // come before a quote: before an embedded quote they are doubled plus one, and before
            // the closing quote they are doubled. For example, input a\"b becomes "a\\\"b",
            // C:\dir\ becomes "C:\dir\\", and null gives "".
            var sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value ?? "")
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                sb.Append(c);
                backslashes = 0;
            }

            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// 启动服务进程，该函数是阻塞函数，服务进程退出后，该函数才会退出。
        /// </summary>
        /// <param name="port"></param>
        /// <param name="vendorCode"></param>
        /// <param name="vendorKey"></param>
        private void Start(int port, string vendorCode, string vendorKey)
        {
            try
            {
                // Checked here so an Exit between loop passes does not start one more child.
                if (exited)
                {
                    return;
                }

                // Both values are quoted so spaces or quotes inside them stay within one argument.
                // The log line prints the code raw and masks the key.
                var args = $"-p {port} -c {QuoteArgument(vendorCode)} -k {QuoteArgument(vendorKey)}";
                log.Info($"torrivia process start arguments【-p {port} -c {vendorCode} -k ******】···");

                // The executable is found as workDir plus a backslash plus the name. Standard
                // error is redirected so it is logged instead of shown.
                var start = new ProcessStartInfo
                {
                    FileName = workDir + @"\" + aiProcessName,
                    Arguments = args,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    StandardErrorEncoding = Encoding.UTF8,
                    WorkingDirectory = workDir,
                };

                var process = new Process { StartInfo = start };
                // start the process
                if (!process.Start())
                {
                    log.Fatal($"torrivia process start failed, process.Start() == false");
                    return;
                }

                // Standard error lines are logged only while not exiting, so output from a
                // deliberate shutdown is dropped.
                process.ErrorDataReceived += (s, e) =>
                {
                    // 意外死亡
                    if (!exited)
                    {
                        log.Fatal($"torrivia process standard error message: {e.Data}");
                    }
                };
                // This must follow Start and the handler registration. It reads standard error on
                // another thread, so the pipe keeps draining while this method blocks.
                process.BeginErrorReadLine();

                if (!CheckHttpServer(port))
                {
                    // Close releases the handle without ending the child; the Kill at the next
                    // loop pass, or in Exit, removes it.
                    process.Close();
                    return;
                }

                log.Info("torrivia process running···");

                process.WaitForExit();
                log.Fatal($"torrivia process exited, exit code: {process.ExitCode}");
            }
            catch (Exception e)
            {
                log.Fatal($"torrivia process exited, exception message: {e}");
            }
        }

        /// <summary>
        /// 异步监听服务进程，发现服务退出就立即重启
        /// </summary> 
        private void Listen(string vendorCode, string vendorKey)
        {
            // The id is captured once. When a later Run bumps listenId, this loop sees the
            // mismatch and ends after its current pass.
            int id = listenId;
            Task.Factory.StartNew(() =>
            {
                bool first = true;
                while (!exited && id == listenId)
                {
                    try
                    {
                        if (first)
                        {
                            log.Info("torrivia process start···");
                            first = false;
                        }
                        else
                        {
                            log.Info("torrivia process restart···");
                        }
                        // Leftovers are killed before a new port is chosen, including the previous
                        // child if it is still running.
                        Kill();
                        int port = AiTools.GetRandomPort();
                        // Port is published before the start so StartedEvent can build a client
                        // for it.
                        Port = port;

                        // Blocks until the child exits or its start fails. The id check below
                        // keeps a retired loop from failing a newer Run. After the first start,
                        // startFailed goes unread until the next Run clears it, so failed restarts
                        // just loop again.
                        Start(port, vendorCode, vendorKey);
                        // A start that never answered ends Run's wait.
                        if (!serverState && id == listenId) startFailed = true;

                        ReSet();
                        ExitEvent?.Invoke();

                        Thread.Sleep(100);
                    }
                    catch (Exception e)
                    {
                        // An exception in one pass is logged and the loop tries again, unless
                        // exited or a newer listenId stops it.
                        log.Fatal(e.Message);
                    }
                }
            });
        }

        /// <summary>
        /// Sog off 事件
        /// </summary> 
        private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            try
            {
                // exited is set before the shutdown handler runs, so the loop does not restart the
                // child while UnInit is sent. e.Cancel stays false so the session can end.
                exited = true;
                SystemShutdownEvent?.Invoke();
                e.Cancel = false;
            }
            catch (Exception ex)
            {
                log.Fatal(ex.Message);
            }
        }

        /// <summary>
        /// 启动AI服务进程
        /// </summary>
        /// <param name="vendorCode"></param>
        /// <param name="vendorKey"></param>
        /// <param name="workPath"></param>
        /// <returns></returns>
        public bool Run(string vendorCode, string vendorKey, string workPath = ".")
        {
            try
            {
                // One run at a time: a second call while not exited only logs and returns false.
                if (exited)
                {
                    workDir = workPath;
                    exited = false;
                    startFailed = false;
                    // Bumping listenId first ends any loop left over from an earlier Run before
                    // the new one starts.
                    listenId++;
                    Listen(vendorCode, vendorKey);
                    SystemEvents.SessionEnding += SystemEvents_SessionEnding;
                    int spinTimes = 10;
                    // Spins every 10 ms until the first ping succeeds, the first start fails (no
                    // executable, no answer within the ping window) or Exit is called; a failed
                    // start stops the service loop.
                    while (!serverState && !exited && !startFailed)
                    {
                        Thread.Sleep(spinTimes);
                    }

                    // serverState is false here when the start failed or Exit was called
                    // meanwhile. Exit then stops the loop and kills leftover copies.
                    if (!serverState)
                    {
                        Exit();
                        return false;
                    }

                    return true;
                }

                log.Error("禁止服务重复启动");
                return false;
            }
            catch (Exception e)
            {
                log.Fatal(e.Message);
                return false;
            }
        }

        /// <summary>
        /// 退出服务
        /// 杀死子进程，其他资源释放
        /// </summary>
        public void Exit()
        {
            // exited goes first, so the loop and the standard error handler see the shutdown
            // before Kill ends the child and WaitForExit returns in Start.
            exited = true;
            ReSet();
            Kill();
        }
    } // Class AiProcess Ending
} // Namespace Ending
