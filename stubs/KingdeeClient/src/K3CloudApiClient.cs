// Stand-in for Kingdee.BOS.WebApi.Client.K3CloudApiClient (Kingdee's K3 Cloud Web API client DLL,
// not served by any registry). Only the members 018 calls. The real sign-in service cannot be had,
// so ValidateLogin always refuses and BatchSave answers that there is no session.
namespace Kingdee.BOS.WebApi.Client
{
    public class K3CloudApiClient
    {
        public string ServerUrl { get; }

        public K3CloudApiClient(string serverUrl) { ServerUrl = serverUrl; }

        /// <summary>Always refuses: LoginResultType 0.</summary>
        public string ValidateLogin(string acctId, string userName, string password, int lcid)
            => "{\"LoginResultType\":0,\"Message\":\"K3 Cloud sign-in is not available (stand-in)\"}";

        public string BatchSave(string formId, string data)
            => "{\"Result\":{\"ResponseStatus\":{\"IsSuccess\":false,\"Errors\":[{\"Message\":\"not logged in\"}]}}}";
    }
}
