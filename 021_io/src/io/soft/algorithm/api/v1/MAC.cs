/*
 * Picks a MAC implementation from an Algorithm value: SM4, AES and DESede get a Cmac, and any
 * other value gets an Hmac. A lookup table, built once when the case map class is first used,
 * turns each enum ordinal into the case number that getInstance switches on.
 */
using System;
using System.Runtime.CompilerServices;
using io.soft.algorithm.crypto;
using IKVM.Attributes;
using IKVM.Runtime;

namespace io.soft.algorithm.api.v1
{
	[InnerClass(null, Modifiers.Static | Modifiers.Synthetic)]
	[EnclosingMethod("io.soft.algorithm.api.v1.MAC", null, null)]
	[SourceFile("MAC.java")]
	[Modifiers(Modifiers.Super | Modifiers.Synthetic)]
	internal sealed class AlgorithmCaseMap : Object
	{
		[Modifiers(Modifiers.Static | Modifiers.Final | Modifiers.Synthetic)]
		internal static int[] Cases;

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public static void ResetCases()
		{
		}

		[LineNumberTable(12)]
		static AlgorithmCaseMap()
		{
			// Entries start at 0, which getInstance sends to Hmac. If a constant is missing at run
			// time, the NoSuchFieldError is caught and its entry stays 0.
			Cases = new int[Algorithm.values().Length];
			try
			{
				Cases[Algorithm.Sm4Instance.ordinal()] = 1;
			}
			catch (Exception ex) when (ByteCodeHelper.MapException<java.lang.NoSuchFieldError>(ex, ByteCodeHelper.MapFlags.Unused) != null)
			{
			}
			try
			{
				Cases[Algorithm.AesInstance.ordinal()] = 2;
			}
			catch (Exception ex2) when (ByteCodeHelper.MapException<java.lang.NoSuchFieldError>(ex2, ByteCodeHelper.MapFlags.Unused) != null)
			{
			}
			try
			{
				Cases[Algorithm.DesedeInstance.ordinal()] = 3;
			}
			catch (Exception ex3) when (ByteCodeHelper.MapException<java.lang.NoSuchFieldError>(ex3, ByteCodeHelper.MapFlags.Unused) != null)
			{
			}
		}

		internal AlgorithmCaseMap()
		{
			throw null;
		}
	}

	public class MAC
	{
		public io.soft.algorithm.crypto.Digest digest;

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 154, 223, 2, 137
		})]
		public static MAC getInstance(Algorithm alg)
		{
			// Cases 1 to 3 correspond to the three cipher constants set in the case map.
			switch (AlgorithmCaseMap.Cases[alg.ordinal()])
			{
			case 1:
			case 2:
			case 3:
				return new Cmac(alg);
			default:
				return new Hmac(alg);
			}
		}

		/// <summary>
		/// The base versions of all three mac overloads return null.
		/// </summary>
		public virtual byte[] mac(byte[] key, byte[] data)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 150, 104
		})]
		public MAC()
		{
			digest = null;
		}

		public virtual byte[] mac(byte[] key, java.io.InputStream stream)
		{
			return null;
		}

		public virtual byte[] mac(byte[] key, java.io.File file)
		{
			return null;
		}
	}
}
