namespace K.Service
{
    /// <summary>
    /// The voice clips the voice service can play: digits and units of an amount, payment methods
    /// and payment prompts.
    /// </summary>
    public enum VoiceEnum
    {
        Num0,
        Num1,
        Num2,
        Num3,
        Num4,
        Num5,
        Num6,
        Num7,
        Num8,
        Num9,
        Num10,
        Num100,
        Num1000,
        Num10000,
        NumDot,
        NumYuan,
        PayWeChat,
        PayAliPay,
        PayERMB,
        PayEnterPWD,
        PayFail,
        PayNetFail,
        PayOneMinCancel,
        PayQuickRefund,
        PayRing,
        PayShowCode,
        PaySuccess,
        PayUnionPay,
        XstqmPayShowCode
    }
}
