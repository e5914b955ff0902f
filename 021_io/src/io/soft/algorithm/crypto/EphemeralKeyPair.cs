/*
 * Pairs an asymmetric key pair with the encoder for its public half, so a caller can pass on the
 * encoded public key and keep the whole pair for later key agreement or decryption.
 */
using io.soft.algorithm.crypto.@params;

namespace io.soft.algorithm.crypto
{
    public class EphemeralKeyPair : java.lang.Object
    {
        private AsymmetricCipherKeyPair keyPair;

        private KeyEncoder publicKeyEncoder;

        public EphemeralKeyPair(AsymmetricCipherKeyPair keyPair, KeyEncoder publicKeyEncoder)
        {
            this.keyPair = keyPair;
            this.publicKeyEncoder = publicKeyEncoder;
        }

        public virtual AsymmetricCipherKeyPair getKeyPair()
        {
            return keyPair;
        }

        /// <summary>
        /// Runs the encoder on the public key on every call; nothing is cached here.
        /// </summary>
        public virtual byte[] getEncodedPublicKey()
        {
            return publicKeyEncoder.getEncoded(keyPair.getPublic());
        }
    }
}
