/*
 * Drives an external label tool for weighed goods: it builds an item's barcode number, writes the
 * label line to a daily text file, and then starts the tool. Printer, template and the print
 * switch are kept in INI files that each property reopens on every get or set, so nothing is
 * cached between calls. LoadMakeCodeRule must run first, because CreatePrint and CreateSXCode read
 * the static FleshNo, BarType and PointCount it fills. CreatePrint makes the code via CreateSXCode
 * and passes the label to PrintTag. PrintTag appends the line through GetPrintContent and
 * WriteFile and then calls OpenTool without killing a running tool.
 */
using Km_CalculateWeightScale.AIScale20;
using Km_CalculateWeightScale.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.BarcodePrint
{
    /// <summary>
    /// 标签打印：启动标签打印工具、写入打印内容、生成条码
    /// </summary>
    public class BarPrintJob
    {
        #region 常量
        //标签打印工具相关
        private const string BarPrintToolDir = "ScaleAiPrint";
        /// <summary>
        /// Process name of the label tool; the executable is this name plus ".exe" under
        /// BarPrintToolDir. The two command strings are passed unchanged as its argument line, one
        /// for printing and one for template setup.
        /// </summary>
        private const string BarPrintName = "km_barcode_print";
        private const string BarCmd_Open = "FRESH/CHUDA//////AIPRINT";
        private const string BarCmd_Setting = "FRESH/CHUDA////SETUP//AIPRINT";
        private const string ModelDir = "report";
        private const string TxtDir = "barcode";
        private const string IniFile = "bar.ini";
        #endregion

        #region 标签设置信息
        /// <summary>
        /// Set only by LoadMakeCodeRule, true when all three code-rule values were found in
        /// kmjxc.ini.
        /// </summary>
        public static bool PrintSupport = false;
        public static string FleshNo { get; set; }
        public static string BarType { get; set; }
        public static string PointCount { get; set; }

        public static string CashierNo { get; set; }
        public static string PriceGrant { get; set; }//签字
        #endregion

        #region 属性

        /// <summary>
        /// 需要下载安装文件标识
        /// </summary>
        public static bool NeedDownFlag { get { return !System.IO.File.Exists(System.IO.Path.Combine(Application.StartupPath, BarPrintToolDir, BarPrintName + ".exe")); } }

        /// <summary>
        /// Folder of the label tool under the application's start-up folder.
        /// </summary>
        public static string BarPrintDir { get { return System.IO.Path.Combine(Application.StartupPath, BarPrintToolDir); } }

        /// <summary>
        /// The "printer" key either holds a printer name directly or holds the marker "非条码打印机", in
        /// which case the real name is in "print_driver". A missing "printer" key defaults to the
        /// marker, so the getter then falls through to "print_driver".
        /// </summary>
        public static string PrinterName
        {
            get
            {
                var s = new Km_ScaleIniFile(System.IO.Path.Combine(Application.StartupPath, BarPrintToolDir,IniFile));
                string Val = s.ReadString("app_env", "printer", "非条码打印机");
                if (Val == "非条码打印机")
                    return s.ReadString("app_env", "print_driver", "");
                return s.ReadString("app_env", "printer", "");
            }
            set
            {
                var s = new Km_ScaleIniFile(System.IO.Path.Combine(Application.StartupPath, BarPrintToolDir, IniFile));
                // Names found in GetPrinters, which also includes the empty string, are stored as
                // a driver under the marker. Any other name goes straight into "printer".
                if (GetPrinters().Contains(value))
                {
                    s.WriteString("app_env", "printer", "非条码打印机");
                    s.WriteString("app_env", "print_driver", value);
                }
                else
                {
                    s.WriteString("app_env", "printer", value);
                }
            }
        }

        /// <summary>
        /// Only the template's bare name is exposed. For example, setting "A" stores
        /// "&lt;start-up&gt;\ScaleAiPrint\report\A.psr", and reading it back returns "A".
        /// </summary>
        public static string ModelName
        {
            get
            {
                var s = new Km_ScaleIniFile(System.IO.Path.Combine(Application.StartupPath, BarPrintToolDir, IniFile));
                string path = s.ReadString("app_env", "TM", "");
                return System.IO.Path.GetFileNameWithoutExtension(path);
            }
            set
            {
                var s = new Km_ScaleIniFile(System.IO.Path.Combine(Application.StartupPath, BarPrintToolDir, IniFile));
                s.WriteString("app_env", "TM", Application.StartupPath + "\\ScaleAiPrint\\report\\"+value + ".psr");
            }
        }

        public static string PreviewFileName
        {
            get
            {
                return Application.StartupPath+"\\ScaleAiPrint\\labelprint\\AIPreview.bmp";
            }
        }


        /// <summary>
        /// Same key that SetPrintFlag writes, where "1" means on and any other value means off.
        /// </summary>
        public static bool PrintFlag
        {
            get
            {
                var s = new Km_ScaleIniFile(System.IO.Path.Combine(Application.StartupPath, "kmjxc.ini"));
                string val = s.ReadString("AIScale", "PrintFlag", "0");
                return val == "1";
            }
            set
            {
                var s = new Km_ScaleIniFile(System.IO.Path.Combine(Application.StartupPath, "kmjxc.ini"));
                s.WriteString("AIScale", "PrintFlag", value ? "1" : "0");
            }
        }
        #endregion

        #region 打印相关

        /// <summary>
        /// 打印模板修改工具
        /// </summary>
        /// <returns></returns>
        public static bool OpenSetting()
        {
            return OpenBarPrint(BarCmd_Setting, true);
        }

        public static bool OpenTool(bool KillFlag = true)
        {
            return OpenBarPrint(BarCmd_Open, KillFlag);
        }

        /// <summary>
        /// Looks for processes with the tool's name and compares each one's executable path,
        /// case-insensitively, with the tool's path. If KillFlag is false, the first match returns
        /// true without starting another copy. Otherwise each match is killed and awaited before a
        /// new instance is started with cmd. Any exception, including reading MainModule of a
        /// process, is logged and gives false.
        /// </summary>
        private static bool OpenBarPrint(string cmd,bool KillFlag)
        {
            try
            {
                Process[] Ps = Process.GetProcessesByName(BarPrintName);
                if (Ps.Length != 0)
                {
                    foreach (Process p in Ps)
                    {
                        string s1 = System.IO.Path.Combine(Application.StartupPath, BarPrintToolDir, BarPrintName + ".exe");
                        string s2 = p.MainModule.FileName;
                        if (s1.ToLower() == s2.ToLower())
                        {
                            if (KillFlag == false) return true;
                            p.Kill();
                            p.WaitForExit();
                        }
                    }
                }

                // The Process object only carries the start settings; Process.Start(StartInfo)
                // launches a separate instance.
                var proc = new Process
                {
                    StartInfo =
                    {
                        FileName = System.IO.Path.Combine(Application.StartupPath, BarPrintToolDir, BarPrintName + ".exe"),
                        Arguments = cmd,
                        UseShellExecute = false,
                        WindowStyle = ProcessWindowStyle.Minimized
                    }
                };
                Process.Start(proc.StartInfo);
                return true;
            }
            catch (Exception ex)
            {
                LoggerAI.LogInfo("打开标签打印工具发生异常:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The first entry is always an empty string, followed by the installed printers as the
        /// print system reports them.
        /// </summary>
        public static List<string> GetPrinters()
        {
            var list =new List<string>();
            list.Add("");
            foreach (var p in PrinterSettings.InstalledPrinters)
            {
                list.Add(p.ToString());
            }
            return list;
        }

        /// <summary>
        /// Returns an empty first entry, then every file name in the report folder without its
        /// extension, whatever the file type. Only the empty entry is returned when the folder does
        /// not exist.
        /// </summary>
        public static List<string> GetModels()
        {
            var list = new List<string>();
            list.Add("");
            DirectoryInfo tDirectoryInfo = FileHelper.GetDir(System.IO.Path.Combine(Application.StartupPath, BarPrintToolDir, ModelDir));
            if (tDirectoryInfo.Exists)
            {
                //遍例目标文件夹(目标根文件夹 子文件)
                foreach (FileInfo fi in tDirectoryInfo.GetFiles())
                {
                    list.Add(Path.GetFileNameWithoutExtension(fi.Name));
                }
            }
            return list;
        }

        /// <summary>
        /// 打印测试
        /// </summary>
        /// <returns></returns>
        public static bool PrintTest(bool PreViewFlag = false)
        {
            var print = new PrintInfo();
            // A preview run sends the item code "AITEST" instead of "100001". All other fields are
            // fixed sample values for a weighed item.
            print.ItemCode = PreViewFlag ? "AITEST" : "100001";
            print.ItemName = "红富士苹果";
            print.UnitNo = "kg";
            print.SalePrice = "5.10";
            print.VipPrice = "5.00";
            print.ClsName = "水果";
            print.BrandName = "红富士";
            print.ItemSize = "";
            print.Qnty = "2.15";
            print.Money = "10.97";
            print.PrintDate = System.DateTime.Now.ToString("yyyy-MM-dd");
            print.ProductArea = "广州";
            print.SXCode = "2100001010972";
            return PrintTag(print);
        }

        /// <summary>
        /// 打印标签
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public static bool PrintTag(PrintInfo Info)
        {
            // The content is built outside the try, so an exception from GetPrintContent is not
            // caught here.
            string Content = GetPrintContent(Info);
            try
            {
                string BarPrintDir = System.IO.Path.Combine(Application.StartupPath, BarPrintToolDir, TxtDir);
                FileHelper.GetDir(BarPrintDir);
                // One file per day, for example "20240105barcode.txt", plus a backup copy with the
                // same name ending in "_bak"; each label is appended as a new line.
                string FilePath = System.IO.Path.Combine(BarPrintDir,System.DateTime.Now.ToString("yyyyMMdd") + "barcode.txt");
                string FilePathBak = System.IO.Path.Combine(BarPrintDir,System.DateTime.Now.ToString("yyyyMMdd") + "barcode_bak.txt");
                bool result = false;
                // Up to three write attempts are made. The backup is written only after a
                // successful main write, and its own result is ignored.
                for (int i = 0; i < 3; i++)
                {
                    result = WriteFile(FilePath,Content);
                    if (result)
                    {
                        WriteFile(FilePathBak, Content);
                        break;
                    }
                }
                if (!result) return false;
                //第二个参数设置为不关闭已经打开的打印工具，防止手动操作被中断
                OpenTool(false);
                return true;
            }
            catch (Exception ex)
            {
                LoggerAI.LogInfo("打印标签商品"+Info.ItemCode+"内容发生异常:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Produces one tab-separated line per label, where the first column is always "1" and the
        /// price and member-price fields each appear twice. Eight empty columns stand between the
        /// short name and the shelf life. The positions are fixed, so adding or removing a field
        /// shifts every later column. Every field, including the last one, is followed by a tab
        /// before the CRLF.
        /// </summary>
        private static string GetPrintContent(PrintInfo Info)
        {
            StringBuilder s_buf = new StringBuilder();
            s_buf.Append("1" + "\t");//1	序号
            s_buf.Append(Info.ItemCode + "\t");//商品编码
            s_buf.Append(Info.SXCode + "\t");//EAN条码
            s_buf.Append(Info.ItemName + "\t");//商品名称
            s_buf.Append(Info.UnitNo + "\t");//计价单位
            s_buf.Append(Info.SalePrice + "\t");//售价
            s_buf.Append(Info.SalePrice + "\t");//售价2
            s_buf.Append(Info.VipPrice + "\t");//会员价
            s_buf.Append(Info.VipPrice + "\t");//会员价2
            s_buf.Append(Info.VipPrice1 + "\t");//VIP1
            s_buf.Append(Info.VipPrice2 + "\t");//VIP2
            s_buf.Append(Info.ClsName + "\t");//品类
            s_buf.Append(Info.ItemSize + "\t");//规格
            s_buf.Append(Info.OperNo + "\t");//员工
            s_buf.Append(Info.PrintDate + "\t");//打印日期
            s_buf.Append(Info.SupName + "\t");//供应商
            s_buf.Append(Info.Remark1 + "\t");//备注1
            s_buf.Append(Info.Remark2 + "\t");//备注2
            s_buf.Append(Info.Money + "\t");//金额
            s_buf.Append(Info.SubName + "\t");//简称
            s_buf.Append("" + "\t");//预留
            s_buf.Append("" + "\t");//预留
            s_buf.Append("" + "\t");//预留
            s_buf.Append("" + "\t");//预留
            s_buf.Append("" + "\t");//预留
            s_buf.Append("" + "\t");//预留
            s_buf.Append("" + "\t");//预留
            s_buf.Append("" + "\t");//预留
            s_buf.Append(Info.ValidDay + "\t");//保质期
            s_buf.Append(Info.BrandName + "\t");//品牌
            s_buf.Append(Info.Qnty + "\t");//重量
            s_buf.Append(Info.ProductArea + "\t");//产地
            s_buf.Append("\r\n");
            return s_buf.ToString();
        }

        /// <summary>
        /// Creates the file if it is missing, otherwise appends to it, and writes the text encoded
        /// as GB2312. Any I/O error is logged and reported as false rather than thrown.
        /// </summary>
        private static bool WriteFile(string FileName, string Content)
        {
            try
            {
                FileStream fs = null;
                if (!System.IO.File.Exists(FileName))
                {
                    fs = new FileStream(FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                }
                else
                {
                    fs = new FileStream(FileName, System.IO.FileMode.Append, System.IO.FileAccess.Write);
                }
                StreamWriter sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                sw.Write(Content);
                sw.Flush();
                sw.Close();
                fs.Close();
                return true;
            }
            catch (Exception ex)
            {
                LoggerAI.LogInfo("写入文件发生异常:" + ex.Message);
                return false;
            }
        }

        public static void GetPreView()
        {
            // The old preview bitmap is removed first so that no stale image remains, and then a
            // test label in preview mode is sent.
            FileHelper.DeleteFile(PreviewFileName);
            PrintTest(true);
        }

        /// <summary>
        /// Printing is usable only when the tool executable and its bar.ini exist and both a
        /// printer and a template name are configured.
        /// </summary>
        public static bool UsePrint()
        {
            //判断标签打印工具是否存在
            if (!System.IO.File.Exists(System.IO.Path.Combine(Application.StartupPath, BarPrintToolDir,BarPrintName + ".exe")))
                return false;

            //判断配置文件是否存在
            if (!System.IO.File.Exists(System.IO.Path.Combine(Application.StartupPath, BarPrintToolDir, IniFile)))
                return false;

            if (PrinterName == "" || ModelName == "")
                return false;

            return true;
        }

        /// <summary>
        /// 设置打印标识符
        /// </summary>
        /// <param name="val"></param>
        public static void SetPrintFlag(bool val)
        {
            var s = new Km_ScaleIniFile(System.IO.Path.Combine(Application.StartupPath, "kmjxc.ini"));
            s.WriteString("AIScale", "PrintFlag", val ? "1" : "0");
        }

        /// <summary>
        /// Reads the barcode type, the prefix and the number of decimal places from kmjxc.ini. If
        /// any one of the three is empty, PrintSupport becomes false and the earlier static values
        /// are still overwritten with what was read.
        /// </summary>
        public static void  LoadMakeCodeRule()
        {
            LoggerAI.LogInfo("加载条码规则");

            var s = new Km_ScaleIniFile(System.IO.Path.Combine(Application.StartupPath, "kmjxc.ini"));
            BarType = s.ReadString("AIScale", "BarType", "");
            FleshNo = s.ReadString("AIScale", "FleshNoBF", "");
            PointCount = s.ReadString("AIScale", "PointCount", "");
            if (BarType == "" || FleshNo == "" || PointCount == "")
            {
                LoggerAI.LogInfo("当前ERP版本不支持标签打印功能");
                PrintSupport = false;
                return;
            }
            PrintSupport = true;
        }

        /// <summary>
        /// 制作商品条码SX码
        /// </summary>
        /// <param name="oi"></param>
        /// <param name="it"></param>
        /// <returns></returns>
        public static string CreatePrint(AIScale20.UcEditItem.OperInfo oi,LocalItemInfo it)
        {
            // When no rule is loaded, the unit cannot be converted, or the value does not fit the
            // code, the plain item sub-number is returned and no label is written.
            if (string.IsNullOrEmpty(FleshNo) || string.IsNullOrEmpty(BarType))
            {
                LoggerAI.LogError("未获取到制码规则信息，无法进行标签打印");
                return it.ItemSubno;
            }

            // A conversion factor of zero means the unit could not be converted, so no code is
            // produced.
            if (oi.WeightConvert == 0)
            {
                LoggerAI.LogError("商品"+it.ItemName+"单位无法识别，不支持打印");
                return it.ItemSubno;
            }

            // CreateSXCode also writes the recomputed amount into oi.Money, so it must run before
            // print.Money is read below.
            string sxcode = CreateSXCode(it.ItemSubno, it.UnitName,it.ItemType, oi);
            if (sxcode == null)
            {
                LoggerAI.LogError("商品"+it.ItemName+"金额或重量超出条码位数，不支持打印");
                return it.ItemSubno;
            }

            //生成打印品
            var print = new PrintInfo();
            print.ItemCode = it.ItemNo;
            print.ItemName = it.ItemName;
            print.UnitNo = it.UnitName;
            print.SalePrice = oi.Price.ToString("0.00");
            print.VipPrice = it.VipPrice.ToString("0.00");
            print.VipPrice1 = it.VipPrice1.ToString("0.00");
            print.VipPrice2 = it.VipPrice2.ToString("0.00");
            print.ClsName = it.ClsName;
            print.BrandName = it.BrandName;
            print.ItemSize = it.ItemSize;
            // The printed quantity is the entered quantity multiplied by the unit conversion
            // factor.
            print.Qnty = (oi.Qnty * oi.WeightConvert).ToString();
            print.Money = oi.Money.ToString("0.00");
            print.PrintDate = System.DateTime.Now.ToString("yyyy-MM-dd");
            print.ProductArea = it.ItemSize;
            print.Remark1 = it.Remark1;
            print.Remark2 = it.Remark2;
            print.SupName = it.ProductSupno;
            print.SubName = it.ItemSubName;
            print.ValidDay = it.ValidDays;
            print.OperNo = CashierNo;
            print.SXCode = sxcode;
            // The result of PrintTag is not checked; the code is returned even if writing the
            // label failed.
            PrintTag(print);
            return print.SXCode;
        }

        /// <summary>
        /// 生成商品标签码
        /// </summary>
        /// <returns></returns>
        private static string CreateSXCode(string itemSubno, string  unitName, int ItemType,AIScale20.UcEditItem.OperInfo oi)
        {
            // Amount = price x quantity x conversion factor. The code is made of FleshNo, a
            // 5-character item number, a 5-digit amount or quantity, and a check digit.
            double qnty = ConvertHelper.VarToFloat(oi.Qnty, 3);
            double price = ConvertHelper.VarToFloat(oi.Price, 2);
            double money = ConvertHelper.VarToFloat(price * qnty * oi.WeightConvert, 2);
            // The item sub-number is padded to five characters, and longer numbers keep their
            // first five. For example, "123" gives "00123" and "1234567" gives "12345".
            string knu_no = itemSubno.PadLeft(5, '0').Substring(0, 5);
            string data = FleshNo + knu_no;
            if (BarType == "0")
            {
                //0金额码, 5位金额
                int moneyval = Convert.ToInt32(money * Math.Pow(10, int.Parse(PointCount)));
                // An amount that needs more than five digits cannot be held, so no code is made.
                if (moneyval > 99999) return null;
                // Amount code with PointCount "2": an amount of 10.97 gives 1097, which becomes
                // "01097". Convert.ToInt32 rounds halves to the nearest even integer.
                string in_money = moneyval.ToString().PadLeft(5, '0').Substring(0, 5);
                data = data + in_money;
            }
            else
            {
                string innerq;
                if (ItemType == 1)
                {
                    // Items of type 1 use the quantity as a whole number; int.Parse throws if the
                    // quantity's text is not an integer.
                    innerq = int.Parse(qnty.ToString()).ToString().PadLeft(5, '0').Substring(0, 5);
                }
                else
                {
                    // A weight of 2.15 with PointCount "3" gives 2150, which is padded to "02150".
                    // A weight that needs more than five digits cannot be held, so no code is made.
                    int qntyval = Convert.ToInt32(qnty * Math.Pow(10, int.Parse(PointCount)));
                    if (qntyval > 99999) return null;
                    innerq = qntyval.ToString().PadLeft(5, '0').Substring(0, 5);
                }
                //1数量码，5位数量
                data = data +  innerq;
            }
            // The check digit is computed only from the first 12 characters. With a two-character
            // FleshNo, the parts are 2 + 5 + 5 = 12 digits, and the appended digit makes 13.
            int checksum = CalculateCheckDigit(data);
            data = data + checksum.ToString();
            // The rounded amount computed here replaces the caller's amount, so the label and the
            // caller use the same value that is encoded in the code.
            oi.Money = money;
            LoggerAI.LogInfo(string.Format("生成标签码 重量Kg(数量):{0} 重量转换系数 {1} 单价:{2}/{3} 金额:{4} 结果:{5}",
            qnty,oi.WeightConvert,price,unitName,money, data)  );
            return data;
        }

        /// <summary>
        /// Uses EAN-13 style weighting: the first 12 digits are weighted 1,3,1,3 from the left and
        /// summed. The check digit is (10 - sum mod 10), or 0 when the sum is a multiple of 10. For
        /// example, "123456789012" gives a sum of 92, so the digit is 8. A shorter string or a
        /// non-digit character throws.
        /// </summary>
        private static int CalculateCheckDigit(string amountCode)
        {
            string checkdigit = "131313131313";
            int CheckAmount = 0;
            int jiaquan = 0;
            int lastnum = 0;
            for (int i = 0; i < checkdigit.Length; i++)
            {
                jiaquan += int.Parse(amountCode[i].ToString()) * int.Parse(checkdigit[i].ToString());
            }
            lastnum = jiaquan % 10;
            if (lastnum > 0)
            {
                CheckAmount = 10 - lastnum;
            }
            return CheckAmount;
        }

        /// <summary>
        /// Copies each file in the DEFAULTMODEL folder into the template folder unless a file with
        /// that name is already there, so existing templates are never overwritten. A missing
        /// folder or a failed copy is logged, and the remaining files in the loop are skipped.
        /// </summary>
        internal static void CheckDefaultModel()
        {
            try
            {
                string dirPath = System.IO.Path.Combine(Application.StartupPath, BarPrintToolDir, "DEFAULTMODEL");
                string df = System.IO.Path.Combine(Application.StartupPath, BarPrintToolDir, ModelDir);
                string[] files = Directory.GetFiles(dirPath);
                foreach (var item in files)
                {
                    string fn = Path.GetFileName(item);

                    string dt = System.IO.Path.Combine(df, fn);
                    if (File.Exists(dt))
                        continue;

                    LoggerAI.LogDetail("创建默认模板:" + fn);
                    System.IO.File.Copy(item, dt);
                }
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("创建默认模板发生异常:" + ex.Message);
            }
        }
        #endregion
    }

    /// <summary>
    /// 打印信息
    /// </summary>
    public class PrintInfo
    {
        public string ItemCode { get; set; }
        public string SXCode { get; set; }
        public string ItemName { get; set; }
        public string UnitNo { get; set; }
        public string SalePrice { get; set; }
        public string VipPrice { get; set; }
        public string VipPrice1 { get; set; }
        public string VipPrice2 { get; set; }
        public string ClsName { get; set; }
        public string BrandName { get; set; }
        public string ItemSize { get; set; }
        public string Qnty { get; set; }
        public string Money { get; set; }
        public string ValidDay { get; set; }
        public string OperNo { get; set; }
        public string PrintDate { get; set; }
        public string ProductArea { get; set; }
        public string SupName { get; set; }
        public string Remark1 { get; set; }
        public string Remark2 { get; set; }
        public string SubName { get; set; }
    }

    /// <summary>
    /// 制码设置
    /// </summary>
    public class PrintSetting
    {
        /// <summary>
        /// Holds the same code-rule and operator values as the static properties of BarPrintJob, as
        /// instance properties.
        /// </summary>
        public string FleshNo { get; set; }
        public string BarType { get; set; }
        public string PointCount { get; set; }

        public string CashierNo{ get; set; }
        public string PriceGrant { get; set; }//签字
    }
}
