/*
 * Holds one generated key pair as a public-key byte array and a private-key byte array; both
 * arrays are stored and returned as the same references, not copies.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;

namespace io.soft.algorithm.api.v1
{
	public class KeyPair
	{
		[Modifiers(Modifiers.Private | Modifiers.Final)]
		private byte[] publicKey;

		[Modifiers(Modifiers.Private | Modifiers.Final)]
		private byte[] privateKey;

		public virtual byte[] getPublicKey()
		{
			return publicKey;
		}

		public virtual byte[] getPrivateKey()
		{
			return privateKey;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 149, 104, 103, 103
		})]
		public KeyPair(byte[] pubKey, byte[] priKey)
		{
			publicKey = pubKey;
			privateKey = priKey;
		}
	}
}
