/*
 * Reads an InputStream to its end into one byte array, copying up to 2048 bytes at a time into a
 * ByteArrayOutputStream. The loop stops when read returns -1 at end of stream, IOException
 * propagates to the caller, and the stream is left open for the caller to close.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;

namespace io.soft.algorithm.custom.calviro
{
	public sealed class Streams : global::java.lang.Object
	{
		[LineNumberTable(10)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Streams()
		{
		}

		[Throws(new string[] { "java.io.IOException" })]
		[LineNumberTable(new byte[]
		{
			159, 163, 102, 139, 108, 139
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] readFully(global::java.io.InputStream stream)
		{
			global::java.io.ByteArrayOutputStream byteArrayOutputStream = new global::java.io.ByteArrayOutputStream();
			byte[] buffer = new byte[2048];
			int length;
			while ((length = stream.read(buffer)) > 0)
			{
				byteArrayOutputStream.write(buffer, 0, length);
			}
			return byteArrayOutputStream.toByteArray();
		}
	}
}
