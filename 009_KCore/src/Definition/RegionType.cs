namespace K.Core.Definition
{
     /// <summary>
     /// Each constant's text equals its own name. A view can only be placed in a region when the
     /// same string is used both where the region is declared and where it is looked up.
     /// </summary>
     public class RegionType
    {
        /// <summary>
        /// 中间主展示区域
        /// </summary>
        public const string MainViewRegion = "MainViewRegion";
        /// <summary>
        /// 顶部区域
        /// </summary>
        public const string TopViewRegion = "TopViewRegion";
        /// <summary>
        /// 底部区域
        /// </summary>
        public const string BottomRegion = "BottomRegion";

        /// <summary>
        /// 内容区
        /// </summary>
        public const string ContentRegion = "ContentRegion";

        /// <summary>
        /// 右边区域
        /// </summary>
        public const string RightViewRegion = "RightViewRegion";
    }
}
