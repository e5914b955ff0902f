/*
 * Provides SM2 key generation, signing, verification and decryption on the sm2p256v1 curve, plus
 * SM4 file encryption, through the io.soft.algorithm API and Java-style I/O classes. The file
 * methods read a whole input file into memory and handle it as hex text cut into 4096-character
 * chunks. Each chunk goes through a new SM4 cipher in ECB or CBC mode, and the last ciphertext
 * block of one chunk becomes the IV of the next, so CBC output forms one chain. The
 * encrypt-and-sign and decrypt-and-verify pair share one layout: optional signature hex,
 * SM2-wrapped session key hex and data hex, joined by a separator. Private helpers convert raw
 * r||s signatures to and from DER, swap SM2 ciphertext between the C1||C3||C2 and C1||C2||C3
 * layouts, and fit big-integer bytes to 32; most validation failures print a message and return
 * -1.
 */
using IKVM.Runtime;
using io.soft.algorithm.asn1;
using io.soft.algorithm.crypto.@params;
using io.soft.algorithm.exception;
using io.soft.algorithm.jce;
using io.soft.algorithm.math.ec;
using io.soft.algorithm.util;
using java.io;
using java.lang;
using java.math;
using java.security;
using java.util;
using Algorithm = io.soft.algorithm.api.v1.Algorithm;
using Mode = io.soft.algorithm.api.v1.Mode;
using Padding = io.soft.algorithm.api.Padding;

namespace io.soft.algorithm.custom.calviro
{
	/// <summary>
	/// Holds no fields; each call builds its own curve parameters, ciphers and streams.
	/// </summary>
	public class UnionFileEncAPI : Object
	{
		/// <summary>
		/// Looks up the sm2p256v1 named curve on every call and repackages its curve, generator G,
		/// order N, cofactor H and seed as the domain parameters that the EC key objects require.
		/// </summary>
		private ECDomainParameters getECDomainParameters()
		{
			ECNamedCurveParameterSpec parameterSpec = ECNamedCurveTable.getParameterSpec("sm2p256v1");
			return new ECDomainParameters(parameterSpec.getCurve(), parameterSpec.getG(), parameterSpec.getN(), parameterSpec.getH(), parameterSpec.getSeed());
		}

		/// <summary>
		/// Fits big-endian integer bytes to exactly 32. Longer input keeps its last 32 bytes, and
		/// shorter input is left-padded with zeros. For example, a 33-byte BigInteger.toByteArray()
		/// result that has a leading 0x00 sign byte loses that byte, and a 31-byte value gets one
		/// zero byte prepended.
		/// </summary>
		private byte[] format(byte[] data)
		{
			if (data.Length == 32)
			{
				return data;
			}
			byte[] result = new byte[32];
			if (data.Length > 32)
			{
				ByteCodeHelper.arraycopy_primitive_1(data, data.Length - 32, result, 0, 32);
			}
			else
			{
				// Right-aligning keeps the numeric value unchanged: a 31-byte input is copied to
				// offset 1.
				ByteCodeHelper.arraycopy_primitive_1(data, 0, result, 32 - data.Length, data.Length);
			}
			return result;
		}

		/// <summary>
		/// Returns only the curve, which is needed for building a point from raw X and Y
		/// coordinates.
		/// </summary>
		private ECCurve getSM2Curve()
		{
			ECNamedCurveParameterSpec parameterSpec = ECNamedCurveTable.getParameterSpec("sm2p256v1");
			return parameterSpec.getCurve();
		}

		/// <summary>
		/// Moves SM2 ciphertext from C1||C3||C2 to C1||C2||C3, where C1 is the 65-byte uncompressed
		/// point and C3 the 32-byte digest. For a 100-byte input, C1 stays at 0–64, the 3-byte C2
		/// moves from 97–99 to 65–67, and C3 moves from 65–96 to the last 32 bytes, 68–99.
		/// </summary>
		private byte[] C1C3C2ToC1C2C3(byte[] data)
		{
			// 97 bytes is C1 plus C3 plus at least one byte of C2. Null or shorter input is
			// rejected before any copy runs.
			if (data == null || data.Length < 97)
			{
				string message = "Illegal Argument: SM2 cipher text error, must be more than 96 bytes and in the format C1||C3||C2.";
				throw new AlgorithmCallingException(message);
			}
			byte[] result = new byte[data.Length];
			ByteCodeHelper.arraycopy_primitive_1(data, 0, result, 0, 65);
			ByteCodeHelper.arraycopy_primitive_1(data, 97, result, 65, data.Length - 97);
			ByteCodeHelper.arraycopy_primitive_1(data, 65, result, data.Length - 32, 32);
			return result;
		}

		/// <summary>
		/// Parses a DER SEQUENCE of two INTEGERs, r then s, and returns them as a fixed 64-byte
		/// r||s, with each half fitted to 32 bytes by format.
		/// </summary>
		private byte[] decodeDERSignature(byte[] data)
		{
			ASN1InputStream asn1InputStream = new ASN1InputStream(new ByteArrayInputStream(data));
			try
			{
				ASN1Sequence sequence = (ASN1Sequence)asn1InputStream.readObject();
				Enumeration objects = sequence.getObjects();
				// The casts assume two INTEGERs in the order r, s. Any other structure throws and
				// ends up in the catch below.
				BigInteger r = ((ASN1Integer)objects.nextElement()).getValue();
				BigInteger s = ((ASN1Integer)objects.nextElement()).getValue();
				byte[] result = new byte[64];
				// toByteArray is signed two's complement, so a value with its top bit set arrives
				// as 33 bytes and a small value as fewer than 32. format brings both to 32.
				byte[] rBytes = format(r.toByteArray());
				byte[] sBytes = format(s.toByteArray());
				ByteCodeHelper.arraycopy_primitive_1(rBytes, 0, result, 0, 32);
				ByteCodeHelper.arraycopy_primitive_1(sBytes, 0, result, 32, 32);
				return result;
			}
			catch (System.Exception ex)
			{
				// The caught runtime exception is mapped to a Java exception. If the mapping
				// yields null, the original is rethrown unchanged; otherwise it is wrapped with a
				// fixed DER error message.
				Exception ex2 = ByteCodeHelper.MapException<Exception>(ex, ByteCodeHelper.MapFlags.None);
				if (ex2 == null)
				{
					throw;
				}
				string message = "DER encoded data encoding or decoding error.";
				Exception cause = ex2;
				throw new AlgorithmCallingException(message, cause);
			}
		}

		/// <summary>
		/// Builds an SM2 public key from a 65-byte uncompressed point. Byte 0, the format prefix,
		/// is skipped, X is read from bytes 1–32 and Y from bytes 33–64.
		/// </summary>
		private ECPublicKeyParameters encodePublicKey(byte[] data)
		{
			byte[] xBytes = new byte[32];
			byte[] yBytes = new byte[32];
			ByteCodeHelper.arraycopy_primitive_1(data, 1, xBytes, 0, 32);
			ByteCodeHelper.arraycopy_primitive_1(data, 33, yBytes, 0, 32);
			// Signum 1 reads the bytes as unsigned, so a first byte of 0x80 or more does not
			// produce a negative coordinate.
			BigInteger x = new BigInteger(1, xBytes);
			BigInteger y = new BigInteger(1, yBytes);
			ECPoint ecPoint = getSM2Curve().createPoint(x, y);
			return new ECPublicKeyParameters(ecPoint, getECDomainParameters());
		}

		/// <summary>
		/// Reads the bytes as an unsigned big-endian scalar d, so leading zero bytes do not change
		/// the key.
		/// </summary>
		private ECPrivateKeyParameters encodePrivateKey(byte[] data)
		{
			BigInteger d = new BigInteger(1, data);
			return new ECPrivateKeyParameters(d, getECDomainParameters());
		}

		/// <summary>
		/// Does the inverse of C1C3C2ToC1C2C3: it moves the trailing 32-byte C3 to right after C1
		/// and shifts C2 to start at offset 97. For a 100-byte input, bytes 68–99 land at 65–96 and
		/// bytes 65–67 land at 97–99.
		/// </summary>
		private byte[] C1C2C3ToC1C3C2(byte[] data)
		{
			if (data == null || data.Length < 97)
			{
				string message = "Illegal Argument: SM2 cipher text error, must be more than 96 bytes and in the format: C1||C3||C2.";
				throw new AlgorithmCallingException(message);
			}
			byte[] result = new byte[data.Length];
			ByteCodeHelper.arraycopy_primitive_1(data, 0, result, 0, 65);
			ByteCodeHelper.arraycopy_primitive_1(data, data.Length - 32, result, 65, 32);
			ByteCodeHelper.arraycopy_primitive_1(data, 65, result, 97, data.Length - 97);
			return result;
		}

		/// <summary>
		/// Splits a 64-byte r||s signature into two unsigned 32-byte halves and wraps them as a DER
		/// SEQUENCE of two INTEGERs, which is the form CMBSM2VerifyWithSM3 passes to verify.
		/// Because the halves are unsigned, a half whose first byte is 0x80 or more is encoded with
		/// an extra leading zero, as DER requires.
		/// </summary>
		private byte[] encodeDERSignature(byte[] data)
		{
			byte[] rBytes = new byte[32];
			byte[] sBytes = new byte[32];
			ByteCodeHelper.arraycopy_primitive_1(data, 0, rBytes, 0, 32);
			ByteCodeHelper.arraycopy_primitive_1(data, 32, sBytes, 0, 32);
			ASN1EncodableVector encodableVector = new ASN1EncodableVector();
			encodableVector.add(new ASN1Integer(new BigInteger(1, rBytes)));
			encodableVector.add(new ASN1Integer(new BigInteger(1, sBytes)));
			try
			{
				return new DERSequence(encodableVector).getEncoded();
			}
			catch (IOException ex)
			{
				// An encoding IOException is wrapped, so callers receive AlgorithmCallingException
				// with the I/O error as its cause.
				IOException ex2 = ByteCodeHelper.MapException<IOException>(ex, ByteCodeHelper.MapFlags.NoRemapping);
				string message = "DER encoded data encoding or decoding error.";
				IOException cause = ex2;
				throw new AlgorithmCallingException(message, cause);
			}
		}

		public UnionFileEncAPI()
		{
		}

		/// <summary>
		/// Generates a fresh SM2 key pair with a new SecureRandom. It returns a map in which
		/// publickey holds the 65-byte uncompressed encoding of Q and privatekey holds d fitted to
		/// 32 bytes.
		/// </summary>
		public virtual Map CMBSM2KeyGen()
		{
			ECDomainParameters domainParameters = getECDomainParameters();
			ECKeyPairGenerator keyPairGenerator = new ECKeyPairGenerator();
			ECKeyGenerationParameters @params = new ECKeyGenerationParameters(domainParameters, new SecureRandom());
			keyPairGenerator.init(@params);
			AsymmetricCipherKeyPair keyPair = keyPairGenerator.generateKeyPair();
			ECPublicKeyParameters publicKeyParameters = (ECPublicKeyParameters)keyPair.getPublic();
			ECPrivateKeyParameters privateKeyParameters = (ECPrivateKeyParameters)keyPair.getPrivate();
			// format is needed because toByteArray can yield 33 bytes with a sign byte, or fewer
			// than 32 bytes for a small d.
			HashMap hashMap = new HashMap();
			((Map)hashMap).put("publickey", publicKeyParameters.getQ().getEncoded(false));
			((Map)hashMap).put("privatekey", format(privateKeyParameters.getD().toByteArray()));
			return hashMap;
		}

		/// <summary>
		/// Only algFlag 1 produces keys: the SM2 generator's public and private keys go into the
		/// container, and success is set to 1. Any other flag returns an empty container with
		/// success 0.
		/// </summary>
		public virtual KeyContainer unionGenerateKey(int algFlag, int keyLen, string pkExponent)
		{
			KeyContainer keyContainer = new KeyContainer();
			if (algFlag == 1)
			{
				io.soft.algorithm.api.v1.KeyPairGenerator generator = io.soft.algorithm.api.v1.KeyPairGenerator.getSM2();
				io.soft.algorithm.api.v1.KeyPair keyPair = generator.generator();
				keyContainer.setPkValue(keyPair.getPublicKey());
				keyContainer.setVkValue(keyPair.getPrivateKey());
			}
			else
			{
				keyContainer.setSuccess(0);
				return keyContainer;
			}
			keyContainer.setSuccess(1);
			return keyContainer;
		}

		/// <summary>
		/// Encrypts plainFile into cipherFile with SM4 under the hex key keyValue. Arguments are
		/// checked in order, and the first failure prints a message and returns -1. keyType must be
		/// S, keyMode must be 2 with a non-empty keyValue, and paddingFlag and algorithmID must
		/// each be 0 or 1. algorithmID 0 selects ECB and 1 selects CBC. cipherFile receives the
		/// ciphertext as hex text, and 0 is returned on success.
		/// </summary>
		public virtual int unionEncryptFile(string plainFile, string cipherFile, int keyMode, string keyType, string keyValue, int paddingFlag, int algorithmID, string iv)
		{
			BufferedInputStream bufferedInputStream = null;
			BufferedOutputStream bufferedOutputStream = null;
			if (plainFile == null || "".Equals(plainFile))
			{
				java.lang.System.@out.println("plainFile为空");
				return -1;
			}
			if (cipherFile == null || "".Equals(cipherFile))
			{
				java.lang.System.@out.println("cipherFile为空");
				return -1;
			}
			if (keyType == null || "".Equals(keyType))
			{
				java.lang.System.@out.println("keyType不能为空");
				return -1;
			}
			if (!"S".Equals(keyType))
			{
				java.lang.System.@out.println("keyType只能为S");
				return -1;
			}
			if (keyMode == 2)
			{
				if (keyValue == null || "".Equals(keyValue))
				{
					java.lang.System.@out.println("keyMode=2时keyValue为空");
					return -1;
				}
			}
			else
			{
				java.lang.System.@out.println("keyMode必须为2");
				return -1;
			}
			if (paddingFlag != 0 && paddingFlag != 1)
			{
				java.lang.System.@out.println("paddingFlag必须为0或1");
				return -1;
			}
			if (algorithmID != 0 && algorithmID != 1)
			{
				java.lang.System.@out.println("algorithmID必须为0或者1");
				return -1;
			}
			if (algorithmID == 1)
			{
				// keyType is already required to be S above, so this branch applies to every CBC
				// call. A missing IV is replaced by a fixed 32-hex-character value, which decodes
				// to 16 bytes.
				if ("S".Equals(keyType) || keyMode == 4)
				{
					if (iv == null || "".Equals(iv))
					{
						iv = "00000000000000000000000000000000";
					}
				}
			}
			try
			{
				// The output is opened, truncating any existing cipherFile, before the input is
				// read. The whole file is then held in memory.
				bufferedInputStream = new BufferedInputStream(new FileInputStream(plainFile));
				bufferedOutputStream = new BufferedOutputStream(new FileOutputStream(cipherFile, false));
				byte[] plainData = Streams.readFully(bufferedInputStream);
				// The ASCII bytes of this hex text are what get encrypted below, not the raw file
				// bytes, so each plaintext byte becomes two bytes of cipher input.
				string plainHex = Hex.encode(plainData);
				int length = plainHex.Length;
				// Chunks are 4096 hex characters. Example: a 5000-byte file gives 10000
				// characters, so blockCount is 2 plus 1 for the remainder of 1808, giving chunks
				// of 4096, 4096 and 1808 characters. An empty file gives no chunks and an empty
				// output file.
				int blockSize = 4096;
				int blockCount = length / blockSize;
				int remainder = length % blockSize;
				if (remainder != 0)
				{
					blockCount++;
				}
				string[] blocks = new string[blockCount];
				int currentPadding = 0;
				// chainIv carries CBC state between chunks. It starts as iv, and after each chunk
				// it becomes the last 32 hex characters of that chunk's ciphertext, which is its
				// final 16-byte block.
				string chainIv = iv;
				for (int index = 0; index < blockCount; index++)
				{
					if (index == blockCount - 1 && remainder != 0)
					{
						blocks[index] = plainHex.Substring(index * blockSize, remainder);
					}
					else
					{
						blocks[index] = plainHex.Substring(index * blockSize, blockSize);
					}
				}
				for (int index = 0; index < blockCount; index++)
				{
					// With paddingFlag 0, currentPadding stays 0 for every chunk. Otherwise only
					// the last chunk gets PKCS7, so padding is applied once at the end of the
					// data, and inner chunks of 4096 bytes, a multiple of the block size, are
					// encrypted unpadded.
					if (paddingFlag != 0)
					{
						if (index == blockCount - 1)
						{
							currentPadding = paddingFlag;
						}
						else
						{
							currentPadding = 0;
						}
					}
					Padding padding;
					if (currentPadding == 1 && "S".Equals(keyType))
					{
						padding = Padding.Pkcs7Instance;
					}
					else
					{
						padding = Padding.NoPaddingInstance;
					}
					Mode mode;
					if (algorithmID == 0)
					{
						mode = Mode.EcbInstance;
					}
					else
					{
						mode = Mode.CbcInstance;
					}
					// key is taken from keyValue under keyMode 2, the only mode that the checks
					// above admit.
					string key = null;
					// A new cipher is created for each chunk because the padding can differ for
					// the last one.
					io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.Sm4Instance, mode, padding);
					// The IV is set only in CBC mode.
					if (mode == Mode.CbcInstance)
					{
						cipher.setIv(Hex.decode(chainIv));
					}
					if (keyMode == 0)
					{
						byte[] randomKey = new byte[16];
						try
						{
							SecureRandom random = SecureRandom.getInstance("SHA1PRNG");
							random.nextBytes(randomKey);
							key = Hex.encode(randomKey);
						}
						catch (NoSuchAlgorithmException ex)
						{
							throw new AlgorithmCallingException("Generate random key failed.", ex);
						}
					}
					else if (keyMode == 2)
					{
						key = keyValue;
					}
					try
					{
						// keyValue is hex-decoded into the raw key bytes, while the plaintext
						// chunk is passed as its ASCII bytes.
						byte[] encrypted = cipher.encrypt(Hex.decode(key), java.lang.String.instancehelper_getBytes(blocks[index]));
						string encryptedHex = Hex.encode(encrypted);
						chainIv = encryptedHex.Substring(encryptedHex.Length - 32);
						bufferedOutputStream.write(java.lang.String.instancehelper_getBytes(encryptedHex));
					}
					catch (IOException ex)
					{
						throw new AlgorithmCallingException(ex);
					}
				}
			}
			catch (IOException ex)
			{
				// Failures to open, read or write the files surface as IllegalStateException.
				throw new IllegalStateException(ex);
			}
			finally
			{
				// Close errors are swallowed so that cleanup cannot replace an exception or return
				// value already in flight.
				if (bufferedInputStream != null)
				{
					try
					{
						bufferedInputStream.close();
					}
					catch (IOException)
					{
					}
				}
				if (bufferedOutputStream != null)
				{
					try
					{
						bufferedOutputStream.close();
					}
					catch (IOException)
					{
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Decrypts a hex-text cipherFile with SM4 under the hex key keyValue, chunk by chunk, and
		/// writes the recovered bytes to plainFile. The checks run in a different order from
		/// encryption: keyValue, paddingFlag and algorithmID come first, then the CBC IV default is
		/// applied, and keyType is checked last.
		/// </summary>
		public virtual int unionDecryptFile(string cipherFile, string plainFile, string keyValue, string keyType, int paddingFlag, int algorithmID, string iv)
		{
			BufferedInputStream bufferedInputStream = null;
			BufferedOutputStream bufferedOutputStream = null;
			if (plainFile == null || "".Equals(plainFile))
			{
				java.lang.System.@out.println("plainFile为空");
				return -1;
			}
			if (cipherFile == null || "".Equals(cipherFile))
			{
				java.lang.System.@out.println("cipherFile为空");
				return -1;
			}
			if (keyValue == null || "".Equals(keyValue))
			{
				java.lang.System.@out.println("keyValue为空");
				return -1;
			}
			if (paddingFlag != 0 && paddingFlag != 1)
			{
				java.lang.System.@out.println("paddingFlag必须为0或1");
				return -1;
			}
			if (algorithmID != 0 && algorithmID != 1)
			{
				java.lang.System.@out.println("algorithmID 必须为0 或者 1");
				return -1;
			}
			if (algorithmID == 1)
			{
				if (iv == null || "".Equals(iv))
				{
					iv = "00000000000000000000000000000000";
				}
			}
			if (keyType == null || "".Equals(keyType))
			{
				java.lang.System.@out.println("keyType不能为空");
				return -1;
			}
			if (!"S".Equals(keyType))
			{
				java.lang.System.@out.println("keyType只能为S");
				return -1;
			}
			string algorithmName = "SM4";
			try
			{
				bufferedInputStream = new BufferedInputStream(new FileInputStream(cipherFile));
				bufferedOutputStream = new BufferedOutputStream(new FileOutputStream(plainFile, false));
				byte[] cipherData = Streams.readFully(bufferedInputStream);
				// The file bytes are turned into a string that is expected to contain hex digits
				// only.
				string cipherHex = java.lang.String.newhelper(cipherData);
				int length = cipherHex.Length;
				// Here a chunk is 4096 hex characters, which is 2048 cipher bytes and a multiple
				// of 16. In CBC each chunk's IV is the previous chunk's last ciphertext block, so
				// decryption continues the same chain wherever the chunk cuts fall.
				int blockSize = 4096;
				int blockCount = length / blockSize;
				int remainder = length % blockSize;
				int currentPadding = 0;
				string chainIv = iv;
				if (remainder != 0)
				{
					blockCount++;
				}
				string[] blocks = new string[blockCount];
				for (int index = 0; index < blockCount; index++)
				{
					if (index == blockCount - 1 && remainder != 0)
					{
						blocks[index] = cipherHex.Substring(index * blockSize, remainder);
					}
					else
					{
						blocks[index] = cipherHex.Substring(index * blockSize, blockSize);
					}
				}
				for (int index = 0; index < blockCount; index++)
				{
					if (paddingFlag != 0)
					{
						if (index == blockCount - 1)
						{
							currentPadding = paddingFlag;
						}
						else
						{
							currentPadding = 0;
						}
					}
					Padding padding = ((currentPadding != 1 || !"S".Equals(keyType)) ? Padding.NoPaddingInstance : Padding.Pkcs7Instance);
					Mode mode = ((algorithmID != 0) ? Mode.CbcInstance : Mode.EcbInstance);
					io.soft.algorithm.api.v1.Cipher cipher = null;
					// algorithmName is fixed to SM4, so the cipher is always created here.
					if ("SM4".Equals(algorithmName))
					{
						cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.Sm4Instance, mode, padding);
					}
					if (algorithmID != 0)
					{
						cipher.setIv(Hex.decode(chainIv));
					}
					byte[] decrypted = cipher.decrypt(Hex.decode(keyValue), Hex.decode(blocks[index]));
					// The decrypted bytes are read as text and hex-decoded again, which undoes
					// unionEncryptFile encrypting the ASCII hex of its input.
					string decryptedHex = java.lang.String.newhelper(decrypted);
					byte[] plainBytes = Hex.decode(decryptedHex);
					// The next IV comes from the input ciphertext chunk, not from the decrypted
					// output.
					chainIv = blocks[index].Substring(blocks[index].Length - 32);
					bufferedOutputStream.write(plainBytes);
				}
			}
			catch (IOException ex)
			{
				throw new IllegalStateException(ex);
			}
			finally
			{
				if (bufferedInputStream != null)
				{
					try
					{
						bufferedInputStream.close();
					}
					catch (IOException)
					{
					}
				}
				if (bufferedOutputStream != null)
				{
					try
					{
						bufferedOutputStream.close();
					}
					catch (IOException)
					{
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Verifies a raw 64-byte r||s SM2 signature over msg with the given public key and user
		/// ID, converting the signature to DER first. The boolean outcome is passed to
		/// Checker.check with a message. The method itself returns true whenever that call returns
		/// normally.
		/// </summary>
		public virtual bool CMBSM2VerifyWithSM3(byte[] pubkey, byte[] msg, byte[] signature, byte[] userID)
		{
			io.soft.algorithm.api.v1.Signature instance = io.soft.algorithm.api.v1.Signature.getInstance(Algorithm.Sm2Instance, Algorithm.NoneInstance);
			instance.setUserID(userID);
			int result = (instance.verify(pubkey, msg, encodeDERSignature(signature)) ? 1 : 0);
			Checker.check(result != 0, "It’s just a failure to check, not an exception.", new object[0]);
			return true;
		}

		/// <summary>
		/// Splits cipherFile into an optional signature hex, a wrapped key hex and a data hex part.
		/// It unwraps the SM4 session key with SM2 using encryptVkValue, decrypts the data in
		/// chunks into plainFile, and, when verifySignFlag is Y, verifies an SM2 signature over the
		/// recovered plaintext.
		/// </summary>
		public virtual int unionDecryptAndSignFileWithKeyByPK(string cipherFile, string plainFile, string verifySignFlag, byte[] signPkValue, byte[] encryptVkValue, int algFlag, string userID, string hashID, string separator, int paddingFlag, int algorithmID, string iv)
		{
			BufferedOutputStream bufferedOutputStream = null;
			BufferedInputStream bufferedInputStream = null;
			BufferedInputStream bufferedInputStream2 = null;
			string signatureHex = "";
			if (cipherFile == null || "".Equals(cipherFile))
			{
				java.lang.System.@out.println("cipherFile为空");
				return -1;
			}
			if (separator == null || "".Equals(separator))
			{
				separator = "|";
			}
			if (plainFile == null || "".Equals(plainFile))
			{
				java.lang.System.@out.println("plainFile为空");
				return -1;
			}
			if ("Y".Equals(verifySignFlag) && (signPkValue == null || "".Equals(signPkValue)))
			{
				java.lang.System.@out.println("signPkValue为空");
				return -1;
			}
			if (encryptVkValue == null || "".Equals(encryptVkValue))
			{
				java.lang.System.@out.println("encryptVkValue为空");
				return -1;
			}
			if (separator == null || "".Equals(separator))
			{
				separator = "|";
			}
			// A missing user ID is replaced by a fixed 16-character default before any signature
			// check.
			if ("Y".Equals(verifySignFlag) && (userID == null || "".Equals(userID)))
			{
				userID = "1234567812345678";
			}
			if (paddingFlag != 0 && paddingFlag != 1)
			{
				java.lang.System.@out.println("paddingFlag必须为0或1");
				return -1;
			}
			// A value other than 1 only prints a warning and processing continues. Key unwrapping
			// does not depend on it, but with verification on, verified stays 0 and the method
			// returns -1.
			if (algFlag != 1)
			{
				java.lang.System.@out.println("algFlag必须是1");
			}
			// keyType is fixed to S here, so the PKCS7 and default-IV choices below depend only on
			// paddingFlag and algorithmID.
			string keyType = "S";
			if (algorithmID != 0 && algorithmID != 1)
			{
				java.lang.System.@out.println("algorithmID必须为0或者1");
				return -1;
			}
			if (algorithmID == 1 && "S".Equals(keyType))
			{
				if (iv == null || "".Equals(iv))
				{
					iv = "00000000000000000000000000000000";
				}
			}
			Algorithm algorithm = Algorithm.Sm4Instance;
			try
			{
				bufferedOutputStream = new BufferedOutputStream(new FileOutputStream(plainFile, false));
				bufferedInputStream = new BufferedInputStream(new FileInputStream(cipherFile));
				byte[] fileData = Streams.readFully(bufferedInputStream);
				string dataHex = java.lang.String.newhelper(fileData);
				// split takes a regular expression, so a backslash is put before the separator:
				// the default | becomes \| and matches a literal bar.
				string escape = "\\";
				string regex = escape + separator;
				string[] parts = java.lang.String.instancehelper_split(dataHex, regex);
				string encryptedKeyHex;
				// With verification on, the text must split into exactly three parts; without it,
				// into exactly two. Since Java's split drops trailing empty strings, a file that
				// ends at the separator with no data fails this count.
				if ("Y".Equals(verifySignFlag))
				{
					if (parts.Length != 3)
					{
						java.lang.System.@out.println("密文文件数据格式不对");
						return -1;
					}
					signatureHex = parts[0];
					encryptedKeyHex = parts[1];
					dataHex = parts[2];
				}
				else
				{
					if (parts.Length != 2)
					{
						java.lang.System.@out.println("密文文件数据格式不对");
						return -1;
					}
					encryptedKeyHex = parts[0];
					dataHex = parts[1];
				}
				// The wrapped key is hex-decoded and SM2-decrypted with the private key bytes. The
				// result is the raw SM4 key used for every chunk.
				io.soft.algorithm.api.v1.Cipher keyCipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.Sm2Instance, Mode.NoneInstance, Padding.NoPaddingInstance);
				byte[] key = keyCipher.decrypt(encryptVkValue, Hex.decode(encryptedKeyHex));
				int length = dataHex.Length;
				int blockSize = 4096;
				int blockCount = length / blockSize;
				int remainder = length % blockSize;
				int currentPadding = 0;
				if (remainder != 0)
				{
					blockCount++;
				}
				string chainIv = iv;
				string[] blocks = new string[blockCount];
				for (int index = 0; index < blockCount; index++)
				{
					if (index == blockCount - 1 && remainder != 0)
					{
						blocks[index] = dataHex.Substring(index * blockSize, remainder);
					}
					else
					{
						blocks[index] = dataHex.Substring(index * blockSize, blockSize);
					}
				}
				for (int index = 0; index < blockCount; index++)
				{
					if (paddingFlag != 0)
					{
						if (index == blockCount - 1)
						{
							currentPadding = paddingFlag;
						}
						else
						{
							currentPadding = 0;
						}
					}
					Padding padding;
					if (currentPadding == 1 && "S".Equals(keyType))
					{
						padding = Padding.Pkcs7Instance;
					}
					else
					{
						padding = Padding.NoPaddingInstance;
					}
					Mode mode;
					if (algorithmID == 0)
					{
						mode = Mode.EcbInstance;
					}
					else
					{
						mode = Mode.CbcInstance;
					}
					io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(algorithm, mode, padding);
					if (mode == Mode.CbcInstance)
					{
						cipher.setIv(Hex.decode(chainIv));
					}
					// Unlike unionDecryptFile, the decrypted bytes are written as they are,
					// because the encrypt-and-sign path encrypts hex-decoded, meaning raw,
					// plaintext.
					byte[] decrypted = cipher.decrypt(key, Hex.decode(blocks[index]));
					chainIv = blocks[index].Substring(blocks[index].Length - 32);
					bufferedOutputStream.write(decrypted);
				}
				// Closing here flushes the buffered bytes before plainFile is read back for
				// verification. The finally block closes the stream again and ignores any error.
				bufferedOutputStream.close();
				bufferedInputStream2 = new BufferedInputStream(new FileInputStream(plainFile));
				byte[] plainData = Streams.readFully(bufferedInputStream2);
				// Verification runs after plainFile has been fully written, so on any failure
				// below the decrypted file stays in place while -1 is returned.
				if ("Y".Equals(verifySignFlag))
				{
					// hashID must equal 03 exactly; null or empty fails here.
					if (!"03".Equals(hashID))
					{
						java.lang.System.@out.println("hashID必须为03或者为空");
						return -1;
					}
					int verified = 0;
					if (algFlag == 1)
					{
						io.soft.algorithm.api.v1.Signature signature = io.soft.algorithm.api.v1.Signature.getInstance(Algorithm.Sm2Instance, Algorithm.NoneInstance);
						signature.setUserID(java.lang.String.instancehelper_getBytes(userID));
						// The signature part is hex-decoded and passed to verify unchanged, with
						// no r||s to DER conversion.
						verified = (signature.verify(signPkValue, plainData, Hex.decode(signatureHex)) ? 1 : 0);
					}
					if (verified != 1)
					{
						java.lang.System.@out.println("验签失败");
						return -1;
					}
				}
			}
			catch (IOException ex)
			{
				throw new IllegalStateException(ex);
			}
			finally
			{
				if (bufferedOutputStream != null)
				{
					try
					{
						bufferedOutputStream.close();
					}
					catch (IOException)
					{
					}
				}
				if (bufferedInputStream != null)
				{
					try
					{
						bufferedInputStream.close();
					}
					catch (IOException)
					{
					}
				}
				if (bufferedInputStream2 != null)
				{
					try
					{
						bufferedInputStream2.close();
					}
					catch (IOException)
					{
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Moves an SM2 ciphertext from C1||C3||C2 to C1||C2||C3 and decrypts it with the private
		/// key. Input shorter than 97 bytes is rejected by the reordering step.
		/// </summary>
		public virtual byte[] CMBSM2Decrypt(byte[] privkey, byte[] msg)
		{
			msg = C1C3C2ToC1C2C3(msg);
			io.soft.algorithm.api.v1.Cipher instance = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.Sm2Instance, Mode.NoneInstance, Padding.NoPaddingInstance);
			return instance.decrypt(privkey, msg);
		}

		/// <summary>
		/// Encrypts plainFile with SM4 under a session key and wraps that key with SM2 using
		/// encryptPkValue. When signFlag is Y, it also signs the raw plaintext with SM2. cipherFile
		/// receives the signature hex and separator when signing, then the wrapped key hex, a
		/// separator and the data hex, all as text. keyMode 0 generates a random 16-byte key, and
		/// keyMode 2 uses the hex keyValue.
		/// </summary>
		public virtual int unionEncryptAndSignFileWithKeyByPK(string plainFile, string cipherFile, byte[] signVkValue, byte[] encryptPkValue, int algFlag, int keyMode, string keyType, string keyValue, string signFlag, string userID, string hashID, string separator, int paddingFlag, int algorithmID, string iv)
		{
			BufferedInputStream bufferedInputStream = null;
			BufferedOutputStream bufferedOutputStream = null;
			try
			{
				if (plainFile == null || "".Equals(plainFile))
				{
					java.lang.System.@out.println("plainFile为空");
					return -1;
				}
				if (separator == null || "".Equals(separator))
				{
					separator = "|";
				}
				if (cipherFile == null || "".Equals(cipherFile))
				{
					java.lang.System.@out.println("cipherFile为空");
					return -1;
				}
				if (encryptPkValue == null || "".Equals(encryptPkValue))
				{
					java.lang.System.@out.println("encryptPkValue为空");
					return -1;
				}
				if (algFlag != 1)
				{
					java.lang.System.@out.println("algFlag必须为1");
					return -1;
				}
				if (keyMode != 0 && keyMode != 2)
				{
					java.lang.System.@out.println("keyMode必须为0或2");
					return -1;
				}
				if (keyType == null || "".Equals(keyType))
				{
					java.lang.System.@out.println("keyType为空");
					return -1;
				}
				Algorithm algorithm;
				if ("S".Equals(keyType))
				{
					if (algFlag != 1)
					{
						java.lang.System.@out.println("不支持跨算法加解密");
						return -1;
					}
					algorithm = Algorithm.Sm4Instance;
				}
				else
				{
					java.lang.System.@out.println("keyType必须为S");
					return -1;
				}
				if (keyMode == 2)
				{
					if (keyValue == null || "".Equals(keyValue))
					{
						java.lang.System.@out.println("keyValue为空");
						return -1;
					}
				}
				if ("Y".Equals(signFlag))
				{
					if (signVkValue == null || "".Equals(signVkValue))
					{
						java.lang.System.@out.println("signVkValue为空");
						return -1;
					}
					if (userID == null || "".Equals(userID))
					{
						userID = "1234567812345678";
					}
				}
				string key;
				if (keyMode == 0)
				{
					byte[] randomKey = new byte[16];
					try
					{
						// SHA1PRNG is requested by name, and a NoSuchAlgorithmException becomes
						// AlgorithmCallingException. The random bytes are kept as hex so that both
						// key modes yield a hex key string.
						SecureRandom random = SecureRandom.getInstance("SHA1PRNG");
						random.nextBytes(randomKey);
						key = Hex.encode(randomKey);
					}
					catch (NoSuchAlgorithmException ex)
					{
						throw new AlgorithmCallingException("Generate random key failed.", ex);
					}
				}
				else
				{
					key = keyValue;
				}
				byte[] encryptedKey = java.lang.String.instancehelper_getBytes("");
				if (algFlag == 1)
				{
					io.soft.algorithm.api.v1.Cipher keyCipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.Sm2Instance, Mode.NoneInstance, Padding.NoPaddingInstance);
					// SM2 wraps the decoded key bytes, not their hex text. The decrypt side feeds
					// the unwrapped bytes straight to SM4.
					encryptedKey = keyCipher.encrypt(encryptPkValue, Hex.decode(key));
				}
				// These checks run only after the key has been generated and wrapped, so an
				// invalid value still costs an SM2 encryption before -1 is returned.
				if (paddingFlag != 0 && paddingFlag != 1)
				{
					java.lang.System.@out.println("paddingFlag必须为0或1");
					return -1;
				}
				if (algorithmID != 0 && algorithmID != 1)
				{
					java.lang.System.@out.println("algorithmID必须为0或者1");
					return -1;
				}
				if (algorithmID == 1 && "S".Equals(keyType))
				{
					if (iv == null || "".Equals(iv))
					{
						iv = "00000000000000000000000000000000";
					}
				}
				// Opening the output truncates cipherFile. A -1 return after this point, such as
				// on a hashID other than 03, leaves the file empty.
				bufferedInputStream = new BufferedInputStream(new FileInputStream(plainFile));
				bufferedOutputStream = new BufferedOutputStream(new FileOutputStream(cipherFile, false));
				byte[] plainData = Streams.readFully(bufferedInputStream);
				string plainHex = Hex.encode(plainData);
				byte[] signatureBytes = java.lang.String.instancehelper_getBytes("");
				if ("Y".Equals(signFlag))
				{
					if (!"03".Equals(hashID))
					{
						java.lang.System.@out.println("hashID必须为03");
						return -1;
					}
					if (algFlag == 1)
					{
						io.soft.algorithm.api.v1.Signature signature = io.soft.algorithm.api.v1.Signature.getInstance(Algorithm.Sm2Instance, Algorithm.NoneInstance);
						signature.setUserID(java.lang.String.instancehelper_getBytes(userID));
						// The signature covers the raw plaintext bytes, not their hex text, and is
						// written as hex ahead of the first separator.
						signatureBytes = signature.sign(signVkValue, plainData);
					}
					bufferedOutputStream.write(java.lang.String.instancehelper_getBytes(Hex.encode(signatureBytes)));
					bufferedOutputStream.write(java.lang.String.instancehelper_getBytes(separator));
				}
				string encryptedKeyHex = Hex.encode(encryptedKey);
				bufferedOutputStream.write(java.lang.String.instancehelper_getBytes(encryptedKeyHex));
				bufferedOutputStream.write(java.lang.String.instancehelper_getBytes(separator));
				int currentPadding = 0;
				int length = plainHex.Length;
				int blockSize = 4096;
				int blockCount = length / blockSize;
				int remainder = length % blockSize;
				string chainIv = iv;
				if (remainder != 0)
				{
					blockCount++;
				}
				string[] blocks = new string[blockCount];
				for (int index = 0; index < blockCount; index++)
				{
					if (index == blockCount - 1 && remainder != 0)
					{
						blocks[index] = plainHex.Substring(index * blockSize, remainder);
					}
					else
					{
						blocks[index] = plainHex.Substring(index * blockSize, blockSize);
					}
				}
				for (int index = 0; index < blockCount; index++)
				{
					if (paddingFlag != 0)
					{
						if (index == blockCount - 1)
						{
							currentPadding = paddingFlag;
						}
						else
						{
							currentPadding = 0;
						}
					}
					Padding padding;
					if (currentPadding == 1 && "S".Equals(keyType))
					{
						padding = Padding.Pkcs7Instance;
					}
					else
					{
						padding = Padding.NoPaddingInstance;
					}
					Mode mode;
					if (algorithmID == 0)
					{
						mode = Mode.EcbInstance;
					}
					else
					{
						mode = Mode.CbcInstance;
					}
					io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(algorithm, mode, padding);
					if (mode == Mode.CbcInstance)
					{
						cipher.setIv(Hex.decode(chainIv));
					}
					// Chunks are hex-decoded before encryption, so each 4096-character chunk is
					// 2048 raw bytes, a multiple of the 16-byte SM4 block. Only the last chunk can
					// be shorter, and it gets PKCS7 when paddingFlag is 1.
					byte[] encrypted = cipher.encrypt(Hex.decode(key), Hex.decode(blocks[index]));
					string encryptedHex = Hex.encode(encrypted);
					chainIv = encryptedHex.Substring(encryptedHex.Length - 32);
					bufferedOutputStream.write(java.lang.String.instancehelper_getBytes(encryptedHex));
				}
			}
			catch (IOException ex)
			{
				// I/O errors here become AlgorithmCallingException, while the other file methods
				// throw IllegalStateException.
				throw new AlgorithmCallingException(ex);
			}
			finally
			{
				if (bufferedInputStream != null)
				{
					try
					{
						bufferedInputStream.close();
					}
					catch (IOException)
					{
					}
				}
				if (bufferedOutputStream != null)
				{
					try
					{
						bufferedOutputStream.close();
					}
					catch (IOException)
					{
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Signs msg with SM2 under a 32-byte private key and the given user ID. It first rejects a
		/// null key or message, an empty message and any key length other than 32. The signature is
		/// returned in the encoding Signature.sign produces, with no conversion to raw r||s.
		/// </summary>
		public virtual byte[] CMBSM2SignWithSM3(byte[] privkey, byte[] msg, byte[] userID)
		{
			if (privkey == null)
			{
				string message = "Illegal Argument: cannot be NULL.";
				throw new AlgorithmCallingException(message);
			}
			if (msg == null)
			{
				string message = "Illegal Argument: cannot be NULL.";
				throw new AlgorithmCallingException(message);
			}
			if (msg.Length == 0)
			{
				string message = "Illegal Argument: The size of msg too small.";
				throw new AlgorithmCallingException(message);
			}
			if (privkey.Length != 32)
			{
				string message = "Illegal Argument: SM2 private key error, must be 32 bytes.";
				throw new AlgorithmCallingException(message);
			}
			io.soft.algorithm.api.v1.Signature instance = io.soft.algorithm.api.v1.Signature.getInstance(Algorithm.Sm2Instance, Algorithm.NoneInstance);
			instance.setUserID(userID);
			byte[] result = instance.sign(privkey, msg);
			return result;
		}
	}
}
