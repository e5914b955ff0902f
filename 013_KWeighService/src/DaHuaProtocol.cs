/*
 * Reads whatever the serial port has buffered. A reply of at least 19 characters becomes a weight
 * with three decimal places taken from its first seven characters, trimmed.
 */
using K.Service.Dtos.Weight;
using System;
using System.Globalization;
using System.IO.Ports;
using System.Threading;

namespace K.WeighService
{
    public abstract class DaHuaProtocol : CommonProtocol
    {
        public override void SendFirstCommandToScale()
        {
            // A single ASCII 'P' byte, sent only while the port is open.
            byte[] buffer = { (byte)'P' };
            this.SendDataToScale(buffer);
        }
        protected override void GetWeight()
        {
            // Shorter replies are dropped. After the 100 ms pause, WeightOut and IsStable keep
            // their previous values.
            var result = this.SerialPortCurrentInstance.ReadExisting();
            if (!string.IsNullOrEmpty(result) && result.Length >= 19)
            {
                this.GetWeight(result);
                // Set only after the parse succeeds. Any accepted reply counts as stable.
                IsStable = true;
                return;
            }
            Thread.Sleep(100);
        }
        private void GetWeight(string resultByte)
        {
            // "1234" becomes 1.234 and "12345" becomes 12.345. Other trimmed lengths leave
            // WeightOut unchanged, and non-digit text throws to ReadWeight.
            var str = resultByte.Substring(0, 7).Trim();
            switch (str.Length)
            {
                case 4:
                    var first = str.Substring(0, 1);
                    var end = str.Substring(1, 3);
                    var finalWeight = first + "." + end;
                    WeightOut = System.Convert.ToDecimal(finalWeight, CultureInfo.InvariantCulture);
                    break;
                case 5:
                    first = str.Substring(0, 2);
                    end = str.Substring(2, 3);
                    finalWeight = first + "." + end;
                    WeightOut = System.Convert.ToDecimal(finalWeight, CultureInfo.InvariantCulture);
                    break;
            }
        }
    }
}
