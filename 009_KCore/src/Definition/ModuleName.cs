namespace K.Core.Definition
{
    /// <summary>
    /// 模块名称定义
    /// </summary>
    public class ModuleName
    {
        /// <summary>
        /// 系统初始化
        /// </summary>
        public const string SystemInitModule = "SystemInitModule";
        /// <summary>
        /// 登录模块
        /// </summary>
        public const string LoginModule = "LoginModule";
        /// <summary>
        /// 数据同步模块
        /// </summary>
        public const string DataSyncModule = "DataSyncModule";

        /// <summary>
        /// 小超市模块
        /// </summary>
        public const string CashierModule = "CashierModule";
        /// <summary>
        /// 双屏幕模块
        /// </summary>
        public const string DoubleScreenModule = "DoubleScreenModule";

    }
}
