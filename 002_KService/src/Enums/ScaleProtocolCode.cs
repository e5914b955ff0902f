namespace K.Service.Enums
{
    /// <summary>
    /// 计量秤协议编号; a member's name is that driver's ScaleNo.
    /// </summary>
    public enum ScaleProtocolCode
    {
        BiCai_ECO_ASIA
    }
}
