using System;
using System.Text;
using System.Windows.Input;

namespace K.WindowShell
{
    /// <summary>
    /// 扫码枪/刷卡器（键盘输入设备）识别：按键间隔小于给定秒数的一串按键视为一次扫码，
    /// 以回车结束时回调
    /// </summary>
    public class CommonScanCodeHelper
    {
        public delegate void ScanSuccesEventHandler(string barcode, string input, Key key);

        private readonly ScanSuccesEventHandler handler;
        private readonly TimeSpan interval;
        private readonly StringBuilder keys = new StringBuilder();
        private readonly StringBuilder input = new StringBuilder();
        /// <summary>
        /// MinValue makes the very first key always start a new sequence.
        /// </summary>
        private DateTime last = DateTime.MinValue;

        public CommonScanCodeHelper(ScanSuccesEventHandler handler, double intervalSeconds)
        {
            this.handler = handler;
            interval = TimeSpan.FromSeconds(intervalSeconds);
        }

        /// <summary>
        /// 每个按键调用一次
        /// </summary>
        public void AnalysisKey(Key key)
        {
            DateTime now = DateTime.Now;
            // A pause longer than the interval discards the partial sequence, so hand-typed keys
            // do not mix into a scan.
            if (now - last > interval)
            {
                keys.Clear();
                input.Clear();
            }
            last = now;
            keys.Append(key.ToString());
            // Only digits and letters (upper case) go into input, while keys records every key
            // name. Example: D1, NumPad2, A, Return gives keys "D1NumPad2AReturn" and input "12A".
            if (key >= Key.D0 && key <= Key.D9) input.Append((char)('0' + (key - Key.D0)));
            else if (key >= Key.NumPad0 && key <= Key.NumPad9) input.Append((char)('0' + (key - Key.NumPad0)));
            else if (key >= Key.A && key <= Key.Z) input.Append((char)('A' + (key - Key.A)));
            // Return ends the sequence even when it is the only key, so a lone Enter reports an
            // empty input.
            if (key == Key.Return)
            {
                string barcode = keys.ToString();
                keys.Clear();
                string text = input.ToString();
                input.Clear();
                handler?.Invoke(barcode, text, key);
            }
        }
    }
}
