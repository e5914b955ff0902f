// Stands in for the IKVM runtime the SDK was compiled against: its metadata attributes (no
// behaviour), ByteCodeHelper, ClassLiteral, CallerID, Serialization and ikvm.runtime.Util.
using System;

namespace IKVM.Attributes
{
    [Flags]
    public enum Modifiers : ushort
    {
        Public = 0x0001, Private = 0x0002, Protected = 0x0004, Static = 0x0008, Final = 0x0010,
        Super = 0x0020, Synchronized = 0x0020, Volatile = 0x0040, Bridge = 0x0040, Transient = 0x0080,
        VarArgs = 0x0080, Native = 0x0100, Interface = 0x0200, Abstract = 0x0400, Strictfp = 0x0800,
        Synthetic = 0x1000, Annotation = 0x2000, Enum = 0x4000
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class LineNumberTableAttribute : Attribute
    {
        public LineNumberTableAttribute(byte[] table) { }
        public LineNumberTableAttribute(ushort line) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ModifiersAttribute : Attribute
    {
        public ModifiersAttribute(Modifiers modifiers) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ThrowsAttribute : Attribute { public ThrowsAttribute(params string[] classes) { } }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class HideFromJavaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SignatureAttribute : Attribute { public SignatureAttribute(string signature) { } }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SourceFileAttribute : Attribute { public SourceFileAttribute(string file) { } }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class InnerClassAttribute : Attribute { public InnerClassAttribute(string innerClassName, Modifiers modifiers) { } }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class EnclosingMethodAttribute : Attribute { public EnclosingMethodAttribute(string className, string methodName, string signature) { } }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ImplementsAttribute : Attribute { public ImplementsAttribute(params string[] interfaces) { } }
}

namespace IKVM.Runtime
{
    public static class ByteCodeHelper
    {
        public enum MapFlags { None = 0, NoRemapping = 1, Unused = 2 }

        public static void arraycopy_primitive_1(Array src, int srcPos, Array dest, int destPos, int length)
        {
            if (src == null || dest == null) throw new java.lang.NullPointerException();
            if (srcPos < 0 || destPos < 0 || length < 0 || srcPos + length > src.Length || destPos + length > dest.Length)
                throw new java.lang.ArrayIndexOutOfBoundsException();
            Buffer.BlockCopy(src, srcPos, dest, destPos, length);
        }

        public static int d2i(double d)
        {
            if (double.IsNaN(d)) return 0;
            if (d >= int.MaxValue) return int.MaxValue;
            if (d <= int.MinValue) return int.MinValue;
            return (int)d;
        }

        /// <summary>Maps a .NET exception to its Java counterpart; returns it as T, or null.</summary>
        public static T MapException<T>(Exception e, MapFlags flags) where T : Exception
        {
            Exception mapped = e;
            if (e is NullReferenceException) mapped = new java.lang.NullPointerException();
            else if (e is InvalidCastException) mapped = new java.lang.ClassCastException(e.Message);
            else if (e is IndexOutOfRangeException) mapped = new java.lang.ArrayIndexOutOfBoundsException();
            else if (e is ArgumentOutOfRangeException) mapped = new java.lang.StringIndexOutOfBoundsException(e.Message);
            else if (e is ArithmeticException) mapped = new java.lang.ArithmeticException(e.Message);
            return mapped as T;
        }
    }
}

namespace ikvm.@internal
{
    public static class ClassLiteral<T>
    {
        public static java.lang.Class Value => java.lang.Class.of(typeof(T));
    }

    public abstract class CallerID
    {
        protected CallerID() { }
    }

    /// <summary>Java serialization hooks: the SDK's types only forward to the default behaviour.</summary>
    public static class Serialization
    {
        public static void readObject(object obj, System.Runtime.Serialization.SerializationInfo info) { }
        public static void writeObject(object obj, System.Runtime.Serialization.SerializationInfo info) { }
    }
}

namespace ikvm.runtime
{
    public static class Util
    {
        public static java.lang.Class getClassFromTypeHandle(RuntimeTypeHandle handle) => java.lang.Class.of(Type.GetTypeFromHandle(handle));
    }
}

