/*
 * One receipt entry: text with a size flag, or an image or barcode when isBmp is set.
 */
namespace PrintService
{
    public class PrintPosData
    {
        public bool isBmp { get; set; }

        public byte[] bmpData { get; set; }
        public string content { get; set; }

        //字体属性0字体正常，1加大字体
        public string textfont { get; set; }
    }
}
