/*
 * Defines the base signature type and a factory that maps a signature algorithm to an SM2, RSA or
 * ECC implementation, passing the hash algorithm to RSA and ECC. The base methods return null or
 * false, and the subclasses override the ones they support.
 */
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;
using io.soft.algorithm.exception;

namespace io.soft.algorithm.api.v1
{
    public class Signature {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Signature getInstance(Algorithm signAlg, Algorithm hashAlg) {
            // Ordinals not set in the map stay 0 and fall to default, so only SM2, RSA and ECC
            // produce an instance.
            switch (AlgorithmSignatureMap.SignAlgorithmOrdinals[signAlg.ordinal()]) {
                case 1:
                    // SM2 is accepted only with the NONE hash; any other hash throws.
                    if (hashAlg != Algorithm.NoneInstance) {
                        string str = new java.lang.StringBuilder().append("SM2 signature does not support this hash:").append((object)hashAlg).toString();
                        throw new AlgorithmCallingException(str);
                    }
                    return new SM2Signature();
                case 2:
                    return new RSASignature(hashAlg);
                case 3:
                    return new ECCSignature(hashAlg);
                default:
                    string message = "Algorithm for signature is not supported.";
                    throw new AlgorithmCallingException(message);
            }
        }
        
        /// <summary>
        /// Unless a subclass overrides it, signing yields null, and the verify methods yield false.
        /// </summary>
        public virtual byte[] sign(byte[] privateKey, byte[] data) {
            return null;
        }
        
        public virtual bool verify(byte[] publicKey, byte[] data, byte[] sign) {
            return false;
        }
        
        /// <summary>
        /// The default returns null rather than this, so chaining works only on subclasses that
        /// override it.
        /// </summary>
        public virtual Signature setUserID(byte[] userID) {
            return null;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Signature() {
        }
        
        public virtual Signature setCurve(string curve) {
            return null;
        }
        
        public virtual byte[] sign(byte[] privateKey, java.io.InputStream stream) {
            return null;
        }
        
        public virtual bool verify(byte[] publicKey, java.io.InputStream stream, byte[] sign) {
            return false;
        }
        
        public virtual byte[] sign(byte[] privateKey, java.io.File file) {
            return null;
        }
        
        public virtual bool verify(byte[] publicKey, java.io.File file, byte[] sign) {
            return false;
        }
    }

    internal static class AlgorithmSignatureMap {
        internal static int[] SignAlgorithmOrdinals;
        
        static AlgorithmSignatureMap() {
            // The array is sized to every Algorithm value, so each ordinal indexes safely, and
            // unassigned entries keep the value 0.
            SignAlgorithmOrdinals = new int[Algorithm.values().Length];
            SignAlgorithmOrdinals[Algorithm.Sm2Instance.ordinal()] = 1;
            SignAlgorithmOrdinals[Algorithm.RsaInstance.ordinal()] = 2;
            SignAlgorithmOrdinals[Algorithm.EccInstance.ordinal()] = 3;
        }
    }
}
