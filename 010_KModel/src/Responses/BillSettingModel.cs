/*
 * Holds receipt print settings: two text flags and separate lists of title and bottom lines, each
 * with content, row and size.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class BillSettingModel
    {
       
        public string Is_print_branch_name{ get; set; }
        public string Is_print_order_id { get; set; }
        /// <summary>
        /// Both lists start null, so create them before adding lines.
        /// </summary>
        public List<BillBottomTitleInfo> Bottoms { get; set; }
        public List<BillBottomTitleInfo> Titles { get; set; }

    }
    public class BillBottomTitleInfo
    {
        public string Content { get; set; }
        public string Row { get; set; }
        public string Size { get; set; }
    }
}
