namespace K.Core.Definition
{
    /// <summary>
    /// Explicit values keep saas at 1 and erp at 2 even if members are reordered.
    /// </summary>
    public class EnumDef
    {
        /// <summary>
        /// 服务器类型
        /// </summary>
        public enum ServerType
        {
            /// <summary>
            /// saas
            /// </summary>
            saas = 1,
            /// <summary>
            /// erp
            /// </summary>
            erp = 2
        }
    }
}
