// Stands in for the open-API gateway the SDK (021/022) posts to; Program.cs runs it as a program.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;

namespace SdkGateway
{
    /// <summary>
    /// Stand-in for the open-API gateway over HTTPS on 127.0.0.1 (written on BouncyCastle, independently of the SDK):
    /// it checks the app, the SM2 signature and decrypts the SM4 body, then answers an echo signed with
    /// its openV key and encrypted to the app's appD key. It grants nothing: an unknown app gets an error code.
    /// While it runs, its own process trusts its self-signed certificate (and only that one) as its own CA:
    /// the tests call it in-process; the example's user trusts the certificate Program.cs writes.
    /// </summary>
    public sealed class GatewayStandIn : IDisposable
    {
        public const string AppId = "APP0001", AppSecret = "0123456789abcdef0123456789abcdef0123";
        static readonly ECDomainParameters Curve = new ECDomainParameters(GMNamedCurves.GetByName("sm2p256v1"));
        readonly AsymmetricCipherKeyPair openE = NewKey(), openV = NewKey(), appD = NewKey(), appS = NewKey();
        public static readonly X509Certificate2 Cert = SelfSigned();
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly RemoteCertificateValidationCallback trustedBefore = ServicePointManager.ServerCertificateValidationCallback;
        public readonly string Domain;
        public bool BreakReplySignature;
        public string LastRequestBody;

        public GatewayStandIn()
        {
            listener.Start();
            Domain = "https://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/open-gate";
            ServicePointManager.ServerCertificateValidationCallback = (s, c, chain, errors) => c != null && c.GetCertHashString() == Cert.Thumbprint;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        // Keys as the SDK takes them: public X||Y and private D, in hex.
        public string OpenEPub => Pub(openE); public string OpenVPub => Pub(openV);
        public string AppDPriv => Priv(appD); public string AppSPriv => Priv(appS);

        static AsymmetricCipherKeyPair NewKey()
        {
            var g = new ECKeyPairGenerator(); g.Init(new ECKeyGenerationParameters(Curve, new SecureRandom())); return g.GenerateKeyPair();
        }
        static string Pub(AsymmetricCipherKeyPair k) => Hex.ToHexString(((ECPublicKeyParameters)k.Public).Q.GetEncoded(false), 1, 64);
        static string Priv(AsymmetricCipherKeyPair k) => Hex.ToHexString(Org.BouncyCastle.Utilities.BigIntegers.AsUnsignedByteArray(32, ((ECPrivateKeyParameters)k.Private).D));

        static byte[] Sign(AsymmetricCipherKeyPair k, string text)
        {
            var s = new SM2Signer(PlainDsaEncoding.Instance); s.Init(true, new ParametersWithRandom(k.Private, new SecureRandom()));
            var b = Encoding.UTF8.GetBytes(text); s.BlockUpdate(b, 0, b.Length); return s.GenerateSignature();
        }
        static bool Verify(AsymmetricCipherKeyPair k, string text, string sigHex)
        {
            var s = new SM2Signer(PlainDsaEncoding.Instance); s.Init(false, k.Public);
            var b = Encoding.UTF8.GetBytes(text); s.BlockUpdate(b, 0, b.Length); return s.VerifySignature(Hex.Decode(sigHex));
        }
        // SM2 C1C2C3 with a 64-byte C1 (no 04 prefix), as the SDK writes it.
        static string Wrap(AsymmetricCipherKeyPair k, byte[] key)
        {
            var e = new SM2Engine(SM2Engine.Mode.C1C2C3); e.Init(true, new ParametersWithRandom(k.Public, new SecureRandom()));
            var c = e.ProcessBlock(key, 0, key.Length); return Hex.ToHexString(c, 1, c.Length - 1);
        }
        static byte[] Unwrap(AsymmetricCipherKeyPair k, string hex)
        {
            var c = Hex.Decode("04" + hex); var e = new SM2Engine(SM2Engine.Mode.C1C2C3); e.Init(false, k.Private); return e.ProcessBlock(c, 0, c.Length);
        }
        // SM4-ECB with zero padding up to the block (none when aligned); trailing zeros dropped on the way back.
        static byte[] Sm4(bool enc, byte[] key, byte[] data)
        {
            var d = new byte[(data.Length + 15) / 16 * 16]; Array.Copy(data, d, data.Length);
            var e = new SM4Engine(); e.Init(enc, new KeyParameter(key));
            for (int i = 0; i < d.Length; i += 16) e.ProcessBlock(d, i, d, i);
            int n = d.Length; if (!enc) while (n > 0 && d[n - 1] == 0) n--;
            Array.Resize(ref d, n); return d;
        }

        /// <summary>A callback as the gateway sends it: body encrypted to appD, header signed with openV.</summary>
        public string Callback(string json)
        {
            var key = new byte[16]; new SecureRandom().NextBytes(key);
            string body = Hex.ToHexString(Sm4(true, key, Encoding.UTF8.GetBytes(json))), requestId = "CB" + DateTime.Now.Ticks, time = DateTime.Now.ToString("yyyyMMddHHmmss");
            var header = new JObject { ["appId"] = AppId, ["requestId"] = requestId, ["requestTime"] = time, ["fmPwdKey"] = Wrap(appD, key),
                ["signData"] = Hex.ToHexString(Sign(openV, AppId + requestId + AppSecret + time + body)) };
            return new JObject { ["header"] = header, ["body"] = body }.ToString();
        }

        // A self-signed RSA certificate for CN=127.0.0.1, loaded with its private key from an in-memory PKCS#12. Its OU differs at
        // each start: a trust store keeps certificates of one name as one file, which cert-sync would replace and then remove.
        static X509Certificate2 SelfSigned()
        {
            var g = new RsaKeyPairGenerator(); g.Init(new KeyGenerationParameters(new SecureRandom(), 2048)); var k = g.GenerateKeyPair();
            var name = new Org.BouncyCastle.Asn1.X509.X509Name("CN=127.0.0.1,OU=" + DateTime.UtcNow.Ticks);
            var b = new Org.BouncyCastle.X509.X509V3CertificateGenerator();
            b.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.One); b.SetIssuerDN(name); b.SetSubjectDN(name); b.SetPublicKey(k.Public);
            b.SetNotBefore(DateTime.UtcNow.AddDays(-1)); b.SetNotAfter(DateTime.UtcNow.AddDays(1));
            var cert = b.Generate(new Org.BouncyCastle.Crypto.Operators.Asn1SignatureFactory("SHA256WITHRSA", k.Private));
            var store = new Pkcs12StoreBuilder().Build(); var ms = new MemoryStream();
            store.SetKeyEntry("gateway", new AsymmetricKeyEntry(k.Private), new[] { new X509CertificateEntry(cert) });
            store.Save(ms, "gw".ToCharArray(), new SecureRandom());
            return new X509Certificate2(ms.ToArray(), "gw", X509KeyStorageFlags.Exportable);
        }

        // One HTTP/1.1 request per TLS connection: headers, a Content-Length body, a reply with Connection: close.
        void Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); } catch (Exception) { return; }
                try
                {
                    using (client)
                    using (var tls = new SslStream(client.GetStream()))
                    {
                        tls.AuthenticateAsServer(Cert, false, SslProtocols.Tls12, false);
                        var head = new StringBuilder();
                        while (!head.ToString().EndsWith("\r\n\r\n")) { int c = tls.ReadByte(); if (c < 0) break; head.Append((char)c); }
                        string Header(string n) { foreach (var l in head.ToString().Split('\n')) if (l.StartsWith(n + ":", StringComparison.OrdinalIgnoreCase)) return l.Substring(n.Length + 1).Trim(); return null; }
                        var body = new byte[int.Parse(Header("Content-Length") ?? "0")];
                        for (int n = 0, r; n < body.Length; n += r) if ((r = tls.Read(body, n, body.Length - n)) <= 0) break;
                        string reply;
                        try { reply = Answer(Encoding.UTF8.GetString(body), Header("apiType")); }
                        catch (Exception e) { reply = Error("OP99999999", e.Message); }
                        var b = Encoding.UTF8.GetBytes(reply);
                        var h = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + b.Length + "\r\nConnection: close\r\n\r\n");
                        tls.Write(h, 0, h.Length); tls.Write(b, 0, b.Length); tls.Flush();
                    }
                }
                catch (Exception e) { Console.Error.WriteLine("gateway stand-in: " + e.Message); }
            }
        }

        static string Error(string code, string msg) => new JObject { ["header"] = new JObject { ["errorCode"] = code, ["errorMsg"] = msg }, ["body"] = "" }.ToString();

        string Answer(string text, string apiType)
        {
            var req = JObject.Parse(text); var h = (JObject)req["header"];
            string appId = (string)h["appId"], requestId = (string)h["requestId"], body = (string)req["body"];
            if (apiType != "sdk" || appId != AppId || (string)h["appSecret"] != AppSecret) return Error("OP00020001", "unknown app");
            string signed = appId + requestId + h["appSecret"] + h["requestTime"] + ((string)h["accessToken"] ?? "null") + body;
            if (!Verify(appS, signed, (string)h["signData"])) return Error("OP00020002", "bad signature");
            LastRequestBody = Encoding.UTF8.GetString(Sm4(false, Unwrap(openE, (string)h["fmKey"]), Hex.Decode(body)));

            var key = new byte[16]; new SecureRandom().NextBytes(key);
            string answer = new JObject { ["respCode"] = "0000", ["echo"] = JObject.Parse(LastRequestBody) }.ToString(Newtonsoft.Json.Formatting.None);
            string rbody = Hex.ToHexString(Sm4(true, key, Encoding.UTF8.GetBytes(answer))), responseId = "R" + requestId, token = "token-1", cb = "";
            string sig = Hex.ToHexString(Sign(openV, appId + responseId + "0000000000" + token + cb + rbody));
            if (BreakReplySignature) sig = (sig[0] == '0' ? "1" : "0") + sig.Substring(1);
            var rh = new JObject { ["appId"] = appId, ["responseId"] = responseId, ["requestId"] = requestId, ["errorCode"] = "0000000000", ["errorMsg"] = "success",
                ["accessToken"] = token, ["callbackUrl"] = cb, ["responseTime"] = DateTime.Now.ToString("yyyyMMddHHmmss"), ["fmKey"] = Wrap(appD, key), ["signData"] = sig };
            return new JObject { ["header"] = rh, ["body"] = rbody }.ToString();
        }

        public void Dispose() { listener.Stop(); ServicePointManager.ServerCertificateValidationCallback = trustedBefore; }
    }
}
