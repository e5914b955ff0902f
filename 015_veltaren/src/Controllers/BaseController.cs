using veltaren.Model;
using System.Net.Http;
using System.Web.Http;

namespace veltaren.Controllers
{
    /// <summary>
    /// Helpers that wrap a status code, a message and an optional payload in ResponseData for API
    /// actions.
    /// </summary>
    public class BaseController:ApiController
    {
        /// <summary>
        /// 结果集
        /// </summary>
        /// <param name="code"></param>
        /// <param name="msg"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ResponseData<T> ResponseResult<T>(int code, string msg, T data)
        {
            return new ResponseData<T> { Code = code, Message = msg, Data = data };
        }
        /// <summary>
        /// 结果集
        /// </summary>
        /// <param name="code"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static ResponseData<object> ResponseResult(int code, string msg) 
        {
            // Data keeps its default, null for object, so callers get only the code and the
            // message.
            return new ResponseData<object> { Code = code, Message = msg };
        }
    }
}
