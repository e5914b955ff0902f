/*
 * Computes HMACs over a byte array, an input stream or a file, using a hash chosen in the
 * constructor. The constructor maps the algorithm to a digest through HmacAlgorithmMap and stores
 * it in the digest field of MAC. The stream and file overloads end in the private hmac method,
 * which builds a new HMac for each call. Stream input is buffered fully in memory before hashing.
 */
using java.io;
using java.lang;
using io.soft.algorithm.crypto.digests;
using io.soft.algorithm.crypto.macs;
using io.soft.algorithm.crypto.@params;
using io.soft.algorithm.exception;
using io.soft.algorithm.util;

#pragma warning disable 1591

namespace io.soft.algorithm.api.v1
{
	internal sealed class Hmac : MAC
	{
		
		private Algorithm alg;

		public Hmac(Algorithm alg)
		{
			this.alg = alg;
			// An ordinal with no entry in OrdinalMap holds 0, matches no case and reaches the
			// default that throws.
			switch (HmacAlgorithmMap.OrdinalMap[alg.ordinal()])
			{
				case 1:
					this.digest = new SHA1Digest();
					break;
				case 2:
					this.digest = new MD5Digest();
					break;
				case 3:
					this.digest = new SHA224Digest();
					break;
				case 4:
					this.digest = new SHA256Digest();
					break;
				case 5:
					this.digest = new SHA384Digest();
					break;
				case 6:
					this.digest = new SHA512Digest();
					break;
				case 7:
					this.digest = new SM3Digest();
					break;
				default:
					string target = "Algorithm for mac initial is illegal.";
					throw new AlgorithmCallingException(target);
			}
		}

		private byte[] hmac(byte[] key, byte[] data)
		{
			Checker.check(data != null, "the data for hmac can not be null.");
			Checker.check(key != null, "the key for hmac can not be null.");
			Checker.check(this.digest != null, "Algorithm for mac must be initialized before mac cipher");
			// A new HMac per call keeps no keyed state between calls. The output buffer is sized
			// by getMacSize, for example 32 bytes for SHA-256.
			HMac hmac = new HMac(this.digest);
			byte[] signature = new byte[hmac.getMacSize()];
			hmac.init(new KeyParameter(key));
			hmac.update(data, 0, data.Length);
			hmac.doFinal(signature, 0);
			hmac.reset();
			return signature;
		}

		public override byte[] mac(byte[] key, InputStream data)
		{
			ByteArrayOutputStream arrayOutputStream = new ByteArrayOutputStream();
			// Reads in 4 KB chunks until read returns a negative value. The whole stream is copied
			// into memory first, so memory use grows with the stream's size.
			byte[] bytes = new byte[4096];
			byte[] numArray = (byte[]) null;
			try
			{
				while (true)
				{
					int length;
					if ((length = data.read(bytes)) >= 0)
					{
						arrayOutputStream.write(bytes, 0, length);
					}
					else
						break;
				}
				numArray = this.hmac(key, arrayOutputStream.toByteArray());
				return numArray;
			}
			catch (IOException ex)
			{
				// Reports the message of the underlying cause when there is one, otherwise the
				// IOException's own message.
				System.Exception cause = ex.getCause();
				throw new AlgorithmCallingException(cause != null ? Throwable.instancehelper_getMessage(cause) : ex.getMessage());
			}
			finally
			{
				// Closes the caller's stream in every case, so the stream cannot be used after
				// this call.
				if (data != null)
				{
					try
					{
						data.close();
					}
					catch (IOException)
					{
					}
				}
			}
		}

		public override byte[] mac(byte[] key, byte[] data)
		{
			return this.hmac(key, data);
		}

		public override byte[] mac(byte[] key, File file)
		{
			Checker.check(file.exists(), "Path: %s is not exists.", file);
			Checker.check(file.isFile(), "Not Found file.Excepted file,actual directory. Path: %s", file);
			Checker.check(file.canRead(), "Path: %s can not be read.", file);
			FileInputStream fileInputStream = (FileInputStream) null;
			try
			{
				fileInputStream = new FileInputStream(file);
				// The stream overload already closes this stream; the finally block closes it
				// again and ignores any error.
				byte[] mac = this.mac(key, (InputStream) fileInputStream);
				return mac;
			}
			catch (FileNotFoundException ex)
			{
				Checker.check(!(file.exists() && file.isFile()), "Unauthorized access.");
				System.Exception cause = ex.getCause();
				throw new AlgorithmCallingException(new StringBuilder().append("Not Found file.").append(cause != null ? Throwable.instancehelper_getMessage(cause) : ex.getMessage()).toString());
			}
			finally
			{
				if (fileInputStream != null)
				{
					try
					{
						fileInputStream.close();
					}
					catch (Exception)
					{
					}
				}
			}
		}
	}
}
