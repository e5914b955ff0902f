/*
 * Performs SM4 encryption and decryption on byte arrays, streams and files. The mode and padding
 * are fixed when the object is built, while the IV and additional authenticated data are set
 * afterwards through chained setters. The byte-array encrypt and decrypt calls both go into
 * doFinal, which checks the IV for the chosen mode and hands off to the matching static SM4
 * routine. The stream calls buffer the whole input and then call the byte-array methods, and the
 * file calls open file streams and pass them to the stream methods, so every path ends in doFinal.
 * setIv must be called before CBC, CFB, OFB or GCM is used, and setAad only affects GCM.
 */
using System;
namespace io.soft.algorithm.api.v1
{
    public class SM4Cipher : Cipher
    {
        private Mode mode;
        private Padding padding;
        /// <summary>
        /// Set only by setIv, which stores the caller's array itself; it stays null until then,
        /// which doFinal rejects for CBC, CFB, OFB and GCM and replaces with a fresh zero block for
        /// CTR.
        /// </summary>
        private byte[] IV;
        /// <summary>
        /// Additional authenticated data, passed only to the GCM routine; it may stay null.
        /// </summary>
        private byte[] aad;
        /// <summary>
        /// Chosen once in initPadding from the padding field; null means no padding object is
        /// passed to the SM4 routines.
        /// </summary>
        private io.soft.algorithm.crypto.paddings.BlockCipherPadding blockCipherPadding;
        public SM4Cipher(Mode mode, Padding padding)
        {
            IV = null;
            this.mode = mode;
            this.padding = padding;
            // Padding is resolved here, so an unsupported padding fails when the object is built,
            // before any key or data is seen.
            initPadding();
        }
        private void initPadding()
        {
            // The Padding ordinal is translated through EnumSwitchMaps, so the case numbers are
            // positions in that map rather than the enum's own ordinals; some values share one
            // implementation (two cases give PKCS7 and two give zero-byte padding), and any value
            // without a mapped case throws.
            switch (EnumSwitchMaps.PaddingOrdinals[padding.ordinal()])
            {
                case 1:
                    blockCipherPadding = null;
                    break;
                case 2:
                case 3:
                    blockCipherPadding = new io.soft.algorithm.crypto.paddings.PKCS7Padding();
                    break;
                case 4:
                case 5:
                    blockCipherPadding = new io.soft.algorithm.crypto.paddings.ZeroBytePadding();
                    break;
                case 6:
                    blockCipherPadding = new io.soft.algorithm.crypto.paddings.X923Padding();
                    break;
                case 7:
                    blockCipherPadding = new io.soft.algorithm.crypto.paddings.ISO7816d4Padding();
                    break;
                case 8:
                    blockCipherPadding = new io.soft.algorithm.crypto.paddings.ISO10126d2Padding();
                    break;
                default:
                    string message = new java.lang.StringBuilder().append("SM4 cipher does not support this padding:").append((object)padding).ToString();
                    throw new io.soft.algorithm.exception.AlgorithmCallingException(message);
            }
        }
        private byte[] doFinal(bool encrypt, byte[] key, byte[] input)
        {
            // A local copy lets a single call drop padding without changing blockCipherPadding for
            // later calls.
            io.soft.algorithm.crypto.paddings.BlockCipherPadding cipherPadding = blockCipherPadding;
            switch (EnumSwitchMaps.ModeOrdinals[mode.ordinal()])
            {
                case 1:
                    // With OptionalZeroInstance, encrypting input that is already a multiple of
                    // the 16-byte block adds no padding, so 32 bytes encrypt to 32 bytes while 20
                    // bytes go through the configured padding; decryption always keeps the padding
                    // object.
                    if (padding == Padding.OptionalZeroInstance && input.Length % 16 == 0 && encrypt)
                    {
                        cipherPadding = null;
                    }
                    return io.soft.algorithm.crypto.symmetric.SM4.doFinalWithECB(input, key, encrypt, cipherPadding);
                case 2:
                    // CBC, CFB and OFB each require a 16-byte IV set through setIv beforehand; a
                    // missing IV fails the first check before its length is read.
                    io.soft.algorithm.util.Checker.check(IV != null, "the iv for SM4 CBC can not be null or did not setIV.", new object[0]);
                    io.soft.algorithm.util.Checker.check(IV.Length == 16, "the length of iv for SM4 CBC must be 16 byte.", new object[0]);
                    if (padding == Padding.OptionalZeroInstance && input.Length % 16 == 0 && encrypt)
                    {
                        cipherPadding = null;
                    }
                    return io.soft.algorithm.crypto.symmetric.SM4.doFinalWithCBC(input, key, IV, encrypt, cipherPadding);
                case 3:
                    io.soft.algorithm.util.Checker.check(IV != null, "the iv for SM4 CFB can not be null or did not setIV", new object[0]);
                    io.soft.algorithm.util.Checker.check(IV.Length == 16, "the length of iv for SM4 CFB must be 16 byte.", new object[0]);
                    if (padding == Padding.OptionalZeroInstance && input.Length % 16 == 0 && encrypt)
                    {
                        cipherPadding = null;
                    }
                    return io.soft.algorithm.crypto.symmetric.SM4.doFinalWithCFB(input, key, IV, encrypt, cipherPadding);
                case 4:
                    io.soft.algorithm.util.Checker.check(IV != null, "the iv for SM4 OFB can not be null or did not setIV.", new object[0]);
                    io.soft.algorithm.util.Checker.check(IV.Length == 16, "the length of iv for SM4 OFB must be 16 byte.", new object[0]);
                    if (padding == Padding.OptionalZeroInstance && input.Length % 16 == 0 && encrypt)
                    {
                        cipherPadding = null;
                    }
                    return io.soft.algorithm.crypto.symmetric.SM4.doFinalWithOFB(input, key, IV, encrypt, cipherPadding);
                case 5:
                    if (padding == Padding.OptionalZeroInstance && input.Length % 16 == 0 && encrypt)
                    {
                        cipherPadding = null;
                    }
                    // CTR is the only mode using an IV that accepts a missing one, and it falls
                    // back to a new 16-byte array of zeros as the counter block.
                    if (IV == null)
                    {
                        return io.soft.algorithm.crypto.symmetric.SM4.doFinalWithCTR(input, key, new byte[16], encrypt, cipherPadding);
                    }
                    io.soft.algorithm.util.Checker.check(IV.Length == 16, "the length of iv for SM4 CTR must be 16 bytes.", new object[0]);
                    return io.soft.algorithm.crypto.symmetric.SM4.doFinalWithCTR(input, key, IV, encrypt, cipherPadding);
                case 6:
                    io.soft.algorithm.util.Checker.check(IV != null, "the  iv for SM4 GCM can not be null or did not setIV.", new object[0]);
                    // GCM accepts IVs of 4 to 16 bytes, takes the AAD from setAad, rejects any
                    // padding other than NoPaddingInstance, and is never handed
                    // blockCipherPadding.
                    io.soft.algorithm.util.Checker.check(IV.Length >= 4 && IV.Length <= 16, "the length of iv for SM4 GCM must be between 4 byte and 16 byte.", new object[0]);
                    io.soft.algorithm.util.Checker.check(padding == Padding.NoPaddingInstance, "the GCM mode only support NoPadding.", new object[0]);
                    return io.soft.algorithm.crypto.symmetric.SM4.doFinalWithGCM(input, key, IV, aad, encrypt);
                default:
                    // Mode values without a case in the ordinal map end here with an
                    // AlgorithmCallingException.
                    string message = new java.lang.StringBuilder().append("SM4 cipher does not support this mode:").append((object)mode).ToString();
                    throw new io.soft.algorithm.exception.AlgorithmCallingException(message);
            }
        }
        public override byte[] encrypt(byte[] key, byte[] data)
        {
            return doFinal(true, key, data);
        }
        public override byte[] decrypt(byte[] key, byte[] data)
        {
            return doFinal(false, key, data);
        }
        private void doFinalWithStream(bool forEncryption, byte[] key, java.io.InputStream inputStream, java.io.OutputStream outputStream)
        {
            // The whole input is collected in memory before processing because doFinal works on
            // one complete array, so memory use grows with the input size.
            java.io.ByteArrayOutputStream byteArrayOutputStream = new java.io.ByteArrayOutputStream();
            byte[] buffer = new byte[4096];
            try
            {
                int count;
                // Reading stops only when read returns a negative count, meaning end of stream;
                // each chunk of up to 4096 bytes is appended as read.
                while ((count = inputStream.read(buffer)) >= 0)
                {
                    byteArrayOutputStream.write(buffer, 0, count);
                }
                // Empty input produces no output bytes, only a flush, so no padding block is
                // written for it.
                if (byteArrayOutputStream.size() > 0)
                {
                    byte[] result = forEncryption ? encrypt(key, byteArrayOutputStream.toByteArray()) : decrypt(key, byteArrayOutputStream.toByteArray());
                    outputStream.write(result);
                }
                outputStream.flush();
            }
            catch (java.io.IOException ex)
            {
                // I/O failures while reading, writing or flushing are rethrown as
                // AlgorithmCallingException, with the original kept as the cause.
                throw new io.soft.algorithm.exception.AlgorithmCallingException("SM4 cipher failed!", ex);
            }
            finally
            {
                // Both streams are closed here whatever the outcome, so callers must not reuse
                // them afterwards; close failures are swallowed so they do not replace the result
                // or the earlier exception.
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
        public override void decrypt(byte[] key, java.io.InputStream cipherStream, java.io.OutputStream plainStream)
        {
            doFinalWithStream(false, key, cipherStream, plainStream);
        }
        public override void encrypt(byte[] key, java.io.InputStream plainStream, java.io.OutputStream cipherStream)
        {
            doFinalWithStream(true, key, plainStream, cipherStream);
        }
        private void doFinalWithFile(bool forEncryption, byte[] key, java.io.File inputFile, java.io.File outputFile)
        {
            // The input must exist, be a regular file and be readable; each message names the path
            // through its %s argument.
            io.soft.algorithm.util.Checker.check(inputFile.exists(), "Path: %s is not exists.", new object[] { inputFile });
            io.soft.algorithm.util.Checker.check(inputFile.isFile(), "Not Found file.Excepted file,actual directory. Path: %s", new object[] { inputFile });
            io.soft.algorithm.util.Checker.check(inputFile.canRead(), "Path: %s can not be read.", new object[] { inputFile });
            // A missing output file is created first so the isFile and canWrite checks below can
            // apply to it; an existing output file is truncated when the FileOutputStream opens
            // it.
            if (!outputFile.exists())
            {
                try
                {
                    bool created = outputFile.createNewFile();
                    io.soft.algorithm.util.Checker.check(created, "Failed to create the file.Path:%s", new object[] { outputFile });
                }
                catch (java.io.IOException ex)
                {
                    throw new io.soft.algorithm.exception.AlgorithmCallingException("Failed to create the file.", ex);
                }
            }
            io.soft.algorithm.util.Checker.check(outputFile.isFile(), "Not Found file..Excepted file,actual directory. Path: %s", new object[] { outputFile });
            io.soft.algorithm.util.Checker.check(outputFile.canWrite(), "Path: %s is not writable.", new object[] { outputFile });
            java.io.FileInputStream fileInputStream = null;
            java.io.FileOutputStream fileOutputStream = null;
            try
            {
                fileInputStream = new java.io.FileInputStream(inputFile);
                fileOutputStream = new java.io.FileOutputStream(outputFile);
                if (forEncryption)
                {
                    // Delegates to the stream overloads, which close both streams themselves; the
                    // finally block below closes them again and ignores any exception.
                    encrypt(key, fileInputStream, fileOutputStream);
                }
                else
                {
                    decrypt(key, fileInputStream, fileOutputStream);
                }
            }
            catch (java.io.FileNotFoundException ex)
            {
                // Sorts out why opening failed: if the input is still an existing file and the
                // output is a file, the check reports 'Unauthorized access.', otherwise 'Not Found
                // file.' is thrown.
                io.soft.algorithm.util.Checker.check(!inputFile.exists() || !inputFile.isFile() || !outputFile.isFile(), "Unauthorized access.", new object[0]);
                throw new io.soft.algorithm.exception.AlgorithmCallingException("Not Found file.", ex);
            }
            finally
            {
                if (fileInputStream != null)
                {
                    try
                    {
                        fileInputStream.close();
                    }
                    catch (java.lang.Exception)
                    {
                    }
                }
                if (fileOutputStream != null)
                {
                    try
                    {
                        fileOutputStream.close();
                    }
                    catch (java.lang.Exception)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Stores the caller's array and returns this so calls can chain, as in
        /// setIv(iv).encrypt(key, data); the IV is checked only when doFinal runs.
        /// </summary>
        public override Cipher setIv(byte[] iv)
        {
            IV = iv;
            return this;
        }
        /// <summary>
        /// Read only on the GCM path; returns this for chaining, like setIv.
        /// </summary>
        public override Cipher setAad(byte[] aad)
        {
            this.aad = aad;
            return this;
        }
        public override void encrypt(byte[] key, java.io.File plainFile, java.io.File cipherFile)
        {
            doFinalWithFile(true, key, plainFile, cipherFile);
        }
        public override void decrypt(byte[] key, java.io.File cipherFile, java.io.File plainFile)
        {
            doFinalWithFile(false, key, cipherFile, plainFile);
        }
    }
}
