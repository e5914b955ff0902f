/*
 * Java-style enum, written as a sealed class, of the three padding choices that RSA.encrypt and
 * RSA.decrypt pass to Cipher.getInstance. The static constructor builds each choice once, with a
 * name and an ordinal, and stores it in a backing field. A read-only property exposes each field,
 * and a plain C# enum mirrors the same numbers. values() and valueOf give the array and by-name
 * lookup that java.lang.Enum callers expect.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using Enum = java.lang.Enum;

namespace io.soft.algorithm.api
{
    /// <summary>
    ///     <p>
    ///         Description :  The enum for the padding of RSA cipher.
    ///     </p>
    /// </summary>
    [Serializable]
    [Implements(new[]{"io.soft.algorithm.api.DataPadding"})]
    [Signature("Ljava/lang/Enum<Lio/soft/algorithm/api/RSAPadding;>;Lio/soft/algorithm/api/DataPadding;")]
    [Modifiers(Modifiers.Public | Modifiers.Super | Modifiers.Final | Modifiers.Enum)]
    public sealed class RSAPadding : Enum, DataPadding
    {
        // The three backing fields are assigned only in the static constructor, so every caller
        // shares the same instances.
        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
        internal static RSAPadding NoPaddingValue;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
        internal static RSAPadding PKCS1PaddingValue;

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
        internal static RSAPadding OAEPWithMGFAndSHA256PaddingValue;

        [Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final | Modifiers.Synthetic)]
        private static RSAPadding[] allValues;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public static void InitializeTypes()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("()V")]
        [LineNumberTable(3)]
        private RSAPadding(string name, int ordinal) : base(name, ordinal)
        {
            GC.KeepAlive(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(3)]
        public static RSAPadding[] values()
        {
            // Clone gives each caller a fresh array, so editing the result cannot reorder or
            // replace the entries in allValues.
            return (RSAPadding[]) allValues.Clone();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(3)]
        public static RSAPadding valueOf(string name)
        {
            // The lookup matches the exact constant name: "PKCS1Padding" returns
            // PKCS1PaddingValue, while "pkcs1padding" matches nothing and java.lang.Enum.valueOf
            // rejects it.
            return (RSAPadding) Enum.valueOf(ikvm.@internal.ClassLiteral<RSAPadding>.Value, name);
        }

        [LineNumberTable(new byte[]
        {
            159,
            146,
            112,
            112,
            240,
            61
        })]
        static RSAPadding()
        {
            // Ordinals 0, 1 and 2 must match the numbers in __Enum and the positions in allValues.
            NoPaddingValue = new RSAPadding("NoPadding", 0);
            PKCS1PaddingValue = new RSAPadding("PKCS1Padding", 1);
            OAEPWithMGFAndSHA256PaddingValue = new RSAPadding("OAEPWithMGFAndSHA256Padding", 2);
            // The array order follows the ordinals, and values() returns the entries in this
            // order.
            allValues = new RSAPadding[3]
            {
                NoPaddingValue,
                PKCS1PaddingValue,
                OAEPWithMGFAndSHA256PaddingValue
            };
        }

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
        public static RSAPadding NoPadding
        {
            [HideFromJava]
            get { return NoPaddingValue; }
        }

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
        public static RSAPadding PKCS1Padding
        {
            [HideFromJava]
            get { return PKCS1PaddingValue; }
        }

        [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
        public static RSAPadding OAEPWithMGFAndSHA256Padding
        {
            [HideFromJava]
            get { return OAEPWithMGFAndSHA256PaddingValue; }
        }

        [Serializable]
        [HideFromJava]
        public enum __Enum
        {
            /// <summary>
            /// These numbers must stay equal to the ordinals given in the static constructor.
            /// </summary>
            NoPadding = 0,
            PKCS1Padding = 1,
            OAEPWithMGFAndSHA256Padding = 2
        }
    }
}
