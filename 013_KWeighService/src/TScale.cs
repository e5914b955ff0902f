/*
 * Polls a serial scale: each GetWeight reads the buffered text, logs it and hands it to a parser.
 * The parser takes the newest comma-separated record, stability from its first field and weight
 * from its third.
 */
using System;
using System.Globalization;
using System.Linq;
using K.Core.Extensions;
using K.Service.Enums;

namespace K.WeighService
{
    public class TScale : CommonProtocol
    {
        /// <summary>
        /// 设备定义
        /// </summary>
        public override Service.Dtos.Weight.ScaleTypeModel GetScaleType()
        {
            return new Service.Dtos.Weight.ScaleTypeModel("TScale", "台衡-JSC-AHW-15-计价秤",
                Service.Enums.ScaleTypeEnum.Price);
        }

        /// <summary>
        /// 获取重量
        /// </summary>
        protected override void GetWeight()
        {
            try
            {
                string resultValue = this.SerialPortCurrentInstance.ReadExisting();
                Log.WriteLog("TScale的GetWeight.resultValue", "电子秤返回数据" + resultValue);
                GetWeight(resultValue);
            }
            catch (Exception ex)
            {
                Log.WriteLog("TScale", "GetScaleReturnParams: " + ex);
            }
        }

        /// <summary>
        /// 获取重量
        /// </summary>
        /// <param name="resultValue">电子秤返回数据</param>
        private void GetWeight(string resultValue)
        {
            // Stability is reset first, so a read with no usable record reports unstable; an empty
            // read is only logged, and a null one fails at Split into the catch.
            IsStable = false;
            if (string.IsNullOrEmpty(resultValue))
            {
                Log.WriteLog("TScale的GetWeight.resultValue", "电子秤返回数据有问题" + resultValue);
            }
            try
            {
                string[] items = resultValue.Split('\r');
                // Lines are scanned from last to first, so the newest record wins; lines without a
                // comma or under 15 characters are skipped, and if none qualifies WeightOut keeps
                // its value.
                for (var i = items.Length - 1; i >= 0; i--)
                {
                    if (items[i].Contains(',') && items[i].Length >= 15)
                    {
                        string[] fields = items[i].Split(new char[]{ ','});
                        // A record such as "ST,GS,+    1151.9kg" has status "ST", meaning stable,
                        // and the weight in its third field; a qualifying line with fewer than
                        // three fields ends in the catch.
                        string status = fields[0].Trim();
                        // Only digits, the decimal point and the minus sign are kept, so
                        // "+    1151.9kg" becomes "1151.9".
                        string weightText = new string(fields[2].Where(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());

                        IsStable = (status == "ST");
                        // A weight field with no digits stops the scan without touching WeightOut,
                        // though IsStable was already set from the status.
                        if (string.IsNullOrEmpty(weightText))
                        {
                            break;
                        }
                        // Spaces are removed for negative values, so a minus sign padded from the
                        // digits still parses; the filter above has already dropped them.
                        if (weightText.Contains("-"))
                        {
                            weightText = weightText.Replace(" ", "");
                        }
                        WeightOut = Convert.ToDecimal(weightText, CultureInfo.InvariantCulture);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("TScale", "GetWeight: " + ex);
            }
        }


    }
}
