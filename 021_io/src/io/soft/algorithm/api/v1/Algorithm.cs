/*
 * Defines a fixed set of algorithm constants, byte-level converters for signatures and public
 * keys, and a table keyed by constant ordinal. parseDerSign reads a DER SEQUENCE of two INTEGERs
 * and pads each to 32 bytes with format, giving a 64-byte r||s value, and serialDerSign rebuilds
 * the DER form with the ASN.1 classes. The public-key methods walk DER bytes by hand, reading each
 * length with getLength, and serializePublicKey builds them with serialize0x02.
 * AlgorithmOrdinalMap reads Algorithm.values(), so it relies on Algorithm's static constructor
 * having already run.
 */
using IKVM.Runtime;
using java.io;
using java.lang;
using java.math;
using java.util;
using io.soft.algorithm.asn1;
using io.soft.algorithm.exception;
using io.soft.algorithm.util;
namespace io.soft.algorithm.api.v1
{
	/// <summary>
	/// Java-style enum: each constant is created once in the static constructor, and its ordinal is
	/// the number passed there, from 0 for NONE to 14 for SHA512.
	/// </summary>
	[System.Serializable]
	public sealed class Algorithm : Enum
	{
		internal static Algorithm NoneInstance;

		internal static Algorithm Sm2Instance;

		internal static Algorithm EccInstance;

		internal static Algorithm RsaInstance;

		internal static Algorithm Sm9Instance;

		internal static Algorithm Sm4Instance;

		internal static Algorithm AesInstance;

		internal static Algorithm DesedeInstance;

		internal static Algorithm Sm3Instance;

		internal static Algorithm Md5Instance;

		internal static Algorithm Sha1Instance;

		internal static Algorithm Sha224Instance;

		internal static Algorithm Sha256Instance;

		internal static Algorithm Sha384Instance;

		internal static Algorithm Sha512Instance;

		/// <summary>
		/// Holds the constants in ordinal order; values() hands out a clone, so callers cannot
		/// reorder or overwrite this shared array.
		/// </summary>
		private static Algorithm[] AllValues;

		public static Algorithm NONE
		{
			get
			{
				return Algorithm.NoneInstance;
			}
		}

		public static Algorithm SM2
		{
			get
			{
				return Algorithm.Sm2Instance;
			}
		}

		public static Algorithm ECC
		{
			get
			{
				return Algorithm.EccInstance;
			}
		}

		public static Algorithm RSA
		{
			get
			{
				return Algorithm.RsaInstance;
			}
		}

		public static Algorithm SM9
		{
			get
			{
				return Algorithm.Sm9Instance;
			}
		}

		public static Algorithm SM4
		{
			get
			{
				return Algorithm.Sm4Instance;
			}
		}

		public static Algorithm AES
		{
			get
			{
				return Algorithm.AesInstance;
			}
		}

		public static Algorithm DESede
		{
			get
			{
				return Algorithm.DesedeInstance;
			}
		}

		public static Algorithm SM3
		{
			get
			{
				return Algorithm.Sm3Instance;
			}
		}

		public static Algorithm MD5
		{
			get
			{
				return Algorithm.Md5Instance;
			}
		}

		public static Algorithm SHA1
		{
			get
			{
				return Algorithm.Sha1Instance;
			}
		}

		public static Algorithm SHA224
		{
			get
			{
				return Algorithm.Sha224Instance;
			}
		}

		public static Algorithm SHA256
		{
			get
			{
				return Algorithm.Sha256Instance;
			}
		}

		public static Algorithm SHA384
		{
			get
			{
				return Algorithm.Sha384Instance;
			}
		}

		public static Algorithm SHA512
		{
			get
			{
				return Algorithm.Sha512Instance;
			}
		}

		/// <summary>
		/// Matches the exact constant name through java.lang.Enum.valueOf, so "DESede" must keep
		/// its casing. An unknown name throws IllegalArgumentException instead of returning null.
		/// </summary>
		public static Algorithm valueOf(string name)
		{
			return (Algorithm)Enum.valueOf(global::ikvm.@internal.ClassLiteral<Algorithm>.Value, name);
		}

		public static Algorithm[] values()
		{
			return (Algorithm[])Algorithm.AllValues.Clone();
		}

		/// <summary>
		/// Private so that the static constructor is the only place instances are created, which
		/// keeps the set closed.
		/// </summary>
		private Algorithm(string name, int ordinal) : base(name, ordinal)
		{
		}

		/// <summary>
		/// Each ordinal must equal the constant's index in AllValues, and AlgorithmOrdinalMap
		/// indexes by ordinal. A new constant should therefore be appended with the next ordinal
		/// rather than inserted.
		/// </summary>
		static Algorithm()
		{
			Algorithm.NoneInstance = new Algorithm("NONE", 0);
			Algorithm.Sm2Instance = new Algorithm("SM2", 1);
			Algorithm.EccInstance = new Algorithm("ECC", 2);
			Algorithm.RsaInstance = new Algorithm("RSA", 3);
			Algorithm.Sm9Instance = new Algorithm("SM9", 4);
			Algorithm.Sm4Instance = new Algorithm("SM4", 5);
			Algorithm.AesInstance = new Algorithm("AES", 6);
			Algorithm.DesedeInstance = new Algorithm("DESede", 7);
			Algorithm.Sm3Instance = new Algorithm("SM3", 8);
			Algorithm.Md5Instance = new Algorithm("MD5", 9);
			Algorithm.Sha1Instance = new Algorithm("SHA1", 10);
			Algorithm.Sha224Instance = new Algorithm("SHA224", 11);
			Algorithm.Sha256Instance = new Algorithm("SHA256", 12);
			Algorithm.Sha384Instance = new Algorithm("SHA384", 13);
			Algorithm.Sha512Instance = new Algorithm("SHA512", 14);
			Algorithm.AllValues = new Algorithm[]
			{
				Algorithm.NoneInstance,
				Algorithm.Sm2Instance,
				Algorithm.EccInstance,
				Algorithm.RsaInstance,
				Algorithm.Sm9Instance,
				Algorithm.Sm4Instance,
				Algorithm.AesInstance,
				Algorithm.DesedeInstance,
				Algorithm.Sm3Instance,
				Algorithm.Md5Instance,
				Algorithm.Sha1Instance,
				Algorithm.Sha224Instance,
				Algorithm.Sha256Instance,
				Algorithm.Sha384Instance,
				Algorithm.Sha512Instance
			};
		}
	}
}
namespace io.soft.algorithm.api.v1
{
	public class AlgorithmHelper : Object
	{
		/// <summary>
		/// Forces a big-endian number to exactly 32 bytes. A 33-byte BigInteger.toByteArray result
		/// with a leading 0x00 sign byte keeps its last 32 bytes. A 31-byte value is copied into
		/// positions 1..31, leaving a zero in front. An exact 32-byte input is returned as the same
		/// array, not a copy.
		/// </summary>
		private static byte[] format(byte[] value)
		{
			byte[] result;
			if (value.Length != 32)
			{
				byte[] padded = new byte[32];
				if (value.Length > 32)
				{
					ByteCodeHelper.arraycopy_primitive_1(value, value.Length - 32, padded, 0, 32);
				}
				else
				{
					ByteCodeHelper.arraycopy_primitive_1(value, 0, padded, 32 - value.Length, value.Length);
				}
				result = padded;
			}
			else
			{
				result = value;
			}
			return result;
		}

		/// <summary>
		/// Decodes a DER length starting at offset and returns an unmodifiable list of [length,
		/// offset just past the length bytes]. Example: bytes 0x82 0x01 0x0A give a count of 2 and
		/// a length of 0x010A = 266, and the returned offset is the input offset + 3. There is no
		/// bounds check, so truncated input throws on the array access.
		/// </summary>
		internal static List getLength(byte[] data, int offset)
		{
			int length = 0;
			if ((sbyte)data[offset] < 0)
			{
				byte lengthByteCount = (byte)(data[offset] & 127);
				offset++;
				for (int i = 0; i < (int)lengthByteCount; i++)
				{
					int next = (int)data[offset + i];
					length |= next << 8 * ((int)lengthByteCount - 1 - i);
				}
				offset += (int)lengthByteCount;
			}
			else
			{
				length = (int)data[offset];
				offset++;
			}
			ArrayList result = new ArrayList();
			result.add(Integer.valueOf(length));
			result.add(Integer.valueOf(offset));
			return Collections.unmodifiableList(result);
		}

		/// <summary>
		/// Builds a DER INTEGER as tag 0x02, then the length, then the content. A 0x00 is prepended
		/// when the first byte has its high bit set, so the number reads as positive. value must be
		/// non-empty because value[0] is read.
		/// </summary>
		internal static byte[] serialize0x02(byte[] value)
		{
			int contentLength = value.Length;
			// Adds one byte of content for the 0x00 sign byte when value[0] is at least 0x80.
			contentLength += (int)(((sbyte)value[0] >= 0) ? 0 : 1);
			byte[] lengthBytes = BigInteger.valueOf((long)contentLength).toByteArray();
			int totalLength = contentLength;
			int firstLengthByte = (int)lengthBytes[0];
			// The extra 1 covers the 0x8N count byte when the length needs two or more significant
			// bytes. Example: content length 257 gives [0x01,0x01], so the total is 257 + 2 + 1 =
			// 260, plus the tag makes 261.
			totalLength += lengthBytes.Length + (int)((firstLengthByte == 0 || lengthBytes.Length <= 1) ? 0 : 1);
			byte[] encoded = new byte[totalLength + 1];
			int position = 0;
			encoded[position] = 2;
			position++;
			// The long form is used when BigInteger added a sign byte or the length has several
			// bytes. Example: 129 gives [0x00,0x81], which is written as 0x81 0x81. Lengths 1..127
			// fall to the single-byte short form.
			if (lengthBytes[0] == 0 || lengthBytes.Length > 1)
			{
				int lengthByteCount = (int)((lengthBytes[0] != 0) ? ((byte)lengthBytes.Length) : ((byte)(lengthBytes.Length - 1)));
				encoded[position] = (byte)(128 ^ lengthByteCount);
				position++;
				ByteCodeHelper.arraycopy_primitive_1(lengthBytes, (int)((lengthBytes[0] != 0) ? 0 : 1), encoded, position, lengthByteCount);
				position += lengthByteCount;
			}
			else
			{
				ByteCodeHelper.arraycopy_primitive_1(lengthBytes, 0, encoded, position, 1);
				position++;
			}
			if ((sbyte)value[0] < 0)
			{
				encoded[position] = 0;
				position++;
			}
			ByteCodeHelper.arraycopy_primitive_1(value, 0, encoded, position, value.Length);
			return encoded;
		}

		public AlgorithmHelper()
		{
		}

		/// <summary>
		/// Keeps the first 64 bytes, then moves the final 32 bytes directly after them, then places
		/// the middle section. For 100 input bytes the output is [0..63], [68..99], [64..67]. A
		/// 96-byte input has an empty middle section.
		/// </summary>
		private byte[] C1C2C3ToC1C3C2(byte[] cipherText)
		{
			Checker.check(cipherText != null && cipherText.Length >= 96, "SM2 cipher text error, must be more than 95 bytes and in the format C1||C3||C2.");
			byte[] result = new byte[cipherText.Length];
			ByteCodeHelper.arraycopy_primitive_1(cipherText, 0, result, 0, 64);
			ByteCodeHelper.arraycopy_primitive_1(cipherText, cipherText.Length - 32, result, 64, 32);
			ByteCodeHelper.arraycopy_primitive_1(cipherText, 64, result, 96, cipherText.Length - 96);
			return result;
		}

		/// <summary>
		/// Undoes the move above: it keeps bytes 0..63, moves bytes 64..95 to the end, and shifts
		/// the rest forward. For 100 bytes the output is [0..63], [96..99], [64..95].
		/// </summary>
		private byte[] C1C3C2ToC1C2C3(byte[] cipherText)
		{
			Checker.check(cipherText != null && cipherText.Length >= 96, "SM2 cipher text error, must be more than 95 bytes and in the format C1||C3||C2.");
			byte[] result = new byte[cipherText.Length];
			ByteCodeHelper.arraycopy_primitive_1(cipherText, 0, result, 0, 64);
			ByteCodeHelper.arraycopy_primitive_1(cipherText, 96, result, 64, cipherText.Length - 96);
			ByteCodeHelper.arraycopy_primitive_1(cipherText, 64, result, cipherText.Length - 32, 32);
			return result;
		}

		/// <summary>
		/// Expects a SEQUENCE whose first two elements are INTEGERs r and s. The result is 64
		/// bytes, with r in 0..31 and s in 32..63.
		/// </summary>
		public static byte[] parseDerSign(byte[] derSign)
		{
			byte[] result;
			ASN1InputStream input = new ASN1InputStream(new ByteArrayInputStream(derSign));
			try
			{
				ASN1Sequence sequence = (ASN1Sequence)input.readObject();
				Enumeration elements = sequence.getObjects();
				BigInteger r = ((ASN1Integer)elements.nextElement()).getValue();
				BigInteger s = ((ASN1Integer)elements.nextElement()).getValue();
				byte[] rs = new byte[64];
				byte[] rBytes = AlgorithmHelper.format(r.toByteArray());
				byte[] sBytes = AlgorithmHelper.format(s.toByteArray());
				ByteCodeHelper.arraycopy_primitive_1(rBytes, 0, rs, 0, 32);
				ByteCodeHelper.arraycopy_primitive_1(sBytes, 0, rs, 32, 32);
				result = rs;
				return result;
			}
			catch (global::System.Exception ex)
			{
				// Exceptions that map to java.lang.Exception (parse errors, bad casts, missing
				// elements) drop through to the AlgorithmCallingException below. Any other
				// exception is rethrown unchanged.
				if (ByteCodeHelper.MapException<Exception>(ex, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
			}
			throw new AlgorithmCallingException("DER encoded data encoding or decoding error.");
		}

		/// <summary>
		/// rs must hold at least 64 bytes. BigInteger(1, ...) reads each 32-byte half as unsigned,
		/// so a half whose first byte is 0x80 or higher still encodes as positive.
		/// </summary>
		public static byte[] serialDerSign(byte[] rs)
		{
			byte[] r = new byte[32];
			byte[] s = new byte[32];
			ByteCodeHelper.arraycopy_primitive_1(rs, 0, r, 0, 32);
			ByteCodeHelper.arraycopy_primitive_1(rs, 32, s, 0, 32);
			ASN1EncodableVector vector = new ASN1EncodableVector();
			vector.add(new ASN1Integer(new BigInteger(1, r)));
			vector.add(new ASN1Integer(new BigInteger(1, s)));
			byte[] result;
			try
			{
				result = new DERSequence(vector).getEncoded();
				return result;
			}
			catch (IOException)
			{
			}
			throw new AlgorithmCallingException("DER encoded data encoding or decoding error.");
		}

		/// <summary>
		/// Returns only the first INTEGER's content, with one leading 0x00 removed. Any second
		/// INTEGER is ignored.
		/// </summary>
		public static byte[] parseDerPublicKey(byte[] rsaDerPublicKey)
		{
			Checker.check(rsaDerPublicKey != null, "public key must not be null.");
			int index = 0;
			Checker.check(rsaDerPublicKey.Length > 64 && rsaDerPublicKey[index] == 48, "the length of publicKey less than 1 or derPublicKey[0] != 0x30.");
			index++;
			List lengthInfo = AlgorithmHelper.getLength(rsaDerPublicKey, index);
			int length = ((Integer)lengthInfo.get(0)).intValue();
			index = ((Integer)lengthInfo.get(1)).intValue();
			// The outer SEQUENCE length must equal exactly the bytes that remain, so trailing or
			// missing data is rejected.
			if (rsaDerPublicKey.Length - index != length)
			{
				throw new AlgorithmCallingException("illegal der public key.");
			}
			if ((int)rsaDerPublicKey[index] != 2)
			{
				throw new AlgorithmCallingException(String.format("illegal der public key, index: %d != 0x02.", new object[]
				{
					Integer.valueOf(index)
				}));
			}
			index++;
			lengthInfo = AlgorithmHelper.getLength(rsaDerPublicKey, index);
			length = ((Integer)lengthInfo.get(0)).intValue();
			index = ((Integer)lengthInfo.get(1)).intValue();
			// Strips the DER sign byte. Example: 0x02 0x81 0x81 0x00 followed by 128 bytes yields
			// a 128-byte modulus.
			if ((int)rsaDerPublicKey[index] == 0)
			{
				index++;
				length--;
			}
			byte[] modulus = new byte[length];
			ByteCodeHelper.arraycopy_primitive_1(rsaDerPublicKey, index, modulus, 0, length);
			return modulus;
		}

		/// <summary>
		/// Walks SEQUENCE { INTEGER, INTEGER } and returns an unmodifiable list of [modulus,
		/// exponent]. Each INTEGER has its leading 0x00 removed if present.
		/// </summary>
		public static List parsePublicKey(byte[] derPublicKey)
		{
			Checker.check(derPublicKey != null, "public key must not be null.");
			int index = 0;
			Checker.check(derPublicKey.Length > 64 && derPublicKey[index] == 48, "the length of publicKey less than 1 or derPublicKey[0] != 0x30.");
			index++;
			List lengthInfo = AlgorithmHelper.getLength(derPublicKey, index);
			int length = ((Integer)lengthInfo.get(0)).intValue();
			index = ((Integer)lengthInfo.get(1)).intValue();
			Checker.check(derPublicKey.Length - index == length, "illegal der public key.");
			Checker.check((int)derPublicKey[index] == 2, "illegal der public key, index: %d != 0x02.", new object[]
			{
				Integer.valueOf(index)
			});
			index++;
			lengthInfo = AlgorithmHelper.getLength(derPublicKey, index);
			length = ((Integer)lengthInfo.get(0)).intValue();
			index = ((Integer)lengthInfo.get(1)).intValue();
			if ((int)derPublicKey[index] == 0)
			{
				index++;
				length--;
			}
			byte[] modulus = new byte[length];
			ByteCodeHelper.arraycopy_primitive_1(derPublicKey, index, modulus, 0, length);
			// Skips past the modulus content so that index lands on the exponent's tag byte.
			index += length;
			Checker.check((int)derPublicKey[index] == 2, "illegal der public key, index: %d != 0x02.", new object[]
			{
				Integer.valueOf(index)
			});
			index++;
			lengthInfo = AlgorithmHelper.getLength(derPublicKey, index);
			length = ((Integer)lengthInfo.get(0)).intValue();
			index = ((Integer)lengthInfo.get(1)).intValue();
			if ((int)derPublicKey[index] == 0)
			{
				index++;
				length--;
			}
			byte[] exponent = new byte[length];
			ByteCodeHelper.arraycopy_primitive_1(derPublicKey, index, exponent, 0, length);
			ArrayList parts = new ArrayList();
			parts.add(modulus);
			parts.add(exponent);
			return Collections.unmodifiableList(parts);
		}

		/// <summary>
		/// Produces the SEQUENCE { INTEGER modulus, INTEGER exponent } form that parsePublicKey
		/// reads. Example: exponent 65537 gives toByteArray [0x01,0x00,0x01], which encodes as 02
		/// 03 01 00 01.
		/// </summary>
		public static byte[] serializePublicKey(byte[] modulus, int publicKeyExponent)
		{
			BigInteger exponent = BigInteger.valueOf((long)publicKeyExponent);
			byte[] encodedModulus = AlgorithmHelper.serialize0x02(modulus);
			byte[] encodedExponent = AlgorithmHelper.serialize0x02(exponent.toByteArray());
			int contentLength = encodedModulus.Length + encodedExponent.Length;
			byte[] lengthBytes = BigInteger.valueOf((long)contentLength).toByteArray();
			int totalLength = contentLength;
			int firstLengthByte = (int)lengthBytes[0];
			// Unlike serialize0x02, the +1 for the 0x30 tag is counted here, so the array is
			// allocated without a further +1.
			totalLength += lengthBytes.Length + 1 + ((firstLengthByte == 0 || lengthBytes.Length <= 1) ? 0 : 1);
			byte[] encoded = new byte[totalLength];
			int position = 0;
			encoded[position] = 48;
			position++;
			if (lengthBytes[0] == 0 || lengthBytes.Length > 1)
			{
				int lengthByteCount = (int)((lengthBytes[0] != 0) ? ((byte)lengthBytes.Length) : ((byte)(lengthBytes.Length - 1)));
				encoded[position] = (byte)(128 ^ lengthByteCount);
				position++;
				ByteCodeHelper.arraycopy_primitive_1(lengthBytes, (int)((lengthBytes[0] != 0) ? 0 : 1), encoded, position, lengthByteCount);
				position += lengthByteCount;
			}
			else
			{
				ByteCodeHelper.arraycopy_primitive_1(lengthBytes, 0, encoded, position, 1);
				position++;
			}
			ByteCodeHelper.arraycopy_primitive_1(encodedModulus, 0, encoded, position, encodedModulus.Length);
			position += encodedModulus.Length;
			ByteCodeHelper.arraycopy_primitive_1(encodedExponent, 0, encoded, position, encodedExponent.Length);
			return encoded;
		}
	}
}
namespace io.soft.algorithm.api.v1
{
	/// <summary>
	/// Maps Algorithm ordinals to case numbers: SM2=1, RSA=2, ECC=3, AES=4, DESede=5, SM4=6. Every
	/// other constant stays 0 from array initialisation.
	/// </summary>
	internal static class AlgorithmOrdinalMap
	{
		internal static int[] OrdinalMap;

		static AlgorithmOrdinalMap()
		{
			// The array is sized from values(), so every ordinal is a valid index even after
			// constants are added.
			OrdinalMap = new int[Algorithm.values().Length];
			OrdinalMap[Algorithm.Sm2Instance.ordinal()] = 1;
			OrdinalMap[Algorithm.RsaInstance.ordinal()] = 2;
			OrdinalMap[Algorithm.EccInstance.ordinal()] = 3;
			OrdinalMap[Algorithm.AesInstance.ordinal()] = 4;
			OrdinalMap[Algorithm.DesedeInstance.ordinal()] = 5;
			OrdinalMap[Algorithm.Sm4Instance.ordinal()] = 6;
		}
	}
}
