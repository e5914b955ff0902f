/*
 * Holds an SM2 private scalar d as a java.security.PrivateKey and turns it into fixed-width forms.
 * getEncoded takes d's two's-complement bytes and forces them to exactly 32 with padding, and
 * getPvkHex passes that result through UnionUtils.bcdhex_to_aschex. Serialization goes through
 * IKVM's Java serialization helpers in both directions.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using ikvm.@internal;
using IKVM.Attributes;
using IKVM.Runtime;
using global::java.io;
using global::java.lang;
using global::java.math;
using global::io.soft.algorithm.util;

namespace io.soft.algorithm.crypto.asymmetric
{
	[ImplementsAttribute(new string[] { "java.security.PrivateKey" })]
	[Serializable]
	public class SM2PrivateKey : java.lang.Object, java.security.PrivateKey, java.security.Key, Serializable.__Interface, ISerializable
	{
		// Writes the fields via ikvm.internal.Serialization; the protected constructor below reads
		// them back with the matching readObject call.
		[SecurityCritical]
		[HideFromJava]
		protected virtual void GetObjectData(SerializationInfo context, StreamingContext gc)
		{
			ikvm.@internal.Serialization.writeObject(this, context);
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext streamingContext)
		{
			this.GetObjectData(info, streamingContext);
		}

		[HideFromJava]
		protected SM2PrivateKey(SerializationInfo context, StreamingContext gc)
		{
			ikvm.@internal.Serialization.readObject(this, context);
		}

		[LineNumberTable(new byte[]
		{
			159, 161, 232, 59, 235, 70, 103
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SM2PrivateKey(BigInteger d)
		{
			this.ALGORITHM = "SM2";
			this.d = d;
		}

		public virtual BigInteger getD()
		{
			return this.d;
		}

		[LineNumberTable(28)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual byte[] getEncoded()
		{
			// Precondition: d must be set, either by the BigInteger constructor or by setD; the
			// parameterless constructor leaves it null.
			return this.padding(this.d.toByteArray(), 32);
		}

		[LineNumberTable(new byte[]
		{
			159, 159, 232, 61, 171
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SM2PrivateKey()
		{
			this.ALGORITHM = "SM2";
		}

		[LineNumberTable(new byte[]
		{
			159, 190, 101, 98, 101, 103, 109, 130, 103, 105, 
			36, 166, 110
		})]
		public virtual byte[] padding(byte[] key, int length)
		{
			// Example with length 32: a 33-byte array [00, ...] from a d whose top bit is set
			// loses its first byte, a 31-byte array gains one zero byte in front, and a 32-byte
			// array is returned as the same instance rather than a copy.
			if (key.Length == length)
			{
				return key;
			}
			if (key.Length > length)
			{
				byte[] trimmed = new byte[length];
				Array.Copy(key, key.Length - length, trimmed, 0, length);
				return trimmed;
			}
			byte[] padded = new byte[length];
			for (int i = 0; i < length - key.Length; i++)
			{
				padded[i] = 0;
			}
			Array.Copy(key, 0, padded, length - key.Length, key.Length);
			return padded;
		}

		public virtual string getAlgorithm()
		{
			return "SM2";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(36)]
		public virtual string getFormat()
		{
			// getEncoded gives the bare 32-byte d, so the format name is "RAW".
			return "RAW";
		}

		// Replaces d; getEncoded and getPvkHex use the new value on their next call.
		public virtual void setD(BigInteger d)
		{
			this.d = d;
		}

		[LineNumberTable(32)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getPvkHex()
		{
			return UnionUtils.bcdhex_to_aschex(this.getEncoded());
		}

		private const long serialVersionUID = -8642664675083754692L;

		private BigInteger d;

		[IKVM.Attributes.Modifiers(IKVM.Attributes.Modifiers.Private | IKVM.Attributes.Modifiers.Final)]
		private string ALGORITHM;
	}
}
