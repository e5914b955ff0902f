/*
 * Builds, encrypts, signs, verifies and decrypts the JSON messages that the SDK exchanges, using
 * SM2 key objects and a symmetric key whose SM2-wrapped value travels in a header field. An
 * outgoing request goes through createRequest to fill its header, then encrySign, which runs encry
 * before sign so that the signature covers the hex ciphertext body. A response goes through
 * decrVerity, which checks the signature over the still-encrypted body and only then decrypts it.
 * Callback messages take a parallel route, callBackVerity then callBackDecr, with their own signed
 * fields and key field name. The only shared state is the static logger; each failure is logged
 * and usually rethrown as a WelrarexApiException with an OP code.
 */
using System.Text;
using IKVM.Runtime;
using com.alibaba.fastjson;
using com.alibaba.fastjson.serializer;
using com.welrarex.opensdk.@internal;
using com.welrarex.opensdk.exception;
using io.soft.algorithm.api;
using io.soft.algorithm.util;
using java.text;
using java.util;
using org.slf4j;

namespace com.welrarex.opensdk.util {

public class WelrarexUtil : global::java.lang.Object
{
    private static global::org.slf4j.Logger logger;

    static WelrarexUtil()
    {
        // The logger is created once in the static constructor, so it already exists when any
        // static method below logs an error.
        logger = LoggerFactory.getLogger(ikvm.@internal.ClassLiteral<WelrarexUtil>.Value);
    }

    public static string toUpperCaseFirstOne(string s)
    {
        // A null or empty name is rejected before s[0] is read, so the index can never be out of
        // range.
        if ((s == null) || s.Length == 0)
        {
            logger.error("errorCode:OP00013001;errorMsg:设置的request参数名不符合规范");
            throw new WelrarexApiException("OP00013001", "设置的request参数名不符合规范");
        }
        string result;
        if (global::java.lang.Character.isUpperCase(s[0]))
        {
            result = s;
        }
        else
        {
            // Only the first character is upper-cased and the rest is kept as it is, so "abc"
            // becomes "Abc" and "aBC" becomes "ABC".
            result = new global::java.lang.StringBuilder().append(global::java.lang.Character.toUpperCase(s[0])).append(s.Substring(1)).ToString();
        }
        return result;
    }

    public static WelrarexRequest createRequest(WelrarexRequest request, string appSecret, string appId, string version)
    {
        // Both branches fill the header in the same way; the only difference is that a missing
        // header is first replaced by one built from five empty strings.
        if (request.getHeader() != null)
        {
            if (appId == null || "".Equals(appId))
            {
                logger.error("errorCode:OP00011002;errorMsg:设置参数错误，请检查");
                throw new WelrarexApiException("OP00011004", "设置参数错误，请检查！");
            }
            if (version == null || "".Equals(version))
            {
                // A null or empty version falls back to "1.0.0", and the header is then filled in
                // exactly as on the explicit-version path.
                request.getHeader().setVersion("1.0.0");
                request.getHeader().setAppId(appId);
                request.getHeader().setRequestTime(requestTimeDate());
                // The requestId is a 17-digit millisecond timestamp, then the appId, then a
                // three-digit random number, so "app1" gives 17 digits + "app1" + a value such as
                // 550.
                request.getHeader().setRequestId(new global::java.lang.StringBuilder().append(requestTime()).append(appId).append(requestId()).ToString());
                request.getHeader().setAppSecret(appSecret);
                // The header is changed in place, so the caller's request carries the same values
                // as the returned wrapper, which is built from the same body and header objects.
                WelrarexRequest result = new WelrarexRequest(request.getBody(), request.getHeader());
                return result;
            }
            request.getHeader().setAppId(appId);
            request.getHeader().setVersion(version);
            request.getHeader().setRequestTime(requestTimeDate());
            request.getHeader().setRequestId(new global::java.lang.StringBuilder().append(requestTime()).append(appId).append(requestId()).ToString());
            request.getHeader().setAppSecret(appSecret);
            WelrarexRequest result2 = new WelrarexRequest(request.getBody(), request.getHeader());
            return result2;
        }
        else
        {
            request.setHeader(new RequestHeader("", "", "", "", ""));
            if (appId == null || "".Equals(appId))
            {
                logger.error("errorCode:OP00011002;errorMsg:设置参数错误，请检查");
                throw new WelrarexApiException("OP00011004", "设置参数错误，请检查！");
            }
            if (version == null || "".Equals(version))
            {
                request.getHeader().setVersion("1.0.0");
                request.getHeader().setAppId(appId);
                request.getHeader().setRequestTime(requestTimeDate());
                request.getHeader().setRequestId(new global::java.lang.StringBuilder().append(requestTime()).append(appId).append(requestId()).ToString());
                request.getHeader().setAppSecret(appSecret);
                WelrarexRequest result3 = new WelrarexRequest(request.getBody(), request.getHeader());
                return result3;
            }
            request.getHeader().setAppId(appId);
            request.getHeader().setVersion(version);
            request.getHeader().setRequestTime(requestTimeDate());
            request.getHeader().setRequestId(new global::java.lang.StringBuilder().append(requestTime()).append(appId).append(requestId()).ToString());
            request.getHeader().setAppSecret(appSecret);
            WelrarexRequest result4 = new WelrarexRequest(request.getBody(), request.getHeader());
            return result4;
        }
    }

    public static global::java.lang.Boolean checkUrl(string url)
    {
        if ((url == null || "".Equals(url)))
        {
            logger.error("errorCode:OP00011001;errorMsg:url设置错误");
            throw new WelrarexApiException("OP00011001", "Url设置错误！");
        }
        // The last path segment is taken as the service code; everything before the last '/' is
        // the base path.
        string serviceCode = url.Substring(url.LastIndexOf("/") + 1);
        string basePath = url.Substring(0, url.LastIndexOf("/")).Trim();
        basePath.Substring(basePath.LastIndexOf("/") + 1);
        // The service code is accepted only when it starts with "OPC" and is exactly 24 characters
        // long; any other value is logged and thrown.
        if ((serviceCode.Substring(0, 3).Equals("OPC") && serviceCode.Length == 24))
        {
            return global::java.lang.Boolean.valueOf(true);
        }
        logger.error("errorCode:OP00011002;errorMsg:url设置错误");
        throw new WelrarexApiException("OP00011001", "Url设置错误！");
    }

    public static string encrySign(SM2 encrSm2, SM2 signSm2, WelrarexRequest request, string encrType)
    {
        // The return value of encry is discarded because encry rewrites the request's body and
        // fmKey in place, and sign then reads that mutated request.
        WelrarexUtil.encry(encrSm2, request, encrType);
        string result = WelrarexUtil.sign(signSm2, request);
        return result;
    }

    public static WelrarexResponse decrVerity(SM2 encrSm2, SM2 signSm2, string respString, string encrType)
    {
        // The signature is checked first; an error response, marked by the reserve value
        // "errorResponse", skips decryption and is returned as built by verity.
        WelrarexResponse welrarexResponse = WelrarexUtil.verity(signSm2, respString);
        if (welrarexResponse.getHeader().getReserve().Equals("errorResponse"))
        {
            return welrarexResponse;
        }
        // decr parses respString again on its own, so the header returned here comes from decr,
        // not from the verified response object.
        WelrarexResponse result = WelrarexUtil.decr(encrSm2, respString, encrType);
        return result;
    }

    public static string encry(SM2 encrSm2, WelrarexRequest request, string encrType)
    {
        string result;
        try
        {
            // A non-empty string body is parsed into a HashMap so that serialization writes it as
            // a JSON object rather than as a quoted string.
            if (request.getBody() is string && request.getBody() != null && !"".Equals(request.getBody()))
            {
                HashMap bodyMap = (HashMap)JSON.parseObject(global::java.lang.String.valueOf(request.getBody()), ikvm.@internal.ClassLiteral<HashMap>.Value);
                request.setBody(bodyMap);
            }
            // fmKey and signData are blanked before serializing, so stale values from an earlier
            // call do not remain in the header.
            request.getHeader().setFmKey("");
            request.getHeader().setSignData("");
            string requestJson = JSON.toJSONString(request);
            // The body is taken from the serialized request, so it is encrypted as its JSON text,
            // in the same form the server will see.
            string body = JSON.parseObject(requestJson).getString("body");
            byte[] encrypted = null;
            // encrType "0" encrypts the whole body directly with SM2; "1" uses a fresh symmetric
            // key instead.
            if ("0".Equals(encrType))
            {
                encrypted = encrSm2.encrypt(Encoding.UTF8.GetBytes(body));
            }
            else
            {
                if ("1".Equals(encrType))
                {
                    // A new 128-bit key is generated on every call; the receiver can only recover
                    // it from fmKey, which is set below.
                    SymmetricKey symmetricKey = SymmetricKey.newInstance(SymmetricAlg.aid, 128);
                    byte[] keyValue = symmetricKey.getValue();
                    int length = Encoding.UTF8.GetBytes(body).Length;
                    int remainder = length % 16;
                    // Padding depends on the UTF-8 length of the body: 32 bytes gives remainder 0
                    // and uses Padding.ahr, while 40 bytes gives remainder 8 and uses Padding.ahn.
                    if (remainder == 0)
                    {
                        encrypted = symmetricKey.encryptECB(Encoding.UTF8.GetBytes(body), Padding.ahr);
                    }
                    else
                    {
                        encrypted = symmetricKey.encryptECB(Encoding.UTF8.GetBytes(body), Padding.ahn);
                    }
                    // The raw symmetric key is wrapped with SM2 in C1C2C3 order and hex-encoded
                    // into fmKey.
                    string fmKey = Hex.encode(encrSm2.encryptWithC1C2C3(keyValue));
                    request.getHeader().setFmKey(fmKey);
                }
            }
            // The body is replaced by the hex of the ciphertext, so the returned JSON and the
            // request object both carry the encrypted form.
            request.setBody(Hex.encode(encrypted));
            string encryptedJson = JSON.toJSONString(request);
            result = encryptedJson;
        }
        catch (System.Exception e)
        {
            // A .NET exception is mapped to its Java form; if that is not a java.lang.Exception,
            // the original is rethrown unchanged, and otherwise it is logged and replaced by
            // OP00010089.
            global::java.lang.Exception ex = ByteCodeHelper.MapException<global::java.lang.Exception>(e, ByteCodeHelper.MapFlags.None);
            if (ex == null)
            {
                throw;
            }
            logger.error("errorCode:OP00010089;errorMsg:加密失败!");
            logger.error("错误信息:{}", ex);
            throw new WelrarexApiException("OP00010089", "加密失败！");
        }
        return result;
    }

    public static WelrarexResponse decr(SM2 encrSm2, string respString, string encrType)
    {
        WelrarexResponse result;
        try
        {
            JSONObject respObject = JSON.parseObject(respString);
            string body = respObject.getString("body");
            string headerJson = respObject.getString("header");
            // The header is typed as ResponseHeader; its signData is cleared because the signature
            // has already been checked by verity.
            ResponseHeader responseHeader = (ResponseHeader)JSON.parseObject(headerJson, ikvm.@internal.ClassLiteral<ResponseHeader>.Value);
            WelrarexResponse welrarexResponse = new WelrarexResponse();
            welrarexResponse.setHeader(responseHeader);
            welrarexResponse.getHeader().setSignData("");
            byte[] decrypted;
            // Any encrType other than "0" takes the symmetric route, which reads the wrapped key
            // from the header's fmKey.
            if ("0".Equals(encrType))
            {
                decrypted = encrSm2.decrypt(Hex.decode(body));
            }
            else
            {
                byte[] key = Hex.decode(welrarexResponse.getHeader().getFmKey());
                byte[] keyValue = encrSm2.decryptWithC1C2C3(key);
                SymmetricKey symmetricKey = SymmetricKey.newInstance(SymmetricAlg.aid, keyValue);
                byte[] data = Hex.decode(body);
                // Decryption always uses Padding.ahn, whichever padding the sender chose.
                decrypted = symmetricKey.decryptECB(data, Padding.ahn);
            }
            string text = Encoding.UTF8.GetString(decrypted);
            welrarexResponse.setBody(text);
            // fmKey is cleared once it has been used, so the returned header no longer holds the
            // wrapped key.
            welrarexResponse.getHeader().setFmKey("");
            result = welrarexResponse;
        }
        catch (System.Exception e)
        {
            global::java.lang.Exception ex = ByteCodeHelper.MapException<global::java.lang.Exception>(e, ByteCodeHelper.MapFlags.None);
            if (ex == null)
            {
                throw;
            }
            logger.error("errorCode:OP00010088;errorMsg:解密失败！");
            logger.error("错误信息:{}", ex);
            throw new WelrarexApiException("OP00010088", "解密失败！");
        }
        return result;
    }

    public static string sign(SM2 signSm2, WelrarexRequest request)
    {
        string result;
        try
        {
            // The request is serialized with SerializerFeature.abe both here and after signing, so
            // the body that is signed and the JSON that is returned come from the same serializer
            // settings.
            string requestJson = JSON.toJSONString(request, new SerializerFeature[] { SerializerFeature.abe });
            string body = JSON.parseObject(requestJson).getString("body");
            string requestId = request.getHeader().getRequestId();
            string appSecret = request.getHeader().getAppSecret();
            string requestTime = request.getHeader().getRequestTime();
            string accessToken = request.getHeader().getAccessToken();
            string appId = request.getHeader().getAppId();
            // The signed text is appId + requestId + appSecret + requestTime + accessToken + body,
            // concatenated without separators; a null header value is appended as "null", as
            // Java's String.valueOf and StringBuilder do.
            string s = new global::java.lang.StringBuilder(global::java.lang.String.valueOf(appId)).append(requestId).append(appSecret).append(requestTime).append(accessToken).append(body).ToString();
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            byte[] signature = signSm2.sign(bytes);
            // The hex signature is stored in the header, and the request is then serialized again
            // so that the returned JSON includes it.
            request.getHeader().setSignData(Hex.encode(signature));
            string signedJson = JSON.toJSONString(request, new SerializerFeature[] { SerializerFeature.abe });
            result = signedJson;
        }
        catch (System.Exception e)
        {
            global::java.lang.Exception ex = ByteCodeHelper.MapException<global::java.lang.Exception>(e, ByteCodeHelper.MapFlags.None);
            if (ex == null)
            {
                throw;
            }
            logger.error("errorCode:OP00010099;errorMsg:加签失败!");
            logger.error("错误信息:{}", ex);
            throw new WelrarexApiException("OP00010099", "加签失败！");
        }
        return result;
    }

    public static WelrarexResponse verity(SM2 signSm2, string respString)
    {
        WelrarexResponse result;
        try
        {
            JSONObject respObject = JSON.parseObject(respString);
            string body = respObject.getString("body");
            string headerJson = respObject.getString("header");
            JSONObject headerObject = JSON.parseObject(headerJson);
            string signData = headerObject.getString("signData");
            // String.valueOf turns a missing field into "null", and that text then becomes part of
            // the string that is verified.
            string appId = global::java.lang.String.valueOf(headerObject.@get("appId"));
            string responseId = global::java.lang.String.valueOf(headerObject.@get("responseId"));
            string errorCode = global::java.lang.String.valueOf(headerObject.@get("errorCode"));
            string accessToken = global::java.lang.String.valueOf(headerObject.@get("accessToken"));
            string callbackUrl = global::java.lang.String.valueOf(headerObject.@get("callbackUrl"));
            // The response signature covers appId + responseId + errorCode + accessToken +
            // callbackUrl + body, where body is still the encrypted hex.
            string signedText = new global::java.lang.StringBuilder(appId).append(responseId).append(errorCode).append(accessToken).append(callbackUrl).append(body).ToString();
            // Any errorCode other than "0000000000" returns at once without checking the
            // signature; the body becomes JSON with respCode and respMsg, and the reserve field is
            // set to "errorResponse" for decrVerity.
            if (!errorCode.Equals("0000000000"))
            {
                logger.error("验证返回报文出错！errorCode:{},errorMsg: {}", errorCode, headerObject.getString("errorMsg"));
                WelrarexResponse welrarexResponse = new WelrarexResponse();
                HashMap errorBody = new HashMap();
                errorBody.put("respCode", errorCode);
                errorBody.put("respMsg", headerObject.getString("errorMsg"));
                string text = JSON.toJSONString(errorBody);
                welrarexResponse.setBody(text);
                welrarexResponse.setHeader(new ResponseHeader());
                welrarexResponse.getHeader().setCallbackUrl(callbackUrl);
                welrarexResponse.getHeader().setReserve("errorResponse");
                result = welrarexResponse;
                return result;
            }
            byte[] signedData = Hex.decode(signData);
            byte[] bytes = Encoding.UTF8.GetBytes(signedText);
            // When verification succeeds, the body is returned still encrypted; decryption is left
            // to decr.
            if (signSm2.verify(signedData, bytes))
            {
                ResponseHeader responseHeader = (ResponseHeader)JSON.parseObject(headerJson, ikvm.@internal.ClassLiteral<ResponseHeader>.Value);
                WelrarexResponse welrarexResponse2 = new WelrarexResponse();
                welrarexResponse2.setHeader(responseHeader);
                welrarexResponse2.getHeader().setSignData("");
                welrarexResponse2.setBody(body);
                result = welrarexResponse2;
                return result;
            }
            logger.error("验证返回报文出错！errorCode:{},errorMsg: {}", errorCode, headerObject.getString("errorMsg"));
            string message = new global::java.lang.StringBuilder("errorCode:").append(errorCode).append(";errorMsg:").append(headerObject.getString("errorMsg")).ToString();
            // This exception is raised inside the try block, so the catch below sees it, and if it
            // maps to a java.lang.Exception it is replaced by the generic OP00010098.
            throw new WelrarexApiException(message);
        }
        catch (System.Exception e)
        {
            global::java.lang.Exception ex = ByteCodeHelper.MapException<global::java.lang.Exception>(e, ByteCodeHelper.MapFlags.None);
            if (ex == null)
            {
                throw;
            }
            logger.error("errorCode:OP00010098;errorMsg:验签失败!");
            logger.error("错误信息:{}", ex);
            throw new WelrarexApiException("OP00010098", "验签失败!");
        }
    }

    public static string callBackDecrVerity(SM2 encrSm2, SM2 signSm2, string respString, string encrType, string appSecretString)
    {
        // callBackVerity throws when verification fails, so decryption runs only on a verified
        // message; the header it returns is not used here.
        WelrarexUtil.callBackVerity(signSm2, respString, appSecretString);
        string result = WelrarexUtil.callBackDecr(encrSm2, respString, encrType);
        return result;
    }

    public static string requestTimeDate()
    {
        // The pattern gives a 14-digit local timestamp to the second, used as the header's
        // requestTime.
        DateFormat dateFormat = new SimpleDateFormat("yyyyMMddHHmmss");
        Date date = new Date();
        return dateFormat.format(date);
    }

    public static string requestTime()
    {
        // The same kind of timestamp with milliseconds added gives 17 digits; it is read with a
        // separate new Date, so it can differ from requestTimeDate's value.
        DateFormat dateFormat = new SimpleDateFormat("yyyyMMddHHmmssSSS");
        Date date = new Date();
        return dateFormat.format(date);
    }

    public static int requestId()
    {
        // Math.random is in [0,1), so the result lies in 100..999; a random value of 0.5 gives
        // (4.5 + 1) * 100 = 550.
        return (int)((global::java.lang.Math.random() * 9.0 + 1.0) * 100.0);
    }

    public static CallBackRequestHeader callBackVerity(SM2 signSm2, string respString, string appSecret)
    {
        CallBackRequestHeader result;
        try
        {
            JSONObject respObject = JSON.parseObject(respString);
            string body = respObject.getString("body");
            string headerJson = respObject.getString("header");
            JSONObject headerObject = JSON.parseObject(headerJson);
            string signData = headerObject.getString("signData");
            string appId = global::java.lang.String.valueOf(headerObject.@get("appId"));
            string requestId = global::java.lang.String.valueOf(headerObject.@get("requestId"));
            string requestTime = global::java.lang.String.valueOf(headerObject.@get("requestTime"));
            // The secret comes from the caller, not from the message, so a callback verifies only
            // when the caller passes the same appSecret the sender signed with.
            string secret = appSecret;
            // The callback signature covers appId + requestId + appSecret + requestTime + body, a
            // different field set from the one used for responses.
            body = new global::java.lang.StringBuilder(appId).append(requestId).append(secret).append(requestTime).append(body).ToString();
            byte[] signedData = Hex.decode(signData);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            if (signSm2.verify(signedData, bytes))
            {
                // On success the raw header JSON is bound to CallBackRequestHeader and returned;
                // failures are logged and thrown as OP00011007.
                CallBackRequestHeader callBackRequestHeader = (CallBackRequestHeader)JSON.parseObject(headerJson, ikvm.@internal.ClassLiteral<CallBackRequestHeader>.Value);
                result = callBackRequestHeader;
                return result;
            }
            logger.error("errorCode:OP00011007;errorMsg:回调报文验签失败！");
            throw new WelrarexApiException("OP00011007", "回调报文验签失败！");
        }
        catch (System.Exception e)
        {
            global::java.lang.Exception ex = ByteCodeHelper.MapException<global::java.lang.Exception>(e, ByteCodeHelper.MapFlags.None);
            if (ex == null)
            {
                throw;
            }
            logger.error("errorCode:OP00011007;errorMsg:回调报文验签失败！");
            logger.error("错误信息:{}", ex);
            throw new WelrarexApiException("OP00011007", "回调报文验签失败！");
        }
    }

    public static string callBackDecr(SM2 encrSm2, string respString, string encrType)
    {
        string result;
        try
        {
            JSONObject respObject = JSON.parseObject(respString);
            string body = respObject.getString("body");
            string headerJson = respObject.getString("header");
            Map headerMap = (Map)JSON.parseObject(headerJson, ikvm.@internal.ClassLiteral<Map>.Value);
            byte[] decrypted;
            if ("0".Equals(encrType))
            {
                decrypted = encrSm2.decrypt(Hex.decode(body));
            }
            else
            {
                // Callbacks carry the SM2-wrapped symmetric key under "fmPwdKey" rather than the
                // "fmKey" field that decr reads.
                byte[] key = Hex.decode((string)headerMap.@get("fmPwdKey"));
                byte[] keyValue = encrSm2.decryptWithC1C2C3(key);
                SymmetricKey symmetricKey = SymmetricKey.newInstance(SymmetricAlg.aid, keyValue);
                byte[] data = Hex.decode(body);
                decrypted = symmetricKey.decryptECB(data, Padding.ahn);
            }
            // The result is the plain decrypted text; no header object is built for callbacks.
            string text = Encoding.UTF8.GetString(decrypted);
            result = text;
        }
        catch (System.Exception e)
        {
            global::java.lang.Exception ex = ByteCodeHelper.MapException<global::java.lang.Exception>(e, ByteCodeHelper.MapFlags.None);
            if (ex == null)
            {
                throw;
            }
            logger.error("errorCode:OP00011008;errorMsg:回调报文解密失败！");
            logger.error("错误信息:{}", ex);
            throw new WelrarexApiException("OP00011008", "回调报文解密失败！");
        }
        return result;
    }

    public static byte[] getJavaBytes(string data)
    {
        // Strings and bytes are converted as UTF-8, the same encoding used for signing and
        // encryption above.
        return Encoding.UTF8.GetBytes(data);
    }

    public static string getJavaString(byte[] data)
    {
        return Encoding.UTF8.GetString(data);
    }
}
}
