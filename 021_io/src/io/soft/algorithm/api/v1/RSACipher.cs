/*
 * Wraps an RSA block engine behind the Cipher interface for one-shot, in-memory byte-array
 * operations. The constructor picks the engine from the padding once. Each encrypt or decrypt call
 * then re-initialises that same engine with its own key and direction before calling processBlock,
 * so the engine holds whatever state the last call set. Public-key encryption takes an encoded
 * public key split into modulus and exponent. Decryption takes a PKCS#8 private key and builds CRT
 * parameters from it. The IV, AAD, stream and file variants are rejected with
 * AlgorithmCallingException.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using io.soft.algorithm.crypto;
using io.soft.algorithm.crypto.digests;
using io.soft.algorithm.crypto.engines;
using io.soft.algorithm.crypto.@params;
using io.soft.algorithm.crypto.paddings;
using io.soft.algorithm.exception;
using io.soft.algorithm.util;
using java.io;
using java.lang;
using java.math;
using java.security;
using java.security.interfaces;
using java.security.spec;
using java.util;

namespace io.soft.algorithm.api.v1
{
    [Modifiers(Modifiers.Super)]
    internal sealed class RSACipher : Cipher
    {
        /// <summary>
        /// Set once per instance in the constructor and never replaced. Every operation calls init
        /// on it again, so calls on one instance must not overlap.
        /// </summary>
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private readonly AsymmetricBlockCipher eng;

        [LineNumberTable(new byte[]
		{
			159, 174, 104, 159, 2, 107, 130, 112,
			130, 127, 2, 130, 159, 6
		})]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RSACipher(RSAPadding padding)
            : base()
        {
            // The padding's ordinal is translated through RsaPaddingOrdinalMap into a fixed case
            // number. Case 1 uses the bare RSA engine, case 2 wraps it in PKCS1Encoding, and case
            // 3 wraps it in OAEPEncoding with SHA-256 and SHA-1 digests. Any other value ends
            // construction with an exception that names the padding.
            switch (RsaPaddingOrdinalMap.OrdinalMap[padding.ordinal()])
            {
                case 1:
                    eng = new RSAEngine();
                    break;
                case 2:
                    eng = new PKCS1Encoding(new RSAEngine());
                    break;
                case 3:
                    eng = new OAEPEncoding(new RSAEngine(), new SHA256Digest(), new SHA1Digest(), new byte[10]);
                    break;
                default:
                    {
                        string message = new StringBuilder().append("RSA cipher does not support this padding:").append((object)padding)
                            .toString();
                        throw new AlgorithmCallingException(message);
                    }
            }
        }

        [LineNumberTable(50)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Cipher setIv(byte[] iv)
        {
            string message = "Can not support set iv with RSA.";
            throw new AlgorithmCallingException(message);
        }

        [LineNumberTable(55)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Cipher setAad(byte[] aad)
        {
            string message = "Can not support set aad with RSA.";
            throw new AlgorithmCallingException(message);
        }

        [LineNumberTable(new byte[]
		{
			11, 119, 119, 152, 103, 109, 109, 104,
			105, 107, 184, 191, 6, 2, 98, 141
		})]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encrypt(byte[] key, byte[] data)
        {
            // Null and empty inputs are screened here, before the key is parsed or the engine is
            // initialised.
            Checker.check(key != null, "Illegal Argument:  RSA public key cannot be NULL.", new object[0]);
            Checker.check(data != null, "Illegal Argument: the data for RSA encrypt  cannot be NULL.", new object[0]);
            Checker.check(data.Length != 0, "Illegal Argument: the data for RSA encrypt must be more than 0 byte.", new object[0]);
            // The code reads the parsed list by position: element 0 is used as the modulus and
            // element 1 as the public exponent.
            List list = AlgorithmHelper.parsePublicKey(key);
            byte[] modulusBytes = (byte[])list.get(0);
            byte[] exponentBytes = (byte[])list.get(1);
            // Signum 1 makes BigInteger read each array as an unsigned big-endian magnitude, so a
            // leading byte of 0x80 or more is not taken as a negative sign.
            BigInteger modulus = new BigInteger(1, modulusBytes);
            BigInteger publicExponent = new BigInteger(1, exponentBytes);
            RSAKeyParameters rsaKeyParameters = new RSAKeyParameters(false, modulus, publicExponent);
            // The key is wrapped with a fresh SecureRandom so that padding schemes needing random
            // bytes receive them. The true argument puts the shared engine into the encrypt
            // direction.
            eng.init(true, new ParametersWithRandom(rsaKeyParameters, new SecureRandom()));
            try
            {
                // No chunking is done: the whole input goes through a single processBlock call.
                byte[] result = eng.processBlock(data, 0, data.Length);
                return result;
            }
            catch (AlgorithmCallingException ex)
            {
                // Engine failures come back out as a new AlgorithmCallingException that wraps the
                // original.
                throw new AlgorithmCallingException(ex);
            }
        }

        /// <summary>
        /// Runs the engine in the encrypt direction with a private key built from the explicit
        /// modulus and private exponent. The key array is only null-checked. Unlike encrypt, no
        /// random source is attached to the parameters.
        /// </summary>
        [LineNumberTable(new byte[]
		{
			33, 119, 119, 120, 159, 7, 106, 173,
			191, 3, 2, 97, 140
		})]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] encryptWithVK(byte[] key, byte[] data, BigInteger modulus, BigInteger privateExponent)
        {
            Checker.check(key != null, "Illegal Argument 'key':  data cannot be NULL.", new object[0]);
            Checker.check(data != null, "Illegal Argument 'data': the data cannot be NULL.", new object[0]);
            Checker.check(data.Length != 0, "Illegal Argument 'data': the data must be more than 0 byte.", new object[0]);
            // Caps the input at the modulus byte length minus 1 minus 10. For a 2048-bit modulus,
            // (2048 + 7) / 8 = 256, so data may be at most 245 bytes. A 1024-bit modulus gives 128
            // and allows 117.
            Checker.check(data.Length <= (modulus.bitLength() + 7) / 8 - 1 - 10, "Illegal Argument 'data':Long data must be signed using the digest interface.", new object[0]);
            // The flag is true here, in contrast to the false used with the public key in encrypt.
            RSAKeyParameters keyParameter = new RSAKeyParameters(true, modulus, privateExponent);
            eng.init(true, keyParameter);
            try
            {
                byte[] result = eng.processBlock(data, 0, data.Length);
                return result;
            }
            catch (AlgorithmCallingException ex)
            {
                throw new AlgorithmCallingException(ex);
            }
        }

        /// <summary>
        /// Runs the engine in the decrypt direction with caller-supplied key parameters. The key
        /// array is only null-checked, and the key actually used is keyParameter.
        /// </summary>
        [LineNumberTable(new byte[]
		{
			50, 119, 119, 120, 159, 7, 173, 191,
			3, 2, 97, 145
		})]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] decryptWithPK(byte[] key, byte[] data, RSAKeyParameters keyParameter)
        {
            Checker.check(key != null, "Illegal Argument 'sign':  RSA private key cannot be NULL.", new object[0]);
            Checker.check(data != null, "Illegal Argument 'sign': the signatures cannot be NULL.", new object[0]);
            Checker.check(data.Length != 0, "Illegal Argument 'data': the signatures must be more than 0 byte.", new object[0]);
            // Input may be as long as the full modulus. A 2048-bit modulus allows up to 256 bytes,
            // since (2048 + 7) / 8 = 256.
            Checker.check(data.Length <= (keyParameter.getModulus().bitLength() + 7) / 8, "Illegal Argument 'sign':Long signatures must be verified using the digest interface.", new object[0]);
            eng.init(false, keyParameter);
            try
            {
                byte[] result = eng.processBlock(data, 0, data.Length);
                return result;
            }
            catch (AlgorithmCallingException ex)
            {
                // Engine failures are rethrown with this prefix, with the original exception kept
                // as the cause.
                string str = "RSA decrypt failed.Caused by:";
                throw new AlgorithmCallingException(str, ex);
            }
        }

        [LineNumberTable(new byte[]
        {
            67, 119, 119, 184, 135, 107, 191, 3,
            2, 97, 144, 103, 104, 104, 104, 104,
            104, 104, 104, 104, 119, 174, 191, 6,
            2, 98, 146
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decrypt(byte[] key, byte[] data)
        {
            Checker.check(key != null, "Illegal Argument 'key':  RSA private key cannot be NULL.", new object[0]);
            Checker.check(data != null, "Illegal Argument 'data': the data for RSA decrypt  cannot be NULL.", new object[0]);
            Checker.check(data.Length != 0, "Illegal Argument 'data': the data for RSA decrypt must be more than 0 byte.", new object[0]);
            // The key bytes are read as a PKCS#8-encoded private key. Any Java exception from the
            // RSA KeyFactory, including one from a malformed encoding, is reported only as an
            // invalid key.
            PKCS8EncodedKeySpec keySpec = new PKCS8EncodedKeySpec(key);
            RSAPrivateKey rSAPrivateKey;
            try
            {
                KeyFactory instance = KeyFactory.getInstance("RSA");
                rSAPrivateKey = (RSAPrivateKey)instance.generatePrivate(keySpec);
            }
            catch (global::java.lang.Exception)
            {
                throw new AlgorithmCallingException("Invalid RSA private key");
            }
            // The cast expects the parsed key to carry the CRT values (primes, prime exponents and
            // coefficient). A key without them fails here with a cast error rather than the
            // invalid-key message.
            RSAPrivateCrtKey rSAPrivateCrtKey = (RSAPrivateCrtKey)rSAPrivateKey;
            BigInteger primeP = rSAPrivateCrtKey.getPrimeP();
            BigInteger primeQ = rSAPrivateCrtKey.getPrimeQ();
            BigInteger primeExponentP = rSAPrivateCrtKey.getPrimeExponentP();
            BigInteger primeExponentQ = rSAPrivateCrtKey.getPrimeExponentQ();
            BigInteger crtCoefficient = rSAPrivateCrtKey.getCrtCoefficient();
            BigInteger privateExponent = rSAPrivateKey.getPrivateExponent();
            BigInteger publicExponent = rSAPrivateCrtKey.getPublicExponent();
            BigInteger modulus = rSAPrivateCrtKey.getModulus();
            // All eight values go into RSAPrivateCrtKeyParameters, so the engine receives the full
            // CRT key rather than only the modulus and private exponent.
            RSAPrivateCrtKeyParameters keyParameter = new RSAPrivateCrtKeyParameters(modulus, publicExponent, privateExponent, primeP, primeQ, primeExponentP, primeExponentQ, crtCoefficient);
            // The false argument selects the decrypt direction. The engine keeps this key until
            // the next call re-initialises it.
            eng.init(false, keyParameter);
            try
            {
                byte[] result = eng.processBlock(data, 0, data.Length);
                return result;
            }
            catch (AlgorithmCallingException ex)
            {
                string str = "RSA decrypt failed.Caused by:";
                throw new AlgorithmCallingException(str, ex);
            }
        }

        /// <summary>
        /// Like setIv and setAad, each streaming and file overload throws at once. Only the
        /// byte-array encrypt and decrypt methods do any work.
        /// </summary>
        [LineNumberTable(151)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void encrypt(byte[] key, InputStream dataIn, OutputStream dataOut)
        {
            string message = "RSA cipher does not support streaming data.";
            throw new AlgorithmCallingException(message);
        }

        [LineNumberTable(156)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void decrypt(byte[] key, InputStream dataIn, OutputStream dataOut)
        {
            string message = "RSA cipher does not support streaming data.";
            throw new AlgorithmCallingException(message);
        }

        [LineNumberTable(161)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void encrypt(byte[] key, File dataIn, File dataOut)
        {
            string message = "RSA cipher does not support file data.";
            throw new AlgorithmCallingException(message);
        }

        [LineNumberTable(166)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void decrypt(byte[] key, File dataIn, File dataOut)
        {
            string message = "RSA cipher does not support streaming data.";
            throw new AlgorithmCallingException(message);
        }
    }
}
