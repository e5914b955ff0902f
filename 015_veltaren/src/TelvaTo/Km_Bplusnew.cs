/*
 * Builds a set of XML task files for networked bPlus scales and hands them to the native
 * MTScaleAPI.dll, then waits for and reports the per-scale results. The scale list is loaded from
 * and saved to INI files under Km_BalanceParm.FileDir, and per-IP supplier, class and department
 * codes are kept in Km_BalanceParm.IniFileName. Balance_Trans is the entry point. It writes
 * Task.xml, then DeviceList.xml and one Command{n}.xml per chosen scale, and calls
 * Balance_Exp_Item to write the Item, ExtraText and PresetDefinition files for that scale. It then
 * starts the task asynchronously and polls QueryTask until the DLL reports completion. The
 * is_bplus* fields let scales that share one item list reuse XML built for the first scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Xml;
using System.Security;
namespace veltaren.TelvaTo
{
    /// <summary>
    /// 电子衡
    /// </summary>
    public class Km_Bplusnew : VeltaRenlass  //从VeltaRenlass 继承
    {

        #region 托利多bPlus(新)

        /// <summary>
        /// 执行传秤任务文件
        /// </summary>
        /// <param name="szTaskID"></param>
        /// <param name="szInputFile"></param>
        /// <param name="szOutputFile"></param>
        /// <param name="bSynch"></param>
        /// <returns></returns>
        [DllImport("MTScaleAPI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ExecuteTaskInFile(string szTaskID, string szInputFile, string szOutputFile, bool bSynch);

        /// <summary>
        /// Returns a pointer to an ANSI string allocated by the DLL. The caller must copy the text
        /// out before handing the pointer back to Free.
        /// </summary>
        [DllImport("MTScaleAPI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr QueryTask(string szInput);

        /// <summary>
        /// Releases a pointer obtained from QueryTask. Balance_Trans calls it right after copying
        /// the string.
        /// </summary>
        [DllImport("MTScaleAPI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void Free(IntPtr p);

        [DllImport("MTScaleAPI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void Release();


        // 托利多bPlus(新)的时时性
        public string is_bplusDef = "";
        /// <summary>
        /// True when every scale gets the same item list. Balance_Exp_Item then builds the XML once
        /// and replays it for later scales. Balance_Trans resets it to true and sets it to false in
        /// item-class mode.
        /// </summary>
        public bool ib_bplussame = true;
        /// <summary>
        /// Cached Item XML body without its closing &lt;/Data&gt;, filled by the first
        /// Balance_Exp_Item call while ib_bplussame is true. An empty value means nothing is cached
        /// yet.
        /// </summary>
        public string is_bplusitem = "";
        /// <summary>
        /// Cached ExtraText XML body, unclosed, stored together with is_bplusitem and is_bplusDef.
        /// </summary>
        public string is_bplusextra = "";

        /// <summary>
        /// 本款秤类型标示
        /// </summary>
        public static string BalanceType = "0105:托利多bPlus(新)*Km_Bplusnew";


        /// <summary>
        /// 
        /// </summary>
        public override void IniDefaultStr()
        {
            // Transscale0105.ini also acts as a gate: GetIpByIniFile reads the scale list only
            // when this file exists.
            this.DefaultIpFile = Km_BalanceParm.FileDir + @"\Transscale0105.ini";// 初始化使用IP文件
            this.AllIpFile = "";// 初始化所有IP文件
            this.DefaultPlu = "";
            this.DefaultMemo = "本款秤支持直接传秤，配置文件 " + this.DefaultIpFile;
            this.DefaultNotes = "确保程序目录下存在Transfereth.dll，设置正确的IP地址即可。";
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override List<IPModle> GetIpByIniFile()
        {
            // When absent, this file is seeded with three sample scale sections, and
            // CONFIG/THREADNUM gives how many numbered sections to read.
            string filePath = Km_BalanceParm.FileDir + @"\address_all0105.ini";
            Km_IniFile km_ini = new Km_IniFile();
            List<IPModle> list = new List<IPModle>();
            IPModle tmpmode;
            if (!File.Exists(filePath))
            {
                km_ini.WriteStringByFile(filePath, "CONFIG", "THREADNUM", "3");
                km_ini.WriteStringByFile(filePath, "1", "IP", "172.30.0.100");
                km_ini.WriteStringByFile(filePath, "1", "PORT", "3001");
                km_ini.WriteStringByFile(filePath, "1", "NAME", "1");
                km_ini.WriteStringByFile(filePath, "1", "MEMO", "fruit scale");
                km_ini.WriteStringByFile(filePath, "2", "IP", "172.30.2.26");
                km_ini.WriteStringByFile(filePath, "2", "PORT", "3001");
                km_ini.WriteStringByFile(filePath, "2", "NAME", "1");
                km_ini.WriteStringByFile(filePath, "2", "MEMO", "sea food");
                km_ini.WriteStringByFile(filePath, "3", "IP", "172.30.3.100");
                km_ini.WriteStringByFile(filePath, "3", "PORT", "3001");
                km_ini.WriteStringByFile(filePath, "3", "NAME", "1");
                km_ini.WriteStringByFile(filePath, "3", "MEMO", "corn scale");
            }
            // The scale list is read from address_all0105.ini, but only when Transscale0105.ini is
            // present. Otherwise an empty list is returned.
            if (File.Exists(this.DefaultIpFile))
            {
                // THREADNUM defaults to "0", so a missing key yields no loop passes and an empty
                // list.
                int ipNum = Km_ConverHelper.ToInt(km_ini.ReadStringByFile(filePath, "CONFIG", "THREADNUM", "0"));
                // Cuts BalanceType at '*', giving "0105:托利多bPlus(新)". That value is the section
                // name in the shared INI and the BalanceType filter used in Balance_Trans.
                string instService = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                for (int i = 1; i <= ipNum; i++)
                {
                    string tmp = km_ini.ReadStringByFile(filePath, i.ToString(), "IP", ""); ;
                    // Sections with an empty IP are skipped, so list positions can differ from
                    // section numbers.
                    if (tmp != "")
                    {
                        tmpmode = new IPModle()
                        {
                            IPAddress = tmp,
                            Port = km_ini.ReadStringByFile(filePath, i.ToString(), "PORT", ""),
                            BalanceName = km_ini.ReadStringByFile(filePath, i.ToString(), "Name", i.ToString()),
                            Memo = km_ini.ReadStringByFile(filePath, i.ToString(), "MEMO", i.ToString()),
                            BalanceType = instService,
                            SupNo = km_ini.ReadStringByFile(Km_BalanceParm.IniFileName, instService, tmp + "SUP", ""),
                            ClassNo = km_ini.ReadStringByFile(Km_BalanceParm.IniFileName, instService, tmp + "CLS", ""),
                            DeptNo = km_ini.ReadStringByFile(Km_BalanceParm.IniFileName, instService, tmp + "DEPT", "")
                        };
                        // The NAME key holds the chosen flag: "1" (also the default when the key
                        // is missing) marks the scale as chosen. Any other value clears it.
                        // SetIpToIniFile writes IsChoose back into NAME.
                        if (km_ini.ReadStringByFile(filePath, i.ToString(), "NAME", "1") == "1")
                        {
                            tmpmode.IsChoose = "1";
                        }
                        else
                        {
                            tmpmode.IsChoose = "0";
                        }
                        list.Add(tmpmode);
                    }
                }
            }
            return list;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            string Km_WeightFileName1 = Km_BalanceParm.FileDir + @"\address_all0105.ini";
            string Km_WeightFileName2 = Km_BalanceParm.FileDir + @"\scaleaddress0105.ini";
            // An empty or null list removes both per-type address files and writes nothing else.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(Km_WeightFileName1);
                File.Delete(Km_WeightFileName2);
                return;
            }
            StringBuilder sb = new StringBuilder();
            Km_IniFile km_ini = new Km_IniFile(Km_WeightFileName1);
            Km_IniFile km_ini2 = new Km_IniFile(Km_BalanceParm.IniFileName);
            // Sections are renumbered 1..Count from list order, so a reload returns scales in the
            // same order they were saved.
            km_ini.WriteString("CONFIG", "THREADNUM", ipLIst.Count.ToString());
            string instService = BalanceType.Substring(0, BalanceType.IndexOf("*"));
            IPModle model;
            for (int i = 0; i < ipLIst.Count; i++)
            {
                model = ipLIst[i];
                km_ini.WriteString((i + 1).ToString(), "IP", model.IPAddress);
                km_ini.WriteString((i + 1).ToString(), "PORT", model.Port);
                km_ini.WriteString((i + 1).ToString(), "NAME", model.IsChoose);
                km_ini.WriteString((i + 1).ToString(), "MEMO", model.Memo);

                // Per-IP codes go under the type section of the shared INI, where GetIpByIniFile
                // reads SUP, CLS and DEPT back.
                km_ini2.WriteString(instService, model.IPAddress + "SUP", model.SupNo);
                km_ini2.WriteString(instService, model.IPAddress + "CLS", model.ClassNo);
                km_ini2.WriteString(instService, model.IPAddress + "memo", model.Memo);
                km_ini2.WriteString(instService, model.IPAddress + "DEPT", model.DeptNo);
                if (model.IsChoose == "1")
                {
                    // Collects "n:PLUFileName" entries for chosen scales, with no separator
                    // between them. This text is written to Transscale0105.ini only when that file
                    // does not exist yet.
                    sb.Append((i + 1).ToString() + ":" + Km_BalanceParm.PLUFileName);
                }
            }

            // The per-type files are also copied to the generic names scaleaddress.ini and
            // address_all.ini, overwriting them.
            File.Copy(Km_WeightFileName1, Km_WeightFileName2, true);
            if (File.Exists(Km_WeightFileName2))
            {
                File.Copy(Km_WeightFileName2, Km_BalanceParm.FileDir + @"\scaleaddress.ini", true);
            }
            if (File.Exists(Km_WeightFileName1))
            {
                File.Copy(Km_WeightFileName1, Km_BalanceParm.FileDir + @"\address_all.ini", true);
            }
            if (!File.Exists(Km_BalanceParm.FileDir + @"\Transscale0105.ini"))
            {
                //创建文件
                using (StreamWriter sw = new StreamWriter(new FileStream(this.DefaultIpFile, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite)))
                {
                    sw.Write(sb.ToString());
                    sw.Flush();
                    sw.Close();
                }
            }
            // Transscale.ini is refreshed from Transscale0105.ini only if it already exists. It is
            // never created here.
            if (File.Exists(Km_BalanceParm.FileDir + @"\Transscale.ini"))
            {
                File.Copy(Km_BalanceParm.FileDir + @"\Transscale0105.ini", Km_BalanceParm.FileDir + @"\Transscale.ini", true);
            }
        }

        /// <summary>
        /// Returns 1 when every scale answers OK and -1 on any failure. Each scale's outcome is
        /// also pushed through ListBalanceResult. All generated files go into the bPlusNew folder
        /// and are rewritten on every call.
        /// </summary>
        public override int Balance_Trans(DataTable dt)
        {
            Km_IniFile ini = new Km_IniFile(Km_BalanceParm.IniFileName);
            // When app_env/tld_balancebyitemcls is "1", each scale gets its own filtered item
            // list. Otherwise all scales share the full table.
            string _itemCls = ini.ReadString("app_env", "tld_balancebyitemcls", "0");
            this.BalanceResult = new Model.RespBalanceResult();
            Random random = new Random();
            string taskID;
            DateTime now = DateTime.Now;

            string time_string1 = now.ToString("yyyyMMddHHmmssfff");

            int rand_num = random.Next(1, 9999);

            // The task ID is the 17-digit millisecond timestamp plus the random number padded to 4
            // digits. random.Next(1, 9999) yields 1..9998, so 42 becomes "0042", for a
            // 21-character ID.
            taskID = time_string1 + rand_num.ToString().PadLeft(4, '0');
            string path = Km_BalanceParm.FileDir + @"\bPlusNew";
            DirectoryInfo di;
            try
            {
                // If the folder cannot be created, the method reports -1 before any task file is
                // written.
                di = Directory.CreateDirectory(path);
                if (!di.Exists)
                {
                    di.Create();
                }
            }
            catch
            {
                Messages = "程序创建文件夹[!" + path + @"]失败!" + "\r\n" + "请手动创建！";
                ErrCollention(Messages);
                this.BalanceResult.Message = Messages;
                this.BalanceResult.Status = -1;
                this.ListBalanceResult(this.BalanceResult);
                return -1;
            }

            StringBuilder sb = new StringBuilder();
            // Task.xml names DeviceList.xml relative to the task and tells the DLL to write its
            // answer to result.xml in the same folder. That file is read back after polling.
            sb.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
"<MTTask><TaskID>" + taskID + "</TaskID>" +
"<TaskType>0</TaskType>" +
"<DataFile>DeviceList.xml</DataFile>" +
"<OutputFile>" + path + "\\result.xml</OutputFile></MTTask>");
            Writefile2(path + "\\Task.xml", sb.ToString());


            StringBuilder DeviceListsb = new StringBuilder();
            DataTable subdt = new DataTable();
            // Clone copies only the schema, giving an empty table with dt's columns that is
            // refilled per scale in item-class mode.
            subdt = dt.Clone();
            // Only chosen scales whose BalanceType equals the type prefix take part. Their list
            // index plus 1 becomes DeviceID, ScaleNo and the file suffix n.
            List<IPModle> Telist = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == "0105:托利多bPlus(新)").ToList();
            if (Telist != null && Telist.Count > 0)
            {
                //是否保存IP到配置文件
                List<IPModle> ipAddressTemp = Km_BalanceParm.ListIPAddress.Where(p => p.BalanceType == "0105:托利多bPlus(新)").ToList();
                this.SetIpToIniFile(ipAddressTemp);
            }
            //写入文件。相同禁用数目不存入文件
            ib_bplussame = true;
            is_bplusitem = "";
            for (int i = 0; i < Telist.Count; i++)
            {
                StringBuilder commandsb = new StringBuilder();
                if (i == 0)
                {
                    DeviceListsb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
"<Devices>");
                }
                string sws = "bPlus";//澳标秤4位
                if (Telist[i].Memo == "bCom")//国标秤7位
                {
                    sws = "bCom";
                }
                // A missing port is set to 3001 on the model itself, so the default also carries
                // into later saves of that entry.
                if (string.IsNullOrEmpty(Telist[i].Port))
                {
                    Telist[i].Port = "3001";
                }
                DeviceListsb.Append("<Scale>" +
                    "<DeviceID>" + (i + 1).ToString() + "</DeviceID>" +
                    "<ScaleNo>" + (i + 1).ToString() + "</ScaleNo>" +
                    "<ScaleType>" + sws + "</ScaleType>" +
                    "<ConnectType>Network</ConnectType>" +
                    "<ConnectParams>" +
                    "<NetworkParams Port=\"" + Telist[i].Port + "\" Address=\"" + Telist[i].IPAddress + "\" Type=\"Network\"/>" +
                    "</ConnectParams>" +
                        "<DecimalDigits>2</DecimalDigits>" +
                        "<DataFile>Command" + (i + 1).ToString() + ".xml</DataFile>" +
"</Scale>");
                if (i == (Telist.Count - 1))
                {
                    DeviceListsb.Append("</Devices>");
                }
                // DeviceList.xml is rewritten on every pass with the growing text. Only the last
                // pass adds </Devices>, so the file is complete only after the loop finishes.
                Writefile2(path + "\\DeviceList.xml", DeviceListsb.ToString());

                //生成Command.xml-------开始
                now = DateTime.Now;
                string time_string = now.ToString("yyyyMMddHHmmssfff");
                rand_num = random.Next(1, 9999);
                // One fresh ID is shared as CommandID by all commands in this scale's Command
                // file.
                string Dataid = time_string + rand_num.ToString().PadLeft(4, '0');
                commandsb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
"<Commands>");
                commandsb.AppendFormat("<Command>" +
                "<CommandText>Item</CommandText>" +
                "<CommandID>{0}</CommandID>" +
                "<Control>Update</Control>" +
                "<ClearData>false</ClearData>" +
                "<ClearData>false</ClearData>" +
                "<DataFile>Item{1}.xml</DataFile>" +
"</Command>", Dataid, (i + 1).ToString());
                commandsb.AppendFormat("<Command>" +
"<CommandText>ExtraText</CommandText>" +
"<CommandID>{0}</CommandID>" +
"<Control>Update</Control>" +
"<ClearData>false</ClearData>" +
"<ClearData>false</ClearData>" +
"<DataFile>ExtraText{1}.xml</DataFile>" +
"</Command>", Dataid, (i + 1).ToString());
                // The PresetDefinition command is listed only when HotKey is "YES".
                // Balance_Exp_Item still writes PresetDefinition{n}.xml either way.
                if (Km_BalanceParm.HotKey == "YES")
                {
                    commandsb.Append("<Command>" +
    "<CommandText>PresetDefinition</CommandText>" +
    "<CommandID>" + Dataid + "</CommandID>" +
    "<Control>Update</Control>" +
    "<ClearData>false</ClearData>" +
    "<ClearData>false</ClearData>" +
    "<DataFile>PresetDefinition" + (i + 1).ToString() + ".xml</DataFile>" +
"</Command>");
                }

                commandsb.Append("</Commands>");
                Writefile2(path + "\\Command" + (i + 1).ToString() + ".xml", commandsb.ToString());

                #region 把商品，与特征码存入到文件中

                if (_itemCls == "1")
                {
                    // 按类别传秤
                    this.ib_bplussame = false;
                    // subdt is emptied and refilled with this scale's filtered rows whose
                    // auto_flag is "1".
                    DataRow[] drs = this.GetFilterRows(dt, Telist[i]);
                    subdt.Clear();
                    foreach (var dx in drs)//添加所有启用的商品
                    {
                        if (dx["auto_flag"].ToString() == "1")
                        {
                            subdt.ImportRow(dx);
                        }
                    }
                    #region 第二种方式
                    // The scale number is passed both as the file suffix and inside a fresh
                    // IPModle, so files for scale 2 are Item2.xml, ExtraText2.xml and
                    // PresetDefinition2.xml.
                    this.Balance_Exp_Item(subdt, (i + 1).ToString(), new IPModle() { IPAddress = (i + 1).ToString() });

                    #endregion
                }
                else
                {
                    this.Balance_Exp_Item(dt, (i + 1).ToString(), new IPModle() { IPAddress = (i + 1).ToString() });
                }
                #endregion

            }//for(传称秤)
            // Removing the old result.xml ensures the file read after polling comes from this
            // task.
            if (File.Exists(path + @"\result.xml"))
            {
                File.Delete(path + @"\result.xml");
            }
            // With bSynch false the call only starts the task. Completion is found by the
            // QueryTask loop below.
            if (!ExecuteTaskInFile(taskID, path + "\\Task.xml", path + "\\result.xml", false))
            {
                Messages = "0105:托利多bPlus(新) 传称失败";
                ErrCollention(Messages);
                this.BalanceResult.Message = Messages;
                this.BalanceResult.Status = -1;
                this.ListBalanceResult(this.BalanceResult);
                return -1;
            }

            // TaskType 98 with the same task ID asks the DLL for this task's status.
            string SendClass = "<MTTask><TaskID>"+ taskID + "</TaskID><TaskType>98</TaskType></MTTask>";
            string result;              
            XmlDocument docu;
            // Repeats the status query until MTTaskResult/TaskStatus reads Complete or Error,
            // ignoring case. Responses without those nodes simply trigger another query.
            do
            {
                IntPtr ptest = QueryTask(SendClass);  //查询传称任务
                result = Marshal.PtrToStringAnsi(ptest);
                // Free must follow PtrToStringAnsi, because the managed copy is the only safe
                // place the text lives once the pointer is released.
                Free(ptest);                           
                docu = new XmlDocument();
                docu.LoadXml(result);                
            } while (docu.SelectSingleNode("MTTaskResult") == null || (docu.SelectSingleNode("MTTaskResult").SelectSingleNode("TaskStatus") == null) || (!docu.SelectSingleNode("MTTaskResult").SelectSingleNode("TaskStatus").InnerText.Equals("Complete", StringComparison.OrdinalIgnoreCase) && !docu.SelectSingleNode("MTTaskResult").SelectSingleNode("TaskStatus").InnerText.Equals("Error", StringComparison.OrdinalIgnoreCase)));
            Messages = "0105:托利多bPlus(新) 传称失败";
            string sendresult = "";
            int ret = 1;
            // result.xml is read after either Complete or Error. Per-scale details come from this
            // file, not from the status reply.
            using (StreamReader sr = new StreamReader(path + "\\result.xml"))
            {
                sendresult = sr.ReadToEnd();
                sr.Close();
                XmlDocument xd = new XmlDocument();
                xd.LoadXml(sendresult);

                if (xd.SelectSingleNode("MTTaskResult") != null)
                {
                    // If ReturnCode is absent, no per-scale results are reported and ret stays 1.
                    if (xd.SelectSingleNode("MTTaskResult").SelectSingleNode("ReturnCode") != null)//对应判断是否有此字段
                    {
                        // ScaleResults children are matched to Telist by position. Result index 0
                        // is reported under the IP of DeviceID 1, and so on.
                        int CountItems = xd.SelectSingleNode("MTTaskResult").SelectSingleNode("ScaleResults").ChildNodes.Count;
                        for (int index = 0; index < CountItems; index++)
                        {
                            string CodeInfo = xd.SelectSingleNode("MTTaskResult").SelectSingleNode("ScaleResults").ChildNodes[index].SelectSingleNode("ReturnCode").InnerText;
                            Messages = "IP:[" + Telist[index].IPAddress + "]传称结果:" + CodeInfo;
                            if (CodeInfo != "OK")
                            {
                                string Descriptions = xd.SelectSingleNode("MTTaskResult").SelectSingleNode("ScaleResults").ChildNodes[index].SelectSingleNode("ErrorMessage").InnerText;
                                Messages = "IP:[" + Telist[index].IPAddress + "]传称结果:" + CodeInfo + ";描述:" + Descriptions;
                                // One non-OK scale makes the whole call return -1, but the loop
                                // still reports every remaining scale.
                                ret = -1;
                            }
                            ErrCollention(Messages);
                            this.BalanceResult.Message = Messages;
                            this.BalanceResult.Status = CodeInfo != "OK" ? -1 : 1;
                            this.ListBalanceResult(this.BalanceResult);
                        }
                    }
                }
                else
                {
                    Messages = "0105:托利多bPlus(新) 传称失败";
                    ErrCollention(Messages);
                    this.BalanceResult.Message = Messages;
                    this.BalanceResult.Status = -1;
                    this.ListBalanceResult(this.BalanceResult);
                    return -1;
                }
            }
            return ret;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="i"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        private bool Balance_Exp_Item(DataTable dt, string i, IPModle mode = null)
        {
            // When no model is passed, the first configured address is used if one exists.
            if (mode == null && Km_BalanceParm.ListIPAddress.Count > 0)
            {
                mode = Km_BalanceParm.ListIPAddress[0];
            }
            string path = Km_BalanceParm.FileDir + @"\bPlusNew\Item" + i + ".xml";
            string pathEx = Km_BalanceParm.FileDir + @"\bPlusNew\ExtraText" + i + ".xml";
            string pathDe = Km_BalanceParm.FileDir + @"\bPlusNew\PresetDefinition" + i + ".xml";
            Debug.WriteLine("DeviceList.xml" + path);
            Debug.WriteLine("DeviceList.xml" + pathEx);
            Debug.WriteLine("DeviceList.xml" + pathDe);
            bool IsIngredient = false;
            // Ingredient text is only read when the table has an item_component column. The
            // row-level check below repeats this test.
            if (dt.Columns.Contains("item_component"))
            {
                IsIngredient = true;
            }

            // 总共有多少页
            decimal rpcount = (decimal)dt.Rows.Count / 11;
            long j = 1, m = 1, n = 1;
            // te is the current hotkey row, counted from 1. n is the 1-based position of the
            // current enabled item. j is the column, m the keyboard level, and key1 is 1 once
            // level 2 is reached.
            int te = 1; //热键的起始ID编号
            decimal rowcount = Math.Ceiling(rpcount);
            long key1 = 0;
            long row1 = 1;


            StringBuilder itemsb = new StringBuilder();
            StringBuilder extrasb = new StringBuilder();
            StringBuilder defsb = new StringBuilder();
            // Reuses the cached unclosed XML from an earlier scale. Only the closing tags are
            // added, and the result is written to this scale's numbered files.
            if (this.ib_bplussame && this.is_bplusitem.Length > 0)
            {
                itemsb.Append(this.is_bplusitem);
                extrasb.Append(this.is_bplusextra);
                defsb.Append(this.is_bplusDef);
                itemsb.Append("</Data>");
                extrasb.Append("</Data>");
                defsb.Append("</PresetDefinition></Data>");
                Writefile2(path, itemsb.ToString());
                Writefile2(pathEx, extrasb.ToString());
                Writefile2(pathDe, defsb.ToString());
            }
            else
            {
                itemsb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
        "<Data>");
                extrasb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
"<Data>");

                defsb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
"<Data>" +
"<PresetDefinition>"
);
                int count = 0;
                // Rows whose auto_flag is not "1" are skipped before count and n advance, so
                // numbering covers enabled items only.
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["auto_flag"].ToString() != "1")
                    {
                        continue;
                    }
                    // count is the item's 1-based position and is used as both TareID and
                    // TaxRuleID.
                    count++;
                    itemsb.Append("<item>" +
    "<PLU>" + dr["item_subno"].ToString() + "</PLU>" +
    "<DepartmentID>0</DepartmentID>" +
    "<AlternativeItemIDs>" +
        "<AlternativeItemID>" + dr["item_subno"].ToString() + "</AlternativeItemID>" +
    "</AlternativeItemIDs>" +
    "<Descriptions>" +
        "<Description  Type=\"ItemName\" Language=\"zho\" >"
        + SecurityElement.Escape(Km_BalanceParm.FullName == "1" ? dr["item_name"].ToString() : dr["item_subname"].ToString()) + "</Description>" +
        "<Description Type=\"ExtraText\" ID=\"" + dr["item_subno"].ToString().Trim() + "\"/>" +
    "</Descriptions>" +
    "<CategoryIDs>" +
        "<CategoryID>0</CategoryID>" +
    "</CategoryIDs>" +
    "<ItemGroupID>0</ItemGroupID>" +//默认0
    "<Tares>" +
        "<TareID>" + count.ToString() + "</TareID>" +
    "</Tares>" +
    "<ItemPrices>"
    );
                    string itemprice;
                    // spec_price is used only when it is non-zero and SpecPrice is "1". Math.Round
                    // on a decimal rounds half to even, so a sale_price of 12.345 is sent as
                    // 12.34.
                    if (dr["spec_price"] == null || Km_ConverHelper.ToDecimal(dr["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                    {
                        itemprice = Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]), 2).ToString();
                    }
                    else
                    {
                        itemprice = Math.Round(Km_ConverHelper.ToDecimal(dr["spec_price"]), 2).ToString();
                    }
                    string unitType;
                    // Weighed items default to kilograms, switching to grams for 克 or g and to
                    // 500g for 斤 or 500g. Unweighed items are priced per piece.
                    if (dr["weighing"].ToString() == "1")
                    {
                        unitType = "KGM";
                        if (dr["unit_no"].ToString().ToLower().Trim() == "克" || dr["unit_no"].ToString().ToLower().Trim() == "g")
                        {
                            unitType = "GRM";
                        }
                        if (dr["unit_no"].ToString().ToLower().Trim() == "斤" || dr["unit_no"].ToString().ToLower().Trim() == "500g")
                        {
                            unitType = "500g";
                        }
                    }
                    else
                    {
                        unitType = "PCS";
                    }
                    itemsb.Append("<ItemPrice Currency=\"CNY\" Quantity=\"0\""
                        + " DiscountFlag=\"" + (Km_BalanceParm.BalancePrc == "1" ? "True" : "False") + "\""
                        + " PriceOverrideFlag=\"" + (Km_BalanceParm.BalancePrc == "1" ? "True" : "False") + "\""
                        + " UnitOfMeasureCode=\"" + unitType + "\""
                        + " ValueTypeCode=\"SalePrice\">"
                        + itemprice + "</ItemPrice>" +
        "<ItemPrice Currency=\"CNY\" Quantity=\"0\""
                        + " DiscountFlag=\"" + (Km_BalanceParm.BalancePrc == "1" ? "True" : "False") + "\""
                        + " PriceOverrideFlag=\"" + (Km_BalanceParm.BalancePrc == "1" ? "True" : "False") + "\""
                        + " UnitOfMeasureCode=\"" + unitType + "\""
                        + " ValueTypeCode=\"BasePrice\">"
                        + itemprice + "</ItemPrice>" +
    "</ItemPrices>" +
    "<Taxes>" +
        "<TaxRuleID>" + count.ToString() + "</TaxRuleID>" +
    "</Taxes>" +
    "<Dates>"
    );

                    string dateType = dr["valid_days"].ToString();
                    if (string.IsNullOrEmpty(dateType))
                    {
                        dateType = "";
                    }
                    itemsb.Append("<DateOffset Type=\"BestBefore\" PrintFormat=\"YYMMDD\" UnitOfOffset=\"day\">" + dateType + "</DateOffset>" +
    "<DateOffset Type=\"PackedDate\" PrintFormat=\"YYMMDD\" UnitOfOffset=\"day\">0</DateOffset>" +
    "<DateOffset Type=\"SellBy\" PrintFormat=\"Days\" UnitOfOffset=\"day\">" + dateType + "</DateOffset>" +
    "</Dates>" +
    "<Barcodes>" +
        "<BarcodeID>" + dr["item_subno"].ToString() + "</BarcodeID>" +
    "</Barcodes>" +
    "<LabelFormats>" +
        "<LabelFormatID Index=\"1\">" + Km_ConverHelper.ToInt64(dr["item_subno"].ToString()).ToString() + "</LabelFormatID>" +//label编号
    "</LabelFormats>" +
    "<FixedQuantity UnitOfMeasureCode=\"PCS\">0</FixedQuantity>" +
    "<TraceabilityFlag>True</TraceabilityFlag>" +
"</item>"
);
                    // 基础信息 XX  添加特征和成份码
                    string component = "";
                    if (IsIngredient && dr.Table.Columns.Contains("item_component") && !string.IsNullOrEmpty(dr["item_component"].ToString()))
                    {
                        component = dr["item_component"].ToString();
                    }


                    string tempStr = "";
                    string tempStr2 = "";
                    // pb_sea other2和other3不是系统字段,需要判断字段
                    if (dr.Table.Columns.Contains("other2"))
                    {
                        tempStr = dr["other2"].ToString();
                    }
                    if (dr.Table.Columns.Contains("other3"))
                    {
                        tempStr2 = dr["other3"].ToString();
                    }
                    if (tempStr == null)
                    {
                        tempStr = "";
                    }
                    if (tempStr2 == null)
                    {
                        tempStr2 = "";
                    }

                    // An ExtraText entry is written only when ingredient, other2 or other3 text
                    // exists. Its three lines go to indices 0, 1 and 2.
                    if (component != "" || tempStr != "" || tempStr2 != "")
                    {
                        extrasb.Append("<ExtraText><ID>" + Km_ConverHelper.ToInt64(dr["item_subno"].ToString()).ToString() + "</ID><Name>ET" + Km_ConverHelper.ToInt64(dr["item_subno"].ToString()).ToString() + "</Name><DepartmentID>0</DepartmentID><Language>zho</Language><ETTexts><ETText FontSize=\"1\" Index=\"0\">" + SecurityElement.Escape(component) + "</ETText><ETText FontSize=\"1\" Index=\"1\">" + SecurityElement.Escape(tempStr) + "</ETText><ETText FontSize=\"1\" Index=\"2\">" + SecurityElement.Escape(tempStr2) + "</ETText></ETTexts></ExtraText>");
                    }

                    // Hotkeys fill at most 14 rows of 11 keys, which is 154 items. Items 1-77 go
                    // to level 1 rows 1-7, and items 78-154 go to level 2, where row1 subtracts 7.
                    // For example, n=23 gives te=3, j=23-22=1, row 3, level 1. n=78 gives te=8,
                    // j=1, row 1, level 2.
                    if (te * 11 <= 154)
                    {
                        if (n <= 11)
                        {
                            row1 = te - 7 * key1;
                            j = n;
                        }
                        if (n > 11 && n > 11 * (te - 1))
                        {
                            row1 = te - 7 * key1;
                            j = n - 11 * (te - 1);
                        }
                        if (n > 77)
                        {
                            m = 2;//键盘号
                            key1 = 1;
                            row1 = te - 7 * key1;//设置方向
                        }
                        defsb.Append("<PresetPage><ID>1</ID><KeyCount>77</KeyCount></PresetPage>");
                        defsb.Append("<PresetKey><PageID>1</PageID><Type>PLU</Type><Row>" + row1 + "</Row><Column>" + j
                            + "</Column><Level>" + m.ToString() + "</Level><Destination DepartmentID=\"1\">"
                            + Km_ConverHelper.ToInt64(dr["item_subno"].ToString()).ToString() + "</Destination></PresetKey>");
                        // After every 11th key te moves to the next row, but never past rowcount.
                        if ((n) % 11 == 0 && te < rowcount)
                        {
                            te++;
                        }
                    }

                    n++;
                }
                // Caching happens before the closing tags are appended, so the replay branch can
                // add them itself.
                if (this.ib_bplussame)
                {
                    this.is_bplusitem = itemsb.ToString();
                    this.is_bplusextra = extrasb.ToString();
                    this.is_bplusDef = defsb.ToString();
                }
                // Each file is written once per call. An empty table still yields files that
                // contain only the XML wrappers.
                itemsb.Append("</Data>");
                extrasb.Append("</Data>");
                defsb.Append("</PresetDefinition></Data>");
                Writefile2(path, itemsb.ToString());
                Writefile2(pathEx, extrasb.ToString());
                Writefile2(pathDe, defsb.ToString());
            }

            return true;
        }
        #endregion

    }
}
