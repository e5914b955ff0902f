/*
 * Turns UTF-8 text into a Base64 MD5 digest or Base64 ciphertext, and turns that ciphertext back
 * into text. The cipher methods come in encrypt/decrypt pairs that differ in how they get key
 * bytes. The first pair uses a Base64-decoded key and vector with Rijndael's default CBC and PKCS7
 * through a CryptoStream. The second uses a space-padded UTF-8 key in ECB mode. The third copies a
 * UTF-8 key and IV into 16-byte arrays, lets the caller choose padding and mode, and returns null
 * on any exception. Text encrypted by one pair decrypts only with the same pair and the same key
 * strings.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace K.Core.Tools
{
    /// <summary>
    /// MD5加密
    /// </summary>
    public static class EncryptionExtension
    {
        /// <summary>
        /// NetCall Md5 base编码加密
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string MD5Encrypt64(string source)
        {
            MD5 md5 = MD5.Create();
            // A 16-byte MD5 digest always encodes to 24 Base64 characters.
            return System.Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(source)));
        }

        #region ==AES加密==
        /// <summary>  
        /// Aes加密 key = 32字节(256 bit)，vector = 16字节(128 bit) 和后台约定采用该方式
        /// </summary>  
        /// <param name="encrypteStr">待加密内容</param>  
        /// <param name="key">加密密钥(至少32字节)</param> 
        /// <param name="vector">加密向量(至少16字节)</param>
        /// <returns></returns>  
        public static string AESEncryptedString(this string encrypteStr, string key, string vector)
        {
            byte[] bPlain = Encoding.UTF8.GetBytes(encrypteStr);
            byte[] bKey = new byte[32];
            byte[] bVector = new byte[16];
            // key must decode to at least 32 bytes and vector to at least 16, or Array.Copy
            // throws; any bytes beyond those are ignored.
            Array.Copy(System.Convert.FromBase64String(key), bKey, bKey.Length);
            Array.Copy(System.Convert.FromBase64String(vector), bVector, bVector.Length);
            // Rijndael.Create defaults to CBC and PKCS7, and the matching decrypt overload relies
            // on the same defaults.
            Rijndael dam = Rijndael.Create();
            using (MemoryStream stream = new MemoryStream())
            {
                using (CryptoStream s = new CryptoStream(stream, dam.CreateEncryptor(bKey, bVector), CryptoStreamMode.Write))
                {
                    s.Write(bPlain, 0, bPlain.Length); //write the cipher
                    // FlushFinalBlock writes the last padded block; reading the MemoryStream
                    // before this call would miss those bytes.
                    s.FlushFinalBlock();

                    return System.Convert.ToBase64String(stream.ToArray());
                }
            }
        }


        /// <summary>
        /// Aes解密 key = 32字节(256 bit)，vector = 16字节(128 bit) 和后台约定采用该方式
        /// </summary>
        /// <param name="decryptStr">加密串</param>
        /// <param name="key">密钥</param>
        /// <param name="vector">加密向量(至少16字节)</param>
        public static string AESDecryptString(this string decryptStr, string key, string vector)
        {
            // The input must be Base64, or FromBase64String throws FormatException.
            byte[] bListMsg = System.Convert.FromBase64String(decryptStr);
            byte[] bKey = new byte[32];
            byte[] bVector = new byte[16];
            Array.Copy(System.Convert.FromBase64String(key), bKey, bKey.Length);
            Array.Copy(System.Convert.FromBase64String(vector), bVector, bVector.Length);
            Rijndael dam = Rijndael.Create();
            using (MemoryStream stream = new MemoryStream(bListMsg))
            {
                using (CryptoStream s = new CryptoStream(stream, dam.CreateDecryptor(bKey, bVector), CryptoStreamMode.Read))
                {
                    using (MemoryStream returnStream = new MemoryStream())
                    {
                        byte[] tempBytes = new byte[1024];
                        int size = 0;
                        // Reads 1024 bytes at a time until Read returns 0. A wrong key or vector
                        // usually shows up here as a CryptographicException when the padding is
                        // removed.
                        while ((size = s.Read(tempBytes, 0, tempBytes.Length)) > 0)
                        {
                            returnStream.Write(tempBytes, 0, size);
                        }
                        returnStream.ToArray();
                        return Encoding.UTF8.GetString(returnStream.ToArray());
                    }
                }
            }
        }
        /// <summary>  
        /// Aes加密 key = 32字节(256 bit)和后台约定采用该方式
        /// </summary>  
        /// <param name="encrypteStr">待加密内容</param>  
        /// <param name="key">加密密钥</param> 
        /// <returns></returns>  
        public static string AESEncryptedString(this string encrypteStr, string key)
        {
            byte[] bPlain = Encoding.UTF8.GetBytes(encrypteStr);
            byte[] bKey = new byte[32];
            // PadRight fills the key with spaces to 32 characters before encoding, so "abc"
            // becomes 3 letters plus 29 spaces. A longer key, or one whose UTF-8 form is over 32
            // bytes, is cut to its first 32 bytes.
            Array.Copy(Encoding.UTF8.GetBytes(key.PadRight(bKey.Length)), bKey, bKey.Length);
            using (MemoryStream stream = new MemoryStream())
            {
                Rijndael dam = Rijndael.Create();
                // ECB takes no IV, so only the key has to match between encrypt and decrypt.
                dam.Mode = CipherMode.ECB;
                dam.Padding = PaddingMode.PKCS7;
                dam.KeySize = 128;
                // Assigning a 32-byte Key sets KeySize to 256, replacing the 128 set on the line
                // above.
                dam.Key = bKey;
                using (CryptoStream s = new CryptoStream(stream, dam.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    s.Write(bPlain, 0, bPlain.Length); //write the cipher
                    s.FlushFinalBlock();
                    // Clear wipes the key material held by the algorithm object once the final
                    // block has been written.
                    dam.Clear();
                    return System.Convert.ToBase64String(stream.ToArray());
                }
            }
        }
        /// <summary>
        /// Aes解密 key = 256 bit和后台约定采用该方式
        /// </summary>
        /// <param name="decryptStr">待加密内容</param> 
        /// <param name="key">加密密钥</param> 
        public static string AESDecryptString(this string decryptStr, string key)
        {
            byte[] bListMsg = System.Convert.FromBase64String(decryptStr);
            byte[] bKey = new byte[32];
            Array.Copy(Encoding.UTF8.GetBytes(key.PadRight(bKey.Length)), bKey, bKey.Length);
            using (MemoryStream stream = new MemoryStream(bListMsg))
            {
                Rijndael dam = Rijndael.Create();
                dam.Mode = CipherMode.ECB;
                dam.Padding = PaddingMode.PKCS7;
                dam.KeySize = 128;
                // Uses the same key derivation and ECB/PKCS7 settings as the encrypting overload,
                // so the two round-trip.
                dam.Key = bKey;
                using (CryptoStream s = new CryptoStream(stream, dam.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    byte[] bTemp = new byte[bListMsg.Length + 32];
                    // PKCS7 plaintext is never longer than its ciphertext, so a buffer 32 bytes
                    // longer than the input has room; the count that Read returns sets the size of
                    // the result.
                    int iPlainCount = s.Read(bTemp, 0, bListMsg.Length + 32);

                    byte[] bDec = new byte[iPlainCount];
                    Array.Copy(bTemp, 0, bDec, 0, iPlainCount);
                    dam.Clear();
                    return Encoding.UTF8.GetString(bDec);
                }
            }
        }
        #endregion


        #region==AES加密==
        /// <summary>
        /// 加密(AES-256/CBC/PKCS7)
        /// </summary>
        /// <param name="source">明文</param>
        /// <param name="key">密钥</param>
        /// <param name="iv">密钥偏移量</param>
        /// <param name="padding">填充方式</param>
        /// <param name="mode">加密模式</param>
        /// <returns></returns>
        public static string AESEncrypt(this string source, string key, string iv = "", PaddingMode padding = PaddingMode.PKCS7, CipherMode mode = CipherMode.CBC)
        {
            try
            {
                byte[] keyBytes = Encoding.UTF8.GetBytes(key);
                byte[] sourceBytes = Encoding.UTF8.GetBytes(source);
                byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
                byte[] keyBytesFor256Bits = new byte[16];
                byte[] ivBytesFo128Bits = new byte[16];
                // Keys over 16 UTF-8 bytes are cut to 16; shorter ones are copied and the
                // remaining bytes stay zero, e.g. "secret" gives 6 bytes then 10 zeros. The IV is
                // shaped the same way.
                if (keyBytes.Length > keyBytesFor256Bits.Length)
                {
                    System.Array.Copy(keyBytes, keyBytesFor256Bits, keyBytesFor256Bits.Length);
                }
                else
                {
                    System.Array.Copy(keyBytes, keyBytesFor256Bits, keyBytes.Length);
                }
                if (ivBytes.Length > ivBytesFo128Bits.Length)
                {
                    System.Array.Copy(ivBytes, ivBytesFo128Bits, ivBytesFo128Bits.Length);
                }
                else
                {
                    System.Array.Copy(ivBytes, ivBytesFo128Bits, ivBytes.Length);
                }
                Aes aes = System.Security.Cryptography.Aes.Create();
                aes.KeySize = 256;
                aes.BlockSize = 128;
                aes.Padding = padding;
                aes.Mode = mode;
                // The key length decides the cipher, not the KeySize line: these 16 bytes run AES
                // with a 128-bit key.
                aes.Key = keyBytesFor256Bits;
                aes.IV = ivBytesFo128Bits;

                // TransformFinalBlock encrypts the whole input and its padding in one call.
                return System.Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(sourceBytes, 0, sourceBytes.Length));
            }
            catch (Exception)
            {
                // Any failure, such as a null argument or a padding/mode pair the input length
                // does not fit, returns null instead of throwing.
                return null;
            }
        }
        /// <summary>
        /// 解密(AES-256/CBC/PKCS7)
        /// </summary>
        /// <param name="source">密文</param>
        /// <param name="key">密钥</param>
        /// <param name="iv">密钥偏移量</param>
        /// <param name="padding">填充方式</param>
        /// <param name="mode">加密模式</param>
        /// <returns></returns>
        public static string AESDecrypt(this string source, string key, string iv = "", PaddingMode padding = PaddingMode.PKCS7, CipherMode mode = CipherMode.CBC)
        {
            try
            {
                byte[] keyBytes = Encoding.UTF8.GetBytes(key);
                // source must be Base64 ciphertext; malformed text is caught below and returns
                // null.
                byte[] sourceBytes = System.Convert.FromBase64String(source);
                byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
                byte[] keyBytesFor256Bits = new byte[16];
                byte[] ivBytesFo128Bits = new byte[16];
                if (keyBytes.Length > keyBytesFor256Bits.Length)
                {
                    System.Array.Copy(keyBytes, keyBytesFor256Bits, keyBytesFor256Bits.Length);
                }
                else
                {
                    System.Array.Copy(keyBytes, keyBytesFor256Bits, keyBytes.Length);
                }
                if (ivBytes.Length > ivBytesFo128Bits.Length)
                {
                    System.Array.Copy(ivBytes, ivBytesFo128Bits, ivBytesFo128Bits.Length);
                }
                else
                {
                    System.Array.Copy(ivBytes, ivBytesFo128Bits, ivBytes.Length);
                }
                Aes aes = System.Security.Cryptography.Aes.Create();
                aes.KeySize = 256;
                aes.BlockSize = 128;
                aes.Padding = padding;
                aes.Mode = mode;
                aes.Key = keyBytesFor256Bits;
                aes.IV = ivBytesFo128Bits;
                // A key, IV, padding or mode that differs from the ones used to encrypt typically
                // fails here when the padding is removed, or yields garbled text.
                byte[] plainBytes = aes.CreateDecryptor().TransformFinalBlock(sourceBytes, 0, sourceBytes.Length);

                return Encoding.UTF8.GetString(plainBytes);
            }
            catch (Exception)
            {
                // Callers cannot tell bad input from a failed decryption, because both return
                // null.
                return null;
            }
        }
        #endregion
    }
}
