/*
 * Choice between decimal and hexadecimal encoding for data, where Dec is 0 and Hex is 1.
 */
namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 数据编码方式枚举类型
    /// </summary>
    public enum DataEncodeMode
    {
        Dec,
        Hex,
    }
}
