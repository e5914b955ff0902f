/*
 * These tests start the balance tool with ApiBalance on and call its LAN Web API with WebClient.
 * Start reserves a free port, writes the ini and points intelligence.ini at the test server. Send
 * runs inside the form's process: it posts the items, polls the transfer query until it settles,
 * and records the status and sync-id answers. The tests then check the Code values in these
 * answers and what the scale server received.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using veltaren;
using Xunit;

namespace KPos.Tests.Veltaren
{
    /// <summary>Job 7: the LAN Web API Page2 hosts when ApiBalance is on.</summary>
    public class LanApiTests
    {
        /// <summary>
        /// A null body makes a GET; any other body is POSTed as UTF-8 JSON.
        /// </summary>
        static string Call(string url, string body = null)
        {
            using (var c = new WebClient { Encoding = Encoding.UTF8 })
            {
                if (body == null) return c.DownloadString(url);
                c.Headers[HttpRequestHeader.ContentType] = "application/json";
                return c.UploadString(url, body);
            }
        }

        const string Items = "{\"items\":[{\"item_no\":\"1001\",\"item_subno\":\"1001\",\"item_name\":\"苹果\",\"sale_price\":12.5,\"item_clsname\":\"水果\",\"weighing\":\"1\"}," +
            "{\"item_no\":\"2001\",\"item_subno\":\"2001\",\"item_name\":\"面包\",\"sale_price\":5,\"item_clsname\":\"烘焙\",\"weighing\":\"0\"}]}";

        /// <summary>
        /// Item 1001 has weighing 1 and a price of 12.5; item 2001 has weighing 0.
        /// </summary>
        public static void Api(Ui ui) => Send(ui, Items);

        // An item without a PLU code: the scale server answers status 1 with its message.
        public static void ApiInvalid(Ui ui) => Send(ui, Items.Replace("\"item_subno\":\"2001\"", "\"item_subno\":\"\""));

        // A body without the items field: the transfer fails on the worker thread.
        public static void ApiNoItems(Ui ui) => Send(ui, "{\"TaskId\":1}");

        static void Send(Ui ui, string items)
        {
            // Km_BalanceParm.HttpAddress is a static field, read from the form's own process, that
            // holds the address the API listens on.
            string api = Km_BalanceParm.HttpAddress + "/api/";
            ui.Put("label", ui.Get(() => Ui.F<Label>(ui.Form, "lb_ApiAddress").Text));
            ui.Put("post", Call(api + "Item/FreshItemInfo", items));
            string q = "";
            // Polls at most 100 times, 300 ms apart, which is about 30 seconds, while the answer
            // is still empty or still reports Code 2, the code the post returns.
            for (int i = 0; i < 100 && (q == "" || q.Contains("\"Code\":2")); i++) { Thread.Sleep(300); q = Call(api + "Query/GetTransProcess"); }
            ui.Put("query", q);
            ui.Put("status", Call(api + "Status/ResponseStatus"));
            ui.Put("syncid", Call(api + "SyncId/ResponseSyncId"));
        }

        static VeltRun Start(out int port, string key = "BLD")
        {
            // Binding to port 0 lets the OS choose a free port; the listener is then stopped so
            // that the tool can bind the same port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            var run = new VeltRun("[app_env]\nkey=" + key + "\nwcf_addr={url}\nbs_branchno=01\nApiBalance=1\nApiPort=" + port + "\nBalanceTypeList=1880:智能识别秤\n");
            // intelligence.ini directs the tool's scale-server calls to the test server at
            // run.Url.
            System.IO.File.WriteAllText(System.IO.Path.Combine(run.Dir, "intelligence.ini"), "[CONFIG]\r\nurl=" + run.Url + "\r\n");
            return run;
        }

        [Fact]
        public void FreshItemInfoTransfersAndTheQueriesAnswer()
        {
            using (var run = Start(out int port))
            {
                var r = run.Run(Api);
                Assert.Equal("0", r["exit"]);
                // The label shows the loopback address with the reserved port.
                Assert.Equal("局域网[http://127.0.0.1:" + port + "]服务已开启", r["label"]);
                Assert.Contains("\"Code\":2", r["post"]);
                Assert.Contains("\"Code\":1", r["query"]);
                Assert.Contains("\"Code\":0", r["status"]);
                Assert.Contains("\"SyncId\"", r["syncid"]);
                string sync = run.Get("/_test/sync");
                Assert.Contains("\"plu_code\": \"1001\"", sync);
                // The price of 12.5 reaches the scale server as 1250.
                Assert.Contains("\"price\": 1250", sync);
                Assert.Contains("\"price_unit\": 1", sync);
            }
        }

        [Fact]
        public void ScaleServerRefusalIsReportedByTheQuery()
        {
            using (var run = Start(out int port))
            {
                var r = run.Run(ApiInvalid);
                Assert.Contains("\"Code\":-1", r["query"]);
                // The refusal is returned as Code -1 together with the scale server's message.
                Assert.Contains("无效商品:", r["query"]);
            }
        }

        [Fact]
        public void BodyWithoutItemsEndsTheTransfer()
        {
            using (var run = Start(out int port))
            {
                var r = run.Run(ApiNoItems);
                Assert.Contains("\"Code\":2", r["post"]);
                // The post still answers Code 2, and the missing items field appears only later,
                // when the query returns Code -1.
                Assert.Contains("\"Code\":-1", r["query"]);
            }
        }

        [Fact]
        public void XwzxTransferWritesTheResultFile()
        {
            using (var run = Start(out int port, "XWZX"))
            {
                var r = run.Run(Api);
                Assert.Contains("\"Code\":1", r["query"]);
                // With key XWZX, the transfer writes apibalance_result.txt into the run directory.
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(run.Dir, "apibalance_result.txt")));
            }
        }

        // An item without a unit gets the piece unit code.
        public static void ApiUnit(Ui ui)
        {
            Send(ui, Items);
            // Km_ApiBalanceDao.dtItem is static and is read after Send returns; item 1001 has no
            // unit field, so the expected value is 9.
            ui.Put("unit", Km_ApiBalanceDao.dtItem.Rows[0]["unit"]);
        }

        [Fact]
        public void ItemWithoutAUnitGetsThePieceUnitCode()
        {
            using (var run = Start(out int port))
                Assert.Equal("9", run.Run(ApiUnit)["unit"]);
        }
    }
}
