/*
 * Builds two lookup tables, once, in the static constructor. Each table turns the ordinal of a
 * Mode or Padding constant into a fixed case number starting at 1. ModeOrdinals covers six modes
 * and PaddingOrdinals covers eight paddings. Each array is sized by values().Length, so any
 * constant not listed keeps the default 0. Every assignment sits in its own try that swallows
 * NoSuchFieldError, so a constant that cannot be resolved leaves only its own slot at 0 while the
 * remaining entries are still filled.
 */
using io.soft.algorithm.api;
using java.lang;

namespace io.soft.algorithm.api.v1
{
    internal static class EnumSwitchMaps
    {
        /// <summary>
        /// Indexed by Padding ordinal; holds 1 to 8 for the listed paddings and 0 otherwise.
        /// </summary>
        internal static int[] PaddingOrdinals;
        internal static int[] ModeOrdinals;

        /// <summary>
        /// Empty body; calling it from outside runs the static constructor first if it has not run
        /// yet, so both tables are filled after the call.
        /// </summary>
        public static void NoOp()
        {
        }

        static EnumSwitchMaps()
        {
            ModeOrdinals = new int[Mode.values().Length];
            try
            {
                // Example: if Mode has six constants, the array has six slots, EcbInstance's slot
                // becomes 1 and CbcInstance's slot becomes 2.
                ModeOrdinals[Mode.EcbInstance.ordinal()] = 1;
            }
            catch (NoSuchFieldError ex)
            {
            }
            try
            {
                ModeOrdinals[Mode.CbcInstance.ordinal()] = 2;
            }
            catch (NoSuchFieldError ex)
            {
            }
            try
            {
                ModeOrdinals[Mode.CfbInstance.ordinal()] = 3;
            }
            catch (NoSuchFieldError ex)
            {
            }
            try
            {
                ModeOrdinals[Mode.OfbInstance.ordinal()] = 4;
            }
            catch (NoSuchFieldError ex)
            {
            }
            try
            {
                ModeOrdinals[Mode.CtrInstance.ordinal()] = 5;
            }
            catch (NoSuchFieldError ex)
            {
            }
            try
            {
                ModeOrdinals[Mode.GcmInstance.ordinal()] = 6;
            }
            catch (NoSuchFieldError ex)
            {
            }
            PaddingOrdinals = new int[Padding.values().Length];
            try
            {
                PaddingOrdinals[Padding.NoPaddingInstance.ordinal()] = 1;
            }
            catch (NoSuchFieldError ex)
            {
            }
            try
            {
                PaddingOrdinals[Padding.Pkcs7Instance.ordinal()] = 2;
            }
            catch (NoSuchFieldError ex)
            {
            }
            try
            {
                PaddingOrdinals[Padding.Pkcs5Instance.ordinal()] = 3;
            }
            catch (NoSuchFieldError ex)
            {
            }
            try
            {
                PaddingOrdinals[Padding.ZeroInstance.ordinal()] = 4;
            }
            catch (NoSuchFieldError ex)
            {
            }
            try
            {
                PaddingOrdinals[Padding.OptionalZeroInstance.ordinal()] = 5;
            }
            catch (NoSuchFieldError ex)
            {
            }
            try
            {
                PaddingOrdinals[Padding.Ansix923Instance.ordinal()] = 6;
            }
            catch (NoSuchFieldError ex)
            {
            }
            try
            {
                PaddingOrdinals[Padding.IsoIce7816d4Instance.ordinal()] = 7;
            }
            catch (NoSuchFieldError ex)
            {
            }
            try
            {
                PaddingOrdinals[Padding.Iso10126Instance.ordinal()] = 8;
            }
            catch (NoSuchFieldError ex)
            {
            }
        }
    }
}
