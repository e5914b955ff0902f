using System.IO;
using KPos.Tests.Helpers;
using Xunit;

namespace KPos.Tests.Print
{
    /// <summary>Job: a request file that is not JSON is logged and passed over; the next request is still handled.</summary>
    public class MalformedRequestTests
    {
        [Theory]
        // PrintService deletes every file it has read; CashBoxService keeps one whose drawer did not open.
        [InlineData("PrintService.exe", "print", "\"printtype\":\"Com\",\"printname\":\"p\",\"com\":\"COM9\",\"buffer\":[27,64]", new byte[] { 27, 64 }, false)]
        [InlineData("CashBoxService.exe", "cashbox", "\"moneyBoxPort\":\"COM9\",\"moneyDictate\":\"27,112,0,25,250\"", new byte[] { 27, 112, 0, 25, 250 }, true)]
        public void A_file_that_is_not_json_does_not_stop_the_next_request(string exe, string name, string data, byte[] sent, bool badFileKept)
        {
            using (var run = new ServiceRun(exe, name + ".ini", name))
            using (var device = new Pty().LinkAs(run.Dir, "COM9"))
            {
                Assert.True(ServiceRun.WaitFor(() => run.IniValue("answer") == "0", 30000));

                Assert.True(run.Send(0, "{\"Key\":\"" + name + "\",\"Data\":{not json"));
                Assert.Equal(badFileKept, File.Exists(run.RequestFile(0)));

                Assert.True(run.Send(1, "{\"Key\":\"" + name + "\",\"Data\":{" + data + "}}"));
                Assert.Equal(sent, device.ReadAll());
                Assert.Equal("2", run.IniValue("answer"));
                Assert.True(File.ReadAllText(Directory.GetFiles(Path.Combine(run.Dir, "logs"), "*.log", SearchOption.AllDirectories)[0]).Contains("Path"));
            }
        }
    }
}
