using System.Linq;
using Xunit;

namespace KPos.Tests.Midevel
{
    /// <summary>Job 4: Kingdee EAS upload by SOAP: login, importVoucher with the session header, logout.</summary>
    public class EasUploadTests
    {
        static string EasIni(EasStandIn eas, string pwd) =>
            "EAS_Url=127.0.0.1\nEAS_Port=" + eas.Port + "\nEAS_User=kd\nEAS_Pwd=" + pwd + "\nEAS_Way=eas\nEAS_Data=DEMO_DC\nEAS_Language=L2\nEAS_DbType=0\nEAS_Company=01\n";

        [Fact]
        public void Vouchers_are_imported_in_the_login_session_and_a_refused_login_uploads_nothing()
        {
            using (var cloud = MidevelSetup.Cloud())
            using (var eas = new EasStandIn("kd", "pw"))
            using (var ui = new MidevelUi(dir => MidevelSetup.Ini(cloud, dir) + EasIni(eas, "pw")))
            {
                // The first page must be open before the test switches tabs.
                Assert.True(ui.WaitFor(() => ui.Main.Page1.IsOpened));
                // Tab 2 holds the voucher grid that DoExport reads.
                ui.On(() => ui.Main.Tabs.SelectedIndex = 2);
                ui.On(() => { VoucherGrid.Fill(ui.Main, "金蝶EAS(WebService)接口"); return 0; });
                Assert.True(ui.On(() => ui.Main.DoExport()));
                Assert.Contains(ui.Messages, m => m.Contains("上传[金蝶EAS]服务器成功"));
                Assert.Equal(new[] { "login", "importVoucher", "logout" }, eas.Calls.Select(c => c.Op));
                // The importVoucher call must carry the session that the login handed out.
                Assert.Contains(eas.Calls[1].Session, eas.Sessions);
                string sent = eas.Calls[1].Call.Document.ToString();
                // The filled grid must yield four accountNumber elements and the value 35.5 in the
                // call.
                Assert.Equal(4, eas.Calls[1].Call.Document.Descendants().Count(e => e.Name.LocalName == "accountNumber"));
                Assert.Contains("35.5", sent);

                eas.Calls.Clear(); ui.Messages.Clear();
                ui.On(() => midevel.MideVelParm.EAS_Pwd = "wrong");
                Assert.False(ui.On(() => ui.Main.DoExport()));
                Assert.Contains(ui.Messages, m => m.Contains("验证登录失败，请核对参数！"));
                Assert.Equal(new[] { "login" }, eas.Calls.Select(c => c.Op));
                // Refresh forces a redraw on the UI thread, and reading index 2 shows the window
                // kept running.
                Assert.Equal(2, ui.On(() => { ui.Main.Refresh(); return ui.Main.Tabs.SelectedIndex; })); // still running, 凭证 still shown and drawn
            }
        }

        [Fact]
        public void The_logout_names_the_user_and_data_center_of_the_login()
        {
            using (var cloud = MidevelSetup.Cloud())
            using (var eas = new EasStandIn("kd", "pw"))
            using (var ui = new MidevelUi(dir => MidevelSetup.Ini(cloud, dir) + EasIni(eas, "pw")))
            {
                Assert.True(ui.WaitFor(() => ui.Main.Page1.IsOpened));
                ui.On(() => ui.Main.Tabs.SelectedIndex = 2);
                ui.On(() => { VoucherGrid.Fill(ui.Main, "金蝶EAS(WebService)接口"); return 0; });
                Assert.True(ui.On(() => ui.Main.DoExport()));
                var logout = eas.Calls.Single(c => c.Op == "logout").Call;
                Assert.Equal(new[] { "kd", "eas", "DEMO_DC", "L2" }, new[] { "userName", "slnName", "dcName", "language" }.Select(n => logout.Element(n)?.Value));
            }
        }
    }
}
