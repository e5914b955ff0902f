namespace K.CardDeviceService.Tools
{
    /// <summary>
    /// 操作类型
    /// </summary>
    public enum EnumCardOperateType
    {
        /// <summary>
        /// 安装卡
        /// </summary>
        SetupCard,
        /// <summary>
        /// 初始卡
        /// </summary>
        InitCard,
        /// <summary>
        /// 读卡
        /// </summary>
        ReadCard,
        /// <summary>
        /// 写卡
        /// </summary>
        WriteCard,
        /// <summary>
        /// 清卡
        /// </summary>
        RestCard,
        /// <summary>
        /// 唧密
        /// </summary>
        PasswordCard,
        /// <summary>
        /// 收卡
        /// </summary>
        ExitCard,
        /// <summary>
        /// 打断
        /// </summary>
        BreakCard,
        /// <summary>
        /// 判断唧密是否与内卡相吻合
        /// </summary>
        CheckPwd,
        /// <summary>
        /// 判断是否唧密
        /// </summary>
        CscPwd,
        /// <summary>
        /// 发卡
        /// </summary>
        SendCard,
        /// <summary>
        /// 退出系统
        /// </summary>
        ExitSystem,
        /// <summary>
        /// 兼容卡类型
        /// </summary>
        CompatibleCard,
        /// <summary>
        /// 卡信息
        /// </summary>
        GetCardSetup,
        /// <summary>
        /// 换读
        /// </summary>
        ChangeReadCard,
        /// <summary>
        /// 换退
        /// </summary>
        ChangeExitCard
    }
}
