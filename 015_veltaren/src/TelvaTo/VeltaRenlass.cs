/*
 * Holds the behaviour shared by every scale driver: configuration paths and texts, INI reading and
 * writing of the scale list, row filtering for each scale, file writers, process and ping helpers,
 * and result recording. The constructor calls the virtual IniDefaultStr, so each subclass sets its
 * paths before any other member is used. The default scale list lives in DefaultIpFile as a CONFIG
 * section with DEVICENUM, plus numbered sections with IP, PORT, NAME, MEMO, SUP, CLS, CHOOSE and
 * DEPT keys. Drivers may override the list methods to use another layout. Transfer results are
 * merged per IP into the static Km_BalanceParm.ListBalanceResult.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using veltaren.Model;

namespace veltaren.TelvaTo
{
    public abstract class VeltaRenlass
    {
        /// <summary>
        /// Collects every message passed to ErrCollention for the life of the object, unless
        /// IniDefaultStr replaces the list.
        /// </summary>
        public List<string> Err = new List<string>();
        public string Messages { get; set; }

        /// <summary>
        /// 传输秤的结果
        /// </summary>
        public RespBalanceResult BalanceResult { get; set; }

        /// <summary>
        /// IP地址的配置文件（.ini文件）
        /// </summary>
        public String DefaultIpFile
        {
            get;
            set;
        }

        /// <summary>
        /// 存储IP地址的总文件(存储所有的秤IP 文件)
        /// </summary>
        public String AllIpFile
        {
            get;
            set;
        }

        /// <summary>
        /// 传秤文件名
        /// </summary>
        public String DefaultPlu
        {
            get;
            set;
        }

        /// <summary>
        /// 默认功能介绍
        /// </summary>
        public String DefaultMemo { get; set; }

        /// <summary>
        /// 默认使用文档
        /// </summary>
        public String DefaultNotes { get; set; }


        /// <summary>
        /// 保存IP等相关信息写到配置文件.ini中.
        /// </summary>
        public String IpIniStr { get; set; }

        /// <summary>
        /// 是否显示ini配置文件
        /// </summary>
        public bool ShowIniFile { get; set; }

        /// <summary>
        /// Written as the template scale's port when GetIpByIniFile creates a missing file. Nothing
        /// in this class sets it.
        /// </summary>
        public string DefaultPort { get; set; }

        public VeltaRenlass()
        {
            // This is a virtual call from the constructor, so an override runs before the subclass
            // constructor body. It must not depend on state that body sets.
            IniDefaultStr();
        }

        /// <summary>
        /// 获取IP列表
        /// </summary>
        /// <returns></returns>
        public virtual List<IPModle> GetIpByIniFile()
        {
            Km_IniFile Km_file = new Km_IniFile();
            List<IPModle> ListIpMod = new List<IPModle>();
            string BalanceName = "";

            // The scale type comes from the runtime class's public static BalanceType field. A
            // class without that field gets an empty list and a log entry.
            var fieldInfo = this.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).Where((a) => a.Name == "BalanceType");
            if (fieldInfo != null && fieldInfo.Count() > 0)
            {
                BalanceName = fieldInfo.First().GetValue(null).ToString();
            }

            if (string.IsNullOrEmpty(BalanceName))
            {
                Km_Log.WriteLog("GetIpByIniFile 异常: 无法解析秤类型", "");
                return ListIpMod;
            }

            if (!File.Exists(DefaultIpFile))
            {
                Km_file.WriteStringByFile(DefaultIpFile, "CONFIG", "DEVICENUM", "1");
                Km_file.WriteStringByFile(DefaultIpFile, "1", "IP", "127.0.0.1");
                Km_file.WriteStringByFile(DefaultIpFile, "1", "PORT", DefaultPort);
                Km_file.WriteStringByFile(DefaultIpFile, "1", "NAME", "1号称");
                Km_file.WriteStringByFile(DefaultIpFile, "1", "MEMO", "水果秤");
                Km_file.WriteStringByFile(DefaultIpFile, "1", "SUP", "");
                Km_file.WriteStringByFile(DefaultIpFile, "1", "CLS", "");
                Km_file.WriteStringByFile(DefaultIpFile, "1", "CHOOSE", "1");
                Km_file.WriteStringByFile(DefaultIpFile, "1", "DEPT", "");
            }

            // DEVICENUM bounds the loop, so sections numbered above it are ignored. A missing key
            // reads as "0" and yields an empty list.
            int intIpLen = Km_ConverHelper.ToInt(Km_file.ReadStringByFile(DefaultIpFile, "CONFIG", "DEVICENUM", "0"));
            if (intIpLen == 0) //如果门店查询不到IP，则返回
            {
                return ListIpMod;
            }

            for (int i = 1; i <= intIpLen; i++)
            {
                string strIpAddress = Km_file.ReadStringByFile(DefaultIpFile, i.ToString(), "IP", "");
                // Sections with a blank IP are skipped without ending the loop, so the list can be
                // shorter than DEVICENUM.
                if (strIpAddress != "")
                {
                    IPModle modIp = new IPModle();
                    modIp.IPAddress = strIpAddress;

                    // Only an explicit "1" or a missing key selects the scale. Any other value
                    // becomes "0".
                    if (Km_file.ReadStringByFile(DefaultIpFile, i.ToString(), "CHOOSE", "1") == "1")
                    {
                        modIp.IsChoose = "1";
                    }
                    else
                    {
                        modIp.IsChoose = "0";
                    }

                    modIp.Port = Km_file.ReadStringByFile(DefaultIpFile, i.ToString(), "PORT", "");
                    modIp.BalanceName = Km_file.ReadStringByFile(DefaultIpFile, i.ToString(), "NAME", "");
                    // Keeps the part of BalanceType before '*'. With no '*', IndexOf returns -1
                    // and Substring throws.
                    modIp.BalanceType = BalanceName.Substring(0, BalanceName.IndexOf("*"));
                    modIp.SupNo = Km_file.ReadStringByFile(DefaultIpFile, i.ToString(), "SUP", "");
                    modIp.ClassNo = Km_file.ReadStringByFile(DefaultIpFile, i.ToString(), "CLS", "");
                    modIp.Memo = Km_file.ReadStringByFile(DefaultIpFile, i.ToString(), "MEMO", "");
                    modIp.DeptNo = Km_file.ReadStringByFile(DefaultIpFile, i.ToString(), "DEPT", "");
                    ListIpMod.Add(modIp);
                }
            }
            return ListIpMod;
        }

        public virtual void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list deletes the file, so the next read seeds the one-scale template
            // again.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(DefaultIpFile);
                return;
            }

            Km_IniFile km_ini = new Km_IniFile(DefaultIpFile);
            // Sections above the new count, left from an earlier and longer list, stay in the file
            // but are ignored because reads stop at DEVICENUM.
            km_ini.WriteString("CONFIG", "DEVICENUM", ipLIst.Count.ToString());

            // Sections are numbered from 1 while the list is zero-based, hence ipLIst[i - 1].
            for (int i = 1; i <= ipLIst.Count; i++)
            {
                IPModle modIp = ipLIst[i - 1];
                km_ini.WriteString(i.ToString(), "IP", modIp.IPAddress);
                km_ini.WriteString(i.ToString(), "PORT", modIp.Port);
                km_ini.WriteString(i.ToString(), "NAME", modIp.BalanceName);
                km_ini.WriteString(i.ToString(), "MEMO", modIp.Memo);
                km_ini.WriteString(i.ToString(), "SUP", modIp.SupNo);
                km_ini.WriteString(i.ToString(), "CLS", modIp.ClassNo);
                km_ini.WriteString(i.ToString(), "CHOOSE", modIp.IsChoose);
                km_ini.WriteString(i.ToString(), "DEPT", modIp.DeptNo);
            }
        }


        /// <summary>
        /// 设置秤类型默认选项
        /// </summary>
        public virtual void IniDefaultStr()
        {
            // The reset leaves DefaultPort unchanged.
            this.Messages = "";
            this.Err = new List<string>();
            this.DefaultIpFile = "";
            this.AllIpFile = "";
            this.DefaultPlu = "";
            this.DefaultMemo = "";
            this.DefaultNotes = "";
            this.IpIniStr = "";
            this.ShowIniFile = false;
        }

        /// <summary>
        /// 传输信息到所有条码秤
        /// </summary>
        /// <param name="dt">传秤的数据Table</param>
        /// <returns>0传输失败 1传输成功</returns>
        public virtual int Balance_Trans(DataTable dt)
        {
            // The default transfer does nothing and reports success. Drivers override it.
            return 1;
        }

        /// <summary>
        /// 把DataTable写入文件
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="savafile"></param>
        /// <returns></returns>
        public bool DatatableToCSVFile(DataTable dt, string savafile, ref string err)
        {
            // Any existing file is removed first because the stream below opens with CreateNew,
            // which fails if the file exists.
            if (File.Exists(savafile))
            {
                File.Delete(savafile);
            }
            StringBuilder sb = new StringBuilder();

            int i = 0;
            try
            {
                StreamWriter writer = new StreamWriter(new FileStream(savafile, FileMode.CreateNew), Encoding.Default);
                // Rows are written in column order with no header, with values as they are and no
                // quoting, in Encoding.Default.
                foreach (DataRow dr in dt.Rows)
                {
                    sb.Remove(0, sb.Length);
                    for (i = 0; i <= dt.Columns.Count - 1; i++)
                    {
                        sb.Append(dr[i].ToString());
                        sb.Append(",");
                    }
                    // Removes the comma after the last value. A table with no columns makes this
                    // throw, and the catch turns that into false.
                    sb.Remove(sb.Length - 1, 1);//移掉最后一个逗号
                    writer.WriteLine(sb);
                }
                writer.Close();
            }
            catch (Exception ex)
            {
                // Errors are reported through err and a false result instead of being thrown.
                err = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 系统默认编码形式
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="savafile"></param>
        /// <returns></returns>
        public bool Write_DataTabletoTxt(DataTable dt, string savafile, bool round2, ref string err)
        {
            // Builds tab-separated text: a header line of trimmed column names, then one
            // CRLF-terminated line per row. It then overwrites savafile in Encoding.Default.
            // Exceptions are not caught here and err is never set, so any return is true.
            StringBuilder sb = new StringBuilder();

            string hearder = "";   //表头     
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                if (j > 0)
                {
                    hearder += "\t";
                }
                hearder += dt.Columns[j].ColumnName.Trim(); //表列           
            }
            sb.Append(hearder);
            sb.Append("\r\n");
            foreach (DataRow row in dt.Rows)
            {
                string line = "";        //表体
                for (int k = 0; k < dt.Columns.Count; k++)
                {
                    if (k > 0)
                    {
                        line += "\t";
                    }
                    // With round2 set, decimal columns are reparsed from their text and given two
                    // places, so 3.5 becomes "3.50". Other values are trimmed.
                    if (round2 && dt.Columns[k].DataType == Type.GetType("System.Decimal"))  //是否保留2位小数
                    {
                        line += decimal.Parse(row[k].ToString()).ToString("0.00");
                    }
                    else
                    {
                        line += row[k].ToString().Trim();
                    }

                }
                sb.Append(line);
                sb.Append("\r\n");
            }


            //系统默认编码格式生成
            Byte[] byt = Encoding.Default.GetBytes(sb.ToString());
            FileStream fileStream = new FileStream(savafile, FileMode.Create, FileAccess.Write);
            fileStream.Write(byt, 0, byt.Length);
            fileStream.Close();
            return true;
        }

        public static void Writefile(string filename, string str, Exception ex = null)//这个也是对文件操作的
        {
            try
            {
                // Writes Encoding.Default bytes with no byte-order mark. FileMode.Create
                // overwrites any existing file, and failures are shown in a message box.
                Byte[] byt = Encoding.Default.GetBytes(str.ToString());

                using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(byt, 0, byt.Length);
                    fs.Close();
                }
            }
            catch (Exception ex1)
            {
                System.Windows.Forms.MessageBox.Show("生成文件异常:" + ex1.Message + "\r\n请尝试以管理员身份运行！");
            }
        }

        public static void WritefileUnicode(string filename, string str, Exception ex = null)//这个也是对文件操作的
        {
            try
            {
                // Writes UTF-16 with a byte-order mark. Failures are shown to the user in a
                // message box rather than thrown.
                StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.GetEncoding("utf-16"));
                sw.Write(str);
                sw.Flush();
                sw.Close();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("生成文件异常:" + e.Message + "\r\n请尝试以管理员身份运行！");
            }
        }

        /// <summary>
        /// 方式二：UTF-8编码生成保存
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="str"></param>
        /// <param name="ex"></param>
        public static void Writefile2(string filename, string str, Exception ex = null)//这个也是对文件操作的
        {
            try
            {
                // UTF8.GetBytes adds no byte-order mark, so the file is UTF-8 without a BOM.
                Byte[] byt = Encoding.UTF8.GetBytes(str.ToString());
                FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                fs.Write(byt, 0, byt.Length);
                fs.Close();
            }
            catch (Exception ex1)
            {
                System.Windows.Forms.MessageBox.Show("生成文件异常:" + ex1.Message + "\r\n请尝试以管理员身份运行！");
            }
        }

        /// <summary>
        /// 执行exe文件
        /// </summary>
        /// <param name="exePath"></param>
        /// <param name="windowstyle">运行exe时窗口运行方式(min 最小化 ,max 最大化 ,hidden 隐藏)</param>
        /// <param name="displaywin">为true时不创建窗口</param>
        public static int RunExeByProcess(string exePath, string argument = "", string windowstyle = "", bool displaywin = false, bool isWaitForExit = false)
        {
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = exePath;
            proc.StartInfo.Arguments = argument;

            // Shell execution must be off for standard input and output to be redirected.
            proc.StartInfo.UseShellExecute = false;
            if (displaywin)
            {
                proc.StartInfo.CreateNoWindow = true;
            }
            // Standard output is redirected. When waiting, it is drained asynchronously and
            // standard input is closed, so the child cannot block on either pipe.
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardInput = true;

            if (windowstyle != "")
            {
                if (windowstyle == "min")
                    proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized;
                else if (windowstyle == "max")
                    proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized;
                else
                    proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            }

            proc.Start();

            proc.StandardInput.AutoFlush = true;

            if (isWaitForExit)
            {
                proc.BeginOutputReadLine();
                proc.StandardInput.Close();
                // Waits at most 300000 ms, which is five minutes. The method returns 1 whether the
                // process exited, timed out or was not waited for.
                proc.WaitForExit(300000);     //如果外部程序一直运行不结束,那么返回。
            }
            return 1;
        }

        /// <summary>
        /// 商品分类的筛选方法(Km_Code2条码秤重写)
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public virtual DataRow[] ItemClsFilter(DataTable dt, string filter)
        {
            string nwclass = "";
            // With AutoCls "1" each class code matches as a prefix, otherwise exactly. For "01,02"
            // the first form gives " (item_clsno like '01%') or (item_clsno like '02%')" and the
            // second gives "item_clsno in ('01','02')". Single quotes are doubled for the
            // DataTable expression syntax.
            if (!string.IsNullOrWhiteSpace(filter) && filter.Trim() != string.Empty) //如果不为空对进行过滤
            {
                string[] arrList = filter.Split(',');
                if (Km_BalanceParm.AutoCls == "1") //分类自动递减
                {
                    nwclass = "";
                    foreach (string strClsno in arrList)
                    {
                        if (!string.IsNullOrEmpty(strClsno))
                            nwclass += " (item_clsno like '" + strClsno.Replace("'", "''") + "%') or";
                    }
                    if (nwclass.EndsWith("or"))
                    {
                        nwclass = nwclass.Substring(0, nwclass.Length - 2);
                    }
                }
                else
                {
                    nwclass = "";
                    foreach (string strClsno in arrList)
                    {
                        if (!string.IsNullOrEmpty(strClsno))
                            nwclass += "'" + strClsno.Replace("'", "''") + "',";
                    }
                    if (nwclass.EndsWith(","))
                    {
                        nwclass = nwclass.TrimEnd(',');
                    }
                    nwclass = "item_clsno in (" + nwclass + ")";
                }
            }
            else
            {
                // A blank filter selects every row.
                nwclass = "1=1"; //不过滤
            }
            return dt.Select(nwclass);
        }

        /// <summary>
        /// 供应商的筛选方法(Km_Code2条码秤重写)
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public virtual DataRow[] SupNoFilter(DataTable dt, string filter)
        {
            // Builds " sup_no in ('A','B')" from "A,B", doubling quotes. Empty items between
            // commas are dropped.
            if (!string.IsNullOrWhiteSpace(filter) && filter.Trim() != string.Empty) //如果不为空对进行过滤
            {
                string[] arrList = filter.Split(',');

                string nWSupno = "";
                foreach (string strSupNo in arrList)
                {
                    if (!string.IsNullOrEmpty(strSupNo))
                        nWSupno += "'" + strSupNo.Replace("'", "''") + "',";
                }
                if (nWSupno.EndsWith(","))
                {
                    nWSupno = nWSupno.TrimEnd(',');
                }
                filter = " sup_no in (" + nWSupno + ")";
            }
            else
            {
                filter = "1=1"; //不过滤
            }
            return dt.Select(filter);
        }

        /// <summary>
        /// 记录异常信息到日志
        /// </summary>
        /// <param name="msg">记录的信息</param>
        public virtual void ErrCollention(string msg)
        {
            // Adds msg to Err but logs the Messages property, so callers set Messages first to get
            // the text into the log.
            Err.Add(msg);
            Km_Log.WriteLog(this.Messages, "");
        }

        /// <summary>
        /// 记录传输过程信息到日志
        /// </summary>
        /// <param name="result">记录的信息</param>
        public virtual void ListBalanceResult(RespBalanceResult result)
        {
            // Without a shared result list, nothing is recorded or logged.
            if (Km_BalanceParm.ListBalanceResult == null)
            {
                return;
            }
            
            string ip = result?.Ip??"".ToString();
            // Results are keyed by IP. An existing entry is updated in place with status, message,
            // item count and port; otherwise this result object itself is appended.
            int Inx = Km_BalanceParm.ListBalanceResult.FindIndex(q => q.Ip.Equals(ip));

            if (Inx >= 0)
            {
                Km_BalanceParm.ListBalanceResult[Inx].Status = result.Status;
                Km_BalanceParm.ListBalanceResult[Inx].Message = result.Message;
                Km_BalanceParm.ListBalanceResult[Inx].ItemCount = result.ItemCount;
                Km_BalanceParm.ListBalanceResult[Inx].Port = result.Port;
            }
            else
            {
                Km_BalanceParm.ListBalanceResult.Add(result);
            }
              
            Km_Log.WriteLog(this.Messages, "");
        }

        /// <summary>
        /// 将商品导出到指定条码秤
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public virtual bool Balance_Exp(System.Data.DataTable dt, IPModle mode = null)
        {
            return true;
        }

        public virtual System.Data.DataRow[] GetFilterRows(DataTable dt, IPModle model)
        {
            if (model == null)
            {
                // No scale model means no filtering.
                return dt.Select("1=1");
            }

            string nwWhere = "";

            // Supplier filtering takes precedence when BalanceBySup is "1" and the scale has
            // suppliers, and the class list is then ignored. Blank or whitespace-only items are
            // dropped here, unlike in ItemClsFilter.
            if (Km_BalanceParm.BalanceBySup == "1" && !string.IsNullOrWhiteSpace(model.SupNo))
            {
                string[] arrList = model.SupNo.Split(',');
                foreach (string strSupno in arrList)
                {
                    if (!string.IsNullOrWhiteSpace(strSupno))
                    {
                        nwWhere += "'" + strSupno.Replace("'", "''") + "',";
                    }
                }
                if (nwWhere.EndsWith(","))
                {
                    nwWhere = nwWhere.TrimEnd(',');
                }
                nwWhere = " sup_no in (" + nwWhere + ") ";
            }
            else if (!string.IsNullOrWhiteSpace(model.ClassNo))
            {

                string[] arrList = model.ClassNo.Split(',');

                // Same prefix-or-exact class rule as in ItemClsFilter.
                if (Km_BalanceParm.AutoCls == "1")
                {
                    foreach (string strClsno in arrList)
                    {
                        if (!string.IsNullOrWhiteSpace(strClsno))
                        {
                            nwWhere += " (item_clsno like '" + strClsno.Replace("'", "''") + "%') or";
                        }
                    }
                    if (nwWhere.EndsWith("or"))
                    {
                        nwWhere = nwWhere.Substring(0, nwWhere.Length - 2);
                    }
                }
                else
                {
                    foreach (string strClsno in arrList)
                    {
                        if (!string.IsNullOrWhiteSpace(strClsno))
                        {
                            nwWhere += "'" + strClsno.Replace("'", "''") + "',";
                        }
                    }
                    if (nwWhere.EndsWith(","))
                    {
                        nwWhere = nwWhere.TrimEnd(',');
                    }
                    nwWhere = " item_clsno in (" + nwWhere + ") ";
                }
            }
            else
            {
                nwWhere = "1=1"; //不过滤
            }

            // The department list is ANDed on only when the table has a dept_no column. For SupNo
            // "S1" and DeptNo "10,20" the expression is "( sup_no in ('S1') ) and dept_no in
            // ('10','20') ".
            if (!string.IsNullOrWhiteSpace(model.DeptNo) && dt.Columns.Contains("dept_no"))
            {
                //上传的大中部
                string classStr = "";
                string[] arrDeptList = model.DeptNo.Split(',');
                foreach (string strClsno in arrDeptList)
                {
                    if (!string.IsNullOrWhiteSpace(strClsno))
                    {
                        classStr += "'" + strClsno.Replace("'", "''") + "',";
                    }
                }
                if (classStr.EndsWith(","))
                {
                    classStr = classStr.TrimEnd(',');
                }
                classStr = " and dept_no in (" + classStr + ") ";
                nwWhere = "(" + nwWhere + ")" + classStr;

            }
            return dt.Select(nwWhere);
        }

        public static string ReadFile(string filename)
        {
            StringBuilder sb = new StringBuilder();
            StreamReader sr = new StreamReader(filename);//创建流
            while (!sr.EndOfStream)
            {
                // Lines are joined with their line breaks removed, so two lines "a" and "b" read
                // back as "ab".
                sb.Append(sr.ReadLine());//读取每行信息
            }
            sr.Close();//关闭流
            return sb.ToString();//输出文本信息
        }

        public bool PingIp(string strIP)
        {
            Ping Sping = new Ping();
            bool sflag = false;  //用来记录是否正常连通   
            try
            {
                // Waits up to 1000 ms. Any exception, such as from an unresolvable host, also
                // yields false.
                PingReply Reply = Sping.Send(strIP, 1000);//指定机IP，1000指定超时毫秒数，根据这2参数来ping   
                if (Reply.Status == IPStatus.Success)
                {
                    sflag = true;
                }
            }
            catch (Exception ex)
            {
                sflag = false;
            }
            return sflag;
        }

        public virtual void GetIPMemo(IPModle ipMod)
        {
            Km_IniFile km_ini = new Km_IniFile(Km_BalanceParm.IniFileName);
            // Reads the settings for each IP from the main INI, in the section named by
            // BalanceType, with keys formed from the IP plus SUP, CLS, memo and DEPT. SetIPMemo
            // writes the same keys.
            ipMod.SupNo = km_ini.ReadString(ipMod.BalanceType, ipMod.IPAddress + "SUP", "");
            ipMod.ClassNo = km_ini.ReadString(ipMod.BalanceType, ipMod.IPAddress + "CLS", "");
            ipMod.Memo = km_ini.ReadString(ipMod.BalanceType, ipMod.IPAddress + "memo", "");
            ipMod.DeptNo = km_ini.ReadString(ipMod.BalanceType, ipMod.IPAddress + "DEPT", "");
        }

        public virtual void SetIPMemo(IPModle ipMod)
        {
            Km_IniFile km_ini = new Km_IniFile(Km_BalanceParm.IniFileName);

            km_ini.WriteString(ipMod.BalanceType, ipMod.IPAddress + "SUP", ipMod.SupNo);
            km_ini.WriteString(ipMod.BalanceType, ipMod.IPAddress + "CLS", ipMod.ClassNo);
            //备注(默认打印第一段)
            km_ini.WriteString(ipMod.BalanceType, ipMod.IPAddress + "memo", ipMod.Memo);
            //大中部
            km_ini.WriteString(ipMod.BalanceType, ipMod.IPAddress + "DEPT", ipMod.DeptNo);
        }
    }
}
