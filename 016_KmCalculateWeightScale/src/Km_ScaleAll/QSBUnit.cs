/*
 * Weight units numbered from zero in the order they are declared, so G is 0 and Kilopound is 15.
 */
namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 重量单位
    /// </summary>
    public enum QSBUnit
    {
        G, Kg, T,
        FenHK, QianHK, LiangHK, JinHK, DanHK,
        FenTaiWan, QianTaiWan, LiangTaiWan, JinTaiWan, DanTaiWan,
        GuSi, Pound, Kilopound
    }
}
