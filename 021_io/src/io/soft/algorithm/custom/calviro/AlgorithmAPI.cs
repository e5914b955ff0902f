/*
 * Provides SM2 signing and verification, plus a digital envelope in which data is encrypted with
 * an SM4 session key and that key is encrypted with an SM2 public key. Every public method
 * requires algFlag 1. Rejected flags are reported on standard output, and the method then returns
 * null or false instead of throwing. unionEncDataWithByEnv builds an EnvelopeContainer whose
 * keyCipher and dataCipher hex strings become the keyBy and encryptData inputs of
 * unionDecDataWithByEnv. That call must use the same separator, paddingFlag, algorithmID and iv.
 * The class keeps no state, so its calls need no particular order.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;

namespace io.soft.algorithm.custom.calviro
{
	public class AlgorithmAPI : java.lang.Object
	{
		[LineNumberTable(12)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AlgorithmAPI()
		{
		}

		/// <summary>
		/// Signs data with the SM2 private key in signVkValue and returns the signature as hex, or
		/// null when algFlag is not 1.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 170, 100, 111, 226, 82, 127, 34, 104, 109,
			144
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string unionSign(int algFlag, byte[] signVkValue, string hashID, string userID, byte[] data)
		{
			string result;
			if (algFlag != 1)
			{
				global::java.lang.System.@out.println("algorithm flag must be 1.");
				result = null;
			}
			else
			{
				// The condition passed to Checker.check holds only when hashID is null, empty or
				// "03"; any other id makes it false and is named in the message.
				global::io.soft.algorithm.util.Checker.check(((!(hashID != null) || global::java.lang.String.instancehelper_equals("03", hashID) || global::java.lang.String.instancehelper_length(hashID) == 0) ? 1 : 0) != 0, new global::java.lang.StringBuilder().append("the hash id for sm2 signature can not be ").append(hashID).toString(), new object[0]);
				// Only the private key is supplied; the public-key slot is null.
				global::io.soft.algorithm.api.SM2 sm = global::io.soft.algorithm.api.SM2.newInstance(null, signVkValue);
				// A null or empty userID selects the sign overload without an identifier;
				// otherwise the identifier's bytes in the platform default charset are passed, so
				// the verifier must use the same userID.
				if (userID == null || global::java.lang.String.instancehelper_length(userID) == 0)
				{
					result = global::io.soft.algorithm.util.Hex.encode(sm.sign(data));
				}
				else
				{
					result = global::io.soft.algorithm.util.Hex.encode(sm.sign(data, global::java.lang.String.instancehelper_getBytes(userID)));
				}
			}
			return result;
		}

		/// <summary>
		/// Checks a hex signature over data with the SM2 public key, returning false when algFlag
		/// is not 1; the hashID and userID rules match unionSign, so a signature verifies only with
		/// the userID it was made with.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			23, 100, 111, 226, 82, 127, 34, 104, 109, 146
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual bool unionVerifySign(int algFlag, byte[] verifySignPkValue, string hashID, string userID, byte[] data, string sign)
		{
			bool result;
			if (algFlag != 1)
			{
				global::java.lang.System.@out.println("algorithm flag must be 1.");
				result = false;
			}
			else
			{
				global::io.soft.algorithm.util.Checker.check(((!(hashID != null) || global::java.lang.String.instancehelper_equals("03", hashID) || global::java.lang.String.instancehelper_length(hashID) == 0) ? 1 : 0) != 0, new global::java.lang.StringBuilder().append("the hash id for sm2 signature can not be ").append(hashID).toString(), new object[0]);
				// Only the public key is supplied here, the mirror of unionSign.
				global::io.soft.algorithm.api.SM2 sm = global::io.soft.algorithm.api.SM2.newInstance(verifySignPkValue, null);
				if (userID == null || global::java.lang.String.instancehelper_length(userID) == 0)
				{
					result = sm.verify(global::io.soft.algorithm.util.Hex.decode(sign), data);
				}
				else
				{
					result = sm.verify(global::io.soft.algorithm.util.Hex.decode(sign), data, global::java.lang.String.instancehelper_getBytes(userID));
				}
			}
			return result;
		}

		/// <summary>
		/// Builds a digital envelope: chooses an SM4 key, encrypts it with the hex SM2 public key
		/// pkValue, then encrypts data with it; prints a message and returns null on any rejected
		/// flag.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 112, 163, 100, 111, 162, 103, 111, 130, 114,
			111, 226, 82, 110, 111, 130, 166, 100, 114, 111, 194, 105,
			111, 194, 102, 99, 136, 107, 103, 187, 2, 98, 146, 98,
			131, 235, 69, 100, 104, 118, 176, 103, 141, 105, 111, 194,
			100, 137, 167, 100, 137, 167, 165, 127, 5, 199, 99, 112,
			125, 105, 111, 130, 133, 146, 240, 69, 103, 108, 105, 143,
			115, 109, 101, 127, 21, 108, 156, 127, 21, 105, 250, 56,
			237, 76, 150, 105
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual EnvelopeContainer unionEncDataWithByEnv(int algFlag, string pkValue, int keyMode, string keyType, string keyValue, byte[] data, int dataType, string separator, int paddingFlag, int algorithmID, string iv)
		{
			if (algFlag != 1)
			{
				global::java.lang.System.@out.println("algFlag必须为1");
				return null;
			}
			// keyMode 0 generates a random key, 2 uses keyValue, and 3 also uses keyValue but
			// skips the keyType checks below.
			if (keyMode != 0 && keyMode != 2 && keyMode != 3)
			{
				global::java.lang.System.@out.println("keyMode必须为0或2");
				return null;
			}
			if (keyMode != 3)
			{
				if (keyType == null || global::java.lang.String.instancehelper_equals("", keyType))
				{
					global::java.lang.System.@out.println("keyType为空");
					return null;
				}
				if (!global::java.lang.String.instancehelper_equals("S", keyType))
				{
					global::java.lang.System.@out.println("keyType必须为S");
					return null;
				}
			}
			global::io.soft.algorithm.api.v1.Algorithm algorithm = global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance;
			// Only keyMode 2 demands a keyValue; with keyMode 3 it is used as given.
			if (keyMode == 2 && (keyValue == null || global::java.lang.String.instancehelper_equals("", keyValue)))
			{
				global::java.lang.System.@out.println("keyValue为空");
				return null;
			}
			if (algorithmID != 0 && algorithmID != 1)
			{
				global::java.lang.System.@out.println("algorithmID必须为0或则1");
				return null;
			}
			string value;
			if (keyMode == 0)
			{
				// The session key is 16 random bytes from a SHA1PRNG SecureRandom, kept as 32 hex
				// digits so it goes through the same Hex.decode path as a caller-supplied
				// keyValue.
				byte[] randomKey = new byte[16];
				try
				{
					global::java.security.SecureRandom random = global::java.security.SecureRandom.getInstance("SHA1PRNG");
					random.nextBytes(randomKey);
					value = global::io.soft.algorithm.util.Hex.encode(randomKey);
				}
				catch (global::java.security.NoSuchAlgorithmException ex)
				{
					// A missing SHA1PRNG provider surfaces as an AlgorithmCallingException.
					throw new global::io.soft.algorithm.exception.AlgorithmCallingException("Generate random key failed.", ex);
				}
			}
			else
			{
				value = keyValue;
			}
			byte[] bytes = global::java.lang.String.instancehelper_getBytes("");
			// The decoded session key is SM2-encrypted with the decoded public key; its hex form
			// becomes keyCipher, which unionDecDataWithByEnv takes as keyBy.
			if (algFlag == 1)
			{
				byte[] cipherKey = global::io.soft.algorithm.util.Hex.decode(pkValue);
				global::io.soft.algorithm.api.v1.Cipher sm2Cipher = global::io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm2Instance, global::io.soft.algorithm.api.v1.Mode.NoneInstance, global::io.soft.algorithm.api.Padding.NoPaddingInstance);
				bytes = sm2Cipher.encrypt(cipherKey, global::io.soft.algorithm.util.Hex.decode(value));
			}
			global::io.soft.algorithm.custom.calviro.EnvelopeContainer envelopeContainer = new global::io.soft.algorithm.custom.calviro.EnvelopeContainer();
			envelopeContainer.setKeyCipher(global::io.soft.algorithm.util.Hex.encode(bytes));
			// paddingFlag is checked only after the session key has been SM2-encrypted, so an
			// invalid value still does that work before returning null.
			if (paddingFlag != 0 && paddingFlag != 1)
			{
				global::java.lang.System.@out.println("paddingFlag必须为0或1");
				return null;
			}
			global::io.soft.algorithm.api.Padding padding;
			// paddingFlag 0 means no padding, so each piece encrypted must already fill whole SM4
			// blocks; 1 selects PKCS5 padding.
			if (paddingFlag == 0)
			{
				padding = global::io.soft.algorithm.api.Padding.NoPaddingInstance;
			}
			else
			{
				padding = global::io.soft.algorithm.api.Padding.Pkcs5Instance;
			}
			global::io.soft.algorithm.api.v1.Mode mode;
			// algorithmID 0 selects ECB and 1 selects CBC.
			if (algorithmID == 0)
			{
				mode = global::io.soft.algorithm.api.v1.Mode.EcbInstance;
			}
			else
			{
				mode = global::io.soft.algorithm.api.v1.Mode.CbcInstance;
			}
			// CBC without an IV falls back to a fixed default; since keyType must be "S" unless
			// keyMode is 3, this covers every CBC call here, and the decrypting side applies the
			// same default.
			if (algorithmID == 1 && (global::java.lang.String.instancehelper_equals("S", keyType) || keyMode == 3) && (iv == null || global::java.lang.String.instancehelper_equals("", iv)))
			{
				iv = "00000000000000000000000000000000";
			}
			string[] parts = null;
			if (separator != null && global::java.lang.String.instancehelper_length(separator) != 0)
			{
				// A backslash is prefixed because split takes a regular expression; a
				// one-character separator such as | becomes \| and is matched literally.
				string separatorPattern = new global::java.lang.StringBuilder().append("\\").append(separator).toString();
				// dataType is validated only when a separator is given; without one, the whole
				// data array is encrypted as raw bytes.
				if (dataType != 0 && dataType != 1)
				{
					global::java.lang.System.@out.println("dataType 必须为0或者1");
					return null;
				}
				if (dataType == 1)
				{
					// Both branches split data decoded as text in the default charset; dataType
					// only changes how each part becomes bytes below.
					parts = global::java.lang.String.instancehelper_split(global::java.lang.String.newhelper(data), separatorPattern);
				}
				else
				{
					parts = global::java.lang.String.instancehelper_split(global::java.lang.String.newhelper(data), separatorPattern);
				}
			}
			string dataCipher = "";
			global::io.soft.algorithm.api.v1.Cipher cipher = global::io.soft.algorithm.api.v1.Cipher.getInstance(algorithm, mode, padding);
			// Only CBC is given an IV.
			if (mode == global::io.soft.algorithm.api.v1.Mode.CbcInstance)
			{
				cipher.setIv(global::io.soft.algorithm.util.Hex.decode(iv));
			}
			if (separator != null && global::java.lang.String.instancehelper_length(separator) != 0)
			{
				int index = 0;
				// Each part is encrypted separately with the same key, hex-encoded and rejoined
				// with the original separator; for example "ab|cd" with separator "|" and dataType
				// 0 gives hex(enc("ab")) + "|" + hex(enc("cd")), and Java split drops trailing
				// empty parts, so "ab|" yields one part.
				while (index < parts.Length)
				{
					// dataType 1 treats each part as hex and encrypts the decoded bytes; dataType
					// 0 encrypts the part's own text bytes.
					if (dataType == 1)
					{
						dataCipher = new global::java.lang.StringBuilder().append(dataCipher).append(global::io.soft.algorithm.util.Hex.encode(cipher.encrypt(global::io.soft.algorithm.util.Hex.decode(value), global::io.soft.algorithm.util.Hex.decode(parts[index])))).toString();
						// The separator goes only between parts, never after the last.
						if (index < parts.Length - 1)
						{
							dataCipher = new global::java.lang.StringBuilder().append(dataCipher).append(separator).toString();
						}
					}
					else
					{
						dataCipher = new global::java.lang.StringBuilder().append(dataCipher).append(global::io.soft.algorithm.util.Hex.encode(cipher.encrypt(global::io.soft.algorithm.util.Hex.decode(value), global::java.lang.String.instancehelper_getBytes(parts[index])))).toString();
						if (index < parts.Length - 1)
						{
							dataCipher = new global::java.lang.StringBuilder().append(dataCipher).append(separator).toString();
						}
					}
					index++;
				}
			}
			else
			{
				// Without a separator, the whole data array is one message, so dataCipher is a
				// single hex string.
				dataCipher = global::io.soft.algorithm.util.Hex.encode(cipher.encrypt(global::io.soft.algorithm.util.Hex.decode(value), data));
			}
			envelopeContainer.setDataCipher(dataCipher);
			return envelopeContainer;
		}

		/// <summary>
		/// Opens an envelope made by unionEncDataWithByEnv: it SM2-decrypts keyBy with the hex
		/// private key encryptVkValue to recover the SM4 key, then decrypts encryptData, returning
		/// null after printing on a rejected algFlag, exportFlag, algorithmID or paddingFlag.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			160, 170, 100, 111, 130, 105, 111, 162, 105, 111,
			130, 130, 230, 72, 100, 102, 134, 226, 69, 100, 103, 118,
			175, 105, 111, 194, 100, 137, 167, 100, 137, 167, 165, 127,
			0, 199, 108, 105, 143, 99, 109, 125, 171, 103, 115, 109,
			100, 127, 16, 108, 124, 101, 127, 16, 105, 250, 56, 237,
			76, 100, 120, 101, 182
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string unionDecDataWithByEnv(int algFlag, string encryptVkValue, string keyBy, string encryptData, string separator, int paddingFlag, int exportFlag, int algorithmID, string iv)
		{
			string result;
			if (algFlag != 1)
			{
				global::java.lang.System.@out.println("algorithm flag must be 1.");
				result = null;
			}
			else if (exportFlag != 0 && exportFlag != 1)
			{
				global::java.lang.System.@out.println("export flag must be 0 or 1.");
				result = null;
			}
			else if (algorithmID != 0 && algorithmID != 1)
			{
				global::java.lang.System.@out.println("algorithmID必须为0或则1");
				result = null;
			}
			else
			{
				global::io.soft.algorithm.api.v1.Algorithm algorithm = null;
				string keyType = "";
				// keyType is fixed to "S", so the CBC default-IV rule below matches the encrypting
				// side.
				if (algFlag == 1)
				{
					keyType = "S";
					algorithm = global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance;
				}
				byte[] cipherKey = null;
				if (algFlag == 1)
				{
					byte[] privateKey = global::io.soft.algorithm.util.Hex.decode(encryptVkValue);
					global::io.soft.algorithm.api.v1.Cipher sm2Cipher = global::io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm2Instance, global::io.soft.algorithm.api.v1.Mode.NoneInstance, global::io.soft.algorithm.api.Padding.NoPaddingInstance);
					// cipherKey holds the raw SM4 key bytes and is used directly below without hex
					// decoding.
					cipherKey = sm2Cipher.decrypt(privateKey, global::io.soft.algorithm.util.Hex.decode(keyBy));
				}
				global::io.soft.algorithm.api.Padding padding;
				// paddingFlag, like algorithmID and iv, must match the values used to encrypt, or
				// the decryption of each part will not reproduce the plaintext.
				if (paddingFlag != 0 && paddingFlag != 1)
				{
					global::java.lang.System.@out.println("paddingFlag必须为0或1");
					result = null;
				}
				else
				{
					if (paddingFlag == 0)
					{
						padding = global::io.soft.algorithm.api.Padding.NoPaddingInstance;
					}
					else
					{
						padding = global::io.soft.algorithm.api.Padding.Pkcs5Instance;
					}
					global::io.soft.algorithm.api.v1.Mode mode;
					if (algorithmID == 0)
					{
						mode = global::io.soft.algorithm.api.v1.Mode.EcbInstance;
					}
					else
					{
						mode = global::io.soft.algorithm.api.v1.Mode.CbcInstance;
					}
					if (algorithmID == 1 && global::java.lang.String.instancehelper_equals(keyType, "S") && (iv == null || global::java.lang.String.instancehelper_equals("", iv)))
					{
						iv = "00000000000000000000000000000000";
					}
					global::io.soft.algorithm.api.v1.Cipher cipher = global::io.soft.algorithm.api.v1.Cipher.getInstance(algorithm, mode, padding);
					if (mode == global::io.soft.algorithm.api.v1.Mode.CbcInstance)
					{
						cipher.setIv(global::io.soft.algorithm.util.Hex.decode(iv));
					}
					string[] parts = null;
					// The separator is escaped as on the encrypting side, and each resulting part
					// must be one hex ciphertext.
					if (separator != null && global::java.lang.String.instancehelper_length(separator) != 0)
					{
						string separatorPattern = new global::java.lang.StringBuilder().append("\\").append(separator).toString();
						parts = global::java.lang.String.instancehelper_split(encryptData, separatorPattern);
					}
					string plainData = "";
					if (separator != null && global::java.lang.String.instancehelper_length(separator) != 0)
					{
						int index = 0;
						while (index < parts.Length)
						{
							// exportFlag 0 returns each plaintext as default-charset text; 1
							// returns it as hex, the form matching data encrypted with dataType 1.
							if (exportFlag == 0)
							{
								plainData = new global::java.lang.StringBuilder().append(plainData).append(global::java.lang.String.newhelper(cipher.decrypt(cipherKey, global::io.soft.algorithm.util.Hex.decode(parts[index])))).toString();
								if (index < parts.Length - 1)
								{
									plainData = new global::java.lang.StringBuilder().append(plainData).append(separator).toString();
								}
							}
							else if (exportFlag == 1)
							{
								plainData = new global::java.lang.StringBuilder().append(plainData).append(global::io.soft.algorithm.util.Hex.encode(cipher.decrypt(cipherKey, global::io.soft.algorithm.util.Hex.decode(parts[index])))).toString();
								if (index < parts.Length - 1)
								{
									plainData = new global::java.lang.StringBuilder().append(plainData).append(separator).toString();
								}
							}
							index++;
						}
					}
					else if (exportFlag == 0)
					{
						// Without a separator, encryptData is one hex ciphertext decrypted whole.
						plainData = global::java.lang.String.newhelper(cipher.decrypt(cipherKey, global::io.soft.algorithm.util.Hex.decode(encryptData)));
					}
					else if (exportFlag == 1)
					{
						plainData = global::io.soft.algorithm.util.Hex.encode(cipher.decrypt(cipherKey, global::io.soft.algorithm.util.Hex.decode(encryptData)));
					}
					result = plainData;
				}
			}
			return result;
		}
	}
}
