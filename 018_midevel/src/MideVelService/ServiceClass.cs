/*
 * Base class for the per-sheet service models the DAO works through: queryData turns a JSON reply
 * into rows, getConditionParm supplies extra query filters and addData builds insert requests,
 * with shared helpers that parse INSERT text and turn typed lists into a DataTable. The defaults
 * return null, an empty filter set or 1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;

namespace midevel.MideVelService
{
    public abstract class ServiceClass
    {
        public string p_sheetno = "";
        public string p_sheetid = "";
        public virtual DataTable queryData(string json)
        {
            return null; 
        }
        public virtual Dictionary<string, object> getConditionParm()
        {
            return new Dictionary<string, object>();
        }
        public virtual MideVelModel.RequestDataModel<object> addData(string ls_sql)
        {
            return null;
        }

        public virtual int updateData()
        {
            return 1;
        }

        public virtual int deleteData()
        {
            return 1;
        }

        public virtual List<Dictionary<string, object>> getSqlToDic(string sqlStr,out string table_name)
        {
            // The table name lies between "into" and the first "(": "INSERT INTO t_a (c1, c2)
            // VALUES ('x','kmkmkm'),('y','bn999');" gives "t_a".
            table_name = sqlStr.Substring((sqlStr.ToLower().IndexOf("into")+4), (sqlStr.IndexOf("(") - sqlStr.ToLower().IndexOf("into") - 4));
            table_name = table_name.Trim();
            // The placeholder tokens are replaced after the table name is taken but before the
            // columns and values are cut out.
            sqlStr = sqlStr.Replace("kmkmkm", MideVelParm.XLSCustNo).Replace("bn999", MideVelParm.BranchNo);
            string[] columns = sqlStr.Substring(sqlStr.IndexOf("(") + 1, sqlStr.IndexOf(")") - sqlStr.IndexOf("(") - 1 ).Split(',');
            // Text between "values" and the first ";" loses every space and single quote and is
            // split on ")": the example becomes "(x,<cust>", ",(y,<branch>" and "".
            string[] groups = sqlStr.Substring(sqlStr.ToLower().IndexOf("values") + 6, sqlStr.IndexOf(";") - (sqlStr.ToLower().IndexOf("values") + 6)).Replace(" ", "").Replace("'", "").Split(')');
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            for (int i = 0; i < groups.Length; i++)
            {
                Dictionary<string, object> spr = new Dictionary<string, object>();
                groups[i] = groups[i].Replace(",(", "").Replace("(", "");
                // Pieces of one character or fewer, such as the empty piece after the last ")",
                // are dropped.
                if (groups[i].Length > 1)
                {
                    string[] values = groups[i].Split(',');
                    // Values are matched to columns by position, so each group needs at least as
                    // many values as there are columns.
                    for (int j = 0; j < columns.Length; j++)
                    {
                        spr.Add(columns[j].Trim(), values[j]);
                    }
                    list.Add(spr);
                }
            }
            return list;
        }

        public virtual DataTable ToDataTable<T>(IList<T> data)
        {
            // Each public property of T becomes one column, in descriptor order.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(T));
            DataTable table = new DataTable();
            for (int i = 0; i < props.Count; i++)
            {
                PropertyDescriptor prop = props[i];
                Type pt = prop.PropertyType;
                if (prop.PropertyType.IsGenericType
                && prop.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    // Nullable properties use their underlying type, since DataTable columns do
                    // not accept Nullable<T>.
                    pt = prop.PropertyType.GetGenericArguments()[0];
                }
                table.Columns.Add(prop.Name, pt);
            }
            // One array is refilled for every item, in the same order as the columns.
            object[] values = new object[props.Count];
            foreach (T item in data)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = props[i].GetValue(item);
                }
                table.Rows.Add(values);
            }
            return table;
        }
    }
}
