/*
 * Turns the grid's voucher lines into a comma-separated interface file and writes it to disk.
 * Export converts the grid with the inherited GetDgvToTable and passes the table to
 * Interface_File_uf2005. That method writes a fixed header line, then one CRLF-prefixed line per
 * kept row, saves the text to the path built from MideVelParm and reports the outcome in a message
 * box. Labels read from the project type list decide which of each row's three class/object slots
 * fill the object fields.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data;

namespace midevel.GalreBex
{
    public class YongYou_2005 : GalbeDorlass 
    {
        /// <summary>
        /// Two parts joined by '*'; the part after it equals the class name.
        /// </summary>
        public static string FinanceType = "用友2005*YongYou_2005";

        /// <summary>
        /// Always returns true; a failed write shows up as an exception from the file calls or as
        /// the failure message box, never as false.
        /// </summary>
        public override bool Export(DataGridView dgv)
        {
            Interface_File_uf2005(GetDgvToTable(dgv));
            return true;
        }

        /// <summary>
        /// The whole text is built in memory before the file is opened, so an exception while
        /// reading a row leaves any existing file untouched.
        /// </summary>
        public void Interface_File_uf2005(DataTable dt)
        {
            StringBuilder sb = new StringBuilder();
            string msg = "";
            string strs = "";
            //序时账标题部份
            sb.Append("填制凭证,V800");

            // With no rows the file is still written, holding only the header line.
            if (dt.Rows.Count > 0)
            {
                string strHshd = "";
                string strMxzd = "";
                string strKHType = "";
                string strGYType = "";
                string strBHType = "";
                string strBM = "";
                // Each Select takes protype_voucher from the first row with that ProType_id; a
                // missing id leaves its label empty, and an empty label then matches any slot
                // whose class name is empty.
                DataTable dtType = MideVelDao.GetProjectTypeList(ref strHshd);
                DataRow[] oRows = dtType.Select("ProType_id = '01'");
                if (oRows.ToList<DataRow>().Count > 0)
                {
                    strKHType = oRows[0]["protype_voucher"].ToString();
                }
                oRows = dtType.Select("ProType_id = '02'");
                if (oRows.ToList<DataRow>().Count > 0)
                {
                    strGYType = oRows[0]["protype_voucher"].ToString();
                }
                oRows = dtType.Select("ProType_id = '03'");
                if (oRows.ToList<DataRow>().Count > 0)
                {
                    strBHType = oRows[0]["protype_voucher"].ToString();
                }
                oRows = dtType.Select("ProType_id = '04'");
                if (oRows.ToList<DataRow>().Count > 0)
                {
                    strBM = oRows[0]["protype_voucher"].ToString();
                }

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //源数据部份///////////
                    msg = "";
                    strs = "";

                    msg = msg + MideVelParm.VoucherDate + ",";//凭证日期
                    msg = msg + dt.Rows[i]["fgroup"].ToString() + ",";//字
                    // Pads by prefixing four zeros and keeping the last four characters: fnum 7
                    // gives 00007 and then 0007, and fnum 123 gives 0000123 and then 0123.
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
                    // The quoted field after the two empty ones holds fdate only when ftransid is
                    // non-empty; otherwise it is written as an empty pair of quotes.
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
                    // The value of the last of the three class slots matching type '03' wins. If
                    // none matches, strs stays empty.
                    for (int ii = 1; ii <= 3; ii++)
                    {
                        if (dt.Rows[i]["fclsname" + ii.ToString()].ToString() == strBHType)
                        {
                            strs = dt.Rows[i]["fobjid" + ii.ToString()].ToString();
                        }
                    }
                    if (strs == "")
                    {
                        strs = "";
                    }
                    msg = msg + "\"" + strs + "\",";
                    msg = msg + "" + @",";
                    // For SO, RI and PS sheets, a slot matching the '01' label sets the value that
                    // lands in the line's last field; other sheet types search the '02' label
                    // further down instead.
                    if (MideVelParm.SheetType == "SO" || MideVelParm.SheetType == "RI" || MideVelParm.SheetType == "PS")
                    {
                        for(int ii = 1; ii <= 3; ii++)
                        {
                            if (dt.Rows[i]["fclsname" + ii.ToString()].ToString() == strKHType)
                            {
                                strs = dt.Rows[i]["fobjid" + ii.ToString()].ToString();
                            }
                        }
                        if (strs == "")
                        {
                            strs = "";
                        }
                    }
                    msg = msg + "" + @",";
                    if (MideVelParm.SheetType != "SO" && MideVelParm.SheetType != "RI" && MideVelParm.SheetType != "PS")
                    {
                        for (int ii = 1; ii <= 3; ii++)
                        {
                            if (dt.Rows[i]["fclsname" + ii.ToString()].ToString() == strGYType)
                            {
                                strs = dt.Rows[i]["fobjid" + ii.ToString()].ToString();
                            }
                        }
                        if (strs == "")
                        {
                            strs = "";
                        }
                    }
                    msg = msg + strs + ",";

                    // IndexOf returns -1 when the marker is absent, which keeps the row; a
                    // summary holding the marker anywhere, at the start too, drops it.
                    if (strMxzd.IndexOf("批准后") < 0)
                    {
                        sb.Append("\r\n");
                        sb.Append(msg);
                    }
                }
            }

            // The parts are concatenated with nothing added, so FilePath must end with a
            // separator, and FileType must include the dot if an extension is wanted.
            string filename = MideVelParm.FilePath + MideVelParm.FileName + MideVelParm.FileType;//生成文件名
            // Trim strips whitespace around the whole text; because CRLF is written before each
            // data line, the file ends without a line break.
            byte[] buffer = Encoding.Default.GetBytes(sb.ToString().Trim());
            // FileMode.Create overwrites any existing file of the same name.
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
