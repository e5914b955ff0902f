using System.Collections.Generic;

namespace K.Model.Responses
{
  	/// <summary>
  	/// Describes one coupon for display: identity, titles, type, amount or rate, validity and range
  	/// text, an image, the reasons it cannot be used, and selection flags.
  	/// </summary>
  	public  class CouponModel{
		public string id { get; set; }
		public string title { get; set; }
		public string sub_title { get; set; }
		public string type { get; set; }
		public string image_type { get; set; }
		public string type_name { get; set; }
		public string amount { get; set; }
		public string rate { get; set; }
		public string valid_time_desc { get; set; }
		public string target_amount { get; set; }
		public string target_amount_desc { get; set; }
		public string image_url { get; set; }
		public string branch_range_desc { get; set; }
        /// <summary>
        /// This is null unless it is set, so check it before reading the reasons.
        /// </summary>
        public List<string> unavailable_reasons { get; set; }

        public string is_selected { get; set; }
		/// <summary>
		/// The @ prefix lets the C# keyword checked serve as the property name, and the member is
		/// still called checked.
		/// </summary>
		public string  @checked { get; set; }
		public string is_valid { get; set; }



	}
}
