/*
 * Generates SM2 key pairs over a prime-field curve whose parameters are fixed in the constructor.
 * The constructor builds the curve from the prime and coefficients a and b, and the base point
 * from the base coordinates, then wraps them with the order in ecdp. generateKeyPair first gets a
 * private scalar from generatePrivateKey, then multiplies the base point of ecdp by it to get the
 * public point, and returns both as SM2PublicKey and SM2PrivateKey. The scalar comes from 32
 * random bytes kept in range by checkValidateK and then hashed with SM3.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using global::java.lang;
using global::java.math;
using global::java.security;
using global::io.soft.algorithm.crypto.@params;
using global::io.soft.algorithm.crypto.digests;
using global::io.soft.algorithm.math.ec;
using global::io.soft.algorithm.util;

namespace io.soft.algorithm.crypto.asymmetric
{
	public class SM2KeyGenerator : java.lang.Object
	{
		[LineNumberTable(new byte[]
		{
			39, 103, 108, 109, 103
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual KeyPair generateKeyPair()
		{
			// The public key depends on this scalar, so the private key must be made first; its d
			// is the SM3-derived value, not the raw random k.
			SM2PrivateKey sm2PrivateKey = generatePrivateKey();
			ECPoint eCPoint = this.ecdp.getG();
			// Scalar multiplication of the base point by d gives the public point, whose x and y
			// SM2PublicKey caches on construction.
			ECPoint eCPoint2 = eCPoint.multiply(sm2PrivateKey.getD());
			SM2PublicKey sm2PublicKey = new SM2PublicKey(eCPoint2);
			return new KeyPair(sm2PublicKey, sm2PrivateKey);
		}

		[LineNumberTable(new byte[]
		{
			9, 102, 168, 103, 104, 136, 103, 103, 105, 107, 
			139, 105
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private SM2PrivateKey generatePrivateKey()
		{
			SecureRandom secureRandom = new SecureRandom();
			byte[] bytt = new byte[32];
			BigInteger bigInteger;
			// Rejection sampling: each draw of 32 random bytes is read as a non-negative number
			// (signum 1), and drawing repeats until checkValidateK accepts it; an all-zero draw or
			// one at or above the order is thrown away.
			do
			{
				secureRandom.nextBytes(bytt);
				bigInteger = new BigInteger(1, bytt);
			}
			while (!SM2KeyGenerator.checkValidateK(bigInteger));
			// toByteArray yields two's-complement bytes, so a k with its top bit set comes out as
			// 33 bytes with a leading zero, and a k with leading zero bytes comes out shorter; the
			// hash input length therefore varies.
			byte[] kBytes = bigInteger.toByteArray();
			SM3Digest sm3Digest = new SM3Digest();
			byte[] hash = new byte[32];
			sm3Digest.update(kBytes, 0, kBytes.Length);
			// SM3 writes its 32-byte digest into hash; the UnionUtils conversion of that digest is
			// then parsed in base 16 to become d.
			sm3Digest.doFinal(hash, 0);
			string hashHex = UnionUtils.bcdhex_to_aschex(hash);
			return new SM2PrivateKey(new BigInteger(hashHex, 16));
		}

		[LineNumberTable(new byte[]
		{
			47, 173, 125, 130
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool checkValidateK(BigInteger k)
		{
			// The bound is the same value the constructor stores in OrderValue, so an accepted k
			// satisfies 0 < k < order, with both comparisons strict.
			BigInteger bigInteger = new BigInteger("FFFFFFFEFFFFFFFFFFFFFFFFFFFFFFFF7203DF6B21C6052B53BBF40939D54123", 16);
			return k.compareTo(new BigInteger("0")) > 0 && k.compareTo(bigInteger) < 0;
		}

		[LineNumberTable(new byte[]
		{
			159, 181, 232, 42, 178, 178, 178, 178, 178, 242, 
			72, 120, 114, 114, 106, 116
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SM2KeyGenerator()
		{
			// The prime, coefficients a and b, order and base coordinates are fixed here; ecdp,
			// built from them at the end, is the only state generateKeyPair reads, so later
			// changes to these fields do not affect keys from this instance.
			this.PrimeValue = new BigInteger("FFFFFFFEFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF00000000FFFFFFFFFFFFFFFF", 16);
			this.CurveAValue = new BigInteger("FFFFFFFEFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF00000000FFFFFFFFFFFFFFFC", 16);
			this.CurveBValue = new BigInteger("28E9FA9E9D9F5E344D5A9E4BCF6509A7F39789F515AB8F92DDBCBD414D940E93", 16);
			this.OrderValue = new BigInteger("FFFFFFFEFFFFFFFFFFFFFFFFFFFFFFFF7203DF6B21C6052B53BBF40939D54123", 16);
			this.BaseXValue = new BigInteger("32C4AE2C1F1981195F9904466A39C9948FE30BBFF2660BE1715A4589334C74C7", 16);
			this.BaseYValue = new BigInteger("BC3736A2F4F6779C59BDCEE36B692153D0A9877CC62A474002DF32E52139F0A0", 16);
			ECCurve.Fp fp = new ECCurve.Fp(this.PrimeValue, this.CurveAValue, this.CurveBValue);
			ECFieldElement.Fp fp2 = new ECFieldElement.Fp(this.PrimeValue, this.BaseXValue);
			ECFieldElement.Fp fp3 = new ECFieldElement.Fp(this.PrimeValue, this.BaseYValue);
			// Base point on curve fp; both of its coordinates are field elements modulo the same
			// prime.
			ECPoint.Fp fp4 = new ECPoint.Fp(fp, fp2, fp3);
			this.ecdp = new ECDomainParameters(fp, fp4, this.OrderValue);
		}

		[IKVM.Attributes.Modifiers(IKVM.Attributes.Modifiers.Public | IKVM.Attributes.Modifiers.Final)]
		public BigInteger Prime
		{
			[HideFromJava]
			get
			{
				return this.PrimeValue;
			}
			[HideFromJava]
			private set
			{
				this.PrimeValue = value;
			}
		}

		[IKVM.Attributes.Modifiers(IKVM.Attributes.Modifiers.Public | IKVM.Attributes.Modifiers.Final)]
		public BigInteger CurveA
		{
			[HideFromJava]
			get
			{
				return this.CurveAValue;
			}
			[HideFromJava]
			private set
			{
				this.CurveAValue = value;
			}
		}

		[IKVM.Attributes.Modifiers(IKVM.Attributes.Modifiers.Public | IKVM.Attributes.Modifiers.Final)]
		public BigInteger CurveB
		{
			[HideFromJava]
			get
			{
				return this.CurveBValue;
			}
			[HideFromJava]
			private set
			{
				this.CurveBValue = value;
			}
		}

		[IKVM.Attributes.Modifiers(IKVM.Attributes.Modifiers.Public | IKVM.Attributes.Modifiers.Final)]
		public BigInteger Order
		{
			[HideFromJava]
			get
			{
				return this.OrderValue;
			}
			[HideFromJava]
			private set
			{
				this.OrderValue = value;
			}
		}

		[IKVM.Attributes.Modifiers(IKVM.Attributes.Modifiers.Public | IKVM.Attributes.Modifiers.Final)]
		public BigInteger BaseX
		{
			[HideFromJava]
			get
			{
				return this.BaseXValue;
			}
			[HideFromJava]
			private set
			{
				this.BaseXValue = value;
			}
		}

		[IKVM.Attributes.Modifiers(IKVM.Attributes.Modifiers.Public | IKVM.Attributes.Modifiers.Final)]
		public BigInteger BaseY
		{
			[HideFromJava]
			get
			{
				return this.BaseYValue;
			}
			[HideFromJava]
			private set
			{
				this.BaseYValue = value;
			}
		}

		internal BigInteger PrimeValue;

		internal BigInteger CurveAValue;

		internal BigInteger CurveBValue;

		internal BigInteger OrderValue;

		internal BigInteger BaseXValue;

		internal BigInteger BaseYValue;

		/// <summary>
		/// Domain parameters (curve, base point and order) built once per instance and shared by
		/// every key pair it generates.
		/// </summary>
		private ECDomainParameters ecdp;
	}
}
