/*
 * Carries one product's sale line: barcode, sales count, pricing unit, and the list, discounted
 * and transaction prices as integers, mapped to and from JSON.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using Newtonsoft.Json;

	/// <summary>
	/// Prices are whole minor units per the field notes, so 12.50 is held as 1250, and an int caps
	/// any of them at 2147483647. Nothing here derives Amount from Price, SalePrice or Sales, so
	/// setting Price to 1250 leaves Amount unchanged. Only BarCode can be dropped by the Ignore
	/// option, since the rest are value types.
	/// </summary>
	public class PluSaleInfo
	{
		/// <summary>
		/// 商品条码;
		/// </summary>
		[JsonProperty("barCode", NullValueHandling = NullValueHandling.Ignore)]
		public string BarCode { get; set; }

		/// <summary>
		/// 销量;
		/// </summary>
		[JsonProperty("sales", NullValueHandling = NullValueHandling.Ignore)]
		public int Sales { get; set; }

		/// <summary>
		/// 定价单位;
		/// </summary>
		[JsonProperty("priceUnit", NullValueHandling = NullValueHandling.Ignore)]
		public PriceUnitType PriceUnit { get; set; }

		/// <summary>
		/// 价格, 单位分;
		/// </summary>
		[JsonProperty("price", NullValueHandling = NullValueHandling.Ignore)]
		public int Price { get; set; }

		/// <summary>
		/// 优惠价格，单位分;
		/// </summary>
		[JsonProperty("salePrice", NullValueHandling = NullValueHandling.Ignore)]
		public int SalePrice { get; set; }

		/// <summary>
		/// 交易金额，单位分;
		/// </summary>
		[JsonProperty("amount", NullValueHandling = NullValueHandling.Ignore)]
		public int Amount { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static PluSaleInfo FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<PluSaleInfo>(jsonStr, ConverterJSON.Settings);
		}
	}

}
