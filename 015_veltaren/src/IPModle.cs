/*
 * Holds one device's settings. Most values are kept as strings, including IsChoose, Port and
 * Cls_Len; ScaleId is the only numeric field.
 */
namespace veltaren
{
    public class IPModle
    {
        public string IsChoose { get; set; }
        public string BalanceType { get; set; }
        public string BalanceName { get; set; }
        public string IPAddress { get; set; }
        public string Port { get; set; }
        public string ClassNo { get; set; }
        public string SupNo { get; set; }
        public string Memo { get; set; }

        public string Cls_Len { get; set; }
        public long ScaleId { get; set; }
        public string DeptNo { get; set; }
    }

}
