/*
 * Discovers the direct subclasses of ZenvaRel.FendaRelClass by reflection and keeps up to two
 * cached instances of them in static fields. GetCardTypeList and GetCardTypeTable both read each
 * subclass's public static CardType field and split it on '*', building either a name list or a
 * three-column table for selection. GetInstance and GetInstanceCK each look up a subclass by class
 * name, ignoring case, and fill their own slot, CardClass or CardClassC. Both share one Reasult
 * and one Messages. ClearClass calls ExitCard on whichever slots are filled, empties both slots
 * and blanks the matching class names in FendaRelCommon.KCFun.KCParm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;

namespace EvneTro
{    
     /// <summary>
    /// 卡管理工厂类，主要实现卡类工厂管理。
    /// 利用工厂的思想加载卡的类
    /// </summary>
     public class FendaRelFactory
{
        //存反射出来的类。 主要用于反射 返回给界面赋值。
        public static EvneTro.ZenvaRel.FendaRelClass CardClass;
        /// <summary>
        /// This second slot is filled only by GetInstanceCK. It is independent of CardClass, so
        /// both slots can hold instances at once, even of the same class.
        /// </summary>
        public static EvneTro.ZenvaRel.FendaRelClass CardClassC;
        //返回错误信息。
        public static string  Messages
        {
            // Shared by GetInstance and GetInstanceCK and written only on their failure paths, so
            // it reflects whichever of them failed last.
            get;
            set;
        }

        //判断是否初始化成功。
        public static int Reasult
        {
            // Both GetInstance and GetInstanceCK write this: 1 means the slot just requested holds
            // an instance, and -1 means it does not. ClearClass resets it to -1.
            get;
            set;
        }

        /// <summary>
        /// 获取所有卡类的名称列表。
        /// 思路：首先.NET框架中提供的Assembly类的GetTypes方法(返回类型：Type[])返回当前程序集中的类型。Assembly.GetTypes 方法先获取当前应用程序的程序集，
        /// 再通过Type.IsClass属性 判断是否是一个类
        /// </summary>
        /// <returns>返回反射所以类。</returns>
        public  static List<string> GetCardTypeList()
        {
            List<string> lstArr = new List<string>();
            try
            {
                // The "0:无" entry goes in first so it heads the list. The other entries follow in
                // order of type name, not of their display text.
                lstArr.Add("0:无");
                //遍历类
                foreach (Type item in typeof(ZenvaRel.FendaRelClass).Assembly.GetTypes().Where(t => t.IsClass && t.BaseType==typeof(ZenvaRel.FendaRelClass)).OrderBy(t=>t.Name))
                {
                    //获取类 的属性。
                    var sd = item.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).Where(a => a.Name == "CardType");//表示指定字段是静态的并且可以从对象代码外部访问 

                    // Only a CardType field declared on the subclass itself is seen; subclasses
                    // without one add nothing.
                    if (sd != null && sd.Count() > 0)
                    {
                        
                        // Only the part before the first '*' is kept, so here a value without any
                        // '*' is still accepted. For example, "A*B" adds "A".
                        string[] str = sd.First().GetValue(null).ToString().Split('*');
                        lstArr.Add(str[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the entries gathered so far are still returned.
                KmLog.WriteLog("FendaRelFactory.GetCardTypeList抛出异常"+ex.Message, "", null);
            }

            return lstArr;
        }


        /// <summary>
        /// 获取所有卡类的类型表。
        /// 思路：首先.NET框架中提供的Assembly类的GetTypes方法(返回类型：Type[])返回当前程序集中的类型。Assembly.GetTypes 方法先获取当前应用程序的程序集，
        /// 再通过Type.IsClass属性 判断是否是一个类
        /// </summary>
        /// <returns>返回反射所以类。</returns>
        public static DataTable GetCardTypeTable()
        {
            // CscSup holds the second '*'-separated part of CardType, CscSupName the first part,
            // and CscRead the "0"/"1" flag set below.
            DataTable dt = new DataTable();
            dt.Columns.Add("CscSup", typeof(string));
            dt.Columns.Add("CscSupName", typeof(string));
             dt.Columns.Add("CscRead", typeof(string));
            try
            {
                ///遍历类
                foreach (Type item in typeof(ZenvaRel.FendaRelClass).Assembly.GetTypes().Where(t => t.IsClass && t.BaseType==typeof(ZenvaRel.FendaRelClass)))
                {
                    
                    //获取类 的属性。
                    var sd = item.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).Where(a => a.Name == "CardType");//表示指定字段是静态的并且可以从对象代码外部访问 

                    if (sd != null && sd.Count() > 0)
                    {
                        
                        // The value must contain a '*', or str[1] throws and the whole table call
                        // fails.
                        string[] str = sd.First().GetValue(null).ToString().Split('*');
                        string CscRead = "0";
                        // CscRead becomes "1" only when the display name exactly equals one of
                        // these fixed strings, including the trailing '&'; any other name gets
                        // "0".
                        if (str[0].ToString() == "明华奥汉HRF-35LT&"
                            || str[0].ToString() == "明华URF-R330&"
                            || str[0].ToString() == "明华M1射频卡&"
                            || str[0].ToString() == "明华奥汉URF-35&"
                            || str[0].ToString() == "明华智能URF-35H-MEM&"
                            || str[0].ToString() == "明华智能URF-35H-MEM&"
                            || str[0].ToString() == "明华M1-U010&"
                            || str[0].ToString() == "HCE-300磁卡CK&"
                            || str[0].ToString() == "明华M2-U010&"
                            || str[0].ToString() == "HCE-323磁卡CK&"
                            || str[0].ToString() == "明华RF-EYE-R010&"
                            || str[0].ToString() == "高立开元&"
                            || str[0].ToString() == "明华奥汉(4428)&"
                            || str[0].ToString() == "明泰M1卡系列&"
                            || str[0].ToString() == "明泰接触式(4428)&"
                            )
                        {
                            CscRead = "1";
                        }
                        else
                        {
                            CscRead = "0";
                        }
                        // For example, a CardType of "X*Y" whose X is not in the list gives CscSup
                        // "Y", CscSupName "X", CscRead "0".
                        dt.Rows.Add(new object[] { str[1], str[0], CscRead });
                    }
                }

                // The placeholder row is inserted after sorting, so it stays first.
                // CopyToDataTable throws when no subclass was found, which ends in the exception
                // below.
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
                // The original exception is replaced by one that carries only this fixed text.
                throw new Exception(" FendaRelFactory.GetCardTypeTable抛出异常");
            }

            return dt;
        }

        /// <summary>
        /// 返回的卡类接口对象。CscSupClass：该参数必须是明期只相关的卡的类型，comParams该参数不用传入值。暂时没有该功能
        /// </summary>
        /// <param name="CscSupClass">卡的类型</param>
        /// <param name="comParams">暂时没有意义（CscType加密类型）</param>
        /// <returns></returns>
        public static EvneTro.ZenvaRel.FendaRelClass GetInstance(string CscSupClass = "", string[] comParams = null)
        {
            try
            {
                // Stays -1 unless a success branch runs. A blank name with CardClass empty returns
                // null with Messages unchanged.
                Reasult = -1;
                // A cached CardClass is returned whatever name is passed; ClearClass must run
                // first to load another class.
                if (CardClass != null)
                {
                    Reasult = 1;
                }
                else if (CardClass == null && !string.IsNullOrWhiteSpace(CscSupClass))
                {

                    // Lowering both sides makes the class-name match ignore case. BaseType
                    // equality limits it to direct subclasses of FendaRelClass.
                    CscSupClass = CscSupClass.ToLower();
                     
                    //遍历类 获取本驱动下指定名称的卡类
                    IEnumerable<Type> objTypes = typeof(EvneTro.FendaRelFactory).Assembly.GetTypes().Where(t => t.IsClass && t.Name.ToLower() == CscSupClass && t.BaseType == typeof(EvneTro.ZenvaRel.FendaRelClass));

                    //卡类的接口对象
                    if (objTypes != null && objTypes.Count() > 0)
                    {
                        // The as cast cannot give null here because the type was filtered to a
                        // direct FendaRelClass subclass.
                        CardClass = System.Activator.CreateInstance(objTypes.First()) as EvneTro.ZenvaRel.FendaRelClass;
                        Reasult = 1;
                    }
                    else 
                    {
                        // Not finding the class leaves the slot empty, so a later call with a
                        // valid name can still fill it.
                        CardClass = null;
                        Reasult = -1;
                        Messages = "GetInstance 找不到卡设备接口对象！";
                    }
                }
            }
            catch (Exception ex)
            {
                // Activator failures, such as a missing public parameterless constructor, also end
                // here and leave CardClass empty.
                CardClass = null;
                Reasult = -1;
                Messages = "GetInstance 获取卡设备接口对象异常";
                KmLog.WriteLog("GetInstance 获取卡设备接口对象异常:", ex.Message.ToString(), null);
            }
            return CardClass;
        }
        /// <summary>
        /// Uses the same lookup as GetInstance, but reads and writes only CardClassC. An existing
        /// CardClassC is returned whatever CscSup says, and CardClass is never touched.
        /// </summary>
        public static EvneTro.ZenvaRel.FendaRelClass GetInstanceCK(string CscSup = "", string[] comParams = null)
        {
            try
            {
                Reasult = -1;
                if (CardClassC != null)
                {
                    Reasult = 1;
                }
                else if (CardClassC == null && !string.IsNullOrWhiteSpace(CscSup))
                {
                                     
                    // The class name is matched ignoring case, and only direct FendaRelClass
                    // subclasses qualify. When several types match, the first one found is
                    // created.
                    CscSup = CscSup.ToLower();
                    
                    //遍历类 获取本驱动下指定名称的卡类
                    IEnumerable<Type> objTypes = typeof(EvneTro.FendaRelFactory).Assembly.GetTypes().Where(t => t.IsClass && t.Name.ToLower() == CscSup && t.BaseType == typeof(EvneTro.ZenvaRel.FendaRelClass));


                    //卡类的接口对象
                    if (objTypes != null && objTypes.Count() > 0)
                    {
                        CardClassC = System.Activator.CreateInstance(objTypes.First()) as EvneTro.ZenvaRel.FendaRelClass;
                        Reasult = 1;
                    }
                    else
                    {
                        Reasult = -1;
                        CardClassC = null;
                        Messages = "GetInstance 找不到卡设备接口对象！";
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception CardClassC is emptied, and the status is set to -1 with the
                // generic message.
                CardClassC = null;
                Reasult = -1;
                Messages = "GetInstance 获取卡设备接口对象异常";
                KmLog.WriteLog("GetInstance 获取卡设备接口对象异常:", ex.Message.ToString(), null);
            }
            return CardClassC;
        }

        /// <summary>
        /// 清除所有打开的卡类和接口对象
        /// </summary>
        public static  void ClearClass()
        {
            try
            {

                if (CardClass != null)
                {
                    // Each filled slot gets its own ExitCard call with a new default FendaRelParm.
                    FendaRelParm parm = new FendaRelParm();

                    CardClass.ExitCard(parm);
                }
                // If CardClass.ExitCard throws, the catch skips this call, yet both slots are
                // still cleared below.
                if (CardClassC != null)
                {
                    FendaRelParm parm = new FendaRelParm();

                    CardClassC.ExitCard(parm);
                }
            }
            catch
            {

            }

            // These resets run outside the try, so they happen even when ExitCard fails.
            CardClass = null;
            CardClassC = null;
            // FendaRelCommon.KCFun and its KCParm must already be set, or a NullReferenceException
            // escapes ClearClass.
            FendaRelCommon.KCFun.KCParm.CscSupClass = "";
            FendaRelCommon.KCFun.KCParm.CscSupClassCK = "";
            Reasult = -1;
        }

        
    }
}
