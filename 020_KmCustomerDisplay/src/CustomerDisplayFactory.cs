/*
 * Finds customer display drivers by reflection over this assembly, treating every class that
 * implements IKmCustomerDisplay as a candidate. GetCustomerDisplayTypeList creates a temporary
 * instance of each driver to read its type and name, sorts the results into a DataTable and keeps
 * that table in a static field. GetInstance upper-cases the requested type, finds the class by
 * name and caches one shared instance per key. Errors are logged through Share.WriteLog and not
 * rethrown, so a failure reaches the caller as a null result.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;

namespace KmCustomerDisplay
{
    /// <summary>
    /// 文件名：CustomerDisplayFactory.cs
    /// 功能描述：客显驱动接口工厂类
    /// </summary>
    public class CustomerDisplayFactory
    {
        /// <summary>
        /// The class is used only through its static members.
        /// </summary>
        private CustomerDisplayFactory() { }

        /// <summary>
        /// 缓存实例
        /// </summary>
        static private Dictionary<string, IKmCustomerDisplay> cacheInstance;

        /// <summary>
        /// 缓存客显类型表
        /// </summary>
        static private DataTable cacheTable;

        /// <summary>
        /// 获取客显类型表
        /// </summary>
        /// <returns></returns>
        static public DataTable GetCustomerDisplayTypeList()
        {
            try
            {
                // Built once. If building throws, cacheTable stays null and the next call tries
                // again. After a successful build, every caller gets the same DataTable object, so
                // rows one caller changes are visible to later callers.
                if (cacheTable == null)
                {
                    DataTable dtHeader = new DataTable();
                    dtHeader.Columns.Add("CustomerDisplayType", typeof(string));
                    dtHeader.Columns.Add("CustomerDisplayName", typeof(string));
                    // GetInterface looks the interface up by its simple name. Comparing the result
                    // with typeof keeps only this namespace's IKmCustomerDisplay. IsClass is also
                    // true for abstract classes.
                    var iKmCustomerDisplayList = from t in typeof(CustomerDisplayFactory).Assembly.GetTypes()
                                                 where t.IsClass && t.GetInterface("IKmCustomerDisplay") == typeof(IKmCustomerDisplay)
                                                 select t;

                    foreach (Type classType in iKmCustomerDisplayList)
                    {
                        // CreateInstance needs a public parameterless constructor. A class without
                        // one throws here, the catch logs the error, and no table is cached.
                        IKmCustomerDisplay iKmCustomerDisplay = Activator.CreateInstance(classType) as IKmCustomerDisplay;
                        if (classType != null)
                        {
                            dtHeader.Rows.Add(iKmCustomerDisplay.CustomerDisplayInfo.CustomerDisplayType, iKmCustomerDisplay.CustomerDisplayInfo.CustomerDisplayName);
                        }
                    }

                    // Clone copies only the columns. Select with the always-true filter returns
                    // every row sorted by CustomerDisplayType ascending, and those rows are copied
                    // over. For the two drivers shown, DIY_POS_LED8 comes before DIY_POS_LED8N.
                    DataTable dtCache = dtHeader.Clone();
                    DataRow[] dr = dtHeader.Select(" 1=1 ", " CustomerDisplayType ASC ");
                    for (int i = 0; i < dr.Length; i++)
                    {
                        dtCache.Rows.Add(dr[i]["CustomerDisplayType"].ToString(), dr[i]["CustomerDisplayName"].ToString());
                    }
                    // Assigned only after the whole build has succeeded, so a partial table is
                    // never cached.
                    cacheTable = dtCache;
                }
            }
            catch (Exception ex)
            {
                Share.WriteLog("CustomerDisplayFactory", "GetCustomerDisplayTypeList()", ex);
            }

            return cacheTable;
        }

        /// <summary>
        /// 获取客显实例
        /// </summary>
        /// <returns></returns>
        static public IKmCustomerDisplay GetInstance(string customerDisplayType)
        {
            // This line runs before the try, so a null argument throws NullReferenceException to
            // the caller without being logged. Upper-casing makes "diy_pos_led8" and
            // "DIY_POS_LED8" share one cache entry.
            customerDisplayType = customerDisplayType.ToUpper();
            try
            {
                if (cacheInstance == null)
                {
                    cacheInstance = new Dictionary<string, IKmCustomerDisplay>();
                }

                if (!cacheInstance.ContainsKey(customerDisplayType))
                {
                    var iKmCustomerDisplayList = from t in typeof(CustomerDisplayFactory).Assembly.GetTypes()
                                                 where t.IsClass && t.Name.ToUpper() == customerDisplayType
                                                 && t.GetInterface("IKmCustomerDisplay") == typeof(IKmCustomerDisplay)
                                                 select t;

                    foreach (Type classType in iKmCustomerDisplayList)
                    {
                        IKmCustomerDisplay iKmCustomerDisplay = Activator.CreateInstance(classType) as IKmCustomerDisplay;
                        // The instance's own CustomerDisplayType must also equal the upper-cased
                        // key. Both drivers shown set it to their upper-case class name. The
                        // instance used for this check is dropped, and a new one is created for
                        // the cache.
                        if (classType != null && iKmCustomerDisplay.CustomerDisplayInfo.CustomerDisplayType == customerDisplayType
                            && !cacheInstance.ContainsKey(customerDisplayType))
                        {
                            cacheInstance.Add(customerDisplayType, Activator.CreateInstance(classType) as IKmCustomerDisplay);
                            break;
                        }
                    }
                }

                // No matching class was found. The KeyNotFoundException thrown below is caught by
                // this method's own catch and logged a second time, so the caller receives null.
                if (!cacheInstance.ContainsKey(customerDisplayType))
                {
                    string message = "没有找到类型为" + customerDisplayType + "的客显实例。";
                    Share.WriteLog("CustomerDisplayFactory:" + message, " public static IKmCustomerDisplay GetInstance(string customerDisplayType)", null);
                    throw new KeyNotFoundException(message);
                }

                // Every call with the same key returns this one object, so settings such as
                // CustomerDisplayInfo.PortName made by one caller remain in place for the next.
                return cacheInstance[customerDisplayType];
            }
            catch (Exception ex)
            {
                Share.WriteLog("CustomerDisplayFactory", string.Format("GetInstance({0})", customerDisplayType), ex);
            }

            return null;
        }
    }
}
