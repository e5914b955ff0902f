/*
 * Computes CMAC tags with SM4, DESede or AES over a byte array, a stream or a file. The
 * constructor fixes the engine and tag length, and every path ends in cmac, which checks the key
 * and data and builds a fresh CMac for each call. The stream path closes the stream it is given.
 */
using System;
using java.io;
using io.soft.algorithm.exception;
using io.soft.algorithm.util;
using io.soft.algorithm.crypto;
using io.soft.algorithm.crypto.engines;
using io.soft.algorithm.crypto.macs;
using io.soft.algorithm.crypto.@params;
using io.soft.algorithm.api.v1;


namespace io.soft.algorithm.api.v1
{
	sealed class Cmac : MAC
	{
		private BlockCipher blockCipher;
		private int macSize;
		private Algorithm alg;

		public Cmac(Algorithm algorithm)
		{
			// The tag length is given in bits: 128 by default, and 64 for DESede because its block
			// is 8 bytes.
			macSize = 128;
			this.alg = algorithm;
			switch (CmacAlgorithmMap.AlgorithmOrdinalMap[algorithm.ordinal()])
			{
				case 1:
					blockCipher = new SM4Engine();
					break;
				case 2:
					blockCipher = new DESedeEngine();
					macSize = 64;
					break;
				case 3:
					blockCipher = new AESEngine();
					break;
				default:
					throw new AlgorithmCallingException("Algorithm for mac may be not initialized or illegal.");
			}
		}

		public byte[] cmac(byte[] key, byte[] data)
		{
			Checker.check(blockCipher != null, "Algorithm for mac must be initialized before mac cipher");
			Checker.check(key != null, "the key for cmac can not be null.");
			// SM4 needs the key length to equal the block size, so 16 bytes. AES takes 16-, 24- or
			// 32-byte keys. DESede has an 8-byte block but takes 16- or 24-byte keys.
			if (key.Length != blockCipher.getBlockSize())
			{
				// With AES, a 16-byte key equals the block size and skips this block. A 24-byte
				// key is a mismatch but passes both tests. A 20-byte key throws here.
				if (this.alg == Algorithm.Sm4Instance || (this.alg == Algorithm.AesInstance && key.Length != 24 && key.Length != 32))
				{
					throw new AlgorithmCallingException("the length of key for cmac not block size aligned.");
				}
				// With DESede, a 16-byte key differs from the 8-byte block, fails the first test
				// and passes this one.
				if (this.alg != Algorithm.AesInstance && key.Length != 16 && key.Length != 24)
				{
					throw new AlgorithmCallingException("the length of key for cmac not block size aligned.");
				}
			}
			Checker.check(data != null, "the data for cmac can not be null.");
			// Empty input is rejected, so there is no tag of zero bytes.
			Checker.check(data.Length != 0, "the data for cmac must be more than 0 byte.");
			CMac mac = new CMac(blockCipher, macSize);
			KeyParameter keyParam = new KeyParameter(key);
			mac.init(keyParam);
			mac.update(data, 0, data.Length);
			// The buffer is the tag size: 16 bytes for AES and SM4, 8 for DESede.
			byte[] result = new byte[mac.getMacSize()];
			mac.doFinal(result, 0);
			return result;
		}

		public override byte[] mac(byte[] key, InputStream @is)
		{
			ByteArrayOutputStream baos = new ByteArrayOutputStream();
			byte[] dataBlock = new byte[4096];
			byte[] result = null;
			try
			{
				int len;
				// An empty stream makes the first read return -1, so the loop never runs and null
				// is returned.
				while ((len = @is.read(dataBlock)) >= 0)
				{
					baos.write(dataBlock, 0, len);
					// The tag is recomputed over all bytes read so far after each 4096-byte chunk.
					// The value returned covers the whole stream.
					result = cmac(key, baos.toByteArray());
				}
				return result;
			}
			catch (IOException e)
			{
				// Read errors are wrapped, and the finally block still closes the stream, ignoring
				// any error on close.
				throw new AlgorithmCallingException(e);
			}
			finally
			{
				if (@is != null)
				{
					try
					{
						@is.close();
					}
					catch (IOException)
					{
					}
				}
			}
		}

		public override byte[] mac(byte[] key, byte[] data)
		{
			return cmac(key, data);
		}

		public override byte[] mac(byte[] key, File file)
		{
			Checker.check(file.exists(), "Path: %s is not exists.", new object[]
			{
			file
			});
			Checker.check(file.isFile(), "Not Found file.Excepted file,actual directory. Path: %s", new object[]
			{
			file
			});
			Checker.check(file.canRead(), "Path: %s can not be read.", new object[]
			{
			file
			});
			FileInputStream fis = null;
			byte[] result;
			try
			{
				fis = new FileInputStream(file);
				result = mac(key, fis);
			}
			catch (FileNotFoundException e)
			{
				// If the file exists and is a regular file, opening it was refused, so the error
				// reports unauthorized access. Otherwise it reports a missing file.
				Checker.check(!(file.exists() && file.isFile() && file.isFile()), "Unauthorized access.");
				throw new AlgorithmCallingException("Not Found file.", e);
			}
			finally
			{
				if (fis != null)
				{
					try
					{
						fis.close();
					}
					catch (Exception)
					{
					}
				}
				
			}
			return result;
		}
	}
}
