/*
 * Padding mimics a Java enum by building eight fixed instances, each passing a name and ordinal to
 * java.lang.Enum. Static properties expose them, values() lists them, and valueOf finds one by
 * name. DigitalEnvelope passes NoPaddingInstance to its SM2 cipher.
 */
using System;

namespace io.soft.algorithm.api
{


	/// <summary>
	/// @create 2018/07/26 12:20
	/// @since 1.0.1
	///  
	/// </summary>
	/// <param name="name">
	///            首字母大写，忽略大小写 </param>
	/// <param name="PKCS5Padding">
	/// PKCS5 </param>
	///  <param name="PKCS7Padding">
	///  PKCS7 </param>
	/// <param name="ZeroPadding">
	/// ZeroPadding </param>
	/// <param name="Ansix923Padding">
	/// Ansix923Padding </param>
	/// <param name="ISO_ICE_7816d4Padding">
	/// ISO_ICE_7816d4Padding </param>
	/// <param name="ISO10126Padding">
	/// ISO10126Padding </param>
	/// <param name="NoPadding">
	/// NoPadding </param>
	/// <param name="OptionalZeroPadding">
	/// OptionalZeroPadding <seealso cref=
	/// "https://www.cryptopp.com/wiki/Padding_Method" /> </param>
	/// @since 1.0.1 
	[Serializable]
	public sealed class Padding : java.lang.Enum, DataPadding
	{

	  /// <summary>
	  /// Ordinals run 0 to 7 in declaration order and equal each instance's index in enumValues.
	  /// The name strings are what valueOf matches.
	  /// </summary>
	  internal static Padding Pkcs5Instance = new Padding("PKCS5Padding", 0);
	  internal static Padding Pkcs7Instance = new Padding("PKCS7Padding", 1);
	  internal static Padding ZeroInstance = new Padding("ZeroPadding", 2);
	  internal static Padding Ansix923Instance = new Padding("Ansix923Padding", 3);
	  internal static Padding IsoIce7816d4Instance = new Padding("ISO_ICE_7816d4Padding", 4);
	  internal static Padding Iso10126Instance = new Padding("ISO10126Padding", 5);
	  internal static Padding NoPaddingInstance = new Padding("NoPadding", 6);
	  internal static Padding OptionalZeroInstance = new Padding("OptionalZeroPadding", 7);

	  /// <summary>
	  /// Keep this order in step with the ordinals, since values() returns instances in this order.
	  /// </summary>
	  private static Padding[] enumValues = new Padding[]{Pkcs5Instance, Pkcs7Instance, ZeroInstance, Ansix923Instance, IsoIce7816d4Instance, Iso10126Instance, NoPaddingInstance, OptionalZeroInstance};

	  /// <summary>
	  /// The private constructor keeps the set fixed to the eight instances above.
	  /// </summary>
	  private Padding(string name, int ordinal) : base(name, ordinal)
	  {
	  }

	  public static Padding[] values()
	  {
		// Cloning gives the caller a new array, so changing it leaves enumValues intact. The
		// Padding instances inside are shared.
		return (Padding[]) enumValues.Clone();
	  }

	  public static Padding valueOf(string name)
	  {
		// Resolves through the Java enum machinery using this type's class. For example,
		// "NoPadding" yields NoPaddingInstance; an unmatched name throws IllegalArgumentException.
		return (Padding) java.lang.Enum.valueOf(ikvm.runtime.Util.getClassFromTypeHandle(typeof(Padding).TypeHandle), name);
	  }

	  public static Padding PKCS5Padding
	  {
		get
		{
		  return Pkcs5Instance;
		}
	  }

	  public static Padding PKCS7Padding
	  {
		get
		{
		  return Pkcs7Instance;
		}
	  }

	  public static Padding ZeroPadding
	  {
		get
		{
		  return ZeroInstance;
		}
	  }

	  public static Padding Ansix923Padding
	  {
		get
		{
		  return Ansix923Instance;
		}
	  }

	  public static Padding ISO_ICE_7816d4Padding
	  {
		get
		{
		  return IsoIce7816d4Instance;
		}
	  }

	  public static Padding ISO10126Padding
	  {
		get
		{
		  return Iso10126Instance;
		}
	  }

	  public static Padding NoPadding
	  {
		get
		{
		  return NoPaddingInstance;
		}
	  }

	  public static Padding OptionalZeroPadding
	  {
		get
		{
		  return OptionalZeroInstance;
		}
	  }
	}
}
