using io.soft.algorithm.api.v1;
using io.soft.algorithm.util;

namespace io.soft.algorithm.api
{


	/// <param name="encryptedKey"> 加密的对称密钥。 </param>
	/// <seealso cref= @create 8/16/18 12:01 AM </seealso>
	/// <seealso cref= @since 1.0.7 </seealso>
	/// <seealso cref= @version 1.0.7 </seealso>
	public class DigitalEnvelope
	{
		/// <summary>
		/// Both keys are taken from the SM2 or RSA object at construction time, and every call
		/// reuses them.
		/// </summary>
		private byte[] publicKey;


		private byte[] privateKey;

		private io.soft.algorithm.api.v1.Cipher cipher;

		private SymmetricAlg symmetricAlg;

		/// <summary>
		/// Bit length used only when generating a new key for encryption. Decryption rebuilds the
		/// key from the unwrapped bytes, so their length sets the key size.
		/// </summary>
		private int keySize;

		/// <summary>
		/// Private so that the cipher is always an asymmetric one built by a newInstance factory
		/// and paired with that key pair.
		/// </summary>
		private DigitalEnvelope(SymmetricAlg alg, int bits, byte[] publicKey, byte[] privateKey, io.soft.algorithm.api.v1.Cipher cipher)
		{
		  this.cipher = cipher;
		  this.publicKey = publicKey;
		  this.privateKey = privateKey;
		  keySize = bits;
		  symmetricAlg = alg;
		}

	  /// <returns> 数字信封对象。 </returns>
	  public static DigitalEnvelope newInstance(SM2 sm2, SymmetricAlg alg, int bits)
	  {
		// SM2 wraps the symmetric key as a single block, so no mode or padding is applied.
		io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.Sm2Instance, Mode.NoneInstance, Padding.NoPaddingInstance);
		return new DigitalEnvelope(alg, bits, sm2.getPublicKey(), sm2.getPrivateKey(), cipher);
	  }

	  /// <returns> 数字信封对象。 </returns>
	  public static DigitalEnvelope newInstance(RSA rsa, RSAPadding rsaPadding, SymmetricAlg alg, int bits)
	  {
		// The RSA padding chosen here must match on the side that unwraps the key, or decryption
		// of the key fails.
		io.soft.algorithm.api.v1.Cipher cipher = io.soft.algorithm.api.v1.Cipher.getInstance(Algorithm.RsaInstance, Mode.NoneInstance, rsaPadding);

		return new DigitalEnvelope(alg, bits, rsa.getPublicKey(), rsa.getPrivateKey(), cipher);
	  }

	  /// <summary>
	  /// 数字信封加密
	  /// </summary>
	  /// <param name="data"> 待加密的数据 </param>
	  /// <param name="padding"> 填充方式 </param>
	  /// <returns> 数字信封加密数据对象
	  /// @since 1.0.7 </returns>
	  public virtual Envelope encryptECB(byte[] data, Padding padding)
	  {
		// 生成随机密钥 再用随机密钥将数据加密
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, keySize);
		// Each call makes a fresh symmetric key and wraps it with the public key. Two envelopes of
		// the same data therefore carry different keys.
		byte[] ekey = cipher.encrypt(publicKey, key.getValue());
		// Both parts are stored as hex strings, and decryption decodes each of them before use.
		return new Envelope(Hex.encode(ekey), Hex.encode(key.encryptECB(data, padding)));
	  }

	  /// <summary>
	  /// 数字信封解密
	  /// </summary>
	  /// <param name="data"> 加密数据 </param>
	  /// <param name="padding"> 填充方式 </param>
	  /// <returns> 解密数据 </returns>
	  /// <seealso cref= #encryptECB(byte[],Padding) </seealso>
	  /// <seealso cref= #encryptCBC(byte[],byte[],Padding)
	  /// @since 1.0.7 </seealso>
	  public virtual byte[] decryptECB(Envelope data, Padding padding)
	  {
		string encryptedKey = data.getEncryptedKey();
		string encryptedData = data.getEncryptedData();

		// The private key unwraps the symmetric key first, because the data cannot be decrypted
		// without it.
		byte[] ekey = cipher.decrypt(privateKey, Hex.decode(encryptedKey));
		// The key is rebuilt with this instance's symmetricAlg, so decryption must use the same
		// algorithm as encryption.
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, ekey);

		return key.decryptECB(Hex.decode(encryptedData), padding);
	  }

	  /// <summary>
	  /// 数字信封加密
	  /// </summary>
	  /// <param name="data"> 待加密的数据 </param>
	  /// <param name="iv"> 向量 </param>
	  /// <param name="padding"> 填充方式 </param>
	  /// <returns> 数字信封加密数据对象
	  /// @since 1.0.7 </returns>
	  public virtual Envelope encryptCBC(byte[] data, byte[] iv, Padding padding)
	  {
		// 生成随机密钥 再用随机密钥将数据加密
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, keySize);
		byte[] ekey = cipher.encrypt(publicKey, key.getValue());
		// The iv is not stored in the Envelope, so the caller must supply the same iv to
		// decryptCBC.
		return new Envelope(Hex.encode(ekey), Hex.encode(key.encryptCBC(data, iv, padding)));
	  }

	  /// <summary>
	  /// 数字信封解密
	  /// </summary>
	  /// <param name="data"> 加密数据 </param>
	  /// <param name="iv"> 向量 </param>
	  /// <param name="padding"> 填充方式 </param>
	  /// <returns> 解密数据 </returns>
	  /// <seealso cref= #encryptCBC(byte[],byte[],Padding) </seealso>
	  /// <seealso cref= #encryptECB(byte[],Padding)
	  /// @since 1.0.7 </seealso>
	  public virtual byte[] decryptCBC(Envelope data, byte[] iv, Padding padding)
	  {
		string encryptedKey = data.getEncryptedKey();
		string encryptedData = data.getEncryptedData();

		byte[] ekey = cipher.decrypt(privateKey, Hex.decode(encryptedKey));
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, ekey);

		// The iv and padding must equal those used by encryptCBC; the Envelope carries neither of
		// them.
		return key.decryptCBC(Hex.decode(encryptedData), iv, padding);
	  }

	  /// <summary>
	  /// 数字信封加密
	  /// </summary>
	  /// <param name="data"> 待加密的数据 </param>
	  /// <param name="iv"> 向量 </param>
	  /// <param name="padding"> 填充方式 </param>
	  /// <returns> 数字信封加密数据对象
	  /// @since 1.0.7 </returns>
	  public virtual Envelope encryptCFB(byte[] data, byte[] iv, Padding padding)
	  {
		// 生成随机密钥 再用随机密钥将数据加密
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, keySize);
		byte[] ekey = cipher.encrypt(publicKey, key.getValue());
		// As with CBC, the iv is left out of the envelope and must travel separately.
		return new Envelope(Hex.encode(ekey), Hex.encode(key.encryptCFB(data, iv, padding)));
	  }

	  /// <summary>
	  /// 数字信封解密
	  /// </summary>
	  /// <param name="data"> 加密数据 </param>
	  /// <param name="iv"> 向量 </param>
	  /// <param name="padding"> 填充方式 </param>
	  /// <returns> 解密数据
	  /// @since 1.0.7 </returns>
	  public virtual byte[] decryptCFB(Envelope data, byte[] iv, Padding padding)
	  {
		string encryptedKey = data.getEncryptedKey();
		string encryptedData = data.getEncryptedData();

		byte[] ekey = cipher.decrypt(privateKey, Hex.decode(encryptedKey));
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, ekey);

		return key.decryptCFB(Hex.decode(encryptedData), iv, padding);
	  }

	  /// <summary>
	  /// 数字信封加密
	  /// </summary>
	  /// <param name="data"> 待加密的数据 </param>
	  /// <param name="iv"> 向量 </param>
	  /// <param name="padding"> 填充方式 </param>
	  /// <returns> 数字信封加密数据对象
	  /// @since 1.0.7 </returns>
	  public virtual Envelope encryptOFB(byte[] data, byte[] iv, Padding padding)
	  {
		// 生成随机密钥 再用随机密钥将数据加密
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, keySize);
		byte[] ekey = cipher.encrypt(publicKey, key.getValue());
		return new Envelope(Hex.encode(ekey), Hex.encode(key.encryptOFB(data, iv, padding)));
	  }

	  /// <summary>
	  /// 数字信封解密
	  /// </summary>
	  /// <param name="data"> 加密数据 </param>
	  /// <param name="iv"> 向量 </param>
	  /// <param name="padding"> 填充方式 </param>
	  /// <returns> 解密数据
	  /// @since 1.0.7 </returns>
	  public virtual byte[] decryptOFB(Envelope data, byte[] iv, Padding padding)
	  {
		string encryptedKey = data.getEncryptedKey();
		string encryptedData = data.getEncryptedData();

		byte[] ekey = cipher.decrypt(privateKey, Hex.decode(encryptedKey));
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, ekey);

		return key.decryptOFB(Hex.decode(encryptedData), iv, padding);
	  }

	  /// <summary>
	  /// 数字信封加密
	  /// </summary>
	  /// <param name="data"> 待加密的数据 </param>
	  /// <param name="iv"> 向量 </param>
	  /// <param name="padding"> 填充方式 </param>
	  /// <returns> 数字信封加密数据对象
	  /// @since 1.0.7 </returns>
	  public virtual Envelope encryptCTR(byte[] data, byte[] iv, Padding padding)
	  {
		// 生成随机密钥 再用随机密钥将数据加密
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, keySize);
		byte[] ekey = cipher.encrypt(publicKey, key.getValue());
		// A CTR envelope made with an iv can only be opened by the decryptCTR overload that also
		// takes that iv.
		return new Envelope(Hex.encode(ekey), Hex.encode(key.encryptCTR(data, iv, padding)));
	  }

	  /// <summary>
	  /// 数字信封解密
	  /// </summary>
	  /// <param name="data"> 加密数据 </param>
	  /// <param name="iv"> 向量 </param>
	  /// <param name="padding"> 填充方式 </param>
	  /// <returns> 解密数据
	  /// @since 1.0.7 </returns>
	  public virtual byte[] decryptCTR(Envelope data, byte[] iv, Padding padding)
	  {
		string encryptedKey = data.getEncryptedKey();
		string encryptedData = data.getEncryptedData();

		byte[] ekey = cipher.decrypt(privateKey, Hex.decode(encryptedKey));
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, ekey);

		return key.decryptCTR(Hex.decode(encryptedData), iv, padding);
	  }

	  /// <summary>
	  /// 数字信封加密
	  /// </summary>
	  /// <param name="data"> 待加密的数据 </param>
	  /// <param name="padding"> 填充方式 </param>
	  /// <returns> 数字信封加密数据对象
	  /// @since 1.0.7 </returns>
	  public virtual Envelope encryptCTR(byte[] data, Padding padding)
	  {
		// 生成随机密钥 再用随机密钥将数据加密
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, keySize);
		byte[] ekey = cipher.encrypt(publicKey, key.getValue());
		// This overload passes no iv, so it pairs only with decryptCTR(Envelope, Padding).
		return new Envelope(Hex.encode(ekey), Hex.encode(key.encryptCTR(data, padding)));
	  }

	  /// <summary>
	  /// 数字信封解密
	  /// </summary>
	  /// <param name="data"> 加密数据 </param>
	  /// <param name="padding"> 填充方式 </param>
	  /// <returns> 解密数据
	  /// @since 1.0.7 </returns>
	  public virtual byte[] decryptCTR(Envelope data, Padding padding)
	  {
		string encryptedKey = data.getEncryptedKey();
		string encryptedData = data.getEncryptedData();

		byte[] ekey = cipher.decrypt(privateKey, Hex.decode(encryptedKey));
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, ekey);

		return key.decryptCTR(Hex.decode(encryptedData), padding);
	  }

	  /// <summary>
	  /// 数字信封加密
	  /// </summary>
	  /// <param name="data"> 待加密的数据 </param>
	  /// <param name="iv"> 向量 </param>
	  /// <param name="aad"> 可选数据 </param>
	  /// <returns> 数字信封加密数据对象
	  /// @since 1.0.7 </returns>
	  public virtual Envelope encryptGCM(byte[] data, byte[] iv, byte[] aad)
	  {
		// 生成随机密钥 再用随机密钥将数据加密
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, keySize);
		byte[] ekey = cipher.encrypt(publicKey, key.getValue());
		// Neither iv nor aad is stored. Decrypting with a different aad gives a different result
		// from the GCM call.
		return new Envelope(Hex.encode(ekey), Hex.encode(key.encryptGCM(data, iv, aad)));
	  }

	  /// <summary>
	  /// 数字信封解密
	  /// </summary>
	  /// <param name="data"> 加密数据 </param>
	  /// <param name="iv"> 向量 </param>
	  /// <param name="aad"> 可选数据 </param>
	  /// <returns> 解密数据
	  /// @since 1.0.7 </returns>
	  public virtual byte[] decryptGCM(Envelope data, byte[] iv, byte[] aad)
	  {
		string encryptedKey = data.getEncryptedKey();
		string encryptedData = data.getEncryptedData();

		byte[] ekey = cipher.decrypt(privateKey, Hex.decode(encryptedKey));
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, ekey);

		return key.decryptGCM(Hex.decode(encryptedData), iv, aad);
	  }

	  /// <summary>
	  /// 数字信封加密
	  /// </summary>
	  /// <param name="data"> 待加密的数据 </param>
	  /// <param name="iv"> 向量 </param>
	  /// <returns> 数字信封加密数据对象
	  /// @since 1.0.7 </returns>
	  public virtual Envelope encryptGCM(byte[] data, byte[] iv)
	  {
		// 生成随机密钥 再用随机密钥将数据加密
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, keySize);
		byte[] ekey = cipher.encrypt(publicKey, key.getValue());
		// Pairs only with decryptGCM(Envelope, byte[]), the overload that takes no aad.
		return new Envelope(Hex.encode(ekey), Hex.encode(key.encryptGCM(data, iv)));
	  }

	  /// <summary>
	  /// 解密数字信封
	  /// </summary>
	  /// <param name="data"> 加密数据 </param>
	  /// <param name="iv"> 向量 </param>
	  /// <returns> 解密数据
	  /// @since 1.0.7 </returns>
	  public virtual byte[] decryptGCM(Envelope data, byte[] iv)
	  {
		string encryptedKey = data.getEncryptedKey();
		string encryptedData = data.getEncryptedData();

		byte[] ekey = cipher.decrypt(privateKey, Hex.decode(encryptedKey));
		SymmetricKey key = SymmetricKey.newInstance(symmetricAlg, ekey);

		return key.decryptGCM(Hex.decode(encryptedData), iv);
	  }

	  /// <param name="encryptedData"> 已加密的数据。 </param>
	  /// @since 1.0.7
	  public class Envelope
	  {
		/// <summary>
		/// Both fields are hex text and never change after construction; neither is checked for
		/// null here.
		/// </summary>
		private readonly string encryptedKey;
		private readonly string encryptedData;

		public Envelope(string encryptedKey, string encryptedData)
		{
		  this.encryptedKey = encryptedKey;
		  this.encryptedData = encryptedData;
		}

		public virtual string getEncryptedKey()
		{
		  return encryptedKey;
		}


		public virtual string getEncryptedData()
		{
		  return encryptedData;
		}
	  }

	}
}
