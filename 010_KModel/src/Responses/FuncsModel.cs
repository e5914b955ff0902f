namespace K.Model.Responses
{
    /// <summary>
    /// Feature mode switches, each a numeric code sent as text.
    /// </summary>
    public class FuncsModel
    {
        /// <summary>
        /// 预置码设置 1-开启 2-关闭
        /// </summary>
        public string Preset_Item_Settings { get; set; }

        /// <summary>
        /// 开单权限管理fields_mode---字段管理模式此参数就是新增字段，组合成了开单权限管理，1-全部模式，2-折扣模式，3-折让模式
        /// </summary>
        public string work_place_sheet_mode { get; set; }

        /// <summary>
        /// 快捷键设置，1-全部模式，2-简约模式，3-简约模式
        /// </summary>
        public string hotkey_setting_mode { get; set; }

        /// <summary>
        /// 仓位模式，1-隐藏,2-普通,3-批号
        /// </summary>
        public string store_house_mode { get; set; }
        
        /// <summary>
        /// 促销编码模式，1-隐藏,2-普通
        /// </summary>
        public string pos_code_mode { get; set; }
    }
}
