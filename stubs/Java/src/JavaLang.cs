// Stands in for java.lang as IKVM mapped it for the SDK (021/022): String helpers over System.String,
// StringBuilder, Object/Enum/Class, boxes, System.out and the Java exception types it names.
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace java.lang
{
    public class Object
    {
        public virtual string toString() => GetType().FullName + "@" + GetHashCode().ToString("x");
        public virtual bool equals(object o) => Equals(o);
        public override string ToString() => toString();
        public static Class instancehelper_getClass(object o) => Class.of(o.GetType());
        public static string instancehelper_toString(object o) => o is Object j ? j.toString() : o.ToString();
    }

    /// <summary>Java's String: a class (used as a type argument) with IKVM's static helpers.</summary>
    public sealed class String
    {
        private String() { }
        static Encoding Enc(string charset) => Encoding.GetEncoding(charset);
        public static string valueOf(object o) => o == null ? "null" : o is bool b ? (b ? "true" : "false") : o is Object j ? j.toString() : o.ToString();
        public static string valueOf(char c) => c.ToString();
        public static string valueOf(int i) => i.ToString();
        public static string newhelper(byte[] b) => Encoding.UTF8.GetString(b);
        public static string newhelper(byte[] b, string charset) => Enc(charset).GetString(b);
        public static string newhelper(string s) => s;
        public static string format(string format, params object[] args)
        {
            int i = 0;
            // Only %s, %d, %x and %% are replaced; widths, flags and %n stay as text, where Java
            // applies them. %x widens to long, so -1 gives ffffffffffffffff, not Java's ffffffff.
            return global::System.Text.RegularExpressions.Regex.Replace(format, "%[sdx%]", m => m.Value == "%%" ? "%" :
                m.Value == "%x" ? Convert.ToInt64(args[i++]).ToString("x") : valueOf(args[i++]));
        }
        public static char instancehelper_charAt(string s, int i) => s[i];
        public static bool instancehelper_equals(string s, object o) => o is string t && s == t;
        public static bool instancehelper_equalsIgnoreCase(string s, string t) => t != null && string.Equals(s, t, StringComparison.OrdinalIgnoreCase);
        public static byte[] instancehelper_getBytes(string s) => Encoding.UTF8.GetBytes(s);
        public static byte[] instancehelper_getBytes(string s, string charset) => Enc(charset).GetBytes(s);
        public static int instancehelper_lastIndexOf(string s, string t) => s.LastIndexOf(t, StringComparison.Ordinal);
        public static int instancehelper_length(string s) => s.Length;
        public static bool instancehelper_matches(string s, string regex) => util.regex.Pattern.compile(regex).matcher(s).matches();
        /// <summary>
        /// The replacement uses .NET syntax: a dollar is escaped as $$, not Java's \$, and
        /// backslashes stay literal.
        /// </summary>
        public static string instancehelper_replaceAll(string s, string regex, string repl) => util.regex.Pattern.compile(regex).Regex.Replace(s, repl);
        public static string[] instancehelper_split(string s, string regex)
        {
            // Regex.Split also returns the text of capturing groups, which Java's split leaves
            // out.
            var parts = util.regex.Pattern.compile(regex).Regex.Split(s).ToList();
            while (parts.Count > 1 && parts[parts.Count - 1].Length == 0) parts.RemoveAt(parts.Count - 1);
            return parts.ToArray();
        }
        public static string instancehelper_substring(string s, int begin) => s.Substring(begin);
        public static string instancehelper_substring(string s, int begin, int end) => s.Substring(begin, end - begin);
        public static char[] instancehelper_toCharArray(string s) => s.ToCharArray();
        public static string instancehelper_toString(string s) => s;
        public static string instancehelper_toUpperCase(string s) => s.ToUpperInvariant();
        public static string instancehelper_trim(string s) => s.Trim(Enumerable.Range(0, 33).Select(c => (char)c).ToArray());
    }

    /// <summary>IKVM's ghost type for CharSequence: wraps a string (or builder) value.</summary>
    public struct CharSequence
    {
        public object __ref;
        public static CharSequence Cast(object o) => new CharSequence { __ref = o };
        public override string ToString() => String.valueOf(__ref);
    }

    public class StringBuilder : Object
    {
        readonly global::System.Text.StringBuilder sb;
        public StringBuilder() { sb = new global::System.Text.StringBuilder(); }
        public StringBuilder(string s) { sb = new global::System.Text.StringBuilder(s); }
        public StringBuilder append(object o) { sb.Append(String.valueOf(o)); return this; }
        public StringBuilder append(string s) { sb.Append(s ?? "null"); return this; }
        public StringBuilder append(int i) { sb.Append(i); return this; }
        public int length() => sb.Length;
        public override string toString() => sb.ToString();
    }

    public class StringBuffer : Object
    {
        readonly global::System.Text.StringBuilder sb = new global::System.Text.StringBuilder();
        public StringBuffer() { }
        public StringBuffer(string s) { sb.Append(s); }
        public StringBuffer append(string s) { sb.Append(s ?? "null"); return this; }
        public StringBuffer append(char c) { sb.Append(c); return this; }
        public StringBuffer insert(int offset, char c) { sb.Insert(offset, c); return this; }
        public override string toString() => sb.ToString();
    }

    [Serializable]
    public abstract class Enum : Object
    {
        readonly string enumName; readonly int enumOrdinal;
        protected Enum(string name, int ordinal) { enumName = name; enumOrdinal = ordinal; }
        public string name() => enumName;
        public int ordinal() => enumOrdinal;
        public override string toString() => enumName;
        public static Enum valueOf(Class cls, string name)
        {
            var values = (Array)cls.Type.GetMethod("values").Invoke(null, null);
            foreach (Enum e in values) if (e.enumName == name) return e;
            throw new IllegalArgumentException("No enum constant " + cls.getName() + "." + name);
        }
    }

    public sealed class Class : Object
    {
        internal readonly Type Type;
        Class(Type t) { Type = t; }
        public static Class of(Type t) => new Class(t);
        public string getName() => Type.FullName;
        public override bool Equals(object o) => o is Class c && c.Type == Type;
        public override int GetHashCode() => Type.GetHashCode();
        public reflect.Method getMethod(string name, Class[] parameterTypes, ikvm.@internal.CallerID caller)
        {
            var m = Type.GetMethod(name, parameterTypes.Select(p => p.Type == typeof(String) ? typeof(string) : p.Type).ToArray());
            if (m == null) throw new NoSuchMethodException(getName() + "." + name);
            return new reflect.Method(m);
        }
    }

    public static class System
    {
        public static readonly io.PrintStream @out = new io.PrintStream(Console.Out);
        /// <summary>
        /// A fresh set is built on each call, so setProperty on the result is not seen later,
        /// unlike Java's live properties; os.name holds the .NET platform name, such as Win32NT.
        /// </summary>
        public static util.Properties getProperties()
        {
            var p = new util.Properties();
            p.setProperty("os.name", Environment.OSVersion.Platform.ToString());
            p.setProperty("os.arch", Environment.Is64BitOperatingSystem ? "amd64" : "x86");
            p.setProperty("os.version", Environment.OSVersion.Version.ToString());
            p.setProperty("java.version", Environment.Version.ToString());
            p.setProperty("user.name", Environment.UserName);
            p.setProperty("user.home", Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
            p.setProperty("user.dir", Environment.CurrentDirectory);
            return p;
        }
    }

    public sealed class Integer : Object
    {
        readonly int v;
        public Integer(int v) { this.v = v; }
        public static Integer valueOf(int v) => new Integer(v);
        public int intValue() => v;
        public static int parseInt(string s) { if (!int.TryParse(s, global::System.Globalization.NumberStyles.AllowLeadingSign, null, out int r)) throw new NumberFormatException("For input string: \"" + s + "\""); return r; }
        /// <summary>
        /// Only radix 2, 8, 10 and 16 work here; base 16 reads "ffffffff" as -1 where Java throws
        /// NumberFormatException.
        /// </summary>
        public static int parseInt(string s, int radix) => Convert.ToInt32(s, radix);
        public static int rotateLeft(int i, int d) => (int)(((uint)i << d) | ((uint)i >> (32 - d)));
        public static int rotateRight(int i, int d) => (int)(((uint)i >> d) | ((uint)i << (32 - d)));
        public static string toHexString(int i) => ((uint)i).ToString("x");
        public override string toString() => v.ToString();
        public override bool Equals(object o) => o is Integer i && i.v == v;
        public override int GetHashCode() => v;
    }

    public sealed class Boolean : Object
    {
        readonly bool v;
        public static readonly Boolean TRUE = new Boolean(true), FALSE = new Boolean(false);
        Boolean(bool v) { this.v = v; }
        public static Boolean valueOf(bool v) => v ? TRUE : FALSE;
        public bool booleanValue() => v;
        public override string toString() => v ? "true" : "false";
    }

    public static class Character
    {
        public static bool isUpperCase(char c) => char.IsUpper(c);
        public static char toUpperCase(char c) => char.ToUpperInvariant(c);
    }

    public static class Math
    {
        static readonly Random rnd = new Random();
        public static double random() { lock (rnd) return rnd.NextDouble(); }
    }

    [Serializable]
    public class Throwable : global::System.Exception
    {
        global::System.Exception cause;
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, global::System.Exception cause) : base(message, cause) { this.cause = cause; }
        public Throwable(global::System.Exception cause) : base(cause?.ToString(), cause) { this.cause = cause; }
        protected Throwable(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public virtual string getMessage() => base.Message == DefaultMessage ? null : base.Message;
        string DefaultMessage => "Exception of type '" + GetType().FullName + "' was thrown.";
        public virtual global::System.Exception getCause() => cause;
        public virtual void printStackTrace() => Console.Error.WriteLine(ToString());
        public static string instancehelper_getMessage(global::System.Exception e) => e is Throwable t ? t.getMessage() : e.Message;
        public static global::System.Exception instancehelper_getCause(global::System.Exception e) => e is Throwable t ? t.getCause() : e.InnerException;
        public static void instancehelper_printStackTrace(global::System.Exception e) => Console.Error.WriteLine(e.ToString());
    }

    [Serializable] public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string m) : base(m) { }
        public Exception(string m, global::System.Exception c) : base(m, c) { }
        public Exception(global::System.Exception c) : base(c) { }
        protected Exception(SerializationInfo i, StreamingContext c) : base(i, c) { }
    }
    [Serializable] public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string m) : base(m) { }
        public RuntimeException(global::System.Exception c) : base(c) { }
        protected RuntimeException(SerializationInfo i, StreamingContext c) : base(i, c) { }
    }
    [Serializable] public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string m) : base(m) { }
    }
    [Serializable] public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string m) : base(m) { }
        public IllegalStateException(global::System.Exception c) : base(c) { }
        protected IllegalStateException(SerializationInfo i, StreamingContext c) : base(i, c) { }
    }
    [Serializable] public class NumberFormatException : IllegalArgumentException { public NumberFormatException(string m) : base(m) { } }
    [Serializable] public class NullPointerException : RuntimeException { public NullPointerException() { } }
    [Serializable] public class ClassCastException : RuntimeException { public ClassCastException(string m) : base(m) { } protected ClassCastException(SerializationInfo i, StreamingContext c) : base(i, c) { } }
    [Serializable] public class ArithmeticException : RuntimeException { public ArithmeticException(string m) : base(m) { } }
    [Serializable] public class IndexOutOfBoundsException : RuntimeException { public IndexOutOfBoundsException() { } public IndexOutOfBoundsException(string m) : base(m) { } }
    [Serializable] public class ArrayIndexOutOfBoundsException : IndexOutOfBoundsException { public ArrayIndexOutOfBoundsException() { } }
    [Serializable] public class StringIndexOutOfBoundsException : IndexOutOfBoundsException { public StringIndexOutOfBoundsException(string m) : base(m) { } }
    [Serializable] public class ReflectiveOperationException : Exception { public ReflectiveOperationException(string m) : base(m) { } public ReflectiveOperationException(global::System.Exception c) : base(c) { } }
    [Serializable] public class NoSuchMethodException : ReflectiveOperationException { public NoSuchMethodException(string m) : base(m) { } }
    [Serializable] public class Error : Throwable { public Error() { } public Error(string m) : base(m) { } }
    [Serializable] public class AssertionError : Error { public AssertionError(object detail) : base(String.valueOf(detail)) { } }
    [Serializable] public class NoSuchFieldError : Error { }

    public sealed class StackTraceElement : Object { }
}

namespace java.lang.reflect
{
    public sealed class Method : java.lang.Object
    {
        readonly global::System.Reflection.MethodInfo m;
        internal Method(global::System.Reflection.MethodInfo m) { this.m = m; }
        public object invoke(object target, object[] args, ikvm.@internal.CallerID caller)
        {
            try { return m.Invoke(target, args); }
            catch (global::System.Reflection.TargetInvocationException e) { throw new InvocationTargetException(e.InnerException); }
        }
    }
    [global::System.Serializable] public class InvocationTargetException : ReflectiveOperationException { public InvocationTargetException(global::System.Exception c) : base(c) { } }
}
