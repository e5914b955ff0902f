/*
 * Computes message digests of byte arrays, streams and files with one of seven hash engines chosen
 * by an Algorithm value. The private constructor turns the algorithm's ordinal into a case number
 * through MessageDigestAlgorithmMap, then sets the engine and its output length in bytes. The file
 * overload checks the path, opens a stream and passes it to the stream overload. The stream
 * overload buffers every byte and passes them to the array overload, the only one that feeds the
 * engine, which it resets after each hash.
 */
using io.soft.algorithm.crypto;
using io.soft.algorithm.crypto.digests;
using io.soft.algorithm.exception;
using io.soft.algorithm.util;

namespace io.soft.algorithm.api.v1
{
    /// <summary>
    /// Maps each Algorithm ordinal to the case number the MessageDigest constructor switches on;
    /// ordinals left unset stay 0 and fall to its default branch.
    /// </summary>
    internal sealed class MessageDigestAlgorithmMap : java.lang.Object
    {
        internal static int[] OrdinalMap;

        /// <summary>
        /// Empty body; calling it only forces the static constructor to run.
        /// </summary>
        public static void RunStaticInit()
        {
        }

        static MessageDigestAlgorithmMap()
        {
            // Sized by the count of Algorithm values, so every ordinal indexes within range.
            OrdinalMap = new int[Algorithm.values().Length];
            OrdinalMap[Algorithm.Sm3Instance.ordinal()] = 1;
            OrdinalMap[Algorithm.Md5Instance.ordinal()] = 2;
            OrdinalMap[Algorithm.Sha1Instance.ordinal()] = 3;
            OrdinalMap[Algorithm.Sha224Instance.ordinal()] = 4;
            OrdinalMap[Algorithm.Sha256Instance.ordinal()] = 5;
            OrdinalMap[Algorithm.Sha384Instance.ordinal()] = 6;
            OrdinalMap[Algorithm.Sha512Instance.ordinal()] = 7;
        }

        private MessageDigestAlgorithmMap()
        {
        }
    }

    public class MessageDigest : java.lang.Object
    {
        
        /// <summary>
        /// Hash engine holding running state between update and doFinal, shared by every digest
        /// call on this instance.
        /// </summary>
        private io.soft.algorithm.crypto.Digest Digest;
        
        /// <summary>
        /// Output size in bytes for the chosen engine; it sizes the array doFinal writes into.
        /// </summary>
        private int DIGEST_LENGTH;

        public static MessageDigest getInstance(Algorithm alg)
        {
            return new MessageDigest(alg);
        }

        public virtual byte[] digest(byte[] data)
        {
            // Null data is rejected before any allocation; an empty array is allowed and hashes
            // zero bytes.
            Checker.check(((data != null) ? 1 : 0) != 0, "the data for message digest can not be null.", new object[0]);
            byte[] hash = new byte[DIGEST_LENGTH];
            Digest.update(data, 0, data.Length);
            Digest.doFinal(hash, 0);
            // Resets the engine so the next call hashes only its own input.
            Digest.reset();
            return hash;
        }

        /// <summary>
        /// Reads the whole stream into memory and closes it, even on failure; an empty stream
        /// returns the digest of zero bytes.
        /// </summary>
        public virtual byte[] digest(java.io.InputStream stream)
        {
            java.io.ByteArrayOutputStream byteArrayOutputStream = new java.io.ByteArrayOutputStream();
            byte[] buffer = new byte[4096];
            try
            {
                int length;
                // Reads in 4096-byte chunks until read returns a negative count at end of stream.
                while ((length = stream.read(buffer)) >= 0)
                {
                    byteArrayOutputStream.write(buffer, 0, length);
                }
                return digest(byteArrayOutputStream.toByteArray());
            }
            catch (java.io.IOException ex)
            {
                // The message comes from the cause when there is one, otherwise from the exception
                // itself.
                System.Exception cause = java.lang.Throwable.instancehelper_getCause(ex);
                string message = java.lang.Throwable.instancehelper_getMessage(cause ?? ex);
                throw new AlgorithmCallingException(message);
            }
            finally
            {
                if (stream != null)
                {
                    try
                    {
                        // Close failures are swallowed so they neither replace the returned hash
                        // nor hide an exception already thrown.
                        stream.close();
                    }
                    catch (java.io.IOException)
                    {
                    }
                }
            }
        }

        public virtual byte[] digest(java.io.File file)
        {
            // The three checks run in this order, so a missing path is reported before a directory
            // or an unreadable file.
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
            java.io.FileInputStream fileInputStream = null;
            try
            {
                fileInputStream = new java.io.FileInputStream(file);
                return digest(fileInputStream);
            }
            catch (java.io.FileNotFoundException ex)
            {
                // The condition is false when the path still exists as a regular file, the case
                // this check labels unauthorized access; otherwise control goes on to the
                // not-found message.
                Checker.check(!(file.exists() && file.isFile() && file.isFile()), "Unauthorized access.", new object[0]);
                System.Exception cause = java.lang.Throwable.instancehelper_getCause(ex);
                string message = "Not Found file." + java.lang.Throwable.instancehelper_getMessage(cause ?? ex);
                throw new AlgorithmCallingException(message);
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
            }
        }

        private MessageDigest(Algorithm alg)
        {
            // Case numbers come from MessageDigestAlgorithmMap; lengths are in bytes, e.g. SHA-256
            // gives 256 bits / 8 = 32.
            switch (MessageDigestAlgorithmMap.OrdinalMap[alg.ordinal()])
            {
                case 1:
                    Digest = new SM3Digest();
                    DIGEST_LENGTH = 32;
                    break;
                case 2:
                    Digest = new MD5Digest();
                    DIGEST_LENGTH = 16;
                    break;
                case 3:
                    Digest = new SHA1Digest();
                    DIGEST_LENGTH = 20;
                    break;
                case 4:
                    Digest = new SHA224Digest();
                    DIGEST_LENGTH = 28;
                    break;
                case 5:
                    Digest = new SHA256Digest();
                    DIGEST_LENGTH = 32;
                    break;
                case 6:
                    Digest = new SHA384Digest();
                    DIGEST_LENGTH = 48;
                    break;
                case 7:
                    Digest = new SHA512Digest();
                    DIGEST_LENGTH = 64;
                    break;
                // Reached for an Algorithm whose ordinal has no mapped case, because unset map
                // entries are 0.
                default:
                    throw new AlgorithmCallingException("Algorithm for message digest initial is illegal.");
            }
        }
    }
}
