/*
 * Loads, edits and saves a tab-separated file that sets, one row per item, how each field of an
 * export line is written: its type, whether it is output, its order, width, default value,
 * decimals, separator, fill character and alignment. When the form loads, the combo columns get
 * their key/display lists first. Rows then come from export_balance_set.txt or, if that file is
 * missing, from a built-in default set. Saving writes a header of column names and then one
 * tab-joined line per grid row. Loading and saving both rebuild Km_BalanceParm.DefalutSetValue as
 * item-code/default-value pairs, so readers of that list see what the grid last loaded or saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace veltaren
{
    public partial class Km_BalanceForm_Page3 : Form
    {
        //数据显示项字典表
        public static List<DataDisplayValue> lstItemType;
        /// <summary>
        /// These lists are static, so all instances of the form share them, and each
        /// IniDataGridView call replaces them. Each entry pairs a stored key (strKey) with the text
        /// shown in the grid (strDisplay).
        /// </summary>
        public static List<DataDisplayValue> lstBranchNo;
        public static List<DataDisplayValue> lstAlignMode;
        public static List<DataDisplayValue> lstSplitChar;
        public static List<DataDisplayValue> lstFillChar;
        public DataTable pgae3_dgv;
        /// <summary>
        /// This is built from the current working directory when the type is first used, not from
        /// the program's location. If the process changes directory earlier, a different file is
        /// read and written.
        /// </summary>
        private static string IniFileName = System.Environment.CurrentDirectory + "\\export_balance_set.txt";
        public int dgv_rows;

        public Km_BalanceForm_Page3()
        {
            InitializeComponent();
            // InitializeComponent adds no rows and AllowUserToAddRows is false, so this is 0 here.
            // It is not updated later when rows are loaded.
            dgv_rows = dgv_set.Rows.Count;    
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveData();
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            IniDefaultData();
        }

        public bool SaveData()
        {
            // WriteTXT overwrites the file and has no return value, so this result is true
            // whenever no exception is thrown.
            WriteTXT(dgv_set, IniFileName);
            return true;
        }

        private void IniDataGridView()
        {
            // Resetting here matters: the file branch below only appends pairs, and IniDefaultData
            // also appends without clearing.
            Km_BalanceParm.DefalutSetValue = new List<DataDisplayValue>();
            lstItemType = new List<DataDisplayValue>();
            lstItemType.Add(new DataDisplayValue("0", "字符"));
            lstItemType.Add(new DataDisplayValue("1", "数值"));
            // The data source and member names must be set before rows are added. Cells hold keys
            // such as "0" or "1", and the grid shows the matching strDisplay text.
            item_type.DataSource = lstItemType;
            item_type.ValueMember = "strKey";
            item_type.DisplayMember = "strDisplay";

            lstAlignMode = new List<DataDisplayValue>();
            lstAlignMode.Add(new DataDisplayValue("0", "居中"));
            lstAlignMode.Add(new DataDisplayValue("1", "左对齐"));
            lstAlignMode.Add(new DataDisplayValue("2", "右对齐"));
            align_mode.DataSource = lstAlignMode;
            align_mode.ValueMember = "strKey";
            align_mode.DisplayMember = "strDisplay";

            lstSplitChar = new List<DataDisplayValue>();
            lstSplitChar.Add(new DataDisplayValue("1", "<无>"));
            lstSplitChar.Add(new DataDisplayValue("2", "空格"));
            lstSplitChar.Add(new DataDisplayValue("3", ","));
            lstSplitChar.Add(new DataDisplayValue("4", "TAB"));
            // The entry whose key is a single space and whose display is empty stands for "not
            // set". The default rows use " " for split_char and fill_char, and WriteTXT keeps a
            // lone space untrimmed so the value can still be matched on reload.
            lstSplitChar.Add(new DataDisplayValue(" ", ""));
            split_char.DataSource = lstSplitChar;
            split_char.ValueMember = "strKey";
            split_char.DisplayMember = "strDisplay";

            lstFillChar = new List<DataDisplayValue>();
            lstFillChar.Add(new DataDisplayValue("1", "<无>"));
            lstFillChar.Add(new DataDisplayValue("2", "空格"));
            lstFillChar.Add(new DataDisplayValue("3", "0"));
            lstFillChar.Add(new DataDisplayValue(" ", ""));
            fill_char.DataSource = lstFillChar;
            fill_char.ValueMember = "strKey";
            fill_char.DisplayMember = "strDisplay";

            StreamReader tr;
            string[] results;
            if (File.Exists(IniFileName))
            {
                dgv_set.Rows.Clear();
                tr = new StreamReader(IniFileName, Encoding.Default);
                // The first line is the header of column names that WriteTXT writes, so it is read
                // and discarded.
                string Line = tr.ReadLine();
                while (true)
                {
                    Line = tr.ReadLine();
                    // ReadLine returns null at end of file, so the loop ends there or at the first
                    // blank line. Any lines after a blank line are ignored.
                    if (String.IsNullOrEmpty(Line)) break;
                    // The grid is cleared before reading, so the file's rows replace any already
                    // shown.
                    int row = dgv_set.Rows.Add();
                    results = Line.Split('\t');
                    for (int i = 0; i < results.Length; i++)
                    {                        
                        // Values are placed by position, so the file's column order must match the
                        // grid's column order. WriteTXT gives this by writing columns in index
                        // order. A line with more fields than the 16 columns would index past the
                        // last cell and throw.
                        dgv_set.Rows[row].Cells[i].Value = results[i];
                        if (i == results.Length - 1)
                        {
                            // This runs once per row, after the last field is set. A line with
                            // fewer fields than the default_value column's position would leave
                            // that cell null, and ToString would then throw.
                            Km_BalanceParm.DefalutSetValue.Add(new DataDisplayValue(dgv_set.Rows[row].Cells["item_code"].Value.ToString().Trim(), dgv_set.Rows[row].Cells["default_value"].Value.ToString().Trim()));
                        }
                    }

                }
                tr.Close(); 
            }
            else {
                IniDefaultData();
            }

        }

        //恢复默认数据格式
        public void IniDefaultData() {
            string strYear = "";
            // The selector is fixed to "ZY", so the check below picks the first default set.
            strYear = "ZY";
            strYear = strYear.ToUpper().Trim();
            dgv_set.Rows.Clear();

            // Wrapping the code in slashes makes the match whole-token. "/ZY/" is found at index
            // 0, but a code such as "Z" would look for "/Z/" and not match inside "/ZY/" or
            // "/ZY9/".
            if ("/ZY/PRO/PFW/WX/ADV9/ADV/ZY9/TOU/ES11/ES10/HB/CX9/CZ11/DWCX9/ADV10/BLD/BALANCETOOLDIR:XLS/YD01/".IndexOf("/" + strYear + "/") >= 0)
            {
                IniBalanceSet("flow_id", "流水号", "1", 4, "", "1", 1, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("item_name", "商品名称", "0", 36, "", "1", 2, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("id", "商品称内码", "0", 6, "", "1", 3, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("item_no", "商品店内码", "0", 10, "", "1", 4, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("bartype", "条码类型", "0", 2, "12", "1", 5, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("sale_price", "单价", "1", 8, "", "1", 6, "0", 2, " ", " ", "2", "", "", "", "");
                IniBalanceSet("spec_price", "特价", "1", 8, "", "1", 7, "0", 2, " ", " ", "2", "", "", "", "");
                IniBalanceSet("unit", "称重单位", "0", 1, "4", "1", 8, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("partno", "部门号", "0", 2, "22", "1", 9, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("tare", "皮重", "1", 6, "", "1", 10, "1", 3, " ", " ", "2", "", "", "", "");
                IniBalanceSet("valid_days", "保质期", "1", 3, "0", "1", 11, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("packtype", "包装类型", "0", 1, "0", "1", 12, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("packweight", "包装重量", "0", 6, "0", "1", 13, "1", 3, " ", " ", "2", "", "", "", "");
                IniBalanceSet("packerror", "包装误差", "0", 2, "5", "1", 14, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("weighing", "称重标识", "0", 1, "1", "0", 15, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other1", "其它1", "0", 3, "0", "1", 16, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other2", "其它2", "0", 3, "0", "1", 17, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("account", "会计信息", "0", 10, "0", "1", 18, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other3", "其它3", "0", 3, "0", "1", 19, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other4", "其它4", "0", 3, "0", "1", 20, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other5", "其它5", "0", 2, "0", "1", 21, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other6", "其它6", "0", 4, "", "0", 22, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other7", "其它7", "0", 4, "", "0", 23, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other8", "其它8", "0", 4, "", "0", 24, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("vip_price", "会员价", "1", 8, "0", "1", 25, "0", 2, " ", " ", "2", "", "", "", "");
            }
            // This set has the same items as the first but in a different row order and with
            // renumbered output_order values. For example, partno gets order 8 instead of 9.
            if (strYear == "STD" || strYear == "MNP") {              
                IniBalanceSet("flow_id", "流水号", "1", 4, "", "1", 1, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("partno", "部门号", "0", 2, "22", "1", 8, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("id", "商品称内码", "0", 6, "", "1", 3, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("item_no", "商品店内码", "0", 10, "", "1", 4, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("weighing", "称重标识", "0", 1, "1", "0", 14, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("valid_days", "保质期", "1", 3, "0", "1", 10, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("sale_price", "单价", "1", 8, "", "1", 6, "0", 2, " ", " ", "2", "", "", "", "");
                IniBalanceSet("item_name", "商品名称", "0", 36, "", "1", 2, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("bartype", "条码类型", "0", 2, "12", "1", 5, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("unit", "称重单位", "0", 1, "4", "1", 7, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("tare", "皮重", "1", 6, "", "1", 9, "1", 3, " ", " ", "2", "", "", "", "");
                IniBalanceSet("packtype", "包装类型", "0", 1, "0", "1", 11, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("packweight", "包装重量", "0", 6, "0", "1", 12, "1", 3, " ", " ", "2", "", "", "", "");
                IniBalanceSet("packerror", "包装误差", "0", 2, "5", "1", 13, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("account", "会计信息", "0", 10, "0", "1", 17, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other1", "其它1", "0", 3, "0", "1", 15, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other2", "其它2", "0", 3, "0", "1", 16, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other3", "其它3", "0", 3, "0", "1", 18, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other4", "其它4", "0", 3, "0", "1", 19, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other5", "其它5", "0", 2, "0", "1", 20, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other6", "其它6", "0", 4, "", "0", 21, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other7", "其它7", "0", 4, "", "0", 22, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("other8", "其它8", "0", 4, "", "0", 23, "0", 0, " ", " ", "2", "", "", "", "");
                IniBalanceSet("vip_price", "会员价", "1", 8, "0", "1", 24, "0", 2, " ", " ", "2", "", "", "", "");
            }
            // Appends one pair per default row. When called from btnDefault_Click, the list is not
            // reset first, so these pairs are added after any pairs already there.
            foreach (DataGridViewRow row in dgv_set.Rows)
            {
                Km_BalanceParm.DefalutSetValue.Add(new DataDisplayValue(row.Cells["item_code"].Value.ToString().Trim(), row.Cells["default_value"].Value.ToString().Trim()));
            }
        }

        //写导出文本格式命令档案
        public void WriteTXT(DataGridView dgv, string txtName) {
            // The list is rebuilt from the rows being written, so after a save it matches the file
            // contents.
            Km_BalanceParm.DefalutSetValue = new List<DataDisplayValue>();
            StringBuilder sb = new StringBuilder();  
            //写列名   
            string str_h = "";  
            for (int x = 0; x < dgv.Columns.Count; x++)  
            {   
                if (x > 0) {   
                      str_h += "\t";   
                }  
                // The header uses column Name values, not HeaderText. IniDataGridView skips this
                // header by position and does not read the names.
                str_h += dgv.Columns[x].Name.Trim(); 
            }
            sb.Append(str_h); 
            sb.Append("\n");  

            //写内容   
            foreach (DataGridViewRow r in dgv.Rows)  
            {   
                string str_c = "";    
                //写信息   
                for (int x = 0; x < dgv.Columns.Count; x++)   
                {    
                    if (x > 0) {   
                        str_c += "\t";  
                    }  
                    if (r.Cells[x].Value==null) {
                        // Null cells become empty fields, so the field count stays the same as the
                        // column count.
                        str_c += "" ?? "";
                    } 
                    else {
                        // A cell that is exactly one space is kept as " " rather than trimmed to
                        // empty, so the blank split and fill keys survive a save and reload.
                        // Numeric cells set by IniBalanceSet, which are stored as long, are
                        // written with ToString.
                        str_c += r.Cells[x].Value.ToString() == " " ? " " : r.Cells[x].Value.ToString().Trim();   
                    }
                }  
                sb.Append(str_c);  
                sb.Append("\n");
                // This expects item_code and default_value to be non-null in every row; otherwise
                // ToString throws and the file is not written.
                Km_BalanceParm.DefalutSetValue.Add(new DataDisplayValue(r.Cells["item_code"].Value.ToString().Trim(), r.Cells["default_value"].Value.ToString().Trim()));
            }  
            //需要注意文件的编码要与读取的编码一致，否则会出现乱码  
            byte[] newBytes= Encoding.Default.GetBytes(sb.ToString().Trim());

            // FileMode.Create replaces any existing file. Lines are separated by "\n" only.
            FileStream fs2 = new FileStream(txtName, FileMode.Create, FileAccess.Write);  
            fs2.Write(newBytes, 0, newBytes.Length);    
            fs2.Close();  
     
        }

        /// <summary>
        /// Cells are filled by column name, so the parameter order does not need to match the
        /// grid's column order. Width, order and decimal places go in as long values; the other
        /// fields go in as strings.
        /// </summary>
        private void IniBalanceSet(string as_item_code, string as_item_name, string as_item_type, long al_output_len, string as_default_value, string as_output_yesno, long al_output_order, string as_output_radix_point, long al_output_dec_place, string as_split_char, string as_fill_char, string as_align_mode, string as_other1, string as_other2, string as_other3, string as_com_branch)
        {
            int row = dgv_set.Rows.Add();
            dgv_set.Rows[row].Cells["item_code"].Value = as_item_code;
            dgv_set.Rows[row].Cells["item_name"].Value = as_item_name;
            dgv_set.Rows[row].Cells["output_len"].Value = al_output_len;
            dgv_set.Rows[row].Cells["default_value"].Value = as_default_value;
            // "1" and "0" match the TrueValue and FalseValue set on the check-box column, so the
            // box shows as checked or unchecked.
            dgv_set.Rows[row].Cells["output_yesno"].Value = as_output_yesno;
            dgv_set.Rows[row].Cells["output_order"].Value = al_output_order;
            dgv_set.Rows[row].Cells["output_radix_point"].Value = as_output_radix_point;
            dgv_set.Rows[row].Cells["output_dec_place"].Value = al_output_dec_place;
            dgv_set.Rows[row].Cells["item_type"].Value = as_item_type;
            dgv_set.Rows[row].Cells["split_char"].Value = as_split_char;
            dgv_set.Rows[row].Cells["fill_char"].Value = as_fill_char;
            dgv_set.Rows[row].Cells["other1"].Value = as_other1;
            dgv_set.Rows[row].Cells["other2"].Value = as_other2;
            dgv_set.Rows[row].Cells["other3"].Value = as_other3;
            dgv_set.Rows[row].Cells["align_mode"].Value = as_align_mode;
        }
        private void button1_Click(object sender, EventArgs e)
        {
            IniDataGridView();
        }

        private void Km_BalanceForm_Page3_Load(object sender, EventArgs e)
        {
            // The grid is filled on Load, after the constructor has run InitializeComponent, so
            // the column objects that IniDataGridView binds already exist.
            IniDataGridView();
        }
    }
}
