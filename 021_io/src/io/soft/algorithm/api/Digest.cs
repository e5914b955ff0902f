using io.soft.algorithm.api.v1;
using io.soft.algorithm.exception;
using io.soft.algorithm.util;

namespace io.soft.algorithm.api
{


	using Checker = io.soft.algorithm.util.Checker;

	/// <summary>
	/// <seealso cref= MD5 </seealso>
	/// <seealso cref= SHA1 </seealso>
	/// <seealso cref= SHA2 </seealso>
	/// <seealso cref= SHA3 </seealso>
	/// <seealso cref= SM3 </seealso>
	/// <seealso cref= @create 8/16/18 2:11 PM </seealso>
	/// <seealso cref= @since 1.0.7 </seealso>
	/// <seealso cref= @version 1.0.7 </seealso>
	/// </summary>
	public sealed class Digest
	{

	  /// <param name="data"> The data to hash. </param>
	  /// <param name="alg"> The digest algorithm. </param>
	  /// <returns> The hash value of the given data. </returns>
	  /// <exception cref="AlgorithmCallingException"> If an illegal argument. </exception>
	  public static byte[] digest(byte[] data, DigestAlg alg)
	  {
		// Checked before alg.ordinal() so that a null alg raises the library's exception instead
		// of a null dereference.
		Checker.check(!(object.ReferenceEquals(alg, null)), "Illegal argument `alg`: alg must not be null.");
		// The case numbers come from DigestAlgOrdinals.AlgOrdinalMap, not from ordinal() directly.
		// SM3 has ordinal 6 but lands on case 3, so a new DigestAlg constant needs an entry in
		// that map as well as a case here.
		switch (DigestAlgOrdinals.AlgOrdinalMap[alg.ordinal()])
		{
		  case 1:
			// MD5
			return MessageDigest.getInstance(Algorithm.Md5Instance).digest(data);
		  case 2:
			// SHA1
			return MessageDigest.getInstance(Algorithm.Sha1Instance).digest(data);
		  case 3:
			// SM3
			return MessageDigest.getInstance(Algorithm.Sm3Instance).digest(data);
		  case 4:
			// SHA224
			return MessageDigest.getInstance(Algorithm.Sha224Instance).digest(data);
		  case 5:
			// SHA256
			return MessageDigest.getInstance(Algorithm.Sha256Instance).digest(data);
		  case 6:
			// SHA384
			return MessageDigest.getInstance(Algorithm.Sha384Instance).digest(data);
		  case 7:
			// SHA512
			return MessageDigest.getInstance(Algorithm.Sha512Instance).digest(data);
		  // Reached for any mapped value outside 1..7, so a constant added to DigestAlg without a
		  // matching case fails here.
		  default:
			throw new AlgorithmCallingException("Can not support digest algorithm %s.", alg.name());
		}
	  }

	  /// <param name="key"> The key to use. </param>
	  /// <param name="data"> The data to hash. </param>
	  /// <param name="alg"> The HMAC algorithm. </param>
	  /// <returns> The HMAC value of the given data. </returns>
	  /// <exception cref="AlgorithmCallingException"> If an illegal argument. </exception>
	  public static byte[] hmac(byte[] key, byte[] data, DigestAlg alg)
	  {
		Checker.check(!(object.ReferenceEquals(alg, null)), "Illegal argument `alg`: alg must not be null.");
		// Same ordinal mapping as digest(); both switches must be kept in step when a constant is
		// added.
		switch (DigestAlgOrdinals.AlgOrdinalMap[alg.ordinal()])
		{
		  // The key goes to MAC unchanged; no length check is made here.
		  case 1:
			// MD5
			return MAC.getInstance(Algorithm.Md5Instance).mac(key, data);
		  case 2:
			// SHA1
			return MAC.getInstance(Algorithm.Sha1Instance).mac(key, data);
		  case 3:
			// SM3
			return MAC.getInstance(Algorithm.Sm3Instance).mac(key, data);
		  case 4:
			// SHA224
			return MAC.getInstance(Algorithm.Sha224Instance).mac(key, data);
		  case 5:
			// SHA256
			return MAC.getInstance(Algorithm.Sha256Instance).mac(key, data);
		  case 6:
			// SHA384
			return MAC.getInstance(Algorithm.Sha384Instance).mac(key, data);
		  case 7:
			// SHA512
			return MAC.getInstance(Algorithm.Sha512Instance).mac(key, data);
		  default:
			throw new AlgorithmCallingException("Can not support HMAC algorithm %s.", alg.name());
		}
	  }
	}
}
