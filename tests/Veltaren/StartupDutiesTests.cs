using System.Windows.Forms;
using Km_ProxyBalance;
using Xunit;

namespace KPos.Tests.Veltaren
{
    /// <summary>Page2's start-up duties when the services are off or cannot start.</summary>
    public class StartupDutiesTests
    {
        public static void Services(Ui ui)
        {
            ui.Put("label", ui.Get(() => Ui.F<Label>(ui.Form, "lb_ApiAddress").Visible));
            ui.Put("proxy", Km_ProxyMqttService._mqttserver != null && Km_ProxyMqttService._mqttserver.IsConnected);
            // True means no proxy host server object was created.
            ui.Put("host", Km_ProxyMqttService.server == null);
            // cms_close_Click is private, so it is invoked by reflection on the UI thread; the
            // form must end up disposed even though the broker could not be reached.
            ui.Do(() => ui.Form.GetType().GetMethod("cms_close_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(ui.Form, new object[] { null, null }));
            ui.Put("closed", ui.Form.IsDisposed);
        }

        [Fact]
        public void NoApiHidesTheAddressAndAnUnreachableBrokerLeavesTheWindowUsable()
        {
            using (var run = new VeltRun("[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\nApiBalance=0\nProxyBalance=1\nProxyUrl=127.0.3.254\n"))
            {
                var r = run.Run(Services);
                Assert.Equal("False", r["label"]);
                Assert.Equal("False", r["proxy"]);
                Assert.Equal("True", r["host"]);
                Assert.Equal("True", r["closed"]);
            }
        }
    }
}
