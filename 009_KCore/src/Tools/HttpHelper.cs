/*
 * Static helpers that send HTTP GET and POST requests synchronously by blocking on the async
 * HttpClient calls. Each returns either whether the status code was a success or the response body
 * deserialized from JSON with Newtonsoft.Json. Before any request to a URL beginning with "https",
 * a method first sets the process-wide ServicePointManager protocol list through UseTlsProtocols.
 * Exceptions, non-success statuses and bodies not read in time come back as false or default(T)
 * and are not thrown.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace K.Core.Tools
{
    public class HttpHelper
    {
        /// <summary>
        /// post 接口数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="url"></param>
        /// <param name="sendData"></param>
        /// <param name="iWaitTime"></param>
        /// <returns></returns>
        public static T PostResponse<T>(string url, Dictionary<string, string> sendData, int iWaitTime = 3000) where T : class, new()
        {
            // A null url makes StartsWith throw, and that exception, like network or JSON errors,
            // ends in the catch and returns default(T), which is null because T is constrained to
            // class.
            try
            {
                // The check is case-sensitive, so a URL starting with "HTTPS" skips the protocol
                // setting.
                if (url.StartsWith("https"))
                {
                    UseTlsProtocols();//强制使用Tls协议 
                }
                // Each dictionary entry becomes its own multipart form-data part, and a null
                // dictionary posts an empty multipart body.
                MultipartFormDataContent content = new MultipartFormDataContent();
                if (sendData != null)
                {
                    foreach (string key in sendData.Keys)
                    {
                        // Part names are the lower-cased keys, so keys differing only in case
                        // produce parts with the same name.
                        content.Add(new StringContent(sendData[key]), key.ToLower());
                    }
                }
                HttpClient client = new HttpClient();
                // Blocking on Result waits for the response with no iWaitTime limit; that limit
                // applies only to reading the body below.
                var result = client.PostAsync(url, content).Result;
                if (result != null && result.IsSuccessStatusCode)
                {
                    Task<string> htmlTask = result.Content.ReadAsStringAsync();
                    // Wait returns false when the body is not read within iWaitTime milliseconds
                    // (3000 by default), and the method then gives up with default(T).
                    if (!htmlTask.Wait(iWaitTime))
                    {
                        return default(T);
                    }
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(htmlTask.Result);
                }
                else
                {
                    return default(T);
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// post接口数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="sendData"></param>
        /// <returns></returns>
        public static bool PostResponse(string url, Dictionary<string, string> sendData)
        {
            try
            {
                if (url.StartsWith("https"))
                {
                    UseTlsProtocols();//强制使用Tls协议 
                }
                // This overload sends a URL-encoded form body built by GetParameter rather than a
                // multipart body.
                var content = new StringContent(GetParameter(sendData));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                HttpClient httpClient = new HttpClient();
                var message = httpClient.PostAsync(url, content).Result;//将body放入请求体中
                // Only the status code is checked; the response body is never read.
                return message.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// get 数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="url"></param>
        /// <param name="iWaitTime"></param>
        /// <returns></returns>
        public static T GetResponse<T>(string url, int iWaitTime = 3000)
        {
            try
            {
                if (url.StartsWith("https"))
                {
                    UseTlsProtocols();//强制使用Tls协议 
                }
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // With ResponseContentRead, the GetAsync task completes only after the whole body
                // has been buffered.
                var result = client.GetAsync(url, HttpCompletionOption.ResponseContentRead).Result;
                if (result != null && result.IsSuccessStatusCode)
                {
                    Task<string> htmlTask = result.Content.ReadAsStringAsync();
                    if (!htmlTask.Wait(iWaitTime))
                    {
                        return default(T);
                    }
                    // T has no class constraint here, so for a value type such as int a failure
                    // returns 0, which looks the same as a parsed 0.
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(htmlTask.Result);
                }
                else
                {
                    return default(T);
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// get接口
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static bool GetResponse(string url)
        {
            try
            {
                if (url.StartsWith("https"))
                {
                    UseTlsProtocols();//强制使用Tls协议 
                }
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                var result = client.GetAsync(url, HttpCompletionOption.ResponseContentRead).Result;
                return result.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 启用Tls1.0/1.1/1.2协议
        /// </summary>
        private static void UseTlsProtocols()
        {
            // The assignment replaces the previous process-wide value rather than adding to it.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                | System.Net.SecurityProtocolType.Tls11
                | System.Net.SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// Joins the entries as key=value pairs with '&amp;', lower-casing keys and inserting keys
        /// and values without URL encoding; for example {"Name":"a","Id":"1"} gives
        /// "name=a&amp;id=1", in dictionary enumeration order.
        /// </summary>
        public static string GetParameter(Dictionary<string, string> dic)
        {
            if (dic == null)
            {
                // A null dictionary gives an empty string, so the caller posts an empty body.
                return string.Empty;
            }
            StringBuilder builder = new StringBuilder();
            // The counter only marks whether a pair has been written yet, so '&' goes before every
            // pair except the first.
            int i = 0;
            foreach (string key in dic?.Keys)
            {
                if (i > 0)
                {
                    builder.AppendFormat("&{0}={1}", key.ToLower(), dic[key]);
                }
                else
                {
                    builder.AppendFormat("{0}={1}", key.ToLower(), dic[key]);
                }
                i++;
            }
            return builder.ToString();
        }
    }
}
