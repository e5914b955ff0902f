/*
 * Holds display settings for the interface: visibility flags for several buttons, two caption
 * strings, a default camera image size and a ratio-lock flag. It has no logic of its own, since
 * each member only stores a value. The auto-implemented visibility flags start as false, while the
 * backed properties and the last field start from the defaults written on their fields.
 */
namespace Km_CalculateWeightScale.AIScale20
{
    /// <summary>
    /// 界面显示控制。
    /// </summary>
    public class UIInfo
    {
        #region 界面元素。

        /// <summary>
        /// 导出Excel按钮。
        /// </summary>
        public bool ExportVisible { get; set; }

        /// <summary>
        /// 导入菜谱按钮。
        /// </summary>
        public bool ImportVisible { get; set; }

        /// <summary>
        /// 打开图片文件夹按钮。
        /// </summary>
        public bool ImageVisible { get; set; }

        /// <summary>
        /// 清空重量按钮。
        /// </summary>
        public bool ClearVisible { get; set; }

        /// <summary>
        /// 有限试用按钮。
        /// </summary>
        public bool ProbationVisible { get; set; }

        /// <summary>
        /// 预识别中按钮。
        /// </summary>
        public bool PreMatchVisible { get; set; }

        /// <summary>
        /// 识别数量按钮。
        /// </summary>
        public bool MatchCntVisible { get; set; }
        /// <summary>
        /// This default caption is returned until Desc_BindPOS is assigned. The setter stores any
        /// value unchecked, including null.
        /// </summary>
        private string _Desc_BindPOS = "激活码";

        /// <summary>
        /// 绑定POS描述。
        /// </summary>
        public string Desc_BindPOS
        {
            get { return _Desc_BindPOS; }
            set { _Desc_BindPOS = value; }
        }

        /// <summary>
        /// 解除绑定按钮。
        /// </summary>
        public bool UnBindVisible { get; set; }
        /// <summary>
        /// The unbind caption works the same way and starts from its own default string.
        /// </summary>
        private string _Desc_UnBindPOS = "解绑";

        /// <summary>
        /// 解除POS描述。
        /// </summary>
        public string Desc_UnBindPOS
        {
            get { return _Desc_UnBindPOS; }
            set { _Desc_UnBindPOS = value; }
        }
        /// <summary>
        /// The camera image size defaults to 640 by 480. Neither setter checks its value, so zero
        /// or negative sizes are kept as given.
        /// </summary>
        private int _CameraPoint_Width = 640;

        /// <summary>
        /// 摄像头图片宽度。
        /// </summary>
        public int CameraPoint_Width
        {
            get { return _CameraPoint_Width; }
            set { _CameraPoint_Width = value; }
        }
        private int _CameraPoint_Height = 480;

        /// <summary>
        /// 摄像头图片高度。
        /// </summary>
        public int CameraPoint_Height
        {
            get { return _CameraPoint_Height; }
            set { _CameraPoint_Height = value; }
        }
        /// <summary>
        /// This starts true. Setting it only stores the flag and never changes the stored width or
        /// height.
        /// </summary>
        private bool _LockRatio = true;

        /// <summary>
        /// 锁定宽高比。
        /// </summary>
        public bool LockRatio
        {
            get { return _LockRatio; }
            set { _LockRatio = value; }
        }
        /// <summary>
        /// Unlike the other members, this is a public field rather than a property, and it starts
        /// true.
        /// </summary>
        public bool MatchBarVisible = true;
        #endregion

    }
}
