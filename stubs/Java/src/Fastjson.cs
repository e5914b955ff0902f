// Stands in for the com.alibaba.fastjson members the SDK (021/022) calls, on Newtonsoft.Json: beans are
// written through their getters (getX -> "x", sorted, nulls dropped unless WriteMapNullValue), read
// through their setters; parseObject(text) gives an insertion-ordered JSONObject.
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.alibaba.fastjson.serializer
{
    public enum SerializerFeature { WriteMapNullValue, PrettyFormat }
}

namespace com.alibaba.fastjson.annotation
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class JSONFieldAttribute : Attribute
    {
        /// <summary>fastjson applies jsonDirect to String fields only; the SDK's bodies are object.</summary>
        public bool jsonDirect { get; set; }
    }
}

namespace com.alibaba.fastjson
{
    using com.alibaba.fastjson.serializer;

    public class JSONObject : java.util.HashMap
    {
        public string getString(string key)
        {
            object v = get(key);
            return v == null ? null : v is string s ? s : JSON.toJSONString(v);
        }
    }

    public class JSONArray : java.util.ArrayList { }

    public static class JSON
    {
        public static string toJSONString(object o) => toJSONString(o, new SerializerFeature[0]);

        public static string toJSONString(object o, params SerializerFeature[] features)
        {
            bool nulls = features.Contains(SerializerFeature.WriteMapNullValue);
            return ToToken(o, nulls).ToString(features.Contains(SerializerFeature.PrettyFormat) ? Formatting.Indented : Formatting.None);
        }

        static JToken ToToken(object o, bool nulls)
        {
            switch (o)
            {
                case null: return JValue.CreateNull();
                case string s: return new JValue(s);
                case java.lang.Integer i: return new JValue(i.intValue());
                case java.lang.Boolean b: return new JValue(b.booleanValue());
                case java.math.BigInteger bi: return new JRaw(bi.toString());
                case bool _: case int _: case long _: case double _: case decimal _: return new JValue(o);
                case java.util.HashMap m:
                    var jo = new JObject();
                    foreach (var k in m.keys()) { var v = m.get(k); if (v != null || nulls) jo[java.lang.String.valueOf(k)] = ToToken(v, nulls); }
                    return jo;
                case java.util.ArrayList l: return new JArray(l.items.Select(x => ToToken(x, nulls)));
                case java.lang.Enum e: return new JValue(e.name());
            }
            var obj = new JObject();
            // Only getX methods are read; fastjson also writes public fields and isX getters of
            // booleans.
            foreach (var m in o.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.GetParameters().Length == 0 && m.ReturnType != typeof(void) && m.Name.Length > 3 && m.Name.StartsWith("get")
                            && m.DeclaringType != typeof(object) && m.Name != "GetType").OrderBy(m => m.Name, StringComparer.Ordinal))
            {
                string name = char.ToLowerInvariant(m.Name[3]) + m.Name.Substring(4);
                if (obj.ContainsKey(name)) continue;
                object v = m.Invoke(o, null);
                if (v != null || nulls) obj[name] = ToToken(v, nulls);
            }
            return obj;
        }

        public static JSONObject parseObject(string text)
        {
            if (text == null) return null;
            return (JSONObject)FromToken(Parse(text));
        }

        public static object parseObject(string text, java.lang.Class cls)
        {
            if (text == null) return null;
            return ToType(Parse(text), cls.Type);
        }

        static JToken Parse(string text)
        {
            try
            {
                using (var r = new JsonTextReader(new System.IO.StringReader(text)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Decimal })
                    return JToken.ReadFrom(r);
            }
            catch (JsonException e) { throw new JSONException(e.Message); }
        }

        static object FromToken(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    var o = new JSONObject();
                    foreach (var p in ((JObject)t).Properties()) o.put(p.Name, FromToken(p.Value));
                    return o;
                case JTokenType.Array:
                    var a = new JSONArray();
                    foreach (var x in (JArray)t) a.add(FromToken(x));
                    return a;
                case JTokenType.Null: return null;
                case JTokenType.Integer: return ((JValue)t).Value is long l && l >= int.MinValue && l <= int.MaxValue ? (object)java.lang.Integer.valueOf((int)l) : ((JValue)t).Value;
                case JTokenType.Boolean: return java.lang.Boolean.valueOf((bool)t);
                case JTokenType.String: return (string)t;
                default: return ((JValue)t).Value;
            }
        }

        static object ToType(JToken t, Type type)
        {
            if (t.Type == JTokenType.Null) return null;
            if (type == typeof(string) || type == typeof(java.lang.String)) return t.Type == JTokenType.String ? (string)t : t.ToString(Formatting.None);
            if (type == typeof(object)) return t.Type == JTokenType.Object || t.Type == JTokenType.Array ? FromToken(t) : FromToken(t);
            if (type == typeof(int)) return (int)t;
            if (type == typeof(bool)) return (bool)t;
            if (type == typeof(java.util.Map) || type == typeof(java.util.HashMap) || type == typeof(JSONObject))
            {
                if (t.Type != JTokenType.Object) throw new JSONException("syntax error, expect {, actual " + t.Type);
                return FromToken(t);
            }
            if (t.Type != JTokenType.Object) throw new JSONException("can not cast to " + type.FullName);
            object bean = Activator.CreateInstance(type, true);
            foreach (var p in ((JObject)t).Properties())
            {
                string setter = "set" + char.ToUpperInvariant(p.Name[0]) + p.Name.Substring(1);
                // Only the exact setter name matches, so keys differing in case or by underscores
                // are dropped; fastjson matches those loosely.
                var m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(x => x.Name == setter && x.GetParameters().Length == 1);
                if (m != null) m.Invoke(bean, new[] { ToType(p.Value, m.GetParameters()[0].ParameterType) });
            }
            return bean;
        }
    }

    [Serializable] public class JSONException : java.lang.RuntimeException { public JSONException(string m) : base(m) { } }
}
