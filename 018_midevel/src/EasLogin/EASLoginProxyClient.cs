using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace midevel.EasLogin {
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="login", WrapperNamespace="http://login.webservice.bos.kingdee.com", IsWrapped=true)]
public class loginRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
    public string userName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
    public string password;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
    public string slnName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
    public string dcName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=4)]
    public string language;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=5)]
    public int dbType;
    
    public loginRequest() {
    }
    
    public loginRequest(string userName, string password, string slnName, string dcName, string language, int dbType) {
        this.userName = userName;
        this.password = password;
        this.slnName = slnName;
        this.dcName = dcName;
        this.language = language;
        this.dbType = dbType;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="login", WrapperNamespace="http://login.webservice.bos.kingdee.com", IsWrapped=true)]
public class loginRequest1 {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
    public string userName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
    public string password;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
    public string slnName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
    public string dcName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=4)]
    public string language;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=5)]
    public int dbType;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=6)]
    public string authPattern;
    
    public loginRequest1() {
    }
    
    public loginRequest1(string userName, string password, string slnName, string dcName, string language, int dbType, string authPattern) {
        this.userName = userName;
        this.password = password;
        this.slnName = slnName;
        this.dcName = dcName;
        this.language = language;
        this.dbType = dbType;
        this.authPattern = authPattern;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="login", WrapperNamespace="http://login.webservice.bos.kingdee.com", IsWrapped=true)]
public class loginRequest2 {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
    public string userName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
    public string password;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
    public string slnName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
    public string dcName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=4)]
    public string language;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=5)]
    public int dbType;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=6)]
    public string authPattern;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=7)]
    public int isEncodePwd;
    
    public loginRequest2() {
    }
    
    public loginRequest2(string userName, string password, string slnName, string dcName, string language, int dbType, string authPattern, int isEncodePwd) {
        this.userName = userName;
        this.password = password;
        this.slnName = slnName;
        this.dcName = dcName;
        this.language = language;
        this.dbType = dbType;
        this.authPattern = authPattern;
        this.isEncodePwd = isEncodePwd;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="logout", WrapperNamespace="http://login.webservice.bos.kingdee.com", IsWrapped=true)]
public class logoutRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
    public string userName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
    public string slnName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
    public string dcName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
    public string language;
    
    public logoutRequest() {
    }
    
    public logoutRequest(string userName, string slnName, string dcName, string language) {
        this.userName = userName;
        this.slnName = slnName;
        this.dcName = dcName;
        this.language = language;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
[System.ServiceModel.MessageContractAttribute(WrapperName="loginByLtpaToken", WrapperNamespace="http://login.webservice.bos.kingdee.com", IsWrapped=true)]
public class loginByLtpaTokenRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
    public string userName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
    public string ltpaToken;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
    public string slnName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
    public string dcName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=4)]
    public string language;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=5)]
    public int dbType;
    
    public loginByLtpaTokenRequest() {
    }
    
    public loginByLtpaTokenRequest(string userName, string ltpaToken, string slnName, string dcName, string language, int dbType) {
        this.userName = userName;
        this.ltpaToken = ltpaToken;
        this.slnName = slnName;
        this.dcName = dcName;
        this.language = language;
        this.dbType = dbType;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public class EASLoginProxyClient : System.ServiceModel.ClientBase<EASLoginProxy>, EASLoginProxy {
    
    public EASLoginProxyClient() {
    }
    
    public EASLoginProxyClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public EASLoginProxyClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public EASLoginProxyClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public EASLoginProxyClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    loginResponse EASLoginProxy.login(loginRequest request) {
        return base.Channel.login(request);
    }
    
    public WSContext login(string userName, string password, string slnName, string dcName, string language, int dbType) {
        loginRequest inValue = new loginRequest();
        inValue.userName = userName;
        inValue.password = password;
        inValue.slnName = slnName;
        inValue.dcName = dcName;
        inValue.language = language;
        inValue.dbType = dbType;
        loginResponse retVal = ((EASLoginProxy)(this)).login(inValue);
        return retVal.loginReturn;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    loginResponse1 EASLoginProxy.login1(loginRequest1 request) {
        return base.Channel.login1(request);
    }
    
    public WSContext login1(string userName, string password, string slnName, string dcName, string language, int dbType, string authPattern) {
        loginRequest1 inValue = new loginRequest1();
        inValue.userName = userName;
        inValue.password = password;
        inValue.slnName = slnName;
        inValue.dcName = dcName;
        inValue.language = language;
        inValue.dbType = dbType;
        inValue.authPattern = authPattern;
        loginResponse1 retVal = ((EASLoginProxy)(this)).login1(inValue);
        return retVal.loginReturn;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    loginResponse2 EASLoginProxy.login2(loginRequest2 request) {
        return base.Channel.login2(request);
    }
    
    public WSContext login2(string userName, string password, string slnName, string dcName, string language, int dbType, string authPattern, int isEncodePwd) {
        loginRequest2 inValue = new loginRequest2();
        inValue.userName = userName;
        inValue.password = password;
        inValue.slnName = slnName;
        inValue.dcName = dcName;
        inValue.language = language;
        inValue.dbType = dbType;
        inValue.authPattern = authPattern;
        inValue.isEncodePwd = isEncodePwd;
        loginResponse2 retVal = ((EASLoginProxy)(this)).login2(inValue);
        return retVal.loginReturn;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    logoutResponse EASLoginProxy.logout(logoutRequest request) {
        return base.Channel.logout(request);
    }
    
    public bool logout(string userName, string slnName, string dcName, string language) {
        logoutRequest inValue = new logoutRequest();
        inValue.userName = userName;
        inValue.slnName = slnName;
        inValue.dcName = dcName;
        inValue.language = language;
        logoutResponse retVal = ((EASLoginProxy)(this)).logout(inValue);
        return retVal.logoutReturn;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    loginByLtpaTokenResponse EASLoginProxy.loginByLtpaToken(loginByLtpaTokenRequest request) {
        return base.Channel.loginByLtpaToken(request);
    }
    
    public WSContext loginByLtpaToken(string userName, string ltpaToken, string slnName, string dcName, string language, int dbType) {
        loginByLtpaTokenRequest inValue = new loginByLtpaTokenRequest();
        inValue.userName = userName;
        inValue.ltpaToken = ltpaToken;
        inValue.slnName = slnName;
        inValue.dcName = dcName;
        inValue.language = language;
        inValue.dbType = dbType;
        loginByLtpaTokenResponse retVal = ((EASLoginProxy)(this)).loginByLtpaToken(inValue);
        return retVal.loginByLtpaTokenReturn;
    }
}
}
