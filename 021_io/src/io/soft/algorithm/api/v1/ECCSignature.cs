/*
 * Signs and verifies data with ECDSA over a named elliptic curve. The digest is chosen once, in
 * the constructor, from the algorithm. setCurve must be called before sign, because sign checks
 * that a curve is set and both operations rebuild the curve's domain parameters from its name on
 * every call. The stream overloads reduce their input to a digest and hand that digest to the
 * byte-array overloads. The file overloads open a stream, delegate to the stream overloads and
 * close the stream afterwards.
 */
using java.io;
using java.lang;
using java.math;
using java.util;
using io.soft.algorithm.asn1;
using io.soft.algorithm.crypto;
using io.soft.algorithm.crypto.digests;
using io.soft.algorithm.crypto.@params;
using io.soft.algorithm.crypto.signers;
using io.soft.algorithm.exception;
using io.soft.algorithm.jce;
using io.soft.algorithm.util;

#pragma warning disable 1591

namespace io.soft.algorithm.api.v1
{
	internal sealed class ECCSignature : Signature
	{
		
		/// <summary>
		/// Name of the curve, set only by setCurve and null until then.
		/// </summary>
		private string curve;
		
		/// <summary>
		/// Digest used by DSADigestSigner to hash the data before ECDSA runs.
		/// </summary>
		private io.soft.algorithm.crypto.Digest digest;
		
		private Algorithm alg;

		public ECCSignature(Algorithm a)
		{
			curve = (string) null;
			alg = a;
			// Picks a digest from the algorithm's ordinal through the AlgorithmSwitchMap table, so
			// each case number must match the entry that table stores.
			switch (AlgorithmSwitchMap.OrdinalCases[a.ordinal()])
			{
				case 1:
					digest = new NullDigest();
					break;
				case 2:
					digest = new SM3Digest();
					break;
				case 3:
					digest = new SHA1Digest();
					break;
				case 4:
					digest = new SHA224Digest();
					break;
				case 5:
					digest = new SHA256Digest();
					break;
				case 6:
					digest = new SHA384Digest();
					break;
				case 7:
					digest = new SHA512Digest();
					break;
				case 8:
					digest = new MD5Digest();
					break;
			}
		}

		/// <summary>
		/// Chooses the curve registry by name prefix. For example, "secp256r1" and "sect163k1" go
		/// to SECNamedCurves, "P-256" goes to NISTNamedCurves, and "prime256v1" or "sm2p256v1" fall
		/// through to ECNamedCurveTable.
		/// </summary>
		private static ECDomainParameters getECDomainParameters(string curve)
		{
			if (curve.StartsWith("sec", System.StringComparison.Ordinal))
			{
				X9ECParameters byName = SECNamedCurves.getByName(curve);
				return new ECDomainParameters(byName.getCurve(), byName.getG(), byName.getN(), byName.getH(), byName.getSeed());
			}
			if (curve.StartsWith("P-", System.StringComparison.Ordinal))
			{
				X9ECParameters byName = NISTNamedCurves.getByName(curve);
				return new ECDomainParameters(byName.getCurve(), byName.getG(), byName.getN(), byName.getH(), byName.getSeed());
			}
			ECNamedCurveParameterSpec parameterSpec = ECNamedCurveTable.getParameterSpec(curve);
			return new ECDomainParameters(parameterSpec.getCurve(), parameterSpec.getG(), parameterSpec.getN(), parameterSpec.getH(), parameterSpec.getSeed());
		}

		public override byte[] sign(byte[] privkey, byte[] data)
		{
			Checker.check(this.curve != null, "ECC curve is not initialized.");
			ECDomainParameters eccDomainParameter = ECCSignature.getECDomainParameters(this.curve);
			// The key bytes are read as an unsigned big-endian scalar, because signum 1 keeps a
			// leading 0x80 byte from making the value negative.
			ECPrivateKeyParameters privateKeyParameters = new ECPrivateKeyParameters(new BigInteger(1, privkey), eccDomainParameter);
			// A fresh SecureRandom supplies the random per-signature nonce, so signing the same
			// data twice gives different signatures.
			java.security.SecureRandom secureRandom = new java.security.SecureRandom();
			DSADigestSigner dsaDigestSigner = new DSADigestSigner(new ECDSASigner(), this.digest);
			dsaDigestSigner.init(true, new ParametersWithRandom(privateKeyParameters, secureRandom));
			dsaDigestSigner.update(data, 0, data.Length);
			return dsaDigestSigner.generateSignature();
		}

		/// <summary>
		/// The public key must be an encoded point on the curve set by setCurve, which decodePoint
		/// turns back into a point.
		/// </summary>
		public override bool verify(byte[] pubkey, byte[] data, byte[] signature)
		{
			ECDomainParameters eccDomainParameter = ECCSignature.getECDomainParameters(this.curve);
			ECPublicKeyParameters publicKeyParameters = new ECPublicKeyParameters(eccDomainParameter.getCurve().decodePoint(pubkey), eccDomainParameter);
			DSADigestSigner dsaDigestSigner = new DSADigestSigner(new ECDSASigner(), this.digest);
			dsaDigestSigner.init(false, publicKeyParameters);
			dsaDigestSigner.update(data, 0, data.Length);
			return dsaDigestSigner.verifySignature(signature);
		}

		public override byte[] sign(byte[] privkey, InputStream data)
		{
			// NONE is rejected before any stream is read.
			Checker.check(this.alg != Algorithm.NoneInstance, "Elliptic Curve does not support signatures for calculate streaming data when the algorithm is NONE.");
			// The stream is first hashed with MessageDigest for this algorithm, and that hash is
			// then signed as data, so the byte-array overload hashes it again with this.digest. A
			// signature made here only verifies through the stream or file path.
			return this.sign(privkey, MessageDigest.getInstance(this.alg).digest(data));
		}

		public override bool verify(byte[] pubkey, InputStream data, byte[] signature)
		{
			Checker.check(this.alg != Algorithm.NoneInstance, "Elliptic Curve does not support signatures for calculate streaming data when the algorithm is NONE.");
			return this.verify(pubkey, MessageDigest.getInstance(this.alg).digest(data), signature);
		}

		public override Signature setCurve(string curveName)
		{
			Checker.check(curveName != null, "The curve name for ecc signature cannot be set as null!");
			// Curve names accepted by this class; each must also resolve in one of the three
			// registries used by getECDomainParameters.
			List list = Arrays.asList(new string[]{"c2pnb163v1", "c2pnb163v2", "c2pnb163v3", "c2pnb176w1", "c2tnb191v1", "c2tnb191v2", "c2tnb191v3", "c2onb191v4", "c2onb191v5", "c2pnb208w1", "c2tnb239v1", "c2tnb239v2", "c2tnb239v3", "c2onb239v4", "c2onb239v5", "c2pnb272w1", "c2pnb304w1", "c2tnb359v1", "c2pnb368w1", "c2tnb431r1", "sm2p256v1", "prime192v1", "prime192v2", "prime192v3", "prime239v1", "prime239v2", "prime239v3", "prime256v1", "sect163k1", "sect163r1", "sect163r2", "sect193r1", "sect193r2", "sect233k1", "sect233r1", "sect239k1", "sect283k1", "sect283r1", "sect409k1", "sect409r1", "sect571k1", "sect571r1", "secp160k1", "secp160r1", "secp160r2", "secp192k1", "secp192r1", "secp224k1", "secp224r1", "secp256k1", "secp256r1", "secp384r1", "secp521r1", "P-192", "P-224", "P-256", "P-384", "P-521"});
			Checker.check(list.contains(curveName), new StringBuilder().append("The curve named ").append(curveName).append(" is not supported for ECC signature.").toString());
			this.curve = curveName;
			return base.setCurve(curveName);
		}

		public override byte[] sign(byte[] privkey, File file)
		{
			Checker.check(this.alg != Algorithm.NoneInstance, "Elliptic Curve signature does not support digest streaming data when the algorithm is NONE.");
			// Existence, type and readability are checked before the file is opened, so each case
			// fails with its own message.
			Checker.check(file.exists(), "Path: %s is not exists.", file);
			Checker.check(file.isFile(), "Not Found file.Excepted file,actual directory. Path: %s", file);
			Checker.check(file.canRead(), "Path: %s can not be read.", file);
			FileInputStream fileInputStream = (FileInputStream) null;
			try
			{
				fileInputStream = new FileInputStream(file);
				return this.sign(privkey, (InputStream) fileInputStream);
			}
			catch (FileNotFoundException ex)
			{
				// If the file still exists as a regular file, opening it failed for another
				// reason, and the check reports this as unauthorized access. Otherwise the file
				// vanished and a not-found error is thrown.
				Checker.check(!(file.exists() && file.isFile()), "Unauthorized access.");
				throw new AlgorithmCallingException("Not Found file.", ex);
			}
			finally
			{
				// Closes the stream this method opened, and close errors are ignored so they
				// cannot hide the result or the original exception.
				if (fileInputStream != null)
				{
					try
					{
						fileInputStream.close();
					}
					catch (Exception)
					{
					}
				}
			}
		}

		public override bool verify(byte[] pubkey, File file, byte[] signature)
		{
			Checker.check(this.alg != Algorithm.NoneInstance, "Elliptic Curve signature does not support digest streaming data when the algorithm is NONE.");
			Checker.check(file.exists(), "Path: %s is not exists.", file);
			Checker.check(file.isFile(), "Not Found file.Excepted file,actual directory. Path: %s", file);
			Checker.check(file.canRead(), "Path: %s can not be read.", file);
			FileInputStream fileInputStream = (FileInputStream) null;
			try
			{
				fileInputStream = new FileInputStream(file);
				return this.verify(pubkey, (InputStream) fileInputStream, signature);
			}
			catch (FileNotFoundException ex)
			{
				Checker.check(!(file.exists() && file.isFile()), "Unauthorized access.");
				throw new AlgorithmCallingException("Not Found file.", ex);
			}
			finally
			{
				if (fileInputStream != null)
				{
					try
					{
						fileInputStream.close();
					}
					catch (Exception)
					{
					}
				}
			}
		}
	}
}
