/*
 * Turns voucher lines into a comma-separated import file, or saves them to the database instead.
 * Export converts the grid with the inherited GetDgvToTable and passes the table to
 * Interface_File_uf, which checks MideVelParm.Conect_Yongy first. With "YES" it sends the rows to
 * MideVelDao.UpadteToDatabase and stops. With any other value it builds one header line plus one
 * line per row and writes them to the path made from MideVelParm.FilePath, FileName and FileType.
 * Project-type names looked up through MideVelDao decide which rows get department and supplier
 * codes, and every outcome is reported in a message box.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Linq;

namespace midevel.GalreBex
{
    /// <summary>
    ///用友V8 
    /// </summary>
    
    public class YongYou_V8 : GalbeDorlass
    {
        /// <summary>
        /// Display text and class name joined by '*'; the part after the asterisk matches this
        /// class's name.
        /// </summary>
        public static string FinanceType = "用友V8*YongYou_V8";
        
        /// <summary>
        /// 导出接口文件
        /// </summary>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public override bool Export(DataGridView dgv)
        {
            // The result of Interface_File_uf is discarded, so Export reports true even when the
            // database save or the file write fails; the user only sees the message box.
            Interface_File_uf(GetDgvToTable(dgv));
            return true;
        }


        /// <summary>
        /// 生成接口文件，或将接口数据保存到数据库
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public  bool Interface_File_uf(DataTable dt)
        {
            // Only the exact string "YES" switches to database mode; in that mode no file is
            // written and the method returns from inside this block.
            if(MideVelParm.Conect_Yongy=="YES")
            {
                string msg= MideVelDao.UpadteToDatabase(dt);
                
                // UpadteToDatabase signals success with a blank message; any other text is shown
                // as the failure reason and false is returned.
                if (msg.Trim() != "")
                {
                    MessageBox.Show("接口文件生成失败！"+msg, "提示信息");
                    return false;
                }
                MessageBox.Show("接口成功保存到数据库！", "提示信息");
                return true;

            }
            
            StringBuilder b_header = new StringBuilder();
            string s = "";
            string d = "";
            string sz_failencode_filepath;
            byte[] failbinary;

            // The first line is fixed: quoted markers, the branch code, a company name and today's
            // date, followed by the F1 to F89 captions, some pairs sharing one quoted cell such as
            // F1 and F2; the data lines below emit their fields in that F-number order.
            b_header.Append("\"凭证输出\",\"V800\",\"" + MideVelParm.SubBranch + "\",\"示例软件有限公司\",\"" + System.DateTime.Now.ToString("yyyy-MM-dd") + "\",\"" + "F1日期" + "F2类别" +
                "\",\"" + "F3凭证号" + "F4附单据数" + "\",\"" + "F5摘要" + "F6科目编码" + "\",\"" + "F7借方" + "F8贷方" + "\",\"" + "F9数量" + "F10外币" + "\",\"" + "F11汇率" + "\",\"" + "F12制单人" + "\",\"" + "F13结算方式" + "\",\"" + "F14票号" + "\",\"" + "F15发生日期" + "\",\"" + "F16部门编码" + "\",\"" + "F17个人编码" + "\",\"" + "F18客户编码" +
                "\",\"" + "F19供应商编码" + "\",\"" + "F20业务员" + "\",\"" + "F21项目编码" + "\",\"" + "F22自定义项1" + "\",\"" + "F23自定义项2" + "\",\"" + "F24自由项1" + "\",\"" + "F25自由项2" + "\",\"" + "F26自由项3" +
                "\",\"" + "F27自由项4" + "\",\"" + "F28自由项5" + "\",\"" + "F29自由项6" + "\",\"" + "F30自由项7" + "\",\"" + "F31自由项8" + "\",\"" + "F32自由项9" + "\",\"" + "F33自由项10" + "\",\"" + "F34外部系统标识" +
                "\",\"" + "F35业务类型" + "\",\"" + "F36单据类型" + "\",\"" + "F37单据日期" + "\",\"" + "F38单据号" + "\",\"" + "F39凭证是否可改" + "\",\"" + "F40分录是否可增删" + "\",\"" + "F41合计金额是否保值" + "\",\"" + "F42数值是否可改" +
                "\",\"" + "F43科目是否可改" + "\",\"" + "F44受控科目" + "\",\"" + "F45往来是否可改" + "\",\"" + "F46部门是否可改" + "\",\"" + "F47项目是否可改" + "\",\"" + "F48往来项是否必输" + "\",\"" + "F49账套号" + "\",\"" + "F50核算单位" +
                "\",\"" + "F51会计年度" + "\",\"" + "F52会计期间" + "\",\"" + "F53类别顺序号" + "\",\"" + "F54凭证号" + "\",\"" + "F55审核人" + "\",\"" + "F56记账人" + "\",\"" + "F57是否记账" + "\",\"" + "F58出纳人" +
                "\",\"" + "F59行号" + "\",\"" + "F60外币名称" + "\",\"" + "F61单价" + "\",\"" + "F62科目名称" + "\",\"" + "F63部门名称" + "\",\"" + "F64个人名称" + "\",\"" + "F65客户简称" + "\",\"" + "F66供应商简称" +
                "\",\"" + "F67项目名称" + "\",\"" + "F68项目大类编码" + "\",\"" + "F69项目大类名称" + "\",\"" + "F70对方科目" + "\",\"" + "F71银行两清标志" + "\",\"" + "F72往来两清标志" + "\",\"" + "F73银行核销标志" + "\",\"" + "F74外部系统名称" +
                "\",\"" + "F75外部账套号" + "\",\"" + "F76外部会计年度" + "\",\"" + "F77外部会计期间" + "\",\"" + "F78外部制单日期" + "\",\"" + "F79外部系统版本" + "\",\"" + "F80凭证标识" +
                "\",\"" + "F81分录自动编号" + "\",\"" + "F82唯一标识" + "\",\"" + "F83主管签字" + "\",\"" + "F84自由项11" + "\",\"" + "F85自由项12" + "\",\"" + "F86自由项13" + "\",\"" + "F87自由项14" + "\",\"" + "F88自由项15" + "\",\"" + "F89自由项16" +
                "\"");

            // With no rows, the header alone is still written to the file.
            if (dt.Rows.Count > 0)
            {
                String s_headervalue = "";
                string s_cusname = "";  //客户的名称
                String s_suppname = "";  //供应商的名称
                String s_custname1 = "";  //自定义项的名称
                String s_projectname = "";  //项目名称

                // Class names come from protype_voucher of the rows with ProType_id 01 to 04
                // (customer, supplier, custom item and project per the variables' comments); a
                // missing id leaves that name empty. Below, only the supplier and custom-item
                // names are compared, and only against fclsname1.
                DataTable dt_type = MideVelDao.GetProjectTypeList(ref s_headervalue);
                DataRow[] dr_type = dt_type.Select("ProType_id = '" + "01" + "'");
                if (dr_type.ToList<DataRow>().Count > 0)
                {
                    s_cusname = dr_type[0]["protype_voucher"].ToString();
                }
                dr_type = dt_type.Select("ProType_id = '" + "02" + "'");
                if (dr_type.ToList<DataRow>().Count > 0)
                {
                    s_suppname = dr_type[0]["protype_voucher"].ToString();
                }
                dr_type = dt_type.Select("ProType_id = '" + "03" + "'");
                if (dr_type.ToList<DataRow>().Count > 0)
                {
                    s_custname1 = dr_type[0]["protype_voucher"].ToString();
                }
                dr_type = dt_type.Select("ProType_id = '" + "04" + "'");
                if (dr_type.ToList<DataRow>().Count > 0)
                {
                    s_projectname = dr_type[0]["protype_voucher"].ToString();
                }

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //创建写字符
                    s = ""; d = "";


                    // Text fields are wrapped in double quotes, while numbers (attachment count,
                    // debit, credit) and empty fields are written bare; no value is escaped.
                    s += "\"";
                    s += dt.Rows[i]["fdate"].ToString();
                    s += "\",";

                    s += "\"";
                    s += dt.Rows[i]["fgroup"].ToString();
                    s += "\",";

                    // The voucher number is padded to four digits by prefixing zeros and keeping
                    // the last four characters: fnum 7 gives "00007" and then "0007", while fnum
                    // 12345 gives "2345".
                    d = "0000" + dt.Rows[i]["fnum"].ToString();
                    s += "\"";
                    s += d.Substring(d.Length - 4);
                    s += "\",";

                    s += dt.Rows[i]["fattchment"].ToString();
                    s += ",";

                    s += "\"";
                    s += dt.Rows[i]["fexp"].ToString();
                    s += "\",";

                    s += "\"";
                    s += dt.Rows[i]["facctid"].ToString();
                    s += "\",";

                    s += dt.Rows[i]["fdebit"].ToString();
                    s += ",";

                    s += dt.Rows[i]["fcredit"].ToString();
                    s += ",";

                    // Quantity, foreign amount and rate (F9 to F11) are fixed at .00.
                    s += ".00" + ",";

                    s += ".00" + ",";

                    s += ".00" + ",";

                    s += "\"";
                    s += dt.Rows[i]["fprepare"].ToString();
                    s += "\",";

                    s += ",";//结算方式

                    s += ",";//票号

                    s += "\"";
                    s += dt.Rows[i]["ftransid"].ToString();
                    s += "\",";

                    // Department code (F16) takes fobjid1 only when the first auxiliary class
                    // equals the custom-item name; otherwise an empty quoted field is written.
                    if (dt.Rows[i]["fclsname1"].ToString() == s_custname1)
                    {
                        d = dt.Rows[i]["fobjid1"].ToString();
                    }
                    else
                    {
                        d = "";
                    }
                    s += "\"";
                    s += d;
                    s += "\",";

                    s += ","; //个人编码
                    s += ",";//客户编码

                    // Supplier code (F19) takes fobjid1 when fclsname1 is the supplier class name
                    // or the literal 应付帐款; slots 2 and 3 are not looked at.
                    if (dt.Rows[i]["fclsname1"].ToString() == s_suppname || dt.Rows[i]["fclsname1"].ToString() == "应付帐款")
                    {
                        d = dt.Rows[i]["fobjid1"].ToString();
                    }
                    else
                    {
                        d = "";

                    }
                    s += "\"";
                    s += d;
                    s += "\",";//供应商编码

                    s += ",";//业务员
                    s += ",";//项目编码
                    s += ",";//自定义项1
                    s += ",";//自定义项2
                    s += ",";//自由项1
                    s += ",";//自由项2
                    s += ",";//自由项3
                    s += ",";//自由项4
                    s += "0" + ",";//自由项5
                    s += ",";//自由项6
                    s += ".00" + ",";//自由项7
                    s += ",";//自由项8
                    s += ",";//自由项9
                    s += ",";//自由项10
                    s += ",";//外部标识
                    s += ",";//业务类型
                    s += ",";//单据类型
                    s += ",";//单据日期
                    s += ",";//单据号
                    // F39 to F43 and F45 to F47 are written as 1, F44 stays blank, and F48 is 0.
                    s += "1" + ",";//凭证是否可改
                    s += "1" + ",";//凭证是否可以增删
                    s += "1" + ",";//合计是否保值
                    s += "1" + ",";//数值是否可改
                    s += "1" + ",";//科目是否可改
                    s += ",";//受控科目
                    s += "1" + ",";//往来是否可改
                    s += "1" + ",";//部门是否可改
                    s += "1" + ",";//项目是否可改
                    s += "0" + ",";//往来项是否必填

                    // Account set number and accounting unit come from global parameters and are
                    // identical on every line.
                    s += "\"";
                    s += MideVelParm.gs_ac_u8_id;
                    s += "\",";//账套号

                    s += "\"";
                    s += MideVelParm.SubBranchName;
                    s += "\",";//核算单位

                    // The fiscal year comes from the voucher date, not the system clock.
                    s += Convert.ToDateTime(dt.Rows[i]["fdate"]).Year.ToString() + ",";
                    // Period F52 is copied from fperiod; F53 is written as 1 on every line.
                    s += dt.Rows[i]["fperiod"]?.ToString() + ",";
                    s += "1" + ","; //类别顺序号

                    s += ",";//凭证号
                    s += ",";//审核人
                    s += ",";//记账人
                    s += "0" + ",";//是否记账

                    s += ",";//出纳人
                    // The line number counts across the whole table and does not restart per
                    // voucher: the third row gets 3 even if it starts a new voucher. The same
                    // value is repeated as F81 below.
                    s += (i + 1).ToString() + ",";//行号
                    s += ",";//外币名称
                    s += ".00" + ",";//单价
                    s += ",";//科目名称
                    s += ",";//部门名称
                    s += ",";//个人名称
                    s += ",";//客户简称
                    s += "\"";
                    // fobjname1 goes into the supplier short-name column on every row whatever its
                    // class, and fobjname4 goes into the counter-account column.
                    s += dt.Rows[i]["fobjname1"]?.ToString();
                    s += "\",";//供应商简称
                    s += ",";//项目名称
                    s += ",";//项目大类编码
                    s += ",";//项目大类名称
                    s += "\"";
                    s += dt.Rows[i]["fobjname4"]?.ToString();
                    s += "\",";//对方科目
                    s += "0" + ",";//银行两清标志
                    s += "0" + ",";//往来两清标志
                    s += "0" + ",";//银行核销标志
                    s += ",";//外部系统名称
                    s += ",";//外部账套号
                    s += "0" + ",";//外部会计年度
                    s += "0" + ",";//外部会计期间
                    s += ",";//外部制单日期
                    s += ",";//外部系统版本
                    s += ",";//凭证标识
                    s += (i + 1).ToString() + ",";//分录自动编号

                    // The account set number is reused as F82 and written unquoted.
                    s += MideVelParm.gs_ac_u8_id;
                    s += ",";//唯一标识

                    s += ",";//主管签字
                    s += ",";//自由项11
                    s += ",";//自由项12
                    s += ",";//自由项13
                    s += ",";//自由项14
                    s += "0" + ",";//自由项15
                    // F89 closes the line, so it gets no trailing comma.
                    s += ".00" + "";//自由项16


                    // A line break goes before each data line, which keeps the header first and
                    // leaves no break at the end of the text.
                    b_header.Append(Environment.NewLine);
                    b_header.Append(s);

                }

            }

            // The parts are joined without a separator, so FilePath must already end with one.
            sz_failencode_filepath=MideVelParm.FilePath + MideVelParm.FileName + MideVelParm.FileType;
            // Trim strips leading and trailing whitespace from the whole text; the bytes use
            // Encoding.Default, so the file's encoding follows the runtime's default.
            failbinary= Encoding.Default.GetBytes(b_header.ToString().Trim());
            // FileMode.Create overwrites an existing file with the same name.
            System.IO.FileStream filestream = new System.IO.FileStream(sz_failencode_filepath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            filestream.Write(failbinary, 0, failbinary.Length);
            filestream.Close();

            // Success is judged by the file being present at the path after the stream is closed.
            if (System.IO.File.Exists(sz_failencode_filepath))
            {
                MessageBox.Show("接口文件名为：" + sz_failencode_filepath + "\n\n接口文件生成成功！", "提示信息");
                return true;
            }
            MessageBox.Show("接口文件生成失败！", "提示信息");
            return false;
        }
    }
}
