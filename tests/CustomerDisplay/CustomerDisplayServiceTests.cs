using System.IO;
using System.Linq;
using System.Text;
using KPos.Tests.Helpers;
using Xunit;

namespace KPos.Tests.CustomerDisplay
{
    /// <summary>Job: CustomerDisplayService shows prices on a PD9000A display (a pty behind COM4).</summary>
    public class CustomerDisplayServiceTests
    {
        /// <summary>
        /// Buffer and type are pasted into the JSON unescaped, so they must not contain quotes or
        /// backslashes.
        /// </summary>
        static string Request(string buffer, string type) =>
            "{\"Key\":\"display\",\"Data\":{\"Customer_Display_Type\":\"PD9000ACustomerdisplay\",\"Customer_Display_PortName\":\"COM4\",\"buffer\":\"" + buffer + "\",\"buffertype\":\"" + type + "\"}}";

        static string Shown(byte[] sent) => Encoding.UTF8.GetString(sent);

        [Fact]
        public void Requests_reach_the_display_in_order_and_a_request_without_data_is_skipped()
        {
            using (var run = new ServiceRun("CustomerDisplayService.exe", "display.ini", "display"))
            using (var display = new Pty().LinkAs(run.Dir, "COM4"))
            {
                // The answer key counts the requests the service has handled, so "0" means it is
                // up and has handled none.
                Assert.True(ServiceRun.WaitFor(() => run.IniValue("answer") == "0", 30000));

                Assert.True(run.Send(0, Request("12.50", "PRICE")));
                var price = display.ReadAll();
                Assert.Equal(new byte[] { 0x1f, 0x1f, 0x10, 0x00 }, price.Take(4).ToArray());
                // The price is padded on the left to 18 characters: 13 spaces plus "12.50" here,
                // 14 plus "2.50" below.
                Assert.EndsWith("单价\u0010\u0014" + new string(' ', 13) + "12.50", Shown(price));

                Assert.True(run.Send(1, Request("37.00", "TOTAL")));
                Assert.EndsWith("总计\u0010\u0014" + new string(' ', 13) + "37.00", Shown(display.ReadAll()));

                // A request whose Data is null sends nothing to the display, yet its request file
                // is still removed.
                Assert.True(run.Send(2, "{\"Key\":\"display\",\"Data\":null}"));
                Assert.Empty(display.ReadAll(1000));
                Assert.False(File.Exists(run.RequestFile(2)));

                Assert.True(run.Send(3, Request("2.50", "CHANGE")));
                Assert.EndsWith("找零\u0010\u0014" + new string(' ', 14) + "2.50", Shown(display.ReadAll()));

                Assert.True(run.Send(4, Request("", "CLEAR")));
                Assert.Equal(new byte[] { 0x1f }, display.ReadAll());
                // All five requests count toward answer, the skipped one included.
                Assert.Equal("5", run.IniValue("answer"));
                Assert.False(File.Exists(run.RequestFile(0)));
            }
        }
    }
}
