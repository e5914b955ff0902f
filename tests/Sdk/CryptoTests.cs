/*
 * These tests check the crypto SDK against published vectors and round trips. They cover SM2
 * signing, verification and both ciphertext layouts, the SM3 digest, SM4 in ECB and CTR modes,
 * AES-CBC file encryption, the UnionFileEncAPI file pair and a three-key DES CMAC. One test also
 * builds a signed reply envelope by hand and passes it to WelrarexUtil.verity. Each test builds
 * its own keys and temporary files, so none of them relies on state left by another.
 */
using System.IO;
using System.Linq;
using System.Text;
using io.soft.algorithm.api;
using io.soft.algorithm.custom.calviro;
using io.soft.algorithm.util;
using Xunit;

namespace KPos.Tests.Sdk
{
    /// <summary>Job 1: the national-crypto API (SM2 sign/verify and encrypt/decrypt, SM3, SM4) and the calviro
    /// file encryption.</summary>
    public class CryptoTests
    {
        // The GM/T 0003.5 sample key pair that SM2.sign/verify's doc comment names (user id "1234567812345678",
        // data "message digest"); the comment's own copy of the keys is garbled (odd-length hex).
        const string Pub = "09f9df311e5421a150dd7d161e4bc5c672179fad1833fc076bb08ff356f35020ccea490ce26775a52dc6ea718cc1aa600aed05fbf35e084a6632f6072da9ad13";
        /// <summary>
        /// Private scalar as 64 hex digits, which is 32 bytes for the 256-bit SM2 curve.
        /// </summary>
        const string Priv = "3945208f7b2144b13f36e38ac6d39f95889393692860b51a42fb81ef4df7c5b8";

        [Fact]
        public void Sm2_signs_verifies_and_encrypts_and_sm3_sm4_give_the_standard_results()
        {
            // The stored public key has no prefix, so 04 is added to mark an uncompressed point as
            // SEC 1 encodes it.
            var sm2 = SM2.newInstance(Hex.decode("04" + Pub), Hex.decode(Priv));
            byte[] data = Encoding.ASCII.GetBytes("message digest"), id = Encoding.ASCII.GetBytes("1234567812345678");
            byte[] sig = sm2.sign(data, id);
            // A raw SM2 signature is r followed by s, 32 bytes each on this curve, which makes 64.
            Assert.Equal(64, sig.Length);
            Assert.True(sm2.verify(sig, data, id));
            // signWithDer takes no user id, and verifyWithDer must accept the DER-encoded
            // signature it produces.
            Assert.True(sm2.verifyWithDer(sm2.signWithDer(data), data));
            // Flipping one bit in byte 10, which falls inside r, must make the raw verification
            // fail.
            sig[10] ^= 1;
            Assert.False(sm2.verify(sig, data, id));
            // SM2 signatures are randomised, so a fresh signature is made and checked against data
            // that differs only in its last letter's case.
            Assert.False(sm2.verify(sm2.sign(data, id), Encoding.ASCII.GetBytes("message digesT"), id));

            Assert.Equal("encryption standard", Encoding.UTF8.GetString(sm2.decrypt(sm2.encrypt(Encoding.UTF8.GetBytes("encryption standard")))));
            // The C1C2C3 pair must read its own layout back; the default encrypt and decrypt pair
            // is checked separately on the line above.
            Assert.Equal("C1C2C3", Encoding.UTF8.GetString(sm2.decryptWithC1C2C3(sm2.encryptWithC1C2C3(Encoding.UTF8.GetBytes("C1C2C3")))));

            // The standard SM3 digest of "abc"; Hex.encode's letter case is normalised before
            // comparing.
            Assert.Equal("66c7f0f462eeedd9d1f2d46bdc10e4e24167c4875cf2f7a2297da02b8f4ba8e0",
                Hex.encode(Digest.digest(Encoding.ASCII.GetBytes("abc"), DigestAlg.SM3)).ToLowerInvariant());
            var sm4 = SymmetricKey.newInstance(SymmetricAlg.SM4, Hex.decode("0123456789abcdeffedcba9876543210"));
            // The standard single-block SM4 example uses the same 16 bytes as key and plaintext,
            // and NoPadding keeps the output at exactly one block.
            byte[] block = sm4.encryptECB(Hex.decode("0123456789abcdeffedcba9876543210"), Padding.NoPadding);
            Assert.Equal("681edf34d206965e86b3e94f536e4246", Hex.encode(block).ToLowerInvariant());
            Assert.Equal("0123456789abcdeffedcba9876543210", Hex.encode(sm4.decryptECB(block, Padding.NoPadding)).ToLowerInvariant());
        }

        [Fact]
        public void A_reply_that_is_only_signed_is_verified_and_keeps_its_own_body()
        {
            var sm2 = SM2.newInstance(Hex.decode("04" + Pub), Hex.decode(Priv));
            const string body = "{\"respCode\":\"0000\"}";
            // The signed text is appId, responseId, errorCode, accessToken, an empty callbackUrl
            // and the body, joined with no separators and signed without a user id, so the header
            // values below must match these parts exactly.
            string sig = Hex.encode(sm2.sign(Encoding.UTF8.GetBytes("APP0001" + "R1" + "0000000000" + "token-1" + "" + body)));
            // The body is embedded as an escaped JSON string, not as an object, so verity has to
            // parse it after checking the signature.
            string reply = "{\"header\":{\"appId\":\"APP0001\",\"responseId\":\"R1\",\"errorCode\":\"0000000000\",\"accessToken\":\"token-1\",\"callbackUrl\":\"\",\"signData\":\""
                + sig + "\"},\"body\":\"" + body.Replace("\"", "\\\"") + "\"}";
            Assert.Equal("0000", com.welrarex.opensdk.util.WelrarexUtil.verity(sm2, reply).getBody().get("respCode"));
        }

        [Fact]
        public void A_binary_file_encrypted_with_union_file_enc_decrypts_to_the_same_bytes_and_both_report_success()
        {
            // A random folder name keeps parallel or repeated runs from sharing files, and the
            // finally block removes it.
            string dir = Path.Combine(Path.GetTempPath(), "kpos-unionfile-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                // The (byte) cast wraps, so the 3000 bytes repeat 0 to 255 and include every byte
                // value, which tests binary data and not only text.
                byte[] plain = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
                string plainFile = Path.Combine(dir, "plain.bin"), cipherFile = Path.Combine(dir, "cipher.txt"), backFile = Path.Combine(dir, "back.bin");
                File.WriteAllBytes(plainFile, plain);
                var api = new UnionFileEncAPI();
                const string key = "0123456789ABCDEFFEDCBA9876543210";
                // Both calls return 0 on success; the plaintext comparison then shows that the
                // encryption and decryption with the same key and "S" argument round-trip.
                Assert.Equal(0, api.unionEncryptFile(plainFile, cipherFile, 2, "S", key, 1, 1, null));
                Assert.Equal(0, api.unionDecryptFile(cipherFile, backFile, key, "S", 1, 1, null));
                Assert.Equal(plain, File.ReadAllBytes(backFile));
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void An_aes_encrypted_file_decrypts_from_its_first_file_into_its_second()
        {
            string dir = Path.Combine(Path.GetTempPath(), "kpos-aesfile-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                // A 16-byte AES key, and 1000 bytes of input, which is not a multiple of the
                // 16-byte block, so PKCS7 padding has to be added and then stripped.
                byte[] plain = Enumerable.Range(0, 1000).Select(i => (byte)i).ToArray(), key = Hex.decode("000102030405060708090a0b0c0d0e0f");
                string plainFile = Path.Combine(dir, "plain.bin"), cipherFile = Path.Combine(dir, "cipher.bin"), backFile = Path.Combine(dir, "back.bin");
                File.WriteAllBytes(plainFile, plain);
                // setIv returns the cipher, so one zero IV is used for both the encryption and the
                // decryption below.
                var aes = io.soft.algorithm.api.v1.Cipher.getInstance(io.soft.algorithm.api.v1.Algorithm.AES, io.soft.algorithm.api.v1.Mode.CBC, Padding.PKCS7Padding).setIv(new byte[16]);
                aes.encrypt(key, new java.io.File(plainFile), new java.io.File(cipherFile));
                aes.decrypt(key, new java.io.File(cipherFile), new java.io.File(backFile));
                Assert.Equal(plain, File.ReadAllBytes(backFile));
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void Sm4_ctr_decrypts_with_the_same_iv_array_the_encryption_was_given()
        {
            // The same iv array is passed to both initWithCTR calls, so decryption gives back the
            // plaintext only if it starts from the same counter value the encryption started from.
            byte[] key = Hex.decode("0123456789abcdeffedcba9876543210"), iv = new byte[16], plain = Enumerable.Range(0, 32).Select(i => (byte)i).ToArray();
            var sm4 = new io.soft.algorithm.crypto.symmetric.SM4Algorithm();
            sm4.initWithCTR(true, key, iv);
            byte[] cipher = sm4.doFinal(plain);
            sm4.initWithCTR(false, key, iv);
            Assert.Equal(plain, sm4.doFinal(cipher));
        }

        [Fact]
        public void A_3des_cmac_is_the_8_byte_standard_tag()
        {
            // SP 800-38B, three-key TDEA, example with one 64-bit block.
            var cmac = io.soft.algorithm.api.v1.MAC.getInstance(io.soft.algorithm.api.v1.Algorithm.DESede);
            // A 24-byte key gives three-key DESede, and the message is a single 8-byte block, so
            // the tag is 8 bytes long.
            byte[] tag = cmac.mac(Hex.decode("8aa83bf8cbda10620bc1bf19fbb6cd58bc313d4a371ca8b5"), Hex.decode("6bc1bee22e409f96"));
            Assert.Equal("8e8f293136283797", Hex.encode(tag).ToLowerInvariant());
        }
    }
}
