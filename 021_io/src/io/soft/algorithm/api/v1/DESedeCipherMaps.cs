/*
 * Builds two lookup tables indexed by ordinal, one for Mode and one for Padding, each holding a
 * small case number starting at 1. Entries that are not listed keep the array default of 0. A
 * NoSuchFieldError on any entry is swallowed, so the remaining entries are still filled.
 */
using io.soft.algorithm.api;

namespace io.soft.algorithm.api.v1
{
	internal sealed class DESedeCipherMaps
	{
		internal static int[] PaddingOrdinalMap;

		internal static int[] ModeOrdinalMap;

		static DESedeCipherMaps()
		{
			// ECB through CTR get 1 to 5. NONE and GCM get no entry here and read as 0.
			ModeOrdinalMap = new int[Mode.values().Length];
			try
			{
				ModeOrdinalMap[Mode.EcbInstance.ordinal()] = 1;
			}
			catch (java.lang.NoSuchFieldError)
			{
			}
			try
			{
				ModeOrdinalMap[Mode.CbcInstance.ordinal()] = 2;
			}
			catch (java.lang.NoSuchFieldError)
			{
			}
			try
			{
				ModeOrdinalMap[Mode.CfbInstance.ordinal()] = 3;
			}
			catch (java.lang.NoSuchFieldError)
			{
			}
			try
			{
				ModeOrdinalMap[Mode.OfbInstance.ordinal()] = 4;
			}
			catch (java.lang.NoSuchFieldError)
			{
			}
			try
			{
				ModeOrdinalMap[Mode.CtrInstance.ordinal()] = 5;
			}
			catch (java.lang.NoSuchFieldError)
			{
			}

			// The eight paddings get 1 to 8 in the order below. Any other Padding value reads as
			// 0.
			PaddingOrdinalMap = new int[Padding.values().Length];
			try
			{
				PaddingOrdinalMap[Padding.NoPaddingInstance.ordinal()] = 1;
			}
			catch (java.lang.NoSuchFieldError)
			{
			}
			try
			{
				PaddingOrdinalMap[Padding.Pkcs7Instance.ordinal()] = 2;
			}
			catch (java.lang.NoSuchFieldError)
			{
			}
			try
			{
				PaddingOrdinalMap[Padding.Pkcs5Instance.ordinal()] = 3;
			}
			catch (java.lang.NoSuchFieldError)
			{
			}
			try
			{
				PaddingOrdinalMap[Padding.ZeroInstance.ordinal()] = 4;
			}
			catch (java.lang.NoSuchFieldError)
			{
			}
			try
			{
				PaddingOrdinalMap[Padding.OptionalZeroInstance.ordinal()] = 5;
			}
			catch (java.lang.NoSuchFieldError)
			{
			}
			try
			{
				PaddingOrdinalMap[Padding.IsoIce7816d4Instance.ordinal()] = 6;
			}
			catch (java.lang.NoSuchFieldError)
			{
			}
			try
			{
				PaddingOrdinalMap[Padding.Ansix923Instance.ordinal()] = 7;
			}
			catch (java.lang.NoSuchFieldError)
			{
			}
			try
			{
				PaddingOrdinalMap[Padding.Iso10126Instance.ordinal()] = 8;
			}
			catch (java.lang.NoSuchFieldError)
			{
			}
		}

		private DESedeCipherMaps()
		{
		}
	}
}
