using System.IO;
using KPos.Tests.Helpers;
using Xunit;

namespace KPos.Tests.Print
{
    /// <summary>Job: CashBoxService opens the drawer through a Com printer and through a serial drawer port (ptys).</summary>
    public class CashBoxServiceTests
    {
        static string Request(string data) => "{\"Key\":\"cashbox\",\"Data\":{" + data + "}}";

        [Fact]
        public void Drawer_opens_through_the_printer_and_the_drawer_port_and_time_beats()
        {
            using (var run = new ServiceRun("CashBoxService.exe", "cashbox.ini", "cashbox"))
            using (var printer = new Pty().LinkAs(run.Dir, "COM9"))
            using (var drawer = new Pty().LinkAs(run.Dir, "COM5"))
            {
                Assert.True(ServiceRun.WaitFor(() => run.IniValue("answer") == "0", 30000));

                Assert.True(run.Send(0, Request("\"printtype\":\"Com\",\"printname\":\"receipt\",\"com\":\"COM9\",\"moneyDictate\":\"27,112,0,60,255\"")));
                Assert.Equal(new byte[] { 27, 112, 0, 60, 255 }, printer.ReadAll());
                Assert.False(File.Exists(run.RequestFile(0)));

                Assert.True(run.Send(1, Request("\"moneyBoxPort\":\"COM5\",\"moneyDictate\":\"27,112,0,25,250\"")));
                Assert.Equal(new byte[] { 27, 112, 0, 25, 250 }, drawer.ReadAll());
                Assert.False(File.Exists(run.RequestFile(1)));

                // Com without printname: nothing is sent and the file stays, as the code does.
                Assert.True(run.Send(2, Request("\"printtype\":\"Com\",\"com\":\"COM9\",\"moneyDictate\":\"27,112,0,60,255\"")));
                Assert.Empty(printer.ReadAll(1000));
                Assert.True(File.Exists(run.RequestFile(2)));

                // A drawer port that cannot be opened is a failure: the file stays.
                Assert.True(run.Send(3, Request("\"moneyBoxPort\":\"COM7\",\"moneyDictate\":\"27,112,0,25,250\"")));
                Assert.True(File.Exists(run.RequestFile(3)));

                string time = run.IniValue("time");
                Assert.True(long.TryParse(time, out _));
                Assert.True(ServiceRun.WaitFor(() => run.IniValue("time") != time, 3000));
            }
        }

        [Fact]
        public void A_drawer_on_the_DLL_route_whose_driver_fails_is_not_reported_open()
        {
            using (var run = new ServiceRun("CashBoxService.exe", "cashbox.ini", "cashbox"))
            {
                Assert.True(ServiceRun.WaitFor(() => run.IniValue("answer") == "0", 30000));
                // SvApiLib.dll is not installed here, so the driver call throws: the file stays.
                Assert.True(run.Send(0, Request("\"moneyBoxPort\":\"DLL\",\"moneyDictate\":\"27,112,0,60,255\"")));
                Assert.True(File.Exists(run.RequestFile(0)));
            }
        }
    }
}
