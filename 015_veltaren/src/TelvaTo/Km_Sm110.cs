/*
 * Sends item records to scales through a registered COM component. Balance_Trans picks this type's
 * selected scales from Km_BalanceParm.ListIPAddress and has Balance_Exp write their rows to the
 * CSV at Km_BalanceParm.PLUFileName, one ItemtoStr line per row. It then asks the component to
 * download that file to the address and turns the component's status text into messages. Addresses
 * and their selected flags are kept in numbered sections of DefaultIpFile, read by GetIpByIniFile
 * and rewritten by SetIpToIniFile. Because one file name is reused for every scale, each scale's
 * export must be followed by its download inside the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using veltaren.TelvaTo;
using System.Windows.Forms;
using System.IO;
using SMScaleDLL;

namespace veltaren.TelvaTo
{
    public class Km_Sm110 : VeltaRenlass
    {
        /// <summary>
        /// The text before '*' is the type key. Balance_Trans compares against it as a separate
        /// literal, so the two must change together.
        /// </summary>
        public static string BalanceType = "1501:寺岗SM-110直接传秤*Km_Sm110";

        /// <summary>
        /// Only DefaultIpFile is used here; AllIpFile and DefaultPlu are left empty.
        /// </summary>
        public override void IniDefaultStr()
        {
            base.DefaultIpFile = Km_BalanceParm.FileDir + "\\sm1001501.ini";
            base.AllIpFile = "";
            base.DefaultPlu = "";
            base.DefaultMemo = "本款秤支持直接传秤,各IP地址间用逗号隔开，配置文件 " + base.DefaultIpFile;
            base.DefaultNotes = "后台新增寺岗SM100/SM-80直接传秤功能，运行ScaleDLL\\Bin子目录下的reg.bat注册传秤服务，设置正确的IP地址即可";
        }

        /// <summary>
        /// If the file is missing, it is first seeded with sections 1 and 2, each holding an
        /// address and configs "1", and then read back like any other file.
        /// </summary>
        public override List<IPModle> GetIpByIniFile()
        {
            Km_IniFile km_IniFile = new Km_IniFile(base.DefaultIpFile);
            List<IPModle> list = new List<IPModle>();
            if (!System.IO.File.Exists(base.DefaultIpFile))
            {
                km_IniFile.WriteString("1", "IP", "192.168.250.120");
                km_IniFile.WriteString("1", "configs", "1");
                km_IniFile.WriteString("2", "IP", "192.168.250.121");
                km_IniFile.WriteString("2", "configs", "1");
            }
            if (System.IO.File.Exists(base.DefaultIpFile))
            {
                // Sections "1" to "200" are all probed, and blank ones are skipped rather than
                // ending the scan. Gaps are allowed, but a section above 200 is never read. A
                // missing configs key reads as "0", meaning unselected.
                int sectionCount = 200;
                for (int i = 1; i <= sectionCount; i++)
                {
                    string ip = km_IniFile.ReadString(i.ToString(), "IP", "");
                    string isChoose = km_IniFile.ReadString(i.ToString(), "configs", "0");
                    if (!(ip == ""))
                    {
                        IPModle iPModle = new IPModle
                        {
                            IsChoose = isChoose,
                            IPAddress = ip,
                            BalanceType = Km_Sm110.BalanceType.Substring(0, Km_Sm110.BalanceType.IndexOf("*"))
                        };
                        this.GetIPMemo(iPModle);
                        list.Add(iPModle);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Deletes the file and writes sections 1 to N in list order, so no section from an
        /// earlier, longer list survives. A null or empty list only deletes the file, and the next
        /// GetIpByIniFile then writes the two seed sections again.
        /// </summary>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            if (ipLIst == null || ipLIst.Count == 0)
            {
                System.IO.File.Delete(base.DefaultIpFile);
                return;
            }
            System.IO.File.Delete(base.DefaultIpFile);
            Km_IniFile km_IniFile = new Km_IniFile(base.DefaultIpFile);
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle iPModle = ipLIst[i];
                km_IniFile.WriteString((i + 1).ToString(), "IP", iPModle.IPAddress);
                km_IniFile.WriteString((i + 1).ToString(), "configs", iPModle.IsChoose);
                this.SetIPMemo(iPModle);
            }
        }

        public override int Balance_Trans(DataTable dt)
        {
            // Selection comes from Km_BalanceParm.ListIPAddress, not from the ini file, and
            // requires an exact match on the type key text plus IsChoose "1".
            List<IPModle> list = (from p in Km_BalanceParm.ListIPAddress
            where p.BalanceType == "1501:寺岗SM-110直接传秤" && p.IsChoose == "1"
            select p).ToList<IPModle>();
            for (int i = 0; i < list.Count; i++)
            {
                if (!(list[i].IsChoose != "1"))
                {
                    string iPAddress = list[i].IPAddress;
                    // Balance_Exp overwrites the PLU file for this scale, so the download below
                    // must run before the next scale's export. A missing file is only reported,
                    // and the download is still attempted.
                    this.Balance_Exp(dt, list[i]);
                    if (!System.IO.File.Exists(Km_BalanceParm.PLUFileName))
                    {
                        base.Messages = "电子称传称文件：[" + Km_BalanceParm.PLUFileName + "]不存在！";
                        base.ErrCollention(base.Messages);
                    }
                    try
                    {
                        // The component is created from its class id for every scale, so it must
                        // be registered. Any exception while creating it, downloading or reading
                        // status is reported as a registration problem and returns -1, skipping
                        // the remaining scales.
                        SMScale sMScale = (SMScale)Activator.CreateInstance(Type.GetTypeFromCLSID(new System.Guid("485DBCF6-61FE-418F-909E-F89DB5C0260D")));
                        sMScale.DownloadPLUtoScales(Km_BalanceParm.PLUFileName, iPAddress);
                        // The status text is split into lines of the form scale:status. A line "A:
                        // done\r" gives the message "[A]done", and lines without a colon are
                        // skipped.
                        string scaleStatus = sMScale.GetScaleStatus();
                        if (scaleStatus != "")
                        {
                            string[] statusLines = scaleStatus.Split(new char[]
                            {
                                '\n'
                            });
                            for (int j = 0; j < statusLines.Length; j++)
                            {
                                int colonIndex = statusLines[j].IndexOf(':');
                                if (colonIndex < 0)
                                {
                                    continue;
                                }
                                string scale = statusLines[j].Substring(0, colonIndex).Trim();
                                string status = statusLines[j].Substring(colonIndex + 1).Trim(new char[] { ':', ' ', '\r' });
                                base.Messages = string.Concat(new string[]
                                {
                                    "[",
                                    scale,
                                    "]",
                                    status
                                });
                                base.ErrCollention(base.Messages);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        base.Messages = "请检查是否有注册SMScale.dll！";
                        base.ErrCollention(base.Messages);
                        return -1;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Writes the header line followed by one line per row and returns true. With FileBySup set
        /// to "1", the user may be asked whether to split by supplier. The prompt appears only when
        /// AutoTrans, DWT_Trans and GD_Trans are all other than "1"; otherwise the answer counts as
        /// Cancel.
        /// </summary>
        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            long rowId = 0L;
            base.GetFilterRows(dt, mode);
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("id,PLU_No,Weight_Flag,MG_Code,Unit_Price,Cost,Barcode_Format,Flag_data,Right_side_data_of_item_barcode,EAN_Code,Used_By_Date,Commodity_line1_no,Commodity_line1_character_size,Commodity_line1_name,Commodity_line2_no,Commodity_line2_character_size,Commodity_line2_name,PLU_Tare,Label1_Format,Label2_Format,Place_No,Tax_rate_no,Quantity,Quantity_Symbol_Type,Sell_By_Date,Sell_By_Time,Used_by_time,Packed_Date,Packed_Time,Special_Message_no,Ingredient_no,Special_Message_line1_no,Special_Message_line1_character_size,Special_Message_line1_name,Special_Message_line2_no,Special_Message_line2_character_size,Special_Message_line2_name,Special_Message_line3_no,Special_Message_line3_character_size,Special_Message_line3_name,Special_Message_line4_no,Special_Message_line4_character_size,Special_Message_line4_name,Special_Message_line5_no,Special_Message_line5_character_size,Special_Message_line5_name,Ingedients_line1_no,Ingedients_line1_character_size,Ingedients_line1_name,Ingedients_line2_no,Ingedients_line2_character_size,Ingedients_line2_name,Ingedients_line3_no,Ingedients_line3_character_size,Ingedients_line3_name,Ingedients_line4_no,Ingedients_line4_character_size,Ingedients_line4_name,Ingedients_line5_no,Ingedients_line5_character_size,Ingedients_line5_name\r\n");
            if (Km_BalanceParm.FileBySup == "1")
            {
                DialogResult dialogResult = (Km_BalanceParm.AutoTrans != "1" && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1") ? MessageBox.Show("直传秤不应按供应商分文件，是否强制分文件？", "提示信息", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) : DialogResult.Cancel;
                // Splitting also needs DWT_Trans to be exactly "0"; any other answer or setting
                // writes the whole table to PLUFileName.
                if (Km_BalanceParm.AutoTrans != "1" && dialogResult == DialogResult.OK && Km_BalanceParm.DWT_Trans == "0" && Km_BalanceParm.GD_Trans != "1")
                {
                    string supNo = "";
                    string rowSupNo = "";
                    string fileName = "";
                    // The base name is the part before the dot. For example, "plu.csv" becomes
                    // "plu" + supplier + ".csv".
                    string baseName = Km_BalanceParm.PLUFileName.Substring(0, Km_BalanceParm.PLUFileName.LastIndexOf("."));
                    string extension = Km_BalanceParm.PLUFileName.Substring(Km_BalanceParm.PLUFileName.LastIndexOf("."), Km_BalanceParm.PLUFileName.Length - Km_BalanceParm.PLUFileName.LastIndexOf("."));
                    long fileCount = 1L;
                    // Only rows with auto_flag '1' are written, sorted by sup_no then item_subno
                    // so each supplier's rows are contiguous. When sup_no changes, the gathered
                    // rows go to base name plus previous supplier plus extension, and ids restart
                    // at 1. For example, suppliers A, A, B give pluA with ids 1 and 2 and pluB
                    // with id 1, and fileCount ends at 2.
                    foreach (DataRow dataRow in dt.Select("auto_flag='1'", "sup_no, item_subno"))
                    {
                        rowSupNo = dataRow["sup_no"].ToString();
                        if (rowSupNo != supNo)
                        {
                            if (rowId > 0L)
                            {
                                fileName = baseName + supNo + extension;
                                VeltaRenlass.Writefile(fileName, stringBuilder.ToString(), null);
                                stringBuilder = new StringBuilder();
                                fileCount += 1L;
                                rowId = 0L;
                            }
                            supNo = rowSupNo;
                        }
                        rowId += 1L;
                        stringBuilder.AppendLine(this.ItemtoStr(dataRow, rowId));
                    }
                    // Flushes the last supplier's rows. With no matching rows supNo is still "",
                    // so the header alone is written to PLUFileName itself.
                    fileName = baseName + supNo + extension;
                    VeltaRenlass.Writefile(fileName, stringBuilder.ToString(), null);
                    base.Messages = string.Concat(new string[]
                    {
                        "已经成功导出商品文件到",
                        baseName,
                        "[",
                        fileCount.ToString(),
                        "个供应商]",
                        extension,
                        "文件"
                    });
                    base.ErrCollention(base.Messages);
                }
                else
                {
                    // Every row is written here, with no auto_flag filter.
                    foreach (DataRow dataRow in dt.Rows)
                    {
                        rowId += 1L;
                        stringBuilder.Append(this.ItemtoStr(dataRow, rowId));
                    }
                    VeltaRenlass.Writefile(Km_BalanceParm.PLUFileName, stringBuilder.ToString(), null);
                }
            }
            else
            {
                foreach (DataRow dataRow in dt.Rows)
                {
                    rowId += 1L;
                    stringBuilder.Append(this.ItemtoStr(dataRow, rowId));
                }
                VeltaRenlass.Writefile(Km_BalanceParm.PLUFileName, stringBuilder.ToString(), null);
            }
            return true;
        }

        /// <summary>
        /// Maps a numeric code string to a message: "0" gives "成功！", and "-5" or any unlisted code
        /// gives "".
        /// </summary>
        public string ErroCode(string code)
        {
            string result = "";
            switch (code)
            {
                case "0":
                    result = "成功！";
                    break;
                case "-1":
                    result = "打开文件错误！";
                    break;
                case "-2":
                    result = "读文件错误！";
                    break;
                case "-3":
                    result = "写文件错误！";
                    break;
                case "-4":
                    result = "初始化错误！";
                    break;
                case "-5":
                default:
                    result = "";
                    break;
                case "-6":
                    result = "网络读错误！";
                    break;
                case "-7":
                    result = "网络写错误！";
                    break;
                case "-8":
                    result = "机器读错误！";
                    break;
                case "-9":
                    result = "机器写错误！";
                    break;
                case "-10":
                    result = "机器上无记录！";
                    break;
                case "-11":
                    result = "机器上无空间！";
                    break;
                case "-12":
                    result = "机器未定义错误！";
                    break;
                case "-13":
                    result = "参数错误！";
                    break;
                case "-14":
                    result = "文件数据错误！";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds one CSV line in the header's column order, ending in "\n". ASCII commas in the
        /// name and in other2 become full-width commas, so they cannot shift later columns.
        /// </summary>
        public string ItemtoStr(DataRow item, long j)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(j.ToString() + ",");
            stringBuilder.Append(item["item_subno"].ToString() + ",");
            // Weight_Flag is 0 when weighing is "1" and 1 otherwise; MG_Code is fixed at 997.
            stringBuilder.Append((item["weighing"].ToString() == "1") ? "0," : "1,");
            stringBuilder.Append("997,");
            string unitPrice;
            if (item["spec_price"] != null && Km_ConverHelper.ToDecimal(item["spec_price"]) != 0m && Km_BalanceParm.SpecPrice == "1")
            {
                // The price is written as a decimal with two places, unlike the hundredths
                // Km_Sm100 sends: 12.5 gives "12.50", and 0 gives "0.00".
                unitPrice = Math.Round(Km_ConverHelper.ToDecimal(item["spec_price"]), 2).ToString("#######0.00");
            }
            else
            {
                unitPrice = Math.Round(Km_ConverHelper.ToDecimal(item["sale_price"]), 2).ToString("#######0.00");
            }
            stringBuilder.Append(unitPrice + ",");
            string flagData;
            // With Export18 set to "1", the flag column carries FreshNo followed by the subno;
            // otherwise it carries FreshNo alone.
            if (Km_BalanceParm.Export18 == "1")
            {
                flagData = Km_BalanceParm.FreshNo + item["item_subno"].ToString();
            }
            else
            {
                flagData = Km_BalanceParm.FreshNo;
            }
            // The two leading commas leave Cost and Barcode_Format empty. The right-side data is
            // 0, and EAN_Code is the subno plus "00000", so "123" gives "12300000".
            stringBuilder.Append(",," + flagData + ",0," + item["item_subno"].ToString() + "00000,");
            stringBuilder.Append(Km_ConverHelper.ToInt64(item["valid_days"]).ToString("#0") + ",");
            string itemName;
            if (Km_BalanceParm.FullName == "1")
            {
                itemName = item["item_name"].ToString();
            }
            else
            {
                itemName = item["item_subname"].ToString();
            }
            stringBuilder.Append("1,," + itemName.Replace(",", "，") + ",");
            stringBuilder.Append(",,,,17,,,,,,,,,,,,," + item["other2"].ToString().Replace(",", "，") + ",,,,,,,,,,,,,,,,,,,,,,,,,,,,,");
            stringBuilder.Append("\n");
            return stringBuilder.ToString();
        }
    }
}
