/*
 * Data holders for a match response: a result code and message, a list of matched entries each
 * with a product code, index and order number, plus scan, product, weight and window-handle
 * fields, with no logic.
 */
using System;
using System.Collections.Generic;

namespace Km_CalculateWeightScale.AIScale20
{
    public class Km_MatchRsp
    {
        public int RetCode { get; set; }
        public string RetMsg { get; set; }
        public string MatchingId { get; set; }

        public List<Km_MatchDetail> Data { set; get; }

        public string ScanCode = "";
        public string ProductCode { set; get; }
        public string ProductSpeech { set; get; }
        // 商品条码
        public string ItemBarCode { get; set; }
        public int OperRet { get; set; }

        public double ItemWeight { get; set; }

        /// <summary>
        /// Starts as a zero handle, equal to IntPtr.Zero, and like ScanCode is a public field
        /// rather than a property.
        /// </summary>
        public IntPtr ChildWnd = new IntPtr(0);
    }

    public class Km_MatchDetail
    {
        public string ProductCode { set; get; }
        public int tempindex { get; set; }
        public int OrderNum { get; set; }
    }
}
