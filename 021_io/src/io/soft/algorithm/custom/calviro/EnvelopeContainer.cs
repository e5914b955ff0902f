/*
 * Holds an envelope's two hex strings: keyCipher, the SM2-encrypted session key, and dataCipher,
 * the SM4 ciphertext, which may be several hex pieces joined by a separator. unionEncDataWithByEnv
 * fills both through the setters.
 */
using System;
using IKVM.Attributes;
using IKVM.Runtime;
using java.lang;
using System.Runtime.CompilerServices;


namespace io.soft.algorithm.custom.calviro
{
	public class EnvelopeContainer : global::java.lang.Object
	{
		[LineNumberTable(3)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EnvelopeContainer()
		{
		}

		public virtual void setKeyCipher(string keyCipher)
		{
			this.keyCipher = keyCipher;
		}

		public virtual void setDataCipher(string dataCipher)
		{
			this.dataCipher = dataCipher;
		}

		public virtual string getDataCipher()
		{
			return this.dataCipher;
		}

		public virtual string getKeyCipher()
		{
			return this.keyCipher;
		}

		internal string dataCipher;

		internal string keyCipher;
	}
}
