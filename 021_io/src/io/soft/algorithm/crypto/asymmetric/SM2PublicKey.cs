/*
 * Wraps an SM2 public point as a java.security.PublicKey, caching the point's x and y as
 * BigIntegers when the point is given. Every encoding is built from those cached coordinates:
 * padding forces each to 32 bytes, getEncoded joins them as x then y into 64 bytes, and getFormat
 * joins their UnionUtils conversions, x first. Serialization is delegated to IKVM's Java
 * serialization helpers.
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
using global::io.soft.algorithm.math.ec;
using global::io.soft.algorithm.util;

namespace io.soft.algorithm.crypto.asymmetric
{
	[Serializable]
	[ImplementsAttribute(new string[] { "java.security.PublicKey" })]
	public class SM2PublicKey : java.lang.Object, java.security.PublicKey, java.security.Key, Serializable.__Interface, ISerializable
	{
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

		// Same rule as the private key's padding: keep the last length bytes when the input is too
		// long, fill zeros in front when it is short, and return the input itself when the lengths
		// are equal; for example, a 33-byte coordinate with a leading sign byte becomes its last
		// 32 bytes.
		[LineNumberTable(new byte[]
		{
			21, 101, 98, 101, 103, 109, 130, 103, 105, 36, 
			166, 110
		})]
		public virtual byte[] padding(byte[] key, int length)
		{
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

		[HideFromJava]
		protected SM2PublicKey(SerializationInfo context, StreamingContext gc)
		{
			ikvm.@internal.Serialization.readObject(this, context);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 176, 116, 116, 107, 107, 108
		})]
		public virtual byte[] getEncoded()
		{
			// Each coordinate is sized separately, so x always occupies bytes 0 to 31 and y bytes
			// 32 to 63, whatever lengths toByteArray returned.
			byte[] xBytes = this.padding(this.x.toByteArray(), 32);
			byte[] yBytes = this.padding(this.y.toByteArray(), 32);
			byte[] encoded = new byte[xBytes.Length + yBytes.Length];
			Array.Copy(xBytes, 0, encoded, 0, xBytes.Length);
			Array.Copy(yBytes, 0, encoded, xBytes.Length, yBytes.Length);
			return encoded;
		}

		[LineNumberTable(new byte[]
		{
			159, 165, 232, 54, 235, 75, 103, 113, 113
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SM2PublicKey(ECPoint p)
		{
			this.ALGORITHM = "SM2";
			this.p = p;
			// x and y are cached here. setP refreshes them, so getX, getY, getEncoded and
			// getFormat reflect the current point.
			this.x = p.getX().toBigInteger();
			this.y = p.getY().toBigInteger();
		}

		public virtual string getAlgorithm()
		{
			return "SM2";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(51)]
		public virtual string getFormat()
		{
			// Unlike the private key's fixed "RAW", this returns key material: the x text followed
			// by the y text, with no separator.
			return new StringBuilder().append(this.getPbkxHex()).append(this.getPbkyHex()).toString();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(43)]
		public virtual string getPbkxHex()
		{
			return UnionUtils.bcdhex_to_aschex(this.padding(this.x.toByteArray(), 32));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(47)]
		public virtual string getPbkyHex()
		{
			return UnionUtils.bcdhex_to_aschex(this.padding(this.y.toByteArray(), 32));
		}

		[LineNumberTable(new byte[]
		{
			159, 160, 232, 59, 235, 71
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SM2PublicKey()
		{
			// The parameterless constructor leaves p, x and y null, so setP must run before any
			// getter or encoding method.
			this.ALGORITHM = "SM2";
		}

		public virtual BigInteger getX()
		{
			return this.x;
		}

		public virtual BigInteger getY()
		{
			return this.y;
		}

		public virtual ECPoint getP()
		{
			return this.p;
		}

		public virtual void setP(ECPoint p)
		{
			this.p = p;
			this.x = p.getX().toBigInteger();
			this.y = p.getY().toBigInteger();
		}

		private const long serialVersionUID = 6196280185307032043L;

		// Cached coordinate values read by getX, getY and all encodings; they are never recomputed
		// from p on demand.
		private BigInteger x;

		private BigInteger y;

		private ECPoint p;

		[IKVM.Attributes.Modifiers(IKVM.Attributes.Modifiers.Private | IKVM.Attributes.Modifiers.Final)]
		private string ALGORITHM;
	}
}
