using System;

namespace io.soft.algorithm.api
{


	/// <param name="MD5">
	/// MD5 系列 </param>
	/// <param name="SHA1">
	/// SHA1 系列 </param>
	/// <param name="SHA224">
	/// SHA2 系列 </param>
	/// <param name="SHA256">
	/// SHA2 系列 </param>
	/// <param name="SHA384">
	/// SHA2 系列 </param>
	/// <param name="SHA512">
	/// SHA2 系列 </param>
	/// <param name="SM3">
	/// SM3 系列 </param>
	/// <seealso cref= Digest#digest(byte[], DigestAlg) </seealso>
	/// <seealso cref= Digest#hmac(byte[], byte[], DigestAlg) </seealso>
	/// <seealso cref= @create 8/16/18 2:24 PM </seealso>
	/// <seealso cref= @since 1.0.7 </seealso>
	/// <seealso cref= @version 1.0.7 </seealso>
	[Serializable]
	public sealed class DigestAlg : java.lang.Enum
	{

	  /// <summary>
	  /// Ordinals 0..6 are what Digest feeds through AlgOrdinalMap. Reordering these or renumbering
	  /// them changes which hash is used.
	  /// </summary>
	  internal static DigestAlg Md5Instance = new DigestAlg("MD5", 0);
	  internal static DigestAlg Sha1Instance = new DigestAlg("SHA1", 1);
	  internal static DigestAlg Sha224Instance = new DigestAlg("SHA224", 2);
	  internal static DigestAlg Sha256Instance = new DigestAlg("SHA256", 3);
	  internal static DigestAlg Sha384Instance = new DigestAlg("SHA384", 4);
	  internal static DigestAlg Sha512Instance = new DigestAlg("SHA512", 5);
	  internal static DigestAlg Sm3Instance = new DigestAlg("SM3", 6);

	  /// <summary>
	  /// Must list the instances in ordinal order, because values() exposes this order.
	  /// </summary>
	  private static DigestAlg[] enumValues = new DigestAlg[]{Md5Instance, Sha1Instance, Sha224Instance, Sha256Instance, Sha384Instance, Sha512Instance, Sm3Instance};

	  public static DigestAlg MD5
	  {
		get
		{
		  return Md5Instance;
		}
	  }

	  public static DigestAlg SHA1
	  {
		get
		{
		  return Sha1Instance;
		}
	  }

	  public static DigestAlg SHA224
	  {
		get
		{
		  return Sha224Instance;
		}
	  }

	  public static DigestAlg SHA256
	  {
		get
		{
		  return Sha256Instance;
		}
	  }

	  public static DigestAlg SHA384
	  {
		get
		{
		  return Sha384Instance;
		}
	  }

	  public static DigestAlg SHA512
	  {
		get
		{
		  return Sha512Instance;
		}
	  }

	  public static DigestAlg SM3
	  {
		get
		{
		  return Sm3Instance;
		}
	  }

	  public static DigestAlg[] values()
	  {
		// A copy is returned so that callers cannot replace the shared instances inside
		// enumValues.
		return (DigestAlg[]) enumValues.Clone();
	  }

	  /// <summary>
	  /// A private constructor keeps these seven as the only instances, so reference equality
	  /// identifies an algorithm.
	  /// </summary>
	  private DigestAlg(string name, int ordinal) : base(name, ordinal)
	  {
	  }

	  /// <summary>
	  /// Matches the name string passed to the constructor, for example "SHA256", not the property
	  /// name.
	  /// </summary>
	  public static DigestAlg valueOf(string name)
	  {
		return (DigestAlg) java.lang.Enum.valueOf(ikvm.runtime.Util.getClassFromTypeHandle(typeof(DigestAlg).TypeHandle), name);
	  }

	}
}
