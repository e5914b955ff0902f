/*
 * Builds key pair generators for RSA, SM2 and named elliptic curves and turns the library's key
 * objects into byte-array KeyPair results. The static get methods check their arguments, create
 * one of three nested generators, store it in a static field and return it. Calling generator() on
 * the result makes a new key pair on every call. The ECC generator turns its curve name into
 * domain parameters only when generator() runs, through an internal bridge to the private curve
 * lookup. The marker class serves only as a parameter type for the nested generators' internal
 * constructors.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using io.soft.algorithm.asn1;
using io.soft.algorithm.crypto;
using io.soft.algorithm.crypto.asymmetric;
using io.soft.algorithm.crypto.generator;
using io.soft.algorithm.crypto.@params;
using io.soft.algorithm.jce;
using io.soft.algorithm.util;
using java.math;

namespace io.soft.algorithm.api.v1
{
	[InnerClass(null, Modifiers.Static | Modifiers.Synthetic)]
	[EnclosingMethod("io.soft.algorithm.api.v1.KeyPairGenerator", null, null)]
	[SourceFile("KeyPairGenerator.java")]
	[Modifiers(Modifiers.Super | Modifiers.Synthetic)]
	internal sealed class AccessMarker : Object
	{
		/// <summary>
		/// This constructor throws, so no instance is ever made; callers pass null wherever the
		/// marker type is expected.
		/// </summary>
		internal AccessMarker()
		{
			throw null;
		}
	}

	public abstract class KeyPairGenerator
	{
		/// <summary>
		/// The factories only assign this field, so it holds the generator created most recently;
		/// callers work with the returned value.
		/// </summary>
		private static KeyPairGenerator keyPairGenerator;

		public abstract KeyPair generator();

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 178, 127, 11, 148, 109
		})]
		public static KeyPairGenerator getRSA(int bits, int publicExponent)
		{
			// bits must be a multiple of 8 and below 8192. 2048 passes because 2048 % 8 is 0,
			// while 2049 and 8192 are rejected.
			int num = bits;
			int num2 = 8;
			int num3 = num % num2;
			Checker.check(num3 == 0 && bits < 8192, "Failed to generate rsa key pair.The bits of the RSA key must be a multiple of 8 and smaller than 8192 bits.");
			// The exponent is an int, so a value such as 65537 fits; 1 and anything below are
			// rejected.
			Checker.check(publicExponent > 1, "Failed to generate rsa key pair.The exponent of RSA key must be more than 1.");
			return keyPairGenerator = new RSAGenerator(bits, publicExponent, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 173, 106
		})]
		public static KeyPairGenerator getSM2()
		{
			return keyPairGenerator = new SM2Generator();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			57, 109, 103, 123, 159, 7, 109, 103,
			123, 159, 7, 103, 123
		})]
		private static ECDomainParameters getECDomainParameters(string curve)
		{
			// The prefix picks the SEC table, the NIST table or the general table, as in the ECC
			// key agreement. Each branch rejects an unknown name through Checker, with the name
			// filled into the message, before building domain parameters.
			if (curve.StartsWith("sec"))
			{
				X9ECParameters byName = SECNamedCurves.getByName(curve);
				Checker.check(byName != null, "Can not support curve %s.", new object[]
				{
					curve
				});
				return new ECDomainParameters(byName.getCurve(), byName.getG(), byName.getN(), byName.getH(), byName.getSeed());
			}
			if (curve.StartsWith("P-"))
			{
				X9ECParameters byName = NISTNamedCurves.getByName(curve);
				Checker.check(byName != null, "Can not support curve %s.", new object[]
				{
					curve
				});
				return new ECDomainParameters(byName.getCurve(), byName.getG(), byName.getN(), byName.getH(), byName.getSeed());
			}
			ECNamedCurveParameterSpec parameterSpec = ECNamedCurveTable.getParameterSpec(curve);
			Checker.check(parameterSpec != null, "Can not support curve %s.", new object[]
			{
				curve
			});
			return new ECDomainParameters(parameterSpec.getCurve(), parameterSpec.getG(), parameterSpec.getN(), parameterSpec.getH(), parameterSpec.getSeed());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 186, 151, byte.MaxValue, 161, 170, 72, 103,
			159, 23, 108
		})]
		public static KeyPairGenerator getECC(string curve)
		{
			Checker.check(curve != null, "Failed to generate ECC key pair,Caused by:The curve name is null!");
			// Only names in this list are accepted, even if the curve tables know others. Listed
			// names are passed to the curve tables verbatim.
			string[] items = new string[]
			{
				"c2pnb163v1", "c2pnb163v2", "c2pnb163v3", "c2pnb176w1", "c2tnb191v1", "c2tnb191v2", "c2tnb191v3", "c2onb191v4", "c2onb191v5", "c2pnb208w1",
				"c2tnb239v1", "c2tnb239v2", "c2tnb239v3", "c2onb239v4", "c2onb239v5", "c2pnb272w1", "c2pnb304w1", "c2tnb359v1", "c2pnb368w1", "c2tnb431r1",
				"sm2p256v1", "prime192v1", "prime192v2", "prime192v3", "prime239v1", "prime239v2", "prime239v3", "prime256v1", "sect163k1", "sect163r1",
				"sect163r2", "sect193r1", "sect193r2", "sect233k1", "sect233r1", "sect239k1", "sect283k1", "sect283r1", "sect409k1", "sect409r1",
				"sect571k1", "sect571r1", "secp160k1", "secp160r1", "secp160r2", "secp192k1", "secp192r1", "secp224k1", "secp224r1", "secp256k1",
				"secp256r1", "secp384r1", "secp521r1", "P-192", "P-224", "P-256", "P-384", "P-521"
			};
			// Contains compares exact strings, so case matters: "p-256" or "SECP256R1" are
			// rejected even though "P-256" and "secp256r1" pass.
			IList<string> list = new List<string>(items);
			Checker.check(list.Contains(curve), "Failed to generate ECC key pair.Caused by:The curve named " + curve + " is not supported to generate ECC key pair!");
			// No curve parameters are loaded here; the name is resolved only when generator()
			// runs.
			return keyPairGenerator = new ECCGenerator(curve, null);
		}

		[LineNumberTable(25)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public KeyPairGenerator()
		{
		}

		[LineNumberTable(25)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Modifiers(Modifiers.Static | Modifiers.Synthetic)]
		internal static ECDomainParameters GetCurveDomainParameters(string curve)
		{
			// Gives the nested ECCGenerator access to the private curve lookup.
			return getECDomainParameters(curve);
		}

		[InnerClass(null, Modifiers.Static)]
		[SourceFile("KeyPairGenerator.java")]
		[Modifiers(Modifiers.Super)]
		internal sealed class ECCGenerator : KeyPairGenerator
		{
			private string curve;

			/// <summary>
			/// getECC calls this with a null marker, and it forwards to the private constructor.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(122)]
			[Modifiers(Modifiers.Synthetic)]
			internal ECCGenerator(string curve, AccessMarker marker)
				: this(curve)
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				75, 104, 103
			})]
			private ECCGenerator(string curve)
			{
				this.curve = curve;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				82, 108, 102, 108, 103, 103, 109, 141,
				111, 142
			})]
			public override KeyPair generator()
			{
				ECDomainParameters dp = KeyPairGenerator.GetCurveDomainParameters(curve);
				ECKeyPairGenerator eCKeyPairGenerator = new ECKeyPairGenerator();
				// A new SecureRandom is made for every key pair.
				ECKeyGenerationParameters parameters = new ECKeyGenerationParameters(dp, new java.security.SecureRandom());
				eCKeyPairGenerator.init(parameters);
				AsymmetricCipherKeyPair asymmetricCipherKeyPair = eCKeyPairGenerator.generateKeyPair();
				ECPublicKeyParameters eCPublicKeyParameters = (ECPublicKeyParameters)asymmetricCipherKeyPair.getPublic();
				ECPrivateKeyParameters eCPrivateKeyParameters = (ECPrivateKeyParameters)asymmetricCipherKeyPair.getPrivate();
				// The public key uses the uncompressed point encoding, 0x04 followed by X and Y.
				// That is 65 bytes on a 256-bit curve, the form ecdh in KeyAgreement decodes
				// directly.
				byte[] encoded = eCPublicKeyParameters.getQ().getEncoded(false);
				// toByteArray gives a signed big-endian form, so the length varies. A 256-bit
				// scalar with its top bit set takes 33 bytes with a leading zero byte, and a
				// scalar with leading zero bits takes fewer than 32.
				byte[] privateKey = eCPrivateKeyParameters.getD().toByteArray();
				return new KeyPair(encoded, privateKey);
			}
		}

		[SourceFile("KeyPairGenerator.java")]
		[InnerClass(null, Modifiers.Static)]
		[Modifiers(Modifiers.Super)]
		internal sealed class RSAGenerator : KeyPairGenerator
		{
			internal int bits;

			internal int publicExponent;

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(74)]
			[Modifiers(Modifiers.Synthetic)]
			internal RSAGenerator(int bits, int publicExponent, AccessMarker marker)
				: this(bits, publicExponent)
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				27, 104, 103, 103
			})]
			private RSAGenerator(int bits, int publicExponent)
			{
				this.bits = bits;
				this.publicExponent = publicExponent;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				34, 118, 102, 116, 103, 103, 109, 109,
				105, 137, 121, 137
			})]
			public override KeyPair generator()
			{
				// The int exponent is turned into a BigInteger through its decimal string.
				BigInteger bigInteger = new BigInteger(java.lang.String.valueOf(publicExponent));
				RSAKeyPairGenerator rSAKeyPairGenerator = new RSAKeyPairGenerator();
				// The last argument, 100, is the certainty used when testing candidate primes; a
				// new SecureRandom is made for each key pair.
				RSAKeyGenerationParameters parameters = new RSAKeyGenerationParameters(bigInteger, new java.security.SecureRandom(), bits, 100);
				rSAKeyPairGenerator.init(parameters);
				AsymmetricCipherKeyPair asymmetricCipherKeyPair = rSAKeyPairGenerator.generateKeyPair();
				RSAKeyParameters rSAKeyParameters = (RSAKeyParameters)asymmetricCipherKeyPair.getPublic();
				// The private half comes back in CRT form, and the casts give the types that the
				// RSA key wrappers below require.
				RSAPrivateCrtKeyParameters rSAPrivateCrtKeyParameters = (RSAPrivateCrtKeyParameters)asymmetricCipherKeyPair.getPrivate();
				jcajce.provider.asymmetric.rsa.BCRSAPublicKey bCRSAPublicKey = new jcajce.provider.asymmetric.rsa.BCRSAPublicKey(rSAKeyParameters);
				jcajce.provider.asymmetric.rsa.BCRSAPrivateCrtKey bCRSAPrivateCrtKey = new jcajce.provider.asymmetric.rsa.BCRSAPrivateCrtKey(rSAPrivateCrtKeyParameters);
				// The public key is serialised from the modulus bytes and the int exponent.
				// toByteArray adds a sign byte when the top bit is set, so a 2048-bit modulus with
				// its top bit set gives 257 bytes.
				byte[] publicKey = AlgorithmHelper.serializePublicKey(bCRSAPublicKey.getModulus().toByteArray(), publicExponent);
				byte[] encoded = bCRSAPrivateCrtKey.getEncoded();
				return new KeyPair(publicKey, encoded);
			}
		}

		[SourceFile("KeyPairGenerator.java")]
		[InnerClass(null, Modifiers.Static)]
		[Modifiers(Modifiers.Super)]
		internal sealed class SM2Generator : KeyPairGenerator
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(61)]
			internal SM2Generator()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				14, 102, 103, 108, 108, 104, 104
			})]
			public override KeyPair generator()
			{
				// Key generation and both encodings are left to the SM2 key classes; the byte
				// formats are whatever their getEncoded methods return.
				SM2KeyGenerator sM2KeyGenerator = new SM2KeyGenerator();
				java.security.KeyPair keyPair = sM2KeyGenerator.generateKeyPair();
				SM2PrivateKey sM2PrivateKey = (SM2PrivateKey)keyPair.getPrivate();
				SM2PublicKey sM2PublicKey = (SM2PublicKey)keyPair.getPublic();
				byte[] encoded = sM2PublicKey.getEncoded();
				byte[] privateKey = sM2PrivateKey.getEncoded();
				return new KeyPair(encoded, privateKey);
			}
		}
	}
}
