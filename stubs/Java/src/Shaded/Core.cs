// Stands in for the shaded ("io.soft.algorithm.*") BouncyCastle-Java core the SDK (021) was built on:
// the crypto interfaces, exceptions and parameter classes, each handing on to BouncyCastle.Cryptography.
using System;
using Bc = Org.BouncyCastle;
using Org.BouncyCastle.Crypto;
using BcP = Org.BouncyCastle.Crypto.Parameters;

namespace io.soft.algorithm.crypto
{
    public interface CipherParameters { }

    public interface BlockCipher
    {
        void init(bool forEncryption, CipherParameters @params);
        string getAlgorithmName();
        int getBlockSize();
        int processBlock(byte[] @in, int inOff, byte[] @out, int outOff);
    }

    public interface AsymmetricBlockCipher
    {
        void init(bool forEncryption, CipherParameters @params);
        byte[] processBlock(byte[] @in, int inOff, int len);
    }

    public interface Digest
    {
        string getAlgorithmName();
        int getDigestSize();
        void update(byte @in);
        void update(byte[] @in, int inOff, int len);
        int doFinal(byte[] @out, int outOff);
        void reset();
    }

    public interface KeyEncoder { byte[] getEncoded(@params.AsymmetricKeyParameter keyParameter); }

    [Serializable] public class RuntimeCryptoException : java.lang.RuntimeException { public RuntimeCryptoException(string m) : base(m) { } }
    [Serializable] public class DataLengthException : RuntimeCryptoException { public DataLengthException(string m) : base(m) { } }
    [Serializable] public class OutputLengthException : DataLengthException { public OutputLengthException(string m) : base(m) { } }
    [Serializable] public class CryptoException : java.lang.Exception { public CryptoException(string m) : base(m) { } public CryptoException(string m, System.Exception c) : base(m, c) { } }
    [Serializable] public class InvalidCipherTextException : CryptoException { public InvalidCipherTextException(string m) : base(m) { } }

    /// <summary>Conversions between the shaded names and BouncyCastle.Cryptography.</summary>
    public static class Shade
    {
        public static ICipherParameters Bc(CipherParameters p) => p == null ? null : ((@params.ParamsBase)p).BcValue;

        public static CipherParameters From(ICipherParameters p)
        {
            switch (p)
            {
                case null: return null;
                case BcP.KeyParameter k: return new @params.KeyParameter(k.GetKey());
                case BcP.ParametersWithIV iv: return new @params.ParametersWithIV(From(iv.Parameters), iv.GetIV());
                default: return new @params.ParamsBase(p);
            }
        }

        public static IDigest Bc(Digest d) => d is digests.DigestAdapter a ? a.Inner : new DigestBridge(d);
        public static IBlockCipher Bc(BlockCipher c) => c is engines.BlockCipherAdapter a ? a.Inner : new BlockCipherBridge(c);
        /// <summary>A cipher as a mode (a bare engine becomes ECB, as BouncyCastle-Java's buffered ciphers take it).</summary>
        public static Org.BouncyCastle.Crypto.Modes.IBlockCipherMode Mode(BlockCipher c)
        {
            var b = Bc(c);
            return b as Org.BouncyCastle.Crypto.Modes.IBlockCipherMode ?? new Org.BouncyCastle.Crypto.Modes.EcbBlockCipher(b);
        }
        /// <summary>
        /// Only ciphers made by the shaded engines pass this cast; any other implementation throws
        /// InvalidCastException. BouncyCastle-Java takes any AsymmetricBlockCipher.
        /// </summary>
        public static IAsymmetricBlockCipher Bc(AsymmetricBlockCipher c) => ((engines.AsymmetricAdapter)c).Inner;

        /// <summary>Runs a BouncyCastle call and rethrows its exceptions under the shaded (Java) types.</summary>
        public static T Run<T>(Func<T> f)
        {
            try { return f(); }
            catch (Org.BouncyCastle.Crypto.OutputLengthException e) { throw new OutputLengthException(e.Message); }
            catch (Org.BouncyCastle.Crypto.DataLengthException e) { throw new DataLengthException(e.Message); }
            catch (Org.BouncyCastle.Crypto.InvalidCipherTextException e) { throw new InvalidCipherTextException(e.Message); }
            catch (Org.BouncyCastle.Crypto.CryptoException e) { throw new CryptoException(e.Message, e); }
            catch (ArgumentException e) { throw new java.lang.IllegalArgumentException(e.Message); }
            catch (InvalidOperationException e) { throw new java.lang.IllegalStateException(e.Message); }
        }
        public static void Run(Action a) => Run(() => { a(); return 0; });

        sealed class DigestBridge : IDigest
        {
            readonly Digest d;
            public DigestBridge(Digest d) { this.d = d; }
            public string AlgorithmName => d.getAlgorithmName();
            public int GetDigestSize() => d.getDigestSize();
            /// <summary>
            /// Fixed at 64 whatever the wrapped digest is. BouncyCastle's HMac reads its block size
            /// from this, so a bridged digest with another internal block length gets a wrong HMAC.
            /// </summary>
            public int GetByteLength() => 64;
            public void Update(byte input) => d.update(input);
            public void BlockUpdate(byte[] input, int inOff, int inLen) => d.update(input, inOff, inLen);
            public int DoFinal(byte[] output, int outOff) => d.doFinal(output, outOff);
            public void Reset() => d.reset();
        }

        sealed class BlockCipherBridge : IBlockCipher
        {
            readonly BlockCipher c;
            public BlockCipherBridge(BlockCipher c) { this.c = c; }
            public string AlgorithmName => c.getAlgorithmName();
            public void Init(bool forEncryption, ICipherParameters parameters) => c.init(forEncryption, From(parameters));
            public int GetBlockSize() => c.getBlockSize();
            public int ProcessBlock(byte[] inBuf, int inOff, byte[] outBuf, int outOff) => c.processBlock(inBuf, inOff, outBuf, outOff);
        }
    }

    /// <summary>A block cipher with optional padding over BouncyCastle's buffered ciphers.</summary>
    public class BufferedBlockCipher : java.lang.Object
    {
        internal readonly IBufferedCipher Inner;
        protected BufferedBlockCipher(IBufferedCipher inner) { Inner = inner; }
        public BufferedBlockCipher(BlockCipher cipher) : this(new Org.BouncyCastle.Crypto.BufferedBlockCipher(Shade.Bc(cipher))) { }
        public void init(bool forEncryption, CipherParameters p) => Shade.Run(() => Inner.Init(forEncryption, Shade.Bc(p)));
        public int getOutputSize(int len) => Inner.GetOutputSize(len);
        public int processBytes(byte[] @in, int inOff, int len, byte[] @out, int outOff) => Shade.Run(() => Inner.ProcessBytes(@in, inOff, len, @out, outOff));
        public int doFinal(byte[] @out, int outOff) => Shade.Run(() => Inner.DoFinal(@out, outOff));
    }

    /// <summary>SM2 key exchange (GM/T 0003.3) on BouncyCastle's SM2KeyExchange.</summary>
    public class SM2KeyExchange : java.lang.Object
    {
        readonly Org.BouncyCastle.Crypto.Agreement.SM2KeyExchange inner;
        public SM2KeyExchange() { inner = new Org.BouncyCastle.Crypto.Agreement.SM2KeyExchange(); }
        public void init(CipherParameters p) => Shade.Run(() => inner.Init(Shade.Bc(p)));
        public byte[] calculateKey(int kLen, CipherParameters pub) => Shade.Run(() => inner.CalculateKey(kLen, Shade.Bc(pub)));
    }
}

namespace io.soft.algorithm.crypto.@params
{
    using io.soft.algorithm.math.ec;

    /// <summary>Base of the shaded parameter classes: holds the BouncyCastle value.</summary>
    public class ParamsBase : java.lang.Object, CipherParameters
    {
        internal ICipherParameters BcValue;
        internal ParamsBase(ICipherParameters v) { BcValue = v; }
    }

    public class KeyParameter : ParamsBase
    {
        public KeyParameter(byte[] key) : base(new BcP.KeyParameter(key)) { }
        /// <summary>
        /// BouncyCastle.Cryptography hands back a copy, so writing into the returned array leaves
        /// the key unchanged. BouncyCastle-Java's getKey returns the held array itself.
        /// </summary>
        public byte[] getKey() => ((BcP.KeyParameter)BcValue).GetKey();
    }

    public class ParametersWithIV : ParamsBase
    {
        public ParametersWithIV(CipherParameters p, byte[] iv) : base(new BcP.ParametersWithIV(Shade.Bc(p), iv)) { }
    }

    public class ParametersWithRandom : ParamsBase
    {
        public ParametersWithRandom(CipherParameters p, java.security.SecureRandom r) : base(new BcP.ParametersWithRandom(Shade.Bc(p), r)) { }
    }

    public class ParametersWithID : ParamsBase
    {
        public ParametersWithID(CipherParameters p, byte[] id) : base(new BcP.ParametersWithID(Shade.Bc(p), id)) { }
    }

    public class AEADParameters : ParamsBase
    {
        public AEADParameters(KeyParameter key, int macSize, byte[] nonce, byte[] associatedText)
            : base(new BcP.AeadParameters((BcP.KeyParameter)key.BcValue, macSize, nonce, associatedText)) { }
    }

    public class AsymmetricKeyParameter : ParamsBase
    {
        internal AsymmetricKeyParameter(Org.BouncyCastle.Crypto.AsymmetricKeyParameter v) : base(v) { }
        internal static AsymmetricKeyParameter From(Org.BouncyCastle.Crypto.AsymmetricKeyParameter k)
        {
            switch (k)
            {
                case BcP.ECPrivateKeyParameters d: return new ECPrivateKeyParameters(d);
                case BcP.ECPublicKeyParameters q: return new ECPublicKeyParameters(q);
                case BcP.RsaPrivateCrtKeyParameters c: return new RSAPrivateCrtKeyParameters(c);
                case BcP.RsaKeyParameters r: return new RSAKeyParameters(r);
                // Key types other than EC and RSA come back as this plain base class, so casts to
                // their own shaded parameter classes fail. BouncyCastle-Java hands back the
                // generator's own typed objects.
                default: return new AsymmetricKeyParameter(k);
            }
        }
    }

    public class ECDomainParameters : java.lang.Object
    {
        internal readonly BcP.ECDomainParameters V;
        internal ECDomainParameters(BcP.ECDomainParameters v) { V = v; }
        public ECDomainParameters(ECCurve curve, ECPoint g, java.math.BigInteger n) : this(new BcP.ECDomainParameters(curve.V, g.V, n)) { }
        public ECDomainParameters(ECCurve curve, ECPoint g, java.math.BigInteger n, java.math.BigInteger h, byte[] seed) : this(new BcP.ECDomainParameters(curve.V, g.V, n, h, seed)) { }
        public ECCurve getCurve() => ECCurve.Of(V.Curve);
        public ECPoint getG() => ECPoint.Of(V.G);
    }

    public class ECKeyParameters : AsymmetricKeyParameter
    {
        internal ECKeyParameters(BcP.ECKeyParameters v) : base(v) { }
    }

    public class ECPrivateKeyParameters : ECKeyParameters
    {
        internal ECPrivateKeyParameters(BcP.ECPrivateKeyParameters v) : base(v) { }
        public ECPrivateKeyParameters(java.math.BigInteger d, ECDomainParameters p) : base(new BcP.ECPrivateKeyParameters(d, p.V)) { }
        public java.math.BigInteger getD() => ((BcP.ECPrivateKeyParameters)BcValue).D;
    }

    public class ECPublicKeyParameters : ECKeyParameters
    {
        internal ECPublicKeyParameters(BcP.ECPublicKeyParameters v) : base(v) { }
        public ECPublicKeyParameters(ECPoint q, ECDomainParameters p) : base(new BcP.ECPublicKeyParameters(q.V, p.V)) { }
        public ECPoint getQ() => ECPoint.Of(((BcP.ECPublicKeyParameters)BcValue).Q);
    }

    public class RSAKeyParameters : AsymmetricKeyParameter
    {
        internal RSAKeyParameters(BcP.RsaKeyParameters v) : base(v) { }
        public RSAKeyParameters(bool isPrivate, java.math.BigInteger modulus, java.math.BigInteger exponent) : base(new BcP.RsaKeyParameters(isPrivate, modulus, exponent)) { }
        public java.math.BigInteger getModulus() => ((BcP.RsaKeyParameters)BcValue).Modulus;
    }

    public class RSAPrivateCrtKeyParameters : RSAKeyParameters
    {
        internal RSAPrivateCrtKeyParameters(BcP.RsaPrivateCrtKeyParameters v) : base(v) { }
        public RSAPrivateCrtKeyParameters(java.math.BigInteger modulus, java.math.BigInteger publicExponent, java.math.BigInteger privateExponent,
            java.math.BigInteger p, java.math.BigInteger q, java.math.BigInteger dP, java.math.BigInteger dQ, java.math.BigInteger qInv)
            : base(new BcP.RsaPrivateCrtKeyParameters(modulus, publicExponent, privateExponent, p, q, dP, dQ, qInv)) { }
    }

    public class KeyGenerationParameters : java.lang.Object
    {
        internal readonly Org.BouncyCastle.Crypto.KeyGenerationParameters V;
        internal KeyGenerationParameters(Org.BouncyCastle.Crypto.KeyGenerationParameters v) { V = v; }
    }

    public class ECKeyGenerationParameters : KeyGenerationParameters
    {
        public ECKeyGenerationParameters(ECDomainParameters p, java.security.SecureRandom r) : base(new BcP.ECKeyGenerationParameters(p.V, r)) { }
    }

    public class RSAKeyGenerationParameters : KeyGenerationParameters
    {
        public RSAKeyGenerationParameters(java.math.BigInteger publicExponent, java.security.SecureRandom r, int strength, int certainty)
            : base(new BcP.RsaKeyGenerationParameters(publicExponent, r, strength, certainty)) { }
    }

    public class AsymmetricCipherKeyPair : java.lang.Object
    {
        readonly AsymmetricKeyParameter pub, priv;
        internal AsymmetricCipherKeyPair(Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair kp) { pub = AsymmetricKeyParameter.From(kp.Public); priv = AsymmetricKeyParameter.From(kp.Private); }
        public AsymmetricKeyParameter getPublic() => pub;
        public AsymmetricKeyParameter getPrivate() => priv;
    }

    public class ECKeyPairGenerator : java.lang.Object
    {
        readonly Org.BouncyCastle.Crypto.Generators.ECKeyPairGenerator g = new Org.BouncyCastle.Crypto.Generators.ECKeyPairGenerator();
        public void init(KeyGenerationParameters p) => g.Init(p.V);
        public AsymmetricCipherKeyPair generateKeyPair() => new AsymmetricCipherKeyPair(g.GenerateKeyPair());
    }

    public class SM2KeyExchangePrivateParameters : ParamsBase
    {
        public SM2KeyExchangePrivateParameters(bool initiator, ECPrivateKeyParameters staticKey, ECPrivateKeyParameters ephemeralKey)
            : base(new BcP.SM2KeyExchangePrivateParameters(initiator, (BcP.ECPrivateKeyParameters)staticKey.BcValue, (BcP.ECPrivateKeyParameters)ephemeralKey.BcValue)) { }
    }

    public class SM2KeyExchangePublicParameters : ParamsBase
    {
        public SM2KeyExchangePublicParameters(ECPublicKeyParameters staticKey, ECPublicKeyParameters ephemeralKey)
            : base(new BcP.SM2KeyExchangePublicParameters((BcP.ECPublicKeyParameters)staticKey.BcValue, (BcP.ECPublicKeyParameters)ephemeralKey.BcValue)) { }
    }
}

namespace io.soft.algorithm.crypto.generator
{
    public class RSAKeyPairGenerator : java.lang.Object
    {
        readonly Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator g = new Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator();
        public void init(@params.KeyGenerationParameters p) => g.Init(p.V);
        public @params.AsymmetricCipherKeyPair generateKeyPair() => new @params.AsymmetricCipherKeyPair(g.GenerateKeyPair());
    }
}
