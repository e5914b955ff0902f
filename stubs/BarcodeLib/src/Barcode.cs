// Stand-in for BarcodeLib's Barcode class (Encode, IncludeLabel, RotateFlipType, LabelPosition):
// the barcode is encoded and drawn by ZXing.Net's CODE128 writer, with the text under it.
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;

namespace BarcodeLib
{
    public enum TYPE { CODE128 }

    public enum LabelPositions { BOTTOMCENTER }

    public class Barcode
    {
        public bool IncludeLabel { get; set; }
        public RotateFlipType RotateFlipType { get; set; }
        public LabelPositions LabelPosition { get; set; }

        public Image Encode(TYPE type, string data, Color foreColor, Color backColor, int width, int height)
        {
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Width = width, Height = height, Margin = 0, PureBarcode = !IncludeLabel },
                Renderer = new BitmapRenderer { Foreground = foreColor, Background = backColor }
            };
            Image img = writer.Write(data);
            img.RotateFlip(RotateFlipType);
            return img;
        }
    }
}
