/*
 * Defines the abstract symmetric key type and its factory. A key holds an algorithm and its raw
 * key bytes. newInstance either draws random bytes for a requested bit length or takes the
 * caller's bytes, checks them for the algorithm, and picks the concrete key class through
 * AlgOrdinalMap, which turns an algorithm's ordinal into a case number. The key array is stored
 * and returned without copying, so the key object shares it with whoever supplied or read it.
 */
using System;
using ikvm.@internal;
using io.soft.algorithm.api;
using io.soft.algorithm.exception;
using io.soft.algorithm.util;
using java.lang;
using java.lang.reflect;
using java.security;
using Modifiers = global::IKVM.Attributes.Modifiers;
using HideFromJavaAttribute = global::IKVM.Attributes.HideFromJavaAttribute;

namespace io.soft.algorithm.api
{
	/// <summary>
	/// Translates SymmetricAlg ordinals into the case numbers used by newInstance. With AES, DES
	/// and SM4 at ordinals 0, 1 and 2, the table becomes {2, 3, 1}.
	/// </summary>
	[global::IKVM.Attributes.EnclosingMethodAttribute("io.soft.algorithm.api.SymmetricKey", null, null)]
	[global::IKVM.Attributes.InnerClassAttribute(null, (global::IKVM.Attributes.Modifiers)(4104))]
	[global::IKVM.Attributes.ModifiersAttribute(((global::IKVM.Attributes.Modifiers)(4128)))]
	[global::IKVM.Attributes.SourceFileAttribute("SymmetricKey.java")]
	internal sealed class
	AlgOrdinalMap : global::java.lang.Object
	{
		[global::IKVM.Attributes.ModifiersAttribute(((global::IKVM.Attributes.Modifiers)(4120)))]
		internal static int[] ordinalMap;
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void InitializeOrdinalMap(){}
		
		[global::IKVM.Attributes.LineNumberTable((ushort)44)]
		static AlgOrdinalMap()
		{
			// Sized from values(), so every ordinal has a slot. A slot left at 0 matches no case
			// and reaches the default branch of newInstance.
			ordinalMap = new int[SymmetricAlg.values().Length];
			try
			{
				// Each assignment has its own try, so a NoSuchFieldError for one constant leaves
				// only that slot at 0 while the others are still filled.
				ordinalMap[SymmetricAlg.Sm4Instance.ordinal()] = 1;
			}
			catch (global::java.lang.NoSuchFieldError)
			{
			}
			try
			{
				ordinalMap[SymmetricAlg.AesInstance.ordinal()] = 2;
			}
			catch (global::java.lang.NoSuchFieldError)
			{
			}
			try
			{
				ordinalMap[SymmetricAlg.DesInstance.ordinal()] = 3;
			}
			catch (global::java.lang.NoSuchFieldError)
			{
			}
		}
		
		private AlgOrdinalMap() {}
	}
	
	public abstract class
	SymmetricKey : global::java.lang.Object
	{
		internal SymmetricAlg symmetricAlg;
		
		internal byte[] keyValue;
		
		public abstract byte[] encryptECB(byte[] barr, Padding p);
		public abstract byte[] decryptECB(byte[] barr, Padding p);
		public abstract byte[] encryptCBC(byte[] barr1, byte[] barr2, Padding p);
		public abstract byte[] decryptCBC(byte[] barr1, byte[] barr2, Padding p);
		public abstract byte[] encryptOFB(byte[] barr1, byte[] barr2, Padding p);
		public abstract byte[] decryptOFB(byte[] barr1, byte[] barr2, Padding p);
		public abstract byte[] encryptCFB(byte[] barr1, byte[] barr2, Padding p);
		public abstract byte[] decryptCFB(byte[] barr1, byte[] barr2, Padding p);
		public abstract byte[] encryptCTR(byte[] barr1, byte[] barr2, Padding p);
		public abstract byte[] decryptCTR(byte[] barr1, byte[] barr2, Padding p);
		public abstract byte[] encryptCTR(byte[] barr, Padding p);
		public abstract byte[] decryptCTR(byte[] barr, Padding p);
		public abstract byte[] encryptGCM(byte[] barr1, byte[] barr2, byte[] barr3);
		public abstract byte[] decryptGCM(byte[] barr1, byte[] barr2, byte[] barr3);
		public abstract byte[] encryptGCM(byte[] barr1, byte[] barr2);
		public abstract byte[] decryptGCM(byte[] barr1, byte[] barr2);
		
		/// <summary>
		/// Generates a random key. bits must be a multiple of 8 and allowed for the algorithm: DES
		/// 64, 128 or 192; AES 128, 192 or 256; SM4 only 128. Then bits / 8 random bytes go to the
		/// byte-array overload; for example, AES with 192 gives a 24-byte key.
		/// </summary>
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 162, 119, 127, 3, 104, 159, 10, 104, 159, 13, 104, 184, 137, 107, 185, 2, 97, 145 })]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static SymmetricKey newInstance(SymmetricAlg alg, int bits)
		{
			Checker.check(alg == null?0 != 0:1 != 0, "Illegal argument `alg`: alg must not be null.", new object[]{});
			Checker.check(bits % 8 == 0, "The value of bits must be a multiple of 8.", new object[]{});
			if (alg == SymmetricAlg.DesInstance)
			{
				Checker.check(bits == 64 || bits == 128 || bits == 192, "Illegal argument \'bits\':3DES algorithm key length must be 64 bits or 128 bits or 192 bits.", new object[]{});
			}
			if (alg == SymmetricAlg.AesInstance)
			{
				Checker.check(bits == 256 || bits == 128 || bits == 192?1 != 0:0 != 0, "Illegal argument \'bits\':AES algorithm key length must be 128 bits or 192 bits or 256 bits.", new object[]{});
			}
			if (alg == SymmetricAlg.Sm4Instance)
			{
				Checker.check(bits == 128, "Illegal argument \'bits\':SM4 algorithm key length must be 128 bits.", new object[]{});
			}
			byte[] keyBytes = new byte[bits / 8];
			try
			{
				// If the SHA1PRNG generator cannot be obtained, the failure is rethrown as
				// AlgorithmCallingException with the original exception attached.
				java.security.SecureRandom random = java.security.SecureRandom.getInstance("SHA1PRNG");
				random.nextBytes(keyBytes);
			}
			catch (global::java.security.NoSuchAlgorithmException e)
			{
				throw new global::io.soft.algorithm.exception.AlgorithmCallingException("Generate random key failed.", e);
			}
			return SymmetricKey.newInstance(alg, keyBytes);
		}
		
		/// <summary>
		/// Returns the stored array itself, not a copy, so writing to it changes this key.
		/// </summary>
		public virtual byte[] getValue()
		{
			return this.keyValue;
		}
		
		/// <summary>
		/// Wraps existing key bytes in the class that matches alg. Only SM4 checks length here
		/// (exactly 16 bytes), DES checks only for null, and AES bytes are passed on as given.
		/// Example: SM4 has ordinal 2, ordinalMap[2] is 1, so case 1 builds an SM4SymmetricKey.
		/// </summary>
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 185, 119, 159, 2, 125, 138, 138, 119, 138 })]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static SymmetricKey newInstance(SymmetricAlg alg, byte[] value)
		{
			Checker.check(alg == null?0 != 0:1 != 0, "Illegal argument `alg`: alg must not be null.", new object[]{});
			switch (AlgOrdinalMap.ordinalMap[alg.ordinal()])
			{
			case 1: 
				Checker.check(!(value == null || value.Length != 16)?1 != 0:0 != 0, "Illegal argument: SM4 algorithm key length must be 128 bits.", new object[]{});
				return new SM4SymmetricKey(alg, value);
			
			case 2: 
				return new AESSymmetricKey(alg, value);
			
			case 3: 
				Checker.check(value != null?1 != 0:0 != 0, "Illegal argument: the key for 3DES algorithm can not be null.", new object[]{});
				return new DESedeSymmetricKey(alg, value);
			
			default: 
				// Reached only when the table slot for the algorithm's ordinal is 0; the
				// algorithm's name is passed along as the message argument.
				string message = "Can not support algorithm %s.";
				object[] arguments = new object[]{alg.name()};
				throw new global::io.soft.algorithm.exception.AlgorithmCallingException(message, arguments);
			
			}
		}
		
		/// <summary>
		/// Stores both references as given; validation happens in newInstance before any subclass
		/// calls this.
		/// </summary>
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 156, 104, 103, 103 })]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected internal SymmetricKey(SymmetricAlg alg, byte[] value)
		{
			this.symmetricAlg = alg;
			this.keyValue = value;
		}
		
		public virtual SymmetricAlg getAlg()
		{
			return this.symmetricAlg;
		}
		
		/// <summary>
		/// Property view of symmetricAlg. Its setter is private, so subclasses can read the
		/// algorithm through it but cannot replace it.
		/// </summary>
		[global::IKVM.Attributes.ModifiersAttribute(((global::IKVM.Attributes.Modifiers)(20)))]
		protected internal SymmetricAlg alg
		{
			[HideFromJava]
			get
			{
				return this.symmetricAlg;
			}
			[HideFromJava]
			private set
			{
				this.symmetricAlg = value;
			}
		}
		
		/// <summary>
		/// Property view of keyValue that returns the same array as getValue.
		/// </summary>
		[global::IKVM.Attributes.ModifiersAttribute(((global::IKVM.Attributes.Modifiers)(20)))]
		protected internal byte[] value
		{
			[HideFromJava]
			get
			{
				return this.keyValue;
			}
			[HideFromJava]
			private set
			{
				this.keyValue = value;
			}
		}
	}
}
