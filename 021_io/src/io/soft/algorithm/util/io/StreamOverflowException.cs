/*
 * Checked IOException subclass that carries only a message, so callers that already handle I/O
 * errors also catch it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using IKVM.Attributes;
using IKVM.Runtime;
using java.io;
using java.lang;
using StackTraceElement = java.lang.StackTraceElement;

namespace io.soft.algorithm.util.io
{
	[System.Serializable]
	public class StreamOverflowException : IOException
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159,
			155,
			105
		})]
		public StreamOverflowException(string msg)
			: base(msg)
		{
		}

		/// <summary>
		/// Needed so that .NET serialization can rebuild the exception.
		/// </summary>
		[HideFromJava]
		protected StreamOverflowException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
