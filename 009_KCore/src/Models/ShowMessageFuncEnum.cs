namespace K.Core.Models
{
    /// <summary>
    /// 消息显示框所点击的功能按钮
    /// </summary>
    public enum ShowMessageFuncEnum
    {
        /// <summary>
        /// 未开启显示消息
        /// </summary>
        None = 0,
        /// <summary>
        ///  确定
        /// </summary>
        Ok = 1,
        /// <summary>
        ///  取消
        /// </summary>
        Cancel = 2,
        /// <summary>
        ///  保存
        /// </summary>
        Save = 3
    }
}
