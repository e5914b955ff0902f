namespace K.WeighService
{
    /// <summary>
    /// One entry of the JSON print list: either an image or a line of text with an optional font
    /// switch.
    /// </summary>
    public class PrintPosData
    {
        /// <summary>
        /// 是否打印图片标识
        /// </summary>
        public bool isBmp { get; set; }
        /// <summary>
        /// 图片调试呢感
        /// </summary>
        public byte[] bmpData { get; set; }

        /// <summary>
        /// 打印内容
        /// 需要打印的内容
        /// </summary>
        public string content { get; set; }
        /// <summary>
        /// 需要变成的状态
        /// </summary>
        public string textfont { get; set; }
    }
}
