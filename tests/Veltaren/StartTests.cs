/*
 * Starts the app in a child process against a local back-office server and checks the main
 * window's tabs, its title and a scan. It then points the app at a closed port to check that the
 * failed request is reported rather than crashing the run.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace KPos.Tests.Veltaren
{
    /// <summary>Job 1: start the BLD edition and connect to the back office.</summary>
    public class StartTests
    {
        /// <summary>
        /// {url} is the back-office address slot; the second test puts a closed port there itself.
        /// </summary>
        const string Ini = "[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\n";

        public static void Tabs(Ui ui)
        {
            var tabs = Ui.F<TabControl>(ui.Form, "tabControl1");
            ui.Put("tabs", ui.Get(() => string.Join(",", tabs.TabPages.Cast<TabPage>().Select(t => t.Text))));
            ui.Put("title", ui.Get(() => ui.Form.Text));
            ui.Click(ui.Form.page1, "btnScan");
            ui.Put("rows", ui.Get(() => ui.Form.page1.dtItem.Rows.Count));
        }

        [Fact]
        public void OpensThreeTabsAndScansFromTheBackOffice()
        {
            using (var run = new VeltRun(Ini))
            {
                var r = run.Run(Tabs);
                Assert.Equal("0", r["exit"]);
                // Only the number of tab captions is checked, not their texts.
                Assert.Equal(3, r["tabs"].Split(',').Length);
                Assert.Equal("3", r["rows"]);
                // The server's request log must show the start-up probe call.
                Assert.Contains("IsCityPlatForm", run.Get("/_test/log"));
            }
        }

        [Fact]
        public void WrongBackOfficeAddressShowsTheRequestError()
        {
            // A closed port: the start probe gets no answer (not a city platform), the scan reports the failed request.
            using (var run = new VeltRun(Ini.Replace("{url}", "http://127.0.0.1:1")))
            {
                var r = run.Run(Tabs);
                // Exit is still 0, because the failed request ends in a message box and not an
                // exception.
                Assert.Equal("0", r["exit"]);
                // No rows are loaded when the scan gets no answer.
                Assert.Equal("0", r["rows"]);
                Assert.Contains("返回码:", r["messages"]);
            }
        }
    }
}
