using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using io.soft.algorithm.api.v1;
using io.soft.algorithm.util;

namespace io.soft.algorithm.api
{
    /// <summary>
    ///     <p>
    ///         Description :  RSA asymmetric algorithm  and RSA cipher.
    ///     </p>
    ///     The class can be used to generate a RSA KeyPair. It supports the signature algorithm
    ///     and asymmetric encryption  algorithm, the private key  can be used to sign
    ///     the data and verify the signature via the public key.
    ///     The class can be used encrypt the data via the RSA encryption algorithm
    ///     with a block of data at once,the data block size limited to the length
    ///     between 53 bytes at least and the key size at most.
    ///     If you want to encrypt the data which the size is more than the key size,
    ///     you should encrypt it for multiple times with a block of data.
    /// </summary>
    public class RSA : java.lang.Object
    {

        /// <summary>
        /// Key bytes are stored exactly as passed in, with no copy. The getters hand back this same
        /// array, so a caller that changes it changes the key used by later operations.
        /// </summary>
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private byte[] publicKey;

        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private byte[] privateKey;

        /// <summary>
        ///     *<p>
        ///     Method getPublicKey. This method is used to get the value of the property publicKey.
        ///     </p>
        ///     *
        /// </summary>
        /// <returns>
        ///     the value of the property publicKey.
        /// </returns>
        public virtual byte[] getPublicKey()
        {
            // Returns the stored array itself. Writing into the result alters the key this
            // instance encrypts and verifies with.
            return publicKey;
        }

        /// <summary>
        ///     *<p>
        ///     Method getPrivateKey. This method is used to get the value of the property privateKey.
        ///     </p>
        ///     *
        /// </summary>
        /// <returns>
        ///     the value of the property privateKey.
        /// </returns>
        public virtual byte[] getPrivateKey()
        {
            // Returns the stored array itself. Writing into the result alters the key this
            // instance signs and decrypts with.
            return privateKey;
        }

        /// <summary>
        ///     * Construct a new instance with the specific public and private keys.
        ///     *
        ///     * @param publicKey the public key.
        ///     * @param privateKey the private key.
        ///     * @return A new instance of RSA.
        ///     * @throws IllegalArgumentException  if the public or private key is NULL or illegal.
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(33)]
        public static RSA newInstance(byte[] publicKey, byte[] privateKey)
        {
            // Neither key is checked here. A null or malformed key only fails later, inside the
            // signature or cipher call that uses it.
            return new RSA(publicKey, privateKey);
        }

        /// <summary>
        ///     *<p>
        ///     This method is used to construct the RSA instance.
        ///     </p>
        ///     * @param publicKey the value of the property publicKey.
        ///     * @param privateKey the value of the property privateKey.
        ///     * @return none.
        ///     * @throws IllegalArgumentException none.
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159,
            155,
            104,
            103,
            103
        })]
        private RSA(byte[] publicKey, byte[] privateKey)
        {
            // Either key may be null. For example, an instance built for verifying only needs the
            // public key, and the private-key operations fail only when they are called.
            this.publicKey = publicKey;
            this.privateKey = privateKey;
        }

        /// <summary>
        ///     * Construct a new instance with the specific key size and public exponent.
        ///     * This method is generate a RSA KeyPair, it will called the KeyPairGenerator to gain
        ///     * the RSA KeyPair, after that, we can get the RSA private and public key form the KeyPair.
        ///     *
        ///     * @param bits the key length in bits.
        ///     * @param publicExponent the public exponent.
        ///     * @return A new instance of RSA.
        ///     * @throws io.soft.algorithm.exception.AlgorithmCallingException if running failed.
        ///     * @throws IllegalArgumentException  if the key length is illegal.
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159,
            169,
            104,
            103
        })]
        public static RSA newInstance(int bits, int publicExponent)
        {
            // The key size and exponent go straight to the generator, so any range check on them
            // happens there.
            KeyPairGenerator rsa = KeyPairGenerator.getRSA(bits, publicExponent);
            KeyPair keyPair = rsa.generator();
            // The generated pair goes through the same factory as caller-supplied keys, so both
            // paths build instances the same way.
            return newInstance(keyPair.getPublicKey(), keyPair.getPrivateKey());
        }

        /// <summary>
        ///     * Sign the data with the private key which generate and set before.
        ///     * This method will call the Signature.getInstance(...)about to get the
        ///     * Signature API instance from the AlgorithmProvider, the sign algorithm
        ///     * is RSA to be used.
        ///     *
        ///     * @param data the plain text data.
        ///     * @return the sign of the data.
        ///     * @throws io.soft.algorithm.exception.AlgorithmCallingException if running failed.
        ///     * @throws IllegalArgumentException  if the data is null.
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159,
            179,
            112
        })]
        public virtual byte[] sign(byte[] data)
        {
            // With NoneInstance as the digest, no hash is chosen here. The data goes to the signer
            // as given, so callers pass a value they prepared themselves.
            Signature signature = Signature.getInstance(Algorithm.RsaInstance, Algorithm.NoneInstance);
            // Signing always uses the private key. An instance built without one fails here rather
            // than at construction.
            return signature.sign(privateKey, data);
        }

        /// <summary>
        ///     * Verify the signature of the data with the public key which generate and set before.
        ///     * This method will call the Signature.getInstance(...)about to get the
        ///     * Signature API instance from the AlgorithmProvider, the sign algorithm
        ///     * is RSA to be used.
        ///     *
        ///     * @param data the plain text data.
        ///     * @param sign the sign of the data.
        ///     * @return verify result.
        ///     * @throws io.soft.algorithm.exception.AlgorithmCallingException if running failed.
        ///     * @throws IllegalArgumentException if the data or sign is null.
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159,
            184,
            112
        })]
        public virtual bool verify(byte[] sign, byte[] data)
        {
            // This method takes the signature first, but Signature.verify takes the data first.
            // Swapping the two arguments here makes every check fail.
            Signature signature = Signature.getInstance(Algorithm.RsaInstance, Algorithm.NoneInstance);
            return signature.verify(publicKey, data, sign);
        }

        /// <summary>
        ///     * Sign the data with the private key, and digest the data with the specific digest algorithm
        ///     * which generate and set before.
        ///     * This method will call the Signature.getInstance(...)about to get the
        ///     * Signature API instance from the AlgorithmProvider, the sign algorithm
        ///     * is RSA to be used.
        ///     *
        ///     * @param data the plain text data.
        ///     * @param digest the digest algorithm must one of {@link DigestAlg}.
        ///     * @return the sign of the data.
        ///     * @throws io.soft.algorithm.exception.AlgorithmCallingException if running failed.
        ///     * @throws IllegalArgumentException if the data or digest is null, the digest must be provide.
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159,
            189,
            119,
            118
        })]
        public virtual byte[] sign(byte[] data, DigestAlg digest)
        {
            // The null check must come before digest.name() is called. Otherwise a missing digest
            // surfaces as a null dereference instead of the argument error.
            Checker.check(digest != null, "Illegal argument `digest`: digest must not be null.", new object[0]);
            // The digest is mapped by name, so every DigestAlg constant needs an Algorithm
            // constant with the same name. Renaming either one breaks this lookup.
            Signature signature = Signature.getInstance(Algorithm.RsaInstance,
                Algorithm.valueOf(digest.name()));
            return signature.sign(privateKey, data);
        }

        /// <summary>
        ///     * Verify the signature of the data with the public key, and digest the data with the
        ///     * specific digest algorithm which generate and set before.
        ///     * This method will call the Signature.getInstance(...)about to get the
        ///     * Signature API instance from the AlgorithmProvider, the sign algorithm
        ///     * is RSA to be used.
        ///     *
        ///     * @param data the plain text data.
        ///     * @param sign the sign of the data.
        ///     * @param digest the digest algorithm must one of {@link DigestAlg}.
        ///     * @return verify result.
        ///     * @throws io.soft.algorithm.exception.AlgorithmCallingException if running failed.
        ///     * @throws IllegalArgumentException if the data or sign or digest is null, the digest must be provide.
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            3,
            119,
            118
        })]
        public virtual bool verify(byte[] sign, byte[] data, DigestAlg digest)
        {
            // This check runs before digest.name() for the same reason as in the signing overload.
            Checker.check(digest != null, "Illegal argument `digest`: digest must not be null.", new object[0]);
            // The digest is resolved by name exactly as in sign. Both sides must pick the same
            // DigestAlg or verification fails.
            Signature signature = Signature.getInstance(Algorithm.RsaInstance,
                Algorithm.valueOf(digest.name()));
            // The argument order swaps to data, then signature, as in the other verify.
            return signature.verify(publicKey, data, sign);
        }

        /// <summary>
        ///     * Encrypt the data with the public key which generate and set before.
        ///     * This method will call the Cipher.getInstance(...)about to get the
        ///     * Cipher API instance from the AlgorithmProvider, the algorithm
        ///     * is RSA to be used.
        ///     *
        ///     * @param data the plain text data.
        ///     * @param padding the cipher padding must one of {@link RSAPadding}, can not be null.
        ///     * @return the encrypted data.
        ///     * @throws io.soft.algorithm.exception.AlgorithmCallingException if running failed.
        ///     * @throws IllegalArgumentException if the data or padding is null,
        ///     *         or the length of data is less than 53/256 or more than 256/4096 bytes for key size is equal to 2048/4096.
        //       
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            9,
            119,
            113
        })]
        public virtual byte[] encrypt(byte[] data, RSAPadding padding)
        {
            // The padding is checked here because it is handed on unchanged to Cipher.getInstance.
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.", new object[0]);
            // RSA runs with Mode.NoneInstance, one block per call. Longer input has to be split by
            // the caller.
            Cipher cipher = Cipher.getInstance(Algorithm.RsaInstance, Mode.NoneInstance, padding);
            // Encryption uses the public key only, so an instance holding just a public key can
            // still encrypt.
            return cipher.encrypt(publicKey, data);
        }

        /// <summary>
        ///     * Decrypt the cipherText with the private key which generate and set before.
        ///     * This method will call the Cipher.getInstance(...)about to get the
        ///     * Cipher API instance from the AlgorithmProvider, the algorithm
        ///     * is RSA to be used.
        ///     *
        ///     * @param data the plain cipher text.
        ///     * @param padding the cipher padding must one of {@link RSAPadding}, can not be null.
        ///     * @return the decrypted data.
        ///     * @throws io.soft.algorithm.exception.AlgorithmCallingException if running failed.
        ///     * @throws IllegalArgumentException if the data or padding is null, or
        ///     *         the length of data is 256 bytes or 256 bits for key size is equal to 2048/4096.
        //       
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            15,
            119,
            113
        })]
        public virtual byte[] decrypt(byte[] data, RSAPadding padding)
        {
            // The null check matches encrypt. Decryption must use the same padding value that was
            // used to encrypt.
            Checker.check(padding != null, "Illegal argument `padding`: padding must not be null.", new object[0]);
            // The padding chosen here must match the encrypting side, or decryption fails or
            // returns wrong bytes.
            Cipher cipher = Cipher.getInstance(Algorithm.RsaInstance, Mode.NoneInstance, padding);
            return cipher.decrypt(privateKey, data);
        }
    }
}
