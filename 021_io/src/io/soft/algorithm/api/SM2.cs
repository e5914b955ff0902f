using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using io.soft.algorithm.api.v1;
using io.soft.algorithm.asn1;
using io.soft.algorithm.exception;
using io.soft.algorithm.util;
using IKVM.Runtime;
using java.io;
using java.math;
using java.util;

namespace io.soft.algorithm.api
{
    /// <summary>
    /// Holds a 64-byte public key (X||Y) and a private key for SM2 signing, encryption and key
    /// exchange. The ciphertext helpers assume 64-byte C1 and 32-byte C3 fields.
    /// </summary>
    public sealed class SM2 : java.lang.Object
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public static void InitializeTypes()
        {
        }

        /// <summary>
        /// Set once in the static constructor. Every overload that takes no user id uses this
        /// value, so the signer and the verifier must both use such overloads, or both pass the
        /// same id.
        /// </summary>
        [Modifiers(Modifiers.Static | Modifiers.Final | Modifiers.Private)]
        private static byte[] DEFAULT_USER_ID;

        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private byte[] publicKey;

        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private byte[] privateKey;

        /// <summary>
        ///     * <p>Construct a new instance with the specific public and private keys.</p>
        ///     * <p>If the length of the bytes array of publicKey is 65 and the first byte is 0x04,
        ///     * the publicKey will be cut off the first byte</p>
        ///     *
        ///     * @param publicKey  the public key of SM2 must be 64 bytes.
        ///     * @param privateKey the private key of SM2 must be 32 bytes.
        ///     * @return A new instance of SM2.
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159,
            175,
            111,
            104,
            107,
            138
        })]
        public static SM2 newInstance(byte[] publicKey, byte[] privateKey)
        {
            // A 65-byte key starting with 0x04 is the uncompressed point form. Dropping that first
            // byte leaves the 64-byte X||Y the rest of the class expects. Keys of any other length
            // or prefix are stored unchanged.
            if (publicKey != null && publicKey.Length == 65 && publicKey[0] == 4)
            {
                byte[] point = new byte[64];
                // This copies bytes 1 to 64 into a new array, so the caller's 65-byte array is not
                // kept.
                Array.Copy(publicKey, 1, point, 0, 64);
                return new SM2(point, privateKey);
            }
            return new SM2(publicKey, privateKey);
        }

        /// <summary>
        ///     * Enc the data with the SM2 public key, the output format is C1||C3||C2.
        ///     *
        ///     * @param data the data to be encrypted.
        ///     * @return the data after encrypted.
        ///     * @throws AlgorithmCallingException if the algorithm running failed.
        ///     * @throws IllegalArgumentException  If the data is null.
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            40,
            117
        })]
        public byte[] encrypt(byte[] data)
        {
            // The cipher output is returned as it comes, in the C1||C3||C2 order.
            Cipher cipher = Cipher.getInstance(Algorithm.Sm2Instance, Mode.NoneInstance, Padding.NoPaddingInstance);
            return cipher.encrypt(publicKey, data);
        }

        /// <summary>
        ///     * Enc the data with the SM2 public key, the output format is C1||C2||C3.
        ///     *
        ///     * @param data the data to be encrypted.
        ///     * @return the data after encrypted.
        ///     * @throws AlgorithmCallingException if the algorithm running failed.
        ///     * @throws IllegalArgumentException  If the data is null.
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            50,
            117
        })]
        public byte[] encryptWithC1C2C3(byte[] data)
        {
            Cipher cipher = Cipher.getInstance(Algorithm.Sm2Instance, Mode.NoneInstance, Padding.NoPaddingInstance);
            // The output is reordered only after encryption, so the cipher itself always works in
            // C1||C3||C2.
            return C1C3C2ToC1C2C3(cipher.encrypt(publicKey, data));
        }

        /// <summary>
        ///     * Signatures the data with the SM2 private key, the signature of data
        ///     * is in binary
        ///     *
        ///     * @param data the data to be sign
        ///     * @return the signature of data, the format is R||S.
        ///     * @throws AlgorithmCallingException if the algorithm running failed.
        ///     * @throws IllegalArgumentException  If the data is null.
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159,
            184,
            112,
            108
        })]
        public byte[] sign(byte[] data)
        {
            Signature signature = Signature.getInstance(Algorithm.Sm2Instance, Algorithm.NoneInstance);
            // The default id makes this pair with verify(sign, data). A signature made under a
            // custom id fails verification here.
            signature.setUserID(DEFAULT_USER_ID);
            return signature.sign(privateKey, data);
        }

        /// <summary>
        ///     * Verify the signature  of data with the specific SM2 public key
        ///     *
        ///     * @param sign the signature of data, the format is R||S.
        ///     * @param data the data  to be signed
        ///     * @return verify result
        ///     * @throws AlgorithmCallingException if the algorithm running failed.
        ///     * @throws IllegalArgumentException  if the sign or data is null.
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            4,
            112,
            108
        })]
        public bool verify(byte[] sign, byte[] data)
        {
            Signature signature = Signature.getInstance(Algorithm.Sm2Instance, Algorithm.NoneInstance);
            signature.setUserID(DEFAULT_USER_ID);
            // The signature is passed last, so the argument order differs from this method's own
            // parameters.
            return signature.verify(publicKey, data, sign);
        }

        /// <summary>
        ///     * Decrypts the data with the SM2 private key, the input format is C1||C3||C2.
        ///     *
        ///     * @param data the data to be decrypted, the format is C1||C3||C2.
        ///     * @return the data decrypted.
        ///     * @throws AlgorithmCallingException if the algorithm running failed.
        ///     * @throws IllegalArgumentException  if the data is null.
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            45,
            117
        })]
        public byte[] decrypt(byte[] data)
        {
            Cipher cipher = Cipher.getInstance(Algorithm.Sm2Instance, Mode.NoneInstance, Padding.NoPaddingInstance);
            return cipher.decrypt(privateKey, data);
        }

        /// <summary>
        ///     * Decrypts the data with the SM2 private key, the input format is C1||C2||C3.
        ///     *
        ///     * @param data the data to be decrypted, the format is C1||C2||C3.
        ///     * @return the data decrypted.
        ///     * @throws AlgorithmCallingException if the algorithm running failed.
        ///     * @throws IllegalArgumentException  if the data is null.
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            55,
            117
        })]
        public byte[] decryptWithC1C2C3(byte[] data)
        {
            Cipher cipher = Cipher.getInstance(Algorithm.Sm2Instance, Mode.NoneInstance, Padding.NoPaddingInstance);
            // The input is brought back to C1||C3||C2 first, because that is the only layout the
            // cipher decrypts.
            return cipher.decrypt(privateKey, C1C2C3ToC1C3C2(data));
        }
        
        public byte[] getPublicKey()
        {
            return publicKey;
        }
        
        public byte[] getPrivateKey()
        {
            return privateKey;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159,
            163,
            104,
            103,
            103
        })]
        private SM2(byte[] publicKey, byte[] privateKey)
        {
            this.publicKey = publicKey;
            this.privateKey = privateKey;
        }

        /// <summary>
        /// 编码成BER签名, 输出格式 <code>30 L1 02 L2 r 02 L3 s</code>.
        /// 具体格式约定参考<link>https://www.itu.int/ITU-T/formal-language/itu-t/x/x680/1994/Basic-Encoding.html</link>
        ///     * Encode to BER signature, the data format is:   <code>30 L1 02 L2 r 02 L3 s</code>
        ///     * Specification Link: <link>https://www.itu.int/ITU-T/formal-language/itu-t/x/x680/1994/Basic-Encoding.html</link>
        ///     * @param sign The result of Signature#sign(bytes)
        ///     * @return DER encoded signature <link>https://github.com/bcgit/bc-csharp/blob/master/crypto/src/asn1/x9/DerEncoder.cs</link>
        ///     * @throws AlgorithmCallingException Algorithm exception
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [Throws(new string[] { "io.soft.algorithm.exception.AlgorithmCallingException" })]
        [LineNumberTable(new byte[]
        {
            160,
            77,
            104,
            104,
            107,
            108,
            102,
            114,
            146,
            127,
            4,
            98
        })]
        private byte[] encodeDERSignature(byte[] sign)
        {
            // The input must be the 64-byte R||S output of sign: R is bytes 0 to 31 and S is bytes
            // 32 to 63.
            byte[] r = new byte[32];
            byte[] s = new byte[32];
            Array.Copy(sign, 0, r, 0, 32);
            Array.Copy(sign, 32, s, 0, 32);
            ASN1EncodableVector v = new ASN1EncodableVector();
            // Signum 1 makes the 32 bytes read as unsigned. When the top bit is set, the DER
            // integer gains a leading 0x00, so its content is 33 bytes instead of 32.
            v.add(new ASN1Integer(new BigInteger(1, r)));
            v.add(new ASN1Integer(new BigInteger(1, s)));
            byte[] result;
            try
            {
                // The IOException from encoding is wrapped so that callers only ever see
                // AlgorithmCallingException.
                result = new DERSequence(v).getEncoded();
            }
            catch (IOException ex)
            {
                throw new AlgorithmCallingException("Encode DER signature failed.", ex);
            }

            return result;
        }

        /// <summary>
        /// 解编码BER签名
        ///     * Decoding for BER encoding, the BER encoding as follow:
        ///     * <code>30 L1 02 L2 r 02 L3 s </code>
        ///     * @param sign The DER encoded signature.
        ///     * @return the signature
        ///     * @throws AlgorithmCallingException Algorithm exception
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [Throws(new string[] { "io.soft.algorithm.exception.AlgorithmCallingException" })]
        [LineNumberTable(new byte[]
        {
            160,
            98,
            119,
            140,
            108,
            103,
            113,
            114,
            105,
            110,
            111,
            109,
            110,
            127,
            3,
            98
        })]
        private byte[] decodeDERSignature(byte[] sign)
        {
            Checker.check(sign != null, "the sign of sm2 signature verify can not be null.", new object[0]);
            ASN1InputStream asn1InputStream = new ASN1InputStream((InputStream) new ByteArrayInputStream(sign));
            try
            {
                // The casts and nextElement calls throw on any other structure, such as a
                // non-sequence or a missing integer. The catch below turns those into
                // AlgorithmCallingException, so a malformed signature throws instead of returning
                // false.
                ASN1Sequence asn1Sequence = (ASN1Sequence) asn1InputStream.readObject();
                Enumeration objects = asn1Sequence.getObjects();
                BigInteger r = ((ASN1Integer) objects.nextElement()).getValue();
                BigInteger s = ((ASN1Integer) objects.nextElement()).getValue();
                byte[] rs = new byte[64];
                // toByteArray can return 33 bytes, with a sign byte, or fewer than 32 when leading
                // bytes are zero. format brings each value to exactly 32 bytes.
                byte[] rBytes = format(r.toByteArray());
                byte[] sBytes = format(s.toByteArray());
                Array.Copy(rBytes, 0, rs, 0, 32);
                Array.Copy(sBytes, 0, rs, 32, 32);
                return rs;
            }
            catch (System.Exception ex)
            {
                throw new AlgorithmCallingException("Parse DER signature failed.", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Throws(new string[] { "io.soft.algorithm.exception.AlgorithmCallingException" })]
        [LineNumberTable(new byte[]
        {
            123,
            105,
            144,
            104,
            107,
            112,
            112
        })]
        private byte[] C1C3C2ToC1C2C3(byte[] c)
        {
            // The layout is C1 (64 bytes), then C3 (32 bytes), then C2 (the rest). So 96 bytes is
            // the smallest input accepted, and that input has an empty C2.
            if (c == null || c.Length < 96)
            {
                throw new AlgorithmCallingException(
                    "Illegal cipherText, the size must be more than 96 bytes.");
            }

            byte[] result = new byte[c.Length];
            // C1, the first 64 bytes, keeps its place in both layouts.
            Array.Copy(c, 0, result, 0, 64);
            // C2 moves up to start right after C1. For a 100-byte input, bytes 96 to 99 land at 64
            // to 67.
            Array.Copy(c, 96, result, 64, c.Length - 96);
            // C3 goes to the tail. In the 100-byte case, bytes 64 to 95 land at 68 to 99.
            Array.Copy(c, 64, result, c.Length - 32, 32);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Throws(new string[] { "io.soft.algorithm.exception.AlgorithmCallingException" })]
        [LineNumberTable(new byte[]
        {
            106,
            105,
            144,
            104,
            107,
            112,
            112
        })]
        private byte[] C1C2C3ToC1C3C2(byte[] c)
        {
            // The same 96-byte minimum applies: a 64-byte C1 and a 32-byte C3, with a C2 that may
            // be empty.
            if (c == null || c.Length < 96)
            {
                throw new AlgorithmCallingException(
                    "Illegal cipherText, the size must be more than 95 bytes.");
            }

            byte[] result = new byte[c.Length];
            // C1 is unchanged in both layouts.
            Array.Copy(c, 0, result, 0, 64);
            // C3 is the last 32 bytes in this layout. For a 100-byte input, bytes 68 to 99 move to
            // 64 to 95.
            Array.Copy(c, c.Length - 32, result, 64, 32);
            // C2 follows C3. In the 100-byte case, bytes 64 to 67 move to 96 to 99.
            Array.Copy(c, 64, result, 96, c.Length - 96);
            return result;
        }

        [LineNumberTable(new byte[]
        {
            160,
            123,
            102,
            130,
            104,
            102,
            145,
            143
        })]
        private byte[] format(byte[] value)
        {
            // This brings a big-endian integer to exactly 32 bytes. A value that is already 32
            // bytes is returned as the same array, not a copy.
            if (value.Length == 32)
            {
                return value;
            }

            byte[] padded = new byte[32];
            if (value.Length > 32)
            {
                // Longer input keeps its low 32 bytes. For example, a 33-byte value with a leading
                // 0x00 sign byte loses that byte.
                Array.Copy(value, value.Length - 32, padded, 0, 32);
            }
            else
            {
                // Shorter input is left-padded with zeros. For example, a 31-byte value is copied
                // to offset 1 behind one 0x00.
                Array.Copy(value, 0, padded, 32 - value.Length, value.Length);
            }

            return padded;
        }

        /// <summary>
        ///     * Create a SM2 instance with the random public and private keys
        ///     *
        ///     * @return A new instance of SM2
        ///     * @throws AlgorithmCallingException if the algorithm running failed.
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159,
            169,
            102,
            103
        })]
        public static SM2 newInstance()
        {
            KeyPairGenerator sm = KeyPairGenerator.getSM2();
            KeyPair keyPair = sm.generator();
            // This calls the constructor directly, so the 65-byte prefix stripping in
            // newInstance(byte[], byte[]) does not apply to generated keys.
            return new SM2(keyPair.getPublicKey(), keyPair.getPrivateKey());
        }
        
        /// <summary>
        ///     * <p>Signature the data with the specific user id which String only contains numbers and letters. </p>
        ///     * <p>Test vector:</p>
        ///     *<ul>
        ///     * <li> userId = {@code "1234567812345678".getBytes()}</li>
        ///     * <li> data = {@code "message digest".getBytes()}</li>
        ///     * <li> privateKey = {@code "39471794d7d437ac7ed9d5c686512d1d087a12fbc46e537f6eb961b3a6870267".getBytes()}</li>
        ///     * <li> publicKey = {@code "09f9df311e5421a150dd7d161e4bc5c672179fad1833fc076bb08ff356f35020ccea490ce26775194a"
        ///     + "e93db583e435aa17b2d6bf5f6d5b78a0bf55cd1e6fe9aec" }
        ///     * or {@code "049f9df311e5421a150dd7d161e4bc5c672179fad1833fc076bb08ff356f35020ccea490ce26775194a"
        ///     + "e93db583e435aa17b2d6bf5f6d5b78a0bf55cd1e6fe9aec" }</li>
        ///     * </ul>
        ///     *
        ///     * @param data   the data to be signed.
        ///     * @param userId the user id for SM2 signature, if the userId.length equal to 0,
        ///     * will be used the default user id {@code "1234567812345678".getBytes()}.
        ///     * @return the signature of data for SM2.
        ///     * @throws AlgorithmCallingException if the algorithm running failed.
        ///     * @throws IllegalArgumentException  if the data is null or the user id include the character is not [A-Za-z0-9],
        ///     * or the length of the userId is more than UINT32.MAX_VALUE.
        ///     *
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159,
            190,
            112,
            104
        })]
        public byte[] sign(byte[] data, byte[] userId)
        {
            Signature signature = Signature.getInstance(Algorithm.Sm2Instance, Algorithm.NoneInstance);
            // The same id must be given to verify(sign, data, userId), or verification fails.
            signature.setUserID(userId);
            return signature.sign(privateKey, data);
        }
        
        /// <summary>
        ///     * <p>Verify the signature of data with the specific signature, user id and the SM2 public key.</p>
        ///     * <p>Test vector:</p>
        ///     * <ul>
        ///     * <li> userId = {@code "1234567812345678".getBytes()}</li>
        ///     * <li> data = {@code "message digest".getBytes()}</li>
        ///     * <li> privateKey = {@code "39471794d7d437ac7ed9d5c686512d1d087a12fbc46e537f6eb961b3a6870267".getBytes()}</li>
        ///     * <li> publicKey = {@code "09f9df311e5421a150dd7d161e4bc5c672179fad1833fc076bb08ff356f35020ccea490ce26775194a"
        ///     + "e93db583e435aa17b2d6bf5f6d5b78a0bf55cd1e6fe9aec" }
        ///     * or {@code "049f9df311e5421a150dd7d161e4bc5c672179fad1833fc076bb08ff356f35020ccea490ce26775194a"
        ///     + "e93db583e435aa17b2d6bf5f6d5b78a0bf55cd1e6fe9aec" }</li>
        ///     * </ul>
        ///     *
        ///     * @param sign   the signature of data, the format is R||S.
        ///     * @param data   the data to be verified.
        ///     * @param userId the user id for SM2  verification, if the userId.length equal to 0,
        ///     * will be used the default user id {@code "1234567812345678".getBytes()}.
        ///     * @return verify result
        ///     * @throws AlgorithmCallingException if the algorithm running failed.
        ///     * @throws IllegalArgumentException  if the data is null  or sign is illegal or the user id include the character
        ///     * is not [A-Za-z0-9],   * or the length of the userId is more than UINT32.MAX_VALUE
        ///     *
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            10,
            112,
            104
        })]
        public bool verify(byte[] sign, byte[] data, byte[] userId)
        {
            Signature signature = Signature.getInstance(Algorithm.Sm2Instance, Algorithm.NoneInstance);
            signature.setUserID(userId);
            return signature.verify(publicKey, data, sign);
        }
        
        /// <summary>
        ///     * Signature the data with the specific user id which String only contains numbers and letters,
        ///     * the signature of data is in DER encoding.
        ///     *
        ///     * @param data the data to be signed.
        ///     * @return the signature in format of bcgit der.
        ///     * @throws AlgorithmCallingException if the algorithm running failed.
        ///     * @throws IllegalArgumentException  if the data is null.
        ///     *
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            16,
            112,
            108
        })]
        public byte[] signWithDer(byte[] data)
        {
            Signature signature = Signature.getInstance(Algorithm.Sm2Instance, Algorithm.NoneInstance);
            signature.setUserID(DEFAULT_USER_ID);
            // The raw R||S result is re-encoded as a DER sequence of two integers.
            return encodeDERSignature(signature.sign(privateKey, data));
        }
        
        /// <summary>
        ///     * Signature the data with the specific user id which String only contains numbers and letters,
        ///     * the signature of data is in DER encoding.
        ///     *
        ///     * @param data the data to be signed.
        ///     * @return the signature in format of bcgit der.
        ///     * @throws AlgorithmCallingException if the algorithm running failed.
        ///     * @throws IllegalArgumentException  if the data is null.
        ///     *
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            22,
            112,
            104
        })]
        public byte[] signWithDer(byte[] data, byte[] userId)
        {
            Signature signature = Signature.getInstance(Algorithm.Sm2Instance, Algorithm.NoneInstance);
            signature.setUserID(userId);
            // The id given here must also be used by verifyWithDer(sign, data, userId) on the
            // other side.
            return encodeDERSignature(signature.sign(privateKey, data));
        }

        /// <summary>
        ///     * Verify the signature of data with the specific SM2 public key, the signature will be
        ///     * parsed in DER encoding.
        ///     *
        ///     * @param sign the signature to be DER encoding.
        ///     * @param data the data to be verified signature.
        ///     * @return verify result
        ///     * @throws AlgorithmCallingException if the algorithm running failed.
        ///     * @throws IllegalArgumentException  if the sign or vector is null.
        ///     *
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            28,
            112,
            108
        })]
        public bool verifyWithDer(byte[] sign, byte[] data)
        {
            Signature signature = Signature.getInstance(Algorithm.Sm2Instance, Algorithm.NoneInstance);
            signature.setUserID(DEFAULT_USER_ID);
            // The DER input is decoded before verifying. A malformed encoding throws
            // AlgorithmCallingException instead of returning false.
            return signature.verify(publicKey, data, decodeDERSignature(sign));
        }

        /// <summary>
        ///     * Verify the signature of data with the specific SM2 public key, the signature will be
        ///     * parsed in DER encoding.
        ///     *
        ///     * @param sign the signature be DER encoding.
        ///     * @param data the data to be verified signature.
        ///     * @param userId the userId of SM2 with DER encoding.
        ///     * @return verify result
        ///     * @throws AlgorithmCallingException if the algorithm running failed.
        ///     * @throws IllegalArgumentException  if the sign or vector is null.
        ///     *
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            34,
            112,
            104
        })]
        public bool verifyWithDer(byte[] sign, byte[] data, byte[] userId)
        {
            Signature signature = Signature.getInstance(Algorithm.Sm2Instance, Algorithm.NoneInstance);
            signature.setUserID(userId);
            // As in the default-id overload, a malformed DER signature throws instead of returning
            // false.
            return signature.verify(publicKey, data, decodeDERSignature(sign));
        }
        
        /// <summary>
        ///     * Key exchange with the method of SM2 KeyExchange.
        ///     *
        //       * @param organizer the user who start the key exchange.
        ///     * @param tempPrivateKey the temporary sm2 private key which is random generation by using of the user.
        ///     * @param otherPublicKey the static sm2 public key of other user which is parameter B.
        ///     * @param otherTempPublicKey the temporary sm2 public key of other user which is parameter B.
        ///     * @param userId the userId of the user, if the userId.length equal to 0,
        ///     *               will be used the default user id {@code "1234567812345678".getBytes()}.
        ///     * @param otherUserId the userId of the other user, if the userId.length equal to 0,
        ///     *               will be used the default user id {@code "1234567812345678".getBytes()}.
        ///     * @param keySize the length of the result of key exchange.
        ///     * @return the shared secret
        ///     * @throws AlgorithmCallingException if the algorithm running failed.
        ///     * @throws IllegalArgumentException
        ///     *                          1).If the tempPrivateKey or otherPublicKey or otherTempPublic key is null.
        ///     *                          2).If the user id include chars  is not [A-Za-z0-9], or the length
        ///     *                             of them is more than UINT32.MAX_VALUE.
        ///     *                          3).If the key exchange result size  is over parameter  (1<<32) -1.
        ///     *
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159,
            115,
            130,
            119,
            119,
            152,
            136,
            102,
            103,
            235,
            60
        })]
        public byte[] keyExchange(bool organizer, SM2 tempPrivateKey, SM2 otherPublicKey, SM2 otherTempPublicKey,
            byte[] userId, byte[] otherUserId, int keySize)
        {
            // The organizer flag is passed through as v != 0, so this conversion does not change
            // its value.
            var v = organizer ? 1 : 0;
            // These checks run before any getter is called on the arguments, so a null argument
            // gives the argument error instead of a null dereference.
            Checker.check(tempPrivateKey != null,
                "the temporary private key for sm2 key agreement can not be null.", new object[0]);
            Checker.check(otherPublicKey != null,
                "the static public key of other user can not be null.", new object[0]);
            Checker.check(otherTempPublicKey != null,
                "the temporary public key of other user can not be null.", new object[0]);
            // This instance supplies its own static private key. The other three instances each
            // supply one key: the temporary private key, then the other side's static and
            // temporary public keys.
            return KeyAgreement.SM2KeyExchange(v != 0, privateKey,
                tempPrivateKey.getPrivateKey(), otherPublicKey.getPublicKey(), otherTempPublicKey.getPublicKey(), userId,
                otherUserId, keySize);
        }

        /// <summary>
        ///     * Key exchange with the method of SM2 KeyExchange.
        ///     *
        //       * @param organizer the user who start the key exchange.
        ///     * @param tempPrivateKey the temporary sm2 private key which is random generation by using of the user.
        ///     * @param otherPublicKey the static sm2 public key of other user which is parameter B.
        ///     * @param otherTempPublicKey the temporary sm2 public key of other user which is parameter B.
        ///     * @param keySize the length of the result of key exchange.
        ///     * @return the shared secret
        ///     * @throws AlgorithmCallingException if the algorithm running failed.
        ///     * @throws IllegalArgumentException
        ///     *                          1).If the tempPrivateKey or otherPublicKey or otherTempPublic key is null.
        ///     *                          2).If the user id include chars  is not [A-Za-z0-9], or the length
        ///     *                             of them is more than UINT32.MAX_VALUE.
        ///     *                          3).If the key exchange result size  is over parameter  (1<<32) -1.
        ///     *
        //      
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159,
            111,
            130,
            119,
            119,
            152,
            136,
            102,
            103,
            241,
            60
        })]
        public byte[] keyExchange(bool organizer, SM2 tempPrivateKey, SM2 otherPublicKey, SM2 otherTempPublicKey,
            int keySize)
        {
            var v = organizer ? 1 : 0;
            Checker.check(tempPrivateKey != null,
                "the temporary private key for sm2 key agreement can not be null.", new object[0]);
            Checker.check(otherPublicKey != null,
                "the static public key of other user can not be null.", new object[0]);
            Checker.check(otherTempPublicKey != null,
                "the temporary public key of other user can not be null.", new object[0]);
            // Both ids are the default. The other side must also use defaults, or the ids it
            // passes must equal them, to reach the same shared secret.
            return KeyAgreement.SM2KeyExchange(v != 0, privateKey,
                tempPrivateKey.getPrivateKey(), otherPublicKey.getPublicKey(), otherTempPublicKey.getPublicKey(),
                DEFAULT_USER_ID, DEFAULT_USER_ID, keySize);
        }

        [LineNumberTable(15)]
        static SM2()
        {
            // getBytes uses the platform charset. This string is ASCII digits only, which encode
            // to the same 16 bytes in ASCII-compatible charsets.
            DEFAULT_USER_ID = java.lang.String.instancehelper_getBytes("1234567812345678");
        }
    }
}
