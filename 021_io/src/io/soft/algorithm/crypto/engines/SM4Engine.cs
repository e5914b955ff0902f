/*
 * Implements the SM4 block cipher on 16-byte blocks through the BlockCipher interface. init
 * expands a key parameter into 32 round keys with generateWorkingKey and stores them in
 * workingKey; the keys are in forward order for encryption and reversed for decryption.
 * processBlock checks that state and checks the buffer bounds, then calls sm4Func, which applies
 * 32 rounds of roundF to one block. Both directions use the same round function, so only the key
 * order differs. init must be called before processBlock, and reset does nothing, so the key lasts
 * until the next init.
 */
using io.soft.algorithm.crypto;
using io.soft.algorithm.crypto.@params;
using java.lang;

namespace io.soft.algorithm.crypto.engines
{
    public class SM4Engine : java.lang.Object, BlockCipher
    {
        /// <summary>
        /// Block size in bytes; also the longest key init accepts, and the number of bytes
        /// processBlock reads and writes.
        /// </summary>
        protected internal const int BLOCK_SIZE = 16;

        /// <summary>
        /// The 32 round keys from the last successful init; null until then, which is how
        /// processBlock detects an uninitialised engine.
        /// </summary>
        private int[] workingKey;

        /// <summary>
        /// Substitution table used by transformT on each of the four bytes of a word.
        /// </summary>
        private readonly byte[] Sbox;

        /// <summary>
        /// One constant for each of the 32 key-schedule steps.
        /// </summary>
        private readonly int[] CK;

        /// <summary>
        /// Constants XORed with the four key words before the schedule starts.
        /// </summary>
        private readonly int[] FK;

        public SM4Engine()
        {
            workingKey = null;
            Sbox = new byte[256]
            {
                0xD6, 0x90, 0xE9, 0xFE, 0xCC, 0xE1, 0x3D, 0xB7, 0x16, 0xB6, 0x14, 0xC2, 0x28, 0xFB, 0x2C, 0x05,
                0x2B, 0x67, 0x9A, 0x76, 0x2A, 0xBE, 0x04, 0xC3, 0xAA, 0x44, 0x13, 0x26, 0x49, 0x86, 0x06, 0x99,
                0x9C, 0x42, 0x50, 0xF4, 0x91, 0xEF, 0x98, 0x7A, 0x33, 0x54, 0x0B, 0x43, 0xED, 0xCF, 0xAC, 0x62,
                0xE4, 0xB3, 0x1C, 0xA9, 0xC9, 0x08, 0xE8, 0x95, 0x80, 0xDF, 0x94, 0xFA, 0x75, 0x8F, 0x3F, 0xA6,
                0x47, 0x07, 0xA7, 0xFC, 0xF3, 0x73, 0x17, 0xBA, 0x83, 0x59, 0x3C, 0x19, 0xE6, 0x85, 0x4F, 0xA8,
                0x68, 0x6B, 0x81, 0xB2, 0x71, 0x64, 0xDA, 0x8B, 0xF8, 0xEB, 0x0F, 0x4B, 0x70, 0x56, 0x9D, 0x35,
                0x1E, 0x24, 0x0E, 0x5E, 0x63, 0x58, 0xD1, 0xA2, 0x25, 0x22, 0x7C, 0x3B, 0x01, 0x21, 0x78, 0x87,
                0xD4, 0x00, 0x46, 0x57, 0x9F, 0xD3, 0x27, 0x52, 0x4C, 0x36, 0x02, 0xE7, 0xA0, 0xC4, 0xC8, 0x9E,
                0xEA, 0xBF, 0x8A, 0xD2, 0x40, 0xC7, 0x38, 0xB5, 0xA3, 0xF7, 0xF2, 0xCE, 0xF9, 0x61, 0x15, 0xA1,
                0xE0, 0xAE, 0x5D, 0xA4, 0x9B, 0x34, 0x1A, 0x55, 0xAD, 0x93, 0x32, 0x30, 0xF5, 0x8C, 0xB1, 0xE3,
                0x1D, 0xF6, 0xE2, 0x2E, 0x82, 0x66, 0xCA, 0x60, 0xC0, 0x29, 0x23, 0xAB, 0x0D, 0x53, 0x4E, 0x6F,
                0xD5, 0xDB, 0x37, 0x45, 0xDE, 0xFD, 0x8E, 0x2F, 0x03, 0xFF, 0x6A, 0x72, 0x6D, 0x6C, 0x5B, 0x51,
                0x8D, 0x1B, 0xAF, 0x92, 0xBB, 0xDD, 0xBC, 0x7F, 0x11, 0xD9, 0x5C, 0x41, 0x1F, 0x10, 0x5A, 0xD8,
                0x0A, 0xC1, 0x31, 0x88, 0xA5, 0xCD, 0x7B, 0xBD, 0x2D, 0x74, 0xD0, 0x12, 0xB8, 0xE5, 0xB4, 0xB0,
                0x89, 0x69, 0x97, 0x4A, 0x0C, 0x96, 0x77, 0x7E, 0x65, 0xB9, 0xF1, 0x09, 0xC5, 0x6E, 0xC6, 0x84,
                0x18, 0xF0, 0x7D, 0xEC, 0x3A, 0xDC, 0x4D, 0x20, 0x79, 0xEE, 0x5F, 0x3E, 0xD7, 0xCB, 0x39, 0x48
            };
            CK = new int[32]
            {
                462357, 472066609, 943670861, 1415275113, 1886879365, -1936483679, -1464879427, -993275175, -521670923, -66909679, 404694573, 876298825, 1347903077, 1819507329, -2003855715, -1532251463,
                -1060647211, -589042959, -117504499, 337322537, 808926789, 1280531041, 1752135293, -2071227751, -1599623499, -1128019247, -656414995, -184876535, 269950501, 741554753, 1213159005, 1684763257
            };
            FK = new int[4]
            {
                -1548633402, 1453994832, 1736282519, -1301273892
            };
        }

        /// <summary>
        /// Expands a 16-byte key into 32 round keys. Each step XORs the oldest of four rolling
        /// words with compSwapT of the other three words and a CK constant, then overwrites that
        /// word, so k always holds the four keys produced last. For decryption the same keys are
        /// generated but stored from index 31 downwards, so sm4Func applies them in reverse.
        /// </summary>
        protected internal virtual int[] generateWorkingKey(bool encrypting, byte[] key)
        {
            int[] roundKeys = new int[32];
            int[] mk = new int[4];
            for (var i = 0; i < 4; i++)
            {
                // Reads the key as four big-endian words from bytes 0 to 15.
                mk[i] = bytesToInt(key, i * 4);
            }

            int[] k = new int[4];
            for (var j = 0; j < 4; j++)
            {
                k[j] = (mk[j] ^ FK[j]);
            }

            if (encrypting)
            {
                var r = 0;
                // Unrolled by four: the argument order rotates on each line so the word just
                // written counts as the newest.
                while (r < 32)
                {
                    roundKeys[r] = (k[0] ^ compSwapT(k[1] ^ k[2] ^ k[3] ^ CK[r], false));
                    k[0] = roundKeys[r];
                    roundKeys[r + 1] = (k[1] ^ compSwapT(k[2] ^ k[3] ^ k[0] ^ CK[r + 1], false));
                    k[1] = roundKeys[r + 1];
                    roundKeys[r + 2] = (k[2] ^ compSwapT(k[3] ^ k[0] ^ k[1] ^ CK[r + 2], false));
                    k[2] = roundKeys[r + 2];
                    roundKeys[r + 3] = (k[3] ^ compSwapT(k[0] ^ k[1] ^ k[2] ^ CK[r + 3], false));
                    k[3] = roundKeys[r + 3];
                    r += 4;
                }

                return roundKeys;
            }

            // r takes 31, 27, ..., 3. With r = 31 the CK indices are 0 to 3 and the keys land in
            // slots 31 to 28; with r = 3 they are 28 to 31 into slots 3 to 0. Slot i therefore
            // holds the key from step 31 - i.
            for (var r = 31; r > 0; r += -4)
            {
                roundKeys[r] = (k[0] ^ compSwapT(k[1] ^ k[2] ^ k[3] ^ CK[31 - r], false));
                k[0] = roundKeys[r];
                roundKeys[r + -1] =
                    (k[1] ^ compSwapT(k[2] ^ k[3] ^ k[0] ^ CK[32 - r], false));
                k[1] = roundKeys[r + -1];
                roundKeys[r + -2] =
                    (k[2] ^ compSwapT(k[3] ^ k[0] ^ k[1] ^ CK[33 - r], false));
                k[2] = roundKeys[r + -2];
                roundKeys[r + -3] =
                    (k[3] ^ compSwapT(k[0] ^ k[1] ^ k[2] ^ CK[34 - r], false));
                k[3] = roundKeys[r + -3];
            }

            return roundKeys;
        }

        /// <summary>
        /// Loads four big-endian words and applies 32 rounds, each replacing one word with roundF
        /// of it, the other three words and the next round key. It then writes the words out in
        /// reverse order. All input is read into x before any output is written, so one array and
        /// offset can serve as both input and output.
        /// </summary>
        protected internal virtual void sm4Func(int[] wKey, byte[] @in, int inOff, byte[] @out, int outOff)
        {
            int[] x = new int[4];
            for (var i = 0; i < 4; i++)
            {
                x[i] = bytesToInt(@in, inOff + i * 4);
            }

            for (var j = 0; j < 32; j += 4)
            {
                x[0] = roundF(x[0], x[1], x[2], x[3], wKey[j]);
                x[1] = roundF(x[1], x[2], x[3], x[0], wKey[j + 1]);
                x[2] = roundF(x[2], x[3], x[0], x[1], wKey[j + 2]);
                x[3] = roundF(x[3], x[0], x[1], x[2], wKey[j + 3]);
            }

            // k = 3 goes to outOff, k = 0 to outOff + 12.
            for (var k = 3; k >= 0; k += -1)
            {
                intToBytes(x[k], @out, outOff + (3 - k) * 4);
            }
        }

        private int leftShift(int value, int bits)
        {
            // Rotate left by bits; the unsigned cast stops sign bits being shifted in from the left.
            return value << bits | (int)((uint)value >> (32 - bits));
        }

        /// <summary>
        /// Passes each byte of the word through Sbox separately and keeps its position; Sbox
        /// entries are unsigned bytes, so shifting them cannot spread a sign bit.
        /// </summary>
        private int transformT(int a)
        {
            return Sbox[a >> 24 & 0xFF] << 24 | Sbox[a >> 16 & 0xFF] << 16 |
                   Sbox[a >> 8 & 0xFF] << 8 | Sbox[a & 0xFF];
        }

        /// <summary>
        /// Mixing for the data rounds: the word XORed with its rotations by 2, 10, 18 and 24 bits.
        /// </summary>
        private int transformL(int a)
        {
            return a ^ leftShift(a, 2) ^ leftShift(a, 10) ^ leftShift(a, 18) ^ leftShift(a, 24);
        }

        /// <summary>
        /// Mixing used only by the key schedule: rotations by 13 and 23 bits.
        /// </summary>
        private int transformLEX(int a)
        {
            return a ^ leftShift(a, 13) ^ leftShift(a, 23);
        }

        /// <summary>
        /// Substitution then mixing: b = true selects the data-round mixing used by roundF, and
        /// false selects the key-schedule mixing used by generateWorkingKey.
        /// </summary>
        private int compSwapT(int a, bool b)
        {
            if (b)
            {
                return transformL(transformT(a));
            }

            return transformLEX(transformT(a));
        }

        /// <summary>
        /// Big-endian read: bytes 0x01, 0x02, 0x03, 0x04 give 0x01020304. C# bytes are unsigned, so
        /// no masking is needed before the OR.
        /// </summary>
        private int bytesToInt(byte[] bytes, int offset)
        {
            return bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 |
                   bytes[offset + 3];
        }

        /// <summary>
        /// One cipher round with round key e; the result replaces a in the caller's rolling array.
        /// </summary>
        private int roundF(int a, int b, int c, int d, int e)
        {
            return a ^ compSwapT(b ^ c ^ d ^ e, true);
        }

        /// <summary>
        /// Big-endian write, the inverse of bytesToInt; each byte cast keeps only the low eight
        /// bits of its shift.
        /// </summary>
        private void intToBytes(int value, byte[] bytes, int offset)
        {
            bytes[offset] = (byte)(value >> 24);
            bytes[offset + 1] = (byte)(value >> 16);
            bytes[offset + 2] = (byte)(value >> 8);
            bytes[offset + 3] = (byte)value;
        }

        /// <summary>
        /// Accepts only a KeyParameter. Any other parameter type, or a key longer than 16 bytes,
        /// throws IllegalArgumentException and leaves workingKey unchanged. The encrypting flag
        /// fixes the round-key order, so changing direction needs another init.
        /// </summary>
        public virtual void init(bool encrypting, CipherParameters @params)
        {
            if (@params is KeyParameter)
            {
                if (((KeyParameter)@params).getKey().Length > BLOCK_SIZE)
                {
                    var keyTooLongMessage = "SM4 key too long - should be 16 bytes";
                    throw new IllegalArgumentException(keyTooLongMessage);
                }

                workingKey = generateWorkingKey(encrypting, ((KeyParameter)@params).getKey());
                return;
            }

            var message = new StringBuilder().append("invalid parameter passed to SM4 init - ")
                .append(java.lang.Object.instancehelper_getClass(@params).getName()).toString();

            throw new IllegalArgumentException(message);
        }

        public virtual string getAlgorithmName()
        {
            return "SM4";
        }

        public virtual int getBlockSize()
        {
            return BLOCK_SIZE;
        }

        /// <summary>
        /// Checks run in order: missing key, short input, short output. Each throws before anything
        /// is written. With a 32-byte input, inOff 16 passes and inOff 17 fails, since 17 + 16 &gt;
        /// 32. Returns the 16 bytes processed.
        /// </summary>
        public virtual int processBlock(byte[] @in, int inOff, byte[] @out, int outOff)
        {
            if (workingKey == null)
            {
                var message = "SM4 engine not initialised";
                throw new IllegalStateException(message);
            }

            if (inOff + BLOCK_SIZE > @in.Length)
            {
                string message = "input buffer too short";
                throw new DataLengthException(message);
            }

            if (outOff + BLOCK_SIZE > @out.Length)
            {
                string message = "output buffer too short";
                throw new OutputLengthException(message);
            }

            sm4Func(workingKey, @in, inOff, @out, outOff);
            return BLOCK_SIZE;
        }

        /// <summary>
        /// Intentionally empty: no state carries between blocks except the round keys, which stay
        /// valid until the next init.
        /// </summary>
        public virtual void reset()
        {
        }
    }
}
