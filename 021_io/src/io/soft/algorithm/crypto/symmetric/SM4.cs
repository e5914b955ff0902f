/*
 * Runs SM4 over a whole byte array in one call, in ECB, CBC, CFB, OFB, CTR or GCM mode, and every
 * path requires a 16-byte key. The block-mode methods reject null input and, for ECB, CBC and CTR,
 * reject lengths that are not a multiple of 16 unless a padding is given. They wrap a new
 * SM4Engine in the mode and pass it to selectMode, which builds a plain or padded buffered cipher
 * and processes everything at once. GCM does not use selectMode: it checks key and input itself
 * and drives a GCMBlockCipher directly with a 128-bit tag and optional additional data.
 */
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
	public class SM4
	{
		public static byte[] doFinalWithECB(byte[] data, byte[] key, bool forEncryption, BlockCipherPadding padding)
		{
			bool flag = forEncryption;
			Checker.check(data != null, "the plain text for SM4 cipher cannot be null.", new object[0]);
			int dataLength = data.Length;
			int blockSize = SM4Engine.BLOCK_SIZE;
			int remainder;
			// The remainder always comes from dataLength % SM4Engine.BLOCK_SIZE; 33 bytes leave 1,
			// so the next check fails when padding is null.
			if (16 == -1)
			{
				remainder = 0;
			}
			else
			{
				remainder = dataLength % blockSize;
			}
			Checker.check(remainder == 0 || padding != null, "the length of plain text for SM4 cipher not block size aligned.", new object[0]);
			// ECB passes a null iv, so selectMode initialises the cipher with the key alone.
			SM4Engine blockCipher = new SM4Engine();
			return SM4.selectMode(blockCipher, key, data, null, flag, padding);
		}

		public static byte[] doFinalWithCBC(byte[] data, byte[] key, byte[] iv, bool forEncryption, BlockCipherPadding padding)
		{
			bool flag = forEncryption;
			Checker.check(data != null, "the plain text for SM4 cipher cannot be null.", new object[0]);
			int dataLength = data.Length;
			int blockSize = SM4Engine.BLOCK_SIZE;
			int remainder;
			if (16 == -1)
			{
				remainder = 0;
			}
			else
			{
				remainder = dataLength % blockSize;
			}
			Checker.check(remainder == 0 || padding != null, "the length of plain text for SM4 cipher not block size aligned.", new object[0]);
			CBCBlockCipher blockCipher = new CBCBlockCipher(new SM4Engine());
			return SM4.selectMode(blockCipher, key, data, iv, flag, padding);
		}

		public static byte[] doFinalWithCFB(byte[] plaintext, byte[] key, byte[] iv, bool forEncryption, BlockCipherPadding padding)
		{
			bool flag = forEncryption;
			Checker.check(plaintext != null, "the plain text for SM4 cipher cannot be null.", new object[0]);
			// The 128 is the feedback size in bits, one full 16-byte block; CFB and OFB do no
			// alignment check here.
			CFBBlockCipher blockCipher = new CFBBlockCipher(new SM4Engine(), 128);
			return SM4.selectMode(blockCipher, key, plaintext, iv, flag, padding);
		}

		public static byte[] doFinalWithOFB(byte[] plaintext, byte[] key, byte[] iv, bool forEncryption, BlockCipherPadding padding)
		{
			bool flag = forEncryption;
			Checker.check(plaintext != null, "the plain text for SM4 cipher cannot be null.", new object[0]);
			OFBBlockCipher blockCipher = new OFBBlockCipher(new SM4Engine(), 128);
			return SM4.selectMode(blockCipher, key, plaintext, iv, flag, padding);
		}

		public static byte[] doFinalWithCTR(byte[] plaintext, byte[] key, byte[] iv, bool forEncryption, BlockCipherPadding padding)
		{
			bool flag = forEncryption;
			Checker.check(plaintext != null, "the plain text for SM4 cipher cannot be null.", new object[0]);
			int dataLength = plaintext.Length;
			int blockSize = SM4Engine.BLOCK_SIZE;
			int remainder;
			if (16 == -1)
			{
				remainder = 0;
			}
			else
			{
				remainder = dataLength % blockSize;
			}
			Checker.check(remainder == 0 || padding != null, "the length of plain text for SM4 cipher not block size aligned.", new object[0]);
			// SICBlockCipher gives counter mode, with the iv as its initial value.
			SICBlockCipher blockCipher = new SICBlockCipher(new SM4Engine());
			return SM4.selectMode(blockCipher, key, plaintext, iv, flag, padding);
		}

		public static byte[] doFinalWithGCM(byte[] input, byte[] key, byte[] iv, byte[] aad, bool forEncryption)
		{
			bool flag = forEncryption;
			Checker.check(key != null, "SM4 secret key cannot be null.", new object[0]);
			// GCM does not use selectMode, so it repeats the key checks here; iv and aad are not
			// checked and go straight into AEADParameters.
			Checker.check(key.Length == 16, "the sm4 key for GCM mode must be 16 byte.", new object[0]);
			Checker.check(input != null, "the data for sm4 cipher with gcm mode can not be null.", new object[0]);
			GCMBlockCipher gCMBlockCipher = new GCMBlockCipher(new SM4Engine());
			KeyParameter keyParameter = new KeyParameter(key);
			// The 128 is the authentication tag length in bits.
			AEADParameters parameters = new AEADParameters(keyParameter, 128, iv, aad);
			gCMBlockCipher.init(flag, parameters);
			// GCM sizes the buffer itself; when encrypting it leaves room for the input plus the
			// 16-byte tag.
			byte[] output = new byte[gCMBlockCipher.getOutputSize(input.Length)];
			int processedLength = gCMBlockCipher.processBytes(input, 0, input.Length, output, 0);
			// The count doFinal returns is ignored; the whole buffer sized above is returned.
			gCMBlockCipher.doFinal(output, processedLength);
			return output;
		}

		public static byte[] selectMode(BlockCipher blockCipher, byte[] key, byte[] plaintext, byte[] iv, bool forEncryption, BlockCipherPadding padding)
		{
			bool flag = forEncryption;
			Checker.check(key != null, "SM4 secret key cannot be null.", new object[0]);
			// Unlike the DESede version, there is no key widening: a key of any length other than
			// 16 bytes is rejected before any cipher is built.
			Checker.check(key.Length == 16, "SM4 secret key error, must be 16 bytes.", new object[0]);
			BufferedBlockCipher cipher;
			// With padding, PaddedBufferedBlockCipher adds it when encrypting and removes it when
			// decrypting; without padding, data is processed as is.
			if (padding == null)
			{
				cipher = new BufferedBlockCipher(blockCipher);
			}
			else
			{
				cipher = new PaddedBufferedBlockCipher(blockCipher, padding);
			}
			KeyParameter keyParameter = new KeyParameter(key);
			if (iv == null)
			{
				cipher.init(flag, keyParameter);
			}
			else
			{
				ParametersWithIV parametersWithIV = new ParametersWithIV(keyParameter, iv);
				cipher.init(flag, parametersWithIV);
			}
			byte[] output = new byte[cipher.getOutputSize(plaintext.Length)];
			int processedLength = cipher.processBytes(plaintext, 0, plaintext.Length, output, 0);
			int result = cipher.doFinal(output, processedLength);
			if (!flag && padding != null)
			{
				// Keeps the full blocks before the last plus the bytes doFinal wrote after
				// removing padding: a 32-byte ciphertext whose last block holds 3 data bytes gives
				// (32 / 16 - 1) * 16 + 3 = 19.
				byte[] unpadded = new byte[(output.Length / SM4Engine.BLOCK_SIZE - 1) * SM4Engine.BLOCK_SIZE + result];
				Array.Copy(output, 0, unpadded, 0, unpadded.Length);
				return unpadded;
			}
			// When encrypting, or when no padding is used, the whole buffer is returned.
			return output;
		}
	}
}
