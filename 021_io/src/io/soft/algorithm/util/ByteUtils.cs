/*
 * Static helpers for byte arrays: joining, copying, slicing and reversing. Each one allocates a
 * new array and fills it by array copy or a loop, so the caller's input arrays are never changed
 * and never returned.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using java.io;
using java.lang;
using StackTraceElement = java.lang.StackTraceElement;

namespace io.soft.algorithm.util
{
	public class ByteUtils : Object
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(21)]
		private ByteUtils()
		{
		}

		[LineNumberTable(new byte[]
		{
			159,
			176,
			99,
			104,
			109,
			99,
			104,
			141,
			107,
			107,
			140
		})]
		public static byte[] addByteArray(byte[] bytes1, byte[] bytes2)
		{
			// A null argument counts as an empty part, so the result is a copy of the other array;
			// for example, {1,2} and {3} give {1,2,3}, and null and {3} give {3}.
			byte[] result;
			if (bytes1 == null)
			{
				result = new byte[bytes2.Length];
				ByteCodeHelper.arraycopy_primitive_1(bytes2, 0, result, 0, bytes2.Length);
			}
			else if (bytes2 == null)
			{
				result = new byte[bytes1.Length];
				ByteCodeHelper.arraycopy_primitive_1(bytes1, 0, result, 0, bytes1.Length);
			}
			else
			{
				result = new byte[bytes1.Length + bytes2.Length];
				ByteCodeHelper.arraycopy_primitive_1(bytes1, 0, result, 0, bytes1.Length);
				// The second array goes in right after the first, at offset bytes1.Length.
				ByteCodeHelper.arraycopy_primitive_1(bytes2, 0, result, bytes1.Length, bytes2.Length);
			}
			return result;
		}

		[LineNumberTable(new byte[]
		{
			7,
			104,
			107
		})]
		public static byte[] copyBytes(byte[] bytes)
		{
			byte[] copy = new byte[bytes.Length];
			ByteCodeHelper.arraycopy_primitive_1(bytes, 0, copy, 0, bytes.Length);
			return copy;
		}

		/// <summary>
		/// This only reverses the byte order, so the same call also turns big-endian data into
		/// little-endian.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(103)]
		public static byte[] littleToBigEndian(byte[] bytes)
		{
			return reverse(bytes);
		}

		[LineNumberTable(new byte[]
		{
			21,
			103,
			106
		})]
		public static byte[] subByteArray(byte[] bytes, int pos, int length)
		{
			// The result has exactly length bytes, copied from the index pos onward; {9,8,7,6}
			// with pos 1 and length 2 gives {8,7}.
			byte[] sub = new byte[length];
			ByteCodeHelper.arraycopy_primitive_1(bytes, pos, sub, 0, length);
			return sub;
		}

		[LineNumberTable(new byte[]
		{
			34,
			136,
			101,
			103,
			102,
			4,
			230,
			69
		})]
		public static byte[] reverse(byte[] bytes)
		{
			// target runs from the last index down while i runs up, so {1,2,3} becomes {3,2,1}; an
			// empty array gives an empty array.
			byte[] reversed = new byte[bytes.Length];
			int target = reversed.Length - 1;
			for (int i = 0; i < bytes.Length; i++)
			{
				reversed[target] = bytes[i];
				target--;
			}
			return reversed;
		}
	}
}
