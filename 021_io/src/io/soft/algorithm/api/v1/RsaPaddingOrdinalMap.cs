/*
 * Maps each RSAPadding ordinal to a case number from 1 to 3 for code that switches on padding; any
 * ordinal left unset keeps the default 0.
 */
namespace io.soft.algorithm.api.v1
{
    internal sealed class RsaPaddingOrdinalMap : java.lang.Object
    {
        internal static int[] OrdinalMap;

        public static void RunStaticInit()
        {
        }

        static RsaPaddingOrdinalMap()
        {
            OrdinalMap = new int[RSAPadding.values().Length];
            OrdinalMap[RSAPadding.NoPaddingValue.ordinal()] = 1;
            OrdinalMap[RSAPadding.PKCS1PaddingValue.ordinal()] = 2;
            OrdinalMap[RSAPadding.OAEPWithMGFAndSHA256PaddingValue.ordinal()] = 3;
        }

        private RsaPaddingOrdinalMap()
        {
        }
    }
}
