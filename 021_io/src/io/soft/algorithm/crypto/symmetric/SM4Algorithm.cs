/*
 * Encrypts and decrypts byte arrays with a 16-byte block cipher and a 16-byte key, in ECB, CBC,
 * CFB, OFB or CTR mode. A caller first runs init or one of the initWith methods. These check the
 * key and IV lengths, expand the key through generateWorkingKey into 32 round keys, and record the
 * mode, IV and direction. doFinal then sends the whole input to the matching doFinalWith method.
 * Each of those runs 16-byte blocks through sm4Func, which does 32 rounds built from the static
 * Sbox table and rotate-and-XOR transforms. Input must be a multiple of 16 bytes, and no padding
 * is added or removed.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;

namespace io.soft.algorithm.crypto.symmetric
{
	public sealed class SM4Algorithm : global::java.lang.Object
	{
		static SM4Algorithm()
		{
			// A 256-entry substitution table, indexed by one byte value at a time in transformT.
			SM4Algorithm.Sbox = unchecked(new byte[]{(byte)0xD6, (byte)0x90, (byte)0xE9, (byte)0xFE, (byte)0xCC, (byte)0xE1, (byte)0x3D, (byte)0xB7, (byte)0x16, (byte)0xB6, (byte)0x14, (byte)0xC2, (byte)0x28, (byte)0xFB, (byte)0x2C, (byte)0x05, (byte)0x2B, (byte)0x67, (byte)0x9A, (byte)0x76, (byte)0x2A, (byte)0xBE, (byte)0x04, (byte)0xC3, (byte)0xAA, (byte)0x44, (byte)0x13, (byte)0x26, (byte)0x49, (byte)0x86, (byte)0x06, (byte)0x99, (byte)0x9C, (byte)0x42, (byte)0x50, (byte)0xF4, (byte)0x91, (byte)0xEF, (byte)0x98, (byte)0x7A, (byte)0x33, (byte)0x54, (byte)0x0B, (byte)0x43, (byte)0xED, (byte)0xCF, (byte)0xAC, (byte)0x62, (byte)0xE4, (byte)0xB3, (byte)0x1C, (byte)0xA9, (byte)0xC9, (byte)0x08, (byte)0xE8, (byte)0x95, (byte)0x80, (byte)0xDF, (byte)0x94, (byte)0xFA, (byte)0x75, (byte)0x8F, (byte)0x3F, (byte)0xA6, (byte)0x47, (byte)0x07, (byte)0xA7, (byte)0xFC, (byte)0xF3, (byte)0x73, (byte)0x17, (byte)0xBA, (byte)0x83, (byte)0x59, (byte)0x3C, (byte)0x19, (byte)0xE6, (byte)0x85, (byte)0x4F, (byte)0xA8, (byte)0x68, (byte)0x6B, (byte)0x81, (byte)0xB2, (byte)0x71, (byte)0x64, (byte)0xDA, (byte)0x8B, (byte)0xF8, (byte)0xEB, (byte)0x0F, (byte)0x4B, (byte)0x70, (byte)0x56, (byte)0x9D, (byte)0x35, (byte)0x1E, (byte)0x24, (byte)0x0E, (byte)0x5E, (byte)0x63, (byte)0x58, (byte)0xD1, (byte)0xA2, (byte)0x25, (byte)0x22, (byte)0x7C, (byte)0x3B, (byte)0x01, (byte)0x21, (byte)0x78, (byte)0x87, (byte)0xD4, (byte)0x00, (byte)0x46, (byte)0x57, (byte)0x9F, (byte)0xD3, (byte)0x27, (byte)0x52, (byte)0x4C, (byte)0x36, (byte)0x02, (byte)0xE7, (byte)0xA0, (byte)0xC4, (byte)0xC8, (byte)0x9E, (byte)0xEA, (byte)0xBF, (byte)0x8A, (byte)0xD2, (byte)0x40, (byte)0xC7, (byte)0x38, (byte)0xB5, (byte)0xA3, (byte)0xF7, (byte)0xF2, (byte)0xCE, (byte)0xF9, (byte)0x61, (byte)0x15, (byte)0xA1, (byte)0xE0, (byte)0xAE, (byte)0x5D, (byte)0xA4, (byte)0x9B, (byte)0x34, (byte)0x1A, (byte)0x55, (byte)0xAD, (byte)0x93, (byte)0x32, (byte)0x30, (byte)0xF5, (byte)0x8C, (byte)0xB1, (byte)0xE3, (byte)0x1D, (byte)0xF6, (byte)0xE2, (byte)0x2E, (byte)0x82, (byte)0x66, (byte)0xCA, (byte)0x60, (byte)0xC0, (byte)0x29, (byte)0x23, (byte)0xAB, (byte)0x0D, (byte)0x53, (byte)0x4E, (byte)0x6F, (byte)0xD5, (byte)0xDB, (byte)0x37, (byte)0x45, (byte)0xDE, (byte)0xFD, (byte)0x8E, (byte)0x2F, (byte)0x03, (byte)0xFF, (byte)0x6A, (byte)0x72, (byte)0x6D, (byte)0x6C, (byte)0x5B, (byte)0x51, (byte)0x8D, (byte)0x1B, (byte)0xAF, (byte)0x92, (byte)0xBB, (byte)0xDD, (byte)0xBC, (byte)0x7F, (byte)0x11, (byte)0xD9, (byte)0x5C, (byte)0x41, (byte)0x1F, (byte)0x10, (byte)0x5A, (byte)0xD8, (byte)0x0A, (byte)0xC1, (byte)0x31, (byte)0x88, (byte)0xA5, (byte)0xCD, (byte)0x7B, (byte)0xBD, (byte)0x2D, (byte)0x74, (byte)0xD0, (byte)0x12, (byte)0xB8, (byte)0xE5, (byte)0xB4, (byte)0xB0, (byte)0x89, (byte)0x69, (byte)0x97, (byte)0x4A, (byte)0x0C, (byte)0x96, (byte)0x77, (byte)0x7E, (byte)0x65, (byte)0xB9, (byte)0xF1, (byte)0x09, (byte)0xC5, (byte)0x6E, (byte)0xC6, (byte)0x84, (byte)0x18, (byte)0xF0, (byte)0x7D, (byte)0xEC, (byte)0x3A, (byte)0xDC, (byte)0x4D, (byte)0x20, (byte)0x79, (byte)0xEE, (byte)0x5F, (byte)0x3E, (byte)0xD7, (byte)0xCB, (byte)0x39, (byte)0x48});
			// 32 round constants, one per key-schedule round. Both key orders in
			// generateWorkingKey read them from index 0 upward.
			SM4Algorithm.CK = new int[]{0x00070E15, 0x1C232A31, 0x383F464D, 0x545B6269, 0x70777E85, unchecked((int)0x8C939AA1), unchecked((int)0xA8AFB6BD), unchecked((int)0xC4CBD2D9), unchecked((int)0xE0E7EEF5), unchecked((int)0xFC030A11), 0x181F262D, 0x343B4249, 0x50575E65, 0x6C737A81, unchecked((int)0x888F969D), unchecked((int)0xA4ABB2B9), unchecked((int)0xC0C7CED5), unchecked((int)0xDCE3EAF1), unchecked((int)0xF8FF060D), 0x141B2229, 0x30373E45, 0x4C535A61, 0x686F767D, unchecked((int)0x848B9299), unchecked((int)0xA0A7AEB5), unchecked((int)0xBCC3CAD1), unchecked((int)0xD8DFE6ED), unchecked((int)0xF4FB0209), 0x10171E25, 0x2C333A41, 0x484F565D, 0x646B7279};
			// Four words XORed into the four key words before the key schedule starts.
			SM4Algorithm.FK = new int[]{unchecked((int)0xA3B1BAC6), 0x56AA3350, 0x677D9197, unchecked((int)0xB27022DC)};
		}
		
		/// <summary>
		/// Serves as both the required key length and the block size that doFinal checks data
		/// length against.
		/// </summary>
		internal const int SM4_KEY_SIZE = 16;
		
		/// <summary>
		/// The 32 round keys from generateWorkingKey. They are in forward order for encryption and
		/// reversed for ECB or CBC decryption, so sm4Func itself never needs to know the direction.
		/// </summary>
		private int[] workingKey;
		
		/// <summary>
		/// The starting chaining value for CBC, CFB, OFB and CTR. Only CTR advances it between
		/// doFinal calls. The other modes start again from it on each call.
		/// </summary>
		private byte[] iv;
		
		/// <summary>
		/// Stays null until an init method runs, so doFinal on a fresh object matches no mode and
		/// throws IllegalStateException.
		/// </summary>
		private SM4Algorithm.Mode mode;
		
		/// <summary>
		/// Read only by the CBC and CFB paths. ECB encodes the direction in the round-key order,
		/// and OFB and CTR do the same thing in both directions.
		/// </summary>
		private bool encryption;
		
		[Modifiers(Modifiers.Static | Modifiers.Final)]
		internal static byte[] Sbox;
		
		[Modifiers(Modifiers.Static | Modifiers.Final)]
		internal static int[] CK;
		
		[Modifiers(Modifiers.Static | Modifiers.Final)]
		internal static int[] FK;
		
		/// <summary>
		/// Expands a 16-byte key into 32 round keys. The key is read as four big-endian words and
		/// each is XORed with FK. Each round then replaces the oldest of the four words with itself
		/// XOR compSwapT(the other three words XOR the round constant), and records the new word as
		/// a round key. Decryption runs the same recurrence but stores the keys in reverse order.
		/// </summary>
		[LineNumberTable(new byte[]{159, 51, 130, 136, 103, 102, 45, 230, 69, 104, 104, 50, 200, 102, 108, 127, 26, 127, 30, 127, 30, 255, 30, 60, 240, 71, 108, 127, 29, 127, 31, 127, 31, 255, 31, 60, 236, 71})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal int[] generateWorkingKey(bool encrypting, byte[] key)
		{
			// One round key per round of sm4Func.
			int[] result = new int[32];
			int[] MK = new int[4];
			for (int j = 0; j < 4; j++)
			{
				// j << 2 gives byte offsets 0, 4, 8 and 12.
				MK[j] = bytesToInt(key, j << 2);
			}
			int[] K = new int[4];
			for (int j = 0; j < 4; j++)
			{
				K[j] = MK[j] ^ FK[j];
			}
			if (encrypting)
			{
				// Each pass does four rounds so that the four words of K rotate roles without
				// moving any data. After 8 passes, all 32 slots are filled.
				for (int j = 0; j < 32; j += 4)
				{
					// Passing false selects transformLEX, the key-schedule variant of the linear
					// step. The cipher rounds use transformL instead.
					result[j] = K[0] = K[0] ^ compSwapT(K[1] ^ K[2] ^ K[3] ^ CK[j], false);
					result[j + 1] = K[1] = K[1] ^ compSwapT(K[2] ^ K[3] ^ K[0] ^ CK[j + 1], false);
					result[j + 2] = K[2] = K[2] ^ compSwapT(K[3] ^ K[0] ^ K[1] ^ CK[j + 2], false);
					result[j + 3] = K[3] = K[3] ^ compSwapT(K[0] ^ K[1] ^ K[2] ^ CK[j + 3], false);
				}
			}
			else
			{
				// j runs 31, 27, ..., 3, and each pass fills slots j down to j-3. The key made
				// first, from CK[0], lands in slot 31, and the last lands in slot 0.
				for (int j = 31; j > 0; j -= 4)
				{
					// 31 - j, 32 - j, 33 - j and 34 - j give CK indices 0, 1, 2, 3 when j is 31,
					// and 4 to 7 when j is 27. The constants are therefore used in the same order
					// as in encryption.
					result[j] = K[0] = K[0] ^ compSwapT(K[1] ^ K[2] ^ K[3] ^ CK[31 - j], false);
					result[j - 1] = K[1] = K[1] ^ compSwapT(K[2] ^ K[3] ^ K[0] ^ CK[32 - j], false);
					result[j - 2] = K[2] = K[2] ^ compSwapT(K[3] ^ K[0] ^ K[1] ^ CK[33 - j], false);
					result[j - 3] = K[3] = K[3] ^ compSwapT(K[0] ^ K[1] ^ K[2] ^ CK[34 - j], false);
				}
			}
			return result;
		}
		
		[LineNumberTable(new byte[]{159, 134, 98, 105, 149, 110, 107})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void initWithECB(bool encryption, byte[] key)
		{
			int i = (encryption ? 1 : 0);
			// A null key or any length other than 16 is rejected before any state changes.
			if (key == null || key.Length != SM4_KEY_SIZE)
			{
				string message = global::java.lang.String.valueOf("the length of the key must be 16 bytes.");
				throw new global::java.lang.IllegalArgumentException(message);
			}
			// The encryption field is not set here. ECB relies only on the order of the round keys
			// to choose the direction.
			workingKey = generateWorkingKey(i != 0, key);
			mode = SM4Algorithm.Mode.ECB;
		}
		
		[LineNumberTable(new byte[]{159, 129, 98, 105, 149, 105, 149, 103, 110, 107, 103})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void initWithCBC(bool encryption, byte[] key, byte[] iv)
		{
			int i = (encryption ? 1 : 0);
			if (key == null || key.Length != SM4_KEY_SIZE)
			{
				string message = global::java.lang.String.valueOf("the length of the key must be 16 bytes.");
				throw new global::java.lang.IllegalArgumentException(message);
			}
			if (iv == null || iv.Length != 16)
			{
				string message = global::java.lang.String.valueOf("the length of the key must be 16 bytes.");
				throw new global::java.lang.IllegalArgumentException(message);
			}
			// The caller's array is kept by reference, not copied. CTR keeps a copy instead, since
			// it increments its counter during doFinal.
			this.iv = iv;
			workingKey = generateWorkingKey(i != 0, key);
			mode = SM4Algorithm.Mode.CBC;
			this.encryption = i != 0;
		}
		
		[LineNumberTable(new byte[]{159, 115, 66, 105, 149, 105, 181, 103, 110, 107, 103})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void initWithCFB(bool encryption, byte[] key, byte[] iv)
		{
			int i = (encryption ? 1 : 0);
			if (key == null || key.Length != SM4_KEY_SIZE)
			{
				string message = global::java.lang.String.valueOf("the length of the key must be 16 bytes.");
				throw new global::java.lang.IllegalArgumentException(message);
			}
			if (iv == null || iv.Length != 16)
			{
				string message = global::java.lang.String.valueOf("the length of the key must be 16 bytes.");
				throw new global::java.lang.IllegalArgumentException(message);
			}
			this.iv = iv;
			// CFB only ever runs the block cipher forward over the feedback value, so it always
			// takes encryption keys. The direction flag only decides which block becomes the next
			// feedback.
			workingKey = generateWorkingKey(true, key);
			mode = SM4Algorithm.Mode.CFB;
			this.encryption = i != 0;
		}
		
		[LineNumberTable(new byte[]{159, 122, 66, 105, 149, 105, 181, 103, 110, 107, 103})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void initWithOFB(bool encryption, byte[] key, byte[] iv)
		{
			int i = (encryption ? 1 : 0);
			if (key == null || key.Length != SM4_KEY_SIZE)
			{
				string message = global::java.lang.String.valueOf("the length of the key must be 16 bytes.");
				throw new global::java.lang.IllegalArgumentException(message);
			}
			if (iv == null || iv.Length != 16)
			{
				string message = global::java.lang.String.valueOf("the length of the key must be 16 bytes.");
				throw new global::java.lang.IllegalArgumentException(message);
			}
			this.iv = iv;
			// OFB uses the cipher only to produce a keystream, so it takes forward keys in both
			// directions.
			workingKey = generateWorkingKey(true, key);
			mode = SM4Algorithm.Mode.OFB;
			this.encryption = i != 0;
		}
		
		[LineNumberTable(new byte[]{159, 108, 66, 105, 149, 105, 181, 103, 110, 107, 103})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void initWithCTR(bool encryption, byte[] key, byte[] iv)
		{
			int i = (encryption ? 1 : 0);
			if (key == null || key.Length != SM4_KEY_SIZE)
			{
				string message = global::java.lang.String.valueOf("the length of the key must be 16 bytes.");
				throw new global::java.lang.IllegalArgumentException(message);
			}
			if (iv == null || iv.Length != 16)
			{
				string message = global::java.lang.String.valueOf("the length of the key must be 16 bytes.");
				throw new global::java.lang.IllegalArgumentException(message);
			}
			this.iv = (byte[])iv.Clone();
			// CTR encrypts the counter to make a keystream, so it uses forward keys for decryption
			// as well.
			workingKey = generateWorkingKey(true, key);
			mode = SM4Algorithm.Mode.CTR;
			this.encryption = i != 0;
		}
		
		[LineNumberTable(new byte[]{160, 81, 104, 103, 48, 199})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] doFinalWithECB(byte[] input)
		{
			// Each 16-byte block is handled on its own, straight from the input to the same offset
			// in the output. Empty input gives an empty output.
			byte[] output = new byte[input.Length];
			for (int i = 0; i < input.Length; i += 16)
			{
				sm4Func(workingKey, input, i, output, i);
			}
			return output;
		}
		
		[LineNumberTable(new byte[]{160, 90, 104, 103, 106, 104, 107, 105, 104, 106, 114, 99, 108, 98, 113, 107, 98, 236, 51, 234, 80})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] doFinalWithCBC(byte[] input)
		{
			byte[] output = new byte[input.Length];
			// xorBytes always returns a new array, so the stored iv is read but never written
			// here.
			byte[] previous = iv;
			for (int i = 0; i < input.Length; i += 16)
			{
				byte[] block = new byte[16];
				Array.Copy(input, i, block, 0, 16);
				byte[] encryptBlock = new byte[16];
				if (encryption)
				{
					// Encryption XORs the plaintext with the previous ciphertext block, or the IV
					// for the first block, before running the cipher. The result becomes the next
					// chaining value.
					byte[] p = xorBytes(previous, block);
					sm4Func(workingKey, p, 0, encryptBlock, 0);
					previous = encryptBlock;
					Array.Copy(encryptBlock, 0, output, i, 16);
				}
				else
				{
					// Decryption runs the cipher on the ciphertext block first, then XORs with the
					// previous chaining value to recover the plaintext.
					sm4Func(workingKey, block, 0, encryptBlock, 0);
					byte[] p = xorBytes(previous, encryptBlock);
					// The next chaining value is this ciphertext block itself, not the decrypted
					// output.
					previous = block;
					Array.Copy(p, 0, output, i, 16);
				}
			}
			return output;
		}
		
		[LineNumberTable(new byte[]{160, 112, 104, 103, 106, 104, 107, 105, 104, 113, 107, 99, 108, 98, 113, 107, 98, 236, 51, 234, 80})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] doFinalWithCFB(byte[] input)
		{
			byte[] output = new byte[input.Length];
			// For both directions, the cipher output for the current feedback is XORed with the
			// input block.
			byte[] feedback = iv;
			for (int i = 0; i < input.Length; i += 16)
			{
				byte[] block = new byte[16];
				Array.Copy(input, i, block, 0, 16);
				byte[] encryptBlock = new byte[16];
				if (encryption)
				{
					sm4Func(workingKey, feedback, 0, encryptBlock, 0);
					byte[] p = xorBytes(block, encryptBlock);
					// When encrypting, the ciphertext just produced becomes the next feedback.
					feedback = p;
					Array.Copy(p, 0, output, i, 16);
				}
				else
				{
					sm4Func(workingKey, feedback, 0, encryptBlock, 0);
					byte[] p = xorBytes(block, encryptBlock);
					// When decrypting, the incoming ciphertext block becomes the next feedback.
					// This keeps the keystream the same as it was during encryption.
					feedback = block;
					Array.Copy(p, 0, output, i, 16);
				}
			}
			return output;
		}
		
		[LineNumberTable(new byte[]{160, 134, 104, 103, 103, 104, 107, 137, 113, 107, 99, 236, 56, 234, 75})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] doFinalWithOFB(byte[] input)
		{
			byte[] output = new byte[input.Length];
			// Each step's keystream is the encryption of the previous keystream, starting from the
			// IV. It does not depend on the data, so the same code both encrypts and decrypts.
			byte[] initialVector = iv;
			for (int i = 0; i < input.Length; i += 16)
			{
				byte[] block = new byte[16];
				Array.Copy(input, i, block, 0, 16);
				byte[] encryptInitialVector = new byte[16];
				sm4Func(workingKey, initialVector, 0, encryptInitialVector, 0);
				byte[] encryptBlock = xorBytes(block, encryptInitialVector);
				// The new array is reassigned rather than written into the old one, which leaves
				// the stored iv unchanged.
				initialVector = encryptInitialVector;
				Array.Copy(encryptBlock, 0, output, i, 16);
			}
			return output;
		}
		
		[LineNumberTable(new byte[]{160, 151, 104, 103, 106, 104, 107, 105, 113, 107, 140, 105, 116, 102, 226, 61, 232, 56, 234, 78})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] doFinalWithCTR(byte[] input)
		{
			byte[] output = new byte[input.Length];
			// Unlike OFB, this aliases the stored counter copy. The increments below therefore
			// persist in the object.
			byte[] initialVector = iv;
			for (int i = 0; i < input.Length; i += 16)
			{
				byte[] block = new byte[16];
				Array.Copy(input, i, block, 0, 16);
				byte[] encryptInitialVector = new byte[16];
				sm4Func(workingKey, initialVector, 0, encryptInitialVector, 0);
				byte[] encryptBlock = xorBytes(block, encryptInitialVector);
				Array.Copy(encryptBlock, 0, output, i, 16);
				for (int j = 15; j >= 0; j--)
				{
					// The counter is the whole 16-byte IV read as one big-endian number,
					// incremented from the last byte with carry. For example, ...00 FF becomes
					// ...01 00. This changes the copy of the iv in place, so a second doFinal
					// with this object continues from the advanced counter rather than restarting.
					initialVector[j]++;
					if (initialVector[j] != 0)
					{
						break;
					}
				}
			}
			return output;
		}
		
		[LineNumberTable(new byte[]{161, 29, 103, 102, 47, 198, 106, 120, 122, 122, 250, 60, 233, 72, 102, 51, 166})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal void sm4Func(int[] wKey, byte[] input, int inOff, byte[] output, int outOff)
		{
			// The block is read as four big-endian words starting at inOff. inOff is the only
			// input position used, so input must have 16 bytes available from there.
			int[] x = new int[4];
			for (int j = 0; j < 4; j++)
			{
				x[j] = bytesToInt(input, inOff + (j << 2));
			}
			// Each line is one round: the oldest word becomes itself XOR compSwapT(the other three
			// words XOR the round key). After 32 rounds, which is a multiple of 4, x[3] holds the
			// newest word.
			for (int j = 0; j < 32; j += 4)
			{
				x[0] = roundF(x[0], x[1], x[2], x[3], wKey[j]);
				x[1] = roundF(x[1], x[2], x[3], x[0], wKey[j + 1]);
				x[2] = roundF(x[2], x[3], x[0], x[1], wKey[j + 2]);
				x[3] = roundF(x[3], x[0], x[1], x[2], wKey[j + 3]);
			}
			// The words are written in reverse order. x[3] goes to output bytes 0 to 3 and x[0]
			// goes to bytes 12 to 15, which is the final reversal of the cipher.
			for (int j = 3; j >= 0; j--)
			{
				intToBytes(x[j], output, outOff + ((3 - j) << 2));
			}
		}
		
		[LineNumberTable(new byte[]{160, 172, 108, 139, 104, 103, 43, 166})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal byte[] xorBytes(byte[] p1, byte[] p2)
		{
			// Rejects null or mismatched arrays. Every call in this class passes two 16-byte
			// arrays.
			if (p1 == null || p2 == null || p1.Length != p2.Length)
			{
				throw new global::java.lang.IllegalArgumentException();
			}
			byte[] result = new byte[p1.Length];
			for (int i = 0; i < p1.Length; i++)
			{
				result[i] = (byte)(p1[i] ^ p2[i]);
			}
			return result;
		}
		
		private int leftShift(int value, int n)
		{
			// A 32-bit rotate left. The uint cast makes the right shift bring in zeros. For
			// example, leftShift(0x80000001, 2) gives 0x00000004 | 0x00000002 = 0x00000006. n is
			// only ever 2, 10, 13, 18, 23 or 24 here.
			return (value << n) | (int)((uint)value >> (32 - n));
		}
		
		[LineNumberTable(342)]
		private int transformT(int value)
		{
			// Replaces each of the four bytes independently through Sbox. The & 255 is needed
			// because >> on int is arithmetic: 0xF0000000 >> 24 is 0xFFFFFFF0, and the mask brings
			// that back to 0xF0.
			return (Sbox[(value >> 24) & 255] << 24) | (Sbox[(value >> 16) & 255] << 16) | (Sbox[(value >> 8) & 255] << 8) | Sbox[value & 255];
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(326)]
		private int transformL(int value)
		{
			// The linear step used in cipher rounds, reached through compSwapT with isL true.
			return value ^ leftShift(value, 2) ^ leftShift(value, 10) ^ leftShift(value, 18) ^ leftShift(value, 24);
		}
		
		[LineNumberTable(334)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int transformLEX(int value)
		{
			// The linear step used only in the key schedule, reached through compSwapT with isL
			// false.
			return value ^ leftShift(value, 13) ^ leftShift(value, 23);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]{159, 55, 130, 99, 144})]
		private int compSwapT(int X, bool isL)
		{
			// Both branches apply the byte substitution first and the linear mix second. The flag
			// only chooses which linear step is used.
			int i = (isL ? 1 : 0);
			if (i == 0)
			{
				return transformLEX(transformT(X));
			}
			return transformL(transformT(X));
		}
		
		[LineNumberTable(310)]
		private int bytesToInt(byte[] input, int offset)
		{
			// Big-endian read. Bytes 01 02 03 04 give 0x01020304. C# byte is unsigned, so no sign
			// bits spread into the higher bytes.
			return (input[offset] << 24) | (input[offset + 1] << 16) | (input[offset + 2] << 8) | input[offset + 3];
		}
		
		[LineNumberTable(362)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int roundF(int x0, int x1, int x2, int x3, int roundKey)
		{
			// One cipher round. Only x0 is changed by the round; the other three words only feed
			// the mix.
			return x0 ^ compSwapT(x1 ^ x2 ^ x3 ^ roundKey, true);
		}
		
		[LineNumberTable(new byte[]{160, 186, 104, 106, 105, 103})]
		private void intToBytes(int value, byte[] output, int offset)
		{
			// The big-endian inverse of bytesToInt. The casts keep the low 8 bits of each shift.
			output[offset] = (byte)(value >> 24);
			output[offset + 1] = (byte)(value >> 16);
			output[offset + 2] = (byte)(value >> 8);
			output[offset + 3] = (byte)value;
		}
		
		[LineNumberTable(new byte[]{159, 151, 232, 71, 103, 103})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SM4Algorithm()
		{
			// A new object has no key or mode, so init must be called before doFinal.
			workingKey = null;
			iv = null;
			mode = null;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]{159, 105, 130, 109, 109, 109, 111, 109, 108, 109, 108, 109, 140, 159, 16})]
		public void init(bool encryption, string mode, byte[] key, byte[] iv)
		{
			int i = (encryption ? 1 : 0);
			// Mode names match without regard to case. A null or unknown name matches none of them
			// and reaches the IllegalArgumentException, whose message includes the given name.
			if (global::java.lang.String.instancehelper_equalsIgnoreCase("ECB", mode))
			{
				initWithECB(i != 0, key);
			}
			else if (global::java.lang.String.instancehelper_equalsIgnoreCase("CBC", mode))
			{
				initWithCBC(i != 0, key, iv);
			}
			else if (global::java.lang.String.instancehelper_equalsIgnoreCase("CFB", mode))
			{
				initWithCFB(i != 0, key, iv);
			}
			else if (global::java.lang.String.instancehelper_equalsIgnoreCase("OFB", mode))
			{
				initWithOFB(i != 0, key, iv);
			}
			else if (global::java.lang.String.instancehelper_equalsIgnoreCase("CTR", mode))
			{
				initWithCTR(i != 0, key, iv);
			}
			else
			{
				string s = new global::java.lang.StringBuilder().append("unsupport encrypt/decrypt mode [ ").append(mode).append(" ].")
					.toString();
				throw new global::java.lang.IllegalArgumentException(s);
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]{127, 115, 149, 109, 106, 109, 106, 109, 106, 109, 106, 109, 138})]
		public byte[] doFinal(byte[] data)
		{
			// This check comes before the mode dispatch, so null or wrongly sized data is rejected
			// even on an object that was never initialised.
			if (data == null || data.Length % SM4_KEY_SIZE != 0)
			{
				string message = global::java.lang.String.valueOf("the length of the data must be a multiple of 16.");
				throw new global::java.lang.IllegalArgumentException(message);
			}
			// Modes are compared by reference against the enum singletons.
			if (SM4Algorithm.Mode.ECB == mode)
			{
				return doFinalWithECB(data);
			}
			if (SM4Algorithm.Mode.CBC == mode)
			{
				return doFinalWithCBC(data);
			}
			if (SM4Algorithm.Mode.CFB == mode)
			{
				return doFinalWithCFB(data);
			}
			if (SM4Algorithm.Mode.OFB == mode)
			{
				return doFinalWithOFB(data);
			}
			if (SM4Algorithm.Mode.CTR == mode)
			{
				return doFinalWithCTR(data);
			}
			// Reached only when mode is still null, that is, when no init method has succeeded.
			string s = new global::java.lang.StringBuilder().append("can not support this mode[").append(global::java.lang.String.valueOf(mode)).append("]")
				.toString();
			throw new global::java.lang.IllegalStateException(s);
		}
		
		/// <summary>
		/// Holds the five chaining modes as Java-style enum singletons, created once in the static
		/// constructor below with ordinals 0 to 4 in the order ECB, CBC, OFB, CFB, CTR.
		/// </summary>
		[Serializable]
		[SourceFile("SM4Algorithm.java")]
		[Signature("Ljava/lang/Enum<Lio/soft/algorithm/crypto/symmetric/SM4Algorithm$Mode;>;")]
		[InnerClass(null, Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
		[Modifiers(Modifiers.Final | Modifiers.Super | Modifiers.Enum)]
		internal sealed class Mode : global::java.lang.Enum
		{
			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static SM4Algorithm.Mode ECB;
			
			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static SM4Algorithm.Mode CBC;
			
			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static SM4Algorithm.Mode OFB;
			
			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static SM4Algorithm.Mode CFB;
			
			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static SM4Algorithm.Mode CTR;
			
			[Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final | Modifiers.Synthetic)]
			private static SM4Algorithm.Mode[] allValues;
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(12)]
			[Signature("()V")]
			private Mode(string name, int ordinal) : base(name, ordinal)
			{
				global::System.GC.KeepAlive(this);
			}
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(12)]
			public static SM4Algorithm.Mode[] values()
			{
				// Returns a copy, so callers cannot reorder or replace the shared allValues array.
				return (SM4Algorithm.Mode[])allValues.Clone();
			}
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(12)]
			public static SM4Algorithm.Mode valueOf(string name)
			{
				// Looks up a constant by its exact name through the Java enum machinery, so "ecb"
				// will not match here, unlike in init.
				return (SM4Algorithm.Mode)global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<global::io.soft.algorithm.crypto.symmetric.SM4Algorithm.Mode>.Value, name);
			}
			
			static Mode()
			{
				SM4Algorithm.Mode.ECB = new SM4Algorithm.Mode("ECB", 0);
				SM4Algorithm.Mode.CBC = new SM4Algorithm.Mode("CBC", 1);
				SM4Algorithm.Mode.OFB = new SM4Algorithm.Mode("OFB", 2);
				SM4Algorithm.Mode.CFB = new SM4Algorithm.Mode("CFB", 3);
				SM4Algorithm.Mode.CTR = new SM4Algorithm.Mode("CTR", 4);
				// The order here sets the order that values() returns.
				SM4Algorithm.Mode.allValues = new SM4Algorithm.Mode[]{SM4Algorithm.Mode.ECB, SM4Algorithm.Mode.CBC, SM4Algorithm.Mode.OFB, SM4Algorithm.Mode.CFB, SM4Algorithm.Mode.CTR};
			}
		}
	}
}
