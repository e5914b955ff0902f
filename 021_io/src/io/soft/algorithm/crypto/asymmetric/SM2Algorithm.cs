/*
 * Implements SM2 public-key encryption, decryption, signing and verification on a 256-bit prime
 * curve, with SM3 as the hash. Encryption picks a random scalar k, computes C1 = kG and a shared
 * point from the recipient key, derives a keystream with kdf, and emits C1 coordinates, then the
 * C3 hash, then the XOR-ed C2. Decryption parses that same layout, rebuilds the shared point with
 * the private scalar and accepts the plaintext only if C3 recomputes. Signing hashes a Z value
 * (user id, curve parameters, public key) ahead of the message and returns r and s, either as raw
 * 32-byte halves or as a DER sequence. Everything is static and shares the curve constants.
 */
using System;

using io.soft.algorithm.asn1;
using io.soft.algorithm.crypto.digests;
using io.soft.algorithm.exception;
using io.soft.algorithm.math.ec;
using io.soft.algorithm.util;
using java.math;
using java.security;

namespace io.soft.algorithm.crypto.asymmetric
{
	public class SM2Algorithm
	{
		/// <summary>
		/// Field prime p; its bit length fixes mFieldSizeInBytes and the 32-byte width of every
		/// encoded coordinate.
		/// </summary>
		internal static BigInteger FieldPrime = new BigInteger("FFFFFFFEFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF00000000FFFFFFFFFFFFFFFF", 16);

		/// <summary>
		/// Curve coefficient a of y^2 = x^3 + ax + b; also hashed into Z by sm2GetZ.
		/// </summary>
		internal static BigInteger FieldA = new BigInteger("FFFFFFFEFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF00000000FFFFFFFFFFFFFFFC", 16);

		internal static BigInteger FieldB = new BigInteger("28E9FA9E9D9F5E344D5A9E4BCF6509A7F39789F515AB8F92DDBCBD414D940E93", 16);

		/// <summary>
		/// Order n of the base point; random scalars, r, s and t are all kept in or checked against
		/// [1, n-1].
		/// </summary>
		internal static BigInteger FieldOrder = new BigInteger("FFFFFFFEFFFFFFFFFFFFFFFFFFFFFFFF7203DF6B21C6052B53BBF40939D54123", 16);

		/// <summary>
		/// Base point coordinates, used to build both base points and hashed into Z.
		/// </summary>
		internal static BigInteger FieldGx = new BigInteger("32C4AE2C1F1981195F9904466A39C9948FE30BBFF2660BE1715A4589334C74C7", 16);

		internal static BigInteger FieldGy = new BigInteger("BC3736A2F4F6779C59BDCEE36B692153D0A9877CC62A474002DF32E52139F0A0", 16);

		/// <summary>
		/// Curve and base point used by the encryption path (calculateC1, calculateS).
		/// </summary>
		private static readonly ECCurve sm2Curve = new ECCurve.Fp(SM2Algorithm.FieldPrime, SM2Algorithm.FieldA, SM2Algorithm.FieldB);

		private static readonly ECPoint sm2Point = SM2Algorithm.sm2Curve.createPoint(SM2Algorithm.FieldGx, SM2Algorithm.FieldGy);

		/// <summary>
		/// Default signer id bytes, used when a caller passes a null user id and by the DER sign
		/// and verify methods.
		/// </summary>
		private static byte[] USER_ID = Hex.decode("31323334353637383132333435363738");

		/// <summary>
		/// Second curve and base point with the same parameters, used by the signing and
		/// verification paths.
		/// </summary>
		private static ECCurve curve256 = new ECCurve.Fp(SM2Algorithm.FieldPrime, SM2Algorithm.FieldA, SM2Algorithm.FieldB);

		private static ECPoint g256 = SM2Algorithm.curve256.createPoint(SM2Algorithm.FieldGx, SM2Algorithm.FieldGy);

		/// <summary>
		/// Byte width of a field element: p has 256 bits, so (256 + 7) &gt;&gt; 3 = 32.
		/// </summary>
		private static int mFieldSizeInBytes = SM2Algorithm.FieldPrime.bitLength() + 7 >> 3;

		public static BigInteger Prime
		{
			get
			{
				return SM2Algorithm.FieldPrime;
			}
		}

		public static BigInteger CurveA
		{
			get
			{
				return SM2Algorithm.FieldA;
			}
		}

		public static BigInteger CurveB
		{
			get
			{
				return SM2Algorithm.FieldB;
			}
		}

		public static BigInteger Order
		{
			get
			{
				return SM2Algorithm.FieldOrder;
			}
		}

		public static BigInteger BasePointX
		{
			get
			{
				return SM2Algorithm.FieldGx;
			}
		}

		public static BigInteger BasePointY
		{
			get
			{
				return SM2Algorithm.FieldGy;
			}
		}

		/// <summary>
		/// Expects the public key coordinates as hex strings; the result is 96 + data.Length bytes.
		/// </summary>
		public static byte[] encrypt(string pbkX, string pbkY, byte[] data)
		{
			byte[] key = null;
			ECPoint c1 = null;
			BigInteger x2 = null;
			BigInteger y2 = null;
			BigInteger x = new BigInteger(pbkX, 16);
			BigInteger y = new BigInteger(pbkY, 16);
			// Retries with a fresh k while the derived key is all zero or the shared point
			// coordinates are too short; the empty key that kdf returns for empty data is
			// accepted as is.
			while (key == null || (key.Length > 0 && SM2Algorithm.isEmpty(key)))
			{
				BigInteger k = SM2Algorithm.generateRand(32);
				c1 = SM2Algorithm.calculateC1(k);
				ECPoint s;
				try
				{
					s = SM2Algorithm.calculateS(x, y, k);
				}
				catch (java.lang.Exception)
				{
					throw new AlgorithmCallingException("Failed to calculate S.");
				}
				x2 = SM2Algorithm.calculateX2(s);
				y2 = SM2Algorithm.calculateY2(s);
				// toByteArray may add a leading sign byte, so 32 or 33 bytes both pass; a
				// coordinate below 2^248 gives 31 bytes or fewer and forces another try with a new
				// k.
				if (x2.toByteArray().Length >= 32 && y2.toByteArray().Length >= 32)
				{
					key = SM2Algorithm.kdf(x2, y2, data.Length);
				}
			}
			// The key length equals data.Length, so calculateC2 XORs byte by byte and does not
			// return null here.
			byte[] c2 = SM2Algorithm.calculateC2(data, key);
			byte[] c3 = SM2Algorithm.calculateC3(x2, data, y2);
			return SM2Algorithm.getC(c1, c3, c2);
		}

		/// <summary>
		/// Ciphertext layout is C1x (32 bytes) | C1y (32) | C3 (32) | C2, read here by hex
		/// character offsets 0, 64, 128 and 192.
		/// </summary>
		public static byte[] decrypt(string pvk, byte[] data)
		{
			string cipherHex = Hex.encode(data);
			string c1X = cipherHex.Substring(0, 64);
			string c1Y = cipherHex.Substring(64, 64);
			byte[] c3 = Hex.decode(cipherHex.Substring(128, 64));
			byte[] c2 = Hex.decode(cipherHex.Substring(192));
			BigInteger c1PointX = new BigInteger(c1X, 16);
			BigInteger c1PointY = new BigInteger(c1Y, 16);
			// Rejects a C1 that is out of range or not on the curve before it is multiplied by the
			// private key.
			if (!SM2Algorithm.isOnCurve(c1PointX, c1PointY))
			{
				throw new AlgorithmCallingException("Failed to decrypt data using SM2 private key.");
			}
			// Multiplying C1 = kG by the private scalar d gives the same point k(dG) that encrypt
			// derived from the public key.
			ECPoint s = SM2Algorithm.calculateS(c1PointX, c1PointY, new BigInteger(pvk, 16));
			BigInteger x = s.getX().toBigInteger();
			BigInteger y = s.getY().toBigInteger();
			byte[] key = SM2Algorithm.kdf(x, y, c2.Length);
			// An empty C2 gives a zero-length key, which isEmpty also reports as empty, so such
			// input returns null rather than an empty array.
			if (SM2Algorithm.isEmpty(key))
			{
				return null;
			}
			// XOR is symmetric, so the same routine that built C2 recovers the plaintext; argument
			// order does not matter since both lengths match.
			byte[] plain = SM2Algorithm.calculateC2(key, c2);
			byte[] computedC3 = SM2Algorithm.calculateC3(x, plain, y);
			// The plaintext is returned only when the recomputed hash over x2 | M | y2 matches C3
			// from the message.
			bool matches = true;
			for (int i = 0; i < c3.Length; i++)
			{
				if (c3.Length != computedC3.Length || c3[i] != computedC3[i])
				{
					matches = false;
					break;
				}
			}
			if (matches)
			{
				return plain;
			}
			throw new AlgorithmCallingException("Failed to decrypt data using SM2 private key.");
		}

		/// <summary>
		/// Returns raw r | s, each padded or trimmed to 32 bytes, so the result is 64 bytes with no
		/// ASN.1 wrapping.
		/// </summary>
		public static byte[] simpleSignWithSM3(byte[] data, string hexPvk, byte[] user_id)
		{
			BigInteger d = new BigInteger(hexPvk, 16);
			if (user_id == null)
			{
				user_id = SM2Algorithm.USER_ID;
			}
			SM3Digest digest = new SM3Digest();
			// The public key dG is derived from the private scalar so that Z matches the one the
			// verifier computes from the published key.
			byte[] z = SM2Algorithm.sm2GetZ(user_id, SM2Algorithm.g256.multiply(d));
			digest.update(z, 0, z.Length);
			digest.update(data, 0, data.Length);
			byte[] hash = new byte[32];
			digest.doFinal(hash, 0);
			BigInteger[] rs = SM2Algorithm.SignSm3(hash, d);
			byte[] encodedR = SM2Algorithm.getEncoded(rs[0]);
			byte[] encodedS = SM2Algorithm.getEncoded(rs[1]);
			byte[] result = new byte[encodedR.Length + encodedS.Length];
			Array.Copy(encodedR, 0, result, 0, encodedR.Length);
			Array.Copy(encodedS, 0, result, encodedR.Length, encodedS.Length);
			return result;
		}

		public static bool simpleVerifyWithSM3(byte[] data, byte[] signData, string hexPbkX, string hexPbkY, byte[] user_id)
		{
			if (user_id == null)
			{
				user_id = SM2Algorithm.USER_ID;
			}
			BigInteger x = new BigInteger(hexPbkX, 16);
			BigInteger y = new BigInteger(hexPbkY, 16);
			string signHex = Hex.encode(signData);
			int length = signHex.Length;
			// The hex string has twice as many characters as signData has bytes, so taking
			// signData.Length characters splits the bytes in half; for a 64-byte signature the
			// first 64 characters give r's 32 bytes.
			byte[] rBytes = Hex.decode(signHex.Substring(0, signData.Length));
			byte[] sBytes = Hex.decode(signHex.Substring(signData.Length, length - signData.Length));
			ECPoint publicKey = SM2Algorithm.curve256.createPoint(x, y);
			BigInteger r = new BigInteger(1, rBytes);
			if (!SM2Algorithm.checkValidateK(r))
			{
				return false;
			}
			BigInteger s = new BigInteger(1, sBytes);
			if (!SM2Algorithm.checkValidateK(s))
			{
				return false;
			}
			SM3Digest digest = new SM3Digest();
			byte[] z = SM2Algorithm.sm2GetZ(user_id, publicKey);
			digest.update(z, 0, z.Length);
			digest.update(data, 0, data.Length);
			byte[] hash = new byte[32];
			digest.doFinal(hash, 0);
			BigInteger e = new BigInteger(1, hash);
			// t = (r + s) mod n; a zero t would reduce the check point to sG alone, so it is
			// rejected.
			BigInteger t = r.add(s).mod(SM2Algorithm.FieldOrder);
			if (t.equals(BigInteger.ZERO))
			{
				return false;
			}
			// sG + tP equals kG for a valid signature, so its x coordinate plus e must reproduce r
			// mod n.
			ECPoint point = SM2Algorithm.g256.multiply(s);
			point = point.add(publicKey.multiply(t));
			BigInteger x1 = point.getX().toBigInteger();
			BigInteger expected = e.add(x1).mod(SM2Algorithm.FieldOrder);
			return r.equals(expected);
		}

		/// <summary>
		/// Treats null and zero-length arrays as empty, the same as an array of all zero bytes.
		/// </summary>
		private static bool isEmpty(byte[] bytes)
		{
			if (bytes != null)
			{
				for (int i = 0; i < bytes.Length; i++)
				{
					if (bytes[i] != 0)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Rejection sampling: draws rbl random bytes as an unsigned number until the value falls
		/// in [1, n-1].
		/// </summary>
		private static BigInteger generateRand(int rbl)
		{
			BigInteger value = BigInteger.ZERO;
			SecureRandom random = new SecureRandom();
			byte[] buffer = new byte[rbl];
			while (value.compareTo(BigInteger.ZERO) <= 0 || value.compareTo(SM2Algorithm.FieldOrder) >= 0)
			{
				random.nextBytes(buffer);
				value = new BigInteger(1, buffer);
			}
			return value;
		}

		/// <summary>
		/// Checks 0 &lt;= x, y &lt; p and then y^2 ≡ x^3 + ax + b (mod p).
		/// </summary>
		private static bool isOnCurve(BigInteger x, BigInteger y)
		{
			if (x.signum() < 0 || x.compareTo(SM2Algorithm.FieldPrime) >= 0 || y.signum() < 0 || y.compareTo(SM2Algorithm.FieldPrime) >= 0)
			{
				return false;
			}
			BigInteger lhs = y.multiply(y).mod(SM2Algorithm.FieldPrime);
			BigInteger rhs = x.multiply(x).multiply(x).add(SM2Algorithm.FieldA.multiply(x)).add(SM2Algorithm.FieldB).mod(SM2Algorithm.FieldPrime);
			return lhs.equals(rhs);
		}

		private static ECPoint calculateC1(BigInteger k)
		{
			return SM2Algorithm.sm2Point.multiply(k);
		}

		private static ECPoint calculateS(BigInteger pbkX, BigInteger pbkY, BigInteger pvk)
		{
			ECPoint point = SM2Algorithm.sm2Curve.createPoint(pbkX, pbkY);
			return point.multiply(pvk);
		}

		private static BigInteger calculateX2(ECPoint S)
		{
			return S.getX().toBigInteger();
		}

		private static BigInteger calculateY2(ECPoint S)
		{
			return S.getY().toBigInteger();
		}

		/// <summary>
		/// Builds klen bytes from SM3(x2 | y2 | counter) blocks with a big-endian 32-bit counter
		/// starting at 1. For klen = 40: one full 32-byte block at counter 1, then counter 2 is
		/// hashed into lastBlock and its first 8 bytes fill the tail.
		/// </summary>
		private static byte[] kdf(BigInteger x2, BigInteger y2, int klen)
		{
			byte[] key = new byte[klen];
			SM3Digest digest = new SM3Digest();
			byte[] lastBlock = new byte[32];
			int counter = 1;
			int blocks = klen / 32;
			int remainder = klen % 32;
			// Coordinates are fixed to 32 bytes so leading zeros or sign bytes do not change the
			// hash input.
			byte[] x2Bytes = SM2Algorithm.padding(x2.toByteArray());
			byte[] y2Bytes = SM2Algorithm.padding(y2.toByteArray());
			int offset = 0;
			for (int i = 0; i < blocks; i++)
			{
				digest.update(x2Bytes, 0, x2Bytes.Length);
				digest.update(y2Bytes, 0, y2Bytes.Length);
				digest.update((byte)(counter >> 24 & 255));
				digest.update((byte)(counter >> 16 & 255));
				digest.update((byte)(counter >> 8 & 255));
				digest.update((byte)(counter & 255));
				// doFinal writes the 32-byte digest at offset and also resets the digest, so the
				// next block starts from a fresh state.
				digest.doFinal(key, offset);
				offset += 32;
				counter++;
			}
			if (remainder != 0)
			{
				digest.update(x2Bytes, 0, x2Bytes.Length);
				digest.update(y2Bytes, 0, y2Bytes.Length);
				digest.update((byte)(counter >> 24 & 255));
				digest.update((byte)(counter >> 16 & 255));
				digest.update((byte)(counter >> 8 & 255));
				digest.update((byte)(counter & 255));
				digest.doFinal(lastBlock, 0);
			}
			// When remainder is 0 this copies nothing, so a klen that is an exact multiple of 32
			// uses only the full blocks.
			Array.Copy(lastBlock, 0, key, offset, remainder);
			return key;
		}

		/// <summary>
		/// XORs M with t; returns null when M is null or the two lengths differ.
		/// </summary>
		private static byte[] calculateC2(byte[] M, byte[] t)
		{
			if (M != null && M.Length == t.Length)
			{
				byte[] result = new byte[M.Length];
				for (int i = 0; i < M.Length; i++)
				{
					result[i] = (byte)(M[i] ^ t[i]);
				}
				return result;
			}
			return null;
		}

		/// <summary>
		/// C3 = SM3(x2 | M | y2), with each coordinate as 32 bytes; null in gives null out.
		/// </summary>
		private static byte[] calculateC3(BigInteger x2, byte[] M, BigInteger y2)
		{
			if (M == null)
			{
				return null;
			}
			SM3Digest digest = new SM3Digest();
			byte[] hash = new byte[32];
			byte[] x2Bytes = SM2Algorithm.padding(x2.toByteArray());
			byte[] y2Bytes = SM2Algorithm.padding(y2.toByteArray());
			digest.update(x2Bytes, 0, x2Bytes.Length);
			digest.update(M, 0, M.Length);
			digest.update(y2Bytes, 0, y2Bytes.Length);
			digest.doFinal(hash, 0);
			return hash;
		}

		/// <summary>
		/// Lays out the ciphertext as C1x | C1y | C3 | C2, the order decrypt parses.
		/// </summary>
		private static byte[] getC(ECPoint C1, byte[] C3, byte[] C2)
		{
			byte[] result = new byte[64 + C3.Length + C2.Length];
			byte[] c1X = SM2Algorithm.padding(C1.getX().toBigInteger().toByteArray());
			byte[] c1Y = SM2Algorithm.padding(C1.getY().toBigInteger().toByteArray());
			Array.Copy(c1X, 0, result, 0, 32);
			Array.Copy(c1Y, 0, result, 32, 32);
			Array.Copy(C3, 0, result, 64, C3.Length);
			Array.Copy(C2, 0, result, 64 + C3.Length, C2.Length);
			return result;
		}

		/// <summary>
		/// Normalizes a big-endian byte array to 32 bytes: a 33-byte signed value loses its leading
		/// byte, and a 31-byte value gains one leading zero.
		/// </summary>
		private static byte[] padding(byte[] R)
		{
			if (R.Length == 32)
			{
				return R;
			}
			if (R.Length <= 32)
			{
				byte[] padded = new byte[32];
				for (int i = 0; i < 32 - R.Length; i++)
				{
					padded[i] = 0;
				}
				Array.Copy(R, 0, padded, 32 - R.Length, R.Length);
				return padded;
			}
			byte[] trimmed = new byte[32];
			Array.Copy(R, R.Length - 32, trimmed, 0, 32);
			return trimmed;
		}

		/// <summary>
		/// Z = SM3(ENTL | id | a | b | Gx | Gy | Px | Py), where ENTL is the id length in bits as
		/// two big-endian bytes; a 16-byte id gives 128, written as 0x00, 0x80.
		/// </summary>
		private static byte[] sm2GetZ(byte[] userId, ECPoint userKey)
		{
			SM3Digest digest = new SM3Digest();
			int bitLength = userId.Length << 3;
			digest.update((byte)(bitLength >> 8 & 255));
			digest.update((byte)(bitLength & 255));
			SM2Algorithm.sm3BlockUpdate(digest, userId);
			SM2Algorithm.sm3BlockUpdate(digest, SM2Algorithm.getEncoded(SM2Algorithm.FieldA));
			SM2Algorithm.sm3BlockUpdate(digest, SM2Algorithm.getEncoded(SM2Algorithm.FieldB));
			SM2Algorithm.sm3BlockUpdate(digest, SM2Algorithm.getEncoded(SM2Algorithm.FieldGx));
			SM2Algorithm.sm3BlockUpdate(digest, SM2Algorithm.getEncoded(SM2Algorithm.FieldGy));
			SM2Algorithm.sm3BlockUpdate(digest, SM2Algorithm.getEncoded(userKey.getX().toBigInteger()));
			SM2Algorithm.sm3BlockUpdate(digest, SM2Algorithm.getEncoded(userKey.getY().toBigInteger()));
			byte[] z = new byte[digest.getDigestSize()];
			digest.doFinal(z, 0);
			return z;
		}

		/// <summary>
		/// Signs an already computed 32-byte hash e: r = (e + x1) mod n with x1 taken from kG, and
		/// s = (1 + d)^-1 (k - r·d) mod n, retrying with a new k while r = 0, r + k = n, or s = 0.
		/// </summary>
		private static BigInteger[] SignSm3(byte[] hash, BigInteger privateKey)
		{
			byte[] bytes = ByteUtils.copyBytes(hash);
			BigInteger e = new BigInteger(1, bytes);
			BigInteger k;
			BigInteger r;
			BigInteger s;
			while (true)
			{
				k = SM2Algorithm.createRandom();
				ECPoint point = SM2Algorithm.g256.multiply(k);
				r = e.add(point.getX().toBigInteger());
				r = r.mod(SM2Algorithm.FieldOrder);
				if (!r.equals(BigInteger.ZERO))
				{
					if (!r.add(k).equals(SM2Algorithm.FieldOrder))
					{
						BigInteger inverse = privateKey.add(BigInteger.ONE).modInverse(SM2Algorithm.FieldOrder);
						s = r.multiply(privateKey);
						// k - r·d may be negative, and BigInteger.mod with a positive modulus
						// returns a value in [0, n-1], so s ends up in range.
						s = k.subtract(s);
						s = s.multiply(inverse);
						s = s.mod(SM2Algorithm.FieldOrder);
						if (!s.equals(BigInteger.ZERO))
						{
							break;
						}
					}
				}
			}
			return new BigInteger[] { r, s };
		}

		/// <summary>
		/// Draws 32 random bytes until the value lies in [1, n-1], as checked by checkValidateK.
		/// </summary>
		private static BigInteger createRandom()
		{
			SecureRandom random = new SecureRandom();
			byte[] buffer = new byte[32];
			BigInteger value;
			do
			{
				random.nextBytes(buffer);
				value = new BigInteger(1, buffer);
			}
			while (!SM2Algorithm.checkValidateK(value));
			return value;
		}

		private static bool checkValidateK(BigInteger k)
		{
			return k.compareTo(new BigInteger("0")) > 0 && k.compareTo(SM2Algorithm.FieldOrder) < 0;
		}

		private static void sm3BlockUpdate(SM3Digest instance, byte[] src)
		{
			instance.update(src, 0, src.Length);
		}

		/// <summary>
		/// Unsigned big-endian encoding sized to exactly 32 bytes: longer input keeps its low 32
		/// bytes and shorter input is left-padded with zeros.
		/// </summary>
		private static byte[] getEncoded(BigInteger z)
		{
			byte[] bytes = BigIntegers.asUnsignedByteArray(z);
			byte[] result;
			if (bytes.Length > SM2Algorithm.mFieldSizeInBytes)
			{
				result = new byte[SM2Algorithm.mFieldSizeInBytes];
				Array.Copy(bytes, bytes.Length - SM2Algorithm.mFieldSizeInBytes, result, 0, SM2Algorithm.mFieldSizeInBytes);
				return result;
			}
			if (bytes.Length < SM2Algorithm.mFieldSizeInBytes)
			{
				result = new byte[SM2Algorithm.mFieldSizeInBytes];
				Array.Copy(bytes, 0, result, SM2Algorithm.mFieldSizeInBytes - bytes.Length, bytes.Length);
				return result;
			}
			return bytes;
		}

		/// <summary>
		/// Unlike simpleSignWithSM3, the result is a DER SEQUENCE of two INTEGERs, and the default
		/// user id is used.
		/// </summary>
		public static byte[] sign(byte[] data, string hexPvk)
		{
			BigInteger privateKey = new BigInteger(hexPvk, 16);
			BigInteger[] rs = SM2Algorithm.Sign(data, privateKey);
			ASN1Encodable[] values = new ASN1Encodable[]
			{
				new ASN1Integer(rs[0]),
				new ASN1Integer(rs[1])
			};
			return new DERSequence(values).getEncoded("DER");
		}

		private static BigInteger[] Sign(byte[] source, BigInteger privateKey)
		{
			SM3Digest digest = new SM3Digest();
			// Z is bound to the public key dG computed from the private scalar, as in
			// simpleSignWithSM3.
			byte[] z = SM2Algorithm.sm2GetZ(SM2Algorithm.USER_ID, SM2Algorithm.g256.multiply(privateKey));
			digest.update(z, 0, z.Length);
			digest.update(source, 0, source.Length);
			byte[] hash = new byte[32];
			digest.doFinal(hash, 0);
			return SM2Algorithm.SignSm3(hash, privateKey);
		}

		/// <summary>
		/// Decodes the DER SEQUENCE of r and s, re-encodes each as 32 bytes and checks the 64-byte
		/// result with the raw verifier.
		/// </summary>
		public static bool verify(byte[] data, byte[] signData, string hexPbkX, string hexPbkY)
		{
			BigInteger x = new BigInteger(hexPbkX, 16);
			BigInteger y = new BigInteger(hexPbkY, 16);
			// The casts throw if the signature is not a sequence whose first two elements are
			// integers.
			ASN1Sequence sequence = (ASN1Sequence)ASN1Primitive.fromByteArray(signData);
			BigInteger[] rs = new BigInteger[]
			{
				((ASN1Integer)sequence.getObjectAt(0)).getValue(),
				((ASN1Integer)sequence.getObjectAt(1)).getValue()
			};
			byte[] encodedR = SM2Algorithm.getEncoded(rs[0]);
			byte[] encodedS = SM2Algorithm.getEncoded(rs[1]);
			byte[] rawSignature = new byte[encodedR.Length + encodedS.Length];
			Array.Copy(encodedR, 0, rawSignature, 0, encodedR.Length);
			Array.Copy(encodedS, 0, rawSignature, encodedR.Length, encodedS.Length);
			return SM2Algorithm.verify(data, rawSignature, x, y);
		}

		/// <summary>
		/// Splits the raw signature into equal halves for r and s, then performs the same check as
		/// simpleVerifyWithSM3 using the default user id.
		/// </summary>
		private static bool verify(byte[] source, byte[] sign, BigInteger bigIntxA, BigInteger bigInty)
		{
			ECPoint publicKey = SM2Algorithm.curve256.createPoint(bigIntxA, bigInty);
			byte[] rBytes = ByteUtils.subByteArray(sign, 0, sign.Length / 2);
			byte[] sBytes = ByteUtils.subByteArray(sign, rBytes.Length, sign.Length - rBytes.Length);
			BigInteger r = new BigInteger(1, rBytes);
			if (!SM2Algorithm.checkValidateK(r))
			{
				return false;
			}
			BigInteger s = new BigInteger(1, sBytes);
			if (!SM2Algorithm.checkValidateK(s))
			{
				return false;
			}
			SM3Digest digest = new SM3Digest();
			byte[] z = SM2Algorithm.sm2GetZ(SM2Algorithm.USER_ID, publicKey);
			digest.update(z, 0, z.Length);
			digest.update(source, 0, source.Length);
			byte[] hash = new byte[32];
			digest.doFinal(hash, 0);
			BigInteger e = new BigInteger(1, hash);
			BigInteger t = r.add(s).mod(SM2Algorithm.FieldOrder);
			if (t.equals(BigInteger.ZERO))
			{
				return false;
			}
			ECPoint point = SM2Algorithm.g256.multiply(s);
			point = point.add(publicKey.multiply(t));
			BigInteger x = point.getX().toBigInteger();
			BigInteger expected = e.add(x).mod(SM2Algorithm.FieldOrder);
			return r.equals(expected);
		}

		/// <summary>
		/// All members are static; an instance holds no state.
		/// </summary>
		public SM2Algorithm()
		{
		}

		/// <summary>
		/// Takes the first 32 bytes of the encoded public key as x and the next 32 as y.
		/// </summary>
		public static byte[] encrypt(SM2PublicKey pbk, byte[] data)
		{
			string keyHex = Hex.encode(pbk.getEncoded());
			string pbkX = keyHex.Substring(0, 64);
			string pbkY = keyHex.Substring(64, 64);
			return SM2Algorithm.encrypt(pbkX, pbkY, data);
		}

		/// <summary>
		/// The encoded private key bytes, as hex, are read as the scalar d.
		/// </summary>
		public static byte[] decrypt(SM2PrivateKey pvk, byte[] cipher)
		{
			string pvkHex = Hex.encode(pvk.getEncoded());
			return SM2Algorithm.decrypt(pvkHex, cipher);
		}

		public static byte[] sign(byte[] data, SM2PrivateKey pvk)
		{
			return SM2Algorithm.sign(data, pvk.getPvkHex());
		}

		/// <summary>
		/// The signature must be the DER form produced by sign, not the raw r | s form.
		/// </summary>
		public static bool verify(byte[] data, byte[] signData, SM2PublicKey pbk)
		{
			return SM2Algorithm.verify(data, signData, pbk.getPbkxHex(), pbk.getPbkyHex());
		}
	}
}
