/*
 * Holds a user's token together with user, company, branch, POS, store-house and ERP identifiers
 * and names, all as strings.
 */
using System;

namespace K.Model.Responses
{
    public class UserModel
    {
        /// <summary>
        /// Property names mix Pascal and snake case; keep each spelling, since a renamed property
        /// no longer matches a key of the old name.
        /// </summary>
        public string Token { get; set; }
        public string User_Code { get; set; }
        public string User_Name { get; set; }
        public string Company_Code { get; set; }
        public string Company_Name { get; set; }
        public string Branch_Code { get; set; }
        public string Branch_Name { get; set; }
        /// <summary>
        /// 用户id
        /// </summary>
        public string user_id { get; set; }
        /// <summary>
        /// Card_Erp_Type and Card_Erp_Type_Actuality are separate strings; nothing here keeps them
        /// equal.
        /// </summary>
        public string Card_Erp_Type { get; set; }
        public string Card_Erp_Type_Actuality { get; set; }
        /// <summary>
        ///pos编码
        /// </summary>
        public string Pos_Id { get; set; }
        /// <summary>
        /// 仓库编号
        /// </summary>
        public String store_house_no { get; set; }
        /// <summary>
        /// 仓库名称
        /// </summary>
        public String store_house_name { get; set; }
        /// <summary>
        /// erp仓库编号
        /// </summary>
        public String erp_no { get; set; }
        /// <summary>
        /// erp仓库名称
        /// </summary>
        public String erp_name { get; set; }
    }
}
