/*
 * Declares the encrypt and decrypt entry points of kmdes.dll as static managed methods, each
 * taking two strings and returning a string.
 */
using System.Runtime.InteropServices;

namespace K.CardDeviceService
{
    /// <summary>
    /// DES加解密 C#调c++动态库
    /// </summary>
    public static class KmDesApi
    {
        [DllImport(@"kmdes.dll", EntryPoint = "encrypt")]
        public static extern string Encrypt(string key, string vkey);

        [DllImport(@"kmdes.dll", EntryPoint = "decrypt")]
        public static extern string Decrypt(string key, string vkey);
    }
}
