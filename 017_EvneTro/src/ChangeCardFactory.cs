/*
 * Finds the concrete subclasses of ChangeCardAll.ChangeCardClass by reflection and keeps at most
 * one instance of them in static state. GetCardTypeTable turns each subclass's public static
 * CardType field into a row for selection. GetInstance creates and caches the subclass whose class
 * name matches the given text. ClearClass calls ExitCard on that instance and resets the cache.
 * Reasult and Messages are shared status fields that these calls overwrite, so callers read them
 * right after the call they care about.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EvneTro
{
    /// <summary>
    /// 卡管理工厂类，主要实现卡类工厂管理。
    /// 利用工厂的思想加载卡的类
    /// </summary>
    public  class ChangeCardFactory
    {
        //存反射出来的类。 主要用于反射 返回给界面赋值。

        public static EvneTro.ChangeCardAll.ChangeCardClass ChangeClass;

        //返回错误信息。
        public static string  Messages
        {
            // GetInstance writes this only on its failure paths and does not clear it on success,
            // so an older message can remain after a later success.
            get;
            set;
        }

        //判断是否初始化成功。
        public static int Reasult
        {
            // Set to 1 when GetInstance holds an instance and -1 otherwise; ClearClass puts it
            // back to -1.
            get;
            set;
        }

        /// <summary>
        /// 获取所有卡类的类型列表。
        /// 思路：首先.NET框架中提供的Assembly类的GetTypes方法(返回类型：Type[])返回当前程序集中的类型。Assembly.GetTypes 方法先获取当前应用程序的程序集，
        /// 再通过Type.IsClass属性 判断是否是一个类
        /// </summary>
        /// <returns>返回反射所以类。</returns>
        public static DataTable GetCardTypeTable()
        {
            // CscSup takes the second '*'-separated part of CardType, CscSupName the first part,
            // and CscRead is always "0" in this class.
            DataTable dt = new DataTable();
            dt.Columns.Add("CscSup", typeof(string));
            dt.Columns.Add("CscSupName", typeof(string));
                  dt.Columns.Add("CscRead", typeof(string));
            try
            {
                ///遍历类
                foreach (Type item in typeof(ChangeCardAll.ChangeCardClass).Assembly.GetTypes().Where(t => t.IsClass && t.BaseType == typeof(ChangeCardAll.ChangeCardClass)))
                {
                    
                    //获取类 的属性。
                    var sd = item.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).Where(a => a.Name == "CardType");//表示指定字段是静态的并且可以从对象代码外部访问 

                    // Only a CardType field declared on the subclass itself is found, because
                    // public static fields of a base type are not returned without
                    // FlattenHierarchy; subclasses without one are skipped.
                    if (sd != null && sd.Count() > 0)
                    {
                        
                        // GetValue(null) reads the static value, which must contain a '*' or
                        // str[1] throws and the call ends in the exception below. For example,
                        // "A*B" gives CscSup "B", CscSupName "A", CscRead "0".
                        string[] str = sd.First().GetValue(null).ToString().Split('*');
                        dt.Rows.Add(new object[] { str[1], str[0], "0" });
                    }
                }

                // Sorting happens before the placeholder row is inserted, so that row stays first.
                // CopyToDataTable throws when there are no rows, so finding no subclass also ends
                // in the exception below.
                dt = dt.AsEnumerable().OrderBy(a => a["CscSupName"]).CopyToDataTable();

                // The placeholder row has CscSup "0" and CscSupName "无", and its CscRead is left
                // as DBNull.
                DataRow dr = dt.NewRow();
                dr["CscSup"] = "0";
               dr["CscSupName"] ="无";;
                dt.Rows.InsertAt(dr, 0);
            }
            catch (Exception ex)
            {
                // Any failure, including a malformed CardType value, is replaced by a new
                // Exception that carries only this fixed text.
                throw new Exception(" FendaRelFactory.GetCardTypeTable抛出异常");
            }

            return dt;
        }

        /// <summary>
        /// 返回的卡类接口对象。CscSupClass：该参数必须是明期只相关的卡的类型，comParams该参数不用传入值。暂时没有该功能
        /// </summary>
        /// <param name="CscSupClass">卡的类型</param>
        /// <param name="comParams">暂时没有意义</param>
        /// <returns></returns>
        public static EvneTro.ChangeCardAll.ChangeCardClass GetInstance(string CscSupClass="", string[] comParams = null)
        {
            try
            {
                // Starts at -1, and only the two success branches raise it to 1. A blank name with
                // nothing cached therefore returns null with Reasult -1 and Messages unchanged.
                Reasult = -1;
                // An instance that already exists is returned as is, whatever CscSupClass says;
                // call ClearClass first to switch classes.
                if (ChangeClass != null)
                {
                    Reasult = 1;
                }
                else if (ChangeClass == null && !string.IsNullOrWhiteSpace(CscSupClass))
                {

                  
                
                    // Both sides are lowered, so the name match ignores case: "abc" finds a class
                    // named Abc. BaseType equality admits only direct subclasses, and the search
                    // covers the assembly that holds FendaRelFactory.
                    CscSupClass = CscSupClass.ToLower();
                            //遍历类 获取本驱动下指定名称的卡类
                    IEnumerable<Type> objTypes = typeof(EvneTro.FendaRelFactory).Assembly.GetTypes().Where(t => t.IsClass && t.Name.ToLower() == CscSupClass && t.BaseType == typeof(EvneTro.ChangeCardAll.ChangeCardClass));

                    //卡类的接口对象
                    if (objTypes != null &&objTypes.Count() > 0)
                    {
                        // When several types match, the first one from GetTypes is used.
                        // CreateInstance needs a public parameterless constructor, and if it
                        // fails, control lands in the catch.
                        ChangeClass = System.Activator.CreateInstance(objTypes.First()) as EvneTro.ChangeCardAll.ChangeCardClass;
                        Reasult = 1;
                    }
                    else
                    {
                        ChangeClass = null;
                        Reasult = -1;
                        Messages = "GetInstance 找不到卡设备接口对象！";
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure leaves the cache empty, so the next call repeats the lookup.
                ChangeClass = null;
                Reasult = -1;
                Messages = "GetInstance 获取卡设备接口对象异常";
                KmLog.WriteLog("GetInstance 获取卡设备接口对象异常:", ex.Message.ToString(), null);
            }
            return ChangeClass;
        }

        /// <summary>
        /// 清除所有打开的卡类和接口对象
        /// </summary>
        public static  void ClearClass()
        {
            try
            {

                if (ChangeClass != null)
                {
                    // ExitCard gets a new default FendaRelParm. Any exception from it is
                    // swallowed, so the reset below always runs.
                    FendaRelParm parm = new FendaRelParm();

                    ChangeClass.ExitCard(parm);
                }

            }
            catch
            {

            }

            // These resets run outside the try, so FendaRelCommon.KCFun and its KCParm must
            // already be set, or a NullReferenceException escapes ClearClass.
            ChangeClass = null;
            FendaRelCommon.KCFun.KCParm.ChangeCscSupClass = "";
            Reasult = -1;
        }

        
    }
}
