/*
 * Health check: every GET returns status 0 with the message "正常".
 */
using System.Net.Http;
using System.Web.Http;

namespace veltaren.Controllers
{
    public class StatusController : BaseController
    {
        [HttpGet]
        public ResponseData<object> ResponseStatus()
        {
            return ResponseResult(0, "正常");
        }
    }
}
