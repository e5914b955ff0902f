/*
 * Models the three symmetric algorithms as a Java-style enum. A private constructor gives each
 * instance a name and an ordinal, and the static constructor builds AES, DES and SM4 in that
 * order, with ordinals 0, 1 and 2, filling allValues in the same order. values() and valueOf look
 * instances up from that list or by name, while the AES, DES and SM4 properties expose the same
 * instances to C# callers. SymmetricKey compares against these instances by reference and maps
 * their ordinals to key classes.
 */
using System;
using ikvm.@internal;
using io.soft.algorithm.api;
using java.lang;
using java.lang.reflect;
using Modifiers = global::IKVM.Attributes.Modifiers;
using HideFromJavaAttribute = global::IKVM.Attributes.HideFromJavaAttribute;
using System.Runtime.CompilerServices;

namespace io.soft.algorithm.api{
    [global::System.Serializable]
    [global::IKVM.Attributes.SignatureAttribute("Ljava/lang/Enum<Lio/soft/algorithm/api/SymmetricAlg;>;")]
    [global::IKVM.Attributes.ModifiersAttribute(((global::IKVM.Attributes.Modifiers)16433))]
    public sealed class
    SymmetricAlg : global::java.lang.Enum
    {
        [global::IKVM.Attributes.ModifiersAttribute(((Modifiers)16409))]
        internal static SymmetricAlg AesInstance;
        
        [global::IKVM.Attributes.ModifiersAttribute(((Modifiers)16409))]
        internal static SymmetricAlg DesInstance;
        
        [global::IKVM.Attributes.ModifiersAttribute(((Modifiers)16409))]
        internal static SymmetricAlg Sm4Instance;
        
        [global::IKVM.Attributes.ModifiersAttribute(((Modifiers)4122))]
        private static SymmetricAlg[] allValues;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitializeConstants()
        {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.SignatureAttribute("()V")]
        private SymmetricAlg(string name, int ordinal) : base(name, ordinal)
        {
            global::System.GC.KeepAlive(this);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SymmetricAlg[] values()
        {
            // Returns a copy, so a caller writing to the array cannot change the list that later
            // calls see.
            return (SymmetricAlg[]) allValues.Clone();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SymmetricAlg valueOf(string name)
        {
            // Looks up by the exact name given to the constructor, such as "SM4", with the lookup
            // done by java.lang.Enum.valueOf.
            return (SymmetricAlg) global::java.lang.Enum.valueOf(ClassLiteral<SymmetricAlg>.Value, name);
        }
        
        static SymmetricAlg()
        {
            // The order of these lines fixes each ordinal. AlgOrdinalMap in SymmetricKey indexes
            // by those ordinals; for example, SM4 is slot 2.
            AesInstance = new SymmetricAlg("AES", 0);
            DesInstance = new SymmetricAlg("DES", 1);
            Sm4Instance = new SymmetricAlg("SM4", 2);
            allValues = new SymmetricAlg[]{AesInstance, DesInstance, Sm4Instance};
        }
        
        [global::IKVM.Attributes.ModifiersAttribute(((Modifiers)16409))]
        public static SymmetricAlg AES
        {
            [HideFromJava]
            get
            {
                return AesInstance;
            }
        }
        
        [global::IKVM.Attributes.ModifiersAttribute(((Modifiers)16409))]
        public static SymmetricAlg DES
        {
            [HideFromJava]
            get
            {
                return DesInstance;
            }
        }
        
        [global::IKVM.Attributes.ModifiersAttribute(((Modifiers)16409))]
        public static SymmetricAlg SM4
        {
            [HideFromJava]
            get
            {
                return Sm4Instance;
            }
        }
    }
}
