/*
 * Prepares item rows for label scales and sends them to each configured scale type, keeping its
 * working state in static fields that every caller shares. IniDataTable turns a serialized item
 * list into rows of dtItem and fills defaults, unit codes and weighing codes through
 * SetDefaultValue and Weighting. ApiBalanceTrans then removes blank rows and checks that there are
 * items and scale types. It passes dtItem to BalanceTrans_Other for the two special scale types
 * and to BalanceTrans for the rest. Before each type's transfer, Weighting rewrites the unit codes
 * for that type, so dtItem ends up holding the codes of the last type processed. Results collected
 * in Km_BalanceParm.ListBalanceResult are written by writeResult to a tab-separated status file
 * and summed up by GetBalanceStatus.
 */
using veltaren.TelvaTo;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System;
using System.Text;
using System.IO;
using veltaren.Model;
namespace veltaren
{
    /// <summary>
    /// Every member is static, so two transfers running at the same time would share dtItem, errMsg
    /// and the factory's scale instance.
    /// </summary>
    public class Km_ApiBalanceDao
    {
        /// <summary>
        /// Holds the latest error text for callers. It is set on failure paths and when either
        /// transfer pass returns text, and nothing here clears it at the start of a run.
        /// </summary>
        public static string errMsg = "";
        /// <summary>
        /// The item table that every method here reads and edits. BalanceTrans hands it whole to
        /// each scale instance.
        /// </summary>
        public static DataTable dtItem = new DataTable();
       
        public static DataTable dt_temp = new DataTable();
        public static Dictionary<string, string> sDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Used only for the two early-failure results in ApiBalanceTrans. A new object replaces it
        /// on each run before it is added to the list.
        /// </summary>
        private static RespBalanceResult rbresult = null;
        /// <summary>
        /// A static initializer runs once, on first use of the class, so a later change to
        /// Km_BalanceParm.FileDir does not move the status file.
        /// </summary>
        public static string fileStatus = Km_BalanceParm.FileDir + @"\apibalance_result.txt"; 
        
        /// <summary>
        /// Returns -1 when no item rows remain after blank-row removal or no scale type is set, and
        /// 1 otherwise, even when a scale reported errors. Those errors reach callers only through
        /// errMsg.
        /// </summary>
        public static int ApiBalanceTrans()
        {
            string err;            
            string scaleerr = "";

            // The previous run's file is deleted first, so a reader never sees old results. On the
            // two -1 paths below, the file is not written again and stays absent.
            if (File.Exists(fileStatus))
            {
                File.Delete(fileStatus);
            }

            // This must run before the row-count check, so a table holding only blank lines counts
            // as empty.
            DeleteEmptyRow();
            // 剔除不包含商品主编号、商品分编号的空行
            // 这里全局变量要再实例化，否则会把上次传称的结果拼加上
            rbresult = new RespBalanceResult();
            Km_BalanceParm.ListBalanceResult = new List<RespBalanceResult>();
            if (dtItem.Rows.Count <= 0)
            {
                errMsg = "没有获取到要传称的数据！";
                rbresult.Status = -1;
                rbresult.Message = errMsg;
                Km_BalanceParm.ListBalanceResult.Add(rbresult);                
                return -1;
            }
            if (Km_BalanceParm.ListBalanceType.Count <= 0)
            {
                errMsg = "请先设置秤类型！";
                rbresult.Status = -1;
                rbresult.Message = errMsg;
                Km_BalanceParm.ListBalanceResult.Add(rbresult);                
                return -1;
            }
            Km_Log.WriteLog("即将执行传称的商品总行数:" + dtItem.Rows.Count.ToString(), "");
            if (dtItem.Rows.Count > 0)
            {
                
                // BalanceTrans_Other is called once for each special entry found here, and it
                // walks the whole type list itself. With both special types configured it runs
                // twice, and scaleerr keeps only the second result.
                for (int bTemp = 0; bTemp < Km_BalanceParm.ListBalanceType.Count; bTemp++)
                {
                    var type = Km_BalanceParm.ListBalanceType[bTemp].strKey;
                    //特殊处理
                    if (type == "1801:壹佳一C-L1" || type == "1901:辉宏-HR0015")
                    {
                        scaleerr = BalanceTrans_Other();                       
                    }
                }

                //实际的秤类型
                err = BalanceTrans();
                // errMsg is replaced only when either pass returned text, with special-scale
                // errors first. With no errors it keeps whatever it held before.
                if (err.Length > 0 || scaleerr.Length > 0)
                {
                    errMsg = scaleerr + err;
                }
                // Each name is wrapped in slashes before the lookup, so only a whole version name
                // matches, never part of one. This group stores the decimal-point setting from
                // other3 under wx_point_num. Every other version stores it from other10, when
                // the table has that column, under point_num.
                if ("/BALANCETOOLDIR:XLS/WX/YY/BALANCETOOLDIR:HMY/BLD/".Contains("/" + Km_BalanceParm.VsersionSet + "/"))
                {
                    if (dtItem.Rows.Count > 0)
                    {
                        // Only the first row's value is stored, as one setting for the whole run.
                        string strPointNum = dtItem.Rows[0]["other3"].ToString().Trim();
                        //写入ini文件
                        Km_IniFile MyIni = new Km_IniFile();
                        MyIni.WriteStringByFile(Km_BalanceParm.IniFileName, "app_env", "wx_point_num", strPointNum);
                    }
                }
                else
                {
                    //电子条码秤参数
                    if (dtItem.Rows.Count > 0 && dtItem.Columns.Contains("other10"))
                    {
                        string strPointNum = dtItem.Rows[0]["other10"].ToString().Trim();
                        //写入ini文件
                        Km_IniFile MyIni = new Km_IniFile();
                        MyIni.WriteStringByFile(Km_BalanceParm.IniFileName, "app_env", "point_num", strPointNum);
                    }
                }                
            }
            // Runs only after both passes, so the file reflects whatever result entries the scale
            // instances left in the list.
            writeResult();
            return 1;
        }
 
        #region 初始化从后台接收到的商品Json数据到dtitem
        /// <summary>
        /// For the six listed versions the table is recreated with SetBLDInit's columns. For any
        /// other version it keeps its existing columns and rows, and rownumber is added to
        /// whichever table is present. Returns the parsed list, never null.
        /// </summary>
        public static List<SendScaleEntity> IniDataTable(string Pludata)
        {
            if (Km_BalanceParm.VsersionSet == "BLD" || Km_BalanceParm.VsersionSet == "WX" || Km_BalanceParm.VsersionSet == "XWZX"
                || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet=="YY" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
            {                
                dtItem = new DataTable();
                SetBLDInit();
            }
            if(!dtItem.Columns.Contains("vip_price"))
            {
                dtItem.Columns.Add("vip_price");
            }
            dtItem.Columns.Add("rownumber");
            dtItem.Columns["rownumber"].SetOrdinal(0);
                        
            List<SendScaleEntity> scalelist = Km_SerializerHelper.SerializerToList<SendScaleEntity>(Pludata);
            // A null result from the deserializer is treated like an empty list. In that case
            // errMsg is set and dtItem gets columns but no rows.
            if (scalelist == null) { scalelist = new List<SendScaleEntity>(); }
            if (scalelist.Count == 0)
            {
                errMsg = "未能获取到要传称的商品数据！请检查";
                return scalelist;
            }

            for (int i = 0; i < scalelist.Count; i++)
            {
                DataRow dr = dtItem.NewRow();
                // Any auto_flag other than null or "0" is copied as it is. Both null and "0"
                // become "1".
                if (scalelist[i].auto_flag != "0" && scalelist[i].auto_flag != null)
                {
                    dr["auto_flag"] = scalelist[i].auto_flag;
                }
                else
                {
                    dr["auto_flag"] = "1";
                }                
                dr["partno"] = scalelist[i].partno;
                // With SXM "1" the scale id is the item's sub number; otherwise it is the 1-based
                // position, so the third item gets "3". SetDefaultValue applies the same rule
                // again.
                if (Km_BalanceParm.SXM == "1")
                {                    
                    dr["id"] = scalelist[i].item_subno;
                }
                else
                {                    
                    dr["id"] = (i + 1).ToString();
                }
                dr["item_no"] = scalelist[i].item_no;
                dr["item_name"] = scalelist[i].item_name;
                dr["item_subno"] = scalelist[i].item_subno;
                dr["item_subname"] = scalelist[i].item_subname;
                dr["sale_price"] = scalelist[i].sale_price;
                dr["spec_price"] = scalelist[i].spec_price;
                // Both usedate and valid_days are filled from the source valid_days.
                dr["usedate"] = scalelist[i].valid_days;
                dr["weighing"] = scalelist[i].weighing;
                dr["bartype"] = scalelist[i].bartype;
                dr["unit"] = scalelist[i].unit;
                // A null tare is replaced before conversion, and the replacement also changes the
                // entry in the list that is returned.
                if(scalelist[i].tare==null)
                {
                    //避免给称传null。
                    scalelist[i].tare = "0";
                }
                dr["tare"] = Km_ConverHelper.ToDecimal(scalelist[i].tare);
                dr["packtype"] = scalelist[i].packtype;
                dr["packweight"] = scalelist[i].packweight;
                dr["packerror"] = scalelist[i].packerror;
                dr["sup_no"] = scalelist[i].sup_no;
                dr["sup_name"] = scalelist[i].sup_name;
                dr["item_clsno"] = scalelist[i].item_clsno;
                dr["item_clsname"] = scalelist[i].item_clsname;
                dr["other1"] = scalelist[i].other1;
                dr["other2"] = scalelist[i].other2;
                dr["other3"] = scalelist[i].other3;
                dr["flag2"] = scalelist[i].flag2;
                dr["valid_days"] = scalelist[i].valid_days;
                dr["unit_no"] = scalelist[i].unit_no;
                dr["vip_price"] = scalelist[i].vip_price;  
                // SetBLDInit adds these three columns only for version YY. The checks skip them on
                // tables that lack them.
                if (dtItem.Columns.Contains("item_component"))
                {
                    dr["item_component"] = scalelist[i].item_component;
                }
                if (dtItem.Columns.Contains("product_area"))
                {
                    dr["product_area"] = scalelist[i].product_area;
                }
                if (dtItem.Columns.Contains("other4"))
                {
                    dr["other4"] = scalelist[i].other4;
                }
                // 序号
                string plu = "";                
                // SetDefaultValue resets flow_id, and id unless SXM is "1", then repeats both
                // lookups. Its results are the ones that remain.
                Km_IniFile MyIni = new Km_IniFile();
                //自定义plu
                if (Km_BalanceParm.item_zdypluno == "1")
                {
                    plu = MyIni.ReadStringByFile(Km_BalanceParm.balance_pluno_filename, "item_plu", "plu" + scalelist[i].item_no, "");
                    if (plu != "")
                    {
                        dr["id"] = plu;
                    }
                }
                //快捷键
                if (Km_BalanceParm.HotKey == "YES")
                {
                    plu = MyIni.ReadStringByFile(Km_BalanceParm.balance_pluno_filename, "hotkey", "plu" + scalelist[i].item_no, "");
                    if (plu != "")
                    {
                        dr["flow_id"] = plu;
                    }
                }
                dr["rownumber"] = (i + 1).ToString();                

                // SetDefaultValue overwrites partno, bartype and unit with configured defaults, so
                // the source values copied for those fields do not survive.
                SetDefaultValue(ref dr, i);
                dtItem.Rows.Add(dr);
                // Called after Rows.Add because Weighting fetches the row by index from dtItem.
                // With no type given it uses the first configured scale type.
                Weighting(i);                
            }
            return scalelist;
        }
        #endregion

        #region 初始化传称数据表的列

        /// <summary>
        /// Adds columns to the current dtItem and is called only right after dtItem is replaced
        /// with an empty table. The typed columns (flow_id int, prices and tare decimal, valid_days
        /// double) make DataTable reject values that do not convert.
        /// </summary>
        public static void SetBLDInit()
        {
            dtItem.Columns.Add("auto_flag");// 自动递增  1————是
            dtItem.Columns.Add("flow_id", typeof(int));//序号
            dtItem.Columns.Add("partno");
            dtItem.Columns.Add("id");
            dtItem.Columns.Add("item_no");//商品编号
            dtItem.Columns.Add("item_name");
            dtItem.Columns.Add("item_subno");
            dtItem.Columns.Add("item_subname");
            dtItem.Columns.Add("sale_price", typeof(decimal));
            dtItem.Columns.Add("spec_price", typeof(decimal));
            dtItem.Columns.Add("usedate");
            dtItem.Columns.Add("weighing");
            dtItem.Columns.Add("bartype");
            dtItem.Columns.Add("unit");
            dtItem.Columns.Add("tare", typeof(decimal));
            dtItem.Columns.Add("packtype");
            dtItem.Columns.Add("packweight");
            dtItem.Columns.Add("packerror");
            dtItem.Columns.Add("sup_no");
            dtItem.Columns.Add("sup_name");
            dtItem.Columns.Add("item_clsno");
            dtItem.Columns.Add("item_clsname");
            dtItem.Columns.Add("other1");
            dtItem.Columns.Add("other2");
            dtItem.Columns.Add("other3");
            dtItem.Columns.Add("flag2");
            dtItem.Columns.Add("valid_days", typeof(double));
            dtItem.Columns.Add("unit_no");
            dtItem.Columns.Add("vip_price", typeof(decimal));

            // Only version YY gets the three extra columns that IniDataTable fills when they are
            // present.
            if(Km_BalanceParm.VsersionSet=="YY")
            {
                dtItem.Columns.Add("item_component");
                dtItem.Columns.Add("product_area");
                dtItem.Columns.Add("other4");
            }
        }
        #endregion

        #region 执行传称，将dtitem值传称到磅中
        /// <summary>
        /// Sends dtItem to each configured scale type except the two special ones. Returns every
        /// non-empty error line from all of them, each followed by a newline. An exception stops
        /// the loop, and its text is returned instead.
        /// </summary>
        public static string BalanceTrans()
        {
            try
            {
                string strErr = "";
                string balancetype = "";
                foreach (DataDisplayValue balancevalue in Km_BalanceParm.ListBalanceType)
                {
                    balancetype = balancevalue.strKey;
                    if (dtItem.Rows.Count > 0)
                    {
                        // Unit codes depend on the scale type, so every row is recomputed for this
                        // type before its transfer.
                        for (int i = 0; i <= dtItem.Rows.Count - 1; i++)
                        {
                            Weighting(i, balancetype);
                        }
                    }
                    //特殊处理
                    if (balancetype == "1801:壹佳一C-L1" || balancetype == "1901:辉宏-HR0015")
                    {
                        // BalanceTrans_Other has already sent the special types. Here the
                        // factory's current instance only gets a non-null Messages, and the loop
                        // moves on.
                        VeltaRenlass balance = Km_Balance_Factory.balance;
                        balance.Messages = balance.Messages ?? "";
                        continue;
                    }
                    // The instance is dropped and rebuilt for each type, and Messages and
                    // BalanceResult are reset explicitly. The lines after this rely on GetInstance
                    // filling Km_Balance_Factory.balance.
                    Km_Balance_Factory.balance = null;                    
                    Km_Balance_Factory.GetInstance(balancetype,null);
                    Km_Balance_Factory.balance.Messages = "";                    
                    Km_Balance_Factory.balance.BalanceResult = new RespBalanceResult();

                    // The IP list is read for each type and stored in the shared
                    // Km_BalanceParm.ListIPAddress. A type with no IPs, or none marked IsChoose
                    // "1", is skipped with no transfer and no error text here.
                    Km_BalanceParm.ListIPAddress  = Km_Balance_Factory.balance.GetIpByIniFile();
                    //没有设置IP地址的全部当作自动找壳传称。
                    if (Km_BalanceParm.ListIPAddress == null || Km_BalanceParm.ListIPAddress.Count == 0)
                    { continue; }
                    //一个称类型行只要配置有一个IP地址设置，按指定的方式执行操作，没有指定IP的全部当作自动操作
                    if (Km_BalanceParm.ListIPAddress.Find(x => x.IsChoose == "1") == null)  { continue; }
                    Km_Balance_Factory.balance.Balance_Trans(dtItem);

                    if (Km_Balance_Factory.balance.Err.Count > 0)
                    {
                        foreach (string s in Km_Balance_Factory.balance.Err)
                        {
                            if (s != "")
                            {
                                strErr = strErr + s + "\n";
                            }
                        }
                    }
                }                
                return strErr;
            }
            catch (Exception ex)
            {                
                // The catch reuses the factory instance, so its Messages carries the exception
                // text back to ApiBalanceTrans as err.
                Km_Balance_Factory.balance.Messages = "BalanceTrans 执行传称异常:\r\n" + ex.Message;
                return Km_Balance_Factory.balance.Messages;
            }
        }

        /// <summary>
        /// Works like BalanceTrans but acts only on the two special types. Errors are gathered with
        /// AppendLine across types, but the return value is the Messages of whichever instance the
        /// factory holds at the end. That value is an empty string when that last instance reported
        /// no errors.
        /// </summary>
        private static string BalanceTrans_Other()
        {
            try
            {
                StringBuilder errscale = new StringBuilder();
                string balancetype = "";
                foreach (DataDisplayValue balancevalue in Km_BalanceParm.ListBalanceType)
                {
                    balancetype = balancevalue.strKey;
                    if (dtItem.Rows.Count > 0)
                    {
                        for (int i = 0; i <= dtItem.Rows.Count - 1; i++)
                        {
                            Weighting(i, balancetype);
                        }
                    }
                    //特殊处理
                    if (balancetype == "1801:壹佳一C-L1" || balancetype == "1901:辉宏-HR0015")
                    {
                        //一个称类型行只要配置有一个IP地址设置，按指定的方式执行操作，没有指定IP的全部当作自动操作
                        Km_Balance_Factory.balance = null;
                        Km_Balance_Factory.GetInstance(balancetype, null);
                        Km_Balance_Factory.balance.Messages = "";
                        Km_Balance_Factory.balance.BalanceResult = new RespBalanceResult();

                        Km_BalanceParm.ListIPAddress = Km_Balance_Factory.balance.GetIpByIniFile();
                        //没有设置IP地址的全部当作自动找壳传称。
                        if (Km_BalanceParm.ListIPAddress == null || Km_BalanceParm.ListIPAddress.Count == 0)
                        { continue; }
                        // Same skip rule as BalanceTrans: without a chosen IP, nothing is sent for
                        // this type.
                        if (Km_BalanceParm.ListIPAddress.Find(x => x.IsChoose == "1") == null) { continue; }
                        Km_Balance_Factory.balance.Balance_Trans(dtItem);

                        if (Km_Balance_Factory.balance.Err.Count > 0)
                        {
                            foreach (string s in Km_Balance_Factory.balance.Err)
                            {
                                if (s != "")
                                {
                                    errscale.AppendLine(s);
                                }
                            }
                            // errscale is shared across the special types, so a later type's
                            // Messages also carries the earlier types' lines.
                            Km_Balance_Factory.balance.Messages = errscale.ToString();
                        }                        
                    }
                }
                if (Km_Balance_Factory.balance.Messages == null)
                {
                    Km_Balance_Factory.balance.Messages = "";
                }
                return Km_Balance_Factory.balance.Messages;
            }
            catch (Exception ex)
            {
                Km_Balance_Factory.balance.Messages = "BalanceTrans_Other 执行传称异常:\r\n" + ex.Message;
                return Km_Balance_Factory.balance.Messages;
            }
        }
        #endregion

        #region 设置默认值
        /// <summary>
        /// Fills configured defaults into one row, then applies the jin conversion and the weighing
        /// mapping. rowNum is zero-based, so row 0 gets rownumber and flow_id 1. DefalutSetValue
        /// must hold entries 4, 7 and 14.
        /// </summary>
        public static void SetDefaultValue(ref DataRow dr, int rowNum)
        {
            Km_IniFile MyIni = new Km_IniFile();
            // Adding a column through dr.Table changes the whole table, so every other row gets
            // the column too.
            if (!dr.Table.Columns.Contains("rownumber"))
            {
                dr.Table.Columns.Add("rownumber");
                dr.Table.Columns["rownumber"].SetOrdinal(0);
            }
            dr["rownumber"] = (rowNum + 1);
            dr["flow_id"] = (rowNum + 1);
            dr["partno"] = Km_BalanceParm.Part;
            // bartype and unit come from default entries 4 and 7, replacing whatever the row held.
            dr["bartype"] = Km_BalanceParm.DefalutSetValue[4].strDisplay; //条码类型
            dr["unit"] = Km_BalanceParm.DefalutSetValue[7].strDisplay;  //单位编号 0公斤   0公斤(15)
            if (Km_BalanceParm.SXM != "1")  //商品分编号
            {
                dr["id"] = (rowNum + 1).ToString();
            }

            //计斤，1是  0否
            #region 转换为斤值 
            // 公斤 千克 KG 的单位 转化为斤
            if (Km_BalanceParm.Jing == "1" && ("," + "千克,公斤,KG" + ",").Contains("," + dr["unit_no"].ToString().Trim().ToUpper() + ","))
            {
                // With Jing "1" and a unit_no of 千克, 公斤 or KG in any case (kg is upper-cased
                // first), every price is halved and the unit becomes 斤. For example, a sale_price
                // of 20 per kilogram becomes 10 per jin. The commas around the value make only a
                // whole unit name match.
                dr["sale_price"] = Km_ConverHelper.ToDecimal(dr["sale_price"]) / 2;//现价
                if(dr.Table.Columns.Contains("base_price"))
                { 
                    dr["base_price"] = Km_ConverHelper.ToDecimal(dr["base_price"]) / 2;//原价
                }
                if (dr.Table.Columns.Contains("vip_price"))
                {
                    dr["vip_price"] = Km_ConverHelper.ToDecimal(dr["vip_price"]) / 2;//vip价
                }
                dr["spec_price"] = Km_ConverHelper.ToDecimal(dr["spec_price"]) / 2;//特价
                dr["unit_no"] = "斤";
            }
            #endregion

            //0-定量；1-计重;2-定价          秤柜完全不发
            //后台 Flag2   Z 定价(0)；J 计重(1)；M 定量(2)
            if (Km_BalanceParm.Weight == "1")//计重是关闭状态
            {
                // With Weight "1", every row takes default entry 14. Otherwise flag2 Z sets
                // weighing "1" and J sets "0", and any other flag, such as M, leaves the row's
                // weighing as it came.
                dr["weighing"] = Km_BalanceParm.DefalutSetValue[14].strDisplay;
            }
            else
            {
                String flag2 = dr["flag2"].ToString();
                if (flag2 == "Z")
                {
                    dr["weighing"] = "1";
                }
                else if (flag2 == "J")
                {
                    dr["weighing"] = "0";
                }
            }

            #region 读取Itemplu.ini
            string plu = ""; ;
            string item_no = "";
            item_no = dr["item_no"].ToString();
            //自定义plu
            if (Km_BalanceParm.item_zdypluno == "1")
            {
                // Custom PLU numbers and hotkeys come from the ini file named by
                // balance_pluno_filename, under the key "plu" plus item_no in the item_plu and
                // hotkey sections. An empty read leaves the id or flow_id set above.
                plu = MyIni.ReadStringByFile(Km_BalanceParm.balance_pluno_filename, "item_plu", "plu" + item_no, "");
                if (plu != "")
                {
                    dr["id"] = plu;
                }
            }
            //快捷键
            if (Km_BalanceParm.HotKey == "YES")
            {
                plu = MyIni.ReadStringByFile(Km_BalanceParm.balance_pluno_filename, "hotkey", "plu" + item_no, "");
                if (plu != "")
                {
                    dr["flow_id"] = plu;
                }
            }
            #endregion
        }
        #endregion

        // 1名  传称成功 有反馈可校验
        // 0名  传称失败,可重试
        // -1 传称失败 不可重试
        #region 获取磅的传称状态
        public static void GetBalanceStatus(out int code, out string message)
        {
            // code starts at 1 and stays 1 when no result list exists; the message then asks for a
            // manual price check.
            code = 1;
            message = ""; 
            if (Km_BalanceParm.ListBalanceResult == null)
            {
                message = "为确保传秤成功，请人工核对秤上的价格!";
                return;
            }
            // Every result's message is appended with a newline, whatever its status. With three
            // results and one at Status -1, code is 0; with all three failing it is -1; with none
            // failing it is 1. An empty list makes failure equal all at 0, so it returns -1.
            int all = Km_BalanceParm.ListBalanceResult.Count;
            int failure = 0;
            foreach(RespBalanceResult r in Km_BalanceParm.ListBalanceResult)
            {
                if (r.Status == -1)
                {
                    failure++;
                }
                
                message +=  r.Message + "\n";
            }
            if (failure> 0 && failure <all)
            {
                //部分传称成功
                code = 0;
                return;
            }
            if (failure == all)
            {
                //全是传称失败
                code = -1;
                return;
            }
            code = 1;
        }
        #endregion

        #region 删除数据为null的行
        /// <summary>
        /// Removes rows whose item_no and item_subno are both null, DBNull or empty. A row with
        /// either value set stays.
        /// </summary>
        private static void DeleteEmptyRow()
        {
            if (dtItem.Rows.Count == 0)
            {
                return;
            }
            // 通过跨行终端发来的数据是一个带换行的表格，表中会带有空行，需要删除。
            for (int i = dtItem.Rows.Count - 1; i >= 0; i--)
            {
                // Walking from the last index down keeps RemoveAt from shifting rows that have not
                // been checked yet.
                if (string.IsNullOrEmpty(dtItem.Rows[i]["item_no"]?.ToString()))
                {
                    if (string.IsNullOrEmpty(dtItem.Rows[i]["item_subno"]?.ToString()))
                    {
                        dtItem.Rows.RemoveAt(i);
                    }
                }
            }
            // AcceptChanges also marks every remaining row as Unchanged.
            dtItem.AcceptChanges();
        }
        #endregion

        #region 称重或是定价
        /// <summary>
        /// Sets weighing and the scale unit code for one row of dtItem. row goes through
        /// Convert.ToInt16, so an index above 32767 throws OverflowException.
        /// </summary>
        public static void Weighting(long row, string balancetype = null)
        {
            //balancetype 为空 从配置文件主动加载
            if (balancetype == null && Km_BalanceParm.ListBalanceType.Count > 0)
            {
                // A null type falls back to the first configured type. With no types configured it
                // stays null, and none of the type-specific unit codes below apply.
                balancetype = Km_BalanceParm.ListBalanceType[0].strKey;
            }
            Km_IniFile ini = new Km_IniFile(Km_BalanceParm.FileDir + "\\balance.ini");

            DataRow dr = dtItem.Rows[Convert.ToInt16(row)];
            //0定价1计重2定量
            string flag2 = dr["flag2"].ToString();
            string weighing = dr["weighing"].ToString(); //状态
            string unit_no = dr["unit_no"].ToString().ToLower().Trim();//单位编号
            string unit = dr["unit"].ToString().Trim();//计量单位
            //保存设置的默认称重设置
            string defalutWeighting = Km_BalanceParm.DefalutSetValue[14].strDisplay.ToString();
            // bs_defaultweight, read from balance.ini with a default of "0", forces the default
            // weighing just as Weight "1" does.
            string bs_defaultweight = ini.ReadString("app_env", "bs_defaultweight", "0");
            //设置了默认不区分 以下扫描出来的依然可以为定重
            if (Km_BalanceParm.Weight == "1" || bs_defaultweight == "1")
            {
                dr["weighing"] = defalutWeighting;
            }
            else if (flag2 == "Z") //秤画面相反传过来
            {
                dr["weighing"] = "1";                
            }
            else if (flag2 == "J")
            {
                dr["weighing"] = "0";
            }

            //判断计量单位，用到单位有500g 斤
            //（市斤 克 g 屯 吨 盎司 磅 两 公分 寸 米 千米 肉斤 升 个 包 袋 箱 份 只 头 把 条 道 组）
            if (",公斤,斤,千克,500g,克,kg,g,市斤,".IndexOf("," + unit_no + ",", 0) >= 0)
            {
                // unit_no was lower-cased, so "KG" matches kg. For the seven listed types, 500g,
                // 克, g, 斤 and 市斤 get unit "7", while 公斤, 千克 and kg get "4". Other types keep their
                // unit for weight units.
                if (balancetype == "0203:顶尖LS-6X" || balancetype == "0205:顶尖LS系列" ||
                balancetype == "0206:顶尖TSX5触控秤" || balancetype == "1301:容大条码秤(RLS1000)" ||
                balancetype == "0104:托利多bPlus" || balancetype == "0105:托利多bPlus(新)"||
                balancetype == "2003:佰伦斯AI智能秤")
                {
                    if (unit_no == "500g" || unit_no == "克" || unit_no == "g" || unit_no == "斤" || unit_no == "市斤")
                    {
                        dr["unit"] = "7";
                    }
                    else
                    {
                        dr["unit"] = "4";
                    }
                }
            }
            else
            {
                // Any unit outside the weight list, including an empty one, gets "9". For example,
                // 个 ends up as "9" for every scale type.
                dr["unit"] = "9";
            }
        }
        #endregion

        #region 记录传称成功与失败的详细结果到文件中，保持至内存中，给后台线程一个获取 传称传状态的方法
        /// <summary>
        /// Writes one tab-separated line per result: type, ip, port, item count, status and
        /// message. The file is overwritten in UTF-8. A null entry writes empty fields with status
        /// 2.
        /// </summary>
        public static void writeResult()
        {
            try
            {
                if (Km_BalanceParm.ListBalanceResult == null)
                { return; }
                int all = Km_BalanceParm.ListBalanceResult.Count;
                
                StringBuilder sbresult = new StringBuilder();
                string result = "";
                foreach (RespBalanceResult r in Km_BalanceParm.ListBalanceResult)
                {
                    string bType= r?.Type??"".ToString();
                    string bIP =  r?.Ip ?? "".ToString();
                    string bPort = r?.Port ?? "".ToString();
                    string bCount = r?.ItemCount ?? "".ToString();
                    string bResult;
                    string bErrMsg;
                    bResult = (r?.Status ?? 2).ToString();
                    bErrMsg = r?.Message??"".ToString();
                    // A result that has an IP and a status other than 1 or -1 is written as 2 with
                    // the in-progress text, so Status 0 becomes 2. Results without an IP keep
                    // their status.
                    if (bIP.Length > 0 && bResult !="1" &&bResult!="-1" )
                    {
                        //自动找壳传称 的结果  需要用userSettingStatus.txt校验再返回，中间态的2需要清除，等待最后的结果
                        //自动找壳传称  一个线程里执行执行多个传称，没执行完前，需要把返回结果改为2 ，传称中，找完秤壳后确定最终的结果。
                        bErrMsg = "传称中!";
                        bResult = "2";
                    }
                    result = bType + "\t" + bIP + "\t" + bPort + "\t" + bCount + "\t" + bResult + "\t" +bErrMsg + "\n";
                    sbresult.Append(result);

                }
                // With an empty list nothing is written, so the file deleted at the start of
                // ApiBalanceTrans stays absent.
                if (sbresult.Length > 0)
                {
                    // Exceptions raised while writing are logged by the catch below and are not
                    // passed on to the caller.
                    StreamWriter sw = new StreamWriter(Km_ApiBalanceDao.fileStatus, false, Encoding.UTF8);
                    result = sbresult.ToString();
                    sw.Write(result);
                    sw.Flush();
                    sw.Close();
                }
            }
            catch(Exception ex)
            {
                Km_Log.WriteLog("记录传称结果异常：" + ex.Message, "");
            }
        }
        #endregion
    }
}
