/*
 * Plain data holder pairing a cls_no and cls_name with an integer cls_num.
 */
namespace veltaren
{
    public   class Balance_cls
    {
        public string cls_no { get; set; }
        public string cls_name { get; set; }
        public int cls_num { get; set; }
    }
}
