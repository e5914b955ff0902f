/*
 * Finds finance-interface classes by reflection and creates one of them on request.
 * GetFinanceTypeList scans this assembly for classes that derive directly from GalbeDorlass and
 * have a public static FinanceType field holding "name*class", and lists them sorted by name
 * behind a "0" placeholder row. GetInstance looks up a display name in that list, maps it to a
 * class name, creates the class and caches it in the static finance field. Returns and Messages
 * record the outcome for callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;

namespace midevel.GalreBex
{
    /// <summary>
    /// 财务系统接口
    /// </summary>
    public class MideVel_Factory
    {
        /// <summary>
        /// Cached instance; once set, GetInstance returns it no matter which FinanceType is asked
        /// for.
        /// </summary>
        public static GalbeDorlass finance;     //实例化对象
        /// <summary>
        /// 失败信息
        /// </summary>
        public static string Messages { get; set; }
        /// <summary>
        /// 返回值
        /// </summary>
        public static int Returns { get; set; }
        /// <summary>
        /// 接口初始化
        /// </summary>
        public static void FinanceInit()
        { }
        /// <summary>
        /// 返回所有财务接口信息
        /// </summary>
        /// <returns></returns>
        public static DataTable GetFinanceTypeList()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("FinanceType", typeof(string));
            dt.Columns.Add("FinanceName", typeof(string));
            try
            {
                //循环财务接口
                foreach (Type type in typeof(MideVel_Factory).Assembly.GetTypes().Where(t => t.IsClass && t.BaseType == typeof(GalbeDorlass)))
                {
                    IEnumerable<FieldInfo> ist = type.GetFields(BindingFlags.Static | BindingFlags.Public).Where(a => a.Name == "FinanceType");
                    //找到一个
                    if (ist != null && ist.Count() > 0)
                    {
                        // The field value is split on '*', part 0 being the display name and part
                        // 1 the class name; "Demo*DemoExport" gives FinanceType "DemoExport" and
                        // FinanceName "Demo".
                        string[] typearr = ist.First().GetValue(null).ToString().Split('*');
                        dt.Rows.Add(new object[] { typearr[1], typearr[0] });
                        continue;
                    }
                }
                // If no interface class was found, CopyToDataTable throws on the empty sequence
                // and the catch replaces that with a generic exception.
                dt = dt.AsEnumerable().OrderBy(a => a["FinanceName"]).CopyToDataTable();

                // The placeholder row is added after sorting so that it stays first.
                DataRow dr = dt.NewRow();
                dr["FinanceType"] = "0";
                dr["FinanceName"] = "无";
                dt.Rows.InsertAt(dr, 0);
            }
            catch (Exception)
            {
                throw new Exception(" MideVel_Factory.GetCommandPrinterTypeTypeList抛出异常");
            }

            return dt;
        }

        /// <summary>
        /// 按名称型号取得财务接口对象
        /// </summary>
        /// <param name="FinanceType">财务接口名称型号</param>
        /// <param name="comParams">参数数组</param>
        /// <returns></returns>
        public static GalbeDorlass GetInstance(string FinanceType = "", string[] comParams = null)
        {
            try
            {
                //创建接口
                if (finance == null && !string.IsNullOrEmpty(FinanceType))
                {

                    // Single quotes are doubled so that the name is a valid literal in the
                    // DataTable.Select filter.
                    DataRow[] dt = GetFinanceTypeList().Select("FinanceName='" + FinanceType.Replace("'", "''") + "'");
                    if (dt.Length > 0)
                    {
                        FinanceType = dt[0]["FinanceType"].ToString();
                        FinanceType = FinanceType.ToUpper();
                        //查找财务接口
                        IEnumerable<Type> types = typeof(MideVel_Factory).Assembly.GetTypes().Where(t => t.IsClass && t.Name.ToUpper() == FinanceType && t.BaseType == typeof(GalbeDorlass));
                        if (types != null && types.Count() > 0)
                        {
                            //实例化接口
                            finance = Activator.CreateInstance(types.First()) as GalbeDorlass;
                        }
                    }
                    else
                    {
                        // An unknown display name is recorded and logged; a known name with no
                        // matching class sets only the final Returns.
                        Returns = -1;
                        Messages = "GetInstance 获取财务对象失败，不存在【" + FinanceType + "】接口";
                        MideVelLog.WriteLog(Messages, "", null);
                    }
                }
            }
            catch (Exception ex)
            {
                Returns = -1;
                Messages = "GetInstance 获取财务对象异常";
                MideVelLog.WriteLog("GetInstance 获取财务对象异常:", ex.Message.ToString(), null);
            }
            // Success only when an interface object is returned; a null result keeps -1.
            Returns = finance == null ? -1 : 1;
            return finance;
        }


    }
}
