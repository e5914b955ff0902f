/*
 * Thin static wrappers that pass boxing and bit-rotation calls straight on to java.lang.Integer.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using java.io;
using java.lang;
using java.util;
using java.util.function;
using StackTraceElement = java.lang.StackTraceElement;

namespace io.soft.algorithm.util
{
	public class Integers : Object
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(13)]
		public static Integer valueOf(int value)
		{
			return Integer.valueOf(value);
		}

		/// <summary>
		/// Bits shifted out on the left come back in on the right; only the low five bits of
		/// distance count, so rotateLeft(0x80000001, 1) gives 0x00000003.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(5)]
		public static int rotateLeft(int i, int distance)
		{
			return Integer.rotateLeft(i, distance);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(3)]
		public Integers()
		{
		}

		/// <summary>
		/// Same as rotateLeft but in the other direction: rotateRight(1, 1) gives 0x80000000.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(9)]
		public static int rotateRight(int i, int distance)
		{
			return Integer.rotateRight(i, distance);
		}
	}
}
