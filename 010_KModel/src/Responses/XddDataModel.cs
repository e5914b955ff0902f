using Newtonsoft.Json;
namespace K.Model.Responses
{
    /// <summary>
    /// Identity fields for the ERP link, sent or received as one set.
    /// </summary>
    public class XddDataModel
    {
        /// <summary>
        /// 客户ID
        /// </summary>
        public string cust_id
        {
            get;
            set;
        }
        /// <summary>
        /// 客户类型
        /// </summary>
        public string cust_type_id
        {
            get;
            set;
        }
        /// <summary>
        /// XDD 版本号
        /// </summary>
        public string erp_version
        {
            get;
            set;
        }
        /// <summary>
        /// erp方 标识
        /// </summary>
        public string erp_product_type
        {
            get;
            set;
        }
        /// <summary>
        /// Merchant identifier, kept next to merchant_cust_id.
        /// </summary>
        public string merchant_id
        {
            get;
            set;
        }
        /// <summary>
        /// erp_方描述
        /// </summary>
        public string erp_merchant_desc
        {
            get;
            set;
        }
        /// <summary>
        /// erp_方门店id
        /// </summary>
        public string erp_shop_id
        {
            get;
            set;
        }
        /// <summary>
        /// erp 方门店描述
        /// </summary>
        public string erp_shop_desc
        {
            get;
            set;
        }
        /// <summary>
        /// erp门店类型 ADF
        /// </summary>
        public string erp_shop_type
        {
            get;
            set;
        }
        /// <summary>
        /// 模板id
        /// </summary>
        public string pos_id
        {
            get;
            set;
        }
        /// <summary>
        /// ERP 方客户端标识  ADF
        /// </summary>
        public string erp_client_type
        {
            get;
            set;
        }
        /// <summary>
        /// ERP 方机器标识（ ADF POS 类型, 布菲 ） ADF
        /// </summary>
        public string pos_type
        {
            get;
            set;
        }
        /// <summary>
        /// ERP_方型号  ADF
        /// </summary>
        public string erp_product_no
        {
            get;
            set;
        }
        public string merchant_cust_id
        {
            get;
            set;
        }
        /// <summary>
        /// erp门店id
        /// </summary>
        public string erp_xq_shop_id
        {
            get;
            set;
        }
        /// <summary>
        /// 操作员编码
        /// </summary>
        public string oper_no
        {
            get;
            set;
        }
        /// <summary>
        /// 操作员名称
        /// </summary>
        public string oper_name
        {
            get;
            set;
        }
    }
}
