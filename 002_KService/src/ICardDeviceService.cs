using System;
using System.Collections.Generic;

namespace K.Service
{
    /// <summary>
    /// 读卡服务: the shell's card-reader service (registered by 014 App.xaml.cs for
    /// K.CardDeviceService.CardDeviceServiceImpl).
    /// </summary>
    public interface ICardDeviceService
    {
        /// <summary>
        /// Reads the card on the reader in the background; the callback gets "result" (the card
        /// number) and "message" (an error text, empty on success).
        /// </summary>
        void Read(Action<Dictionary<string, string>> callback);

        /// <summary>
        /// Breaks off the card operation under way.
        /// </summary>
        void BreakOperate();
    }
}
