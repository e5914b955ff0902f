/*
 * Holds two byte arrays, pkValue and vkValue, and an int success as plain properties. The setters
 * store the given array references and the getters return them unchanged, so later changes to an
 * array show through the container.
 */
using System;
using IKVM.Attributes;
using IKVM.Runtime;
using java.lang;
using System.Runtime.CompilerServices;


namespace io.soft.algorithm.custom.calviro
{
	public class KeyContainer : global::java.lang.Object
	{
		[LineNumberTable(3)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public KeyContainer()
		{
		}

		public virtual int getSuccess()
		{
			return this.success;
		}

		public virtual void setSuccess(int success)
		{
			this.success = success;
		}

		public virtual byte[] getPkValue()
		{
			return this.pkValue;
		}

		public virtual void setPkValue(byte[] pkValue)
		{
			this.pkValue = pkValue;
		}

		public virtual byte[] getVkValue()
		{
			return this.vkValue;
		}

		public virtual void setVkValue(byte[] vkValue)
		{
			this.vkValue = vkValue;
		}

		internal byte[] pkValue;

		internal byte[] vkValue;

		internal int success;
	}
}
