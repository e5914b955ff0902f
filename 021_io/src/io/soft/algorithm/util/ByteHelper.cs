/*
 * Static helper that turns Java-style long and int values into big-endian byte arrays, the most
 * significant byte first, by shifting each byte down and masking it to eight bits.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using java.io;
using java.lang;
using StackTraceElement = java.lang.StackTraceElement;

namespace io.soft.algorithm.util
{
	public sealed class ByteHelper : Object
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(9)]
		private ByteHelper()
		{
		}

		[LineNumberTable(new byte[]
		{
			159,
			160,
			103,
			112,
			112,
			112,
			112,
			112,
			112,
			111,
			109
		})]
		public static byte[] convertLong(long number)
		{
			// An unsigned right shift and an & 255 take out one byte at a time; for example,
			// 0x0102030405060708 becomes {1, 2, 3, 4, 5, 6, 7, 8}.
			byte[] bytes = new byte[8];
			bytes[0] = (byte)(number >>> 56 & 255);
			bytes[1] = (byte)(number >>> 48 & 255);
			bytes[2] = (byte)(number >>> 40 & 255);
			bytes[3] = (byte)(number >>> 32 & 255);
			bytes[4] = (byte)(number >>> 24 & 255);
			bytes[5] = (byte)(number >>> 16 & 255);
			bytes[6] = (byte)(number >>> 8 & 255);
			bytes[7] = (byte)(number & 255);
			return bytes;
		}

		[LineNumberTable(new byte[]
		{
			159,
			179,
			103,
			110,
			110,
			109,
			107
		})]
		public static byte[] convertInteger(int number)
		{
			// The same big-endian order on four bytes: 0x12345678 becomes {0x12, 0x34, 0x56,
			// 0x78}, and -1 becomes four bytes of 255.
			byte[] bytes = new byte[4];
			bytes[0] = (byte)((uint)(number >>> 24) & 255);
			bytes[1] = (byte)((uint)(number >>> 16) & 255);
			bytes[2] = (byte)((uint)(number >>> 8) & 255);
			bytes[3] = (byte)(number & 255);
			return bytes;
		}
	}
}
