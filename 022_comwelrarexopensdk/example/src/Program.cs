// The open-API SDK's example (022 WelrarexSdk): the caller's part and no more.
//   mono OpenSdkExample.exe <settings> call <service path> <version> <json body>
//   mono OpenSdkExample.exe <settings> callback <callback file>
// <settings> holds key=value lines: domain (the gateway's address), appId, appSecret and the keys
// openEPub, appDPriv, openVPub, appSPriv (hex), as the gateway stand-in writes them in gateway.txt.
using System;
using System.IO;
using System.Linq;
using com.welrarex.opensdk;
using com.welrarex.opensdk.exception;

namespace OpenSdkExample
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var s = File.ReadAllLines(args[0]).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
            try
            {
                WelrarexSdk sdk = WelrarexSdk.getInstance(s["appId"], s["appSecret"], s["openEPub"], s["appDPriv"], s["openVPub"], s["appSPriv"]);
                sdk.setDomainName(s["domain"]);
                if (args[1] == "callback")
                {
                    Console.WriteLine(sdk.getCallBackJson(File.ReadAllText(args[2])));
                    return 0;
                }
                WelrarexResponse response = sdk.call(args[2], new WelrarexRequest(args[4]), args[3]);
                java.util.Map body = response.getBody();
                if (response.getHeader().getReserve() == "errorResponse")
                {
                    Console.WriteLine("error " + body.get("respCode") + ": " + body.get("respMsg"));
                    return 1;
                }
                Console.WriteLine(response.getErrorCode() + " " + response.getErrorMsg());
                Console.WriteLine(com.alibaba.fastjson.JSON.toJSONString(body));
                return 0;
            }
            catch (WelrarexApiException e)
            {
                Console.WriteLine("error " + e.getErrorCode() + ": " + e.getErrorMsg());
                return 1;
            }
        }
    }
}
