/*
 * Logs in to a remote voucher web service and imports general-ledger vouchers through generated
 * SOAP proxies. Login builds the login proxy from host and port, keeps the credentials and returns
 * the session ID. DoVoucherImport then builds a second proxy on the same host and sends the
 * vouchers with a header carrying the given session value and the shared cookie container. It logs
 * out through the proxy that Login stored, so Login must run first on the same instance. Failures
 * come back as a single coded result string.
 */
using midevel.GalreBex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace midevel.EasImport
{
    public class Data1
    {
        /// <summary>
        /// Static, so every Data1 instance and both proxies share one cookie jar, and the session
        /// cookie set at login goes out with the import call.
        /// </summary>
        public static CookieContainer cookies = new CookieContainer();
        EASLoginProxyService easLoginService;
        private string loginUser, loginSlnName, loginDcName, loginLanguage;

        public string Login(string url, string port, string user, string password, string slnName, string dcName, string language, int dbType, string authPattern)
        {
            string wsdataURL = "http://" + url + ":" + port + "/ormrpc/services/EASLogin";
            easLoginService = new EASLoginProxyService(wsdataURL);
            // This ServicePointManager setting is process-wide, so it affects every HTTP request
            // the application makes after it.
            System.Net.ServicePointManager.Expect100Continue = false; //解决（基础连接已经关闭: 接收时发生错误）
            easLoginService.CookieContainer = cookies;
            WSContext wsContext = easLoginService.login(user, password, slnName, dcName, language, dbType, authPattern);
            loginUser = user; loginSlnName = slnName; loginDcName = dcName; loginLanguage = language;
            // A null session ID from the service becomes an empty string, so callers check for ""
            // rather than null.
            string sessionId = wsContext.sessionId == null ? "" : wsContext.sessionId.ToString();
            string userName = wsContext.userName == null ? "" : wsContext.userName.ToString();

            return sessionId;
        }

        public String[] DoVoucherImport(List<WSWSVoucher> voucherList, string url, string port, string UserName)
        {
            string wsdataURL = "http://" + url + ":" + port + "/ormrpc/services/WSGLWebServiceFacade";
            WSGLWebServiceFacadeSrvProxyService wsService = new WSGLWebServiceFacadeSrvProxyService(wsdataURL);
            string[] result = new string[] { };
            MySoapHeader msh = new MySoapHeader();
            // The value passed as UserName is what goes into the header's SessionId element.
            msh.SessionId = UserName;
            wsService.soapHeader = msh;
            wsService.CookieContainer = Data1.cookies;
            try
            {
                result = wsService.importVoucher(voucherList.ToArray(), 0, 0, 0);
                // Once the import has succeeded, a failed logout is ignored and the import result
                // is still returned.
                try { easLoginService.logout(loginUser, loginSlnName, loginDcName, loginLanguage); } catch (Exception) { return result; }
            }
            catch (Exception ex)
            {
                // On failure the caller gets one string made of the exception text between fixed
                // code fields separated by "||"; the logout that follows has no guard, so an
                // exception from it reaches the caller.
                result = new string[] { "-0001||" + ex.ToString() + "||0||0||0||00" };
                easLoginService.logout(loginUser, loginSlnName, loginDcName, loginLanguage);
            }
            return result;
        }
    }

    public class MySoapHeader : SoapHeader
    {
        string sessionId = "";

        /// <summary>
        /// The empty namespace collection is created here so the xmlns property is never null when
        /// the header is serialized.
        /// </summary>
        public MySoapHeader()
        {
            this.xmlns = new XmlSerializerNamespaces();
        }

        /// <summary>
        /// The session ID is serialized as an element in the service's login namespace rather than
        /// the header's default namespace.
        /// </summary>
        [XmlElement(Namespace = "http://login.webservice.bos.kingdee.com/")]
        public string SessionId
        {
            get
            {
                return this.sessionId;
            }
            set
            {
                this.sessionId = value;
            }
        }
        /// <summary>
        /// With XmlNamespaceDeclarations, XmlSerializer writes the prefixes held in this collection
        /// as namespace declarations on the header element.
        /// </summary>
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns { get; set; }
    }

}
