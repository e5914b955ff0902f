/*
 * Derives a shared secret key between two parties on elliptic curves in two ways. SM2KeyExchange
 * runs the SM2 exchange on sm2p256v1, which mixes each side's long-term and temporary keys with
 * both user ids. ecdh runs plain ECDH on a named curve and can pass the result through a
 * hash-based derivation. Both methods check their inputs with Checker, rebuild domain parameters
 * from a curve table and wrap the raw byte keys as a private scalar and a public point. Each then
 * runs the library agreement engine, asks for keySize*8 bits and keeps no state between calls.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using io.soft.algorithm.asn1;
using io.soft.algorithm.crypto;
using io.soft.algorithm.crypto.@params;
using io.soft.algorithm.exception;
using io.soft.algorithm.jce;
using io.soft.algorithm.math.ec;
using io.soft.algorithm.util;
using java.math;

namespace io.soft.algorithm.api.v1
{
	public class KeyAgreement
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 120, 66, 119, 118, 119, 118, 119,
			118, 120, 119, 117, 120, 118, 120, 182,
			104, 100, 107, 104, 100, 141, 107, 127,
			6, 112, 112, 127, 18, 107, 127, 19,
			107, 103, 108, 107, 105, 107, 107, 143,
			152
		})]
		public static byte[] SM2KeyExchange(bool organizer, byte[] privateKey, byte[] tempPrivateKey, byte[] otherPublicKey, byte[] otherTempPublicKey, byte[] userId, byte[] otherUserId, int keySize)
		{
			// The role flag becomes an int here and turns back into a bool when the private
			// parameters are built. In an SM2 exchange the two parties take opposite roles, so
			// each side passes the opposite value.
			int num = organizer ? 1 : 0;
			// The fixed sizes follow the 256-bit curve. A private scalar is 32 big-endian bytes,
			// and a public key is its raw X and Y coordinates, 32 bytes each, with no leading
			// format byte.
			Checker.check(privateKey != null, "the private key for sm2 key agreement can not be null.");
			Checker.check(privateKey.Length == 32, "the length of private key for sm2 key agreement must be 32 bytes.");
			Checker.check(tempPrivateKey != null, "the temp private key for sm2 key agreement can not be null.");
			Checker.check(tempPrivateKey.Length == 32, "the temp private key for sm2 key agreement must be 32 bytes.");
			Checker.check(otherPublicKey != null, "the other public key for sm2 key agreement can not be null.");
			Checker.check(otherPublicKey.Length == 64, "the other public key for sm2 key agreement must be 64 bytes.");
			Checker.check(otherTempPublicKey != null, "the other temp public key for sm2 key agreement can not be null.");
			Checker.check(otherTempPublicKey.Length == 64, "the other temp public key for sm2 key agreement must be 64 bytes.");
			// keySize counts bytes and becomes bits for the engine, so keySize 16 asks for 128
			// bits.
			Checker.check(keySize > 0, "the keySize of sm2 key agreement must be more than 0 byte.");
			// Both user ids go into the derived key. The remote side must use the same two ids
			// with own and other swapped, or the two keys differ.
			Checker.check(userId != null, "the user id for SM2 key agreement cannot be null.");
			Checker.check(userId.Length > 0, "the length of user id for SM2 key agreement cannot be null.");
			Checker.check(otherUserId != null, "the other user id for SM2 key agreement can not be null.");
			Checker.check(otherUserId.Length > 0, "the length of other user id for SM2 key agreement cannot be null.");
			// Only sm2p256v1 is used. Its curve, base point, order, cofactor and seed form one
			// domain-parameter object that every key object below shares.
			ECNamedCurveParameterSpec parameterSpec = ECNamedCurveTable.getParameterSpec("sm2p256v1");
			ECDomainParameters eCDomainParameters = new ECDomainParameters(parameterSpec.getCurve(), parameterSpec.getG(), parameterSpec.getN(), parameterSpec.getH(), parameterSpec.getSeed());
			// new BigInteger(1, bytes) reads the bytes as an unsigned big-endian number, so a
			// first byte of 0x80 or above still gives a positive scalar.
			ECPrivateKeyParameters privatePara = new ECPrivateKeyParameters(new BigInteger(1, privateKey), eCDomainParameters);
			ECPrivateKeyParameters tempPrivatePara = new ECPrivateKeyParameters(new BigInteger(1, tempPrivateKey), eCDomainParameters);
			// Prefixing the hex form with "04" turns the 64 raw coordinate bytes into the 65-byte
			// uncompressed point encoding that decodePoint reads. The bytes make a round trip
			// through a hex string to do this.
			ECPoint q = parameterSpec.getCurve().decodePoint(Hex.decode("04" + Hex.encode(otherPublicKey)));
			ECPublicKeyParameters otherPublicKeyParams = new ECPublicKeyParameters(q, eCDomainParameters);
			ECPoint tempQ = parameterSpec.getCurve().decodePoint(Hex.decode("04" + Hex.encode(otherTempPublicKey)));
			ECPublicKeyParameters otherTempPublicKeyParams = new ECPublicKeyParameters(tempQ, eCDomainParameters);
			// The engine is initialised with this side's role, both private keys and its own user
			// id. It is then asked for the key using the other side's two public keys and user id,
			// so init must run before calculateKey.
			SM2KeyExchange sM2KeyExchange = new SM2KeyExchange();
			SM2KeyExchangePrivateParameters privParam = new SM2KeyExchangePrivateParameters(num != 0, privatePara, tempPrivatePara);
			ParametersWithID parameter = new ParametersWithID(privParam, userId);
			sM2KeyExchange.init(parameter);
			SM2KeyExchangePublicParameters pubParam = new SM2KeyExchangePublicParameters(otherPublicKeyParams, otherTempPublicKeyParams);
			ParametersWithID publicParameter = new ParametersWithID(pubParam, otherUserId);
			byte[] sharedKey = sM2KeyExchange.calculateKey(keySize * 8, publicParameter);
			Checker.check(sharedKey != null, "sm2 key agreement failed.");
			return sharedKey;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[]
		{
			"io.soft.algorithm.exception.AlgorithmCallingException"
		})]
		[LineNumberTable(new byte[]
		{
			159, 164, 116, 119, 120, 119, 120, 120,
			250, 69, 110, 107, 110, 107, 110, 107,
			110, 104, 110, 104, 110, 136, 191, 7,
			109, 103, 127, 5, 109, 114, 103, 127,
			5, 109, 98, 104, 127, 10, 142, 111,
			105, 103, 106, 105, 104, 110, 120
		})]
		public static byte[] ecdh(string curve, int keySize, byte[] privateKey, byte[] otherPublicKey, string deriveFunction)
		{
			// As in the SM2 method, keySize is in bytes and is multiplied by 8 before it reaches
			// the engine.
			Checker.check(keySize > 0, "the keysize for ECC key agreement mosu be more than 0 byte.");
			Checker.check(privateKey != null, "the private key for ECC key agreement cannot be null.");
			Checker.check(privateKey.Length != 0, "the private key for ECC key agreement must be more than 0 byte.");
			Checker.check(otherPublicKey != null, "the other public key for ECC key agreement cannot be null.");
			Checker.check(otherPublicKey.Length != 0, "the other public key for ECC key agreement must be more than 0 byte.");
			Checker.check(deriveFunction != null, "the deriveFunction  key for ECC key agreement can not be null.");
			Checker.check(deriveFunction.Length > 0, "the deriveFunction  key for ECC key agreement must be more than 0 byte.");
			jcajce.provider.asymmetric.ec.KeyAgreementSpi agreementSpi;
			// The derive function name is matched without regard to case, and it picks the engine.
			// Each SHA name picks the variant whose class pairs DH with a KDF on that hash, and
			// "ECDH" picks the plain agreement. Any other name throws AlgorithmCallingException
			// before any key is parsed.
			if (deriveFunction.Equals("SHA512", StringComparison.OrdinalIgnoreCase))
			{
				agreementSpi = new jcajce.provider.asymmetric.ec.KeyAgreementSpi.DHwithSHA512KDFAndSharedInfo();
			}
			else if (deriveFunction.Equals("SHA1", StringComparison.OrdinalIgnoreCase))
			{
				agreementSpi = new jcajce.provider.asymmetric.ec.KeyAgreementSpi.DHwithSHA1KDFAndSharedInfo();
			}
			else if (deriveFunction.Equals("SHA224", StringComparison.OrdinalIgnoreCase))
			{
				agreementSpi = new jcajce.provider.asymmetric.ec.KeyAgreementSpi.DHwithSHA224KDFAndSharedInfo();
			}
			else if (deriveFunction.Equals("SHA256", StringComparison.OrdinalIgnoreCase))
			{
				agreementSpi = new jcajce.provider.asymmetric.ec.KeyAgreementSpi.DHwithSHA256KDFAndSharedInfo();
			}
			else if (deriveFunction.Equals("SHA384", StringComparison.OrdinalIgnoreCase))
			{
				agreementSpi = new jcajce.provider.asymmetric.ec.KeyAgreementSpi.DHwithSHA384KDFAndSharedInfo();
			}
			else
			{
				if (!deriveFunction.Equals("ECDH", StringComparison.OrdinalIgnoreCase))
				{
					string msg = "ECC key agreement does not support this deriveFunction:" + deriveFunction;
					throw new AlgorithmCallingException(msg);
				}
				agreementSpi = new jcajce.provider.asymmetric.ec.KeyAgreementSpi.DH();
			}
			ECDomainParameters eCDomainParameters;
			ECPoint q;
			// The prefix of the curve name picks the table. A name starting with "sec" goes to the
			// SEC table and one starting with "P-" goes to the NIST table. Anything else, such as
			// "prime256v1" or "sm2p256v1", goes to the general named-curve table, and the prefix
			// test is case-sensitive.
			if (curve.StartsWith("sec"))
			{
				X9ECParameters byName = SECNamedCurves.getByName(curve);
				eCDomainParameters = new ECDomainParameters(byName.getCurve(), byName.getG(), byName.getN(), byName.getH(), byName.getSeed());
				// The peer key is decoded as given, so it must carry its own format byte: for
				// example 0x04 then X and Y, 65 bytes on P-256. This differs from the raw 64 bytes
				// the SM2 method takes.
				q = byName.getCurve().decodePoint(otherPublicKey);
			}
			else if (curve.StartsWith("P-"))
			{
				X9ECParameters byName = NISTNamedCurves.getByName(curve);
				eCDomainParameters = new ECDomainParameters(byName.getCurve(), byName.getG(), byName.getN(), byName.getH(), byName.getSeed());
				q = byName.getCurve().decodePoint(otherPublicKey);
			}
			else
			{
				ECNamedCurveParameterSpec parameterSpec = ECNamedCurveTable.getParameterSpec(curve);
				eCDomainParameters = new ECDomainParameters(parameterSpec.getCurve(), parameterSpec.getG(), parameterSpec.getN(), parameterSpec.getH(), parameterSpec.getSeed());
				q = parameterSpec.getCurve().decodePoint(otherPublicKey);
			}
			// The private bytes are read as an unsigned big-endian scalar, as in the SM2 method.
			ECPrivateKeyParameters privateKeyParams = new ECPrivateKeyParameters(new BigInteger(1, privateKey), eCDomainParameters);
			ECPublicKeyParameters otherPublicKeyParams = new ECPublicKeyParameters(q, eCDomainParameters);
			java.security.SecureRandom rnd = new java.security.SecureRandom();
			// The engine needs init with the private key first, then one doPhase with the peer's
			// public key; only then can the secret be generated.
			agreementSpi.engineInit(privateKeyParams, rnd);
			agreementSpi.engineDoPhase(otherPublicKeyParams);
			byte[] z = ((jcajce.provider.asymmetric.util.BaseAgreementSpi)agreementSpi).engineGenerateSecret();
			// The raw secret z is passed with null as the second argument and the requested length
			// in bits, for example 256 for keySize 32.
			byte[] sharedSecret = agreementSpi.getSharedSecretBytes(z, null, keySize * 8);
			Checker.check(sharedSecret != null, "ECC key agreement failed.");
			return sharedSecret;
		}
	}
}
