/*
 * Wraps HttpWebRequest calls that send a request and return the response body as a string.
 * SendDataByPost lets the caller choose the method, content type, accept type and an optional
 * Authorization header. Post sends a JSON body in a caller-chosen encoding and also returns the
 * bodies of error responses. SendRequest issues a GET, logs failures and reports them through msg
 * instead of throwing.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace veltaren
{
    public class RequestHelper
    {
        //传入链接，请求方式，文本类型，请求的内容返回请求内容的结果。（Post方式调用api）
        public string SendDataByPost(string url, string postData, string Method, string contentType, string acceptType)
        {

            // Passes an empty Authorization, which skips that header.
            string returnValue = SendDataByPost(url, postData, Method, contentType, acceptType, "");
            return returnValue;
        }

        public string SendDataByPost(string url, string postData, string Method, string contentType, string acceptType, string Authorization)
        {
            try
            {
                //https的处理

                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    // SecurityProtocol is process-wide, so this also changes the TLS settings of
                    // every later request in the process.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                }

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ContentType = contentType;
                request.Accept = acceptType;
                request.Method = Method;
                request.KeepAlive = false;
                request.Proxy = null;
                if (Authorization != "")
                {
                    request.Headers.Add(HttpRequestHeader.Authorization, Authorization);
                }

                // Only the exact string "Post" writes a request body; "POST" or "post" sends the
                // request without one.
                if (Method == "Post")
                {
                    Stream writer = request.GetRequestStream();
                    byte[] data = Encoding.UTF8.GetBytes(postData);
                    writer.Write(data, 0, data.Length);
                    writer.Close();
                }

                // The reply is decoded as UTF-8 whatever charset the server declares; exceptions
                // from any step reach the caller.
                StreamReader reader = new StreamReader(request.GetResponse().GetResponseStream(), Encoding.UTF8);
                string content = reader.ReadToEnd();
                return content;

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary> 
        /// 向服务器POST请求数据并获取数据(采用uft8编码方式) 
        /// 
        /// postdata的格式必须为utf8
        /// </summary> 
        /// <returns>请求返回的JSON格式</returns> 

        public string Post(string url, string pars, System.Text.Encoding encode)
        {
            string returnValue = "";


            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "POST";
            req.ContentType = "application/json";
            req.Proxy = null;
            // pars is encoded with the given encoding, and ContentLength is set to the byte count.
            // Example: three Chinese characters in UTF-8 give 9 bytes.
            byte[] postBytes = encode.GetBytes(pars);
            req.ContentLength = postBytes.Length;

            HttpWebResponse response;

            using (Stream reqStream = req.GetRequestStream())
            {
                reqStream.Write(postBytes, 0, postBytes.Length);
                reqStream.Close();
            }

            try
            {
                response = (HttpWebResponse)req.GetResponse();
                Stream stream = response.GetResponseStream();
            }
            catch (WebException re)
            {
                // A WebException that carries a response, such as an HTTP 500, still yields that
                // response, so its body is returned like a normal one.
                response = (HttpWebResponse)re.Response;
            }


            // The encoding used for the request body also decodes the reply.
            using (StreamReader sr = new StreamReader(response.GetResponseStream(), encode))
            {
                returnValue = sr.ReadToEnd();
            }

            return returnValue;
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="URL"></param>
        /// <returns></returns>

        public static string SendRequest(string url, ref string msg)
        {
            string lngResult = "";
            try
            {
                //创建Web访问对象
                HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(url);

                //得到请求符与请求方式，如get/post
                myRequest.Method = "GET";

                //获取Web请求内容类型
                myRequest.ContentType = "text/html;charset=GB2312";
                myRequest.Proxy = null;

                // The shopAdminId header is added only when VsersionSet equals this exact mode
                // string.
                if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS")
                {
                    myRequest.Headers.Add("shopAdminId", Km_BalanceParm.merchanId);
                }

                //获取和发送Web请求内容类型
                HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();

                //输出指定的链接的Text/Html
                System.IO.Stream RecevieStream = myResponse.GetResponseStream();

                //字节对象转换。以便实行对Web输出数据的操作
                System.IO.StreamReader sr = new System.IO.StreamReader(RecevieStream, System.Text.Encoding.UTF8);
              
                
                // Read as UTF-8, even though the request declares a GB2312 content type.
                lngResult = sr.ReadToEnd();
  

                sr.Close();
                RecevieStream.Close();
            }
            catch (Exception ex)
            {
                // On any failure the URL and message are logged, msg receives the message and ""
                // is returned, so callers must check msg to tell an error from an empty body.
                Km_Log.WriteLog("请求url:" + url);
                Km_Log.WriteLog("调用接口异常返回:" + ex.Message);
                msg = ex.Message;
                return "";
            }
            return lngResult;
        }

    }
}
