// Stands in for the java.util, java.util.regex, java.text and java.net members the SDK (021/022) calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace java.util
{
    public interface Map
    {
        object get(object key);
        object put(object key, object value);
    }

    /// <summary>An insertion-ordered map (the order keeps the JSON text the SDK signs).</summary>
    public class HashMap : java.lang.Object, Map
    {
        readonly List<KeyValuePair<object, object>> items = new List<KeyValuePair<object, object>>();
        int IndexOf(object key) => items.FindIndex(p => Equals(p.Key, key));
        public virtual object get(object key) { int i = IndexOf(key); return i < 0 ? null : items[i].Value; }
        public virtual object put(object key, object value)
        {
            int i = IndexOf(key);
            if (i < 0) { items.Add(new KeyValuePair<object, object>(key, value)); return null; }
            var old = items[i].Value; items[i] = new KeyValuePair<object, object>(key, value); return old;
        }
        public IEnumerable<object> keys() => items.Select(p => p.Key);
        public override string toString() => "{" + string.Join(", ", items.Select(p => java.lang.String.valueOf(p.Key) + "=" + java.lang.String.valueOf(p.Value))) + "}";
    }

    public interface List { object get(int index); bool contains(object o); }

    public class ArrayList : java.lang.Object, List
    {
        internal readonly System.Collections.Generic.List<object> items = new System.Collections.Generic.List<object>();
        public bool add(object o) { items.Add(o); return true; }
        public object get(int index) => items[index];
        public bool contains(object o) => items.Contains(o);
    }

    public static class Collections
    {
        /// <summary>
        /// Returns the same list, so changes made through a cast to ArrayList still go through.
        /// Java's view throws UnsupportedOperationException instead.
        /// </summary>
        public static List unmodifiableList(List list) => list;
    }

    public interface Enumeration { object nextElement(); }

    internal sealed class EnumerationOf : Enumeration
    {
        readonly IEnumerator<object> e; bool has;
        public EnumerationOf(IEnumerable<object> items) { e = items.GetEnumerator(); has = e.MoveNext(); }
        public object nextElement() { if (!has) throw new NoSuchElementException(); var v = e.Current; has = e.MoveNext(); return v; }
    }
    public static class Enumerations { public static Enumeration Of(IEnumerable<object> items) => new EnumerationOf(items); }

    [Serializable] public class NoSuchElementException : java.lang.RuntimeException { }

    public class Date : java.lang.Object
    {
        internal readonly DateTime Time;
        public Date() { Time = DateTime.Now; }
        internal Date(DateTime t) { Time = t; }
    }

    public class Properties : HashMap
    {
        /// <summary>
        /// A value that is not a string throws InvalidCastException here, where Java's getProperty
        /// gives null.
        /// </summary>
        public string getProperty(string key) => (string)get(key);
        public object setProperty(string key, string value) => put(key, value);
    }
}

namespace java.util.regex
{
    public sealed class Pattern : java.lang.Object
    {
        internal readonly System.Text.RegularExpressions.Regex Regex;
        readonly string source;
        Pattern(string p) { source = p; Regex = new System.Text.RegularExpressions.Regex(p); }
        public static Pattern compile(string p) => new Pattern(p);
        public Matcher matcher(java.lang.CharSequence s) => new Matcher(this, s.ToString());
        internal Matcher matcher(string s) => new Matcher(this, s);
        internal string Source => source;
    }

    public sealed class Matcher : java.lang.Object
    {
        readonly Pattern p; readonly string s;
        internal Matcher(Pattern p, string s) { this.p = p; this.s = s; }
        /// <summary>
        /// Searches the whole string again on every call, so repeated calls give the same answer.
        /// Java's find moves on past the previous match.
        /// </summary>
        public bool find() => p.Regex.IsMatch(s);
        /// <summary>
        /// The trailing $ also matches before a final newline, so "abc\n" matches "abc" here,
        /// unlike Java.
        /// </summary>
        public bool matches() => System.Text.RegularExpressions.Regex.IsMatch(s, "^(?:" + p.Source + ")$");
    }
}

namespace java.text
{
    public abstract class DateFormat : java.lang.Object
    {
        public abstract string format(java.util.Date d);
        public abstract java.util.Date parse(string s);
    }

    public class SimpleDateFormat : DateFormat
    {
        readonly string pattern; bool lenient = true;
        public SimpleDateFormat(string pattern) { this.pattern = pattern; }
        string Net => pattern.Replace("SSS", "fff");
        public override string format(java.util.Date d) => d.Time.ToString(Net, CultureInfo.InvariantCulture);
        public override java.util.Date parse(string s)
        {
            if (DateTime.TryParseExact(s, Net, CultureInfo.InvariantCulture, DateTimeStyles.None, out var t)) return new java.util.Date(t);
            throw new ParseException("Unparseable date: \"" + s + "\"", 0);
        }
        /// <summary>
        /// The flag is stored but never read. Parsing is always exact, where a lenient Java parser
        /// rolls over values such as month 13.
        /// </summary>
        public void setLenient(bool b) { lenient = b; }
        public string toPattern() => pattern;
    }

    [Serializable] public class ParseException : java.lang.Exception { public ParseException(string m, int offset) : base(m) { } }
}

namespace java.net
{
    public class InetAddress : java.lang.Object
    {
        readonly System.Net.IPAddress addr; readonly string host;
        InetAddress(System.Net.IPAddress a, string h) { addr = a; host = h; }
        public static InetAddress getLocalHost()
        {
            string h = System.Net.Dns.GetHostName();
            var a = System.Net.Dns.GetHostAddresses(h).FirstOrDefault(x => x.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) ?? System.Net.IPAddress.Loopback;
            return new InetAddress(a, h);
        }
        public string getHostAddress() => addr.ToString();
        public string getHostName() => host;
        internal System.Net.IPAddress Address => addr;
    }

    public class NetworkInterface : java.lang.Object
    {
        readonly System.Net.NetworkInformation.NetworkInterface ni;
        NetworkInterface(System.Net.NetworkInformation.NetworkInterface ni) { this.ni = ni; }
        public static NetworkInterface getByInetAddress(InetAddress a)
        {
            var n = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(i =>
                i.GetIPProperties().UnicastAddresses.Any(u => u.Address.Equals(a.Address)));
            return n == null ? null : new NetworkInterface(n);
        }
        public byte[] getHardwareAddress() { var b = ni.GetPhysicalAddress().GetAddressBytes(); return b.Length == 0 ? null : b; }
    }
}
