using System;
using java.lang;
using io.soft.algorithm.crypto;
using io.soft.algorithm.crypto.engines;
using io.soft.algorithm.crypto.modes;
using io.soft.algorithm.crypto.paddings;
using io.soft.algorithm.crypto.@params;
using io.soft.algorithm.util;

namespace io.soft.algorithm.crypto.symmetric
{
	/// <summary>
	/// AES in the modes SM4 offers, with the same argument checks; keys are 16, 24 or 32 bytes.
	/// </summary>
	public class AES
	{
		public static byte[] doFinalWithECB(byte[] data, byte[] key, bool forEncryption, BlockCipherPadding padding)
		{
			CheckAligned(data, padding);
			// ECB takes no IV, so selectMode initialises the engine with the bare key.
			return AES.selectMode(new AESEngine(), key, data, null, forEncryption, padding);
		}

		public static byte[] doFinalWithCBC(byte[] data, byte[] key, byte[] iv, bool forEncryption, BlockCipherPadding padding)
		{
			CheckAligned(data, padding);
			return AES.selectMode(new CBCBlockCipher(new AESEngine()), key, data, iv, forEncryption, padding);
		}

		public static byte[] doFinalWithCFB(byte[] plaintext, byte[] key, byte[] iv, bool forEncryption, BlockCipherPadding padding)
		{
			Checker.check(plaintext != null, "the plain text for AES cipher cannot be null.", new object[0]);
			// With 128-bit feedback each step covers one whole AES block. CFB and OFB only check
			// for null and accept any length.
			return AES.selectMode(new CFBBlockCipher(new AESEngine(), 128), key, plaintext, iv, forEncryption, padding);
		}

		public static byte[] doFinalWithOFB(byte[] plaintext, byte[] key, byte[] iv, bool forEncryption, BlockCipherPadding padding)
		{
			Checker.check(plaintext != null, "the plain text for AES cipher cannot be null.", new object[0]);
			return AES.selectMode(new OFBBlockCipher(new AESEngine(), 128), key, plaintext, iv, forEncryption, padding);
		}

		public static byte[] doFinalWithCTR(byte[] plaintext, byte[] key, byte[] iv, bool forEncryption, BlockCipherPadding padding)
		{
			// CTR is held to whole 16-byte blocks like ECB and CBC unless a padding is given.
			CheckAligned(plaintext, padding);
			return AES.selectMode(new SICBlockCipher(new AESEngine()), key, plaintext, iv, forEncryption, padding);
		}

		/// <summary>
		/// The text must be present, and a whole number of 16-byte blocks unless a padding is given.
		/// </summary>
		private static void CheckAligned(byte[] data, BlockCipherPadding padding)
		{
			Checker.check(data != null, "the plain text for AES cipher cannot be null.", new object[0]);
			// For example 20 bytes without a padding fail here, while 32 bytes pass.
			Checker.check(data.Length % 16 == 0 || padding != null, "the length of plain text for AES cipher not block size aligned.", new object[0]);
		}

		public static byte[] doFinalWithGCM(byte[] input, byte[] key, byte[] iv, byte[] aad, bool forEncryption)
		{
			Checker.check(key != null, "AES secret key cannot be null.", new object[0]);
			// GCM checks the key itself because it does not go through selectMode.
			Checker.check((key.Length == 16 || key.Length == 24 || key.Length == 32), "the aes key for GCM mode must be 16, 24 or 32 byte.", new object[0]);
			Checker.check(input != null, "the data for aes cipher with gcm mode can not be null.", new object[0]);
			GCMBlockCipher gCMBlockCipher = new GCMBlockCipher(new AESEngine());
			KeyParameter keyParameter = new KeyParameter(key);
			// The tag is 128 bits; aad is authenticated with the data but not encrypted.
			AEADParameters parameters = new AEADParameters(keyParameter, 128, iv, aad);
			gCMBlockCipher.init(forEncryption, parameters);
			byte[] output = new byte[gCMBlockCipher.getOutputSize(input.Length)];
			int processedLength = gCMBlockCipher.processBytes(input, 0, input.Length, output, 0);
			// doFinal completes the tag: it is appended when encrypting and checked when
			// decrypting.
			gCMBlockCipher.doFinal(output, processedLength);
			return output;
		}

		public static byte[] selectMode(BlockCipher blockCipher, byte[] key, byte[] plaintext, byte[] iv, bool forEncryption, BlockCipherPadding padding)
		{
			Checker.check(key != null, "AES secret key cannot be null.", new object[0]);
			Checker.check(key.Length == 16 || key.Length == 24 || key.Length == 32, "AES secret key error, must be 16, 24 or 32 bytes.", new object[0]);
			BufferedBlockCipher cipher = padding == null ? new BufferedBlockCipher(blockCipher) : new PaddedBufferedBlockCipher(blockCipher, padding);
			KeyParameter keyParameter = new KeyParameter(key);
			// A null iv, as ECB passes, gives the cipher the key alone.
			cipher.init(forEncryption, iv == null ? (CipherParameters)keyParameter : new ParametersWithIV(keyParameter, iv));
			byte[] output = new byte[cipher.getOutputSize(plaintext.Length)];
			int processedLength = cipher.processBytes(plaintext, 0, plaintext.Length, output, 0);
			int result = cipher.doFinal(output, processedLength);
			if (!forEncryption && padding != null)
			{
				// Decrypting with a padding keeps every 16-byte block but the last, plus the
				// result bytes doFinal left in it; a 32-byte output with result 12 gives 16 + 12 =
				// 28 bytes.
				byte[] unpadded = new byte[(output.Length / 16 - 1) * 16 + result];
				Array.Copy(output, 0, unpadded, 0, unpadded.Length);
				return unpadded;
			}
			return output;
		}
	}
}
