using System.ServiceModel;

namespace midevel.EasLogin {
    /// <summary>Service contract and reply messages of the WCF client EASLoginProxyClient (the
    /// RPC-style EAS login service; the program itself logs in through EasImport.EASLoginProxyService).</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://login.webservice.bos.kingdee.com", ConfigurationName="EASLoginProxy")]
    public interface EASLoginProxy {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        loginResponse login(loginRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*", Name="login")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        loginResponse1 login1(loginRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*", Name="login")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        loginResponse2 login2(loginRequest2 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        logoutResponse logout(logoutRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        loginByLtpaTokenResponse loginByLtpaToken(loginByLtpaTokenRequest request);
    }
    
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://login.webservice.bos.kingdee.com")]
    public class WSContext {
        public string sessionId;
        public string userName;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="loginResponse", WrapperNamespace="http://login.webservice.bos.kingdee.com", IsWrapped=true)]
    public class loginResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public WSContext loginReturn;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="loginResponse", WrapperNamespace="http://login.webservice.bos.kingdee.com", IsWrapped=true)]
    public class loginResponse1 {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public WSContext loginReturn;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="loginResponse", WrapperNamespace="http://login.webservice.bos.kingdee.com", IsWrapped=true)]
    public class loginResponse2 {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public WSContext loginReturn;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="logoutResponse", WrapperNamespace="http://login.webservice.bos.kingdee.com", IsWrapped=true)]
    public class logoutResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public bool logoutReturn;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="loginByLtpaTokenResponse", WrapperNamespace="http://login.webservice.bos.kingdee.com", IsWrapped=true)]
    public class loginByLtpaTokenResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public WSContext loginByLtpaTokenReturn;
    }
}
