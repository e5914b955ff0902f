/*
 * Converts between raw bytes and their two-characters-per-byte uppercase hexadecimal text, builds
 * ASN.1 length prefixes, and pads, joins and XORs data for callers working with keys and digests.
 * The hex helpers build on each other: the nibble-to-character and character-pair-to-byte routines
 * feed every array and string converter, and xor, sha1String and md5String return their results
 * through the same encoders. The keystore readers open a file, load it with one password, and look
 * up an entry. None of the methods share mutable state, and each result is a newly built value.
 */
using System;

namespace io.soft.algorithm.util
{
    public class UnionUtils : java.lang.Object
    {
        /// <summary>
        /// Character set that sha1String and md5String use to turn their input into bytes before
        /// hashing.
        /// </summary>
        protected internal const string DEFAUTL_CHARTSET = "ISO-8859-1";

        /// <summary>
        /// Walks the bytes in order and appends each one as two characters, high nibble first, so {
        /// 0x3F, 0xA0 } becomes "3FA0" and the result is always twice the input length.
        /// </summary>
        public static string bcdhex_to_aschex(byte[] bcdhex)
        {
            byte[] wk = new byte[2] { 0, 0 };
            string writeStr = "";
            for (int i = 0; i < bcdhex.Length; i++) {
                wk[1] = UnionUtils.hexLowToAsc(bcdhex[i]);
                wk[0] = UnionUtils.hexHighToAsc(bcdhex[i]);
                string tmp = System.Text.Encoding.ASCII.GetString(wk);
                writeStr = writeStr + tmp;
            }
            return writeStr;
        }

        /// <summary>
        /// Each character maps to a nibble by subtracting 55 for codes from 'A' (65) upward and 48
        /// otherwise, so ('A', '3') gives (10 &lt;&lt; 4) | 3 = 0xA3. The subtraction binds tighter
        /// than the shift, so the first character lands in the high nibble.
        /// </summary>
        public static byte ascToHex(byte ch1, byte ch2)
        {
            int i1 = (sbyte)ch1;
            int i2 = (sbyte)ch2;
            int i3;
            if (i1 >= 65)
                i3 = i1 - 55 << 4;
            else
                i3 = i1 - 48 << 4;
            if (i2 >= 65)
                i3 |= i2 - 55;
            else
                i3 |= i2 - 48;
            return (byte)i3;
        }

        /// <summary>
        /// Keeps only the low four bits and offsets them into '0'-'9' (48) or 'A'-'F' (55), so 0x3C
        /// yields 'C'.
        /// </summary>
        public static byte hexLowToAsc(byte xxc)
        {
            int num = (int)xxc;
            int i = num & 15;
            if (i < 10)
                i += 48;
            else
                i += 55;
            return (byte)i;
        }

        public static byte hexHighToAsc(int xxc)
        {
            // Masking to 0-255 before shifting leaves just the high nibble, so 0xC3 gives 12 and
            // then 'C'.
            xxc &= (int)byte.MaxValue;
            xxc >>= 4;
            if (xxc < 10)
                xxc += 48;
            else
                xxc += 55;
            return (byte)xxc;
        }

        public static byte[] aschex_to_bcdhex(string aschex)
        {
            // Java's no-argument getBytes uses the platform default charset, which is how the
            // characters become ASCII codes here.
            byte[] AscASCstr = java.lang.String.instancehelper_getBytes(aschex);
            int num1 = AscASCstr.Length;
            int num2 = 2;
            int num3 = 0;
            int num4 = num1 % num2;
            int num5;
            byte[] ret;
            if (num4 == num3)
            {
                num5 = AscASCstr.Length / 2;
                ret = new byte[num5];
                for (int index = 0; index < num5; ++index)
                    ret[index] = UnionUtils.ascToHex(AscASCstr[2 * index], AscASCstr[2 * index + 1]);
                return ret;
            }
            // For odd lengths the final character becomes a high nibble with '0' as its partner,
            // so "ABC" yields { 0xAB, 0xC0 }.
            num5 = AscASCstr.Length / 2 + 1;
            ret = new byte[num5];
            for (int index = 0; index < num5 - 1; ++index)
                ret[index] = UnionUtils.ascToHex(AscASCstr[2 * index], AscASCstr[2 * index + 1]);
            ret[num5 - 1] = UnionUtils.ascToHex(AscASCstr[2 * (num5 - 1)], (byte)48);
            return ret;
        }

        public UnionUtils()
        {
        }

        /// <summary>
        /// The same password unlocks both the store and the entry named by keyTyep. A load
        /// IOException is printed and swallowed and the lookup still runs. Any exception reaching
        /// the outer catch is printed and null is returned, so callers must check for null.
        /// </summary>
        public static java.security.Key getKey(string storeType, string storePath, string keyTyep, string password)
        {
            java.security.Key key = null;
            java.io.FileInputStream fis = null;
            try
            {
                java.security.KeyStore ks = java.security.KeyStore.getInstance(storeType);
                try
                {
                    fis = new java.io.FileInputStream(storePath);
                    ks.load(fis, password.ToCharArray());
                }
                catch (java.io.IOException ioEx)
                {
                    ioEx.printStackTrace();
                }
                finally
                {
                    // Closing in finally releases the file whether or not load succeeded; an
                    // exception from close falls through to the outer catch.
                    if (fis != null)
                        fis.close();
                }
                key = ks.getKey(keyTyep, password.ToCharArray());
            }
            catch (java.lang.Exception ex)
            {
                ex.printStackTrace();
            }
            return key;
        }

        /// <summary>
        /// Works like getKey but returns the certificate stored under name, with the password used
        /// only to load the store; failures are printed and yield null.
        /// </summary>
        public static java.security.cert.Certificate getCertificate(string storeType, string storePath, string name, string password)
        {
            java.security.cert.Certificate cert = null;
            java.io.FileInputStream fis = null;
            try
            {
                java.security.KeyStore ks = java.security.KeyStore.getInstance(storeType);
                try
                {
                    fis = new java.io.FileInputStream(storePath);
                    ks.load(fis, password.ToCharArray());
                }
                catch (java.io.IOException ioEx)
                {
                    ioEx.printStackTrace();
                }
                finally
                {
                    if (fis != null)
                        fis.close();
                }
                cert = ks.getCertificate(name);
            }
            catch (java.lang.Exception ex)
            {
                ex.printStackTrace();
            }
            return cert;
        }

        /// <summary>
        /// Encodes a length in ASN.1 definite form: below 128 a single byte, 128 to 255 as 0x81
        /// plus one byte, 256 to 65535 as 0x82 plus two big-endian bytes. Larger values return
        /// null.
        /// </summary>
        public static byte[] toAsn1Len(int len)
        {
            // Scratch buffer of which at most three bytes are used; only the filled prefix is
            // copied out.
            byte[] mm = new byte[10];
            if (len > 65535)
                return null;
            int length;
            if (len > 255)
            {
                // For 300 this gives 0x82, 0x01, 0x2C.
                mm[0] = 130;
                mm[1] = (byte)((len & 65280) >> 8);
                mm[2] = (byte)(len & 255);
                length = 3;
            }
            else if ((len & 128) != 0)
            {
                // For 200 this gives 0x81, 0xC8.
                mm[0] = 129;
                mm[1] = (byte)len;
                length = 2;
            }
            else
            {
                mm[0] = (byte)len;
                length = 1;
            }
            byte[] ret = new byte[length];
            Array.Copy(mm, 0, ret, 0, length);
            return ret;
        }

        /// <summary>
        /// Byte-array form of the hex encoder covering only the first len bytes, so bcdhex must
        /// hold at least len entries; each byte becomes two ASCII codes, high nibble first.
        /// </summary>
        public static byte[] bcdhex_to_aschex(byte[] bcdhex, int len)
        {
            byte[] writedata = new byte[len * 2];
            for (int index = 0; index < len; ++index)
            {
                writedata[2 * index] = UnionUtils.hexHighToAsc(bcdhex[index]);
                writedata[2 * index + 1] = UnionUtils.hexLowToAsc(bcdhex[index]);
            }
            return writedata;
        }

        /// <summary>
        /// Decodes the first len characters, padding a lone trailing character with '0' as in the
        /// string overload; len 3 over "ABC" yields { 0xAB, 0xC0 }.
        /// </summary>
        public static byte[] aschex_to_bcdhex(byte[] aschex, int len)
        {
            int num1 = len;
            int num2 = 2;
            int num3 = 0;
            int num4 = num1 % num2;
            int i;
            if (num4 == num3)
                i = len / 2;
            else
                i = len / 2 + 1;
            byte[] ret = new byte[i];
            for (int index = 0; index < i; ++index)
                ret[index] = UnionUtils.ascToHex(aschex[2 * index], 2 * index + 1 < len ? aschex[2 * index + 1] : (byte)48);
            return ret;
        }

        /// <summary>
        /// Inputs of unequal length return null. Otherwise both are decoded, XORed byte by byte and
        /// re-encoded, so "0F" and "F0" give "FF". Odd-length inputs both get the same '0' padding
        /// and so return one extra character.
        /// </summary>
        public static string xor(string a, string b)
        {
            if (a.Length != b.Length)
                return null;
            byte[] bb = UnionUtils.aschex_to_bcdhex(a);
            byte[] bb2 = UnionUtils.aschex_to_bcdhex(b);
            byte[] rr = new byte[bb.Length];
            for (int index = 0; index < bb.Length; ++index)
                rr[index] = (byte)((int)bb[index] ^ (int)bb2[index]);
            return UnionUtils.bcdhex_to_aschex(rr);
        }

        /// <summary>
        /// Returns the 40-character uppercase hex SHA-1 of the input, or null if the digest
        /// algorithm is unavailable.
        /// </summary>
        public static string sha1String(string inStr)
        {
            string outStr = null;
            try
            {
                java.security.MessageDigest md = java.security.MessageDigest.getInstance("SHA-1");
                byte[] cc;
                try
                {
                    cc = java.lang.String.instancehelper_getBytes(inStr, DEFAUTL_CHARTSET);
                }
                catch (java.lang.Exception)
                {
                    cc = java.lang.String.instancehelper_getBytes(inStr);
                }
                byte[] dd = md.digest(cc);
                outStr = UnionUtils.bcdhex_to_aschex(dd);
            }
            catch (java.security.NoSuchAlgorithmException ex)
            {
                ex.printStackTrace();
            }
            return outStr;
        }

        /// <summary>
        /// Same steps as sha1String but with MD5, giving 32 hex characters.
        /// </summary>
        public static string md5String(string inStr)
        {
            string outStr = null;
            try
            {
                java.security.MessageDigest md = java.security.MessageDigest.getInstance("MD5");
                byte[] cc;
                try
                {
                    cc = java.lang.String.instancehelper_getBytes(inStr, DEFAUTL_CHARTSET);
                }
                catch (java.lang.Exception)
                {
                    cc = java.lang.String.instancehelper_getBytes(inStr);
                }
                byte[] dd = md.digest(cc);
                outStr = UnionUtils.bcdhex_to_aschex(dd);
            }
            catch (java.security.NoSuchAlgorithmException ex)
            {
                ex.printStackTrace();
            }
            return outStr;
        }

        /// <summary>
        /// Produces the same uppercase hex as bcdhex_to_aschex. The C# byte is unsigned, so
        /// toHexString sees 0-255 and yields one or two digits, and single digits get a leading
        /// zero.
        /// </summary>
        public static string byte2hex(byte[] b)
        {
            string hs = "";
            for (int n = 0; n < b.Length; ++n)
            {
                string stmp = java.lang.Integer.toHexString((int)b[n]);
                if (stmp.Length == 1)
                    hs = hs + "0" + stmp;
                else
                    hs = hs + stmp;
                if (n < b.Length - 1)
                    hs += "";
            }
            return hs.ToUpper();
        }

        /// <summary>
        /// Integer.parseInt with radix 16 accepts either letter case. An odd trailing character is
        /// dropped, so "ABC" yields { 0xAB }.
        /// </summary>
        public static byte[] hex2byte(string str)
        {
            int length = str.Length;
            byte[] bytes = new byte[length / 2];
            for (int index = 0; index < length / 2; ++index)
            {
                string subStr = str.Substring(index * 2, 2);
                bytes[index] = (byte)java.lang.Integer.parseInt(subStr, 16);
            }
            return bytes;
        }

        /// <summary>
        /// Strings longer than length are cut to their first length characters; shorter ones get
        /// padc appended until they reach length.
        /// </summary>
        public static string paddingRightStr(string str, char padc, int length)
        {
            if (str.Length > length)
                return str.Substring(0, length);
            int num = length - str.Length;
            java.lang.StringBuffer sb = new java.lang.StringBuffer(str);
            for (int index = 0; index < num; ++index)
                sb.append(padc);
            return sb.toString();
        }

        /// <summary>
        /// Pads on the left, so ("42", '0', 5) gives "00042", while an overlong string is still cut
        /// from the right and keeps its leading characters.
        /// </summary>
        public static string paddingLeftStr(string str, char padc, int length)
        {
            if (str.Length > length)
                return str.Substring(0, length);
            int num = length - str.Length;
            java.lang.StringBuffer sb = new java.lang.StringBuffer(str);
            for (int index = 0; index < num; ++index)
                sb.insert(0, padc);
            return sb.toString();
        }

        /// <summary>
        /// A null on either side returns a copy of the other array, and bytes2 is read without a
        /// check when bytes1 is null, so at least one must be non-null. The result is always a new
        /// array.
        /// </summary>
        public static byte[] addByteArray(byte[] bytes1, byte[] bytes2)
        {
            byte[] bys;
            if (bytes1 == null)
            {
                bys = new byte[bytes2.Length];
                Array.Copy(bytes2, 0, bys, 0, bytes2.Length);
            }
            else if (bytes2 == null)
            {
                bys = new byte[bytes1.Length];
                Array.Copy(bytes1, 0, bys, 0, bytes1.Length);
            }
            else
            {
                bys = new byte[bytes1.Length + bytes2.Length];
                Array.Copy(bytes1, 0, bys, 0, bytes1.Length);
                Array.Copy(bytes2, 0, bys, bytes1.Length, bytes2.Length);
            }
            return bys;
        }
    }
}
