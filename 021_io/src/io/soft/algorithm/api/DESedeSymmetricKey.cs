/*
 * Encrypts and decrypts byte arrays with Triple DES under the inherited keyValue, offering the
 * same set of methods as the AES key class. Each supported call gets a DESede cipher from
 * Cipher.getInstance for the requested mode and padding, sets the caller's IV where the mode takes
 * one, and returns the output of encrypt or decrypt run with keyValue. ECB, CBC, OFB, CFB and CTR
 * are supported, and a null padding is checked before any cipher is requested. The CTR overloads
 * without an IV start from an 8-byte zero-filled IV, and every GCM overload throws
 * AlgorithmCallingException without requesting a cipher.
 */
using IKVM.Attributes;
using io.soft.algorithm.api.v1;
using io.soft.algorithm.exception;
using io.soft.algorithm.util;
#pragma warning disable CS0626
namespace io.soft.algorithm.api
{
    /// <summary>
    /// Implements SymmetricKey for Triple DES. The alg argument is only forwarded to the base, and
    /// the algorithm used is always Algorithm.DesedeInstance.
    /// </summary>
    public class DESedeSymmetricKey : SymmetricKey
    {
        
        /// <summary>
        /// No key length check is made here, and value is passed unchanged to the base constructor.
        /// </summary>
        [LineNumberTable(new byte[] { 159, 156, 106 })]
        public DESedeSymmetricKey(SymmetricAlg alg, byte[] value)
            : base(alg, value)
        {
        }


        [LineNumberTable(new byte[] { 159, 161, 119, 113 })]
        public override byte[] encryptECB(byte[] data, Padding padding)
        {
            // The null check comes first, so Checker.check sees a null padding before
            // Cipher.getInstance is ever called with it.
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.DesedeInstance, Mode.EcbInstance, padding);
            // ECB needs no IV, so encryption runs directly on the cipher returned by getInstance.
            return cipher.encrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 159, 168, 119, 113 })]
        public override byte[] decryptECB(byte[] data, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.DesedeInstance, Mode.EcbInstance, padding);
            return cipher.decrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 159, 175, 119, 113, 104 })]
        public override byte[] encryptCBC(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.DesedeInstance, Mode.CbcInstance, padding);
            // The IV is set before encrypt runs, and it must match the IV later given to
            // decryptCBC for the data to come back.
            cipher.setIv(iv);
            return cipher.encrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 159, 183, 119, 113, 104 })]
        public override byte[] decryptCBC(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.DesedeInstance, Mode.CbcInstance, padding);
            cipher.setIv(iv);
            return cipher.decrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 159, 191, 119, 113, 104 })]
        public override byte[] encryptOFB(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.DesedeInstance, Mode.OfbInstance, padding);
            // OFB follows the same set-IV-then-run order. Decryption reverses it only when
            // decryptOFB gets the same IV and padding.
            cipher.setIv(iv);
            return cipher.encrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 7, 119, 113, 104 })]
        public override byte[] decryptOFB(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.DesedeInstance, Mode.OfbInstance, padding);
            cipher.setIv(iv);
            return cipher.decrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 15, 119, 113, 104 })]
        public override byte[] encryptCFB(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.DesedeInstance, Mode.CfbInstance, padding);
            cipher.setIv(iv);
            return cipher.encrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 23, 119, 113, 104 })]
        public override byte[] decryptCFB(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.DesedeInstance, Mode.CfbInstance, padding);
            cipher.setIv(iv);
            return cipher.decrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 31, 119, 113, 104 })]
        public override byte[] encryptCTR(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.DesedeInstance, Mode.CtrInstance, padding);
            cipher.setIv(iv);
            return cipher.encrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 39, 119, 113, 104 })]
        public override byte[] decryptCTR(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.DesedeInstance, Mode.CtrInstance, padding);
            cipher.setIv(iv);
            return cipher.decrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 47, 119, 113, 109 })]
        public override byte[] encryptCTR(byte[] data, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.DesedeInstance, Mode.CtrInstance, padding);
            // The default counter is 8 zero bytes, the Triple DES block size, compared with 16 in
            // the AES class. The two no-IV CTR methods therefore start from the same counter and
            // reverse each other under one key and padding.
            cipher.setIv(new byte[8]);
            return cipher.encrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 55, 119, 113, 109 })]
        public override byte[] decryptCTR(byte[] data, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.DesedeInstance, Mode.CtrInstance, padding);
            cipher.setIv(new byte[8]);
            return cipher.decrypt(keyValue, data);
        }

        [LineNumberTable(113)]
        public override byte[] encryptGCM(byte[] data, byte[] iv, byte[] aad)
        {
            // GCM is rejected before data, iv or aad is read, so even null arguments produce this
            // exception rather than a different error.
            var msg = "3DES algorithm does not support GCM mode.";
            throw new AlgorithmCallingException(msg);
        }

        [LineNumberTable(118)]
        public override byte[] decryptGCM(byte[] data, byte[] iv, byte[] aad)
        {
            var msg = "3DES algorithm does not support GCM mode.";
            throw new AlgorithmCallingException(msg);
        }

        [LineNumberTable(123)]
        public override byte[] encryptGCM(byte[] data, byte[] iv)
        {
            var msg = "3DES algorithm does not support GCM mode.";
            // The overloads without aad throw the same exception, so leaving out the AAD still
            // does not reach a GCM cipher for Triple DES.
            throw new AlgorithmCallingException(msg);
        }

        [LineNumberTable(128)]
        public override byte[] decryptGCM(byte[] data, byte[] iv)
        {
            var msg = "3DES algorithm does not support GCM mode.";
            throw new AlgorithmCallingException(msg);
        }
    }
}
