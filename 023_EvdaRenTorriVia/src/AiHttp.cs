/*
 * Runs the recognition service as a child process and offers start and stop calls around it. Run
 * checks the vendor code, the 32-character key and the product callback, installs start, exit and
 * shutdown handlers on an AiProcess, then blocks until the child answers on its random port. Exit
 * sends UnInit through AiClient and then kills the child. The start handler rebuilds AiClient for
 * each new port and, on every start after the first, replays Init and a product sync so a
 * restarted child gets its state back.
 */
using System;
using EvdaRen.TorriVia.Client;
using EvdaRen.TorriVia.Model;

namespace EvdaRen.TorriVia
{
    public class AiHttp
    {
        /// <summary>
        /// Static, so it spans all instances. Run and Exit wait only 5 ms for it and otherwise
        /// fail, so an Exit issued while Run still waits for the first ping is refused, not queued.
        /// A Mutex is reentrant on its owning thread, so it only separates calls from different
        /// threads.
        /// </summary>
        private static readonly System.Threading.Mutex aiRunAndExitMutex = new System.Threading.Mutex();

        /// <summary>
        /// HTTP
        /// </summary>
        public Client.HttpClient AiClient = new Client.HttpClient("127.0.0.1", "8787");

        /// <summary>
        /// Set after the first start, so a later restart (after a crash) replays init and product
        /// sync in StartedEvent.
        /// </summary>
        private volatile bool rebootCallInit = false;

        /// <summary>
        /// 日志
        /// </summary>
        private readonly AiLogger log = new AiLogger();

        /// <summary>
        /// 服务进程
        /// </summary>
        private AiProcess aiProcess = new AiProcess();

        /// <summary>
        /// 获取秤数据的托管函数
        /// </summary>
        /// <returns></returns>
        public delegate PluSyncRequest GetPluDataFunc();

        /// <summary>
        /// 新建服务
        /// </summary>
        /// <param name="logPrint"></param>
        public AiHttp(AiLogger.Print logPrint = null)
        {
            log.SetPrint(logPrint);
            aiProcess = new AiProcess(logPrint);
        }

        /// <summary>
        /// 获取随机可用端口，启动服务
        /// </summary> 
        /// <param name="vendorCode"></param>
        /// <param name="vendorKey"></param>
        /// <param name="getPluData"></param>
        /// <param name="workPath"></param>
        /// <returns></returns>
        public PublicReply Run(string vendorCode, string vendorKey, GetPluDataFunc getPluData, string workPath = ".")
        {
            if (!aiRunAndExitMutex.WaitOne(5))
            {
                return new PublicReply { Code = ReplyCodeType.ErrUnknown, Msg = "禁止在服务退出期间启动服务" };
            }

            try
            {
                // A null code or key makes Trim throw; the catch below turns that into ErrUnknown
                // with the exception message, not ErrParams.
                vendorCode = vendorCode.Trim();
                if (string.IsNullOrEmpty(vendorCode))
                {
                    return new PublicReply { Code = ReplyCodeType.ErrParams, Msg = "厂商标识不能为空" };
                }

                vendorKey = vendorKey.Trim();
                // The key must be exactly 32 characters after trimming; a wrong length gets the
                // same message as a blank key.
                if (string.IsNullOrEmpty(vendorKey) || vendorKey.Length != 32)
                {
                    return new PublicReply { Code = ReplyCodeType.ErrParams, Msg = "厂商密钥不能为空" };
                }

                if (getPluData == null)
                {
                    return new PublicReply { Code = ReplyCodeType.ErrParams, Msg = "获取商品数据的托管函数不能为空" };
                }

                // Runs on the AiProcess loop thread after each successful ping, before the child
                // is waited on. getPluData is captured here and called again on every restart,
                // long after Run has returned.
                aiProcess.StartedEvent = () =>
                {
                    AiClient = new Client.HttpClient("127.0.0.1", $"{aiProcess.Port}");

                    // False on the first start after Run, so that start only sets it. Every
                    // failure path below returns with the flag already true, so the next restart
                    // tries the replay again.
                    if (rebootCallInit)
                    {
                        log.Info("AI进程崩溃，重新初始化服务中···");
                        var reply = AiClient.Init();
                        if (reply == null)
                        {
                            log.Error("AI进程崩溃，重新初始化服务失败");
                            return;
                        }

                        if (reply.Code != ReplyCodeType.Success)
                        {
                            log.Error($"AI进程崩溃，重新初始化服务失败，${reply.Msg}");
                            return;
                        }

                        log.Info("AI进程崩溃，重新初始化服务成功");

                        log.Info("AI进程崩溃，重新传秤中···");
                        if (getPluData == null)
                        {
                            log.Error("AI进程崩溃，重新传秤失败，获取商品数据的托管函数为空，请手动同步商品数据");
                            return;
                        }

                        // An exception from getPluData or PluSync is caught by CheckHttpServer,
                        // which ends that start, so the loop kills this child and starts another.
                        reply = AiClient.PluSync(getPluData());
                        if (reply == null)
                        {
                            log.Error("AI进程崩溃，重新传秤失败，请手动同步商品数据");
                            return;
                        }

                        if (reply.Code != ReplyCodeType.Success)
                        {
                            log.Error($"AI进程崩溃，重新传秤失败，请手动同步商品数据，{reply.Msg}");
                            return;
                        }

                        log.Info("AI进程崩溃，重新传秤成功");
                    }

                    rebootCallInit = true;
                };

                aiProcess.ExitEvent = () =>
                {

                };

                // Called after AiProcess has set its exit flag, so the child is not restarted
                // while UnInit asks it to save.
                aiProcess.SystemShutdownEvent = () =>
                {
                    log.Info("接收到关机事件，正在紧急保存数据中···");
                    var reply = AiClient.UnInit();
                    if (reply == null)
                    {
                        log.Info("接收到关机事件，紧急保存数据失败");
                        return;
                    }

                    if (reply.Code != ReplyCodeType.Success)
                    {
                        log.Info($"接收到关机事件，紧急保存数据失败，${reply.Msg}");
                        return;
                    }

                    log.Info("接收到关机事件，紧急保存数据成功");
                };

                // Blocks until the first ping succeeds or the first start fails.
                if (aiProcess.Run(vendorCode, vendorKey, workPath))
                {
                    return new PublicReply { Code = ReplyCodeType.Success, Msg = "AI识别进程启动成功" };
                }

                return new PublicReply { Code = ReplyCodeType.ErrUnknown, Msg = "AI识别进程启动失败" };
            }
            catch (Exception e)
            {
                log.Fatal(e.Message);
                return new PublicReply { Code = ReplyCodeType.ErrUnknown, Msg = e.Message };
            }
            finally
            {
                aiRunAndExitMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// 获取AI识别服务HTTP端口
        /// </summary>
        /// <returns></returns>
        public int GetAiProcessPort()
        {
            // Zero before the first start and after Exit or any child exit; it is set to the new
            // random port just before each start.
            return aiProcess.Port;
        }

        /// <summary>
        /// 结束服务
        /// </summary>
        /// <returns></returns>
        public PublicReply Exit()
        {
            if (!aiRunAndExitMutex.WaitOne(5))
            {
                return new PublicReply { Code = ReplyCodeType.ErrUnknown, Msg = "禁止在服务启动期间退出服务" };
            }

            try
            {
                // Cleared first so the next Run treats its first start as fresh and skips the Init
                // and sync replay.
                rebootCallInit = false;

                var reply = AiClient.UnInit();
                // A null reply (an empty answer) is logged as a failure, and the process is still
                // killed.
                if (reply?.Code != ReplyCodeType.Success)
                {
                    log.Error(reply?.Msg ?? "退出服务，保存数据失败");
                }

                // UnInit has already gone to the live child. Exit sets the exit flag before
                // killing, so the loop does not start the child again.
                aiProcess?.Exit();
                return reply;
            }
            catch (Exception e)
            {
                log.Fatal(e.Message);
                return new PublicReply { Code = ReplyCodeType.ErrUnknown, Msg = e.Message };
            }
            finally
            {
                aiRunAndExitMutex.ReleaseMutex();
            }
        }
    } // Class AiHttp Ending
} // Namespace Ending
