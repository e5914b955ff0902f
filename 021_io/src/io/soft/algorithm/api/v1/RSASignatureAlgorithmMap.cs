/*
 * Builds a lookup table during type initialisation that turns an Algorithm constant's ordinal into
 * a fixed number from 1 to 7. Code that switches on that number therefore does not depend on the
 * enum's declaration order. Constants that are not listed, or that are missing at run time, keep
 * the default 0.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;

namespace io.soft.algorithm.api.v1
{
	[InnerClass(null, Modifiers.Static | Modifiers.Synthetic)]
	[EnclosingMethod("io.soft.algorithm.api.v1.RSASignature", null, null)]
	[SourceFile("RSASignature.java")]
	[Modifiers(Modifiers.Synthetic | Modifiers.Super)]
	internal sealed class RSASignatureAlgorithmMap : global::java.lang.Object
	{
		[LineNumberTable(33)]
		static RSASignatureAlgorithmMap()
		{
		    // Sized from Algorithm.values(), so every ordinal is a valid index.
		    global::io.soft.algorithm.api.v1.RSASignatureAlgorithmMap.ordinalMap = new global::System.Int32[Algorithm.values().Length];
			try
			{
				// Each assignment sits in its own try block. A NoSuchFieldError for one constant
				// leaves that slot at 0 while the remaining assignments still run.
				global::io.soft.algorithm.api.v1.RSASignatureAlgorithmMap.ordinalMap[Algorithm.NoneInstance.ordinal()] = 1;
			}
			catch (global::java.lang.NoSuchFieldError)
			{
			}
			try
			{
				global::io.soft.algorithm.api.v1.RSASignatureAlgorithmMap.ordinalMap[Algorithm.Sha1Instance.ordinal()] = 2;
			}
			catch (global::java.lang.NoSuchFieldError)
			{
			}
			try
			{
				global::io.soft.algorithm.api.v1.RSASignatureAlgorithmMap.ordinalMap[Algorithm.Sha224Instance.ordinal()] = 3;
			}
			catch (global::java.lang.NoSuchFieldError)
			{
			}
			try
			{
				global::io.soft.algorithm.api.v1.RSASignatureAlgorithmMap.ordinalMap[Algorithm.Sha256Instance.ordinal()] = 4;
			}
			catch (global::java.lang.NoSuchFieldError)
			{
			}
			try
			{
				global::io.soft.algorithm.api.v1.RSASignatureAlgorithmMap.ordinalMap[Algorithm.Sha384Instance.ordinal()] = 5;
			}
			catch (global::java.lang.NoSuchFieldError)
			{
			}
			try
			{
				global::io.soft.algorithm.api.v1.RSASignatureAlgorithmMap.ordinalMap[Algorithm.Sha512Instance.ordinal()] = 6;
			}
			catch (global::java.lang.NoSuchFieldError)
			{
			}
			try
			{
				global::io.soft.algorithm.api.v1.RSASignatureAlgorithmMap.ordinalMap[Algorithm.Md5Instance.ordinal()] = 7;
			}
			catch (global::java.lang.NoSuchFieldError)
			{
			}
		}

		/// <summary>
		/// Has no body. Calling it only forces the static constructor to run, so ordinalMap is
		/// filled before first use.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public static void PrepareOrdinalMap()
		{
		}

		internal RSASignatureAlgorithmMap()
			: base()
		{
		}

		/// <summary>
		/// Indexed by Algorithm ordinal. A value of 0 means no case number was assigned.
		/// </summary>
		[Modifiers(Modifiers.Static | Modifiers.Final | Modifiers.Synthetic)]
		internal static int[] ordinalMap;
	}
}
