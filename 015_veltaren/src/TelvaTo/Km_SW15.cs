/*
 * Sends item categories and items to scales of the type keyed "1601" through a native library that
 * takes an address and a UTF-8 JSON body and answers with JSON text carrying a "code" field. Scale
 * addresses are kept in FileDir\TH-SW15.ini, where each numbered section holds IP, PORT and a
 * "configs" value used as the selection flag. Balance_Trans first builds one category list from
 * the whole table. Then, for each selected scale, it sends that list and, only if the list is
 * accepted, sends the scale's filtered items in batches of 500. Errors are passed to ErrCollention
 * per scale or per batch, and the transfer moves on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using veltaren.Common;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace veltaren.TelvaTo
{
    /// <summary>
    /// One category entry serialized into the body sent through putCategory; all three values are
    /// strings, including the 1-based order index.
    /// </summary>
    public class SWCLSINFO
    {
        public string category_name { get; set; }
        public string category_num { get; set; }
        public string order_index { get; set; }
    }
    public class Km_Sw15 : VeltaRenlass
    {
     

        public static string BalanceType = "1601:台衡SW-15*Km_Sw15";
        /// <summary>
        /// Both imports return the library's reply as a string, which Balance_Trans parses as a
        /// JSON object and checks for code "200".
        /// </summary>
        [DllImport("TScaleApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern string putProduct(string addr, byte[] body);

        [DllImport("TScaleApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern string putCategory(string addr, byte[] body);

        [DllImport("CUrl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern string AnsiToUTF8(StringBuilder str);
        [DllImport("CUrl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern string UTF8ToAnsi(StringBuilder  str);



        /// <summary>
        /// GetIpByIniFile here never reads AllIpFile, so a missing address file is replaced
        /// straight away by the template.
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + "\\TH-SW15.ini";
            DefaultPlu = Km_BalanceParm.FileDir + "\\plu.txt";
            DefaultMemo = "图片上传手动使用upload_Picture.exe,IP地址存放在根目录下的ip.txt,图片文件存放在image_product文件夹(图片文件名为“条码.png”)，没有请手动创建";
            DefaultNotes = "确保程序目录下存在接口文件TScaleApi.dll，需要设置正确的IP地址和端口号即可。";
        }

        public override List<IPModle> GetIpByIniFile()
        {
            Km_IniFile km_iniFile = new Km_IniFile();
            List<IPModle> listIPModle = new List<IPModle>();

            // The template has two sections with configs=1, so both sample scales start out
            // selected.
            if (!File.Exists(DefaultIpFile))
            {
                StreamWriter sw = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite));
                string temp = "[CONFIG]\r\nversion=1\r\n\r\n[1]\r\nIP=192.168.252.1\r\nconfigs=1\r\n\r\n[2]\r\nIP=192.168.252.2\r\nconfigs=1\r\n\r\n注意：\r\n多台秤时，增加多个ip即可!";
                sw.Write(temp);
                sw.Flush();
                sw.Close();
            }
            if (File.Exists(DefaultIpFile))
            {
                string balanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                // Reads sections "1" to "50" in order and stops at the first one with no IP.
                for (int i = 1; i <= 50; i++)
                {
                    string readIP = km_iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "IP", "");
                    if (readIP == "")
                    {
                        break;
                    }
                    else
                    {
                        // Unlike the other types, the selection flag comes from this file's
                        // configs key and defaults to "0", so a section without that key starts
                        // out unselected.
                        IPModle Modle = new IPModle
                        {
                            IsChoose = km_iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "configs", "0"),
                            IPAddress = readIP,
                            BalanceName = i.ToString(),
                            BalanceType = balanceType,
                            Port= km_iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "PORT", ""),
                        };

                        GetIPMemo(Modle);

                        listIPModle.Add(Modle);
                    }
                }
            }

            return listIPModle;
        }

        /// <summary>
        /// A null or empty list leaves the file alone.
        /// </summary>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            if (ipLIst == null)
            {
                return;
            }
            if (ipLIst.Count == 0)
            {
                return;
            }
            // Deleting first means the file ends up with only sections 1 to n, and the CONFIG
            // section is not written back; File.Delete does not throw when the file is already
            // gone.
            File.Delete(DefaultIpFile);
            Km_IniFile km_iniFile = new Km_IniFile();

            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle Modle = ipLIst[i];

                // Sections are renumbered from the list order, e.g. the third entry always lands
                // in [3], whatever its BalanceName.
                km_iniFile.WriteStringByFile(DefaultIpFile, (i + 1).ToString(), "IP", Modle.IPAddress);
                km_iniFile.WriteStringByFile(DefaultIpFile, (i + 1).ToString(), "PORT", Modle.Port);
                km_iniFile.WriteStringByFile(DefaultIpFile, (i + 1).ToString(), "configs", Modle.IsChoose);
                SetIPMemo(Modle);
            }
        }

        /// <summary>
        /// Returns -1 when no scale of this type is selected. Otherwise it returns 1 after setting
        /// Messages to the completion text, even if some scales or batches failed.
        /// </summary>
        public override int Balance_Trans(DataTable dt)
        {
            List<SWCLSINFO> categorys = new List<SWCLSINFO>();
            // Categories come from every row of dt, not from each scale's rows. The first row with
            // a given item_clsno fixes its name and position, e.g. class numbers 10, 20, 10 give
            // two entries with order_index "1" and "2".
            foreach (DataRow row in dt.Rows)
            {
                string category_num = row["item_clsno"].ToString();
                string category_name = row["item_clsname"].ToString();
                // Rows with an empty class number add no category.
                if (!string.IsNullOrEmpty(category_num))
                {
                    if (string.IsNullOrEmpty(category_name))
                        category_name = "";
                    if (categorys.Find(x => x.category_num == category_num) == null)
                    {
                        categorys.Add(new SWCLSINFO { category_name = category_name, category_num = category_num, order_index = (categorys.Count + 1).ToString() });
                    }
                }
            }
            // The type key is written out here instead of being taken from BalanceType; it equals
            // the part before the asterisk.
            var IPList = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1"  && p.BalanceType == "1601:台衡SW-15").ToList();
            if (IPList == null||IPList.Count==0)
            {
                Messages = "1601:台衡SW-15 未选择传秤IP信息";
                ErrCollention(Messages);
                return -1;
            }
            foreach (var item in IPList)
            {
                var ip = item.IPAddress;
                var rows = GetFilterRows(dt, item);
                // A scale with nothing to send is reported and skipped before any call is made.
                if(rows==null|| rows.Length == 0)
                {
                    Messages = ip + "没有数据需要传秤!";
                    ErrCollention(Messages);
                    continue;
                }
                try
                {
                    var result = CommonHelper.ConvertToJson(categorys);
                    var body = Encoding.UTF8.GetBytes(result);
                    var o = JsonConvert.DeserializeObject<JObject>(putCategory(ip, body));
                    // A reply without code "200" stops this scale here, so no items are sent when
                    // the category upload is rejected.
                    if (o["code"] == null||o["code"]?.ToString() !="200")
                    {
                        Messages = "秤[IP=" + ip + "]传称类别错误！";
                        ErrCollention(Messages);
                        continue; ;
                    }
                    var pileList = new List<SWITEMINFO>();
                    int pileCount = 0;
                    foreach (DataRow row in rows)
                    {
                        // Only rows with auto_flag "1" are sent; unlike the other types, an empty
                        // item_subno is not skipped.
                        if (row["auto_flag"].ToString() != "1" )
                            continue;
                        var plu = new SWITEMINFO();
                        var subno = row["item_subno"].ToString();
                        // Keeps the last six characters: "1234567890" becomes "567890" and the
                        // image name becomes "567890.png"; shorter numbers are used whole.
                        if (subno.Length > 6)
                        {
                            subno = subno.Substring(subno.Length - 6, 6);
                        }

                        plu.product_code = row["id"].ToString();
                        plu.product_number = subno;
                        plu.image_filename = subno+".png";
                        var wei = row["weighing"].ToString();
                        // The weighing flag is inverted into pcs_flag: "1" becomes "0", anything
                        // else "1".
                        wei = (wei == "1" ? "0" : "1");
                        plu.pcs_flag = wei;

                        string sale_price;
                        // Uses the same price choice as the other types, but the value is sent as
                        // a decimal string rounded to four places, e.g. 3.14159 becomes "3.1416",
                        // formatted with the current culture.
                        if (row["spec_price"] == null || Km_ConverHelper.ToDecimal(row["spec_price"]) == 0M || Km_BalanceParm.SpecPrice != "1")
                        {
                            sale_price= Math.Round(Km_ConverHelper.ToDecimal(row["sale_price"]), 4).ToString();
                        }
                        else
                        {
                            sale_price= Math.Round(Km_ConverHelper.ToDecimal(row["spec_price"]), 4).ToString();
                        }
                        plu.original_price = sale_price;
                        plu.category_num = row["item_clsno"].ToString();
                        // Both name fields take item_name; FullName is not consulted here.
                        plu.product_name = row["item_name"].ToString();
                        plu.product_abbr = row["item_name"].ToString();
                        pileList.Add(plu);
                        // Every 500 items are sent and the list is cleared. A failed batch is
                        // reported with its number and the loop carries on, so 1201 items go out
                        // as batches 1, 2 and 3 of 500, 500 and 201.
                        if (pileList.Count >= 500)
                        {
                            pileCount++;
                            var result2 = CommonHelper.ConvertToJson(pileList);
                            var body2 = Encoding.UTF8.GetBytes(result2);
                            var o2 = JsonConvert.DeserializeObject<JObject>(putProduct(ip, body2));
                            if (o2["code"] == null || o2["code"]?.ToString() != "200")
                            {
                                Messages = "秤[IP=" + ip + "]传称错误！批次"+pileCount;
                                ErrCollention(Messages);
                            }

                            pileList.Clear();
                        }
                    }

                    // Sends whatever is left after the last full batch; an exact multiple of 500
                    // leaves nothing here.
                    if (pileList.Count > 0)
                    {
                        pileCount++;
                        var result2 = CommonHelper.ConvertToJson(pileList);
                        var body2 = Encoding.UTF8.GetBytes(result2);
                        var o2 = JsonConvert.DeserializeObject<JObject>(putProduct(ip, body2));
                        if (o2["code"] == null || o2["code"]?.ToString() != "200")
                        {
                            Messages = "秤[IP=" + ip + "]传称错误！批次" + pileCount;
                            ErrCollention(Messages);
                            continue; ;
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Any exception for this scale, from the native call or from parsing its
                    // reply, is reported with its message, and the next scale is tried.
                    Messages = "秤[IP=" + ip + "]传称异常，请联系管理员！"+ex.Message;
                    ErrCollention(Messages);
                    continue; ;
                }
            }
       
            // This overwrites any error text left in Messages by the loop.
            Messages = "传称完成";

            return 1;
        }

        public override Boolean Balance_Exp(DataTable dt, IPModle mode=null)
        {
            return true;
        }
        /// <summary>
        /// Percent-encodes every UTF-8 byte, letters and digits included, in uppercase hex: "é"
        /// gives "%C3%A9" and "a" gives "%61".
        /// </summary>
        public string UrlEncode(string str)
        {
            string result = string.Empty;
            foreach (byte item in System.Text.Encoding.GetEncoding("utf-8").GetBytes(str))
            {
                result += "%" + item.ToString("X");
            }
            return result;
        }
    }
}
