using System;
using System.IO;
using System.Net;
using System.Text;

namespace midevel
{
    /// <summary>HTTP calls of the finance interfaces and the cloud-config client (UTF-8 bodies).</summary>
    public class RequestHelper
    {
        /// <summary>Sends data with the given method and content type; returns the reply body.</summary>
        public string SendDataByPost(string url, string data, string method, string contentType, string accept, int timeout)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = method.ToUpper();
            req.ContentType = contentType;
            req.Accept = accept;
            req.Timeout = timeout;
            return Send(req, data);
        }

        public string SendPostKingDee(string url, string data, string method, string contentType, string accept, string token)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = method.ToUpper();
            req.ContentType = contentType;
            req.Accept = accept;
            if (!string.IsNullOrEmpty(token)) { req.Headers.Add("Authorization", token); }
            return Send(req, data);
        }

        /// <summary>POSTs a JSON (or XML) body; returns the reply body.</summary>
        public string Post(string url, string body)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "POST";
            req.ContentType = body.TrimStart().StartsWith("<") ? "text/xml;charset=utf-8" : "application/json;charset=utf-8";
            return Send(req, body);
        }

        /// <summary>POSTs to T+ with the current app key and open token; reply = body or error text.</summary>
        public void PostYongy(string url, string data, string contentType, ref string reply)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "POST";
                req.ContentType = contentType;
                req.Headers.Add("appKey", MideVelParm.YongyAppkey);
                req.Headers.Add("appSecret", MideVelParm.YongyAppsecret);
                req.Headers.Add("openToken", MideVelParm.YongyOpenToken);
                reply = Send(req, data);
            }
            catch (Exception ex)
            {
                reply = ex.Message;
            }
        }

        /// <summary>Returns the reply body; err is "" on success, else the error text.</summary>
        public static string HttpByC_Other(string method, string url, string contentType, int timeout, string data, ref string err)
        {
            err = "";
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = method;
                req.ContentType = contentType;
                req.Timeout = timeout;
                return Send(req, data);
            }
            catch (Exception ex)
            {
                err = ex.Message;
                return "";
            }
        }

        private static string Send(HttpWebRequest req, string data)
        {
            if (data != null && req.Method != "GET")
            {
                byte[] bytes = Encoding.UTF8.GetBytes(data);
                req.ContentLength = bytes.Length;
                using (Stream s = req.GetRequestStream()) { s.Write(bytes, 0, bytes.Length); }
            }
            using (WebResponse resp = req.GetResponse())
            using (StreamReader sr = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
