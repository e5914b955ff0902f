/*
 * These tests run PrintService.exe as a separate process and feed it request files through
 * ServiceRun. A pty linked as COM9 in the run directory stands in for the Com printer, and the
 * test reads back the exact bytes written to it. The first test checks that the drawer command
 * goes out before each receipt's buffer. The second points POS_AD_DIR at an empty directory and
 * checks that a failed print is written to the logs.
 */
using System.IO;
using System.Linq;
using KPos.Tests.Helpers;
using Xunit;

namespace KPos.Tests.Print
{
    /// <summary>Job: PrintService prints raw receipts on a Com printer (a pty behind COM9), kicking the drawer first.</summary>
    public class PrintServiceTests
    {
        /// <summary>
        /// The shared printer part of each request; moneyDictate holds the drawer command as
        /// comma-separated byte values.
        /// </summary>
        const string Printer = "\"printtype\":\"Com\",\"printname\":\"receipt\",\"com\":\"COM9\",\"moneyDictate\":\"27,112,0,60,255\"";

        [Fact]
        public void Two_receipts_arrive_byte_for_byte_after_the_drawer_kick()
        {
            using (var run = new ServiceRun("PrintService.exe", "print.ini", "print"))
            using (var printer = new Pty().LinkAs(run.Dir, "COM9"))
            {
                // The service writes answer=0 to its ini once it is ready, and it can take up to
                // 30 seconds.
                Assert.True(ServiceRun.WaitFor(() => run.IniValue("answer") == "0", 30000));

                Assert.True(run.Send(0, "{\"Key\":\"print\",\"Data\":{" + Printer + ",\"buffer\":[27,64,72,105,10,255,0]}}"));
                // The five moneyDictate bytes come first, followed by the seven buffer bytes
                // unchanged, including 255 and a trailing 0.
                Assert.Equal(new byte[] { 27, 112, 0, 60, 255, 27, 64, 72, 105, 10, 255, 0 }, printer.ReadAll());

                // Here the buffer is a JSON string that contains the array rather than an array,
                // and it must be decoded into the same bytes.
                Assert.True(run.Send(1, "{\"Key\":\"print\",\"Data\":{" + Printer + ",\"buffer\":\"[27,64,65,10]\"}}"));
                Assert.Equal(new byte[] { 27, 112, 0, 60, 255, 27, 64, 65, 10 }, printer.ReadAll());

                Assert.Equal("2", run.IniValue("answer"));
                // The service deletes request files it has handled.
                Assert.False(File.Exists(run.RequestFile(0)));
                Assert.False(File.Exists(run.RequestFile(1)));
            }
        }

        [Fact]
        public void A_receipt_the_HUI_printer_fails_to_print_is_logged()
        {
            string before = System.Environment.GetEnvironmentVariable("POS_AD_DIR");
            // The environment variable is process-wide, so its old value is saved above and put
            // back in the finally block.
            System.Environment.SetEnvironmentVariable("POS_AD_DIR", Path.Combine(Path.GetTempPath(), "kpos-no-printer")); // a printer that can't be reached
            try
            {
                using (var run = new ServiceRun("PrintService.exe", "print.ini", "print"))
                {
                    Assert.True(ServiceRun.WaitFor(() => run.IniValue("answer") == "0", 30000));
                    Assert.True(run.Send(0, "{\"Key\":\"print\",\"Data\":{\"printtype\":\"HUI\",\"printname\":\"receipt\",\"buffer\":[72,105,10,0]}}"));
                    // Log files may sit in nested folders, so every .log under the run directory
                    // is read and joined before the search.
                    Assert.Contains("打印失败", string.Concat(Directory.GetFiles(run.Dir, "*.log", SearchOption.AllDirectories).Select(File.ReadAllText)));
                }
            }
            finally { System.Environment.SetEnvironmentVariable("POS_AD_DIR", before); }
        }
    }
}
