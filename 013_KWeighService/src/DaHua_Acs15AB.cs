using K.Service.Dtos.Weight;
using System;
using System.Globalization;
using System.IO.Ports;

namespace K.WeighService
{
    /// <summary>
    /// 大华ACS-15AB计价秤
    /// </summary>
    internal class DaHua_Acs15AB : CommonProtocol
    {
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel(nameof(DaHua_Acs15AB), "大华-ACS-15AB-计价秤", Service.Enums.ScaleTypeEnum.CountingWeight);
        }
        public DaHua_Acs15AB()
        {
            this.InitParam.Com = "COM2";
        }
        public override void SendFirstCommandToScale()
        {
            byte[] buffer = { (byte)'P' };
            this.SendDataToScale(buffer);
        }
        /// <summary>
        /// This works on the unpadded hex text from StringToHex, so the substring offsets assume
        /// every byte in this span encodes to two hex digits.
        /// </summary>
        private decimal GetWeight(string resultByte)
        {
            decimal finalResult = this.WeightOut;
            string strTemp = CharTranslateUtil.StringToHex(resultByte);
            if (strTemp == "22020302E303030204B47" || strTemp == "22020302E303030" || string.IsNullOrEmpty(strTemp))
            {
                // The -1 set here is overwritten by the return value assigned in GetWeight. An
                // empty string returns the weight held before.
                this.WeightOut = -1M;
            }
            if (!string.IsNullOrEmpty(strTemp))
            {
                // Hex text shorter than 15 characters throws here. ReadWeight catches and logs
                // that.
                string weightTemp = strTemp.Substring(5, 10);
                if (!string.IsNullOrEmpty(weightTemp))
                {
                    string weightFirst = weightTemp.Substring(0, 2);
                    if (weightFirst.Contains("3"))
                    {
                        weightFirst = weightFirst.Substring(1, 1);
                    }
                    string weightThree = weightTemp.Substring(5, 1);
                    string weightFour = weightTemp.Substring(7, 1);
                    string weightFive = weightTemp.Substring(9, 1);

                    // This uses the low hex digit of selected ASCII digit bytes. For example
                    // "31","32","33","34" gives 1.234.
                    finalResult = System.Convert.ToDecimal(weightFirst + "." + weightThree + weightFour + weightFive, CultureInfo.InvariantCulture);
                }

            }
            return finalResult;
        }

        protected override void GetWeight()
        {
            if (!this.IsOpened) //未打开
            {
                return;
            }
            // Each poll sends 'P' and gives the scale 100 ms to answer before the port buffer is
            // read.
            byte[] buffer = { (byte)'P' };
            this.SendDataToScale(buffer);
            System.Threading.Thread.Sleep(100);
            string readValue = this.SerialPortCurrentInstance.ReadExisting();
            // Cleared first, so an empty read or the unstable reply "?????" (which the parse
            // below throws on) is reported as not stable.
            IsStable = false;
            this.WeightOut = this.GetWeight(readValue);
            if (!string.IsNullOrEmpty(readValue))
            {
                IsStable = true;
            }
        }
    }
}
