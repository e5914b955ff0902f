/*
 * Writes the grid's voucher lines as a comma-separated interface file. Export converts the grid
 * with the inherited GetDgvToTable, and Interface_File_uf2005 appends one CRLF-prefixed line per
 * kept row after a fixed header, then saves the text to the MideVelParm path and reports in a
 * message box. Type labels from the project type list select which class/object slot fills each
 * object field. Labels, class names and object ids are trimmed before comparison, and the scratch
 * string is cleared after each object field, so one field's value cannot spill into the next.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data;


namespace midevel.GalreBex
{
    public class YongYou_T3 : GalbeDorlass 
    {
        public static string FinanceType = "用友T3*YongYou_T3";

        /// <summary>
        /// Returns true even when the existence check fails; exceptions from reading rows or
        /// writing the file propagate to the caller.
        /// </summary>
        public override bool Export(DataGridView dgv)
        {
            Interface_File_uf2005(GetDgvToTable(dgv));
            return true;
        }

        public void Interface_File_uf2005(DataTable dt)
        {
            StringBuilder sb = new StringBuilder();
            string msg = "";
            string strs = "";
            //序时账标题部份
            sb.Append("填制凭证,V800");

            // An empty table still produces a file containing just the header line.
            if (dt.Rows.Count > 0)
            {
                string strHshd = "";
                string strMxzd = "";
                string strKHType = "";
                string strGYType = "";
                string strBHType = "";
                string strMxHsFlag = "";
                // Labels come from the first row per ProType_id, trimmed; a missing id leaves the
                // label empty, and an empty label then matches any slot whose trimmed class name
                // is empty, including an all-space one.
                DataTable dtType = MideVelDao.GetProjectTypeList(ref strHshd);
                DataRow[] oRows = dtType.Select("ProType_id = '01'");
                if (oRows.ToList<DataRow>().Count > 0)
                {
                    strKHType = oRows[0]["protype_voucher"].ToString().Trim();
                }
                oRows = dtType.Select("ProType_id = '02'");
                if (oRows.ToList<DataRow>().Count > 0)
                {
                    strGYType = oRows[0]["protype_voucher"].ToString().Trim();
                }
                oRows = dtType.Select("ProType_id = '03'");
                if (oRows.ToList<DataRow>().Count > 0)
                {
                    strBHType = oRows[0]["protype_voucher"].ToString().Trim();
                }
                // The '04' label is compared against the same slots as the '03' label and feeds
                // the same output field.
                oRows = dtType.Select("ProType_id = '04'");
                if (oRows.ToList<DataRow>().Count > 0)
                {
                    strMxHsFlag = oRows[0]["protype_voucher"].ToString().Trim();
                }

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //源数据部份///////////
                    msg = "";
                    strs = "";

                    msg = msg + MideVelParm.VoucherDate + ",";//凭证日期
                    msg = msg + dt.Rows[i]["fgroup"].ToString() + ",";//字
                    // Zero-padding keeps the last four characters, so fnum 42 becomes 000042 and
                    // then 0042.
                    strs = "0000" + dt.Rows[i]["fnum"].ToString();
                    msg = msg + strs.Substring(strs.Length - 4) + ",";//号
                    msg = msg + 1.ToString() + ",";
                    msg = msg + "\"" + dt.Rows[i]["fexp"].ToString() + "\",";
                    strMxzd = dt.Rows[i]["fexp"].ToString();
                    msg = msg + dt.Rows[i]["facctid"].ToString() + ",";
                    msg = msg + dt.Rows[i]["fdebit"].ToString() + ",";
                    msg = msg + dt.Rows[i]["fcredit"].ToString() + ",";
                    msg = msg + ".00" + @",";
                    msg = msg + ".00" + @",";
                    msg = msg + ".00" + @",";
                    msg = msg + dt.Rows[i]["fprepare"].ToString() + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    // The date field is filled from fdate only when the row has a non-empty
                    // ftransid; a row without one gets an empty quoted field.
                    strs = dt.Rows[i]["ftransid"].ToString();
                    if (strs == "")
                    {
                        strs = "";
                    }
                    else
                    {
                        strs = dt.Rows[i]["fdate"].ToString();
                    }
                    msg = msg + "\"" + strs + "\",";
                    strs = "";
                    // In each slot the type '04' check runs after the type '03' check, so the last
                    // matching slot and label decide. With no match, strs stays empty.
                    for (int ii = 1; ii <= 3; ii++)
                    {
                        if (dt.Rows[i]["fclsname" + ii.ToString()].ToString().Trim() == strBHType)
                        {
                            strs = dt.Rows[i]["fobjid" + ii.ToString()].ToString().Trim();
                        }
                        if (dt.Rows[i]["fclsname" + ii.ToString()].ToString().Trim() == strMxHsFlag)
                        {
                            strs = dt.Rows[i]["fobjid" + ii.ToString()].ToString().Trim();
                        }
                    }
                    if (strs == "")
                    {
                        strs = "";
                    }
                    msg = msg + "\"" + strs + "\",";
                    strs = "";
                    msg = msg + "" + @",";
                    // A slot matching the '01' label fills this field only for SO, RI and PS
                    // sheets; for other sheet types the field is written empty because strs was
                    // cleared just above.
                    if (MideVelParm.SheetType == "SO" || MideVelParm.SheetType == "RI" || MideVelParm.SheetType == "PS")
                    {
                        for(int ii = 1;ii<=3;ii++)
                        {
                            if (dt.Rows[i]["fclsname" + ii.ToString()].ToString().Trim() == strKHType)
                            {
                                strs = dt.Rows[i]["fobjid" + ii.ToString()].ToString().Trim();
                            }
                        }
                        if (strs == "")
                        {
                            strs = "";
                        }
                    }
                    msg = msg + strs + ",";
                    strs = "";
                    // The customer value is cleared before this step, so the supplier field is
                    // written separately.
                    if (MideVelParm.SheetType != "SO" && MideVelParm.SheetType != "RI" && MideVelParm.SheetType != "PS")
                    {
                        for (int ii = 1; ii <= 3; ii++)
                        {
                            if (dt.Rows[i]["fclsname" + ii.ToString()].ToString().Trim() == strGYType)
                            {
                                strs = dt.Rows[i]["fobjid" + ii.ToString()].ToString().Trim();
                            }
                        }
                        if (strs == "")
                        {
                            strs = "";
                        }
                    }
                    // For SO, RI and PS sheets this field stays empty; other sheets get the object
                    // id of the last slot matching the '02' label.
                    msg = msg + strs + ",";
                    strs = "";
                    // Keeps the row only when the marker is absent (-1); a summary holding it
                    // anywhere, at the start too, drops the row.
                    if (strMxzd.IndexOf("批准后") < 0)
                    {
                        sb.Append("\r\n");
                        sb.Append(msg);
                    }
                }
            }

            // FilePath, FileName and FileType are joined with no separator added, so FilePath
            // needs its trailing separator.
            string filename = MideVelParm.FilePath + MideVelParm.FileName + MideVelParm.FileType;//生成文件名
            // The text is encoded with Encoding.Default, so the bytes written depend on the
            // runtime's default encoding.
            byte[] buffer = Encoding.Default.GetBytes(sb.ToString().Trim());
            // FileMode.Create replaces an existing file; the stream is opened only after all rows
            // are formatted, so a failure inside the loop leaves the old file in place.
            FileStream fs = new FileStream(filename, FileMode.Create, System.IO.FileAccess.Write);
            fs.Write(buffer, 0, buffer.Length);
            fs.Close();
            //检查序时账文件是否生成成功
            if (System.IO.File.Exists(filename))
            {
                MessageBox.Show("接口文件名为：" + filename + "\n\n接口文件生成成功！", "提示信息");
            }
            else
            {
                MessageBox.Show("接口文件生成失败！", "提示信息");
            }
        }
    }
}
