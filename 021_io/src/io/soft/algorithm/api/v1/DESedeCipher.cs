/*
 * Performs Triple DES (DESede) encryption and decryption on byte arrays, streams and files, and
 * builds a lookup table from Algorithm constants to switch case numbers. The file and stream entry
 * points all end in the byte-array doFinal, which picks the padding object and the block mode from
 * the configured enums. An optional IV is kept as per-instance state between setIv and each call.
 * File calls check paths, open streams and hand them to the stream path. The stream path buffers
 * the whole input in memory and encrypts or decrypts it in one call.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;


#pragma warning disable 1591

namespace io.soft.algorithm.api.v1
{


	[Modifiers(Modifiers.Synchronized)]
	internal sealed class DESedeCipher : Cipher
	{
		/// <summary>
		/// Set only through setIv and read on every doFinal, so one IV serves all later calls on
		/// this instance until replaced; CBC, CFB and OFB require it to be non-null and exactly 8
		/// bytes.
		/// </summary>
		private byte[] IV;

		private Padding padding;

		private Mode mode;

		/// <summary>
		/// Null means no padding is applied; doFinal may clear this field for the OptionalZero
		/// case, which is why doFinal rebuilds it first.
		/// </summary>
		private io.soft.algorithm.crypto.paddings.BlockCipherPadding blockCipherPadding;

		[LineNumberTable(new byte[]
		{
			159, 159, 232, 59, 231, 70, 103, 103, 104
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DESedeCipher(Mode mode, Padding padding)
		{
			this.IV = null;
			this.mode = mode;
			this.padding = padding;
			// Running this here makes an unsupported padding fail at construction rather than at
			// the first encrypt or decrypt.
			initPadding();
		}

		[LineNumberTable(new byte[]
		{
			159, 166, 159, 27, 103, 162, 107, 162, 107, 130,
			107, 130, 107, 130, 107, 130, 159, 11
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void initPadding()
		{
			// The map turns the enum ordinal into a case number; an ordinal with no map entry
			// reads 0 and falls through to the exception below. Cases 2 and 3, and cases 4 and 5,
			// share one padding class.
			switch (DESedeCipherMaps.PaddingOrdinalMap[this.padding.ordinal()])
			{
			case 1:
				this.blockCipherPadding = null;
				return;
			case 2:
			case 3:
				this.blockCipherPadding = new io.soft.algorithm.crypto.paddings.PKCS7Padding();
				return;
			case 4:
			case 5:
				this.blockCipherPadding = new io.soft.algorithm.crypto.paddings.ZeroBytePadding();
				return;
			case 6:
				this.blockCipherPadding = new io.soft.algorithm.crypto.paddings.ISO7816d4Padding();
				return;
			case 7:
				this.blockCipherPadding = new io.soft.algorithm.crypto.paddings.X923Padding();
				return;
			case 8:
				this.blockCipherPadding = new io.soft.algorithm.crypto.paddings.ISO10126d2Padding();
				return;
			}
			string name = "DESede cipher does not support this padding:" + this.padding;
			
			throw new io.soft.algorithm.exception.AlgorithmCallingException(name);
		}

		[LineNumberTable(new byte[]
		{
			159, 127, 162, 159, 18, 127, 0, 135, 145, 124,
			122, 127, 0, 135, 151, 124, 122, 127, 0, 135,
			151, 124, 122, 127, 0, 135, 151, 127, 0, 135,
			104, 151, 122, 183
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] doFinal(bool isEncrypt, byte[] key, byte[] content)
		{
			bool flag = isEncrypt ? true : false;
			// Rebuilds the padding object because an earlier OptionalZero encryption may have set
			// it to null; without this, a later call would silently run with no padding.
			initPadding();
			switch (DESedeCipherMaps.ModeOrdinalMap[this.mode.ordinal()])
			{
			case 1:
			{
				// With OptionalZero, an encryption whose input is a multiple of 8 bytes gets no
				// padding: for example 16 bytes passes 16 % 8 == 0 and is sent with null padding,
				// while 13 bytes keeps the padding object. Decryption always keeps it.
				if (this.padding == Padding.OptionalZeroInstance && content.Length % 8 == 0 && flag)
				{
					this.blockCipherPadding = null;
				}
				return io.soft.algorithm.crypto.symmetric.DESede.doFinalWithECB(content, key, flag, this.blockCipherPadding);
			}
			case 2:
			{
				// Both checks run before the padding choice, so a missing or wrong-length IV fails
				// before any cipher work.
				io.soft.algorithm.util.Checker.check(this.IV != null, "the iv for 3DES CBC can not be null or  did not setIV.");
				io.soft.algorithm.util.Checker.check(this.IV.Length == 8, "the length of iv for DESede CBC must be 8 bytes.");
				if (this.padding == Padding.OptionalZeroInstance && content.Length % 8 == 0 && flag)
				{
					this.blockCipherPadding = null;
				}
				return io.soft.algorithm.crypto.symmetric.DESede.doFinalWithCBC(content, key, this.IV, flag, this.blockCipherPadding);
			}
			case 3:
			{
				io.soft.algorithm.util.Checker.check(this.IV != null, "the iv for 3DES CFB can not be null or did not setIV.");
				io.soft.algorithm.util.Checker.check(this.IV.Length == 8, "the length of iv for DESede CFB must be 8 bytes.");
				if (this.padding == Padding.OptionalZeroInstance && content.Length % 8 == 0 && flag)
				{
					this.blockCipherPadding = null;
				}
				return io.soft.algorithm.crypto.symmetric.DESede.doFinalWithCFB(content, key, this.IV, flag, this.blockCipherPadding);
			}
			case 4:
			{
				io.soft.algorithm.util.Checker.check(this.IV != null, "the iv for 3DES OFB can not be null or did not setIV.");
				io.soft.algorithm.util.Checker.check(this.IV.Length == 8, "the length of iv for 3DES OFB must be 8 bytes.");
				if (this.padding == Padding.OptionalZeroInstance && content.Length % 8 == 0 && flag)
				{
					this.blockCipherPadding = null;
				}
				return io.soft.algorithm.crypto.symmetric.DESede.doFinalWithOFB(content, key, this.IV, flag, this.blockCipherPadding);
			}
			case 5:
			{
				if (this.padding == Padding.OptionalZeroInstance && content.Length % 8 == 0 && flag)
				{
					this.blockCipherPadding = null;
				}
				// A missing IV in CTR mode is not an error here: a fresh zero-filled 8-byte array
				// is used as the starting counter block, while a supplied IV must still be 8
				// bytes.
				if (this.IV == null)
				{

					return io.soft.algorithm.crypto.symmetric.DESede.doFinalWithCTR(content, key, new byte[8], flag, this.blockCipherPadding);
				}
				io.soft.algorithm.util.Checker.check(IV.Length == 8, "the length of iv for 3DES CTR must be 8 bytes.");
				return io.soft.algorithm.crypto.symmetric.DESede.doFinalWithCTR(content, key, this.IV, flag, this.blockCipherPadding);
			}
			}
			// Reached only for a mode ordinal the map does not list as 1 to 5.
			string name = "3DES cipher does not support this mode:" + this.mode;
			
			throw new io.soft.algorithm.exception.AlgorithmCallingException(name);
		}

		[LineNumberTable(112)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override byte[] decrypt(byte[] key, byte[] content)
		{
			return doFinal(false, key, content);
		}

		[LineNumberTable(107)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override byte[] encrypt(byte[] key, byte[] content)
		{
			return doFinal(true, key, content);
		}

		[LineNumberTable(new byte[]
		{
			159, 113, 66, 102, 203, 108, 105, 99, 145, 143,
			139, 213, 131, 177, 2, 193, 132, 178, 2, 193,
			231, 50, 131, 177, 2, 193, 135, 178, 5, 129,
			230, 49, 98, 146, 131, 177, 2, 193, 132, 178,
			2, 193, 97
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void doFinalWithStream(bool isEncrypt, byte[] key, java.io.InputStream input, java.io.OutputStream output)
		{
			// Reads the input to its end into memory before doing any cipher work, because the
			// byte-array path needs the whole content at once; memory use grows with input size.
			bool flag = isEncrypt ? true : false;
			java.io.ByteArrayOutputStream byteArrayOutputStream = new java.io.ByteArrayOutputStream();
			var buffer = new byte[4096];
			try
			{
				int length;
				while ((length = input.read(buffer)) >= 0)
				{
					byteArrayOutputStream.write(buffer, 0, length);
				}
				// Empty input writes nothing but still flushes, so the output ends up empty rather
				// than holding an encrypted padding block.
				if (byteArrayOutputStream.size() > 0)
				{
					byte[] result = flag
						? encrypt(key, byteArrayOutputStream.toByteArray())
						: decrypt(key, byteArrayOutputStream.toByteArray());
					output.write(result);
				}
				output.flush();
			}
			catch (java.io.IOException cause)
			{
				// Any IOException from reading, writing or flushing is wrapped with its cause, so
				// callers see only the library exception type.
				string message = "3DES calculate cipher stream failed!";
				throw new io.soft.algorithm.exception.AlgorithmCallingException(message, cause);
			}
			finally
			{
				// Closes both streams even though the caller passed them in, so they cannot be
				// reused after this call; errors on close are ignored.
				if (input != null)
				{
					try
					{
						input.close();
					}
					catch (java.io.IOException)
					{
					}
				}
				if (output != null)
				{
					try
					{
						output.close();
					}
					catch (java.io.IOException)
					{
					}
				}
			}
		}

		[LineNumberTable(new byte[]
		{
			103, 108
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void encrypt(byte[] key, java.io.InputStream input, java.io.OutputStream output)
		{
			// Encrypts the whole stream with the same key, mode, padding and IV rules as the
			// byte-array encrypt.
			doFinalWithStream(true, key, input, output);
		}

		[LineNumberTable(new byte[]
		{
			108, 108
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void decrypt(byte[] key, java.io.InputStream input, java.io.OutputStream output)
		{
			// Decrypts the whole stream as one buffer using the current mode, padding and IV.
			doFinalWithStream(false, key, input, output);
		}

		[LineNumberTable(new byte[]
		{
			159, 102, 130, 122, 122, 122, 137, 104, 191, 4,
			2, 97, 177, 124, 156, 99, 131, 104, 105, 99,
			141, 255, 0, 69, 132, 188, 2, 193, 132, 188,
			2, 193, 234, 50, 132, 188, 2, 193, 135, 188,
			5, 129, 233, 48, 98, 127, 14, 146, 132, 188,
			2, 193, 132, 188, 2, 193, 97
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void doFinalWithFile(bool isEncrypt, byte[] key, java.io.File inputFile, java.io.File outputFile)
		{
			// The input must already exist as a readable regular file; each check throws with the
			// path formatted into its message.
			bool flag = isEncrypt ? true : false;
			io.soft.algorithm.util.Checker.check(inputFile.exists(), "Path: %s is not exists.", inputFile);
			io.soft.algorithm.util.Checker.check(inputFile.isFile(), "Not Found file.Excepted file,actual directory. Path: %s", inputFile);
			io.soft.algorithm.util.Checker.check(inputFile.canRead(), "Path: %s can not be read.", inputFile);
			// A missing output file is created first, so the writable check that follows can be
			// applied to it.
			if (!outputFile.exists())
			{
				try
				{
					bool created = outputFile.createNewFile();
					io.soft.algorithm.util.Checker.check(created, "Failed to create the file.");
				}
				catch (java.io.IOException cause)
				{
					string message = "Failed to create the file.";
					throw new io.soft.algorithm.exception.AlgorithmCallingException(message, cause);
				}
			}
			// An output path that exists but is a directory fails here.
			io.soft.algorithm.util.Checker.check(outputFile.isFile(), "Not Found file..Excepted file,actual directory. Path: %s", outputFile);
			io.soft.algorithm.util.Checker.check(outputFile.canWrite(), "Path: %s is not writable.", outputFile);
			java.io.FileInputStream fileInputStream = null;
			java.io.FileOutputStream fileOutputStream = null;
			try
			{
				// The stream calls below also close these streams; the finally block closes them
				// again, and a second close is expected to be harmless.
				fileInputStream = new java.io.FileInputStream(inputFile);
				fileOutputStream = new java.io.FileOutputStream(outputFile);
				if (flag)
				{
					encrypt(key, fileInputStream, fileOutputStream);
				}
				else
				{
					decrypt(key, fileInputStream, fileOutputStream);
				}
			}
			catch (java.io.FileNotFoundException cause)
			{
				// When the input exists and both paths are regular files, this check fails with
				// the access message; otherwise the not-found exception below is thrown.
				io.soft.algorithm.util.Checker.check(!(inputFile.exists() && outputFile.isFile() && inputFile.isFile()), "Unauthorized access.");
				string message = "Not Found file.";
				throw new io.soft.algorithm.exception.AlgorithmCallingException(message, cause);
			}
			finally
			{
				if (fileInputStream != null)
				{
					try
					{
						fileInputStream.close();
					}
					catch (System.Exception ex)
					{
						// Java exceptions from close are swallowed; other runtime exceptions are
						// rethrown.
						if (ByteCodeHelper.MapException<java.lang.Exception>(ex, ByteCodeHelper.MapFlags.Unused) == null)
						{
							throw;
						}
					}
				}
				if (fileOutputStream != null)
				{
					try
					{
						fileOutputStream.close();
					}
					catch (System.Exception ex)
					{
						if (ByteCodeHelper.MapException<java.lang.Exception>(ex, ByteCodeHelper.MapFlags.Unused) == null)
						{
							throw;
						}
					}
				}
			}
		}

		/// <summary>
		/// Stores the caller's array reference, so changes the caller makes to it later affect
		/// later cipher calls; returns this so calls can be chained.
		/// </summary>
		public sealed override Cipher setIv(byte[] iv)
		{
			this.IV = iv;
			return this;
		}

		/// <summary>
		/// DESede has no authenticated mode here, so this always throws.
		/// </summary>
		[LineNumberTable(59)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override Cipher setAad(byte[] aad)
		{
			string message = "Can not support set aad with DES.";
			
			throw new io.soft.algorithm.exception.AlgorithmCallingException(message);
		}

		[LineNumberTable(new byte[]
		{
			160, 94, 108
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void encrypt(byte[] key, java.io.File inputFile, java.io.File outputFile)
		{
			// Validates both paths, then encrypts the whole input file into the output file,
			// replacing its contents.
			doFinalWithFile(true, key, inputFile, outputFile);
		}

		[LineNumberTable(new byte[]
		{
			160, 99, 108
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void decrypt(byte[] key, java.io.File inputFile, java.io.File outputFile)
		{
			// Validates both paths, then decrypts the whole input file into the output file,
			// replacing its contents.
			doFinalWithFile(false, key, inputFile, outputFile);
		}
	}

	[InnerClass(null, Modifiers.Static | Modifiers.Synthetic)]
	[EnclosingMethod("io.soft.algorithm.api.v1.ECCSignature", null, null)]
	[SourceFile("ECCSignature.java")]
	[Modifiers(Modifiers.Synchronized | Modifiers.Synthetic)]
	internal sealed class AlgorithmSwitchMap : java.lang.Object
	{
		/// <summary>
		/// Indexed by Algorithm ordinal; entries hold case numbers 1 to 8, and any ordinal not
		/// assigned stays 0.
		/// </summary>
		[Modifiers(Modifiers.Static | Modifiers.Final | Modifiers.Synthetic)]
		internal static int[] OrdinalCases;

		/// <summary>
		/// Empty, but calling it makes the runtime run the static constructor first if it has not
		/// run yet.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public static void RunStaticInit()
		{
		}

		[LineNumberTable(32)]
		static AlgorithmSwitchMap()
		{
			// Sizes the table to the number of Algorithm constants, so any ordinal can index it.
			OrdinalCases = new int[Algorithm.values().Length];
			// Each assignment has its own try, so a missing constant (NoSuchFieldError) leaves
			// only its own entry at 0 and the rest still get filled; any other exception is
			// rethrown.
			try
			{
				OrdinalCases[Algorithm.NoneInstance.ordinal()] = 1;
			}
			catch (System.Exception ex)
			{
				if (ByteCodeHelper.MapException<java.lang.NoSuchFieldError>(ex, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
			}
			try
			{
				OrdinalCases[Algorithm.Sm3Instance.ordinal()] = 2;
			}
			catch (System.Exception ex2)
			{
				if (ByteCodeHelper.MapException<java.lang.NoSuchFieldError>(ex2, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
			}
			try
			{
				OrdinalCases[Algorithm.Sha1Instance.ordinal()] = 3;
			}
			catch (System.Exception ex3)
			{
				if (ByteCodeHelper.MapException<java.lang.NoSuchFieldError>(ex3, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
			}
			try
			{
				OrdinalCases[Algorithm.Sha224Instance.ordinal()] = 4;
			}
			catch (System.Exception ex4)
			{
				if (ByteCodeHelper.MapException<java.lang.NoSuchFieldError>(ex4, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
			}
			try
			{
				OrdinalCases[Algorithm.Sha256Instance.ordinal()] = 5;
			}
			catch (System.Exception ex5)
			{
				if (ByteCodeHelper.MapException<java.lang.NoSuchFieldError>(ex5, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
			}
			try
			{
				OrdinalCases[Algorithm.Sha384Instance.ordinal()] = 6;
			}
			catch (System.Exception ex6)
			{
				if (ByteCodeHelper.MapException<java.lang.NoSuchFieldError>(ex6, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
			}
			try
			{
				OrdinalCases[Algorithm.Sha512Instance.ordinal()] = 7;
			}
			catch (System.Exception ex7)
			{
				if (ByteCodeHelper.MapException<java.lang.NoSuchFieldError>(ex7, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
			}
			try
			{
				OrdinalCases[Algorithm.Md5Instance.ordinal()] = 8;
			}
			catch (System.Exception ex8)
			{
				if (ByteCodeHelper.MapException<java.lang.NoSuchFieldError>(ex8, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
			}
		}

		internal AlgorithmSwitchMap()
		{
		}
	}
}
