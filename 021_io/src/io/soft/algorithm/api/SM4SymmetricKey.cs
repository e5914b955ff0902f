using System.Runtime.CompilerServices;
using io.soft.algorithm.api;
using io.soft.algorithm.exception;
using io.soft.algorithm.util;
using java.lang;
using java.security;

namespace io.soft.algorithm.api{
    internal sealed class
    SM4SymmetricKey : io.soft.algorithm.api.SymmetricKey
    {
        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 155, 106 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SM4SymmetricKey(io.soft.algorithm.api.SymmetricAlg a, byte[] b):base((io.soft.algorithm.api.SymmetricAlg) a, (byte[]) b)
        {
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 160, 119, 113 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptECB(byte[] a, io.soft.algorithm.api.Padding b)
        {
            global::io.soft.algorithm.util.Checker.check(b == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher c = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.EcbInstance, b);
            return c.encrypt(this.keyValue, a);
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 167, 119, 113 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptECB(byte[] a, io.soft.algorithm.api.Padding b)
        {
            global::io.soft.algorithm.util.Checker.check(b == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher c = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.EcbInstance, b);
            return c.decrypt(this.keyValue, a);
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 174, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptCBC(byte[] a, byte[] b, io.soft.algorithm.api.Padding c)
        {
            global::io.soft.algorithm.util.Checker.check(c == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher d = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CbcInstance, c);
            d.setIv(b);
            return d.encrypt(this.keyValue, a);
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 182, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptCBC(byte[] a, byte[] b, io.soft.algorithm.api.Padding c)
        {
            global::io.soft.algorithm.util.Checker.check(c == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher d = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CbcInstance, c);
            d.setIv(b);
            return d.decrypt(this.keyValue, a);
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 190, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptOFB(byte[] a, byte[] b, io.soft.algorithm.api.Padding c)
        {
            global::io.soft.algorithm.util.Checker.check(c == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher d = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.OfbInstance, c);
            d.setIv(b);
            return d.encrypt(this.keyValue, a);
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 6, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptOFB(byte[] a, byte[] b, io.soft.algorithm.api.Padding c)
        {
            global::io.soft.algorithm.util.Checker.check(c == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher d = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.OfbInstance, c);
            d.setIv(b);
            return d.decrypt(this.keyValue, a);
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 14, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptCFB(byte[] a, byte[] b, io.soft.algorithm.api.Padding c)
        {
            global::io.soft.algorithm.util.Checker.check(c == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher d = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CfbInstance, c);
            d.setIv(b);
            return d.encrypt(this.keyValue, a);
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 22, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptCFB(byte[] a, byte[] b, io.soft.algorithm.api.Padding c)
        {
            global::io.soft.algorithm.util.Checker.check(c == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher d = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CfbInstance, c);
            d.setIv(b);
            return d.decrypt(this.keyValue, a);
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 30, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptCTR(byte[] a, byte[] b, io.soft.algorithm.api.Padding c)
        {
            global::io.soft.algorithm.util.Checker.check(c == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher d = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CtrInstance, c);
            d.setIv(b);
            return d.encrypt(this.keyValue, a);
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 38, 119, 113, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptCTR(byte[] a, byte[] b, io.soft.algorithm.api.Padding c)
        {
            global::io.soft.algorithm.util.Checker.check(c == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher d = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CtrInstance, c);
            d.setIv(b);
            return d.decrypt(this.keyValue, a);
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 46, 119, 113, 110 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptCTR(byte[] a, io.soft.algorithm.api.Padding b)
        {
            global::io.soft.algorithm.util.Checker.check(b == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher c = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CtrInstance, b);
            c.setIv((byte[]) new byte[]{(byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255)});
            return c.encrypt(this.keyValue, a);
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 54, 119, 113, 110 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptCTR(byte[] a, io.soft.algorithm.api.Padding b)
        {
            global::io.soft.algorithm.util.Checker.check(b == null?0 != 0 :1 != 0, "Illegal argument `padding`: padding must not be null.", new object[]{});
            global::io.soft.algorithm.api.v1.Cipher c = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.CtrInstance, b);
            c.setIv((byte[]) new byte[]{(byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255), (byte)(0 & 255)});
            return c.decrypt(this.keyValue, a);
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 62, 117, 104, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptGCM(byte[] a, byte[] b, byte[] c)
        {
            global::io.soft.algorithm.api.v1.Cipher d = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.GcmInstance, global::io.soft.algorithm.api.Padding.NoPaddingInstance);
            d.setIv(b);
            d.setAad(c);
            return d.encrypt(this.keyValue, a);
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 70, 117, 104, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptGCM(byte[] a, byte[] b, byte[] c)
        {
            global::io.soft.algorithm.api.v1.Cipher d = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.GcmInstance, global::io.soft.algorithm.api.Padding.NoPaddingInstance);
            d.setIv(b);
            d.setAad(c);
            return d.decrypt(this.keyValue, a);
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 78, 117, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] encryptGCM(byte[] a, byte[] b)
        {
            global::io.soft.algorithm.api.v1.Cipher c = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.GcmInstance, global::io.soft.algorithm.api.Padding.NoPaddingInstance);
            c.setIv(b);
            return c.encrypt(this.keyValue, a);
        }
        
        [IKVM.Attributes.LineNumberTable(new byte[] { 85, 117, 104 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] decryptGCM(byte[] a, byte[] b)
        {
            global::io.soft.algorithm.api.v1.Cipher c = io.soft.algorithm.api.v1.Cipher.getInstance(global::io.soft.algorithm.api.v1.Algorithm.Sm4Instance, global::io.soft.algorithm.api.v1.Mode.GcmInstance, global::io.soft.algorithm.api.Padding.NoPaddingInstance);
            c.setIv(b);
            return c.decrypt(this.keyValue, a);
        }
    }
}
