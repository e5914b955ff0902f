/*
 * Performs RSA encryption, decryption, signing and verification on strings, with every key passed
 * as a Base64 string. getKeyPair makes a 2048-bit pair. getPublicKey and getPrivateKey turn that
 * pair into Base64 X.509 and PKCS#8 strings, which getPublicKeyP and getPrivateKeyP parse back.
 * encrypt splits UTF-8 input into chunks that each fit one RSA block, then Base64-encodes the
 * joined ciphertext. decrypt reverses this by cutting the decoded bytes into modulus-sized blocks.
 * Signatures use MD5withRSA over UTF-8 bytes and travel as Base64.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using com.welrarex.opensdk.util;
using java.io;
using java.lang;
using java.security;
using java.security.spec;
using javax.crypto;
using org.apache.commons.codec.binary;

namespace com.welrarex.opensdk.util
{
	[Implements(new string[] { "java.lang.Object" })]
	[SourceFile("RSAUtil.java")]
	public class RSAUtil : java.lang.Object
	{
		// Expects the Base64 X.509 encoding that getPublicKey produces.
		[Throws(new string[]
		{
			"java.lang.Exception"
		})]
		[LineNumberTable(new byte[]
		{
			9,
			107,
			113,
			103
		})]
		private PublicKey getPublicKeyP(string key)
		{
			KeyFactory keyFactory = KeyFactory.getInstance("RSA");
			byte[] keyBytes = Base64.decodeBase64(java.lang.String.instancehelper_getBytes(key, "UTF-8"));
			X509EncodedKeySpec keySpec = new X509EncodedKeySpec(keyBytes);
			return keyFactory.generatePublic(keySpec);
		}

		// Expects the Base64 PKCS#8 encoding that getPrivateKey produces.
		[Throws(new string[]
		{
			"java.lang.Exception"
		})]
		[LineNumberTable(new byte[]
		{
			159,
			188,
			107,
			113,
			103
		})]
		private PrivateKey getPrivateKeyP(string key)
		{
			KeyFactory keyFactory = KeyFactory.getInstance("RSA");
			byte[] keyBytes = Base64.decodeBase64(java.lang.String.instancehelper_getBytes(key, "UTF-8"));
			PKCS8EncodedKeySpec keySpec = new PKCS8EncodedKeySpec(keyBytes);
			return keyFactory.generatePrivate(keySpec);
		}

		[LineNumberTable(16)]
		public RSAUtil()
		{
		}

		// A 2048-bit modulus sets encrypt's chunks to at most 245 bytes and decrypt's blocks to
		// 256 bytes.
		[Throws(new string[]
		{
			"java.lang.Exception"
		})]
		[LineNumberTable(new byte[]
		{
			159,
			176,
			107,
			107
		})]
		public virtual KeyPair getKeyPair()
		{
			KeyPairGenerator generator = KeyPairGenerator.getInstance("RSA");
			generator.initialize(2048);
			return generator.generateKeyPair();
		}

		[Throws(new string[]
		{
			"java.lang.Exception"
		})]
		[LineNumberTable(new byte[]
		{
			23,
			104,
			107,
			104,
			109,
			102,
			131,
			131,
			101,
			104,
			119,
			98,
			153,
			108,
			102,
			231,
			56,
			234,
			74,
			104,
			166
		})]
		public virtual string encrypt(string data, string pubKey)
		{
			PublicKey publicKey = this.getPublicKeyP(pubKey);
			Cipher cipher = Cipher.getInstance("RSA");
			cipher.init(Cipher.ENCRYPT_MODE, publicKey);
			// Each chunk loses 11 bytes to PKCS#1 v1.5 padding, so a 2048-bit key gives (2048 + 7)
			// / 8 - 11 = 245.
			int maxBlock = (((java.security.interfaces.RSAKey)publicKey).getModulus().bitLength() + 7) / 8 - 11;
			int inputLength = java.lang.String.instancehelper_getBytes(data, "UTF-8").Length;
			ByteArrayOutputStream outputStream = new ByteArrayOutputStream();
			int offset = 0;
			int blockIndex = 0;
			// Each chunk encrypts to one full modulus-sized block. With a 2048-bit key, 300 input
			// bytes split into chunks of 245 and 55 bytes and give 512 output bytes. Empty input
			// skips the loop and returns an empty string.
			for (;;)
			{
				int remaining = inputLength - offset;
				if (remaining <= 0)
				{
					break;
				}
				byte[] block;
				if (remaining > maxBlock)
				{
					block = cipher.doFinal(java.lang.String.instancehelper_getBytes(data, "UTF-8"), offset, maxBlock);
				}
				else
				{
					block = cipher.doFinal(java.lang.String.instancehelper_getBytes(data, "UTF-8"), offset, remaining);
				}
				outputStream.write(block, 0, block.Length);
				blockIndex++;
				// Every chunk except the last is exactly maxBlock long, so blockIndex * maxBlock
				// gives the next start.
				offset = blockIndex * maxBlock;
			}
			byte[] bytes = outputStream.toByteArray();
			outputStream.close();
			return java.lang.String.newhelper(Base64.encodeBase64String(bytes));
		}

		[Throws(new string[]
		{
			"java.lang.Exception"
		})]
		[LineNumberTable(new byte[]
		{
			57,
			104,
			107,
			104,
			103,
			99,
			103,
			131,
			131,
			98,
			107,
			112,
			98,
			143,
			109,
			102,
			234,
			56,
			234,
			74,
			105,
			135
		})]
		public virtual string decrypt(string data, string priKey)
		{
			PrivateKey privateKey = this.getPrivateKeyP(priKey);
			Cipher cipher = Cipher.getInstance("RSA");
			// Mode 2 is Cipher.DECRYPT_MODE.
			cipher.init(2, privateKey);
			// No padding is subtracted here, because each ciphertext block is the full modulus
			// size.
			int maxBlock = (((java.security.interfaces.RSAKey)privateKey).getModulus().bitLength() + 7) / 8;
			byte[] encrypted = Base64.decodeBase64(data);
			int inputLength = encrypted.Length;
			ByteArrayOutputStream outputStream = new ByteArrayOutputStream();
			int offset = 0;
			int blockIndex = 0;
			for (;;)
			{
				int remaining = inputLength - offset;
				if (remaining <= 0)
				{
					break;
				}
				byte[] block;
				if (remaining > maxBlock)
				{
					block = cipher.doFinal(encrypted, offset, maxBlock);
				}
				else
				{
					block = cipher.doFinal(encrypted, offset, remaining);
				}
				outputStream.write(block, 0, block.Length);
				blockIndex++;
				offset = blockIndex * maxBlock;
			}
			// Blocks are joined before UTF-8 decoding, so a multi-byte character that encrypt
			// split across two chunks is reassembled intact.
			byte[] bytes = outputStream.toByteArray();
			outputStream.close();
			return java.lang.String.newhelper(bytes, "UTF-8");
		}

		[Throws(new string[]
		{
			"java.lang.Exception"
		})]
		[LineNumberTable(new byte[]
		{
			91,
			104,
			103,
			103,
			107,
			105,
			108,
			105,
			114
		})]
		public virtual string sign(string data, string priKey)
		{
			// Re-encodes the parsed key and rebuilds it through KeyFactory, which gives an
			// equivalent key. It then signs the UTF-8 bytes of data and returns the signature as
			// Base64.
			PrivateKey privateKeyP = this.getPrivateKeyP(priKey);
			byte[] encoded = privateKeyP.getEncoded();
			PKCS8EncodedKeySpec keySpec = new PKCS8EncodedKeySpec(encoded);
			KeyFactory keyFactory = KeyFactory.getInstance("RSA");
			PrivateKey privateKey = keyFactory.generatePrivate(keySpec);
			Signature signature = Signature.getInstance("MD5withRSA");
			signature.initSign(privateKey);
			signature.update(java.lang.String.instancehelper_getBytes(data, "UTF-8"));
			return java.lang.String.newhelper(Base64.encodeBase64(signature.sign()));
		}

		[Throws(new string[]
		{
			"java.lang.Exception"
		})]
		[LineNumberTable(new byte[]
		{
			111,
			104,
			103,
			103,
			107,
			105,
			108,
			105,
			114
		})]
		public virtual bool verify(string srcData, string pubKey, string sign)
		{
			// Rebuilds the public key the same way sign rebuilds the private one. It then feeds in
			// the UTF-8 bytes of srcData and checks them against the Base64-decoded signature,
			// returning false on a mismatch.
			PublicKey publicKeyP = this.getPublicKeyP(pubKey);
			byte[] encoded = publicKeyP.getEncoded();
			X509EncodedKeySpec keySpec = new X509EncodedKeySpec(encoded);
			KeyFactory keyFactory = KeyFactory.getInstance("RSA");
			PublicKey publicKey = keyFactory.generatePublic(keySpec);
			Signature signature = Signature.getInstance("MD5withRSA");
			signature.initVerify(publicKey);
			signature.update(java.lang.String.instancehelper_getBytes(srcData, "UTF-8"));
			return signature.verify(Base64.decodeBase64(java.lang.String.instancehelper_getBytes(sign, "UTF-8")));
		}

		// Produces the string form that getPublicKeyP and encrypt accept.
		[LineNumberTable(179)]
		public virtual string getPublicKey(KeyPair keyPair)
		{
			return java.lang.String.newhelper(Base64.encodeBase64(keyPair.getPublic().getEncoded()));
		}

		// Produces the string form that getPrivateKeyP, decrypt and sign accept.
		[LineNumberTable(187)]
		public virtual string getPrivateKey(KeyPair keyPair)
		{
			return java.lang.String.newhelper(Base64.encodeBase64(keyPair.getPrivate().getEncoded()));
		}

		private const int MAX_ENCRYPT_BLOCK = 117;

		private const int MAX_DECRYPT_BLOCK = 128;
	}
}
