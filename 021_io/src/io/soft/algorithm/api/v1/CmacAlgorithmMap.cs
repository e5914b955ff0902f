/*
 * Maps each Algorithm ordinal to the case number used by the Cmac constructor: SM4 is 1, DESede is
 * 2 and AES is 3. Every other algorithm stays 0 and falls to that switch's default, which throws.
 */
namespace io.soft.algorithm.api.v1
{
	internal sealed class CmacAlgorithmMap
	{
		 internal static int[] AlgorithmOrdinalMap;

		 static CmacAlgorithmMap()
		 {
			 AlgorithmOrdinalMap = new int[Algorithm.values().Length];
			 try
			 {
				 AlgorithmOrdinalMap[Algorithm.Sm4Instance.ordinal()] = 1;
			 }
			 catch (java.lang.NoSuchFieldError)
			 {
			 }
			 try
			 {
				 AlgorithmOrdinalMap[Algorithm.DesedeInstance.ordinal()] = 2;
			 }
			 catch (java.lang.NoSuchFieldError)
			 {
			 }
			 try
			 {
				 AlgorithmOrdinalMap[Algorithm.AesInstance.ordinal()] = 3;
			 }
			 catch (java.lang.NoSuchFieldError)
			 {
			 }
		 }

		 private CmacAlgorithmMap()
		 {
		 }
	}
}
