/*
 * Gives names to numeric result codes for outcomes such as success, general failure, timeouts,
 * authorization, payment, refund and membership errors. The values are not in order, and three of
 * them each belong to two names: 32, 505 and 9005.
 */
namespace K.Model.Responses {
    public enum CodeType
    {
        /// <summary>
        /// Because Success is 0, it is the default value, so a CodeType field that was never
        /// assigned reads as Success.
        /// </summary>
        Success = 0,

        GiftFail = 4,

        VipFail = 5,

        VoucherFail = 14,

        IntegralExchangePay = 15,

        ReturnExchangeItem = 16,

        ExchangeClearVip = 17,

        InventoryNumOperator = 18,

        RechargeAmtZero = 20,

        ManualFail = 30,

        /// <summary>
        /// This shares 32 with AddVIP_QueryVipFail, so a stored 32 matches both names, and a switch
        /// cannot list both as separate case labels.
        /// </summary>
        TiktokFail = 32,

        Grant = 8,

        ChangeSave = 7,

        Timeout = 9,

        LoginAuthFail = 211,

        RechargeFail = 11,

        AddVIP_QueryVipFail = 32,

        ReturnCashPage = 91,

        ReturnPayPage = 92,

        YoushuFail = 404,

        Fail = 500,

        PayUploadFail = 501,

        /// <summary>
        /// This shares 505 with VipFullPayDiscountFail, so once stored as a number the two outcomes
        /// cannot be told apart.
        /// </summary>
        TakeoutFail = 505,

        VipFullPayDiscountFail = 505,

        Auth = 100,

        Refresh = 101,

        ReturnQueryFail = 102,

        VipPasswordError_Old = 103,

        VipPasswordError_New = 104,

        VipPasswordError_Repeat = 105,

        RechargeBalanceError = 111,

        GiftBalanceError = 112,

        /// <summary>
        /// 再请求100次
        /// </summary>
        Again = 200,

        TrialExpireError = 201,

        AccreditExpireError = 202,

        UnionPay = 13,

        UnGrant = 9001,

        GrantExpires = 9002,

        OrderCancel = 1011,

        SmsVerify = 204,

        SmsVerifyError = 205,

        MustInputSala = 300,

        JumpOrder = 302,

        DiscountCode = 502,

        ChangePriceFail = 503,

        SaleFail = 504,

        PracticeFail = 512,

        VipMonthLimitCount = 9003,

        /// <summary>
        /// 会员每日限额
        /// </summary>
        VipDayLimitAmt = 9004,

        /// <summary>
        /// 未在时段内
        /// </summary>
        CouponNotUseMessage = 9005,

        /// <summary>
        /// 交易提示
        /// </summary>
        TradeTip = 9005,

        /// <summary>
        /// 没有付款记录
        /// </summary>
        Paid = 507,

        /// <summary>
        /// 已对账
        /// </summary>
        Reconciled = 508,

        /// <summary>
        /// 数据保存失败
        /// </summary>
        EditDataError = 509,

        SaleDis = 9008,

        BuyGoodsMsg = 701,

        RefundAllMsg = 702,

        RefundVIPDebtPending = 703
    }
}
