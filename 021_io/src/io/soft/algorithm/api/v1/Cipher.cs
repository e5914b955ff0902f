/*
 * Declares the cipher contract for byte arrays, streams and files, and a factory that checks the
 * mode and padding for the chosen algorithm before building a concrete cipher. setIv and setAad
 * return a Cipher, so calls can be chained before encrypting or decrypting. The factory maps the
 * algorithm's ordinal to a case number through AlgorithmOrdinalMap.
 */
using static io.soft.algorithm.util.Checker;
using io.soft.algorithm.api;
using io.soft.algorithm.exception;
using java.io;

namespace io.soft.algorithm.api.v1
{
    public abstract class Cipher
    {
	   public abstract byte[] encrypt(byte[] key, byte[] plainText);
	   public abstract byte[] decrypt(byte[] key, byte[] cipherText);

	   public abstract Cipher setIv(byte[] iv);

	   public abstract Cipher setAad(byte[] aad);

	   public abstract void encrypt(byte[] key, InputStream @is, OutputStream os);
	   public abstract void decrypt(byte[] key, InputStream @is, OutputStream os);

	   public abstract void encrypt(byte[] key, File @is, File os);
	   public abstract void decrypt(byte[] key, File @is, File os);

		  /**
		   * Get a instance of the Cipher.
		   */
		public static Cipher getInstance(Algorithm alg, Mode mode, DataPadding padding) {
			  // Any algorithm whose ordinal maps to none of 1 to 6 reaches the default branch and
			  // throws.
			  switch (AlgorithmOrdinalMap.OrdinalMap[alg.ordinal()])
			  {
			  case 1: // SM2
				  // SM2 only accepts the exact NoPadding and NONE instances, compared by
				  // reference.
				  check(padding == Padding.NoPaddingInstance, "SM2 cipher only support the NoPadding.");
				  check(mode == Mode.NoneInstance, "SM2 cipher only support the NONE mode.");
				  return new SM2Cipher();
			  case 2: // RSA
				  check(mode == Mode.NoneInstance, "RSA cipher only support the NONE mode.");
			 // A padding that is not an RSAPadding fails this cast.
			 return new RSACipher((RSAPadding) padding);
			 case 3: // ECC
					 // ECC is a known algorithm here but always throws instead of returning a
					 // cipher.
					 throw new AlgorithmCallingException("There is no support for Algorithm ECC cipher.");

				case 4: // AES
				check(!mode.equals(Mode.NoneInstance), "AES cipher does not support Mode.NONE.");
				check(padding != null, "the padding can not be null.");
				return new AESCipher(mode, (Padding) padding);

			case 5: // DESede
				check(!mode.equals(Mode.NoneInstance), "3DES cipher does not support Mode.NONE.");
				// Of the block ciphers, only 3DES rejects GCM at this point. AES and SM4 accept
				// any mode except NONE.
				check(!mode.equals(Mode.GcmInstance), "3DES cipher does not support GCM mode.");
				check(padding != null, "the padding can not be null.");
				return new DESedeCipher(mode, (Padding) padding);

			case 6: // SM4
				check(!mode.equals(Mode.NoneInstance), "SM4 cipher does not support Mode.NONE.");
				check(padding != null, "the padding can not be null.");
				return new SM4Cipher(mode, (Padding) padding);
					  default:
						  throw new AlgorithmCallingException("Cipher does not support this algorithm:" + alg);
			  }
		}
    }
}
