/*
 * Builds a table, filled when the type is initialized, that maps the ordinal of each listed
 * DigestAlg constant to a fixed nonzero code from 1 to 7. The static constructor sizes the table
 * from DigestAlg.values() and fills one slot per constant, so any ordinal without an entry reads
 * as 0.
 */
using System;
using IKVM.Attributes;
using io.soft.algorithm.api.v1;
using io.soft.algorithm.exception;
using io.soft.algorithm.util;
using Throwable = java.lang.Throwable;
#pragma warning disable CS0626
namespace io.soft.algorithm.api
{
    internal sealed class DigestAlgOrdinals : java.lang.Object
    {
        [Modifiers(Modifiers.Synthetic | Modifiers.Static)]
        internal static int[] AlgOrdinalMap;

        /// <summary>
        /// The body is empty. Calling it still makes the runtime run the static constructor first
        /// if it has not yet run, which is how a caller can ensure AlgOrdinalMap is filled.
        /// </summary>
        public static void InitializeStatics()
        {
        }

        [LineNumberTable(13)]
        static DigestAlgOrdinals()
        {
            // The table is sized by the count of DigestAlg values, so every ordinal indexes within
            // range. For example, if Sha1Instance has ordinal 1, then AlgOrdinalMap[1] becomes 2.
            AlgOrdinalMap = new int[DigestAlg.values().Length];
            try
            {
                // Each assignment has its own catch for NoSuchFieldError, so one missing constant
                // leaves its slot at 0 while the remaining entries are still written.
                AlgOrdinalMap[DigestAlg.Md5Instance.ordinal()] = 1;
            }
            catch (java.lang.NoSuchFieldError)
            {
            }
            try
            {
                AlgOrdinalMap[DigestAlg.Sha1Instance.ordinal()] = 2;
            }
            catch (java.lang.NoSuchFieldError)
            {
            }
            try
            {
                AlgOrdinalMap[DigestAlg.Sm3Instance.ordinal()] = 3;
            }
            catch (java.lang.NoSuchFieldError)
            {
            }
            try
            {
                AlgOrdinalMap[DigestAlg.Sha224Instance.ordinal()] = 4;
            }
            catch (java.lang.NoSuchFieldError)
            {
            }
            try
            {
                AlgOrdinalMap[DigestAlg.Sha256Instance.ordinal()] = 5;
            }
            catch (java.lang.NoSuchFieldError)
            {
            }
            try
            {
                AlgOrdinalMap[DigestAlg.Sha384Instance.ordinal()] = 6;
            }
            catch (java.lang.NoSuchFieldError)
            {
            }
            try
            {
                AlgOrdinalMap[DigestAlg.Sha512Instance.ordinal()] = 7;
            }
            catch (java.lang.NoSuchFieldError)
            {
            }
        }


        [Modifiers(Modifiers.Synthetic)]
        internal DigestAlgOrdinals() { }
    }
}
