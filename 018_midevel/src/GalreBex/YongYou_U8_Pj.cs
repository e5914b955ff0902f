/*
 * Writes the grid's voucher lines to a comma-separated interface file with a long fixed field
 * layout. Export turns the grid into a table with the inherited GetDgvToTable.
 * Interface_File_u8_pj writes a header chosen by MideVelParm.InterfaceType, then one CRLF-prefixed
 * line per row, saves the text to the path built from MideVelParm and reports in a message box.
 * InterfaceType also decides the last fields of each line, so header and layout switch together.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data;

namespace midevel.GalreBex
{
    public class YongYou_U8_Pj : GalbeDorlass 
    {
        public static string FinanceType = "用友U8普及版*YongYou_U8_Pj";

        /// <summary>
        /// Returns true regardless; bad row data surfaces as an exception thrown from
        /// Interface_File_u8_pj.
        /// </summary>
        public override bool Export(DataGridView dgv)
        {
            Interface_File_u8_pj(GetDgvToTable(dgv));
            return true;
        }

        public void Interface_File_u8_pj(DataTable dt)
        {
            StringBuilder sb = new StringBuilder();
            string msg = "";
            string strs = "";
            //序时账标题部份
            if (MideVelParm.InterfaceType == "用友通普及版10.2")
            {
                sb.Append("填制凭证,V800");
            }
            else
            {
                sb.Append("凭证输出,V800,999,工业演示账套,2005");
            }

            // With no rows, only the header is written.
            if (dt.Rows.Count > 0)
            {
                string strType = "";
                string strKHType = "";
                string strGYType = "";
                string strBHType = "";
                DataTable dtType = MideVelDao.GetProjectTypeList(ref strType);
                DataRow[] oRows = dtType.Select("ProType_id = '01'");
                if (oRows.ToList<DataRow>().Count > 0)
                {
                    strKHType = oRows[0]["protype_voucher"].ToString();
                }
                // The '02' label is taken from the first row with that ProType_id and later
                // compared with each row's first class name.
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
                    string strBM = oRows[0]["protype_voucher"].ToString();
                }

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //源数据部份///////////
                    msg = "";
                    strs = "";

                    msg = msg + MideVelParm.VoucherDate + ",";//凭证日期
                    msg = msg + dt.Rows[i]["fgroup"].ToString() + ",";//字
                    // The voucher number goes out as stored, with no padding.
                    msg = msg + dt.Rows[i]["fnum"].ToString() + ",";//号
                    msg = msg + dt.Rows[i]["fattchment"].ToString() + ",";
                    msg = msg + "\"" + dt.Rows[i]["fexp"].ToString() + "\",";
                    msg = msg + dt.Rows[i]["facctid"].ToString() + ",";
                    msg = msg + dt.Rows[i]["fdebit"].ToString() + ",";
                    msg = msg + dt.Rows[i]["fcredit"].ToString() + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + dt.Rows[i]["fprepare"].ToString() + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";

                    // Only the first slot is checked; the object id is written when its class name
                    // equals the '02' label or the fixed text 应付帐款, otherwise the field is an
                    // empty quoted pair.
                    if (dt.Rows[i]["fclsname1"].ToString() == strGYType || dt.Rows[i]["fclsname1"].ToString() == "应付帐款")
                    {
                        strs = dt.Rows[i]["fobjid1"].ToString();
                    }
                    else
                    {
                        strs = "";
                    }

                    msg = msg + "\"" + strs + "\",";
                    // Substring(0, 2) needs an ftransid of at least two characters, and
                    // Convert.ToDateTime needs a parsable fdate; either failure throws before the
                    // file is opened, so nothing is written.
                    msg = msg + dt.Rows[i]["ftransid"].ToString().Substring(0, 2) + ",";
                    msg = msg + Convert.ToDateTime(dt.Rows[i]["fdate"].ToString()).ToString("yy-MM-dd") + ",";
                    msg = msg + dt.Rows[i]["ftransid"].ToString() + ",";
                    // This literal contributes ten fields: five zeros, one empty field, then four
                    // zeros.
                    msg = msg + "0,0,0,0,0," + @",0,0,0,0" + ",";//数量、单价外币等 20
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    // Each of these two literals adds two fields, the second one empty, because
                    // the verbatim comma follows a value that already ends in a comma.
                    msg = msg + "0," + @",";//对方科目
                    msg = msg + ".00," + @",";//金额
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    // The first two characters of ftransid and the yy-MM-dd fdate repeat the same
                    // pair written earlier in the line.
                    msg = msg + dt.Rows[i]["ftransid"].ToString().Substring(0, 2) + ",";
                    msg = msg + Convert.ToDateTime(dt.Rows[i]["fdate"].ToString()).ToString("yy-MM-dd") + ",";
                    msg = msg + dt.Rows[i]["ftransid"].ToString() + ",";//单据编号
                    msg = msg + "1" + ",";
                    msg = msg + "1" + ",";
                    msg = msg + "1" + ",";
                    msg = msg + "1" + ",";
                    msg = msg + "1" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "1" + ",";
                    msg = msg + "1" + ",";
                    msg = msg + "1" + ",";
                    msg = msg + "0" + @",";//往来类型 48 
                    msg = msg + "\"" + MideVelParm.gs_ac_u8_id + "\",";//帐套号
                    msg = msg + "\"" + MideVelParm.SubBranchName + "\",";//核算单位
                    // The year comes from parsing VoucherDate, so a VoucherDate that
                    // Convert.ToDateTime cannot parse throws here.
                    msg = msg + Convert.ToDateTime(MideVelParm.VoucherDate).ToString("yyyy") + ",";//会计年度
                    // The null-conditional guards only a null reference; a DBNull cell writes an
                    // empty field.
                    msg = msg + dt.Rows[i]["fperiod"]?.ToString() + ",";//会计期间
                    msg = msg + "1" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "0" + ",";
                    msg = msg + "" + ",";
                    // The line number is the row's position in the whole table plus one, not its
                    // position within the voucher: the third row writes 3 here and again as the
                    // second line number.
                    msg = msg + (i + 1).ToString() + ",";//行号
                    msg = msg + "" + ",";
                    msg = msg + ".00" + @",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "\"" + dt.Rows[i]["fobjname1"].ToString() + "\"" + ",";//客商
                    msg = msg + "" + @",";
                    msg = msg + "" + @",";
                    msg = msg + "" + @",";
                    msg = msg + "\"" + dt.Rows[i]["fobjname4"].ToString() + "\"" + ",";//摘要
                    msg = msg + "0" + @",";
                    msg = msg + "0" + @",";
                    msg = msg + "0" + @",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "0" + @",";
                    msg = msg + "0" + @",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + "" + ",";
                    msg = msg + (i + 1).ToString() + ",";//行号2
                    // With the first InterfaceType the line ends with the id and a trailing comma;
                    // otherwise seven more fields follow and the line ends on .00 without a comma.
                    if (MideVelParm.InterfaceType == "用友通普及版10.2")
                    {
                        msg = msg + MideVelParm.gs_ac_u8_id + @",";//项目ID
                    }
                    else
                    {
                        msg = msg + MideVelParm.gs_ac_u8_id + @",";//凭证模板
                        msg = msg + "" + ",";//项目代码
                        msg = msg + "" + ",";//单价
                        msg = msg + "" + ",";//对方科目
                        msg = msg + "" + ",";//项目名称
                        msg = msg + "" + ",";//部门编码
                        msg = msg + "0" + @",";//自定义项8
                        msg = msg + ".00";//外币金额
                    }

                    // Every row is appended; no summary text is filtered here.
                    sb.Append("\r\n");
                    sb.Append(msg);
                }
            }

            // The three parts are joined as they are, so FilePath needs its trailing separator.
            string filename = MideVelParm.FilePath + MideVelParm.FileName + MideVelParm.FileType;//生成文件名
            byte[] buffer = Encoding.Default.GetBytes(sb.ToString().Trim());
            // FileMode.Create overwrites an existing file, and it is opened only after the loop
            // finishes.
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
