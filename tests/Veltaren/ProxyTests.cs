using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Km_ProxyBalance;
using veltaren;
using Xunit;

namespace KPos.Tests.Veltaren
{
    /// <summary>Job 8: with ProxyBalance on, Page2 starts the MQTT task channel (019) against mosquitto.</summary>
    public class ProxyTests
    {
        public static void Task(Ui ui)
        {
            string got = null;
            // Hooked before publishing so the task cannot arrive unseen; the handler only records
            // the JSON and returns 0.
            Km_ProxyMqttService.ProxyMessge += json => { got = json; return 0; };
            ui.Put("connected", Km_ProxyMqttService._mqttserver != null && Km_ProxyMqttService._mqttserver.IsConnected);
            // -q 2 publishes with exactly-once delivery to tripod/task/<ProxyId>, P7 in this run.
            var pub = Process.Start(new ProcessStartInfo("mosquitto_pub", "-h " + Km_BalanceParm.ProxyUrl + " -p 1883 -u proxyuser -P " + Km_BalanceParm.ProxyPwd +
                " -q 2 -t tripod/task/" + Km_BalanceParm.ProxyId + " -m \"{\\\"TaskId\\\":42,\\\"items\\\":[{\\\"item_no\\\":\\\"1002\\\",\\\"item_subno\\\":\\\"1002\\\",\\\"item_name\\\":\\\"香蕉\\\",\\\"sale_price\\\":6.8,\\\"weighing\\\":\\\"1\\\"}]}\"") { UseShellExecute = false });
            pub.WaitForExit(10000);
            // Waits up to 20 s (100 x 200 ms) for the handler, TaskId 42 and a result list; the
            // extra 500 ms lets the result publish reach the subscriber.
            for (int i = 0; i < 100 && (got == null || Km_BalanceParm.TaskId != 42 || Km_BalanceParm.ListBalanceResult == null); i++) Thread.Sleep(200);
            Thread.Sleep(500);
            ui.Put("task", got);
            ui.Put("taskid", Km_BalanceParm.TaskId);
        }

        static Process Start(string exe, string args, string dir)
        {
            var p = new Process { StartInfo = new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = dir } };
            p.Start();
            return p;
        }

        [Fact]
        public void TaskReachesTheHandlerAndHeartbeatAndResultGoOut()
        {
            // mosquitto on a loopback address of its own (the proxy's port is fixed at 1883); another if that one is taken.
            var rnd = new Random();
            string dir = Path.Combine(Path.GetTempPath(), "velt-mq-" + Guid.NewGuid().ToString("N").Substring(0, 8)), host = null;
            Directory.CreateDirectory(dir);
            string pw = Path.Combine(dir, "mq.pw"), conf = Path.Combine(dir, "mq.conf");
            // -c creates the password file afresh and -b takes the password from the command line.
            Start("mosquitto_passwd", "-b -c " + pw + " proxyuser PROXY_PASSWORD_3", dir).WaitForExit(10000);
            Process broker = null, sub = null;
            try
            {
                // Up to five tries on a random 127.0.x.y address (x 1-249, y 2-249); a broker that
                // has exited after 500 ms is taken as unable to listen there.
                for (int i = 0; i < 5 && (broker == null || broker.HasExited); i++)
                {
                    host = "127.0." + rnd.Next(1, 250) + "." + rnd.Next(2, 250);
                    File.WriteAllText(conf, "listener 1883 " + host + "\nallow_anonymous false\npassword_file " + pw + "\npersistence false\n");
                    broker = Start("mosquitto", "-c " + conf, dir);
                    Thread.Sleep(500);
                }
                // Subscribes to tripod/proxy/# before veltaren starts, so both the heartbeat and
                // result/P7 are captured.
                sub = Start("mosquitto_sub", "-h " + host + " -u proxyuser -P PROXY_PASSWORD_3 -v -t tripod/proxy/#", dir);
                var seen = new StringBuilder();
                sub.OutputDataReceived += (s, e) => { lock (seen) seen.AppendLine(e.Data); };
                sub.BeginOutputReadLine();
                Thread.Sleep(500);
                using (var run = new VeltRun("[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\nProxyBalance=1\nProxyUrl=" + host + "\nProxyId=P7\nBalanceTypeList=1880:智能识别秤\n"))
                {
                    File.WriteAllText(Path.Combine(run.Dir, "intelligence.ini"), "[CONFIG]\r\nurl=" + run.Url + "\r\n");
                    var r = run.Run(Task);
                    Thread.Sleep(500);
                    Assert.Equal("True", r["connected"]);
                    Assert.Contains("\"TaskId\":42", r["task"]);
                    Assert.Equal("42", r["taskid"]);
                    string all;
                    lock (seen) all = seen.ToString();
                    Assert.Contains("tripod/proxy/heartbeat {\"ProxyId\":\"P7\"", all);
                    Assert.Contains("tripod/proxy/result/P7 {\"ProxyId\":\"P7\",\"TaskId\":42,\"Code\":1", all);
                    Assert.Contains("\"plu_code\": \"1002\"", run.Get("/_test/sync"));
                }
            }
            finally
            {
                // The subscriber is stopped before the broker; errors are ignored so cleanup
                // always reaches the folder delete.
                foreach (var p in new[] { sub, broker }) try { if (p != null && !p.HasExited) { p.Kill(); p.WaitForExit(5000); } } catch { }
                try { Directory.Delete(dir, true); } catch { }
            }
        }
    }
}
