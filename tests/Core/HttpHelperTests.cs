/*
 * Tests HttpHelper's boolean get and post against loopback: a port where nothing listens, and a
 * LocalHttp that records each request.
 */
using System.Collections.Generic;
using K.Core.Tools;
using KPos.Tests.Midevel;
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

        [Fact]
        public void A_dictionary_post_is_labelled_as_the_form_text_it_sends()
        {
            using (var http = new LocalHttp((path, body) => "{}"))
            {
                Assert.True(HttpHelper.PostResponse(http.Url + "/", new Dictionary<string, string> { { "OperType", "GetCardSetup" } }));
                // The key is sent lowercased while its value keeps its case.
                Assert.Equal("opertype=GetCardSetup", http.Requests[0].Body);
                Assert.StartsWith("application/x-www-form-urlencoded", http.Requests[0].Headers["Content-Type"]);
            }
        }
    }
}
