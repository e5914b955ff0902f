using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace KPos.Tests.Midevel
{
    /// <summary>Job 5: the Yonyou HRP interface posts each voucher to the HRP voucher service.</summary>
    public class HrpUploadTests
    {
        /// <summary>Stand-in of the HRP voucher service: success only for the configured user and password.</summary>
        static string Hrp(string path, string body)
        {
            // The reply carries the posted num back, so a refused reply shown to the user can be
            // matched to its voucher.
            JObject v = JObject.Parse(body);
            // Only the insert path with user hrp and password pw succeeds; the refusal test sends
            // password old to get the failure reply.
            bool known = path == "/uapws/rest/voucher/insert" && (string)v["usercode"] == "hrp" && (string)v["password"] == "pw";
            return known ? "{\"success\":true,\"message\":\"保存成功\",\"num\":\"" + v["num"] + "\"}" : "{\"success\":false,\"message\":\"用户名或密码错误\"}";
        }

        [Fact]
        public void Each_voucher_is_posted_with_its_lines_and_the_auxiliary_customer()
        {
            // The ini lambda gets the temp folder MidevelUi creates and appends the HRP settings
            // to the base settings built for that folder.
            using (var cloud = MidevelSetup.Cloud())
            using (var hrp = new LocalHttp(Hrp))
            using (var ui = new MidevelUi(dir => MidevelSetup.Ini(cloud, dir) +
                "HRP_url=" + hrp.Url + "\nHRP_usercode=hrp\nHRP_password=pw\nHRP_orgcode=0101\nHRP_hrpsystem=GL\nHRP_accbookcode=0101-01\n"))
            {
                // WaitFor answers any dialogs while it polls, so a box opened during loading
                // cannot block the page.
                Assert.True(ui.WaitFor(() => ui.Main.Page1.IsOpened));
                // On needs a Func<T>; the assignment is an int expression, so it serves as the
                // return value.
                ui.On(() => ui.Main.Tabs.SelectedIndex = 2);
                ui.On(() =>
                {
                    VoucherGrid.Fill(ui.Main, "用友HRP");
                    // Setting class KH on the first line is what produces the ass entry on the
                    // first detail, with document 客商档案 and code C01, checked below.
                    ui.Main.Vouchers.Rows[0].Cells["fclsname1"].Value = "KH";
                    return 0;
                });
                Assert.True(ui.On(() => ui.Main.DoExport()));
                Assert.Contains(ui.Messages, m => m.Contains("上传[用友HRP]服务器成功"));
                // One request per voucher, in grid order, so sent[0] is voucher 1 and sent[1] is
                // voucher 2.
                var sent = hrp.Requests.Select(r => JObject.Parse(r.Body)).ToList();
                Assert.Equal(new[] { "1", "2" }, sent.Select(v => (string)v["num"]));
                Assert.Equal(new[] { "0101", "0101" }, sent.Select(v => (string)v["orgcode"]));
                Assert.Equal(new[] { "1001", "6001" }, sent[0]["detail"].Select(d => (string)d["accountCode"]));
                // Amounts are sent as strings with two decimals, so 35.5 goes out as 35.50.
                Assert.Equal("35.50", (string)sent[1]["detail"][0]["localdebitamount"]);
                Assert.Equal("客商档案/C01", (string)sent[0]["detail"][0]["ass"][0]["checkvaluedoc"] + "/" + sent[0]["detail"][0]["ass"][0]["checkvaluecode"]);
                // Refresh on the UI thread followed by reading the tab index shows the form still
                // answers after the upload and stays on tab 2.
                Assert.Equal(2, ui.On(() => { ui.Main.Refresh(); return ui.Main.Tabs.SelectedIndex; })); // still running, 凭证 still shown and drawn
            }
        }

        /// <summary>Stand-in of the NC XChangeServlet: takes a voucher only when it is well-formed XML.</summary>
        static string Nc(string path, string body)
        {
            // A body that fails to parse gets a refusal whose resultdescription holds the escaped
            // parser message, so the error text can reach the user.
            try { XDocument.Parse(body); }
            catch (XmlException ex) { return "<ufinterface successful=\"N\"><resultdescription>" + System.Security.SecurityElement.Escape(ex.Message) + "</resultdescription></ufinterface>"; }
            // Well-formed XML succeeds only on the XChangeServlet path with a query string.
            return path.StartsWith("/service/XChangeServlet?") ? "<ufinterface successful=\"Y\"/>" : "<ufinterface successful=\"N\"/>";
        }

        [Fact]
        public void An_nc_voucher_whose_summary_holds_an_ampersand_is_posted_as_well_formed_xml()
        {
            using (var cloud = MidevelSetup.Cloud())
            using (var nc = new LocalHttp(Nc))
            using (var ui = new MidevelUi(dir => MidevelSetup.Ini(cloud, dir) +
                "nc_url=" + nc.Url + "\nnc_company=0101\nnc_enter=admin\nnc_account=01\nnc_receive=0101-01\n"))
            {
                Assert.True(ui.WaitFor(() => ui.Main.Page1.IsOpened));
                ui.On(() => ui.Main.Tabs.SelectedIndex = 2);
                // The interface's ini path is fixed once per process, by the first window of this test run.
                midevel.GalreBex.YongYou_NC.iniFileStr = Path.Combine(ui.Dir, "MideVel.ini");
                ui.On(() => { VoucherGrid.Fill(ui.Main, "用友NC_V5"); ui.Main.Vouchers.Rows[0].Cells["fexp"].Value = "烟酒&饮料销售"; return 0; });
                Assert.True(ui.On(() => ui.Main.DoExport()));
                Assert.Equal(2, nc.Requests.Count);
                // Parsing the body turns &amp; back into &, so equality with the raw summary shows
                // the character was escaped rather than dropped.
                Assert.Equal("烟酒&饮料销售", (string)XDocument.Parse(nc.Requests[0].Body).Descendants("abstract").First());
            }
        }

        /// <summary>Sends the Grasp gateway's fixed address (no setting names it) to the stand-in of this run.</summary>
        sealed class ToGrasp : IWebRequestCreate
        {
            public static string Url;
            public WebRequest Create(Uri uri) => WebRequest.CreateDefault(new Uri(Url + uri.PathAndQuery));
        }

        /// <summary>Stand-in of the Grasp gateway (sign key, then the customer's API address) and of that API.</summary>
        static string Grasp(string path, string body)
        {
            // The gateway and the customer API share one handler; the MethodName in the body picks
            // the reply.
            string method = (string)JObject.Parse(body)["MethodName"];
            if (method == "graspcm.cmapi.getsignstr") return "{\"RetCode\":\"0\",\"RetMsg\":{\"SignKey\":\"k1\"}}";
            if (method == "graspcm.cmapi.getcustomerapiurl") return "{\"RetCode\":\"0\",\"RetMsg\":{\"ApiServerAddress\":\"" + ToGrasp.Url + "/api\",\"ApiParam\":\"p\",\"GraspCloudMobile\":\"\",\"GraspCloudServerid\":\"\"}}";
            return path == "/api" ? "{\"RetCode\":\"0\",\"RetMsg\":\"ok\"}" : "{\"RetCode\":\"1\",\"RetMsg\":\"unknown\"}";
        }

        [Fact]
        public void A_grasp_voucher_line_with_a_project_and_a_department_is_uploaded()
        {
            using (var cloud = MidevelSetup.Cloud())
            using (var grasp = new LocalHttp(Grasp))
            using (var ui = new MidevelUi(dir => MidevelSetup.Ini(cloud, dir) + "ApiEmr=hi\nBocyhwvZzo=ks\nZakkBg=x6\nXkAeqi=bp4\n"))
            {
                // Url must be set before any request is made through the registered prefix.
                ToGrasp.Url = grasp.Url;
                WebRequest.RegisterPrefix("http://api.cmgrasp.com/", new ToGrasp());
                // Adds a project type row whose protype_voucher XM matches the class given to the
                // first line below.
                cloud.Add(MidevelSetup.Cust, "finance_t_project_type", new { protype_id = "04", protype_name = "项目", protype_voucher = "XM" });
                Assert.True(ui.WaitFor(() => ui.Main.Page1.IsOpened));
                ui.On(() => ui.Main.Tabs.SelectedIndex = 2);
                midevel.GalreBex.Butler_CaiMao.iniFileStr = Path.Combine(ui.Dir, "MideVel.ini");
                ui.On(() =>
                {
                    VoucherGrid.Fill(ui.Main, "管家婆财贸系列");
                    var cells = ui.Main.Vouchers.Rows[0].Cells;
                    // The first line gets project XM/P01 in slot 1 and department class ZY/D01 in
                    // slot 2.
                    cells["fclsname1"].Value = "XM"; cells["fobjid1"].Value = "P01"; cells["fobjname1"].Value = "门店项目";
                    cells["fclsname2"].Value = "ZY"; cells["fobjid2"].Value = "D01"; cells["fobjname2"].Value = "销售部";
                    return 0;
                });
                Assert.True(ui.On(() => ui.Main.DoExport()));
                Assert.Contains(ui.Messages, m => m.Contains("上传[管家婆财贸系列]服务器成功"));
                // Gateway calls go to other paths, so filtering on /api keeps only the voucher
                // uploads.
                var sent = grasp.Requests.Where(r => r.Path == "/api").Select(r => JObject.Parse(r.Body)).ToList();
                Assert.Equal(new[] { "1", "2" }, sent.Select(v => (string)v["billdata"]["voucherno"]));
                // The department's code and name land in dusercode and dfullname of the first
                // detail.
                Assert.Equal("D01/销售部", (string)sent[0]["billdata"]["detail"][0]["dusercode"] + "/" + sent[0]["billdata"]["detail"][0]["dfullname"]);
            }
        }

        [Fact]
        public void A_refused_voucher_shows_the_reply_beside_the_voucher_and_stops_the_upload()
        {
            using (var cloud = MidevelSetup.Cloud())
            using (var hrp = new LocalHttp(Hrp))
            using (var ui = new MidevelUi(dir => MidevelSetup.Ini(cloud, dir) + "HRP_url=" + hrp.Url + "\nHRP_usercode=hrp\nHRP_password=old\n"))
            {
                Assert.True(ui.WaitFor(() => ui.Main.Page1.IsOpened));
                ui.On(() => ui.Main.Tabs.SelectedIndex = 2);
                ui.On(() => { VoucherGrid.Fill(ui.Main, "用友HRP"); return 0; });
                // DoExport returns false once the service refuses a voucher.
                Assert.False(ui.On(() => ui.Main.DoExport()));
                // A single request shows that voucher 2 is never posted after voucher 1 is
                // refused.
                Assert.Single(hrp.Requests);
                string shown = Assert.Single(ui.Messages);
                Assert.Contains("用户名或密码错误", shown);
                // The message holds the posted JSON as well as the reply, so num 1 identifies the
                // refused voucher.
                Assert.Contains("\"num\":\"1\"", shown);
                Assert.Equal(2, ui.On(() => { ui.Main.Refresh(); return ui.Main.Tabs.SelectedIndex; })); // still running, 凭证 still shown and drawn
            }
        }
    }
}
