namespace K.Core.Definition
{
    /// <summary>
    /// Only None has an explicit value (0); the rest are numbered by position. Inserting or
    /// reordering members shifts the numbers of every later member, so add new kinds at the end if
    /// the numbers are stored or compared anywhere.
    /// </summary>
    public enum EventsType
    {
        /// <summary>
        /// Zero is the default value of the enum, so an uninitialised field or a failed parse reads
        /// as None rather than as a real event.
        /// </summary>
        None = 0,

        /// <summary>
        ///  更新称重配置
        /// </summary>
        UpdateWeightSetting,

        /// <summary>
        ///  称重串口切换事件
        /// </summary>
        WeightBusinessChanged,

        /// <summary>
        ///  更新高拍仪配置
        /// </summary>
        UpdateVideoSuperposerSetting,

        /// <summary>
        ///  会员先付解绑更新
        /// </summary>
        UpdateVipEidtPay,

        /// <summary>
        ///  开关打印机
        /// </summary>
        OpenClosePrint,

        /// <summary>
        /// 会员先付解绑提交失败再次售书
        /// </summary>
        VipPayFailCommite,

        /// <summary>
        /// 代金券编辑解绑失败再次售书
        /// </summary>
        VoucherPayFailCommite,

        /// <summary>
        ///  礼品券提交失败再次售书
        /// </summary>
        GiftPayFailCommite,

        /// <summary>
        ///  自定义结算提交失败再次售书
        /// </summary>
        CustomPayFailCommite,

        /// <summary>
        /// 刷新实时结算金额
        /// </summary>
        RefreshCartEx,

        /// <summary>
        ///  整单加价
        /// </summary>
        WholeAllowance,

        /// <summary>
        ///  整单折扣
        /// </summary>
        WholeDiscount,

        /// <summary>
        ///  超权检查
        /// </summary>
        CheckDiscounts,

        /// <summary>
        /// 积分抵现
        /// </summary>
        IntegralDump,

        /// <summary>
        /// 积分抵现兑换提示
        /// </summary>
        IntegralExchangeTip,

        /// <summary>
        /// 盘点业务重复提交
        /// </summary>
        InventoryRepeatCommite,
        /// <summary>
        /// 第一次拉取应用配置后显示首选项的保存按钮
        /// </summary>
        FirstRefreshPosSettingSave,
        /// <summary>
        /// 应用配置保存
        /// </summary>
        PosSettingSave,
        /// <summary>
        /// 快捷按键保存
        /// </summary>
        PosQuickKeySave,
        /// <summary>
        /// POSId通知Kiosk刷新操作
        /// </summary>
        PosIdChanged,
        /// <summary>
        /// 消息面板关闭消息刷新订单是否完成结算后打印通知
        /// </summary>
        CashierPayAndPaymentFinished,
        /// <summary>
        /// 优惠券
        /// </summary>
        GiftCoupon,
        /// <summary>
        /// 会员注册
        /// </summary>
        VipRegister
    }
}
