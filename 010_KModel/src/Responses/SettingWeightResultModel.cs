/*
 * Weighing options as strings: continuous weighing, round-up, kg switch, read frequency and
 * overload warning.
 */
namespace K.Model.Responses
{
    public class SettingWeightResultModel
    {
        /// <summary>
        /// continuous_weighing_disable below decides whether the checkbox for this value can be
        /// changed.
        /// </summary>
        public string is_continuous_weighing { get; set; }
        public string is_round_up { get; set; }

        /// <summary>
        /// 1 持续称重复选框设置不可操作 0 持续称重复选框可操作
        /// </summary>
        public string continuous_weighing_disable { get; set; }
        public string is_kg_switch { get; set; }

        /// <summary>
        /// 称重频率 微妙
        /// </summary>
        public string weigh_frequency { get; set; }

        /// <summary>
        /// 称重超载提示
        /// </summary>
        public string is_weigh_load_warn { get; set; }
    }
}
