/*
 * Encrypts and decrypts with AES in the mode and padding given at construction, working on a byte
 * array, a pair of streams or a pair of files. AESCipherEnumMaps turns the Mode and Padding
 * constants into small case numbers, and the cipher switches on those numbers. doFinal is the
 * single place where the cipher runs. The stream path reads all of its input and calls the
 * byte-array methods. The file path opens streams and calls the stream methods. setIv and setAad
 * must be called before any mode that reads them.
 */
using System;




namespace io {

  namespace soft
  {

    namespace algorithm
    {

      namespace api
      {

        namespace v1
        {

          /// <summary>
          /// Case numbers for the Mode and Padding constants, indexed by ordinal. A constant that
          /// is not given a number below keeps 0, which falls to the default branch of each switch
          /// and throws AlgorithmCallingException.
          /// </summary>
          internal sealed class AESCipherEnumMaps : java.lang.Object
          {
            static internal int[] PaddingMap;

            static internal int[] ModeMap;

            /// <summary>
            /// Has no body. Calling it only ensures that the static constructor has run.
            /// </summary>
            public static void EnsureLoaded()
            {
            }

            /// <summary>
            /// Each assignment has its own try. If a constant is not present at run time, the
            /// resulting NoSuchFieldError skips only that entry and leaves its slot at 0, so the
            /// other entries are still filled in.
            /// </summary>
            static AESCipherEnumMaps()
            {
              ModeMap = new int[Mode.values().Length];
              try
              {
                ModeMap[Mode.CbcInstance.ordinal()] = 1;
              }
              catch (java.lang.NoSuchFieldError)
              {
              }
              try
              {
                ModeMap[Mode.CfbInstance.ordinal()] = 2;
              }
              catch (java.lang.NoSuchFieldError)
              {
              }
              try
              {
                ModeMap[Mode.OfbInstance.ordinal()] = 3;
              }
              catch (java.lang.NoSuchFieldError)
              {
              }
              try
              {
                ModeMap[Mode.EcbInstance.ordinal()] = 4;
              }
              catch (java.lang.NoSuchFieldError)
              {
              }
              try
              {
                ModeMap[Mode.CtrInstance.ordinal()] = 5;
              }
              catch (java.lang.NoSuchFieldError)
              {
              }
              try
              {
                ModeMap[Mode.GcmInstance.ordinal()] = 6;
              }
              catch (java.lang.NoSuchFieldError)
              {
              }
              // Padding numbering read by initPadding: 1 Pkcs7, 2 Pkcs5, 3 Zero, 4 OptionalZero, 5
              // Ansix923, 6 IsoIce7816d4, 7 Iso10126 and 8 NoPadding.
              PaddingMap = new int[Padding.values().Length];
              try
              {
                PaddingMap[Padding.Pkcs7Instance.ordinal()] = 1;
              }
              catch (java.lang.NoSuchFieldError)
              {
              }
              try
              {
                PaddingMap[Padding.Pkcs5Instance.ordinal()] = 2;
              }
              catch (java.lang.NoSuchFieldError)
              {
              }
              try
              {
                PaddingMap[Padding.ZeroInstance.ordinal()] = 3;
              }
              catch (java.lang.NoSuchFieldError)
              {
              }
              try
              {
                PaddingMap[Padding.OptionalZeroInstance.ordinal()] = 4;
              }
              catch (java.lang.NoSuchFieldError)
              {
              }
              try
              {
                PaddingMap[Padding.Ansix923Instance.ordinal()] = 5;
              }
              catch (java.lang.NoSuchFieldError)
              {
              }
              try
              {
                PaddingMap[Padding.IsoIce7816d4Instance.ordinal()] = 6;
              }
              catch (java.lang.NoSuchFieldError)
              {
              }
              try
              {
                PaddingMap[Padding.Iso10126Instance.ordinal()] = 7;
              }
              catch (java.lang.NoSuchFieldError)
              {
              }
              try
              {
                PaddingMap[Padding.NoPaddingInstance.ordinal()] = 8;
              }
              catch (java.lang.NoSuchFieldError)
              {
              }
            }
          }

          /// <summary>
          /// A Cipher for AES. Mode and padding are fixed when the object is built, while the IV
          /// and aad can be changed between calls.
          /// </summary>
          internal sealed class AESCipher : Cipher
          {
            /// <summary>
            /// Stays null until setIv is called. CBC, CFB, OFB and GCM require it, and CTR works
            /// without it.
            /// </summary>
            private byte[] IV = null;
            /// <summary>
            /// Read only by GCM. It is passed to doFinalWithGCM as it stands, even when it is null.
            /// </summary>
            private byte[] aad = null;
            private Mode mode;
            private Padding padding;
            /// <summary>
            /// Built again by initPadding on each doFinal. A null value means no padding is
            /// applied.
            /// </summary>
            private io.soft.algorithm.crypto.paddings.BlockCipherPadding blockCipherPadding;

            /// <summary>
            /// Calling initPadding here means an unsupported padding throws when the object is
            /// built, not at the first encrypt.
            /// </summary>
            public AESCipher(Mode mode, Padding padding)
            {
              this.mode = mode;
              this.padding = padding;
              initPadding();
            }

            private void initPadding()
            {
              switch (AESCipherEnumMaps.PaddingMap[padding.ordinal()])
              {

                // Pkcs7 and Pkcs5 both map to PKCS7Padding.
                case 1:

                case 2:
                  blockCipherPadding = new io.soft.algorithm.crypto.paddings.PKCS7Padding();
                  break;

                // Zero and OptionalZero both start out as ZeroBytePadding. doFinal may then drop
                // the padding for OptionalZero.
                case 3:

                case 4:
                  blockCipherPadding = new io.soft.algorithm.crypto.paddings.ZeroBytePadding();
                  break;

                case 5:
                  blockCipherPadding = new io.soft.algorithm.crypto.paddings.X923Padding();
                  break;

                case 6:
                  blockCipherPadding = new io.soft.algorithm.crypto.paddings.ISO7816d4Padding();
                  break;

                case 7:
                  blockCipherPadding = new io.soft.algorithm.crypto.paddings.ISO10126d2Padding();
                  break;

                // NoPadding leaves the field null, so the input is processed as it is.
                case 8:
                  blockCipherPadding = null;
                  break;

                // Reached for padding number 0, meaning a constant that AESCipherEnumMaps did not
                // assign.
                default:
                  throw new io.soft.algorithm.exception.AlgorithmCallingException("AES cipher does not support this padding:" + padding);

              }
            }

            private byte[] doFinal(bool encryption, byte[] key, byte[] input)
            {
              int @decimal = encryption ? 1 : 0;
              // The padding is built again on every call because the OptionalZero branches below
              // can set it to null. Without this step, one block-aligned encryption would leave
              // later calls with no padding.
              initPadding();
              switch (AESCipherEnumMaps.ModeMap[mode.ordinal()])
              {

                // CBC, CFB and OFB all require an IV of exactly 16 bytes. The null check comes
                // first, so the length check is only reached when IV is set.
                case 1:
                  io.soft.algorithm.util.Checker.check((IV == null ? 0 : 1) != 0, "the iv for AES CBC can not be null or did not setIV.", new object[0]);
                  io.soft.algorithm.util.Checker.check(IV.Length == 16, "the length of iv for AES CBC must be 16 byte.", new object[0]);
                  // OptionalZero pads only input that is not block-aligned, and only when
                  // encrypting. For example, 32 bytes gives remain 0, so no padding is added. 20
                  // bytes gives remain 4, so ZeroBytePadding is used. Decryption always keeps
                  // ZeroBytePadding.
                  if (padding == Padding.OptionalZeroInstance)
                  {
                    int remain = input.Length % 16;
                    if (remain == 0 && @decimal != 0)
                    {
                      blockCipherPadding = null;
                    }
                  }
                  return io.soft.algorithm.crypto.symmetric.AES.doFinalWithCBC(input, key, IV, @decimal != 0, blockCipherPadding);

                case 2:
                  io.soft.algorithm.util.Checker.check((IV == null ? 0 : 1) != 0, "the iv for AES CFB can not be null or did not setIV.", new object[0]);
                  io.soft.algorithm.util.Checker.check(IV.Length == 16, "the length of iv for AES CFB must be 16 byte.", new object[0]);
                  if (padding == Padding.OptionalZeroInstance)
                  {
                    int remain = input.Length % 16;
                    if (remain == 0 && @decimal != 0)
                    {
                      blockCipherPadding = null;
                    }
                  }
                  return io.soft.algorithm.crypto.symmetric.AES.doFinalWithCFB(input, key, IV, @decimal != 0, blockCipherPadding);

                case 3:
                  io.soft.algorithm.util.Checker.check((IV == null ? 0 : 1) != 0, "the iv for AES OFB can not be null or did not setIV.", new object[0]);
                  io.soft.algorithm.util.Checker.check(IV.Length == 16, "the length of iv for AES OFB must be 16 byte.", new object[0]);
                  if (padding == Padding.OptionalZeroInstance)
                  {
                    int remain = input.Length % 16;
                    if (remain == 0 && @decimal != 0)
                    {
                      blockCipherPadding = null;
                    }
                  }
                  return io.soft.algorithm.crypto.symmetric.AES.doFinalWithOFB(input, key, IV, @decimal != 0, blockCipherPadding);

                // ECB takes no IV, so any IV that was set is ignored here.
                case 4:
                  if (padding == Padding.OptionalZeroInstance)
                  {
                    int remain = input.Length % 16;
                    if (remain == 0 && @decimal != 0)
                    {
                      blockCipherPadding = null;
                    }
                  }
                  return io.soft.algorithm.crypto.symmetric.AES.doFinalWithECB(input, key, @decimal != 0, blockCipherPadding);

                case 5:
                  if (padding == Padding.OptionalZeroInstance)
                  {
                    int remain = input.Length % 16;
                    if (remain == 0 && @decimal != 0)
                    {
                      blockCipherPadding = null;
                    }
                  }
                  // CTR accepts a missing IV, in which case a new 16-byte array is passed in its
                  // place. An IV that is given must be 16 bytes long.
                  if (IV == null)
                  {
                    return io.soft.algorithm.crypto.symmetric.AES.doFinalWithCTR(input, key, new byte[16], @decimal != 0, blockCipherPadding);
                  }
                  else
                  {
                    io.soft.algorithm.util.Checker.check(IV.Length == 16, "the length of iv for AES CTR must be 16 bytes.", new object[0]);
                    return io.soft.algorithm.crypto.symmetric.AES.doFinalWithCTR(input, key, IV, @decimal != 0, blockCipherPadding);
                  }

                // GCM requires an IV of 4 to 16 bytes and only accepts NoPadding. It also passes
                // the aad, which no other mode uses.
                case 6:
                  io.soft.algorithm.util.Checker.check((IV == null ? 0 : 1) != 0, "the  iv for AES GCM can not be null or did not setIV.", new object[0]);
                  // The expression is 1 only when the length lies between 4 and 16 inclusive. For
                  // example, 12 passes, while 3 and 17 fail.
                  io.soft.algorithm.util.Checker.check((IV.Length < 4 || IV.Length > 16 ? 0 : 1) != 0, "the length of iv for AES GCM must be between 4 byte and 16 byte.", new object[0]);
                  io.soft.algorithm.util.Checker.check(padding == Padding.NoPaddingInstance, "the GCM mode only support NoPadding.", new object[0]);
                  return io.soft.algorithm.crypto.symmetric.AES.doFinalWithGCM(input, key, IV, aad, @decimal != 0);

                default:
                  throw new io.soft.algorithm.exception.AlgorithmCallingException("AES cipher does not support this kind of mode:" + mode);

              }
            }

            public override byte[] encrypt(byte[] key, byte[] input)
            {
              return doFinal(true, key, input);
            }

            public override byte[] decrypt(byte[] key, byte[] input)
            {
              return doFinal(false, key, input);
            }

            /// <summary>
            /// Collects the whole input in memory and runs a single encrypt or decrypt over it, so
            /// the padding is applied once at the end of the data and not once per 4096-byte read.
            /// </summary>
            private void doFinalWithStream(bool encryption, byte[] key, java.io.InputStream inputStream, java.io.OutputStream outputStream)
            {
              int @decimal = encryption ? 1 : 0;
              java.io.ByteArrayOutputStream baos = new java.io.ByteArrayOutputStream();
              byte[] buffer = new byte[4096];
              try
              {
                  byte[] resultData;
                  int length;
                  // read returns -1 at end of stream, which ends the loop. A return of 0 writes
                  // nothing and keeps reading.
                  while ((length = inputStream.read(buffer)) >= 0)
                  {
                    baos.write(buffer, 0, length);
                  }
                  // Empty input writes no bytes to the output, not even a padding block. The
                  // output is still flushed.
                  if (baos.size() > 0)
                  {
                    if (@decimal != 0)
                    {
                      resultData = encrypt(key, baos.toByteArray());
                    }
                    else
                    {
                      resultData = decrypt(key, baos.toByteArray());
                    }
                    outputStream.write(resultData);
                  }
                  outputStream.flush();
              }
              catch (java.io.IOException e)
              {
                throw new io.soft.algorithm.exception.AlgorithmCallingException("AES cipher failed!", e);
              }
              finally
              {
                  if (inputStream != null)
                  {
                    try
                    {
                      inputStream.close();
                    }
                    catch (java.io.IOException)
                    {
                    }
                  }
                  if (outputStream != null)
                  {
                    try
                    {
                      outputStream.close();
                    }
                    catch (java.io.IOException)
                    {
                    }
                  }
              }
            }

            public override void encrypt(byte[] key, java.io.InputStream inputStream, java.io.OutputStream outputStream)
            {
              doFinalWithStream(true, key, inputStream, outputStream);
            }

            public override void decrypt(byte[] key, java.io.InputStream inputStream, java.io.OutputStream outputStream)
            {
              doFinalWithStream(false, key, inputStream, outputStream);
            }

            /// <summary>
            /// Returns the same instance so that calls can be chained, such as
            /// setIv(iv).encrypt(key, data).
            /// </summary>
            public override Cipher setIv(byte[] IV)
            {
              this.IV = IV;
              return this;
            }

            /// <summary>
            /// Returns the same instance for chaining, like setIv.
            /// </summary>
            public override Cipher setAad(byte[] aad)
            {
              this.aad = aad;
              return this;
            }

            /// <summary>
            /// The input must be an existing, readable file. A missing output file is created, and
            /// the output must then be a writable file. Any of these checks failing happens before
            /// either file is opened.
            /// </summary>
            private void doFinalWithFile(bool encryption, byte[] key, java.io.File inputPath, java.io.File outputPath)
            {
              int @decimal = encryption ? 1 : 0;
              io.soft.algorithm.util.Checker.check(inputPath.exists(), "Path: %s is not exists.", new object[]{inputPath});
              io.soft.algorithm.util.Checker.check(inputPath.isFile(), "Not Found file." + "Excepted file,actual directory. Path: %s", new object[]{inputPath});
              io.soft.algorithm.util.Checker.check(inputPath.canRead(), "Path: %s can not be read.", new object[]{inputPath});
              // createNewFile returns false if the file appeared between the exists check and the
              // call. That false result goes to the check on the next line.
              if (!outputPath.exists())
              {
                try
                {
                  bool result = outputPath.createNewFile();
                  io.soft.algorithm.util.Checker.check(result, "Failed to create the file，%s", new object[]{outputPath});
                }
                catch (java.io.IOException ioException)
                {
                  throw new io.soft.algorithm.exception.AlgorithmCallingException("Failed to create the file.", ioException);
                }
              }
              io.soft.algorithm.util.Checker.check(outputPath.isFile(), "Not Found file." + "." + "Excepted file,actual directory. Path: %s", new object[]{outputPath});
              io.soft.algorithm.util.Checker.check(outputPath.canWrite(), "Path: %s is not writable.", new object[]{outputPath});
              java.io.FileInputStream fileInputStream = null;
              java.io.FileOutputStream fileOutputStream = null;
              try
              {
                fileInputStream = new java.io.FileInputStream(inputPath);
                // Opening a FileOutputStream truncates the output file, so its old contents are
                // replaced even if encryption then fails.
                fileOutputStream = new java.io.FileOutputStream(outputPath);
                if (@decimal != 0)
                {
                  encrypt(key, fileInputStream, fileOutputStream);
                }
                else
                {
                  decrypt(key, fileInputStream, fileOutputStream);
                }
              }
              catch (java.io.FileNotFoundException e)
              {
                // The condition passed to the check is false only when both paths exist and the
                // input is a file. In that case the file could not be opened for a reason other
                // than absence, and the message reads "Unauthorized access." Otherwise "Not Found
                // file." is thrown.
                io.soft.algorithm.util.Checker.check((inputPath.exists() && outputPath.exists() && inputPath.isFile() ? 0 : 1) != 0, "Unauthorized access.", new object[0]);
                throw new io.soft.algorithm.exception.AlgorithmCallingException("Not Found file.", e);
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
                  if (fileOutputStream != null)
                  {
                    try
                    {
                      fileOutputStream.close();
                    }
                    catch (Exception)
                    {
                    }
                  }
              }
            }

            public override void encrypt(byte[] key, java.io.File inputPath, java.io.File outputPath)
            {
              doFinalWithFile(true, key, inputPath, outputPath);
            }

            public override void decrypt(byte[] key, java.io.File inputPath, java.io.File outputPath)
            {
              doFinalWithFile(false, key, inputPath, outputPath);
            }
          }

        }
      }
    }
  }
}
