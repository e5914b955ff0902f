// Stands in for the shaded BouncyCastle-Java digests, engines, modes, paddings, encodings, MACs, signers
// and EC agreement classes the SDK (021) uses, each handing on to BouncyCastle.Cryptography.
using Org.BouncyCastle.Crypto;
using BcD = Org.BouncyCastle.Crypto.Digests;
using BcE = Org.BouncyCastle.Crypto.Engines;
using BcM = Org.BouncyCastle.Crypto.Modes;
using BcPad = Org.BouncyCastle.Crypto.Paddings;

namespace io.soft.algorithm.crypto.digests
{
    public abstract class DigestAdapter : java.lang.Object, Digest
    {
        internal readonly IDigest Inner;
        protected DigestAdapter(IDigest inner) { Inner = inner; }
        public string getAlgorithmName() => Inner.AlgorithmName;
        public int getDigestSize() => Inner.GetDigestSize();
        public void update(byte @in) => Inner.Update(@in);
        public void update(byte[] @in, int inOff, int len) => Shade.Run(() => Inner.BlockUpdate(@in, inOff, len));
        public int doFinal(byte[] @out, int outOff) => Shade.Run(() => Inner.DoFinal(@out, outOff));
        public void reset() => Inner.Reset();
    }
    public class MD5Digest : DigestAdapter { public MD5Digest() : base(new BcD.MD5Digest()) { } }
    public class SHA1Digest : DigestAdapter { public SHA1Digest() : base(new BcD.Sha1Digest()) { } }
    public class SHA224Digest : DigestAdapter { public SHA224Digest() : base(new BcD.Sha224Digest()) { } }
    public class SHA256Digest : DigestAdapter { public SHA256Digest() : base(new BcD.Sha256Digest()) { } }
    public class SHA384Digest : DigestAdapter { public SHA384Digest() : base(new BcD.Sha384Digest()) { } }
    public class SHA512Digest : DigestAdapter { public SHA512Digest() : base(new BcD.Sha512Digest()) { } }
    public class SM3Digest : DigestAdapter { public SM3Digest() : base(new BcD.SM3Digest()) { } }
    public class NullDigest : DigestAdapter { public NullDigest() : base(new BcD.NullDigest()) { } }
}

namespace io.soft.algorithm.crypto.engines
{
    /// <summary>
    /// There is no reset() here, unlike BouncyCastle-Java's BlockCipher.
    /// </summary>
    public class BlockCipherAdapter : java.lang.Object, BlockCipher
    {
        internal readonly IBlockCipher Inner;
        protected internal BlockCipherAdapter(IBlockCipher inner) { Inner = inner; }
        public void init(bool forEncryption, CipherParameters p) => Shade.Run(() => Inner.Init(forEncryption, Shade.Bc(p)));
        public string getAlgorithmName() => Inner.AlgorithmName;
        public int getBlockSize() => Inner.GetBlockSize();
        public int processBlock(byte[] @in, int inOff, byte[] @out, int outOff) => Shade.Run(() => Inner.ProcessBlock(@in, inOff, @out, outOff));
    }
    public class AESEngine : BlockCipherAdapter { public AESEngine() : base(new BcE.AesEngine()) { } }
    public class DESedeEngine : BlockCipherAdapter { public DESedeEngine() : base(new BcE.DesEdeEngine()) { } }

    public class AsymmetricAdapter : java.lang.Object, AsymmetricBlockCipher
    {
        internal readonly IAsymmetricBlockCipher Inner;
        protected AsymmetricAdapter(IAsymmetricBlockCipher inner) { Inner = inner; }
        public void init(bool forEncryption, CipherParameters p) => Shade.Run(() => Inner.Init(forEncryption, Shade.Bc(p)));
        public byte[] processBlock(byte[] @in, int inOff, int len) => Shade.Run(() => Inner.ProcessBlock(@in, inOff, len));
    }
    public class RSAEngine : AsymmetricAdapter { public RSAEngine() : base(new BcE.RsaEngine()) { } }
}

namespace io.soft.algorithm.crypto.paddings
{
    public class PKCS1Encoding : engines.AsymmetricAdapter { public PKCS1Encoding(AsymmetricBlockCipher c) : base(new Org.BouncyCastle.Crypto.Encodings.Pkcs1Encoding(Shade.Bc(c))) { } }
    public class OAEPEncoding : engines.AsymmetricAdapter
    {
        public OAEPEncoding(AsymmetricBlockCipher c, Digest hash, Digest mgf1Hash, byte[] encodingParams)
            : base(new Org.BouncyCastle.Crypto.Encodings.OaepEncoding(Shade.Bc(c), Shade.Bc(hash), Shade.Bc(mgf1Hash), encodingParams)) { }
    }
}

namespace io.soft.algorithm.crypto.modes
{
    public class CBCBlockCipher : engines.BlockCipherAdapter { public CBCBlockCipher(BlockCipher c) : base(new BcM.CbcBlockCipher(Shade.Bc(c))) { } }
    public class CFBBlockCipher : engines.BlockCipherAdapter { public CFBBlockCipher(BlockCipher c, int bitBlockSize) : base(new BcM.CfbBlockCipher(Shade.Bc(c), bitBlockSize)) { } }
    public class OFBBlockCipher : engines.BlockCipherAdapter { public OFBBlockCipher(BlockCipher c, int bitBlockSize) : base(new BcM.OfbBlockCipher(Shade.Bc(c), bitBlockSize)) { } }
    public class SICBlockCipher : engines.BlockCipherAdapter { public SICBlockCipher(BlockCipher c) : base(new BcM.SicBlockCipher(Shade.Bc(c))) { } }

    /// <summary>
    /// This interface declares only init, getOutputSize, processBytes and doFinal. The
    /// BouncyCastle-Java AEADBlockCipher also declares processAADBytes, getMac and reset, among
    /// others.
    /// </summary>
    public interface AEADBlockCipher
    {
        void init(bool forEncryption, CipherParameters p);
        int getOutputSize(int len);
        int processBytes(byte[] @in, int inOff, int len, byte[] @out, int outOff);
        int doFinal(byte[] @out, int outOff);
    }

    public class GCMBlockCipher : java.lang.Object, AEADBlockCipher
    {
        readonly BcM.GcmBlockCipher inner;
        public GCMBlockCipher(BlockCipher c) { inner = new BcM.GcmBlockCipher(Shade.Bc(c)); }
        public void init(bool forEncryption, CipherParameters p) => Shade.Run(() => inner.Init(forEncryption, Shade.Bc(p)));
        public int getOutputSize(int len) => inner.GetOutputSize(len);
        public int processBytes(byte[] @in, int inOff, int len, byte[] @out, int outOff) => Shade.Run(() => inner.ProcessBytes(@in, inOff, len, @out, outOff));
        public int doFinal(byte[] @out, int outOff) => Shade.Run(() => inner.DoFinal(@out, outOff));
    }
}

namespace io.soft.algorithm.crypto.paddings
{
    public interface BlockCipherPadding { BcPad.IBlockCipherPadding ToBc(); }
    public class PaddingAdapter : java.lang.Object, BlockCipherPadding
    {
        readonly BcPad.IBlockCipherPadding inner;
        protected PaddingAdapter(BcPad.IBlockCipherPadding inner) { this.inner = inner; }
        public BcPad.IBlockCipherPadding ToBc() => inner;
    }
    public class PKCS7Padding : PaddingAdapter { public PKCS7Padding() : base(new BcPad.Pkcs7Padding()) { } }
    public class ZeroBytePadding : PaddingAdapter { public ZeroBytePadding() : base(new BcPad.ZeroBytePadding()) { } }
    public class X923Padding : PaddingAdapter { public X923Padding() : base(new BcPad.X923Padding()) { } }
    public class ISO7816d4Padding : PaddingAdapter { public ISO7816d4Padding() : base(new BcPad.ISO7816d4Padding()) { } }
    public class ISO10126d2Padding : PaddingAdapter { public ISO10126d2Padding() : base(new BcPad.ISO10126d2Padding()) { } }

    public class PaddedBufferedBlockCipher : BufferedBlockCipher
    {
        public PaddedBufferedBlockCipher(BlockCipher c, BlockCipherPadding padding) : base(new BcPad.PaddedBufferedBlockCipher(Shade.Mode(c), padding.ToBc())) { }
    }
}

namespace io.soft.algorithm.crypto.macs
{
    public abstract class MacAdapter : java.lang.Object
    {
        readonly IMac inner;
        protected MacAdapter(IMac inner) { this.inner = inner; }
        public void init(CipherParameters p) => Shade.Run(() => inner.Init(Shade.Bc(p)));
        public int getMacSize() => inner.GetMacSize();
        public void update(byte[] @in, int inOff, int len) => Shade.Run(() => inner.BlockUpdate(@in, inOff, len));
        public int doFinal(byte[] @out, int outOff) => Shade.Run(() => inner.DoFinal(@out, outOff));
        public void reset() => inner.Reset();
    }
    public class HMac : MacAdapter { public HMac(Digest d) : base(new Org.BouncyCastle.Crypto.Macs.HMac(Shade.Bc(d))) { } }
    public class CMac : MacAdapter
    {
        public CMac(BlockCipher c, int macSizeInBits) : base(new Org.BouncyCastle.Crypto.Macs.CMac(Shade.Bc(c), macSizeInBits)) { }
    }
}

namespace io.soft.algorithm.crypto.signers
{
    /// <summary>
    /// There is no init, generateSignature or verifySignature in this stub, unlike
    /// BouncyCastle-Java's ECDSASigner. It only carries the inner signer into DSADigestSigner.
    /// </summary>
    public class ECDSASigner : java.lang.Object
    {
        internal readonly Org.BouncyCastle.Crypto.Signers.ECDsaSigner Inner = new Org.BouncyCastle.Crypto.Signers.ECDsaSigner();
    }

    public abstract class SignerAdapter : java.lang.Object
    {
        readonly ISigner inner;
        protected SignerAdapter(ISigner inner) { this.inner = inner; }
        public void init(bool forSigning, CipherParameters p) => Shade.Run(() => inner.Init(forSigning, Shade.Bc(p)));
        public void update(byte[] @in, int off, int len) => inner.BlockUpdate(@in, off, len);
        public byte[] generateSignature() => Shade.Run(() => inner.GenerateSignature());
        public bool verifySignature(byte[] signature) => Shade.Run(() => inner.VerifySignature(signature));
    }
    public class DSADigestSigner : SignerAdapter { public DSADigestSigner(ECDSASigner s, Digest d) : base(new Org.BouncyCastle.Crypto.Signers.DsaDigestSigner(s.Inner, Shade.Bc(d))) { } }
    public class RSADigestSigner : SignerAdapter { public RSADigestSigner(Digest d) : base(new Org.BouncyCastle.Crypto.Signers.RsaDigestSigner(Shade.Bc(d))) { } }
}

namespace io.soft.algorithm.jcajce.provider.asymmetric.util
{
    /// <summary>EC Diffie-Hellman agreement, optionally followed by KDF2 on a SHA digest.</summary>
    public abstract class BaseAgreementSpi : java.lang.Object
    {
        readonly IDigest kdfDigest;
        readonly Org.BouncyCastle.Crypto.Agreement.ECDHBasicAgreement agreement = new Org.BouncyCastle.Crypto.Agreement.ECDHBasicAgreement();
        Org.BouncyCastle.Math.BigInteger result;
        protected BaseAgreementSpi(IDigest kdfDigest) { this.kdfDigest = kdfDigest; }
        public void engineInit(crypto.CipherParameters privateKey, java.security.SecureRandom random) => crypto.Shade.Run(() => agreement.Init(crypto.Shade.Bc(privateKey)));
        public void engineDoPhase(crypto.CipherParameters publicKey) { result = crypto.Shade.Run(() => agreement.CalculateAgreement(crypto.Shade.Bc(publicKey))); }
        public byte[] engineGenerateSecret() => Org.BouncyCastle.Utilities.BigIntegers.AsUnsignedByteArray(agreement.GetFieldSize(), result);
        /// <summary>
        /// This stub ignores oidAlgorithm and runs KDF2 with no shared info. BouncyCastle-Java
        /// passes on the user keying material given at init.
        /// </summary>
        public byte[] getSharedSecretBytes(byte[] secret, string oidAlgorithm, int keySize)
        {
            if (kdfDigest == null) return secret;
            var kdf = new Org.BouncyCastle.Crypto.Generators.Kdf2BytesGenerator(kdfDigest);
            kdf.Init(new Org.BouncyCastle.Crypto.Parameters.KdfParameters(secret, null));
            var key = new byte[keySize / 8];
            kdf.GenerateBytes(key, 0, key.Length);
            return key;
        }
    }
}

namespace io.soft.algorithm.jcajce.provider.asymmetric.ec
{
    public class KeyAgreementSpi : util.BaseAgreementSpi
    {
        protected KeyAgreementSpi(IDigest kdf) : base(kdf) { }
        public class DH : KeyAgreementSpi { public DH() : base(null) { } }
        public class DHwithSHA1KDFAndSharedInfo : KeyAgreementSpi { public DHwithSHA1KDFAndSharedInfo() : base(new BcD.Sha1Digest()) { } }
        public class DHwithSHA224KDFAndSharedInfo : KeyAgreementSpi { public DHwithSHA224KDFAndSharedInfo() : base(new BcD.Sha224Digest()) { } }
        public class DHwithSHA256KDFAndSharedInfo : KeyAgreementSpi { public DHwithSHA256KDFAndSharedInfo() : base(new BcD.Sha256Digest()) { } }
        public class DHwithSHA384KDFAndSharedInfo : KeyAgreementSpi { public DHwithSHA384KDFAndSharedInfo() : base(new BcD.Sha384Digest()) { } }
        public class DHwithSHA512KDFAndSharedInfo : KeyAgreementSpi { public DHwithSHA512KDFAndSharedInfo() : base(new BcD.Sha512Digest()) { } }
    }
}

namespace io.soft.algorithm.jcajce.provider.asymmetric.rsa
{
    public class BCRSAPublicKey : java.security.BcKey
    {
        public BCRSAPublicKey(crypto.@params.RSAKeyParameters k) : base((Org.BouncyCastle.Crypto.AsymmetricKeyParameter)crypto.Shade.Bc(k)) { }
    }
    public class BCRSAPrivateCrtKey : java.security.BcKey
    {
        public BCRSAPrivateCrtKey(crypto.@params.RSAPrivateCrtKeyParameters k) : base((Org.BouncyCastle.Crypto.AsymmetricKeyParameter)crypto.Shade.Bc(k)) { }
    }
}
