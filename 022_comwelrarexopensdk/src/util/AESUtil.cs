/*
 * Provides stateless AES helpers: it generates a random key, moves keys around as Base64 strings,
 * and encrypts or decrypts byte arrays with "AES/ECB/PKCS5Padding". initKeyString produces a key
 * string. The string overloads of encrypt and decrypt decode that string through getKey, then call
 * the byte-array versions. Those in turn build the key with toKey. Both sides must use the same
 * key string.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using com.welrarex.opensdk.util;
using java.lang;
using java.security;
using javax.crypto;
using javax.crypto.spec;
using org.apache.commons.codec.binary;
using org.apache.commons.codec.digest;

namespace com.welrarex.opensdk.util
{
	[Implements(new string[] { "java.lang.Object" })]
	[SourceFile("AESUtil.java")]
	public class AESUtil : java.lang.Object
	{
		[LineNumberTable(18)]
		public AESUtil()
		{
		}

		public const string KEY_ALGORITHM = "AES";

		public const string CIPHER_ALGORITHM = "AES/ECB/PKCS5Padding";

		// Wraps raw bytes as an AES key without checking their length. A length other than 16, 24
		// or 32 bytes only fails later, when Cipher.init throws InvalidKeyException.
		[LineNumberTable(new byte[]
		{
			159,
			174,
			108
		})]
		private static Key toKey(byte[] key)
		{
			SecretKeySpec secretKeySpec = new SecretKeySpec(key, "AES");
			return secretKeySpec;
		}

		// A 128-bit key makes the returned array 16 bytes long.
		[Throws(new string[]
		{
			"java.security.NoSuchAlgorithmException"
		})]
		[LineNumberTable(new byte[]
		{
			21,
			139,
			139,
			135
		})]
		public static byte[] initKey()
		{
			KeyGenerator keyGenerator = KeyGenerator.getInstance("AES");
			keyGenerator.init(128);
			SecretKey secretKey = keyGenerator.generateKey();
			return secretKey.getEncoded();
		}

		[LineNumberTable(93)]
		public static byte[] getKey(string key)
		{
			return Base64.decodeBase64(key);
		}

		// Mode 2 is Cipher.DECRYPT_MODE. The input must be whole 16-byte blocks that end in valid
		// padding, or doFinal throws IllegalBlockSizeException or BadPaddingException.
		[Throws(new string[]
		{
			"javax.crypto.NoSuchPaddingException",
			"java.security.NoSuchAlgorithmException",
			"java.security.InvalidKeyException",
			"javax.crypto.BadPaddingException",
			"javax.crypto.IllegalBlockSizeException"
		})]
		[LineNumberTable(new byte[]
		{
			159,
			184,
			135,
			139,
			136
		})]
		public static byte[] decrpyt(byte[] data, byte[] key)
		{
			Key secretKey = AESUtil.toKey(key);
			Cipher cipher = Cipher.getInstance("AES/ECB/PKCS5Padding");
			cipher.init(2, secretKey);
			return cipher.doFinal(data);
		}

		// PKCS5 padding always adds 1 to 16 bytes, so 3 input bytes give 16 output bytes and 16
		// input bytes give 32.
		[Throws(new string[]
		{
			"javax.crypto.NoSuchPaddingException",
			"java.security.NoSuchAlgorithmException",
			"java.security.InvalidKeyException",
			"javax.crypto.BadPaddingException",
			"javax.crypto.IllegalBlockSizeException"
		})]
		[LineNumberTable(new byte[]
		{
			7,
			135,
			139,
			136
		})]
		public static byte[] encrypt(byte[] data, byte[] key)
		{
			Key secretKey = AESUtil.toKey(key);
			Cipher cipher = Cipher.getInstance("AES/ECB/PKCS5Padding");
			cipher.init(Cipher.ENCRYPT_MODE, secretKey);
			return cipher.doFinal(data);
		}

		// Returns the MD5 digest of the data as a 32-character lowercase hex string.
		[LineNumberTable(127)]
		public static string shaHex(byte[] data)
		{
			return DigestUtils.md5Hex(data);
		}

		// The 16 key bytes encode to a 24-character Base64 string.
		[Throws(new string[]
		{
			"java.security.NoSuchAlgorithmException"
		})]
		[LineNumberTable(86)]
		public static string initKeyString()
		{
			return Base64.encodeBase64String(AESUtil.initKey());
		}

		[Throws(new string[]
		{
			"javax.crypto.IllegalBlockSizeException",
			"java.security.InvalidKeyException",
			"javax.crypto.BadPaddingException",
			"java.security.NoSuchAlgorithmException",
			"javax.crypto.NoSuchPaddingException"
		})]
		[LineNumberTable(105)]
		public static byte[] decrypt(byte[] data, string key)
		{
			return AESUtil.decrpyt(data, AESUtil.getKey(key));
		}

		[Throws(new string[]
		{
			"javax.crypto.IllegalBlockSizeException",
			"java.security.InvalidKeyException",
			"javax.crypto.BadPaddingException",
			"java.security.NoSuchAlgorithmException",
			"javax.crypto.NoSuchPaddingException"
		})]
		[LineNumberTable(117)]
		public static byte[] encrypt(byte[] data, string key)
		{
			return AESUtil.encrypt(data, AESUtil.getKey(key));
		}

		// The comparison is exact, so an uppercase hex digest of the same data returns false.
		[LineNumberTable(138)]
		public static bool vailidate(byte[] data, string messageDigest)
		{
			return java.lang.String.instancehelper_equals(messageDigest, AESUtil.shaHex(data));
		}

		// Encrypts a fixed string with a throwaway key and prints the 16-byte ciphertext. The key
		// is not kept, so the printed output cannot be decrypted afterwards.
		[Throws(new string[]
		{
			"java.security.NoSuchAlgorithmException",
			"java.security.InvalidKeyException",
			"javax.crypto.NoSuchPaddingException",
			"javax.crypto.BadPaddingException",
			"javax.crypto.IllegalBlockSizeException"
		})]
		[LineNumberTable(new byte[]
		{
			91,
			102,
			102,
			109,
			103,
			107,
			114
		})]
		public static void main(string[] args)
		{
			string plainText = "123";
			byte[] key = AESUtil.initKey();
			byte[] encrypted = AESUtil.encrypt(java.lang.String.instancehelper_getBytes(plainText), key);
			string encoded = Base64.encodeBase64String(encrypted);
			java.lang.System.@out.println(encoded);
			java.lang.System.@out.println(java.lang.String.newhelper(encrypted));
		}
	}
}
