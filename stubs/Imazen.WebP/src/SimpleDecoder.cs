// Stand-in for Imazen.WebP's SimpleDecoder (the one call 006 AIDownLoadHelper makes):
// decodes WebP bytes into a Bitmap through Debian's libwebp (package libwebp-dev gives libwebp.so).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Imazen.WebP
{
    public class SimpleDecoder
    {
        [DllImport("libwebp", CallingConvention = CallingConvention.Cdecl)]
        private static extern int WebPGetInfo(byte[] data, UIntPtr size, out int width, out int height);

        [DllImport("libwebp", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr WebPDecodeBGRAInto(byte[] data, UIntPtr size, IntPtr output, UIntPtr outputSize, int stride);

        public Bitmap DecodeFromBytes(byte[] data, long length)
        {
            if (WebPGetInfo(data, (UIntPtr)length, out var width, out var height) == 0)
                throw new Exception("Invalid WebP header detected");
            var bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            var bits = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bmp.PixelFormat);
            try
            {
                if (WebPDecodeBGRAInto(data, (UIntPtr)length, bits.Scan0, (UIntPtr)(bits.Stride * height), bits.Stride) == IntPtr.Zero)
                    throw new Exception("Failed to decode WebP image");
            }
            finally
            {
                bmp.UnlockBits(bits);
            }
            return bmp;
        }
    }
}
