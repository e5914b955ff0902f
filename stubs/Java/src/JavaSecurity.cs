// Stands in for java.math.BigInteger and the java.security / javax.crypto members the SDK (021/022)
// calls, doing the work on BouncyCastle.Cryptography (BigInteger, SecureRandom, digests, key factories,
// signers, ciphers, key stores).
using System;
using System.Linq;
using Bc = Org.BouncyCastle;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace java.math
{
    /// <summary>java.math.BigInteger over BouncyCastle's BigInteger (converts both ways implicitly).</summary>
    public sealed class BigInteger : java.lang.Object
    {
        internal readonly Bc.Math.BigInteger V;
        BigInteger(Bc.Math.BigInteger v) { V = v; }
        public BigInteger(string s) : this(new Bc.Math.BigInteger(s)) { }
        public BigInteger(string s, int radix) : this(new Bc.Math.BigInteger(s, radix)) { }
        public BigInteger(int signum, byte[] magnitude) : this(new Bc.Math.BigInteger(signum, magnitude)) { }
        public static implicit operator Bc.Math.BigInteger(BigInteger b) => b?.V;
        public static implicit operator BigInteger(Bc.Math.BigInteger b) => b == null ? null : new BigInteger(b);
        public static readonly BigInteger ZERO = Bc.Math.BigInteger.Zero, ONE = Bc.Math.BigInteger.One;
        public static BigInteger valueOf(long v) => Bc.Math.BigInteger.ValueOf(v);
        public BigInteger add(BigInteger o) => V.Add(o.V);
        public BigInteger subtract(BigInteger o) => V.Subtract(o.V);
        public BigInteger multiply(BigInteger o) => V.Multiply(o.V);
        public BigInteger mod(BigInteger o) => V.Mod(o.V);
        public BigInteger modInverse(BigInteger o) => V.ModInverse(o.V);
        public int compareTo(BigInteger o) => V.CompareTo(o.V);
        public int signum() => V.SignValue;
        public int bitLength() => V.BitLength;
        public byte[] toByteArray() => V.ToByteArray();
        public override string toString() => V.ToString();
        public override bool Equals(object o) => o is BigInteger b && V.Equals(b.V);
        public override int GetHashCode() => V.GetHashCode();
    }
}

namespace java.security
{
    public interface Key { byte[] getEncoded(); }
    public interface PublicKey : Key { }
    public interface PrivateKey : Key { }

    /// <summary>java.security.SecureRandom: BouncyCastle's SecureRandom (so it can be handed to it directly).</summary>
    public class SecureRandom : Bc.Security.SecureRandom
    {
        public SecureRandom() { }
        public static SecureRandom getInstance(string algorithm)
        {
            if (algorithm != "SHA1PRNG") throw new NoSuchAlgorithmException(algorithm + " SecureRandom not available");
            return new SecureRandom();
        }
        public void nextBytes(byte[] b) => NextBytes(b);
    }

    public sealed class MessageDigest : java.lang.Object
    {
        readonly IDigest d;
        MessageDigest(IDigest d) { this.d = d; }
        public static MessageDigest getInstance(string algorithm)
        {
            try { return new MessageDigest(DigestUtilities.GetDigest(algorithm)); }
            catch (SecurityUtilityException) { throw new NoSuchAlgorithmException(algorithm + " MessageDigest not available"); }
        }
        public void update(byte[] b) => d.BlockUpdate(b, 0, b.Length);
        public byte[] digest() => DigestUtilities.DoFinal(d);
        public byte[] digest(byte[] b) { update(b); return digest(); }
    }

    /// <summary>An RSA or other key held as BouncyCastle parameters; encoded as X.509 / PKCS#8.</summary>
    public class BcKey : java.lang.Object, PublicKey, PrivateKey, interfaces.RSAPrivateCrtKey
    {
        public readonly AsymmetricKeyParameter Parameters;
        public BcKey(AsymmetricKeyParameter p) { Parameters = p; }
        public byte[] getEncoded() => Parameters.IsPrivate
            ? Bc.Pkcs.PrivateKeyInfoFactory.CreatePrivateKeyInfo(Parameters).GetEncoded()
            : Bc.X509.SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(Parameters).GetEncoded();
        RsaPrivateCrtKeyParameters Crt => Parameters as RsaPrivateCrtKeyParameters ?? throw new java.lang.ClassCastException("not an RSA CRT private key");
        public math.BigInteger getModulus() => ((RsaKeyParameters)Parameters).Modulus;
        /// <summary>
        /// On a public key this returns the public exponent, and getPublicExponent throws
        /// ClassCastException, unlike Java's RSAPublicKey.
        /// </summary>
        public math.BigInteger getPrivateExponent() => ((RsaKeyParameters)Parameters).Exponent;
        public math.BigInteger getPublicExponent() => Crt.PublicExponent;
        public math.BigInteger getPrimeP() => Crt.P;
        public math.BigInteger getPrimeQ() => Crt.Q;
        public math.BigInteger getPrimeExponentP() => Crt.DP;
        public math.BigInteger getPrimeExponentQ() => Crt.DQ;
        public math.BigInteger getCrtCoefficient() => Crt.QInv;
    }

    public sealed class KeyFactory : java.lang.Object
    {
        KeyFactory() { }
        public static KeyFactory getInstance(string algorithm)
        {
            if (algorithm != "RSA") throw new NoSuchAlgorithmException(algorithm + " KeyFactory not available");
            return new KeyFactory();
        }
        public PublicKey generatePublic(spec.KeySpec s)
        {
            try { return new BcKey(PublicKeyFactory.CreateKey(((spec.EncodedKeySpec)s).getEncoded())); }
            catch (System.Exception e) when (!(e is java.lang.Throwable)) { throw new spec.InvalidKeySpecException(e.Message); }
        }
        public PrivateKey generatePrivate(spec.KeySpec s)
        {
            try { return new BcKey(PrivateKeyFactory.CreateKey(((spec.EncodedKeySpec)s).getEncoded())); }
            catch (System.Exception e) when (!(e is java.lang.Throwable)) { throw new spec.InvalidKeySpecException(e.Message); }
        }
    }

    public class KeyPair : java.lang.Object
    {
        readonly PublicKey pub; readonly PrivateKey priv;
        public KeyPair(PublicKey pub, PrivateKey priv) { this.pub = pub; this.priv = priv; }
        public PublicKey getPublic() => pub;
        public PrivateKey getPrivate() => priv;
    }

    public sealed class KeyPairGenerator : java.lang.Object
    {
        int bits = 2048; SecureRandom random = new SecureRandom();
        KeyPairGenerator() { }
        public static KeyPairGenerator getInstance(string algorithm)
        {
            if (algorithm != "RSA") throw new NoSuchAlgorithmException(algorithm + " KeyPairGenerator not available");
            return new KeyPairGenerator();
        }
        public void initialize(int keysize) { bits = keysize; }
        public KeyPair generateKeyPair()
        {
            var g = new Bc.Crypto.Generators.RsaKeyPairGenerator();
            g.Init(new RsaKeyGenerationParameters(Bc.Math.BigInteger.ValueOf(65537), random, bits, 100));
            var kp = g.GenerateKeyPair();
            return new KeyPair(new BcKey(kp.Public), new BcKey(kp.Private));
        }
    }

    public sealed class Signature : java.lang.Object
    {
        readonly ISigner s;
        Signature(ISigner s) { this.s = s; }
        public static Signature getInstance(string algorithm)
        {
            try { return new Signature(SignerUtilities.GetSigner(algorithm)); }
            catch (SecurityUtilityException) { throw new NoSuchAlgorithmException(algorithm + " Signature not available"); }
        }
        public void initSign(PrivateKey k) => s.Init(true, ((BcKey)k).Parameters);
        public void initVerify(PublicKey k) => s.Init(false, ((BcKey)k).Parameters);
        public void update(byte[] b) => s.BlockUpdate(b, 0, b.Length);
        public byte[] sign() => s.GenerateSignature();
        public bool verify(byte[] sig) => s.VerifySignature(sig);
    }

    public sealed class KeyStore : java.lang.Object
    {
        readonly string type; Bc.Pkcs.Pkcs12Store p12; Bc.Security.JksStore jks;
        KeyStore(string t) { type = t; }
        public static KeyStore getInstance(string type)
        {
            string t = type.ToUpperInvariant();
            if (t != "JKS" && t != "PKCS12") throw new KeyStoreException(type + " not found");
            return new KeyStore(t);
        }
        /// <summary>
        /// A null stream throws here instead of giving an empty store as in Java.
        /// </summary>
        public void load(java.io.InputStream s, char[] password)
        {
            try
            {
                if (type == "JKS") { jks = new Bc.Security.JksStore(); jks.Load(s.AsStream(), password); }
                else { p12 = new Bc.Pkcs.Pkcs12StoreBuilder().Build(); p12.Load(s.AsStream(), password); }
            }
            catch (System.IO.IOException e) { throw new java.io.IOException(e.Message); }
        }
        public Key getKey(string alias, char[] password)
        {
            if (jks == null && p12 == null) throw new KeyStoreException("Uninitialized keystore");
            // The password is ignored for PKCS12 entries, so a wrong one still returns the key,
            // where Java throws.
            AsymmetricKeyParameter k = jks != null ? jks.GetKey(alias, password) : p12.GetKey(alias)?.Key;
            return k == null ? null : new BcKey(k);
        }
        public cert.Certificate getCertificate(string alias)
        {
            if (jks == null && p12 == null) throw new KeyStoreException("Uninitialized keystore");
            var c = jks != null ? jks.GetCertificate(alias) : p12.GetCertificate(alias)?.Certificate;
            return c == null ? null : new cert.Certificate(c);
        }
    }

    [Serializable] public class GeneralSecurityException : java.lang.Exception { public GeneralSecurityException(string m) : base(m) { } }
    [Serializable] public class NoSuchAlgorithmException : GeneralSecurityException { public NoSuchAlgorithmException(string m) : base(m) { } }
    [Serializable] public class KeyStoreException : GeneralSecurityException { public KeyStoreException(string m) : base(m) { } }
}

namespace java.security.cert
{
    public class Certificate : java.lang.Object
    {
        public readonly Bc.X509.X509Certificate Value;
        public Certificate(Bc.X509.X509Certificate c) { Value = c; }
    }
}

namespace java.security.interfaces
{
    public interface RSAKey { java.math.BigInteger getModulus(); }
    public interface RSAPrivateKey : PrivateKey, RSAKey { java.math.BigInteger getPrivateExponent(); }
    public interface RSAPrivateCrtKey : RSAPrivateKey
    {
        java.math.BigInteger getPublicExponent(); java.math.BigInteger getPrimeP(); java.math.BigInteger getPrimeQ();
        java.math.BigInteger getPrimeExponentP(); java.math.BigInteger getPrimeExponentQ(); java.math.BigInteger getCrtCoefficient();
    }
}

namespace java.security.spec
{
    public interface KeySpec { }
    public abstract class EncodedKeySpec : java.lang.Object, KeySpec
    {
        readonly byte[] encoded;
        protected EncodedKeySpec(byte[] e) { encoded = (byte[])e.Clone(); }
        public byte[] getEncoded() => (byte[])encoded.Clone();
    }
    public class PKCS8EncodedKeySpec : EncodedKeySpec { public PKCS8EncodedKeySpec(byte[] e) : base(e) { } }
    public class X509EncodedKeySpec : EncodedKeySpec { public X509EncodedKeySpec(byte[] e) : base(e) { } }
    [Serializable] public class InvalidKeySpecException : GeneralSecurityException { public InvalidKeySpecException(string m) : base(m) { } }
}

namespace javax.crypto
{
    public interface SecretKey : java.security.Key { }

    public sealed class Cipher : java.lang.Object
    {
        public const int ENCRYPT_MODE = 1;
        readonly string transformation; IBufferedCipher c;
        Cipher(string t, IBufferedCipher c) { transformation = t; this.c = c; }
        public static Cipher getInstance(string transformation)
        {
            // Java's bare "RSA" is RSA/ECB/PKCS1Padding; "PKCS5Padding" is PKCS#7 on 16-byte blocks.
            string t = transformation == "RSA" ? "RSA/ECB/PKCS1Padding" : transformation.Replace("PKCS5Padding", "PKCS7Padding");
            try { return new Cipher(transformation, CipherUtilities.GetCipher(t)); }
            catch (SecurityUtilityException) { throw new java.security.NoSuchAlgorithmException("Cannot find any provider supporting " + transformation); }
        }
        public void init(int mode, java.security.Key key)
        {
            // With only a key, CBC runs on a zero IV here, where Java makes a random one for
            // encryption and rejects decryption.
            ICipherParameters p = key is java.security.BcKey k ? k.Parameters : (ICipherParameters)new KeyParameter(key.getEncoded());
            // Every mode but 1 decrypts, including Java's WRAP_MODE (3), which encrypts there.
            c.Init(mode == ENCRYPT_MODE, p);
        }
        public byte[] doFinal(byte[] input) => Run(() => c.DoFinal(input));
        public byte[] doFinal(byte[] input, int offset, int len) => Run(() => c.DoFinal(input, offset, len));
        static byte[] Run(Func<byte[]> f)
        {
            try { return f(); }
            catch (InvalidCipherTextException e) { throw new BadPaddingException(e.Message); }
            catch (DataLengthException e) { throw new IllegalBlockSizeException(e.Message); }
        }
    }

    public sealed class KeyGenerator : java.lang.Object
    {
        readonly string alg; int bits = 128; java.security.SecureRandom random = new java.security.SecureRandom();
        KeyGenerator(string a) { alg = a; }
        public static KeyGenerator getInstance(string algorithm)
        {
            if (algorithm != "AES") throw new java.security.NoSuchAlgorithmException(algorithm + " KeyGenerator not available");
            return new KeyGenerator(algorithm);
        }
        /// <summary>
        /// Any size is taken and gives bits/8 bytes, where Java's AES generator accepts only 128,
        /// 192 or 256.
        /// </summary>
        public void init(int keysize) { bits = keysize; }
        public SecretKey generateKey() { var b = new byte[bits / 8]; random.NextBytes(b); return new spec.SecretKeySpec(b, alg); }
    }

    [Serializable] public class BadPaddingException : java.security.GeneralSecurityException { public BadPaddingException(string m) : base(m) { } }
    [Serializable] public class IllegalBlockSizeException : java.security.GeneralSecurityException { public IllegalBlockSizeException(string m) : base(m) { } }
}

namespace javax.crypto.spec
{
    public class SecretKeySpec : java.lang.Object, SecretKey
    {
        readonly byte[] key;
        public SecretKeySpec(byte[] key, string alg) { this.key = (byte[])key.Clone(); }
        public byte[] getEncoded() => (byte[])key.Clone();
    }
}

namespace javax.net.ssl
{
    public class SSLContext : java.lang.Object { }
}
