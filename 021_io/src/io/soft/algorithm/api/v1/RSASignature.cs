/*
 * Signs and verifies data with RSA keys. The constructor picks the message digest once from the
 * hash algorithm, and every later call reuses it. Byte-array signing decodes a PKCS#8 private key
 * into CRT parameters and runs a digest signer, while verification parses the public key into
 * modulus and exponent. With the NONE algorithm, both sides instead pass the raw data through
 * RSACipher with PKCS#1 padding. The stream overloads hash the input and hand the digest to the
 * byte-array overloads, and the file overloads check the path, open it and delegate to the stream
 * overloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;

namespace io.soft.algorithm.api.v1
{
    
    internal sealed class RSASignature : Signature {
        /// <summary>
        /// Chosen by the constructor and shared by every RSADigestSigner that sign and verify build
        /// on this instance.
        /// </summary>
        private io.soft.algorithm.crypto.Digest digest;
        private Algorithm alg;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RSASignature(Algorithm algorithm) {
            // The null check runs before ordinal() is called, so a null algorithm gets a readable
            // message instead of a null dereference.
            if (algorithm == null) {
                string str = "the algorithm for RSA signature can not be null.";
                throw new io.soft.algorithm.exception.AlgorithmCallingException(str);
            }
            alg = algorithm;
            // The map turns the enum ordinal into a case number, and any ordinal without a case
            // reaches default and throws, so a constructed instance always has a digest.
            switch (RSASignatureAlgorithmMap.ordinalMap[algorithm.ordinal()]) {
                case 1:
                    digest = new io.soft.algorithm.crypto.digests.NullDigest();
                    break;
                case 2:
                    digest = new io.soft.algorithm.crypto.digests.SHA1Digest();
                    break;
                case 3:
                    digest = new io.soft.algorithm.crypto.digests.SHA224Digest();
                    break;
                case 4:
                    digest = new io.soft.algorithm.crypto.digests.SHA256Digest();
                    break;
                case 5:
                    digest = new io.soft.algorithm.crypto.digests.SHA384Digest();
                    break;
                case 6:
                    digest = new io.soft.algorithm.crypto.digests.SHA512Digest();
                    break;
                case 7:
                    digest = new io.soft.algorithm.crypto.digests.MD5Digest();
                    break;
                default:
                    // The message ends with the algorithm's string form, so the unsupported hash
                    // shows up in the error.
                    string message = new java.lang.StringBuilder().append("RSA signature does not support this algorithm hash:").append((object)algorithm).toString();
                    throw new io.soft.algorithm.exception.AlgorithmCallingException(message);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] sign(byte[] privateKey, byte[] data) {
            // Each null check comes before the matching Length check, which would otherwise
            // dereference null.
            io.soft.algorithm.util.Checker.check(data != null, "the data can not be null.", new object[0]);
            io.soft.algorithm.util.Checker.check(data.Length != 0, "the length of data must be more than 0 byte.", new object[0]);
            io.soft.algorithm.util.Checker.check(privateKey != null, "private key must not be null.", new object[0]);
            io.soft.algorithm.util.Checker.check(privateKey.Length != 0, "the private key for RSA signature must be more than 0 byte.", new object[0]);
            java.security.spec.PKCS8EncodedKeySpec pKCS8EncodedKeySpec = new java.security.spec.PKCS8EncodedKeySpec(privateKey);
            java.security.KeyFactory keyFactory;
            java.security.interfaces.RSAPrivateKey privateKey2;
            // Failures from getInstance or generatePrivate are wrapped with their cause; the casts
            // below sit outside this try.
            try {
                keyFactory = java.security.KeyFactory.getInstance("RSA");
                privateKey2 = (java.security.interfaces.RSAPrivateKey)keyFactory.generatePrivate(pKCS8EncodedKeySpec);
            }
            catch (Exception ex) {
                string str = "Invalid RSA private key";
                throw new io.soft.algorithm.exception.AlgorithmCallingException(str, ex);
            }
            // This cast requires the PKCS#8 key to be an RSAPrivateCrtKey, and a key that is not
            // one fails here rather than in the catch above.
            java.security.interfaces.RSAPrivateCrtKey rsa = (java.security.interfaces.RSAPrivateCrtKey)privateKey2;
            java.math.BigInteger primeP = rsa.getPrimeP();
            java.math.BigInteger primeQ = rsa.getPrimeQ();
            java.math.BigInteger primeExponentP = rsa.getPrimeExponentP();
            java.math.BigInteger primeExponentQ = rsa.getPrimeExponentQ();
            java.math.BigInteger crtCoefficient = rsa.getCrtCoefficient();
            java.math.BigInteger privateExponent = privateKey2.getPrivateExponent();
            java.math.BigInteger publicExponent = rsa.getPublicExponent();
            java.math.BigInteger modulus = ((java.security.interfaces.RSAKey)rsa).getModulus();
            // Every CRT component is copied into the signer's own parameter type, so the signing
            // below does not use the platform key object.
            io.soft.algorithm.crypto.@params.RSAPrivateCrtKeyParameters privateKeyParameters = new io.soft.algorithm.crypto.@params.RSAPrivateCrtKeyParameters(modulus, publicExponent, privateExponent, primeP, primeQ, primeExponentP, primeExponentQ, crtCoefficient);
            // For any hash other than NONE, the data is digested and signed, and the signature has
            // to fill the full key size.
            if (alg != Algorithm.NoneInstance) {
                io.soft.algorithm.crypto.signers.RSADigestSigner rSADigestSigner = new io.soft.algorithm.crypto.signers.RSADigestSigner(digest);
                rSADigestSigner.init(true, privateKeyParameters);
                rSADigestSigner.update(data, 0, data.Length);
                byte[] bArr = rSADigestSigner.generateSignature();
                // The signature length must equal the modulus size in bytes. For example, a
                // 2048-bit modulus gives 2048 / 8 = 256 bytes, and any other length fails the
                // check.
                io.soft.algorithm.util.Checker.check(bArr.Length == modulus.bitLength() / 8, "RSA sign failed.The length of sign is not consistent with key length.", new object[0]);
                return bArr;
            }
            // With NONE there is no digest, so the raw data is padded and raised to the private
            // exponent through RSACipher.
            RSACipher rSACipher = new RSACipher(RSAPadding.PKCS1PaddingValue);
            return rSACipher.encryptWithVK(privateKey, data, modulus, privateExponent);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool verify(byte[] publicKey, byte[] data, byte[] sign) {
            io.soft.algorithm.util.Checker.check(sign != null, "the sign can not be null.", new object[0]);
            io.soft.algorithm.util.Checker.check(sign.Length != 0, "the length of sign must be more than 0 byte.", new object[0]);
            io.soft.algorithm.util.Checker.check(data != null, "the data can not be null.", new object[0]);
            io.soft.algorithm.util.Checker.check(data.Length != 0, "the length of data must be more than 0 byte.", new object[0]);
            io.soft.algorithm.util.Checker.check(publicKey != null, "public key must not be null.", new object[0]);
            io.soft.algorithm.util.Checker.check(publicKey.Length != 0, "the public key for RSA signature must be more than 0 byte.", new object[0]);
            // The parsed list holds the modulus bytes at index 0 and the public exponent bytes at
            // index 1.
            java.util.List parsePublicKey = AlgorithmHelper.parsePublicKey(publicKey);
            byte[] modulusBytes = (byte[])parsePublicKey.get(0);
            byte[] pubEx = (byte[])parsePublicKey.get(1);
            // Sign 1 reads the bytes as a positive magnitude, so a leading byte such as 0x80 means
            // 128 and not a negative number.
            java.math.BigInteger modulus = new java.math.BigInteger(1, modulusBytes);
            java.math.BigInteger publicExponent = new java.math.BigInteger(1, pubEx);
            io.soft.algorithm.crypto.@params.RSAKeyParameters rSAKeyParameters = new io.soft.algorithm.crypto.@params.RSAKeyParameters(false, modulus, publicExponent);
            io.soft.algorithm.crypto.signers.RSADigestSigner rSADigestSigner;
            // The digest path mirrors sign: the same digest is fed the data, and the signer checks
            // the signature against it.
            if (alg != Algorithm.NoneInstance) {
                rSADigestSigner = new io.soft.algorithm.crypto.signers.RSADigestSigner(digest);
                rSADigestSigner.init(false, rSAKeyParameters);
                rSADigestSigner.update(data, 0, data.Length);
                return rSADigestSigner.verifySignature(sign);
            }
            // For NONE, the signature is opened with the public key, and the recovered bytes must
            // equal the data exactly, including in length, for the result to be true.
            RSACipher rSACipher = new RSACipher(RSAPadding.PKCS1PaddingValue);
            byte[] rbuf = rSACipher.decryptWithPK(publicKey, sign, rSAKeyParameters);
            if (io.soft.algorithm.util.Arrays.areEqual(rbuf, data)) {
                return true;
            }
            return false;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] sign(byte[] privateKey, java.io.InputStream data) {
            // A stream can only be signed after digesting it, and NONE has no digest, so it is
            // refused before any reading happens.
            io.soft.algorithm.util.Checker.check(alg != Algorithm.NoneInstance, "RSA signature does not support digest streaming data when the algorithm is NONE.", new object[0]);
            MessageDigest messageDigest = MessageDigest.getInstance(alg);
            // The byte-array overload runs this digest through the digest signer again. A
            // signature made here therefore verifies through the stream or file verify, or through
            // the byte verify given the same precomputed digest.
            return sign(privateKey, messageDigest.digest(data));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool verify(byte[] publicKey, java.io.InputStream data, byte[] sign) {
            io.soft.algorithm.util.Checker.check(alg != Algorithm.NoneInstance, "RSA signature does not support digest streaming data when the algorithm is NONE.", new object[0]);
            MessageDigest messageDigest = MessageDigest.getInstance(alg);
            // This is the counterpart of the stream sign: it digests first, then verifies as if
            // the digest were the data.
            return verify(publicKey, messageDigest.digest(data), sign);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] sign(byte[] privateKey, java.io.File file) {
            io.soft.algorithm.util.Checker.check(alg != Algorithm.NoneInstance, "RSA signature does not support digest streaming data when the algorithm is NONE.", new object[0]);
            // The path is checked before it is opened, so a missing path, a directory or an
            // unreadable file each gets a message naming the path.
            io.soft.algorithm.util.Checker.check(file.exists(), "Path: %s is not exists.", new object[]{
                file
            });
            io.soft.algorithm.util.Checker.check(file.isFile(), "Not Found file.Excepted file,actual directory. Path: %s", new object[]{
                file
            });
            io.soft.algorithm.util.Checker.check(file.canRead(), "Path: %s can not be read.", new object[]{
                file
            });
            java.io.FileInputStream inputStream = null;
            try {
                inputStream = new java.io.FileInputStream(file);
                byte[] signature = sign(privateKey, (java.io.InputStream)inputStream);
                return signature;
            }
            catch (java.io.FileNotFoundException e3) {
                // If the open fails although the path still exists as a regular file, access is
                // reported as the cause; otherwise the failure is reported as a missing file with
                // the original exception attached.
                io.soft.algorithm.util.Checker.check(!(file.exists() && file.isFile()), "Unauthorized access.", new object[0]);
                string str = "Not Found file.";
                throw new io.soft.algorithm.exception.AlgorithmCallingException(str, e3);
            }
            finally {
                // Close errors are swallowed so that they cannot replace the returned signature or
                // the exception already in flight.
                if (inputStream != null) {
                    try {
                        inputStream.close();
                    }
                    catch (Exception) {
                    }
                }
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool verify(byte[] publicKey, java.io.File file, byte[] sign) {
            // The checks and their order match the file sign: no NONE algorithm, then exists, is a
            // file, and readable.
            io.soft.algorithm.util.Checker.check(alg != Algorithm.NoneInstance, "RSA signature does not support digest streaming data when the algorithm is NONE.", new object[0]);
            io.soft.algorithm.util.Checker.check(file.exists(), "Path: %s is not exists.", new object[]{
                file
            });
            io.soft.algorithm.util.Checker.check(file.isFile(), "Not Found file.Excepted file,actual directory. Path: %s", new object[]{
                file
            });
            io.soft.algorithm.util.Checker.check(file.canRead(), "Path: %s can not be read.", new object[]{
                file
            });
            java.io.FileInputStream inputStream = null;
            try {
                inputStream = new java.io.FileInputStream(file);
                bool result = verify(publicKey, (java.io.InputStream)inputStream, sign);
                return result;
            }
            catch (java.io.FileNotFoundException e3) {
                // This is the same split as in the file sign: a regular file that could not be
                // opened is reported as an access problem, and anything else as not found.
                io.soft.algorithm.util.Checker.check(!(file.isFile() && file.exists()), "Unauthorized access.", new object[0]);
                string str = "Not Found file.";
                throw new io.soft.algorithm.exception.AlgorithmCallingException(str, e3);
            }
            finally {
                // As in the file sign, a failed close is ignored so that the verification result
                // or the original error is kept.
                if (inputStream != null) {
                    try {
                        inputStream.close();
                    }
                    catch (Exception) {
                    }
                }
            }
        }
    }
}
