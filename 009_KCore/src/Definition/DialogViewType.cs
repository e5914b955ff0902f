namespace K.Core.Definition
{
    /// <summary>
    /// 对话框类型
    /// </summary>
    public class DialogViewType
    {
        /// <summary>
        /// 默认基类
        /// </summary>
        public const string Base = "BaseDialog";
        /// <summary>
        /// 确认对话框类型
        /// </summary>
        public const string Confirm = "ConfirmDialog";
        /// <summary>
        /// 提示对话框类型
        /// </summary>
        public const string Info = "InfoDialog";
        /// <summary>
        /// 消息对话框类型
        /// </summary>
        public const string Tips = "TipsDialog";
        /// <summary>
        /// 消息对话框类型 带确认
        /// </summary>
        public const string BusTips = "BusTipsDialog";
        /// <summary>
        /// 权限校验
        /// </summary>
        public const string Auth = "UserAuthDialog";
        /// <summary>
        /// 授权码
        /// </summary>
        public const string Grant = "AuthorizeDialog";
        /// <summary>
        /// 密码确认
        /// </summary>
        public const string PassWord = "PassWordDialog";
    }
}
