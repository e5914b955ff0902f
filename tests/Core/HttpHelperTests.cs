using K.Core.Tools;
using Xunit;

namespace KPos.Tests.Core
{
    /// <summary>Job: HttpHelper's plain get reports whether the server answered with success.</summary>
    public class HttpHelperTests
    {
        [Fact]
        public void A_get_to_a_server_that_is_not_there_reports_failure()
        {
            // Nothing listens on loopback port 1.
            Assert.False(HttpHelper.GetResponse("http://127.0.0.1:1/"));
        }
    }
}
