/*
 * Holds process-wide settings and lists as static members, so any form can set or read them
 * without passing an instance around. The class has no logic of its own. Every member starts at
 * its type's default (null, false or 0) until some code assigns it. Km_BalanceForm_Page3 rebuilds
 * DefalutSetValue whenever it loads or saves its grid. There is no locking, so reading and writing
 * these members from more than one thread is up to the callers.
 */
using System.Collections.Generic;

namespace veltaren
{
    public class Km_BalanceParm
    {                

        //显示项        
        public static List<DataDisplayValue> ListBalanceType;
        public static List<IPModle> ListIPAddress;
        /// <summary>
        /// Filled by Km_BalanceForm_Page3 with one entry per grid row. Each entry holds the trimmed
        /// item_code as its key and the trimmed default_value as its display text. It is null until
        /// that form first loads and is replaced, not merged, on each load or save.
        /// </summary>
        public static List<DataDisplayValue> DefalutSetValue;

        public static List<DataDisplayValue> AllBalanceTypeList;
        public static List<IPModle> AllIPAddressList;

        /// <summary>
        /// These are auto-properties on static backing fields, so a value assigned from any form
        /// lasts for the life of the process.
        /// </summary>
        public static string VsersionSet { get; set; }
        public static string DatabaseSet { get; set; }
        public static string SeverNameSet { get; set; }
        public static string PortSet { get; set; }
        public static string IniFileName { get; set; }
        public static string PLUFileName { get; set; }
        public static string FreshNo { get; set; }
        public static string FreshAmt { get; set; }
        public static string Part { get; set; }
        public static string Branch { get; set; }
        public static string SpecPrice { get; set; }
        public static string Jing { get; set; }
        public static string Export18 { get; set; }
        public static string AutoTrans { get; set; }
        public static string Interval { get; set; }
        public static string SXM { get; set; }
        public static string ManyBalances { get; set; }
        public static string Weight { get; set; }
        public static string DefaultWeight { get; set; }
        public static string TLD { get; set; }
        public static string Print2Label { get; set; }
        public static string AddChoose { get; set; }
        public static string FullName { get; set; }
        public static string BalancePrc { get; set; }
        public static string BalanceBySup { get; set; }
        public static string FileBySup { get; set; }
        public static string NewData { get; set; }
        public static string FileDir { get; set; }
        public static string KeyPath { get; set; }
        public static string SheetNo { get; set; }        
        public static string WebCustid { get; set; }
        public static string WebUrl { get; set; }
        public static bool WebSass { get; set; }
        public static bool BsTransAuto { get; set; }
        public static bool DbConnect { get; set; }
        public static string MainParm { get; set; }
        public static string Pos { get; set; }
        public static string userId { get; set; }
        public static string merchanId { get; set; }       
        public static string HotKey { get; set; }
        public static string item_zdypluno { get; set; }
        public static string balance_pluno_filename { get; set; }
        public static string item_label { get; set; }
        public static string gs_item { get; set; }
        public static string gs_input { get; set; }
        public static string gs_mode { get; set; }
        public static string dhip { get; set; }
        public static string AutoCls { get; set; }
        public static string DWT_Trans { get; set; }
        public static string n_wcf_is_itemname { get; set; }
        public static string Bs_dhplulen5 { get; set; }
        public static string LastBalanceDatetime { get; set; }
        public static string NoShowSave { get; set; }
        public static string GD_Trans { get; set; }
        public static string LastGdDatetime { get; set; }
        public static string ApiBalance { get; set; }
        public static string DisPlayScan { get; set; }
        public static string ApiPort { get; set; }
        public static string HttpAddress { get; set; }
        public static string OnlyKey { get; set; }
        public static bool Ib_Trans { get; set; }
        public static int ItemCount { get; set; }

        /// <summary>
        /// The element type comes from veltaren.Model, and the list stays null until some code
        /// assigns it.
        /// </summary>
        public static List<veltaren.Model.RespBalanceResult> ListBalanceResult { get; set; }
        /// <summary>
        /// Holds a reference to a Km_BalanceForm instance, so code elsewhere can reach that form
        /// through this property.
        /// </summary>
        public static Km_BalanceForm ApiForm { get; set; }
        #region 终端服务平台代理
        public static string ProxyBalance { get; set; }
        public static string ProxyId { get; set; }
        /// <summary>
        /// Unlike the string settings around it, this one is a long, and it starts at 0.
        /// </summary>
        public static long TaskId { get; set; }
        public static string ProxyUrl { get; set; }
        public static string ProxyPwd { get; set; }
        #endregion 
        public static string LSM3Mode { get; set; }
        public static bool gb_allowEdit { get; set; }
    }
}
