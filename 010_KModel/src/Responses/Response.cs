/*
 * Response carries a code and message, and Response<T> adds a typed Data payload.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class Response
    {
        public CodeType Code { get; set; }

        public string Message { get; set; }
    }

    public class Response<T> : Response
    {
        public T Data { get; set; }
    }
}
