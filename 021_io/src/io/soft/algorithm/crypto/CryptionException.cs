/*
 * Exception type for this crypto package, carrying a message and optionally an underlying .NET
 * exception that is reported back through getCause.
 */
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using global::java.lang;

namespace io.soft.algorithm.crypto
{
	[System.Serializable]
	public class CryptionException : Exception
	{
		[LineNumberTable(new byte[]
		{
			159, 153, 104
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CryptionException()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 164, 105
		})]
		public CryptionException(string message) : base(message)
		{
		}

		[LineNumberTable(new byte[]
		{
			159, 177, 137, 103
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CryptionException(string message, System.Exception cause) : base(message)
		{
			// The cause goes into this class's own field rather than to the base constructor, and
			// getCause reads it from here.
			this.cause = cause;
		}

		[HideFromJava]
		protected CryptionException(SerializationInfo context, StreamingContext gc) : base(context, gc)
		{
		}

		/// <summary>
		/// Returns only what the two-argument constructor stored; the parameterless and
		/// message-only constructors leave the field null.
		/// </summary>
		public override System.Exception getCause()
		{
			return this.cause;
		}

		private System.Exception cause;
	}
}
