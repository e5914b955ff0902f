/*
 * Converts between bytes and base-16 text. encode writes two digits for each byte, high nibble
 * first, and gives an empty string for null or empty input; decode first checks the text with
 * isBase16String and then folds each pair of characters back into one byte.
 */
using System.Runtime.CompilerServices;
using io.soft.algorithm.util.encoders;
using IKVM.Attributes;
using IKVM.Runtime;
using java.io;
using java.lang;
using java.util;
using java.util.function;
using java.util.regex;
using StackTraceElement = java.lang.StackTraceElement;

namespace io.soft.algorithm.util
{
	public sealed class Hex : Object
	{
		/// <summary>
		/// A null string gives an empty string; any other string is turned into bytes with the
		/// platform default charset and then hex-encoded.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(23)]
		public static string encode(string data)
		{
			string @string;
			if (data == null)
			{
				@string = "";
			}
			else
			{
				byte[] bytes = String.instancehelper_getBytes(data);
				@string = encode(bytes);
			}
			return @string;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			3,
			107,
			167,
			104,
			159,
			0,
			103,
			106,
			103,
			63,
			19,
			166
		})]
		public static byte[] decode(string str)
		{
			byte[] result;
			// Null or empty text decodes to an empty array without the format check.
			if (str == null || str.Length == 0)
			{
				result = new byte[0];
			}
			else
			{
				if (!isBase16String(str))
				{
					string message = String.format("illegal Hex string[%s].", new object[] { str });
					throw new IllegalArgumentException(message);
				}
				byte[] bytes = String.instancehelper_getBytes(str);
				// isBase16String has already checked for an even length, so each pair of input
				// bytes gives one output byte.
				byte[] decoded = new byte[bytes.Length / 2];
				for (int i = 0; i < decoded.Length; i++)
				{
					// For each character, (c >> 6) * 9 + (c & 15) gives its digit value: the codes
					// for '0' to '9' shift to 0, so only the low four bits count, while both cases
					// of the letters shift to 1 and add 9; 'B' (66) gives 9 + 2 = 11. The first
					// character of the pair is multiplied by 16.
					decoded[i] = (byte)(((bytes[2 * i] >> 6) * 9 + (bytes[2 * i] & 15)) * 16 + (bytes[2 * i + 1] >> 6) * 9 + (bytes[2 * i + 1] & 15));
				}
				result = decoded;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159,
			175,
			103,
			166,
			106,
			127,
			64,
			103,
			108,
			15,
			198
		})]
		public static string encode(byte[] data)
		{
			string hex;
			if (data != null)
			{
				if (data.Length != 0)
				{
					byte[] hexBytes = new byte[2 * data.Length];
					byte[] hexDigits = new byte[]
					{
						48,
						49,
						50,
						51,
						52,
						53,
						54,
						55,
						56,
						57,
						65,
						66,
						67,
						68,
						69,
						70
					};
					for (int i = 0; i < data.Length; i++)
					{
						// The high nibble picks the first digit and the low nibble the second, out
						// of the 16-entry table.
						hexBytes[2 * i] = hexDigits[data[i] >> 4];
						hexBytes[2 * i + 1] = hexDigits[data[i] & 15];
					}
					hex = String.newhelper(hexBytes);
					return hex;
				}
			}
			hex = "";
			return hex;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			19,
			115,
			130,
			102,
			103,
			121
		})]
		private static bool isBase16String(string text)
		{
			// An odd length is rejected before the regex runs, because a half byte cannot be
			// decoded.
			int length = text.Length;
			int remainder = length % 2;
			bool result;
			if (remainder != 0)
			{
				result = false;
			}
			else
			{
				// The anchors ^ and $ make find() match only when every character is a hex digit
				// in either case.
				Pattern pattern = Pattern.compile("^[A-Fa-f0-9]+$");
				Pattern pattern2 = pattern;
				CharSequence value = CharSequence.Cast(text);
				Matcher matcher = pattern2.matcher(value);
				result = matcher.find();
			}
			return result;
		}

		/// <summary>
		/// Throwing here keeps the class from being created, even through reflection.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159,
			154,
			102
		})]
		private Hex()
		{
			string message = "static class.";
			throw new AssertionError((object)message);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			33,
			103,
			106
		})]
		public static string toHexString(byte[] bs, int start, int len)
		{
			// Copies len bytes from the index start and encodes only that slice.
			byte[] slice = new byte[len];
			ByteCodeHelper.arraycopy_primitive_1(bs, start, slice, 0, len);
			return encode(slice);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(79)]
		public static string toHexString(byte[] bs)
		{
			return encode(bs);
		}
	}
}
