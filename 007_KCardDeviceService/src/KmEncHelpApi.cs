using System;

namespace K.CardDeviceService
{
    //卡服务接口加密
    public static class KMEncHelpApi
    {
        //调用服务器端加密函数
        //成功返回0，加密后串位于pOutBuf,失败为!0,调用完毕要使用FreeMemory释放内存
        [System.Runtime.InteropServices.DllImport("km_enc_card.dll", EntryPoint = "EncStringCard")]
        public static extern long EncStringCard(String szIn, out IntPtr pOutBuf, out uint pnOutSize);

        //调用服务器端解密函数
        [System.Runtime.InteropServices.DllImport("km_enc_card.dll", EntryPoint = "DecStringCard")]
        public static extern long DecStringCard(String szIn, out IntPtr pOutBuf, out uint pnOutSize);

        //释放EncStringCard/DecStringCard分配的内存
        [System.Runtime.InteropServices.DllImport("km_enc_card.dll", EntryPoint = "FreeMemory")]
        public static extern long FreeMemory(IntPtr pData);
    }
}
