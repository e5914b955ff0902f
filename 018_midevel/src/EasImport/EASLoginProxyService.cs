#pragma warning disable 1591

namespace midevel.EasImport {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    /// <summary>
    /// EAS login service proxy (RPC/encoded), the counterpart of WSGLWebServiceFacadeSrvProxyService
    /// that Data1 calls: login hands out the session that importVoucher sends in its header.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="EASLoginSoapBinding", Namespace="http://login.webservice.bos.kingdee.com")]
    public class EASLoginProxyService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public EASLoginProxyService(string url) {
            this.Url = url;
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://login.webservice.bos.kingdee.com", ResponseNamespace="http://login.webservice.bos.kingdee.com")]
        [return: System.Xml.Serialization.SoapElementAttribute("loginReturn")]
        public WSContext login(string userName, string password, string slnName, string dcName, string language, int dbType, string authPattern) {
            object[] results = this.Invoke("login", new object[] {
                        userName,
                        password,
                        slnName,
                        dcName,
                        language,
                        dbType,
                        authPattern});
            return ((WSContext)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://login.webservice.bos.kingdee.com", ResponseNamespace="http://login.webservice.bos.kingdee.com")]
        [return: System.Xml.Serialization.SoapElementAttribute("logoutReturn")]
        public bool logout(string userName, string slnName, string dcName, string language) {
            object[] results = this.Invoke("logout", new object[] {
                        userName,
                        slnName,
                        dcName,
                        language});
            return ((bool)(results[0]));
        }
    }
    
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://login.webservice.bos.kingdee.com")]
    public class WSContext {
        
        public string sessionId;
        
        public string userName;
    }
}

#pragma warning restore 1591
