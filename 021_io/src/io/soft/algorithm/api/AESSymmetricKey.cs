/*
 * Encrypts and decrypts byte arrays with AES under the key bytes held by the SymmetricKey base,
 * with one method for each block mode and direction. Every method follows the same sequence. It
 * asks Cipher.getInstance for an AES cipher in the chosen mode, gives it an IV and, for GCM,
 * additional authenticated data, then passes keyValue and the data to encrypt or decrypt and
 * returns the resulting array. The caller chooses the padding for ECB, CBC, OFB, CFB and CTR, and
 * it is checked for null, while GCM always uses no padding. The CTR overloads without an IV start
 * from a zero-filled 16-byte IV.
 */
using IKVM.Attributes;
using io.soft.algorithm.api.v1;
using io.soft.algorithm.util;
#pragma warning disable CS0626
namespace io.soft.algorithm.api
{
    /// <summary>
    /// Implements SymmetricKey for AES. The alg argument is only forwarded to the base constructor,
    /// and every method here selects AES through Algorithm.AesInstance regardless of it.
    /// </summary>
    public class AESSymmetricKey : SymmetricKey
    {
        
        /// <summary>
        /// The key bytes and alg go to the base as given, and this constructor adds no check on key
        /// length or on which algorithm alg names.
        /// </summary>
        [LineNumberTable(new byte[] { 159, 155, 106 })]
        public AESSymmetricKey(SymmetricAlg alg, byte[] value)
            : base(alg, value)
        {
        }


        [LineNumberTable(new byte[] { 159, 160, 119, 113 })]
        public override byte[] encryptECB(byte[] data, Padding padding)
        {
            // The padding check runs before getInstance is called, so a null padding is reported
            // through Checker.check with this message rather than being handed to Cipher.
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.EcbInstance, padding);
            // ECB takes no IV, so the cipher goes straight from getInstance to encrypt, using the
            // keyValue inherited from SymmetricKey.
            return cipher.encrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 159, 167, 119, 113 })]
        public override byte[] decryptECB(byte[] data, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.EcbInstance, padding);
            return cipher.decrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 159, 174, 119, 113, 104 })]
        public override byte[] encryptCBC(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.CbcInstance, padding);
            // The caller's IV is set on the cipher before encrypt runs, and this class passes it
            // through without checking its length. The same set-then-run order is used in every
            // IV-taking method below.
            cipher.setIv(iv);
            return cipher.encrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 159, 182, 119, 113, 104 })]
        public override byte[] decryptCBC(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.CbcInstance, padding);
            cipher.setIv(iv);
            // Decryption reverses encryptCBC only when it is given the same IV and padding,
            // because the cipher is configured solely from these arguments and keyValue.
            return cipher.decrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 159, 190, 119, 113, 104 })]
        public override byte[] encryptOFB(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.OfbInstance, padding);
            cipher.setIv(iv);
            return cipher.encrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 6, 119, 113, 104 })]
        public override byte[] decryptOFB(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.OfbInstance, padding);
            cipher.setIv(iv);
            return cipher.decrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 14, 119, 113, 104 })]
        public override byte[] encryptCFB(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.CfbInstance, padding);
            cipher.setIv(iv);
            return cipher.encrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 22, 119, 113, 104 })]
        public override byte[] decryptCFB(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.CfbInstance, padding);
            cipher.setIv(iv);
            return cipher.decrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 30, 119, 113, 104 })]
        public override byte[] encryptCTR(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.CtrInstance, padding);
            cipher.setIv(iv);
            return cipher.encrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 38, 119, 113, 104 })]
        public override byte[] decryptCTR(byte[] data, byte[] iv, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.CtrInstance, padding);
            cipher.setIv(iv);
            return cipher.decrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 46, 119, 113, 110 })]
        public override byte[] encryptCTR(byte[] data, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.CtrInstance, padding);
            // Without a caller IV, the starting counter is a new zero-filled array of 16 bytes,
            // the AES block size. As a result, encryptCTR(data, padding) and decryptCTR(data,
            // padding) use identical starting counters under the same key and padding, and each
            // undoes the other.
            cipher.setIv(new byte[16]);
            return cipher.encrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 54, 119, 113, 110 })]
        public override byte[] decryptCTR(byte[] data, Padding padding)
        {
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.");
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.CtrInstance, padding);
            cipher.setIv(new byte[16]);
            return cipher.decrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 62, 117, 104, 104 })]
        public override byte[] encryptGCM(byte[] data, byte[] iv, byte[] aad)
        {
            // GCM takes no caller padding: the cipher is always built with
            // Padding.NoPaddingInstance, which is why this overload has neither a padding
            // parameter nor a null check.
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.GcmInstance, Padding.NoPaddingInstance);
            cipher.setIv(iv);
            // The AAD is set after the IV and before encrypt, and decryptGCM must receive the same
            // iv and aad to reverse this call.
            cipher.setAad(aad);
            return cipher.encrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 70, 117, 104, 104 })]
        public override byte[] decryptGCM(byte[] data, byte[] iv, byte[] aad)
        {
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.GcmInstance, Padding.NoPaddingInstance);
            cipher.setIv(iv);
            cipher.setAad(aad);
            return cipher.decrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 78, 117, 104 })]
        public override byte[] encryptGCM(byte[] data, byte[] iv)
        {
            // This overload sets only the IV and never calls setAad, so its output pairs with the
            // two-argument decryptGCM rather than the three-argument one.
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.GcmInstance, Padding.NoPaddingInstance);
            cipher.setIv(iv);
            return cipher.encrypt(keyValue, data);
        }

        [LineNumberTable(new byte[] { 85, 117, 104 })]
        public override byte[] decryptGCM(byte[] data, byte[] iv)
        {
            var cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.AesInstance, Mode.GcmInstance, Padding.NoPaddingInstance);
            cipher.setIv(iv);
            return cipher.decrypt(keyValue, data);
        }
    }
}
