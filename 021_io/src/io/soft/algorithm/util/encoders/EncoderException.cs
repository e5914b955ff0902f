/*
 * Unchecked encoding failure, a subclass of IllegalStateException, that keeps the underlying
 * exception in its own field and returns it from getCause.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using IKVM.Attributes;
using IKVM.Runtime;
using java.io;
using java.lang;
using StackTraceElement = java.lang.StackTraceElement;

namespace io.soft.algorithm.util.encoders
{
	[System.Serializable]
	public class EncoderException : IllegalStateException
	{
		private System.Exception cause;

		/// <summary>
		/// The constructor is internal, so only code in the same assembly can create this exception
		/// with a cause.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159,
			155,
			137,
			103
		})]
		internal EncoderException(string message, System.Exception cause)
			: base(message)
		{
			this.cause = cause;
		}

		/// <summary>
		/// The override returns the stored field and not any cause kept by the base class.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public override System.Exception getCause()
		{
			return cause;
		}

		[HideFromJava]
		protected EncoderException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
