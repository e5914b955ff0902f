using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;

namespace KPos.Tests.Sdk
{
    /// <summary>
    /// Stand-in for the open-API gateway on 127.0.0.1 (written on BouncyCastle, independently of the SDK):
    /// it checks the app, the SM2 signature and decrypts the SM4 body, then answers an echo signed with
    /// its openV key and encrypted to the app's appD key. It grants nothing: an unknown app gets an error code.
    /// </summary>
    public sealed class GatewayStandIn : IDisposable
    {
        public const string AppId = "APP0001", AppSecret = "0123456789abcdef0123456789abcdef0123";
        static readonly ECDomainParameters Curve = new ECDomainParameters(GMNamedCurves.GetByName("sm2p256v1"));
        readonly AsymmetricCipherKeyPair openE = NewKey(), openV = NewKey(), appD = NewKey(), appS = NewKey();
        readonly HttpListener listener = new HttpListener();
        public readonly string Domain;
        public bool BreakReplySignature;
        public string LastRequestBody;

        public GatewayStandIn()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0); probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop();
            Domain = "http://127.0.0.1:" + port + "/open-gate";
            listener.Prefixes.Add(Domain + "/");
            listener.Start();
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

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch (Exception) { return; }
                string reply;
                try { reply = Answer(new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd(), ctx.Request.Headers["apiType"]); }
                catch (Exception e) { reply = Error("OP99999999", e.Message); }
                var b = Encoding.UTF8.GetBytes(reply);
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(b, 0, b.Length); ctx.Response.Close();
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

        public void Dispose() { listener.Stop(); listener.Close(); }
    }
}
