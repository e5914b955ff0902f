namespace veltaren
{
    /// <summary>
    /// 接口统一返回结构
    /// </summary>
    public class ResponseData<T>
    {
        public int Code { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// The payload type differs per call; when the reply carries no data it stays default(T).
        /// </summary>
        public T Data { get; set; }
    }
}
