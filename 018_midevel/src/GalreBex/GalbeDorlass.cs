/*
 * Base class for finance-interface exporters that turn a grid of voucher lines into an interface
 * file. CreateGridView and CreateDGVColumn reshape a DataGridView to a fixed 40-column voucher
 * layout. GetDgvToTable reads the rows back into a string DataTable. ExportFile writes that table
 * in the format named by MideVelParm.FileType, handing it to the TXT, CSV, XLS or XLSX writer, or
 * to the DBF path after ConverTypeColoum. The writers read shared static settings in MideVelParm
 * (path, file name, file type) and the instance fields headflag, xlstablename and clo, and
 * ExportFile may rewrite MideVelParm.FileName and SheetType first. Subclasses override Export,
 * CreateGridView, GetDgvToTable and SetParam, and static helpers start or check external
 * processes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Kingdee.BOS.WebApi.Client;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using OfficeOpenXml;
using System.Diagnostics;
using midevel.EasImport;

namespace midevel.GalreBex
{
    /// <summary>
    /// 财务接口基类
    /// </summary>
    public abstract class GalbeDorlass
    {
        /// <summary>
        /// VBA代码模笨
        /// </summary>
        public string str_memo = "";
        /// <summary>
        /// 文件第一行是否是标题行
        /// </summary>
        public string headflag = "1";
        /// <summary>
        /// Excel导出SheetName
        /// </summary>
        public string xlstablename = "导出数据";
        /// <summary>
        /// 列项
        /// </summary>
        public string[] str_name;
        /// <summary>
        /// 列名
        /// </summary>
        public string[] str_ini;
        /// <summary>
        /// 列说明
        /// </summary>
        public string[] str_Desc;
        /// <summary>
        /// 类型的最大长度
        /// </summary>
        public string[,] clo = new string[,] {
            {"fdate",        "DateTime"   ,    "" },             //制单日期
			{"fperiod",      "Decimal"   ,     "" },			    //会计期间
			{"fgroup",       "String"     ,    "4"},			    //凭证类型
		    {"fnum",         "Decimal"    ,    "" },			    //凭证编号
			{"fentryid",     "Decimal"   ,     "" },             //分类帐分录序时顺序号
		    {"fexp",         "String"    ,    "40"},			    //摘要
			{"facctid",      "String"     ,    "15"},            //科目代码
			{"fclsname1",    "String"     ,    "20"},            //辅助核算项目类别1代码
			{"fobjid1",      "String"     ,    "10"},            //核算对象代码1
			{"fobjname1",    "String"     ,    "40"},            //核算对象名称1
			{"fclsname2",    "String"     ,    "20"},            //辅助核算项目类别2代码
			{"fobjid2",      "String"     ,    "10"},            //核算对象代码2
			{"fobjname2",    "String"     ,    "20"},            //核算对象名称2
			{"fclsname3",    "String"     ,    "20"},            //辅助核算项目类别3代码
			{"fobjid3",      "String"     ,    "10"},            //核算对象代码3
			{"fobjname3",    "String"     ,    "20"},            //核算对象名称3
			{"fclsname4",    "String"     ,    "20"},            //辅助核算项目类别4代码
			{"fobjid4",      "String"     ,    "10"},            //核算对象代码4
			{"fobjname4",    "String"     ,    "20"},            //核算对象名称4
			{"ftransid",     "String"     ,    "10"},
			{"fcyid",        "String"     ,    "3"},             //币别代码
			{"fexchrate",    "Decimal"    ,    "" },			    //汇率
			{"fdc",          "String"     ,    "1"},			    //借贷方向
			{"ffcyamt",      "Decimal"    ,    "" },             //原币金额
			{"fqty",         "Decimal"    ,    "" },             //财务数量
			{"fprice",       "Decimal"    ,    "" },             //财务单价
			{"fdebit",       "Decimal"    ,    "" },             //借方金额
			{"fcredit",      "Decimal"   ,     "" },             //贷方金额
			{"fsettlcode",   "String"     ,    "8"},             //结算方式
			{"fsettleno",    "String"     ,    "8"},             //票据号
			{"fprepare",     "String"     ,    "8"},             //制单
			{"fpay",         "String"     ,    "8"},             //业务员
			{"fcash",        "String"     ,    "8"},             //出纳
			{"fposter",      "String"     ,    "8"},             //过账
			{"fchecker",     "String"     ,    "8"},             //审核
			{"fattchment",   "Decimal"    ,    "" },             //附加凭证张数
			{"fposted",      "Decimal"    ,    "" },             //记账标识
			{"fmodule",      "String"     ,    "2"},             //模块标识
			{"fdeleted",     "Decimal"    ,    "" },             //废弃凭证标识
			{"fserialno",    "Decimal"   ,     "" }              //系列号
        };
        /// <summary>
        /// 关闭提示   true:不显示
        /// </summary>
        public bool msgnoshow = false;

        /// <summary>
        /// 数据导出
        /// </summary>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public virtual bool Export(System.Windows.Forms.DataGridView dgv)
        {
            // The base export does nothing and reports failure; each interface subclass supplies
            // its own export.
            return false;
        }
        public virtual bool CreateGridView(ref System.Windows.Forms.DataGridView dgv)
        {
            string[] Str_Column;
            // These 40 names follow the same order as the rows of clo, and ConverTypeColoum pairs
            // columns with clo by position, so the two lists must stay in step.
            Str_Column = new string[40] {"fdate",//0
			                             "fperiod",//1
			                             "fgroup",//2
			                             "fnum",//3
			                             "fentryid",//4
			                             "fexp",//5
			                             "facctid",//6
			                             "fclsname1",//7
			                             "fobjid1",//8
			                             "fobjname1",//9
			                             "fclsname2",//10
			                             "fobjid2",//11
			                             "fobjname2",//12
			                             "fclsname3",//13
			                             "fobjid3",//14
			                             "fobjname3",//15
			                             "fclsname4",//16
			                             "fobjid4",//17
			                             "fobjname4",//18
			                             "ftransid",//19
			                             "fcyid",//20
			                             "fexchrate",//21
			                             "fdc",//22
			                             "ffcyamt",//23
			                             "fqty",//24
			                             "fprice",//25
			                             "fdebit",//26
			                             "fcredit",//27
			                             "fsettlcode",//28
			                             "fsettleno",//29
			                             "fprepare",//30
			                             "fpay",//31
			                             "fcash",//32
			                             "fposter",//33
			                             "fchecker",//34
			                             "fattchment",//35
			                             "fposted",//36
			                             "fmodule",//37
			                             "fdeleted",//38
			                             "fserialno"//39
			                              };
            CreateDGVColumn(ref dgv, Str_Column);
            // Returns false whether or not the columns were added.
            return false;
        }


        /// <summary>
        /// 创建导出DataTable
        /// </summary>
        /// <param name="tablename">DataTable名称</param>
        /// <param name="columns">DataTable列</param>
        /// <returns>返回DataTable</returns>
        public DataTable CreateDT(string tablename, string[,] columns)
        {
            // Builds untyped (string) columns from the first entry of each row of the 2D array and
            // ignores the other entries; passing clo gives 40 columns, fdate to fserialno.
            DataTable dt = new DataTable(tablename);
            for (int i = 0; i < columns.GetLength(0); i++)
            {
                dt.Columns.Add(columns[i, 0].ToString().Trim());
            }
            return dt;
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="dt">数据</param>
        /// <returns></returns>
        public bool ExportFile(DataTable dt)
        {
            long result = -1;
            // For three named interface types, or any DBF export, the file name is replaced by the
            // sheet type plus the current time; for example SheetType "ItemSale" at 14:05:09
            // becomes "LS140509".
            if (MideVelParm.InterfaceType == "金蝶EAS 8.2.0" || MideVelParm.InterfaceType == "金蝶KIS迷你版V10.0" || MideVelParm.InterfaceType == "金蝶KIS标准版V8.0" || MideVelParm.FileType == ".DBF")
            {
                if (MideVelParm.SheetType == "ItemSale")
                {
                    MideVelParm.SheetType = "LS";
                }
                MideVelParm.FileName = MideVelParm.SheetType + DateTime.Now.ToString("HHmmss");
            }
            // The parts are joined with no separator, so FilePath must end with one; FilePath
            // "C:\exp\", FileName "LS140509" and FileType ".DBF" give "C:\exp\LS140509.dbf".
            string filename = MideVelParm.FilePath + MideVelParm.FileName + MideVelParm.FileType.ToLower();
            try
            {
                switch (MideVelParm.FileType)
                {
                    // The DBF path converts the column types with clo first, names the table after
                    // the file, and then counts the export as done when the file exists, whatever
                    // fillData returned.
                    case ".DBF":
                        DataTable dt1 = ConverTypeColoum(dt);
                        dt1.TableName = MideVelParm.FileName;
                        DbfExportHelper backup = new DbfExportHelper(MideVelParm.FilePath);
                        backup.CreateNewTable(dt1);
                        result = backup.fillData(dt1);
                        if (System.IO.File.Exists(filename))
                        { result = 1; }
                        break;
                    case ".TXT":
                        WriteTXT(dt);
                        if (System.IO.File.Exists(filename))
                        { result = 1; }
                        break;
                    case ".XLS":
                        DataToExcel(dt, filename);
                        if (System.IO.File.Exists(filename))
                        { result = 1; }
                        break;
                    case ".XLSX":
                        DataToExcelX(dt, filename);
                        if (System.IO.File.Exists(filename))
                        { result = 1; }
                        break;
                    // CSV success depends only on the writer leaving err empty, not on the file
                    // existing.
                    case ".CSV":
                        string err = "";
                        DatatableToCSVFile(dt, filename, ref err);
                        if (err.Length > 0)
                        { result = -1; }
                        else
                        { result = 1; }
                        break;
                    // ".WKS" leaves result at -1, so it is reported as a failure; any other
                    // unlisted type is reported as success without writing a file.
                    case ".WKS":
                        break;
                    default:
                        result = 1;
                        break;
                }

                // Only result 1 counts as success; the message box shows in both cases.
                if (result == 1)
                {
                    MessageBox.Show("接口文件名为：" + filename + "\n\n接口文件生成成功！", "提示信息");
                    return true;
                }
                else
                {
                    MessageBox.Show("接口文件生成失败！", "提示信息");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An exception from any writer is reported in a message box and turned into false
                // rather than passed on.
                MessageBox.Show("生成文件异常：" + ex.Message, "提示信息");
                return false;
            }
        }

        /// <summary>
        /// GridView数据转DataTable数据
        /// </summary>
        /// <param name="dgv">DataGridView对象</param>
        /// <returns>DataTable对象</returns>
        public virtual DataTable GetDgvToTable(DataGridView dgv)
        {
            // The flow_no and project_type columns are left out, so later grid columns move to
            // lower positions in the table.
            DataTable dt = new DataTable();
            int j = 0;
            for (int i = 0; i < dgv.Columns.Count; i++)
            {
                if (dgv.Columns[i].Name.ToString() != "flow_no" && dgv.Columns[i].Name.ToString() != "project_type")
                {
                    DataColumn dc = new DataColumn(dgv.Columns[i].Name.ToString());
                    dt.Columns.Add(dc);
                }
            }
            // The loop stops one row short, so the grid's last row is never copied.
            for (int x = 0; x < dgv.Rows.Count - 1; x++)
            {
                // For the two named interface types, lines with zero debit and zero credit are
                // skipped; a null cell converts to zero here.
                if ((MideVelParm.InterfaceType == "金蝶云星空" || MideVelParm.InterfaceType == "金蝶K3Cloud") && Convert.ToDecimal(dgv.Rows[x].Cells["fdebit"].Value) == 0 && Convert.ToDecimal(dgv.Rows[x].Cells["fcredit"].Value) == 0)
                { }
                else
                {
                    DataRow dr = dt.NewRow();
                    // j counts only copied columns, so it stays aligned with the table columns
                    // while i walks all grid columns.
                    j = 0;
                    for (int i = 0; i < dgv.Columns.Count; i++)
                    {
                        if (dgv.Columns[i].Name.ToString() != "flow_no" && dgv.Columns[i].Name.ToString() != "project_type")
                        {
                            // Every value is stored as text; a null cell becomes an empty string.
                            dr[j] = Convert.ToString(dgv.Rows[x].Cells[i].Value);
                            j++;
                        }
                    }
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }

        /// <summary>
        /// 写入文本文件
        /// </summary>
        /// <param name="dt"></param>
        public void WriteTXT(DataTable dt)
        {
            StringBuilder sb = new StringBuilder();

            string column = "";
            // The header line is the trimmed column names joined by tabs.
            for (int I = 0; I < dt.Columns.Count; I++)
            {
                if (I > 0) column += "\t";
                column += dt.Columns[I].ColumnName.Trim();
            }
            sb.Append(column);
            sb.Append("\r\n");//列间换行

            foreach (DataRow row in dt.Rows)
            {
                // Each data line starts with a space and every later field is preceded by a tab
                // and a space; values A and B give " A\t B".
                string rowitem = " ";
                for (int J = 0; J < dt.Columns.Count; J++)
                {
                    if (J > 0) rowitem += "\t ";
                    rowitem += row[J].ToString().Trim();
                }
                sb.Append(rowitem);
                sb.Append("\r\n");//行间换行             
            }

            // Trim removes the final line break before the text is encoded in the system default
            // code page.
            byte[] data = Encoding.Default.GetBytes(sb.ToString().Trim());
            // This path uses FileType as given, while ExportFile checks for the lower-cased
            // extension; FileMode.Create overwrites an existing file.
            FileStream fs = new FileStream(MideVelParm.FilePath + MideVelParm.FileName + MideVelParm.FileType, FileMode.Create, FileAccess.Write);
            fs.Write(data, 0, data.Length);
            fs.Close();
        }



        /// <summary>
        /// datatable转成CSV文件
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="savafile"></param>
        public void DatatableToCSVFile(System.Data.DataTable dt, string savafile, ref string err)
        {
            //生成CSV文件
            if (File.Exists(savafile))
            {
                // The old file is deleted because the stream below opens with FileMode.CreateNew,
                // which fails if the file exists.
                File.Delete(savafile);
            }
            StringBuilder strTitle = new StringBuilder();//标题
            StringBuilder strLine = new StringBuilder();//每行数据
            int i = 0;

            try
            {
                // The file is written in the GB2312 code page.
                StreamWriter sw = new StreamWriter(new FileStream(savafile, FileMode.CreateNew), Encoding.GetEncoding("GB2312"));
                //写标题
                i = 0;
                for (; i <= dt.Columns.Count - 1; i++)
                {
                    strTitle.Append(dt.Columns[i].ColumnName);
                    strTitle.Append(",");
                }
                // Drops the trailing comma; with no columns the builder is empty, Remove throws,
                // and the catch reports the error through err.
                strTitle.Remove(strTitle.Length - 1, 1);
                sw.WriteLine(strTitle);
                //写内容
                foreach (System.Data.DataRow row in dt.Rows)
                {
                    strLine.Remove(0, strLine.Length);
                    i = 0;
                    for (; i <= dt.Columns.Count - 1; i++)
                    {
                        // Each value is written after a tab character and joined with commas;
                        // values 1001 and 5.00 give "\t1001,\t5.00".
                        strLine.Append('\t' + row[i].ToString());
                        strLine.Append(",");
                    }
                    strLine.Remove(strLine.Length - 1, 1);
                    sw.WriteLine(strLine);
                }
                sw.Close();

            }
            catch (Exception ex)
            {
                // The caller treats any non-empty err as failure.
                err = ex.Message;
            }
        }

        /// <summary>
        /// 数据表导出为Excel
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="sfile"></param>
        public void DataToExcel(DataTable dt, string sfile)
        {
            HSSFWorkbook wk = new HSSFWorkbook();
            ISheet sheet = wk.CreateSheet(xlstablename);
            // Header cell style: centred, with a font height of 260 in NPOI's twentieths of a
            // point, that is 13 points.
            HSSFCellStyle style = (HSSFCellStyle)wk.CreateCellStyle();
            style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            IFont font = wk.CreateFont();
            font.FontHeight = 260;
            style.SetFont(font);
            HSSFCellStyle styletime = (HSSFCellStyle)wk.CreateCellStyle();
            styletime.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            using (FileStream sf = new FileStream(sfile, FileMode.Create))
            {
                // Headers are written only when headflag is "1", and the data rows then start one
                // row lower.
                if (headflag == "1")
                {
                    IRow dr = sheet.CreateRow(0);
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        ICell cell = dr.CreateCell(j);
                        cell.SetCellValue(dt.Columns[j].ColumnName.Trim());
                        // Width is in 1/256 of a character, so 20 * 128 gives about ten
                        // characters.
                        sheet.SetColumnWidth(j, 20 * 128);
                        cell.CellStyle = style;
                    }
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IRow dr = headflag == "1" ? sheet.CreateRow(i + 1) : sheet.CreateRow(i);
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        // Blank or whitespace-only values get no cell at all; the rest are stored
                        // as trimmed text.
                        if (dt.Rows[i][j].ToString().Trim() != "")
                        {
                            ICell cell = dr.CreateCell(j);
                            cell.SetCellValue(dt.Rows[i][j].ToString().Trim());
                            cell.CellStyle = styletime;
                        }
                    }
                }
                wk.Write(sf);
            }
        }

        /// <summary>
        /// 数据表导出为Excel
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="sfile"></param>
        public void DataToExcelX(DataTable dt, string sfile)
        {
            // An existing file is deleted first, so EPPlus starts a new workbook. No
            // header row is written and xlstablename is not used.
            if (File.Exists(sfile))
            {
                File.Delete(sfile);
            }
            // EPPlus cells are 1-based, hence r and co start at 1.
            var package = new ExcelPackage(new FileInfo(sfile));
            var worksheet = package.Workbook.Worksheets.Add("Sheet1");

            int r = 1;
            int co = 1;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    // The raw DataTable value is assigned, so its type carries into the sheet
                    // rather than being turned into text.
                    worksheet.Cells[r, co].Value = dt.Rows[i][j];
                    co++;
                }
                r++;
                co = 1;
            }
            package.Save();
        }

        /// <summary>
        /// 将gridview添加column
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="column"></param>
        public void CreateDGVColumn(ref DataGridView dgv, string[] column)
        {
            int k = 0;
            int clcount = dgv.Columns.Count;
            for (int i = 0; i < clcount; i++)
            {
                // A column is kept when its name occurs in this pipe-delimited list, as a whole
                // name or as part of one; IndexOf returns -1 for any other name, so that column is
                // removed.
                if (("|flow_no|fperiod|fgroup|fnum|fexp|facctid|fdebit|fcredit|project_type".IndexOf(dgv.Columns[i].Name)) <= 0)
                {
                    dgv.Columns.RemoveAt(i);
                    // After a removal the scan restarts from 0, because the indexes shift. i is set
                    // to -1 so the i++ brings it back to 0.
                    i = -1; clcount = dgv.Columns.Count;
                }
            }

            // List columns the grid lacks are added hidden, so the grid always holds the full
            // layout while showing only the kept columns.
            for (int i = 0; i < column.Length; i++)
            {
                // k is the position just after the previous list column, so a missing column is
                // inserted in list order and the index never exceeds Count.
                if (i > 0) k = dgv.Columns[column[i - 1]].Index + 1;
                if (!dgv.Columns.Contains(column[i]))
                {
                    DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                    col.HeaderText = column[i];
                    col.Name = column[i];
                    col.Visible = false;
                    dgv.Columns.Insert(k, col);
                }
            }
        }



        /// <summary>
        /// 创建Dbf文件
        /// </summary>
        /// <param name="dt"></param>
        public void WriteDbfFile(DataTable dt)
        {
            // The file is opened with FileMode.Create, so an existing file is replaced.
            DbfFile file = new DbfFile(Encoding.Default);
            /*指定打开路径，不存在则创建*/
            file.Open(Path.Combine(MideVelParm.FilePath, MideVelParm.FileName + MideVelParm.FileType.ToLower()), FileMode.Create);

            string columnname;
            foreach (DataColumn dc in dt.Columns)
            {
                // With headflag "1" the column names are the upper-cased DataTable names;
                // otherwise they come from the first data row's values.
                if (headflag == "1")
                {
                    columnname = dc.ColumnName.ToUpper();
                }
                else
                {
                    columnname = dt.Rows[0][dc.ColumnName].ToString().ToUpper();
                }
                switch (dc.DataType.Name)
                {
                    case "Double":
                    case "Float":
                    case "Decimal":
                        // Floating and decimal columns become numeric fields 15 wide with 2
                        // decimals, and integer types become 15-wide integer fields.
                        file.Header.AddColumn(new DbfColumn(columnname, DbfColumn.DbfColumnType.Number, 15, 2));
                        break;
                    case "Int16":
                    case "Int32":
                    case "Int64":
                    case "Int":
                        file.Header.AddColumn(new DbfColumn(columnname, DbfColumn.DbfColumnType.Integer, 15, 0));
                        break;
                    case "String":
                        // Character width comes from the column's MaxLength, which
                        // ConverTypeColoum sets from clo.
                        file.Header.AddColumn(new DbfColumn(columnname, DbfColumn.DbfColumnType.Character, dc.MaxLength, 0));
                        break;
                    case "DateTime":
                    case "Date":
                        file.Header.AddColumn(new DbfColumn(columnname, DbfColumn.DbfColumnType.Date));
                        break;
                    case "Boolean":
                        break;
                    default:
                        file.Header.AddColumn(new DbfColumn(columnname, DbfColumn.DbfColumnType.Character, dc.MaxLength, 0));
                        break;
                }
            }

            /*写数据*/
            DbfRecord rec = new DbfRecord(file.Header);
            rec.AllowDecimalTruncate = true;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // When headflag is "0" the first row supplied the column names, so it is not
                // written as data.
                if (!(headflag == "0" && i == 0))//如果有标题行
                {
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        // The same record object is reused for every row, and each field is set
                        // from the trimmed text of the value.
                        rec[j] = Convert.ToString(dt.Rows[i][j]).Trim();
                    }
                    file.Write(rec, true);
                }
            }
            file.Close();
        }

        /// <summary>
        /// 转换数据列类型
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataTable ConverTypeColoum(DataTable dt)
        {
            //没有设置类型则无需替换
            if (clo == null) { return dt; }

            // Clone copies the schema without rows, so the types can be changed before any data
            // goes in.
            DataTable newdt = dt.Clone();
            if (newdt != null)
            {
                for (int i = 0; i < clo.GetLength(0); i++)
                {
                    // Columns are paired with clo by position, and a column is retyped only when
                    // its name matches exactly; dt needs at least as many columns as clo has rows.
                    if (newdt.Columns[i].ColumnName == clo[i, 0])
                    {
                        // The type comes from the "System." prefix, so "Decimal" resolves to
                        // System.Decimal and String columns get their length cap from the third
                        // entry, such as 40 for fexp.
                        newdt.Columns[i].DataType = Type.GetType("System." + clo[i, 1].Trim());
                        if (clo[i, 1].Trim() == "String")
                        {
                            newdt.Columns[i].MaxLength = Convert.ToInt32(clo[i, 2]);
                        }
                    }
                }
                foreach (DataRow row in dt.Rows)
                {
                    DataRow newrow = newdt.NewRow();
                    // Values are converted by clo's type even when the column name did not match
                    // and the column kept its original type.
                    for (int i = 0; i < clo.GetLength(0); i++)
                    {
                        if (clo[i, 1].Trim() == "DateTime")
                        {
                            // Dates are formatted as yyyy-MM-dd, which drops the time.
                            newrow[i] = Convert.ToDateTime(row[i]).ToString("yyyy-MM-dd");
                        }
                        else if (clo[i, 1].Trim() == "String")
                        {
                            // Text is trimmed and cut to the clo length, so a 45-character summary
                            // keeps its first 40 characters.
                            if (Convert.ToString(row[i]).Trim().Length > Convert.ToInt32(clo[i, 2]))
                            {
                                newrow[i] = Convert.ToString(row[i]).Trim().Substring(0, Convert.ToInt32(clo[i, 2]));
                            }
                            else
                            {
                                newrow[i] = Convert.ToString(row[i]).Trim();
                            }
                        }
                        else if (clo[i, 1].Trim() == "Decimal")
                        {
                            // A blank numeric value is written back as "0" in the source row too,
                            // and then converted.
                            if (row[i].ToString().Trim() == "") { row[i] = "0"; }
                            newrow[i] = Convert.ToDecimal(row[i]);
                        }
                        else if (clo[i, 1].Trim() == "Int32")
                        {
                            if (row[i].ToString().Trim() == "") { row[i] = "0"; }
                            newrow[i] = Convert.ToInt32(row[i]);
                        }
                        else if (clo[i, 1].Trim() == "Int64")
                        {
                            if (row[i].ToString().Trim() == "") { row[i] = "0"; }
                            newrow[i] = Convert.ToInt64(row[i]);
                        }
                        else
                        {
                            newrow[i] = Convert.ToString(row[i]).Trim();
                        }
                    }
                    newdt.Rows.Add(newrow);
                }
            }
            return newdt;
        }


        /// <summary>
        /// 调用.exe
        /// </summary>
        /// <param name="exePath">文件路径</param>
        /// <param name="argument">参数</param>
        /// <param name="windowstyle"></param>
        /// <param name="displaywin"></param>
        /// <param name="isWaitForExit"></param>
        /// <returns>1:进程已启动</returns>
        public static int RunExeByProcess(string exePath, string argument = "", string windowstyle = "", bool displaywin = false, bool isWaitForExit = false)
        {
            // Starts an external program with redirected input and output, optionally waiting for
            // it to end.
            Process proc = new Process();
            //设置要启动的应用程序
            proc.StartInfo.FileName = exePath;
            //是否使用操作系统shell启动
            proc.StartInfo.UseShellExecute = false;
            //输出信息
            if (displaywin == true)
            {
                // Passing displaywin as true is what sets CreateNoWindow.
                proc.StartInfo.CreateNoWindow = true;
            }
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardInput = true;
            //传入参数
            proc.StartInfo.Arguments = argument;
            // "min" and "max" pick those window styles, any other non-empty value hides the
            // window, and an empty string keeps the default.
            if (windowstyle != "")
            {
                if (windowstyle == "min")
                {
                    proc.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                }
                else if (windowstyle == "max")
                {
                    proc.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
                }
                else
                {
                    proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                }
            }
            //启动
            proc.Start();
            // Output is read asynchronously with no handler attached to this local process, so the
            // lines are read and not kept.
            proc.BeginOutputReadLine();

            // Input is redirected, so AutoFlush sends each write immediately. The method always
            // returns 1 and waits only when isWaitForExit is true.
            proc.StandardInput.AutoFlush = true;
            if (isWaitForExit)
            {
                proc.WaitForExit();
            }

            //返回1：进程被启动；
            return 1;

        }


        /// <summary>
        /// 检查进程是否已启动
        /// </summary>
        /// <param name="proceename"></param>
        /// <param name="processkill"></param>
        /// <returns></returns>
        public static bool CheckProcess(string proceename, bool processkill = false)
        {
            // GetProcessesByName expects the process name without the ".exe" extension.
            Process[] processes = Process.GetProcessesByName(proceename);
            if (processes.Length == 0)
            {
                return false;
            }
            else//已经启动
            {
                // When asked, every matching process is killed, and any failure to kill one is
                // ignored.
                if (processkill)
                {
                    foreach (Process p in processes)
                    {
                        try
                        {
                            p.Kill();
                        }
                        catch
                        {
                        }
                    }
                }
                // Returns true whenever a match was found, even if the processes were just killed.
                return true;
            }
        }
        public virtual void SetParam()
        {
            // The default only tells the user the interface does not support this; subclasses
            // override it.
            MessageBox.Show("接口为实现此功能！", "提示信息");
        }
    }
}
