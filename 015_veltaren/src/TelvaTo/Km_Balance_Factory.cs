/*
 * Finds the scale drivers at run time and hands out one shared driver object. GetBalanceTypeList
 * reflects over this assembly for classes whose direct base is VeltaRenlass and reads each one's
 * public static BalanceType string to build a table of display names. GetInstance looks a display
 * name up in that table, creates the matching class and caches it in the static balance field.
 * Returns and Messages are static status slots that GetInstance overwrites on each call.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;

namespace veltaren.TelvaTo
{
    public class Km_Balance_Factory
    {
         public static string Messages { get; set; }
        public static int Returns { get; set; }
        public static VeltaRenlass balance;

        public static string IniFile = Km_BalanceParm.FileDir + "\\balance.ini";

        /// <summary>
        /// 获得条码秤的类型集合
        /// </summary>
        public static DataTable GetBalanceTypeList()
        {
            DataTable dtBalanceType = new DataTable();
            dtBalanceType.Columns.Add("BalanceType", typeof(string));
            dtBalanceType.Columns.Add("BalanceName", typeof(string));
            try
            {
            var assembly = typeof(Km_Balance_Factory).Assembly;

            // Only direct subclasses count. A class that derives from another subclass has a
            // different BaseType and is left out.
            var balanceTypes = assembly.GetTypes().Where(t => t.IsClass && t.BaseType == typeof(VeltaRenlass));//获得子类集合

            foreach (Type type in balanceTypes)
            {
                var fieldInfo = type.GetFields(BindingFlags.Public | BindingFlags.Static).Where((a) => a.Name == "BalanceType");
                if (fieldInfo != null && fieldInfo.Count() > 0)
                {
                    // The value is split at '*' into display name and class name:
                    // "0505:石田BC-8000L2*Km_Bc8000L2" gives arr[0] "0505:石田BC-8000L2" and arr[1]
                    // "Km_Bc8000L2". A value with no '*' makes arr[1] throw, and the catch below
                    // logs and rethrows it.
                    string[] arr = fieldInfo.First().GetValue(null).ToString().Split('*');
                    if (arr[1].Length > 0 && arr[0].Length > 0)
                    {
                        dtBalanceType.Rows.Add(arr[1], arr[0]);
                    }
                }
            }
                // CopyToDataTable throws on an empty sequence, so when no subclass qualifies the
                // catch below logs and rethrows.
                dtBalanceType = dtBalanceType.AsEnumerable().OrderBy(a => a["BalanceName"]).CopyToDataTable();
          
            	DataRow insertRow; 
                insertRow= dtBalanceType.NewRow();
            	insertRow["BalanceType"]="0";
            	insertRow["BalanceName"]="无";
            	// The placeholder row is inserted after sorting so that it stays first.
            	dtBalanceType.Rows.InsertAt(insertRow,0);
            	
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("GetBalanceTypeList抛出异常:" + ex.Message, "");
                throw new Exception(" Km_Balance_Factory.GetBalanceTypeList抛出异常:" + ex.Message);
            }
            return dtBalanceType;
        }

        /// <summary>
        /// 获得条码秤的实体
        /// </summary>
        /// <param name="BalanceType">条码秤的类型</param>
        /// <returns>返回条码秤的实体</returns>
        public static VeltaRenlass GetInstance(string BalanceType = "", string[] comParams = null)
        {
            Returns = 1;
            try
            {
                string Balanceall = BalanceType;

                // The driver is created once. After balance is set, later calls return it whatever
                // name they pass.
                if (balance == null && !String.IsNullOrEmpty(BalanceType))
                {
                    // Quotes are doubled because the name goes into a DataTable filter expression.
                    DataRow[] drlist = GetBalanceTypeList().Select("BalanceName='" + BalanceType.Replace("'", "''") + "'");
                    if (drlist.Length > 0)
                    {

                        BalanceType = drlist[0]["BalanceType"].ToString();
                        BalanceType = BalanceType.ToUpper();
                        var types = typeof(Km_Balance_Factory).Assembly.GetTypes().Where(t => t.IsClass && t.Name.ToUpper() == BalanceType && t.BaseType == typeof(VeltaRenlass));
                        if (types != null && types.Count() > 0)
                        {
                            balance = Activator.CreateInstance(types.First()) as VeltaRenlass;

                            Km_IniFile file = new Km_IniFile();
                            // The output file comes from the outfile section of balance.ini, keyed
                            // by the first four characters of the display name. For the example
                            // above the key is "0505".
                            string filenm = file.ReadStringByFile(IniFile, "outfile", Balanceall.Substring(0, 4), "");
                            if (string.IsNullOrEmpty(filenm))
                                filenm = "C:\\output.txt";

                            Km_BalanceParm.PLUFileName = filenm.ToString() != "" ? filenm : balance.DefaultPlu; //写文件默认名称不修改为备注

                            balance.BalanceResult = new Model.RespBalanceResult();
                        }
                    }
                    else
                    {
                        // Reached only when no row has the given name. A name whose row exists but
                        // whose class is not found leaves Returns at 1 and balance null.
                        Returns = -1;
                        Messages = "GetInstance 获取秤对象失败，不存在【" + BalanceType + "】接口";

                        Km_Log.WriteLog(Messages, "");
                    }
                }
            }
            catch (Exception ex)
            {
                Returns = -1;
                Messages = "GetInstance 获取秤对象异常";
                Km_Log.WriteLog("GetInstance 获取秤对象异常:", ex.Message.ToString());
            }

            return balance;
        }
    }
}
