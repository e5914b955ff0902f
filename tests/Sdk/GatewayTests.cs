using com.welrarex.opensdk;
using com.welrarex.opensdk.exception;
using SdkGateway;
using Xunit;

namespace KPos.Tests.Sdk
{
    /// <summary>Jobs 2 and 3: a gateway call through WelrarexSdk, and a gateway callback read by getCallBackJson.</summary>
    public class GatewayTests
    {
        const string Service = "/pay/OPC000000000000000000001";

        static WelrarexSdk Sdk(GatewayStandIn gw)
        {
            // clear runs before every getInstance here, so each instance is built from the keys
            // passed in.
            WelrarexSdk.clear();
            var sdk = WelrarexSdk.getInstance(GatewayStandIn.AppId, GatewayStandIn.AppSecret, gw.OpenEPub, gw.AppDPriv, gw.OpenVPub, gw.AppSPriv);
            sdk.setDomainName(gw.Domain);
            return sdk;
        }

        [Fact]
        public void A_call_is_signed_encrypted_posted_and_the_signed_reply_is_verified_and_decrypted()
        {
            WelrarexSdk.clear();
            // A secret that is too short is refused with OP00011005 before any call is made.
            Assert.Equal("OP00011005", Assert.Throws<WelrarexApiException>(() => WelrarexSdk.getInstance(GatewayStandIn.AppId, "too-short")).getErrorCode());
            using (var gw = new GatewayStandIn())
            {
                var sdk = Sdk(gw);
                var response = sdk.call(Service, new WelrarexRequest("{\"orderNo\":\"A-1\",\"amount\":\"12.50\"}"), "1.0.0");
                Assert.Equal("{\"orderNo\":\"A-1\",\"amount\":\"12.50\"}", gw.LastRequestBody);
                Assert.Equal("0000000000", response.getErrorCode());
                Assert.Equal("token-1", response.getAccessToken());
                var echo = (java.util.Map)response.getBody().get("echo");
                Assert.Equal("12.50", echo.get("amount"));
                Assert.EndsWith(", \"body\":{\"respCode\":\"0000\",\"echo\":{\"orderNo\":\"A-1\",\"amount\":\"12.50\"}}}", response.toString());

                // A broken reply signature raises OP00010098, the same code that a tampered
                // callback gets.
                gw.BreakReplySignature = true;
                var e = Assert.Throws<WelrarexApiException>(() => sdk.call(Service, new WelrarexRequest("{\"orderNo\":\"A-2\"}"), "1.0.0"));
                Assert.Equal("OP00010098", e.getErrorCode());

                // An app the gateway does not know gets the gateway's error code back as an error response.
                WelrarexSdk.clear();
                // A secret the gateway does not know does not make call throw; the refusal comes
                // back as an error response.
                var stranger = WelrarexSdk.getInstance(GatewayStandIn.AppId, new string('x', 36), gw.OpenEPub, gw.AppDPriv, gw.OpenVPub, gw.AppSPriv);
                var refused = stranger.call(Service, new WelrarexRequest("{\"orderNo\":\"A-3\"}"), "1.0.0");
                Assert.Equal("errorResponse", refused.getHeader().getReserve());
                Assert.Equal("OP00020001", refused.getBody().get("respCode"));
            }
        }

        [Fact]
        public void A_callback_is_verified_and_decrypted_and_refused_without_the_sign_keys()
        {
            using (var gw = new GatewayStandIn())
            {
                var sdk = Sdk(gw);
                Assert.Equal("{\"orderNo\":\"A-1\",\"status\":\"PAID\"}", sdk.getCallBackJson(gw.Callback("{\"orderNo\":\"A-1\",\"status\":\"PAID\"}")));
                // Changing the appId after signing breaks the callback's signature.
                string tampered = gw.Callback("{\"orderNo\":\"A-1\"}").Replace("\"appId\": \"APP0001\"", "\"appId\": \"APP0002\"");
                Assert.Equal("OP00010098", Assert.Throws<WelrarexApiException>(() => sdk.getCallBackJson(tampered)).getErrorCode());
                // Without sign keys, reading a callback fails with OP00011006.
                sdk.cleanSignKeys();
                Assert.Equal("OP00011006", Assert.Throws<WelrarexApiException>(() => sdk.getCallBackJson(gw.Callback("{}"))).getErrorCode());
            }
        }
    }
}
