// Stand-in for the open-API gateway as a program, for the SDK's example:
//   mono SdkGateway.exe <folder> [callback body ...]
// It serves HTTPS on a free 127.0.0.1 port until it is stopped, and writes into <folder>: gateway.txt
// (domain, appId, appSecret and the app's keys openEPub, appDPriv, openVPub, appSPriv as key=value
// lines), gateway.crt (its certificate, PEM, for the trust store of the user running the SDK) and
// callback1.json, ... (the callback the gateway sends for each body given).
using System;
using System.IO;
using System.Threading;

namespace SdkGateway
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var gw = new GatewayStandIn();
            Directory.CreateDirectory(args[0]);
            File.WriteAllLines(Path.Combine(args[0], "gateway.txt"), new[] { "domain=" + gw.Domain, "appId=" + GatewayStandIn.AppId,
                "appSecret=" + GatewayStandIn.AppSecret, "openEPub=" + gw.OpenEPub, "appDPriv=" + gw.AppDPriv, "openVPub=" + gw.OpenVPub, "appSPriv=" + gw.AppSPriv });
            File.WriteAllText(Path.Combine(args[0], "gateway.crt"), "-----BEGIN CERTIFICATE-----\n"
                + Convert.ToBase64String(GatewayStandIn.Cert.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n");
            for (int i = 1; i < args.Length; i++) File.WriteAllText(Path.Combine(args[0], "callback" + i + ".json"), gw.Callback(args[i]));
            Console.WriteLine(gw.Domain);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
