// Stand-in for Lib_Common.FormCommon.FrmNoneBorder_zhj (outside library): the same borderless form
// with a title bar as FrmNoneBorder_a.
namespace Lib_Common.FormCommon
{
    public class FrmNoneBorder_zhj : FrmNoneBorder_a
    {
    }
}
