/*
 * Implements the SM4 key type. Each encrypt or decrypt method asks
 * io.soft.algorithm.api.v1.Cipher.getInstance for a new cipher bound to SM4 and one block mode,
 * configures it, and runs it over the data with the key bytes held in the inherited keyValue
 * field. No cipher object is kept between calls, so the only state the methods share is the key
 * array set by the constructor. Within a call the order is fixed: choose the mode and padding, set
 * the IV (and for GCM the additional data), then encrypt or decrypt. Instances are built by
 * SymmetricKey.newInstance, which checks that an SM4 key is 16 bytes before constructing one.
 */
using System.Runtime.CompilerServices;
using io.soft.algorithm.api;
using io.soft.algorithm.exception;
using io.soft.algorithm.util;
using java.lang;
using java.security;

namespace io.soft.algorithm.api{
    /// <summary>
    /// Sealed internal SM4 key that overrides every abstract operation declared by SymmetricKey.
    /// Code outside the assembly sees it only as the SymmetricKey returned by the factory.
    /// </summary>
    internal sealed class
    SM4SymmetricKey : io.soft.algorithm.api.SymmetricKey
    {
        /// <summary>
        /// Passes the algorithm and key bytes to the base constructor, which stores the array
        /// reference without copying it. There is no length check here, so the 16-byte rule is kept
        /// only by SymmetricKey.newInstance.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 155, 106 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SM4SymmetricKey(io.soft.algorithm.api.SymmetricAlg alg, byte[] value):base(alg, value)
        {
        }
        
        /// <summary>
        /// ECB takes no IV, so the cipher is given only the mode and padding before the data is run
        /// through it with the stored key.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 160, 119, 113 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptECB(byte[] data, io.soft.algorithm.api.Padding padding)
        {
            // The condition passed to Checker.check is false exactly when padding is null. The
            // same guard opens every method here that takes a padding, while the GCM overloads
            // take none.
            global::io.soft.algorithm.util.Checker.check(padding == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            // A new cipher is requested on every call, so settings from one call never carry into
            // the next.
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.EcbInstance, padding);
            return cipher.encrypt(this.keyValue, data);
        }
        
        /// <summary>
        /// Reverses encryptECB; the same padding must be passed, since this cipher is configured
        /// only from the arguments of this call.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 167, 119, 113 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptECB(byte[] data, io.soft.algorithm.api.Padding padding)
        {
            global::io.soft.algorithm.util.Checker.check(padding == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.EcbInstance, padding);
            return cipher.decrypt(this.keyValue, data);
        }
        
        /// <summary>
        /// CBC encryption. The caller's IV is handed to Cipher.setIv as given, so any length or
        /// null rule on it is applied in Cipher, not here.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 174, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptCBC(byte[] data, byte[] iv, io.soft.algorithm.api.Padding padding)
        {
            global::io.soft.algorithm.util.Checker.check(padding == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CbcInstance, padding);
            // The IV is set before encrypt so the encryption runs with it; decryptCBC must be
            // given the same IV to recover the data.
            cipher.setIv(iv);
            return cipher.encrypt(this.keyValue, data);
        }
        
        /// <summary>
        /// Mirror of encryptCBC; it needs the IV and padding that were used for encryption.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 182, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptCBC(byte[] data, byte[] iv, io.soft.algorithm.api.Padding padding)
        {
            global::io.soft.algorithm.util.Checker.check(padding == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CbcInstance, padding);
            cipher.setIv(iv);
            return cipher.decrypt(this.keyValue, data);
        }
        
        /// <summary>
        /// OFB encryption, built in the same order as CBC: check padding, choose the mode, set the
        /// IV, then encrypt.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 190, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptOFB(byte[] data, byte[] iv, io.soft.algorithm.api.Padding padding)
        {
            global::io.soft.algorithm.util.Checker.check(padding == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.OfbInstance, padding);
            cipher.setIv(iv);
            return cipher.encrypt(this.keyValue, data);
        }
        
        /// <summary>
        /// Undoes encryptOFB; the IV and padding must match those used to encrypt.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 6, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptOFB(byte[] data, byte[] iv, io.soft.algorithm.api.Padding padding)
        {
            global::io.soft.algorithm.util.Checker.check(padding == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.OfbInstance, padding);
            cipher.setIv(iv);
            return cipher.decrypt(this.keyValue, data);
        }
        
        /// <summary>
        /// CFB encryption with a caller-supplied IV, following the same check, mode, IV, encrypt
        /// order.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 14, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptCFB(byte[] data, byte[] iv, io.soft.algorithm.api.Padding padding)
        {
            global::io.soft.algorithm.util.Checker.check(padding == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CfbInstance, padding);
            cipher.setIv(iv);
            return cipher.encrypt(this.keyValue, data);
        }
        
        /// <summary>
        /// Undoes encryptCFB when given the same IV and padding.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 22, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptCFB(byte[] data, byte[] iv, io.soft.algorithm.api.Padding padding)
        {
            global::io.soft.algorithm.util.Checker.check(padding == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CfbInstance, padding);
            cipher.setIv(iv);
            return cipher.decrypt(this.keyValue, data);
        }
        
        /// <summary>
        /// CTR encryption with a caller-supplied IV; the overload without an IV parameter uses a
        /// fixed IV instead.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 30, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptCTR(byte[] data, byte[] iv, io.soft.algorithm.api.Padding padding)
        {
            global::io.soft.algorithm.util.Checker.check(padding == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CtrInstance, padding);
            cipher.setIv(iv);
            return cipher.encrypt(this.keyValue, data);
        }
        
        /// <summary>
        /// Counterpart of the IV-taking encryptCTR; the IV must match the one used to encrypt.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 38, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptCTR(byte[] data, byte[] iv, io.soft.algorithm.api.Padding padding)
        {
            global::io.soft.algorithm.util.Checker.check(padding == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CtrInstance, padding);
            cipher.setIv(iv);
            return cipher.decrypt(this.keyValue, data);
        }
        
        /// <summary>
        /// CTR overload without an IV parameter. Apart from the fixed IV set below, it runs the
        /// same steps as the IV-taking overload.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 46, 119, 113, 110 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptCTR(byte[] data, io.soft.algorithm.api.Padding padding)
        {
            global::io.soft.algorithm.util.Checker.check(padding == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CtrInstance, padding);
            // Each element is (byte)(0 & 255), so the IV is 16 zero bytes, the same on every call.
            // Output from this overload therefore decrypts with the matching decryptCTR overload,
            // or with the IV-taking decryptCTR given 16 zero bytes.
            cipher.setIv(new byte[]{(byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255)});
            return cipher.encrypt(this.keyValue, data);
        }
        
        /// <summary>
        /// Decrypts data produced by the encryptCTR overload that takes no IV, using the same 16
        /// zero bytes as the IV.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 54, 119, 113, 110 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptCTR(byte[] data, io.soft.algorithm.api.Padding padding)
        {
            global::io.soft.algorithm.util.Checker.check(padding == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CtrInstance, padding);
            cipher.setIv(new byte[]{(byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255)});
            return cipher.decrypt(this.keyValue, data);
        }
        
        /// <summary>
        /// GCM encryption with additional data. There is no padding parameter and NoPaddingInstance
        /// is always requested, so unlike the other modes there is no padding check here.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 62, 117, 104, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptGCM(byte[] data, byte[] iv, byte[] aad)
        {
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.GcmInstance, global::io.soft.algorithm.api.Padding.NoPaddingInstance);
            cipher.setIv(iv);
            // The additional data is set after the IV and before encrypt. decryptGCM must be given
            // the same IV and additional data, since GCM authenticates both along with the data.
            cipher.setAad(aad);
            return cipher.encrypt(this.keyValue, data);
        }
        
        /// <summary>
        /// Counterpart of the three-argument encryptGCM; the IV and additional data must equal
        /// those used when encrypting.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 70, 117, 104, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptGCM(byte[] data, byte[] iv, byte[] aad)
        {
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.GcmInstance, global::io.soft.algorithm.api.Padding.NoPaddingInstance);
            cipher.setIv(iv);
            cipher.setAad(aad);
            return cipher.decrypt(this.keyValue, data);
        }
        
        /// <summary>
        /// GCM encryption without additional data; setAad is not called, unlike the three-argument
        /// overload.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 78, 117, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptGCM(byte[] data, byte[] iv)
        {
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.GcmInstance, global::io.soft.algorithm.api.Padding.NoPaddingInstance);
            cipher.setIv(iv);
            return cipher.encrypt(this.keyValue, data);
        }
        
        /// <summary>
        /// Counterpart of the two-argument encryptGCM. It also skips setAad, so it pairs with that
        /// overload.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(new byte[] { 85, 117, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptGCM(byte[] data, byte[] iv)
        {
            global::io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.GcmInstance, global::io.soft.algorithm.api.Padding.NoPaddingInstance);
            cipher.setIv(iv);
            return cipher.decrypt(this.keyValue, data);
        }
    }
}
