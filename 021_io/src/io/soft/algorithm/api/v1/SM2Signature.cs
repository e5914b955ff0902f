/*
 * Signs and verifies data with SM2 over SM3, passing keys to SM2Algorithm as hex strings. The
 * stream and file overloads first take an SM3 digest of the input and then call the byte-array
 * overload with that digest, so the null and length checks on keys, data and signatures happen
 * there. The user ID set through setUserID is held on the instance and passed to each sign and
 * verify call; until then it is null.
 */
using io.soft.algorithm.crypto.asymmetric;
using io.soft.algorithm.exception;
using io.soft.algorithm.util;
using java.io;
using java.lang;

namespace io.soft.algorithm.api.v1
{
    sealed class SM2Signature : Signature
    {
        /// <summary>
        /// Null until setUserID is called; shared by every later sign and verify on this instance.
        /// </summary>
        private byte[] USER_ID;

        internal SM2Signature()
        {
            USER_ID = null;
        }

        public override byte[] sign(byte[] privateKey, byte[] data)
        {
            Checker.check((privateKey != null), "the private key for sm2 sign can not be null.");
            Checker.check((data != null), "the data  for sm2 sign can not be null.");
            Checker.check((data.Length != 0), "the length of sm2 sign data must be more than 0 byte.");
            // The 32 key bytes become a 64-character hex string d, which is the form SM2Algorithm
            // takes.
            Checker.check(privateKey.Length == 32, "the length of private key must be 32 bytes.");
            string d = Hex.encode(privateKey);
            return SM2Algorithm.simpleSignWithSM3(data, d, USER_ID);
        }


        public override bool verify(byte[] publicKey, byte[] data, byte[] signature)
        {
            Checker.check((publicKey != null), "the public key of sm2 signature verify can not be null.");
            Checker.check((signature != null), "the sign of sm2 signature verify can not be null.");
            Checker.check((data != null), "Illegal Argument: The data of sm2 signature can not be null.");
            Checker.check((data.Length != 0),
                "Illegal Argument: The length of sm2 signature data must be more than 0 byte.");
            Checker.check(publicKey.Length == 64, "Illegal Argument: SM2 public key error, must be 64 bytes.");
            Checker.check(signature.Length == 64,
                "Illegal Argument: SM2 sign error, must be 64 bytes and in the format r||s.");

            // Hex doubles the length: 64 bytes give 128 characters, so characters 0 to 63 are x
            // and characters 64 to 127 are y.
            string hex = Hex.encode(publicKey);
            string x = hex.Substring(0, 64);
            string y = hex.Substring(64, 64);
            return SM2Algorithm.simpleVerifyWithSM3(data, signature, x, y, USER_ID);
        }

        public override byte[] sign(byte[] privateKey, InputStream inputStream)
        {
            MessageDigest messageDigest = MessageDigest.getInstance(Algorithm.Sm3Instance);
            // The digest, not the stream contents, is what gets signed through the byte-array
            // overload; a stream verify hashes the same way, so the two overloads pair up.
            byte[] digest = messageDigest.digest(inputStream);
            return sign(privateKey, digest);
        }

        public override bool verify(byte[] publicKey, InputStream input, byte[] signature)
        {
            MessageDigest messageDigest = MessageDigest.getInstance(Algorithm.Sm3Instance);
            byte[] digest = messageDigest.digest(input);
            return verify(publicKey, digest, signature);
        }

        public override Signature setUserID(byte[] userID)
        {
            Checker.check(userID != null,
                "the userID for SM2 signature can not be set as null");
            USER_ID = userID;
            // Stores the ID locally for SM2Algorithm and returns the base result, so calls can be
            // chained.
            return base.setUserID(userID);
        }


        public override byte[] sign(byte[] privateKey, File file)
        {
            Checker.check(file.exists(), "Path: %s is not exists.", file);
            Checker.check(file.isFile(), "Not Found file.Excepted file,actual directory. Path: %s", file);
            Checker.check((file.canRead()), "Path: %s can not be read.", file);
            FileInputStream fis = null;

            byte[] ba;
            try
            {
                fis = new FileInputStream(file);
                ba = sign(privateKey, fis);
                return ba;
            }
            catch (FileNotFoundException exp)
            {
                FileNotFoundException e = exp;
                // Reached when opening fails although the earlier checks passed; if the path still
                // exists as a regular file, this check fails with "Unauthorized access." instead
                // of reaching the not-found error.
                Checker.check((!file.isFile() || !file.exists()), "Unauthorized access.");
                throw new AlgorithmCallingException("Not Found file.", e);
            }
            finally
            {
                // Close errors are swallowed so they cannot replace the returned value or an
                // exception already being thrown.
                try
                {
                    if (fis != null)
                        fis.close();
                }
                catch (Exception ex)
                {
                }
            }
        }


        public override bool verify(byte[] publicKey, File file, byte[] signature)
        {
            Checker.check(file.exists(), "Path: %s is not exists.", file);
            Checker.check(file.isFile(), "Not Found file.Excepted file,actual directory. Path: %s", file);
            Checker.check((file.canRead()), "Path: %s can not be read.", file);
            FileInputStream fis = null;

            int returnV;

            try
            {
                fis = new FileInputStream(file);
                // Converts the bool to 1 or 0 and back, so the result equals the stream overload's
                // result.
                returnV = verify(publicKey, fis, signature) == true ? 1 : 0;
                return returnV != 0;
            }
            catch (FileNotFoundException exp)
            {
                FileNotFoundException e = exp;
                Checker.check((!file.exists() || !file.isFile()), "Unauthorized access.");
                throw new AlgorithmCallingException("Not Found file.", e);
            }
            finally
            {
                try
                {
                    if (fis != null)
                        fis.close();
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
}
