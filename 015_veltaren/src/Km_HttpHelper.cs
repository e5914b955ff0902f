/*
 * Sends HTTP requests for the rest of the program by three routes and returns the response body as
 * a string, reporting failures through a ref message, the log or a message box instead of
 * throwing. SendRequest and SendPost use HttpWebRequest, and SendRequest picks its protocol and
 * character set from Km_BalanceParm.VsersionSet. HttpByC makes a one-shot native call into
 * HttpHelper_un.dll. When VsersionSet is "BALANCETOOLDIR:XLS", HttpByC_Other runs instead: it
 * builds a request handle, adds a header and a body, and executes it. Both native routes copy the
 * returned native string into managed bytes, free the native memory, and decode the bytes as UTF-8
 * or GB2312.
 */
using System;
using System.Windows.Forms; 
using System.Runtime.InteropServices;
using System.Net;
using System.IO;
using Km_ProxyBalance;
using System.Text;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace veltaren
{
    public class Km_HttpHelper
    {
        #region ***C++返回数据 由于有编码不一致问题所有C++ LIB无法使用直接返回字符串的方法 使用内存间接返回***

        /// <summary>
        /// Returns 0 on success and hands back a native buffer through jsout, which the caller
        /// releases with FreeMemory after copying it.
        /// </summary>
        [DllImport("HttpHelper_un.dll")]
        private static extern Int32 SendHttpRequest(string szMethod, string szUrl, string szContentType,
            Int32 timeout, string szIn, out IntPtr jsout);

        [DllImport("HttpHelper_un.dll")]
        private static extern Int32 FreeMemory(IntPtr pData);

        /// <summary>
        /// Copies bytes from a native string into a managed array; StringLen is used to size that
        /// array before the native buffer is freed.
        /// </summary>
        [DllImport("StringHelper_un.dll")]
        private static extern Int32 StringCopy(byte[] bytest, int size, IntPtr szSrc, int plSize);

        [DllImport("StringHelper_un.dll")]
        private static extern Int32 StringUtf8ToAsciiEx(IntPtr utf8, long size, IntPtr ansi, ref long plSize);

        /// <summary>
        /// Binds StringHelper_un.dll's FreeMemory under another name so it does not clash with the
        /// HttpHelper_un.dll import.
        /// </summary>
        [DllImport("StringHelper_un.dll", EntryPoint = "FreeMemory")]
        private static extern Int32 FreeMemorys(IntPtr pData);

        [DllImport("StringHelper_un.dll")]
        private static extern Int32 StringLen(IntPtr pData);



        #endregion

        #region ***http调用 n.dll***
        /// <summary>
        /// Returns a handle that AppendHeaderField, SetBody and ExecuteRequest take as their first
        /// argument.
        /// </summary>
        [DllImport("HttpHelper_un.dll")]
        private static extern IntPtr CreateHttpRequest(string szMethod, string szUrl);

        [DllImport("HttpHelper_un.dll")]
        private static extern Int32 AppendField(IntPtr hHttpReq, string szKey, string szValue);

        [DllImport("HttpHelper_un.dll")]
        private static extern Int32 AppendHeaderField(IntPtr hHttpReq, string szKey, string szValue);
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="hHttpReq"></param>
        /// <param name="szBody"></param>
        /// <returns></returns>
        [DllImport("HttpHelper_un.dll")]
        private static extern Int32 SetBody(IntPtr hHttpReq, string szBody);



        /// <summary>
        /// Returns 0 on success; the response text comes back through szRes and is released with
        /// FreeMemory_un, which is HttpHelper_un.dll's FreeMemory under another name.
        /// </summary>
        [DllImport("HttpHelper_un.dll")]
        private static extern Int32 ExecuteRequest(IntPtr hHttpReq, Int32 ulTimeOut, out long plHttpCode, out IntPtr szRes);


        [DllImport("HttpHelper_un.dll", EntryPoint = "FreeMemory")]
        private static extern Int32 FreeMemory_un(IntPtr pData);


        #endregion
        /// <summary>
        /// Sends a GET and returns the body, or returns an empty string with msg set and logged
        /// when anything throws.
        /// </summary>
        public static string SendRequest(string url, ref string msg)
        {
            string result = "";
            try
            {
                if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "YY")
                {
                    // ServicePointManager settings are process-wide, so they also apply to every
                    // later HttpWebRequest in the program, SendPost included.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    //使用回调方法进行证书验证
                    ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)ValidateServerCertificate;

                    HttpWebRequest hp = WebRequest.Create(url) as HttpWebRequest;

                    hp.Method = "GET";
                    hp.ContentType = "text/html;charset=UTF-8";

                    HttpWebResponse res = (HttpWebResponse)hp.GetResponse();

                    Stream resStream = res.GetResponseStream();

                    // The body is decoded as UTF-8 on this branch and as GB2312 on the other,
                    // whatever charset the response headers declare.
                    StreamReader read = new StreamReader(resStream, Encoding.GetEncoding("UTF-8"));
                    result = read.ReadToEnd();

                    read.Close();
                    resStream.Close();

                }
                else
                {

                    HttpWebRequest hp = WebRequest.Create(url) as HttpWebRequest;
                    hp.Method = "GET";
                    hp.ContentType = "text/html;charset=GB2312";

                    HttpWebResponse res = (HttpWebResponse)hp.GetResponse();
                    Stream resStream = res.GetResponseStream();
                    StreamReader read = new StreamReader(resStream, Encoding.GetEncoding("GB2312"));
                    result = read.ReadToEnd();

                    read.Close();
                    resStream.Close();
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Km_Log.WriteLog("请求返回异常:" + msg);
            }
            return result;
        }
 

        /// <summary>
        /// httppost
        /// </summary>
        /// <param name="url"></param>
        /// <param name="method"></param>
        /// <param name="postData"></param>
        /// <param name="contentType"></param>
        /// <returns></returns>
        public static string SendPost(string url,string method,string postData,string contentType)
        {
            // Errors while sending show one message box and return an empty string; errors while
            // reading the body show another and return result as it stands, normally empty.
            string result = "";
            HttpWebResponse Response;
            try
            {
                HttpWebRequest httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                httpWebRequest.ContentType = contentType;
                httpWebRequest.Method = method;
                // 300000 ms, so a request can wait up to five minutes.
                httpWebRequest.Timeout = 300000;
                // The body is always encoded as UTF-8 and ContentLength is set to its byte count,
                // so three Chinese characters count as 9 bytes.
                byte[] RequestBytes = Encoding.UTF8.GetBytes(postData);
                httpWebRequest.ContentLength = RequestBytes.Length;
                Stream stream = httpWebRequest.GetRequestStream();
                stream.Write(RequestBytes, 0, RequestBytes.Length);
                stream.Close();
                Response = (HttpWebResponse)httpWebRequest.GetResponse();
                
            }
            catch(Exception ex)
            {
                MessageBox.Show("请求异常！" + ex.Message);
                return "";
            } 
            try
            {
                // Encoding.Default is the system ANSI code page on .NET Framework, so the reply is
                // decoded that way whatever contentType was sent.
                using (StreamReader streamReader = new StreamReader(Response.GetResponseStream(), Encoding.Default))
                {
                    result = streamReader.ReadToEnd();
                    Response.Close();
                }
            }
            catch
            {
                MessageBox.Show("获取返回值异常！");
            }
           
            
            return result;
        }

      
        private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Accepts the server certificate only when no SSL policy error is reported.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// 调用C模块访问外部
        /// </summary>
        /// <param name="Method"></param>
        /// <param name="Url"></param>
        /// <param name="ContentType"></param>
        /// <param name="Timeout"></param>
        /// <param name="InData"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static string HttpByC(string Method,string Url,string ContentType,Int32 Timeout,string InData,
            ref string msg)
        {
              // The route is chosen on each call from VsersionSet: the XLS setting goes to the
              // handle-based route, and every other value uses the one-shot native call.
              string jsontemp = "";
            if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS")
            {
                jsontemp = HttpByC_Other(Method, Url, ContentType, Timeout,InData, ref msg);
                return jsontemp;
            }
            Km_Log.WriteLog(string.Format("请求发起 Url:{0}  Method:{1} ContentType{2} Timeout{3} \n Indata-->{4}",
                Url, Method, ContentType, Timeout,InData));
            // msg is reset, so a non-empty value after return means this call failed.
            msg = "";
                
            try
            {
            
                IntPtr pTemp = new IntPtr(0);
                Int32 iLength = 0;
                StringBuilder sbUtf8 = new StringBuilder();
                Int32 ily = SendHttpRequest(Method, Url, ContentType, Timeout, InData, out pTemp);
                
                if (ily == 0)
                {
                   
                    // The length is measured before copying so the managed array fits the native
                    // string; the buffer is freed right after, so pTemp must not be used again.
                    iLength = StringLen(pTemp);
                    byte[] bbbb = new byte[iLength];
                    StringCopy(bbbb, iLength + 1, pTemp, iLength);

                    FreeMemory(pTemp);
 
                    string ResJSON = Encoding.UTF8.GetString(bbbb);
                    // The bytes are first read as UTF-8 and decoded again as GB2312 only when that
                    // text declares encoding="GB2312", as an XML prolog would; JSON and other
                    // bodies stay UTF-8.
                    if (ResJSON.Contains("encoding=\"GB2312\""))
                    {
                        ResJSON = Encoding.GetEncoding("GB2312").GetString(bbbb);
                    }
                    jsontemp = ResJSON;
                }
                else
                {
                    // A non-zero native result is recorded in msg along with its code, and an
                    // empty string is returned.
                    msg = "返回码:" + ily.ToString();
                    Km_Log.WriteLog("请求结果异常:" + msg);
                }
                 
            }
            catch (Exception ex)
            {
                msg = "请求异常:" + ex.Message;
                Km_Log.WriteLog(msg);
            }
            return jsontemp;
            
        }

#region
        /// <summary>
        /// 调用C模块访问外部
        /// </summary>
        /// <param name="Method"></param>
        /// <param name="Url"></param>
        /// <param name="ContentType"></param>
        /// <param name="Timeout"></param>
        /// <param name="InData"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static string HttpByC_Other(string Method, string Url, string ContentType, Int32 Timeout, string InData,
            ref string msg)
        {
             
            Km_Log.WriteLog(string.Format("请求发起 Url:{0}  Method:{1} ContentType:{2} Timeout{3} \n Indata-->{4}",
                Url, Method, ContentType, Timeout, InData));
            msg = "";
            string jsontemp = ""; //由C独立操作字符串返回
            try
            {
                Int32 ily = 0;
                IntPtr pTemp = new IntPtr(0);
                Int32 iLength = 0;

                long plHttpCode = 0;
                IntPtr szRes = new IntPtr(0);

                IntPtr hHttpReq = new IntPtr(0);

                // The handle is built in order: the shopAdminId header, Content-Type for POST, the
                // body if there is one, and then ExecuteRequest.
                hHttpReq = CreateHttpRequest(Method, Url);
                // Every request carries Km_BalanceParm.merchanId in the shopAdminId header.
                ily = AppendHeaderField(hHttpReq, "shopAdminId", Km_BalanceParm.merchanId);
                // A failed step is logged and recorded in msg, but the request still goes ahead; a
                // later failure overwrites msg, so only the last one is reported.
                if (ily !=0)
                {
                    msg = "设置header处理失败:" + ily.ToString();
                    Km_Log.WriteLog("请求结果异常:" + msg);
                }
                // Content-Type is sent only for POST, while SetBody runs for any method whenever
                // InData has text.
                if ( Method == "POST" )//指定请求类型
                    ily = AppendHeaderField(hHttpReq, "Content-Type", ContentType);
                // InData must not be null, because Length is read directly; an empty string skips
                // SetBody.
                if (InData.Length  > 0)//HTTP支持GET无serbody 要基于"string"[HttpPost]类型
                {
                    ily = SetBody(hHttpReq, InData); //设置POST内容信息

                    if (ily != 0)
                    {
                        msg = "设置body处理失败:" + ily.ToString();
                        Km_Log.WriteLog("请求结果异常:" + msg);
                    }
                }
                  
                ily = ExecuteRequest(hHttpReq, Timeout, out plHttpCode, out szRes);

                if (ily !=0)
                {
                    msg = "执行请求失败:" + ily.ToString();
                    Km_Log.WriteLog(msg);
                }
                   
                    // szRes is measured, copied and freed in the same way as in HttpByC, but with
                    // this DLL's FreeMemory_un.
                    iLength = StringLen(szRes);
                    byte[] bbbb = new byte[iLength];
                    StringCopy(bbbb, iLength + 1, szRes, iLength);

                    FreeMemory_un(szRes);
                    //C版返回方式 直接将utf8字符串进行输出(与windowslib返回不一定) 
                    string ResJSON = Encoding.UTF8.GetString(bbbb);
                    if (ResJSON.Contains("encoding=\"GB2312\""))
                    {
                        ResJSON = Encoding.GetEncoding("GB2312").GetString(bbbb);
                    }
                    jsontemp = ResJSON;

                 
            }
            catch (Exception ex)
            {
                msg = "请求异常:" + ex.Message;
                Km_Log.WriteLog(msg);
            }
            return jsontemp;

        }
  #endregion
    }
}
