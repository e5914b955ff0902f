/*
 * Sends goods to smart label scales over the network through the native libSunmiScaleProtocolLib
 * library, with scale addresses kept in an INI file. GetIpByIniFile and SetIpToIniFile read and
 * rewrite the numbered sections of DefaultIpFile, the path set by IniDefaultStr, and Balance_Trans
 * reads the same file again to see whether barcode formats were already sent to a scale. For each
 * selected entry in Km_BalanceParm.ListIPAddress, Balance_Trans pings the scale, sends one
 * category, sends six barcode formats when needed, then builds s2lcc_plu records from the
 * DataTable rows and sends them as JSON in batches of ten. Progress goes out through BalanceResult
 * and ListBalanceResult, and errors through ErrCollention.
 */
using veltaren.Common;
using veltaren.Model;
using Km_ProxyBalance;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;

namespace veltaren.TelvaTo
{
    public class Km_SummiS2LCC : VeltaRenlass
    {
        /// <summary>
        /// The part before '*', "2100:商米S2LCC智能标签称", is stored on each entry by GetIpByIniFile, and
        /// Balance_Trans selects entries by its first four characters, "2100".
        /// </summary>
        public static string BalanceType = "2100:商米S2LCC智能标签称*Km_SummiS2LCC";

        #region 内部OVERRIDE虚方法
        /// <summary>
        /// Sets the paths and help texts; DefaultIpFile set here is the file that GetIpByIniFile,
        /// SetIpToIniFile and Balance_Trans all read or write.
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + @"\Sunmi_S2LCC.ini";
            AllIpFile = "";
            DefaultPlu = @"C:\output.txt";
            DefaultMemo = "本款秤支持直接传秤，配置文件 " + this.DefaultIpFile;
            DefaultNotes = "请确认程序根目录下有文件（libSunmiScaleProtocolLib.exe，libwinpthread-1.dll,libgcc_s_dw2-1.dll,libgcc_s_seh-1.dll,libstdc++-6.dll,libClionTest.dll）多台秤时，增加多个ip即可";
        }
        #endregion
        #region 数据类定义
        /// <summary>
        /// Body of one goods record for addPluList; Newtonsoft writes each property under its own
        /// name as the JSON key, so renaming a property changes what the scale receives.
        /// Balance_Trans fills only some fields, and the rest go out as 0, false or null.
        /// </summary>
        public class s2lcc_plu
        {
            public long rowId { get; set; }
            public int plu { get; set; }
            public string itemNo { get; set; }//商家商品编码
            public string name { get; set; }
            public string nameSpy { get; set; }//此处提交汉字简拼上去

            public int unitPrice { get; set; }//单价  浮点数×100上传
            public int unitPrice2 { get; set; }//第二单价  浮点数×100上传
            public int labelNo { get; set; }//正标签格式编号
            public int labelNo2 { get; set; }//反标签格式编号
            public int tareNo { get; set; }//皮重编号
            public int priceRuleNo { get; set; }// 价格规则编号
            public int specialOfferNo { get; set; }//特价规则编号
            public int fixWeight { get; set; }//固定称重重量
            public int groupNo { get; set; }//由于是价格传到称  `0 品类0，1 品类1 `
            public int barcodeNo { get; set; }//条码格式编号
            public int valuationMethods { get; set; }// 计价模式：0为计重类商品；1为计件类商品

            public bool isEnablePriceChange { get; set; }//是否允许称上改价/*快*/
            public bool isEnableDiscount { get; set; }//是否允许称上折扣/*快*/
            public bool traceable { get; set; }//商品是否有溯源，若有，提交true,若无，提交false  废弃
            public PackedDate packed { get; set; }//包装日期信息
            public SellByDate sellByDate { get; set; }//包装日期信息
            public BestBeforeDate bestBeforeDate { get; set; }//包装日期信息
            public int extraNo { get; set; }//附属条目编号
            public int nutritionNo { get; set; }//营养成分表编号
            public string name_2 { get; set; }//第二名称（日文或粤语)
            public string name2Spy { get; set; }//第二名称的拼音，若是日文，汉字生成日文拼音，此处日文拼音无拼音，给value成空值

        }
        /// <summary>
        /// The three date classes share one shape; Balance_Trans sets packed with value 0, sets
        /// sellByDate from valid_days, and leaves bestBeforeDate null.
        /// </summary>
        public class PackedDate
        {
            public bool printable { get; set; }
            public int value { get; set; }
            public string format { get; set; }
        }
        public class SellByDate
        {
            public bool printable { get; set; }
            public int value { get; set; }
            public string format { get; set; }
        }
        public class BestBeforeDate
        {

            public bool printable { get; set; }
            public int value { get; set; }
            public string format { get; set; }
        }
        public class ExtraText
        {
            public int etNo { get; set; }
            public string ets_1 { get; set; }
            public string ets_2 { get; set; }
            public string ets_3 { get; set; }
            public string ets_4 { get; set; }

        }
        /// <summary>
        /// Serialized as a single object for addClassify; Balance_Trans sends only classifyId 1.
        /// </summary>
        public class Classify
        {
            public int classifyId { get; set; }
            public string name { get; set; }
        }
        /// <summary>
        /// Serialized as a list for addBarCodeList; Balance_Trans fills barcodeNo, type and format
        /// and leaves checksum and the shift fields at 0.
        /// </summary>
        public class Barcode
        {
            public int barcodeNo { get; set; }
            public int type { get; set; }
            public string format { get; set; }
            public int checksum { get; set; }
            public int itemNoShift { get; set; }
            public int totalAmountShift { get; set; }
            public int weightShift { get; set; }
            public int countShift { get; set; }
            public int priceShift { get; set; }

        }

        #endregion
        #region 导入Dll和调用方法
        //savescaleno
        [DllImport("libSunmiScaleProtocolLib.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int saveScaleNo(string Addr, int Port, string classifyJsonStr);
        //addClassify

        [DllImport("libSunmiScaleProtocolLib.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int addClassify(string Addr, int Port, string classifyJsonStr);
        //addClassifyList
        [DllImport("libSunmiScaleProtocolLib.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int addClassifyList(string Addr, int Port, string classifyJsonStr);

        /*
         *  addPlu 添加商品 
        */
        [DllImport("libSunmiScaleProtocolLib.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int addPlu(string Addr, int Port, string pluJsonStr);
        /*
         *  addPluList  批量添加商品
        */
        [DllImport("libSunmiScaleProtocolLib.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int addPluList(string Addr, int Port, string pluJsonStr);

        /*
         *  addExtraTextList 批量添加附属信息
         */
        [DllImport("libSunmiScaleProtocolLib.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]

        public static extern int addExtraTextList(string Addr, int Port, string extraTextJsonStr);
        /*
         *  addExtraText 添加单个附属信息
         */
        [DllImport("libSunmiScaleProtocolLib.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int addExtraText(string Addr, int Port, string extraTextJsonStr);
        /*
         *  addBarCodeList 添加条码格式
         */
        [DllImport("libSunmiScaleProtocolLib.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]

        public static extern int addBarCodeList(string Addr, int Port, string barCodeListJsonStr);
        #endregion
        #region 获取SetIpLIst信息
        public override List<IPModle> GetIpByIniFile()
        {
            Km_IniFile ini = new Km_IniFile();
            List<IPModle> ipLIst = new List<IPModle>();
            // When the file is absent it is first created with two sample sections, both selected,
            // port 3010 and bartype "0", so a first call finds those two entries.
            if (!System.IO.File.Exists(DefaultIpFile))
            {
                ini.WriteStringByFile(DefaultIpFile, "CONFIG", "version", "1");
                ini.WriteStringByFile(DefaultIpFile, "1", "configs", "1");
                ini.WriteStringByFile(DefaultIpFile, "1", "PORT", "3010");
                ini.WriteStringByFile(DefaultIpFile, "1", "IP", "192.168.252.123");
                ini.WriteStringByFile(DefaultIpFile, "1", "bartype", "0");
                ini.WriteStringByFile(DefaultIpFile, "2", "configs", "1");
                ini.WriteStringByFile(DefaultIpFile, "2", "PORT", "3010");
                ini.WriteStringByFile(DefaultIpFile, "2", "IP", "192.168.252.124");
                ini.WriteStringByFile(DefaultIpFile, "2", "bartype", "0");
            }
            if (System.IO.File.Exists(DefaultIpFile))
            {
                // Sections "1" through "200" are scanned and a section counts only when its IP key
                // is non-empty, so gaps between numbers are allowed and sections above 200 are
                // ignored.
                for (int i = 1; i <= 200; i++)
                {

                    string ip = ini.ReadStringByFile(DefaultIpFile, i.ToString(), "IP", "");
                    // configs defaults to "0", so a section without that key is read as not
                    // selected.
                    string isChoose = ini.ReadStringByFile(DefaultIpFile, i.ToString(), "configs", "0");
                    if (ip != "")
                    {
                        IPModle modle = new IPModle();
                        modle.IsChoose = isChoose;
                        modle.IPAddress = ip;
                        modle.Port = ini.ReadStringByFile(DefaultIpFile, i.ToString(), "PORT", "3010");
                        // BalanceName is the section number, which ties the entry back to its
                        // section in the file.
                        modle.BalanceName = i.ToString();
                        // Only the text before '*' is kept, e.g. "2100:商米S2LCC智能标签称".
                        modle.BalanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                        GetIPMemo(modle);
                        ipLIst.Add(modle);
                    }

                }
            }
            return ipLIst;
        }
        #endregion
        #region 设置IPLIST信息
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list only deletes the file, and the next GetIpByIniFile then
            // recreates the two sample entries.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                System.IO.File.Delete(this.DefaultIpFile);
                return;
            }
            // Deleting first drops sections left from a longer earlier list. Only configs, IP and
            // PORT are written, so every bartype reads back as "0" afterwards and the next
            // transfer sends the barcode formats again.
            System.IO.File.Delete(this.DefaultIpFile);
            Km_IniFile ini = new Km_IniFile(this.DefaultIpFile);
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle modle = ipLIst[i];
                ini.WriteString((i + 1).ToString(), "configs", modle.IsChoose);
                ini.WriteString((i + 1).ToString(), "IP", modle.IPAddress);
                ini.WriteString((i + 1).ToString(), "PORT", modle.Port);
                SetIPMemo(modle);
            }
        }
        #endregion

        #region  重写父类Balance_Trans方法
        /// <summary>
        /// Returns -1 when the library file is missing or a goods batch fails, and a failed batch
        /// also abandons any scales not yet processed; otherwise it returns 1, even if scales were
        /// skipped for ping, category or barcode errors.
        /// </summary>
        public override int Balance_Trans(System.Data.DataTable dt)
        {
            int Status = 1;
            BalanceResult = new RespBalanceResult();
            // Checked before the first native call, so a missing library is reported as a message
            // rather than surfacing as a load failure at addClassify.
            if (!System.IO.File.Exists(Km_BalanceParm.FileDir + @"\libSunmiScaleProtocolLib.dll"))
            {
                Messages = Km_BalanceParm.FileDir + @"\libSunmiScaleProtocolLib.dll不存在系统请检查!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            // Plus holds the current batch; every send resets it, so it is empty when the next
            // scale starts.
            List<s2lcc_plu> Plus = new List<s2lcc_plu>();
            Km_IniFile ini = new Km_IniFile(DefaultIpFile);
            for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)
            {
                // Only entries marked "1" whose type begins with "2100" are handled; other entries
                // in the shared list are passed over.
                if (Km_BalanceParm.ListIPAddress[i].IsChoose != "1" || Km_BalanceParm.ListIPAddress[i].BalanceType.Substring(0, 4) != "2100") continue;
                long result = 0;
                string itemno;
                string Addr = Km_BalanceParm.ListIPAddress[i].IPAddress;
                // An empty port is replaced with "3010" on the shared entry itself, so the default
                // stays in Km_BalanceParm.ListIPAddress.
                if (Km_BalanceParm.ListIPAddress[i].Port.Length <= 0)
                {
                    Km_BalanceParm.ListIPAddress[i].Port = "3010";
                }
                int Port = Convert.ToInt32(Km_BalanceParm.ListIPAddress[i].Port);
                // BalanceResult is reused for every scale; Ip and Port are set first so the
                // reports below refer to the current scale.
                BalanceResult.Ip = Addr;
                BalanceResult.Port = Port.ToString();
                ListBalanceResult(BalanceResult);
                #region PING IP
                if (!PingIp(Addr))
                {
                    Messages = "[IP:" + Addr + "]ping不通,传称操作跳过此称！";
                    Km_Log.WriteLog(Messages, "", null);
                    // A ping failure is always logged, but is passed to ErrCollention only when
                    // none of AutoTrans, DWT_Trans and GD_Trans is "1".
                    if (Km_BalanceParm.AutoTrans != "1" && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1")
                    {
                        ErrCollention(Messages);
                    }
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);
                    continue;
                }
                #endregion
                #region 添加品类
                // One category with classifyId 1 is sent to every scale; groupNo on each goods
                // record is set to the same number.
                var classify = new Classify()
                {
                    classifyId = 1,
                    name = "默认类别"
                };
                string classifyJsonStr = JsonConvert.SerializeObject(classify);
                // The native calls return 0 on success; any other value is reported together with
                // the code, and the scale is skipped.
                Status = addClassify(Addr, Port, classifyJsonStr);
                if (Status != 0)
                {
                    Messages = "[IP:" + Addr + "]下传品类失败:" + Status.ToString();
                    ErrCollention(Messages);
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);
                    continue;
                }
                #endregion
                #region 添加条码
                // The settings section is looked up as i + 1, matching the numbering from 1 used
                // by GetIpByIniFile and SetIpToIniFile.
                if (ini.ReadString((i + 1).ToString(), "bartype", "0") == "0")
                {
                    // Six formats, barcodeNo 1 to 6, are sent, each starting with
                    // Km_BalanceParm.FreshNo; these are the numbers the barcodeNo of each goods
                    // record picks from.
                    string barJsonStr = JsonConvert.SerializeObject(new List<Barcode>()
                    {
                        new Barcode()
                        {//称码
                            barcodeNo=1,
                            type=1,
                            format=Km_BalanceParm.FreshNo+"PPPPPBBBBBC",
                        },
                        new Barcode(){//称码
                            barcodeNo=2,
                            type=1,
                            format=Km_BalanceParm.FreshNo+"PPPPPQQQQQC",
                        },
                        new Barcode(){
                            barcodeNo=3,//重量
                            type=4,
                            format=Km_BalanceParm.FreshNo+"PPPPPQQQQQBBBBBC",
                        },
                        new Barcode(){
                            barcodeNo=4,//金额
                            type=4,
                            format=Km_BalanceParm.FreshNo+"PPPPPQQQQQUUUUUC"
                        },
                        new Barcode(){
                            barcodeNo=5,
                            type=4,
                            format=Km_BalanceParm.FreshNo+"PPPPPBBBBBQQQQQC"
                        },
                        new Barcode(){
                            barcodeNo=6,
                            type=4,
                            format=Km_BalanceParm.FreshNo+"PPPPPUUUUUQQQQQC"
                        },
                        });
                    Status = addBarCodeList(Addr, Port, barJsonStr);
                    if (Status != 0)
                    {
                        Messages = "[IP:" + Addr + "]下传条码格式失败:" + Status.ToString();
                        ErrCollention(Messages);
                        BalanceResult.Message = Messages;
                        BalanceResult.Status = -1;
                        ListBalanceResult(BalanceResult);
                        continue;
                    }
                    // bartype is set to "1" only after a successful send, so later transfers skip
                    // the formats while a failed send is tried again next time.
                    ini.WriteString((i + 1).ToString(), "bartype", "1");
                }
                #endregion

                #region 遍历要传称的商品  获取商品PLU
                DataRow[] drs = GetFilterRows(dt, Km_BalanceParm.ListIPAddress[i]);
                // ItemCount reports the filtered row count, which includes rows later skipped
                // below.
                BalanceResult.ItemCount = (drs.Length).ToString();
                ListBalanceResult(BalanceResult);
                result = 0;
                foreach (DataRow dr in drs)
                {
                    string item_no = dr["item_no"].ToString().Trim();
                    itemno = dr["item_subno"].ToString().Trim();
                    // A row is sent only when both item_no and item_subno are non-empty and
                    // auto_flag is "1".
                    if (item_no == "" || itemno == "") continue;
                    if (dr["auto_flag"].ToString() != "1") continue;
                    s2lcc_plu pluRecord = new s2lcc_plu();
                    try
                    {
                        // With SXM "1" the PLU number is item_subno parsed as an integer,
                        // otherwise the row id; a non-numeric or out-of-range value throws, and
                        // the row is skipped with a message, e.g. "A12".
                        pluRecord.plu = (Km_BalanceParm.SXM == "1") ? Convert.ToInt32(itemno) : Convert.ToInt32(dr["id"].ToString());
                    }
                    catch (Exception)
                    {
                        Messages = "生鲜条码[" + itemno + "]不规范，已跳过此商品传称!";
                        ErrCollention(Messages);
                        continue;
                    }
                    pluRecord.itemNo = itemno;
                    pluRecord.name = dr["item_name"].ToString().Trim();
                    // Prices go out in hundredths: sale_price 3.456 rounds to 3.46 and becomes
                    // 346.
                    pluRecord.unitPrice = Km_ConverHelper.ToInt32(Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]), 2) * 100);
                    // A non-zero spec_price is used only when the SpecPrice setting is "1";
                    // otherwise the regular sale price is sent in the unit price field.
                    if ((dr["spec_price"] != null && Km_ConverHelper.ToDecimal(dr["spec_price"]) != 0) && Km_BalanceParm.SpecPrice == "1")
                    {
                        pluRecord.unitPrice = Km_ConverHelper.ToInt32(Math.Round(Km_ConverHelper.ToDecimal(dr["spec_price"]), 2) * 100);
                    }
                    else
                    {
                        pluRecord.unitPrice = Km_ConverHelper.ToInt32(Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]), 2) * 100);
                    }
                    // Matches the classifyId of the single category sent above.
                    pluRecord.groupNo = 1;
                    // A bartype above 6 falls back to format 1, since only numbers 1 to 6 were
                    // sent; e.g. 4 stays 4 and 9 becomes 1.
                    pluRecord.barcodeNo = (Km_ConverHelper.ToInt32(dr["bartype"]) > 6) ? 1 : Km_ConverHelper.ToInt32(dr["bartype"]);
                    // weighing "1" gives 0, goods sold by weight; any other value, null included,
                    // gives 1, goods counted by piece.
                    pluRecord.valuationMethods = dr["weighing"]?.ToString() == "1" ? 0 : 1;
                    pluRecord.packed = new PackedDate
                    {
                        printable = true,
                        value = 0,
                        format = "YMD",
                    };
                    // The "000" prefix turns "7" into "0007", which is 7, and turns an empty
                    // valid_days into "000" rather than an empty string.
                    pluRecord.sellByDate = new SellByDate
                    {
                        printable = true,
                        value = Km_ConverHelper.ToInt32("000" + dr["valid_days"].ToString()),
                        format = "YMD"
                    };
                    result++;
                    Plus.Add(pluRecord);
                    // Goods are sent ten at a time; e.g. 23 eligible rows give sends of 10 and 10
                    // here, and the last 3 go out after the loop.
                    if (result == 10)
                    {
                        string pluJsonStr = JsonConvert.SerializeObject(Plus);
                        Status = addPluList(Addr, Port, pluJsonStr);
                        if (Status != 0)
                        {
                            Messages = Addr + "传秤失败，本次下传失败PLU组中第一个商品PLU为[" + Plus[0].itemNo + "] !";
                            ErrCollention(Messages);
                            BalanceResult.Message = Messages;
                            BalanceResult.Status = -1;
                            ListBalanceResult(BalanceResult);
                            // Returning here stops the remaining rows and any scales not yet
                            // processed; batches already sent for this scale have gone out.
                            return -1;
                        }
                        Km_Log.WriteLog(Addr + "传秤成功！" + Plus[0].itemNo, "", null);
                        Plus = new List<s2lcc_plu>();
                        result = 0;
                    }
                }
                // The last partial batch is sent here, and the completion message with Status 1 is
                // reported only in this branch, so no completion report is made for a scale whose
                // eligible count is zero or an exact multiple of ten.
                if (result > 0)
                {
                    string pluJsonStr = JsonConvert.SerializeObject(Plus);
                    Status = addPluList(Addr, Port, pluJsonStr);
                    if (Status != 0)
                    {
                        Messages = Addr + "传秤失败，本次下传失败PLU组中第一个商品PLU为[" + Plus[0].itemNo + "] !";
                        ErrCollention(Messages);
                        BalanceResult.Message = Messages;
                        BalanceResult.Status = -1;
                        ListBalanceResult(BalanceResult);
                        return -1;
                    }
                    Messages = string.Format("商米S2LCC智能标签称{0} 传输完成", Addr);
                    ErrCollention(Messages);
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = 1;
                    ListBalanceResult(BalanceResult);
                    Km_Log.WriteLog(Addr + "传秤成功！" + Plus[0].itemNo, "", null);
                    Plus = new List<s2lcc_plu>();
                }
                #endregion
            }
            return 1;
        }
        #endregion
    }
}
