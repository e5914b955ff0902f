/*
 * Builds label images: a CODE128 barcode through BarcodeLib and a QR code through ZXing. Both
 * images use a width and height chosen by the caller.
 */
using BarcodeLib;
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace K.WeighService
{
    public class ScaleTool
    {
        /// <summary>
        /// 生成条码图片
        /// </summary>
        /// <param name="code">要生成二维码的字符串</param>
        /// <param name="width">条码宽度</param>
        /// <param name="height">条码高度</param>
        /// <returns></returns>
        public Image CreateBarcodeImage(string code, int width, int height, bool showText = true)
        {
            var bar = new Barcode
            {
                IncludeLabel = showText,
                RotateFlipType = RotateFlipType.RotateNoneFlipNone,
                LabelPosition = LabelPositions.BOTTOMCENTER
            };
            // Black bars on white. The text label is drawn at the bottom centre only when showText
            // is true.
            var img = bar.Encode(TYPE.CODE128, code, Color.Black, Color.White, width, height);
            return img;
        }

        /// <summary>
        /// 生成二维码图片
        /// </summary>
        /// <param name="code">要生成二维码的字符串</param>
        /// <param name="width">条码宽度</param>
        /// <param name="height">条码高度</param>
        /// <returns></returns>
        public System.Drawing.Bitmap CreateQRCodeImage(string code, int width, int height)
        {
            // The text is encoded as UTF-8, and DisableECI keeps an ECI marker out of the symbol.
            var options = new QrCodeEncodingOptions
            {
                DisableECI = true,
                CharacterSet = "UTF-8",
                Width = width,
                Height = height,
            };
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = options
            };
            return writer.Write(code);

        }
    }
}
