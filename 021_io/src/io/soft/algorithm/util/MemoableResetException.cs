/*
 * Unchecked exception, a subclass of ClassCastException, that carries only a message and can be
 * caught as a cast failure.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using IKVM.Attributes;
using IKVM.Runtime;
using java.io;
using java.lang;
using StackTraceElement = java.lang.StackTraceElement;

namespace io.soft.algorithm.util
{
	[System.Serializable]
	public class MemoableResetException : ClassCastException
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159,
			162,
			105
		})]
		public MemoableResetException(string msg)
			: base(msg)
		{
		}

		/// <summary>
		/// Needed so that .NET serialization can rebuild the exception.
		/// </summary>
		[HideFromJava]
		protected MemoableResetException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
