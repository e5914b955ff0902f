/*
 * Data shapes for a scale reading, mapped to JSON by Newtonsoft.Json property names.
 * BaiLunSiWeightField holds the decimal-place, sign, tare and unit values and nests a
 * BaiLunSiMeterageResult with the status flags. Every field is declared as a double, flags
 * included.
 */
using Newtonsoft.Json;

namespace K.WeighService.Models
{
    /// <summary>
    /// Status flags of one reading. Each flag is read from the JSON number of the same name.
    /// </summary>
    public class BaiLunSiMeterageResult
    {
        /// <summary>
        ///开机清零布尔值
        /// </summary>
        [JsonProperty("bootMakeZeroState")]
        public double BootMakeZeroState { get; set; }

        /// <summary>
        ///稳定状态布尔值
        /// </summary>
        [JsonProperty("stableState")]
        public double StableState { get; set; }

        /// <summary>
        ///重量溢出状态布尔值
        /// </summary>
        [JsonProperty("weightOverflowState")]
        public double WeightOverflowState { get; set; }

        /// <summary>
        ///称最小重量以下状态布尔值
        /// </summary>
        [JsonProperty("weightLessThanMinWeightRangeState")]
        public double WeightLessThanMinWeightRangeState { get; set; }

        /// <summary>
        ///称重清零布尔值
        /// </summary>
        [JsonProperty("weightMakeZeroState")]
        public double WeightMakeZeroState { get; set; }

        /// <summary>
        ///称重小于0布尔值
        /// </summary>
        [JsonProperty("weightLessThan")]
        public double WeightLessThan { get; set; }
    }

    /// <summary>
    /// Top-level reading. When the JSON has no "meterageResult", MeterageResult stays null and the
    /// numeric fields stay 0.
    /// </summary>
    public class BaiLunSiWeightField
    {
        /// <summary>
        ///小数位数：两个字节表示
        /// </summary>
        [JsonProperty("decimalPlace")]
        public double DecimalPlace { get; set; }

        /// <summary>
        ///净重正负布尔值
        /// </summary>
        [JsonProperty("symbolsSuttleWeight")]
        public double SymbolsSuttleWeight { get; set; }

        /// <summary>
        ///去皮去皮去皮（重量）
        /// </summary>
        [JsonProperty("symbolsTare")]
        public double SymbolsTare { get; set; }
        /// <summary>
        /// 计算结果是一个16位数，16个BIT,8位无符号，没有负数值。
        /// </summary>
        [JsonProperty("meterageResult")]
        public BaiLunSiMeterageResult MeterageResult { get; set; }

        /// <summary>
        ///单位
        /// </summary>
        [JsonProperty("unit")]
        public double Unit { get; set; }
    }
}
