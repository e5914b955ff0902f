using K.Core.Tools;
using Xunit;

namespace KPos.Tests.Core
{
    /// <summary>Job: PrintHelper lays out receipt text for a printer line width.</summary>
    public class PrintHelperTests
    {
        [Fact]
        public void An_item_line_that_needs_a_second_row_still_prints_count_and_amount()
        {
            // Name fits one row of 32, but name plus count does not.
            string oneRow = PrintHelper.SubCurrentString(new string('A', 30), "25.00", "2.000", 32);
            Assert.Equal(new string('A', 30) + "\r\n" + "2.000" + new string(' ', 22) + "25.00" + "\r\n", oneRow);

            // Name runs over into a short second row.
            string twoRows = PrintHelper.SubCurrentString(new string('B', 40), "25.00", "2.000", 32);
            Assert.Equal(new string('B', 31) + "\r\n" + "BBBBBBBBB" + "2.000" + new string(' ', 13) + "25.00" + "\r\n", twoRows);
        }
    }
}
