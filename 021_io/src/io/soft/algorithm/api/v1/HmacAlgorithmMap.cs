/*
 * Maps each Algorithm ordinal to the case number used by Hmac's constructor switch. The table is
 * sized to every Algorithm value, so unlisted algorithms keep 0 and are rejected there.
 */
#pragma warning disable 1591

namespace io.soft.algorithm.api.v1
{
	internal static class HmacAlgorithmMap
	{
		internal static int[] OrdinalMap;

		static HmacAlgorithmMap()
		{
			OrdinalMap = new int[Algorithm.values().Length];
			OrdinalMap[Algorithm.Sha1Instance.ordinal()] = 1;
			OrdinalMap[Algorithm.Md5Instance.ordinal()] = 2;
			OrdinalMap[Algorithm.Sha224Instance.ordinal()] = 3;
			OrdinalMap[Algorithm.Sha256Instance.ordinal()] = 4;
			OrdinalMap[Algorithm.Sha384Instance.ordinal()] = 5;
			OrdinalMap[Algorithm.Sha512Instance.ordinal()] = 6;
			OrdinalMap[Algorithm.Sm3Instance.ordinal()] = 7;
		}
	}
}
