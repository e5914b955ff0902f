/*
 * Runs Triple DES over a whole byte array in one call, in ECB, CBC, CFB, OFB or CTR mode. Each
 * public doFinalWith method rejects null input and wraps a new DESedeEngine in its mode. For ECB,
 * CBC and CTR it also rejects input whose length is not a multiple of the block size unless a
 * padding is given. All of them then pass to selectMode, which widens an 8-byte key, builds a
 * plain or padded buffered cipher, initialises it with or without an IV, and processes everything
 * at once. Each call builds fresh cipher objects, so no state is shared.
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
	public class DESede
	{
		/// <summary>
		/// ECB takes no IV, so selectMode receives null and initialises the cipher with the key
		/// alone.
		/// </summary>
		public static byte[] doFinalWithECB(byte[] data, byte[] key, bool forEncryption, BlockCipherPadding padding)
		{
			bool flag = forEncryption;
			Checker.check(data != null, "the plain text for DESede cipher cannot be null.", new object[0]);
			DESedeEngine blockCipher = new DESedeEngine();
			int dataLength = data.Length;
			int blockSize = blockCipher.getBlockSize();
			int remainder;
			// A block size of -1 makes any length count as aligned, so no padding is required.
			if (blockSize == -1)
			{
				remainder = 0;
			}
			else
			{
				remainder = dataLength % blockSize;
			}
			// With 8-byte blocks, 20 bytes leave a remainder of 4 and fail when padding is null;
			// 24 bytes pass with or without padding.
			Checker.check(remainder == 0 || padding != null, "the length of plain text for DESede cipher not block size aligned.", new object[0]);
			return DESede.selectMode(blockCipher, key, data, null, flag, padding);
		}

		public static byte[] doFinalWithCBC(byte[] data, byte[] key, byte[] iv, bool forEncryption, BlockCipherPadding padding)
		{
			bool flag = forEncryption;
			Checker.check(data != null, "the plain text for DESede cipher cannot be null.", new object[0]);
			CBCBlockCipher blockCipher = new CBCBlockCipher(new DESedeEngine());
			int dataLength = data.Length;
			int blockSize = blockCipher.getBlockSize();
			int remainder;
			if (blockSize == -1)
			{
				remainder = 0;
			}
			else
			{
				remainder = dataLength % blockSize;
			}
			Checker.check(remainder == 0 || padding != null, "the length of plain text for DESede cipher not block size aligned.", new object[0]);
			return DESede.selectMode(blockCipher, key, data, iv, flag, padding);
		}

		public static byte[] doFinalWithCFB(byte[] plaintext, byte[] key, byte[] iv, bool forEncryption, BlockCipherPadding padding)
		{
			bool flag = forEncryption;
			Checker.check(plaintext != null, "the plain text for DESede cipher cannot be null.", new object[0]);
			// The 64 is the feedback size in bits, so each step moves 8 bytes; CFB and OFB do no
			// alignment check here.
			CFBBlockCipher blockCipher = new CFBBlockCipher(new DESedeEngine(), 64);
			return DESede.selectMode(blockCipher, key, plaintext, iv, flag, padding);
		}

		public static byte[] doFinalWithOFB(byte[] plaintext, byte[] key, byte[] iv, bool forEncryption, BlockCipherPadding padding)
		{
			bool flag = forEncryption;
			Checker.check(plaintext != null, "the plain text for DESede cipher cannot be null.", new object[0]);
			OFBBlockCipher blockCipher = new OFBBlockCipher(new DESedeEngine(), 64);
			return DESede.selectMode(blockCipher, key, plaintext, iv, flag, padding);
		}

		public static byte[] doFinalWithCTR(byte[] plaintext, byte[] key, byte[] iv, bool forEncryption, BlockCipherPadding padding)
		{
			bool flag = forEncryption;
			Checker.check(plaintext != null, "the plain text for DESede cipher cannot be null.", new object[0]);
			// SICBlockCipher gives counter mode, with the iv as its initial value.
			SICBlockCipher blockCipher = new SICBlockCipher(new DESedeEngine());
			int dataLength = plaintext.Length;
			int blockSize = blockCipher.getBlockSize();
			int remainder;
			if (blockSize == -1)
			{
				remainder = 0;
			}
			else
			{
				remainder = dataLength % blockSize;
			}
			Checker.check(remainder == 0 || padding != null, "the length of plain text for DESede cipher not block size aligned.", new object[0]);
			return DESede.selectMode(blockCipher, key, plaintext, iv, flag, padding);
		}

		public static byte[] selectMode(BlockCipher blockCipher, byte[] key, byte[] plaintext, byte[] iv, bool forEncryption, BlockCipherPadding padding)
		{
			bool flag = forEncryption;
			Checker.check(key != null, "DESede secret key cannot be null.", new object[0]);
			// An 8-byte key is copied into all three 8-byte slots of a 24-byte key; a key of any
			// other length goes to the engine unchanged.
			if (key.Length == 8)
			{
				byte[] tripleKey = new byte[key.Length * 3];
				Array.Copy(key, 0, tripleKey, 0, 8);
				Array.Copy(key, 0, tripleKey, 8, 8);
				Array.Copy(key, 0, tripleKey, 16, 8);
				key = tripleKey;
			}
			BufferedBlockCipher cipher;
			// With padding, PaddedBufferedBlockCipher adds it when encrypting and strips it when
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
			// The buffer is sized from the input length before any bytes are processed, so it must
			// hold the whole result, including any padding block.
			byte[] output = new byte[cipher.getOutputSize(plaintext.Length)];
			int processedLength = cipher.processBytes(plaintext, 0, plaintext.Length, output, 0);
			int result = cipher.doFinal(output, processedLength);
			if (!flag && padding != null)
			{
				// Keeps the full blocks before the last plus the bytes doFinal wrote after
				// removing padding: a 16-byte ciphertext whose last block holds 5 data bytes gives
				// (16 / 8 - 1) * 8 + 5 = 13.
				byte[] unpadded = new byte[(output.Length / 8 - 1) * 8 + result];
				Array.Copy(output, 0, unpadded, 0, unpadded.Length);
				return unpadded;
			}
			return output;
		}
	}
}
