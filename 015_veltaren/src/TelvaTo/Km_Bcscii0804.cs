/*
 * Manages a multi-scale INI under the SCII800 folder and sends PLU data by writing per-scale text
 * files, then running the SendDataToScale program found there. GetIpByIniFile creates the folder
 * and a two-scale sample INI when they are absent, then reads numbered sections 1 to 50 into
 * IPModle entries. SetIpToIniFile replaces the whole INI with one section per list entry, numbered
 * from 1. Balance_Trans checks the prerequisites and writes PLUIn{n}.txt, plus FUCNIn{n}.txt when
 * enabled, for each reachable chosen scale, where n is the entry's position in ListIPAddress
 * counted from 1. It backs up each PLU file, then starts the program once and polls until the
 * process ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using veltaren.Model;

namespace veltaren.TelvaTo
{
    /// <summary>
    /// Scale driver identified by BalanceType. Its own Writefile writes UTF-8, and Copyfile keeps a
    /// timestamped backup of each PLU file it is given.
    /// </summary>
    public class Km_Bcscii0804 : VeltaRenlass
    {
        public static string BalanceType = "0804:碧彩(SCII800)*Km_Bcscii0804";

        /// <summary>
        /// DefaultIpFile is the INI that GetIpByIniFile and SetIpToIniFile read and write.
        /// </summary>
        public override void IniDefaultStr()
        {
            //以下三个变量，必须重载编辑！给单称及联机使用
            DefaultIpFile = Km_BalanceParm.FileDir + "\\SCII800\\bizerbaconfig.ini";
            AllIpFile = Km_BalanceParm.FileDir + "\\ScaleAddress0103.ini";
            DefaultPlu = Km_BalanceParm.FileDir + "\\SCII800\\PLUInx.txt";
            //以下两个(可变)：使用说明及接口说明
            DefaultMemo = "本款秤支持直接传秤，配置文件 " + this.DefaultIpFile;
            DefaultNotes = "确保程序目录下存在SXCOMDLL.dll，设置正确的IP地址即可。导出日志文件" + Km_BalanceParm.FileDir + "\\SCII800\\TransferLog.txt";
        }

        #region IP地址
        /// <summary>
        /// 从ini中返回ip地址
        /// </summary>
        /// <returns></returns>
        public override List<IPModle> GetIpByIniFile()
        {
            // Created without a path; every read below names the file explicitly through
            // ReadStringByFile.
            Km_IniFile km_IniFile = new Km_IniFile();
            List<IPModle> res = new List<IPModle>();
            #region 检测和补全文件路径的目录
            string dir = Km_BalanceParm.FileDir + "\\SCII800";
            try
            {
                // CreateDirectory creates any missing folders. If it throws, the failure is logged
                // and an empty list is returned.
                DirectoryInfo d = Directory.CreateDirectory(dir);
                if (!d.Exists)
                {
                    d.Create();
                }
            }
            catch
            {
                this.Messages = $"程序创建文件夹[!{dir}]失败!\r\n请手动创建！";
                this.ErrCollention(this.Messages);
                return res;
            }
            #endregion
            #region 补充ini文件
            if (!File.Exists(this.DefaultIpFile)) //不存在时 生成一份文件
            {
                try
                {
                    // Writes the sample with two scale sections and a trailing note line. Any
                    // write error is caught, and if the file still does not exist, the read below
                    // is skipped and the list comes back empty.
                    var fs = new FileStream(this.DefaultIpFile, FileMode.Create, FileAccess.ReadWrite);
                    var sw = new StreamWriter(fs);
                    var defaultIniStr = "[CONFIG]\r\nDELFLAG=0\r\nPATH=0\r\nDLAYTIME=5\r\nSCALENUM=2\r\nBAUPFLAG=0\r\nTEST=0\r\nIsTrans=0\r\n" +
                        "[TransferCondition]\r\nShowDialog=0\r\n" +
                        "[1]\r\nNAME=sc-1\r\nTYPE=sc\r\nMODE=1001000010000\r\nDATA=1|0|0|1|0|0|0|0|1|0|0|0|0\r\nIP=192.168.252.123\r\n\r\n" +
                        "[2]\r\nNAME=sc-2\r\nTYPE=sc\r\nMODE=1001000010000\r\nDATA=2|0|0|2|0|0|0|0|2|0|0|0|0\r\nIP=192.168.252.124\r\n\r\n" +
                        "注意，多款秤时，增加相应的IP即可";
                    sw.Write(defaultIniStr);
                    sw.Flush();
                    sw.Close();
                }
                catch (Exception ex)
                {
                    var test = ex.Message;
                }
            }
            #endregion
            if (File.Exists(this.DefaultIpFile)) //存在时
            {
                var label_bal = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                // Sections 1 to 50 are probed one by one, and a section counts only if its IP is
                // non-empty.
                int cnt = 50;
                for (int i = 1; i <= cnt; i++) //遍历
                {
                    var ip = km_IniFile.ReadStringByFile(this.DefaultIpFile, i.ToString(), "IP");
                    if (ip != "")
                    {
                        var tMode = new IPModle
                        {
                            IsChoose = km_IniFile.ReadStringByFile(this.DefaultIpFile, i.ToString(), "Choose", "1"),
                            IPAddress = ip,
                            BalanceName = km_IniFile.ReadStringByFile(this.DefaultIpFile, i.ToString(), "Name", i.ToString()),
                            BalanceType = label_bal
                        };
                        GetIPMemo(tMode);
                        res.Add(tMode);
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// 将IP设置到配置文件
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list leaves the existing file unchanged.
            if (ipLIst == null)
            {
                return;
            }
            if (ipLIst.Count == 0)
            {
                return;
            }
            //写入文件
            string defaultIniStr = "[CONFIG]\r\nDELFLAG=0\r\nPATH=0\r\nDLAYTIME=5\r\nSCALENUM=" + ipLIst.Count.ToString() +
                "\r\nBAUPFLAG=0\r\nTEST=0\r\nIsTrans=0\r\n[TransferCondition]\r\nShowDialog=0\r\n";
            string ipstr = "";
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle tmd = ipLIst[i];
                SetIPMemo(tmd);
                // Entry i gets section i+1 with NAME "sc-" + BalanceName. Its DATA places i+1 in
                // the 1st, 4th and 9th of its 14 fields; for the third entry that is
                // 3|0|0|3|0|0|0|0|3|0|0|0|0|0. It also gets a Choose key that GetIpByIniFile reads
                // back.
                ipstr += "\r\n[" + (i + 1) + "]\r\nNAME=sc-" + tmd.BalanceName + "\r\nTYPE=sc\r\nMODE=10010000100000\r\nDATA=" +
                    (i + 1) + "|0|0|" + (i + 1) + "|0|0|0|0|" + (i + 1) + "|0|0|0|0|0\r\nIP=" + tmd.IPAddress + "\r\n" + "Choose=" + tmd.IsChoose + "\r\n";
            }

            // FileMode.Create truncates an existing file, so the whole INI is replaced.
            var fs = new FileStream(this.DefaultIpFile, FileMode.Create, FileAccess.ReadWrite);
            var sw = new StreamWriter(fs);
            sw.Write(defaultIniStr + ipstr);
            sw.Flush();
            sw.Close();
        }
        #endregion

        #region 直接传
        public override int Balance_Trans(DataTable dt)
        {
            this.BalanceResult = new RespBalanceResult();
            // Each missing prerequisite is reported and makes the method return -1 before any data
            // file is written.
            if (!File.Exists(Km_BalanceParm.FileDir + "\\SCII800\\bizerbaconfig.ini"))
            {
                this.Messages = Km_BalanceParm.FileDir + "\\SCII800\\bizerbaconfig.ini不存在系统请检查!";
                this.ErrCollention(this.Messages);
                this.BalanceResult.Message = this.Messages;
                this.BalanceResult.Status = -1;
                this.ListBalanceResult(BalanceResult);
                return -1;
            }
            if (!File.Exists(Km_BalanceParm.FileDir + "\\SCII800\\SXCOMDLL.dll"))
            {
                this.Messages = Km_BalanceParm.FileDir + "\\SCII800\\SXCOMDLL.dll不存在系统请检查!";
                this.ErrCollention(this.Messages);
                this.BalanceResult.Message = this.Messages;
                this.BalanceResult.Status = -1;
                this.ListBalanceResult(BalanceResult);
                return -1;
            }
            if (!File.Exists(Km_BalanceParm.FileDir + "\\SCII800\\SendDataToScale.exe"))
            {
                this.Messages = Km_BalanceParm.FileDir + "\\SCII800\\SendDataToScale.exe不存在系统请检查!";
                this.ErrCollention(this.Messages);
                this.BalanceResult.Message = this.Messages;
                this.BalanceResult.Status = -1;
                this.ListBalanceResult(BalanceResult);
                return -1;
            }
            //清除日志
            if (File.Exists(Km_BalanceParm.FileDir + "\\SCII800\\SXCOMLOG.txt"))
            {
                File.Delete(Km_BalanceParm.FileDir + "\\SCII800\\SXCOMLOG.txt");
            }
            var isTrans = false;
            //同时发送几个秤的文件
            for (var i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)
            {
                // Only chosen entries of this model are handled. The index still advances past
                // skipped entries, so the third entry writes PLUIn3.txt even when the first two
                // are skipped.
                if (Km_BalanceParm.ListIPAddress[i].IsChoose != "1" || Km_BalanceParm.ListIPAddress[i].BalanceType != "0804:碧彩(SCII800)")
                {
                    continue;
                }
                var pluinxfileName = Km_BalanceParm.FileDir + "\\SCII800\\PLUIn" + (i + 1) + ".txt";
                var fcuninxfileName = Km_BalanceParm.FileDir + "\\SCII800\\FUCNIn" + (i + 1) + ".txt";
                //先删除残余文件
                if (File.Exists(pluinxfileName))
                {
                    File.Delete(pluinxfileName);
                }
                if (File.Exists(fcuninxfileName))
                {
                    File.Delete(fcuninxfileName);
                }
                var ip = Km_BalanceParm.ListIPAddress[i].IPAddress;
                if (!PingIp(ip))
                {
                    // The failure is recorded as a visible result only when none of AutoTrans,
                    // DWT_Trans or GD_Trans is "1". The log line is written in every case.
                    if (Km_BalanceParm.AutoTrans != "1" && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1")
                    {
                        this.Messages = $"[IP:{ip}]ping不通,传称操作跳过此称！";
                        this.ErrCollention(this.Messages);
                        this.BalanceResult.Message = this.Messages;
                        this.BalanceResult.Status = -1;
                        this.ListBalanceResult(BalanceResult);
                    }
                    Km_Log.WriteLog($"[IP:{ip}]ping不通,,传称操作跳过此称！");
                    continue;
                }
                // Marks that at least one scale was reachable; the program runs only if this was
                // set.
                if (!isTrans)
                {
                    isTrans = true;
                }
                #region 1.建立或修改要传送之秤的数据PLU档
                StringBuilder pluinstr = new StringBuilder();
                StringBuilder fcuninstr = new StringBuilder();
                // Rows are narrowed by this scale's filter settings through GetFilterRows.
                var dts = GetFilterRows(dt, Km_BalanceParm.ListIPAddress[i]);
                foreach (DataRow item in dts)
                {
                    if (item["auto_flag"].ToString() != "1")
                    {
                        continue;
                    }
                    pluinstr.Append("0" + ",");//授权时间内=0或由于=1(不变更)或停止使用(除去对象)=2(解决)
                    pluinstr.Append(item["item_subno"].ToString() + ",");//0~200416;商品编码(品号)
                    if (Km_BalanceParm.FullName == "1")
                    {
                        pluinstr.Append(item["item_name"].ToString() + ",");
                    }
                    else
                    {
                        pluinstr.Append(item["item_subname"].ToString() + ",");
                    }
                    // The price comes from spec_price, rounded to two decimals, multiplied by 100
                    // and written without decimals. For example, 12.34 becomes "1234".
                    pluinstr.Append((Math.Round(Km_ConverHelper.ToDecimal(item["spec_price"]), 2) * 100).ToString("######0") + ",");//0~200609;单价
                    var tz = item["flag2"].ToString();//0~20;单价、重量
                    // A flag2 value of "Z" or "1" becomes "0", and "J" or "2" becomes "1". Any
                    // other value is written unchanged.
                    if (tz == "Z" || tz == "1")
                    {
                        tz = "0";
                    }
                    else if (tz == "J" || tz == "2")
                    {
                        tz = "1";
                    }
                    pluinstr.Append(tz + ",");
                    pluinstr.Append("0" + ",");//0:计重时称重 1:金额计算
                    pluinstr.Append("0" + ",");
                    pluinstr.Append(item["valid_days"].ToString() + ",");//0~2108;保存天数
                    pluinstr.Append("0" + ",");//0~20DB;披萨店特征号
                    // The id is kept for the FUCNIn line; the barcode type column is fixed at 01.
                    var bartype = item["id"].ToString();
                    pluinstr.Append("01" + ",");//目前只支持01条码类型
                    // An empty tare is written as "0"; any other value is written as its raw text.
                    pluinstr.Append((item["tare"].ToString() == "" ? "0" : item["tare"].ToString()) + ",");//0~200a18;商品别皮重
                    pluinstr.Append("0" + ",");//0~200A;密封期限(未使用)
                    pluinstr.Append("" + ",");//0~212a;特殊作业名(汉字10个字内)
                    pluinstr.Append("" + ",");//0~216c;营养素参照值名称
                    pluinstr.Append("" + ",");//0~210b;容器名(汉字10个字内)
                    pluinstr.Append("" + ",");//0~2123+32;过程
                    pluinstr.Append("" + ",");//0~214b;栽培方法 10个文字 
                    pluinstr.Append("" + ",");
                    pluinstr.Append("0,0,0,0,11,1"+ "\r\n");

                    // Each FUCNIn line holds the id, the item_subno and a constant 1.
                    fcuninstr.Append(bartype + "," + item["item_subno"].ToString() + ",1\r\n");
                }

                // Written by the instance Writefile below as UTF-8 bytes without a byte-order
                // mark, because GetBytes adds none.
                this.Writefile(pluinxfileName, pluinstr.ToString());
                //复制到文件夹下
                this.Copyfile(pluinxfileName, ip);
                // FUCNIn files are written only when HotKey is exactly "YES".
                if (Km_BalanceParm.HotKey == "YES")
                {
                    this.Writefile(fcuninxfileName, fcuninstr.ToString());
                }
                #endregion
            }
            // When no scale was reachable, the method returns 1 without running the program or
            // listing a success result.
            if (!isTrans)
            {
                return 1;
            }
            #region 2.执行SxCOM2010程序，通过通讯传送至秤端
            // One run covers all scales. After a first pause, the loop checks every second with no
            // time limit until no process by that name exists; any exception also ends the wait.
            RunExeByProcess(Km_BalanceParm.FileDir + "\\SCII800\\SendDataToScale.exe");
            Thread.Sleep(1000);
            while (true)
            {
                try
                {
                    Thread.Sleep(1000);
                    if (!IsRuning("SendDataToScale"))
                    {
                        break;
                    }
                }
                catch
                {
                    break;
                }
            }
            #endregion

            this.Messages = "传输完成！";
            this.ErrCollention(this.Messages);

            this.BalanceResult.Message = this.Messages;
            this.BalanceResult.Status = 1;
            this.ListBalanceResult(this.BalanceResult);
            return 1;
        }

        /// <summary>
        /// Matches by process name without the .exe extension. Any running process with that name
        /// counts, including one this class did not start.
        /// </summary>
        public bool IsRuning(string exeName)
        {
            var isRunning = false;
            var listProcesses = Process.GetProcessesByName(exeName).ToList();
            if (listProcesses.Count > 0)
            {
                isRunning = true;
            }
            return isRunning;
        }
        #endregion

        #region 文件

        /// <summary>
        /// 生成文件
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="str"></param>
        /// <param name="ex"></param>
        public void Writefile(string filename, string str, Exception ex = null)
        {
            try
            {
                var buff = System.Text.Encoding.UTF8.GetBytes(str.ToString());
                var fs = new System.IO.FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                fs.Write(buff, 0, buff.Length);
                fs.Close();
            }
            catch (Exception ew)
            {
                System.Windows.Forms.MessageBox.Show("生成文件异常:" + ew.Message + "\r\n请尝试以管理员身份运行！");
            }
        }
        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="oldfile"></param>
        /// <param name="ip"></param>
        /// <param name="ex"></param>
        public void Copyfile(string oldfile, string ip, Exception ex = null)
        {
            try
            {
                var bakpath = Km_BalanceParm.FileDir + "\\SCII800\\bakfile\\";
                if (!System.IO.Directory.Exists(bakpath))
                {
                    System.IO.Directory.CreateDirectory(bakpath);
                }
                // The backup name is the ip text followed by "plu_" and a millisecond timestamp.
                // An existing file with that name is deleted first because File.Copy without the
                // overwrite flag throws when the target exists.
                var newpath = bakpath + ip + "plu_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
                if (System.IO.File.Exists(newpath))
                {
                    System.IO.File.Delete(newpath);
                }
                System.IO.File.Copy(oldfile, newpath);
            }
            catch (Exception ew)
            {
                System.Windows.Forms.MessageBox.Show("生成文件异常:" + ew.Message + "\r\n请尝试以管理员身份运行！");
            }
        }
        #endregion
    }
}
