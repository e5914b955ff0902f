namespace K.Service.Enums
{
    /// <summary>
    /// 计量秤类型 (a label shown with the model; nothing branches on it).
    /// </summary>
    public enum ScaleTypeEnum
    {
        PC,
        Pc,
        Weight,
        Com,
        PcScaleType,
        Weigh,
        PcCommom,
        CountingWeight,
        Price,
        PcWeight,
        Keyboard,
        DrivePrint,
        AS000,
        IX000,
        WeightPrice,
        JzcScaleType
    }
}
