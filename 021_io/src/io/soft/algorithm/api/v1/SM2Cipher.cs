/*
 * Encrypts and decrypts single byte arrays with SM2 keys by hex-encoding the keys and calling
 * SM2Algorithm. Every other operation this cipher exposes, including IV, AAD, stream and file,
 * throws AlgorithmCallingException.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using io.soft.algorithm.exception;
using io.soft.algorithm.util;

namespace io.soft.algorithm.api.v1
{
    internal sealed class SM2Cipher : Cipher {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal SM2Cipher() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Cipher setIv(byte[] iv) {
            string str = "Can not support set iv with SM2.";
            throw new AlgorithmCallingException(str);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Cipher setAad(byte[] aad) {
            string str = "Can not support set aad with SM2.";
            throw new AlgorithmCallingException(str);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encrypt(byte[] publicKey, byte[] data) {
            Checker.check(publicKey != null, "Illegal Argument: SM2 public key can not be null.", new object[0]);
            // The public key must be exactly 64 bytes, which become 128 hex characters split into
            // two 32-byte halves below.
            Checker.check(publicKey.Length == 64, "Illegal Argument: the size of SM2 public key must be 64 bytes.", new object[0]);
            Checker.check(data != null, "Illegal Argument: the data length used for SM2 encryption can not be null.", new object[0]);
            Checker.check(data.Length != 0, "Illegal Argument: the data length used for encryption must be greater than zero byte.", new object[0]);
            string str = Hex.encode(publicKey);
            try {
                // Substring(0, 64) is the hex of bytes 0–31 and Substring(64, 64) is the hex of
                // bytes 32–63.
                return io.soft.algorithm.crypto.asymmetric.SM2Algorithm.encrypt(str.Substring(0, 64), str.Substring(64, 64), data);
            }
            catch (AlgorithmCallingException) {
            }
            string message = "Failed to encrypt data using SM2 public key.";
            throw new AlgorithmCallingException(message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decrypt(byte[] privateKey, byte[] data) {
            Checker.check(privateKey != null, "Illegal Argument: sm2 private key cannot be NULL.", new object[0]);
            // Only a 32-byte private key is accepted, and it is passed on as 64 hex characters.
            Checker.check(privateKey.Length == 32, "Illegal Argument: SM2 private key error, must be 32 bytes.", new object[0]);
            Checker.check(data != null, "Illegal Argument: the data for sm2 decrypt  cannot be NULL.", new object[0]);
            // Data shorter than 96 bytes is rejected before decryption is attempted.
            Checker.check(data.Length >= 96, "Illegal Argument: the length of sm2 decrypt data must be more than 95 byte.", new object[0]);
            try {
                return io.soft.algorithm.crypto.asymmetric.SM2Algorithm.decrypt(Hex.encode(privateKey), data);
            }
            catch (Exception e) {
                string str = "Failed to decrypt data using SM2 private key.";
                throw new AlgorithmCallingException(str, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void encrypt(byte[] publicKey, java.io.InputStream inStream, java.io.OutputStream outStream) {
            // Streaming is not offered for SM2, so this always throws without touching either
            // stream.
            string str = "SM2 cipher does not support streaming data.";
            throw new AlgorithmCallingException(str);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void decrypt(byte[] privateKey, java.io.InputStream inStream, java.io.OutputStream outStream) {
            string str = "SM2 cipher does not support streaming data.";
            throw new AlgorithmCallingException(str);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void encrypt(byte[] publicKey, java.io.File inFile, java.io.File outFile) {
            string str = "SM2 cipher does not support file data.";
            throw new AlgorithmCallingException(str);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void decrypt(byte[] privateKey, java.io.File inFile, java.io.File outFile) {
            string str = "SM2 cipher does not support file data.";
            throw new AlgorithmCallingException(str);
        }
    }
}
