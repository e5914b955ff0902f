/*
 * Holds card-reader settings and sends requests to a local card service. InitCardData loads the
 * reader settings from the card ini file into the shared static CardSetting and updates the
 * GlobalClass flags. Each request method builds a form from the operation, card type, encrypted
 * check and key strings and ERP versions, posts it to CardSetting.PostUrl, and deserializes the
 * reply. Strings are encrypted through km_enc_card.dll, and HandleCardString trims the raw card
 * read according to the card type.
 */
using K.CardDeviceService;
using K.Core.Common;
using K.Core.IniConfig;
using K.Core.Tools;
using K.Model.Responses;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace K.CardDeviceService.Tools
{
    public class Util
    {
        /// <summary>
        /// Every static method shares this field. It is created by the first InitCardData call and
        /// refilled from the ini file on each later call.
        /// </summary>
        public static CardSettingModel CardSetting;
        /// <summary>
        /// Falls back to "ADV10" when there is no user or the user's card ERP type is empty. The
        /// value selects the ZHJ retry branches and is embedded in the check string.
        /// </summary>
        private static string ErpVersion
        {
            get
            {
                return !string.IsNullOrEmpty(GlobalClass.User?.Card_Erp_Type) ? GlobalClass.User?.Card_Erp_Type : "ADV10";
            }
        }

        /// <summary>
        /// Returns an empty string rather than null when unset, so the posted form field always
        /// carries a value.
        /// </summary>
        private static string ErpVersionActuality
        {
            get
            {
                return !string.IsNullOrEmpty(GlobalClass.User?.Card_Erp_Type_Actuality) ? GlobalClass.User?.Card_Erp_Type_Actuality : string.Empty;
            }
        }

        /// <summary>
        /// 检验服务状态
        /// checkCardNone:: 检测卡类型设置是否为[无],默认检测
        /// </summary>
        /// <returns></returns>
        public static bool CheckService(bool checkCardNone)
        {
            if (!HasService()) { return false; }
            InitCardData();
            // With checkCardNone set, the check fails when both reader entries are empty or
            // "none", even if the service process is running.
            if (checkCardNone && !HasSettingCard())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 读写卡统一请求方法
        /// </summary>
        /// <param name="type">读写操作类型</param>
        /// <param name="writeStr">写卡提交的字符串</param>
        /// <returns></returns>
        public static CardResultDataModel GetICCardData(string type, string writeStr = "")
        {
            // Initializes only when the field is null. Unlike CheckService, this does not reload
            // the ini file.
            if (CardSetting == null) { InitCardData(); }
            var dic = new Dictionary<string, string>();
            // The check string is stamped with the current local time and then encrypted, so each
            // request carries a fresh value.
            var PDChek = GetEncString3(GetPDCheckString(ErpVersion));
            var key = GetEncString3(GlobalClass.Config?.Pos_Card_Pwd);
            dic.Add("OperType", type);
            dic.Add("CscType", CardSetting.CardType);
            dic.Add("InputString", writeStr);
            dic.Add("PDKey", key);
            dic.Add("PDChek", PDChek);
            dic.Add("ErpVersion", ErpVersion);
            dic.Add("ErpVersionActuality", ErpVersionActuality);

            // The code below uses ?. on the model. A null model therefore skips the retry
            // (CheckKeyFlag null is not "-1") and is returned as null.
            var model = HttpHelper.PostResponse<CardResultDataModel>(CardSetting.PostUrl, dic, 3000);

            if (ErpVersion == "ZHJ")
            {
                //判断是否是读卡，并且返回码不等于0
                if (type == EnumCardOperateType.ReadCard.ToString())
                {
                    if (model?.RetCode != "0")
                    {
                        //返回码不是0需要判断是否是内卡
                        if (model?.CheckKeyFlag == "-1")
                        {
                            //再次读取
                            dic["PDKey"] = GetEncString3("NoPWD");
                            // Resends once, with PDKey replaced by the encrypted "NoPWD" string.
                            // This second reply replaces the first whatever its code.
                            model = HttpHelper.PostResponse<CardResultDataModel>(CardSetting.PostUrl, dic, 3000);
                        }
                    }
                }
            }
            return model;
        }

        /// <summary>
        /// 读卡器初始化-获取当前适配的读卡配置
        /// </summary>
        /// <returns></returns>
        public static bool InitCardSetting(Dictionary<string, string> dic)
        {
            InitCardData();
            // The caller's dictionary is filled in place, so it must not already hold any of these
            // keys, or Add throws ArgumentException.
            if (dic == null) { dic = new Dictionary<string, string>(); }
            var PDChek = GetEncString3(GetPDCheckString(ErpVersion));
            var operateType = EnumCardOperateType.CompatibleCard;
            dic.Add("OperType", operateType.ToString());
            dic.Add("CscType", "");
            dic.Add("InputString", "");
            dic.Add("PDKey", "");
            dic.Add("PDChek", PDChek);
            dic.Add("ErpVersion", ErpVersion);
            dic.Add("ErpVersionActuality", ErpVersionActuality);

            var model = HttpHelper.PostResponse<CardResultDataModel>(CardSetting.PostUrl, dic, 3000);
            // Success means only that a reply was deserialized; its RetCode is not examined.
            return model != null;
        }

        /// <summary>
        /// 判定是否支持提速-HCE-300读卡器
        /// </summary>
        /// <returns></returns>
        public static bool IsHce300Device()
        {
            var isHce300Device = false;
            // Requires CardSetting to be loaded first. The match is a case-insensitive substring
            // test, so both "HCE-300 USB" and "Hce300" qualify.
            if (!string.IsNullOrEmpty(CardSetting.CscSupCK))
            {
                var val = CardSetting.CscSupCK.ToLower();
                if (val.Contains("hce-300") || val.Contains("hce300"))
                {
                    isHce300Device = true;
                }
            }
            return isHce300Device;
        }

        /// <summary>
        /// 是否是HUM读卡服务
        /// </summary>
        /// <returns></returns>
        public static bool HasService()
        {
            var process = Process.GetProcessesByName("km_readcard");
            // Looks only for a running process named km_readcard. GetProcessesByName returns an
            // empty array when no such process exists.
            return process != null && process.Length > 0;
        }

        /// <summary>
        /// 处理返回卡串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string HandleCardString(string str)
        {
            var val_str = str;
            // IC cards take the fixed-width path and magnetic cards the header/footer path; any
            // other type returns the string unchanged.
            if (CardSetting?.CardType == IniEnumCardTypeCode.IC.ToString())
            {
                return GetICCardHandleString(str);
            }
            if (CardSetting?.CardType == IniEnumCardTypeCode.CK.ToString())
            {
                val_str = GetCKCardHandleString(str);
            }
            return val_str;
        }

        /// <summary>
        /// 统一处理IC卡的读出串= 实卡号(20位) +操作流水(7位) + AES 校验(8位)；
        /// 解析出实卡号
        /// </summary>
        /// <returns></returns>
        private static string GetICCardHandleString(string str)
        {
            var val_str = str;
            // Example: a 35-character read (20-character card number, 7-digit serial, 8-character
            // check) yields its first 20 characters. A null string, or one of 20 characters or
            // fewer, is returned untouched, asterisks included.
            var substrlen = 20;//需要截取的位数
            if (!string.IsNullOrEmpty(str) && str.Length > substrlen)
            {
                val_str = str.Substring(0, substrlen);
                //H5264配置卡号后加了很多输出 HJCP-575
                val_str = val_str.Replace("*", "").Trim();
            }
            return val_str;
        }

        /// <summary>
        /// 处理磁卡读卡的返回串=前缀+实际卡号+后缀
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string GetCKCardHandleString(string str)
        {
            // If stripping throws, for example when the read is shorter than the header, the catch
            // returns whatever val_str held at that point.
            var val_str = str;

            try
            {
                //齐全_ICSP-223系统集成标准读卡服务磁卡支持按1个(多个)字符去除-不全等
                if (CardSetting?.CscRemovelen == "1")
                {

                    //因可能存在前后缀部分值相同，例如：TM12？002657534？，则截取卡号需要根据长度
                    if (!string.IsNullOrEmpty(CardSetting.CscHeader))
                    {
                        // Length mode strips without checking content. With header "TM12?" and
                        // footer "?", "TM12?002657534?" becomes "002657534".
                        val_str = str.Substring(CardSetting.CscHeader.Length);
                    }
                    //后缀
                    if (!string.IsNullOrEmpty(CardSetting.CscFooter))
                    {
                        val_str = val_str.Substring(0, val_str.Length - CardSetting.CscFooter.Length);
                    }
                }
                else
                {
                    // In this mode each affix is removed only when the read actually starts or
                    // ends with it, so an unmatched header leaves the string whole.
                    if (!string.IsNullOrEmpty(CardSetting.CscHeader) && str.StartsWith(CardSetting.CscHeader))
                    {
                        val_str = str.Substring(CardSetting.CscHeader.Length);
                    }
                    //后缀
                    if (!string.IsNullOrEmpty(CardSetting.CscFooter) && val_str.EndsWith(CardSetting.CscFooter))
                    {
                        val_str = val_str.Substring(0, val_str.Length - CardSetting.CscFooter.Length);
                    }
                }
            }
            catch (Exception) { }
            return val_str;
        }

        /// <summary>
        /// 调用DLL
        /// </summary>
        public static string GetEncString3(string encString)
        {
            var msg = "";
            // Null or empty input returns an empty string without calling the DLL.
            if (string.IsNullOrEmpty(encString)) { return msg; }
            try
            {
                var pOutBuf = IntPtr.Zero;
                var lpResult = (uint)0;
                var result = KMEncHelpApi.EncStringCard(encString, out pOutBuf, out lpResult);
                // The native buffer is read as a null-terminated ANSI string before FreeMemory
                // releases it. The pointer is no longer valid after the release.
                msg = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(pOutBuf);
                KMEncHelpApi.FreeMemory(pOutBuf);
            }
            catch (Exception)
            {
                // A DLL that cannot be loaded, or a failing call, lands here, normally with msg
                // still empty.
                return msg;
            }
            return msg;
        }

        /// <summary>
        /// 调用dll解密
        /// </summary>
        /// <param name="decString"></param>
        /// <returns></returns>
        private static string GetDecStr(string decString)
        {
            var msg = "";
            // Only null is rejected here; an empty string is still passed to DecStringCard.
            if (decString == null) { return msg; }
            try
            {
                var pOutBuf = IntPtr.Zero;
                var lpResult = (uint)0;
                var result = KMEncHelpApi.DecStringCard(decString, out pOutBuf, out lpResult);
                msg = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(pOutBuf);
                KMEncHelpApi.FreeMemory(pOutBuf);
            }
            catch (Exception)
            {
            }
            return msg;
        }

        /// <summary>
        /// 获取ERP-校验时间格式字符串
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        private static string GetPDCheckString(string version)
        {
            // Uses local time. For example, version "ADV10" becomes "ADV102022@" followed by the
            // timestamp in yyyy-MM-dd HH:mm:ss format.
            var dates = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss}";
            return version + "2022@" + dates;
        }

        private static void InitCardData()
        {
            // The instance is kept once created and every field below is overwritten, so anything
            // holding the reference sees the reloaded values.
            if (CardSetting == null)
            {
                CardSetting = new CardSettingModel();
            }

            CardSetting.PostUrl = IniCardConfig.ReadCardValueByKey("PostUrl", "");
            var cardConfig = IniCardConfig.ReadCardValueByKey("CardType", "");
            // The raw ini value is mapped through GetCardTypeByIniType, and HandleCardString
            // compares against this mapped value.
            CardSetting.CardType = IniCardConfig.GetCardTypeByIniType(cardConfig);
            CardSetting.CscSup = IniCardConfig.ReadCardValueByKey("CscSup", "");
            CardSetting.CscCom = IniCardConfig.ReadCardValueByKey("CscCom", "");
            // A missing or non-numeric sector becomes 0.
            CardSetting.CscM1sector = int.TryParse(IniCardConfig.ReadCardValueByKey("CscM1sector", ""), out var sector) ? sector : 0;
            CardSetting.CscHeader = IniCardConfig.ReadCardValueByKey("CscHeader", "");
            CardSetting.CscFooter = IniCardConfig.ReadCardValueByKey("CscFooter", "");
            CardSetting.CscSupCK = IniCardConfig.ReadCardValueByKey("CscSupCK", "");
            CardSetting.CscComCK = IniCardConfig.ReadCardValueByKey("CscComCK", "");
            CardSetting.CscRead = IniCardConfig.ReadCardValueByKey("CscRead", "");
            CardSetting.CscRemovelen = IniCardConfig.ReadCardValueByKey("CscRemovelen", "");
            // Continuous reading is enabled only for the exact value "1".
            GlobalClass.IsContinueReadCard = CardSetting?.CscRead == "1";
            // This must run after the fields are set, because HasSettingCard reads CscSup and
            // CscSupCK.
            GlobalClass.HasCard = HasSettingCard();
        }

        /// <summary>
        /// 判断读卡器设备是否为[无]
        /// </summary>
        /// <returns></returns>
        private static bool HasSettingCard()
        {
            // With no settings loaded, a reader is assumed to be present.
            if (CardSetting == null) { return true; }
            string[] noCardNameArry = new string[] { "none", "无" };
            var csdk = CardSetting.CscSup?.ToLower();
            var cck = CardSetting.CscSupCK?.ToLower();
            var hasCard = true;
            // The "none" test ignores case. The result is false only when both entries are empty,
            // "none" or "无". For example, CscSup "None" with an empty CscSupCK gives false, while
            // CscSup "none" with CscSupCK "HCE-300" gives true.
            if (string.IsNullOrEmpty(csdk) || noCardNameArry.Contains(csdk))
            {
                //磁卡有值IC卡无值都包含在清卡范围里
                if (string.IsNullOrEmpty(cck) || noCardNameArry.Contains(cck))
                {
                    hasCard = false;
                }
            }
            return hasCard;
        }

        /// <summary>
        /// 换卡
        /// </summary>
        /// <param name="type"></param>
        /// <param name="writeStr"></param>
        /// <returns></returns>
        public static ChangeCardResultDataModel GetChangeICCardData(string type, string writeStr = "")
        {
            if (CardSetting == null) { InitCardData(); }
            // Unlike GetICCardData, the first request sends no InputString or PDKey.
            var dic = new Dictionary<string, string>();
            var PDChek = GetEncString3(GetPDCheckString(ErpVersion));
            dic.Add("OperType", type);
            dic.Add("CscType", CardSetting.CardType);
            dic.Add("PDChek", PDChek);
            dic.Add("ErpVersion", ErpVersion);
            dic.Add("ErpVersionActuality", ErpVersionActuality);

            var model = HttpHelper.PostResponse<ChangeCardResultDataModel>(CardSetting.PostUrl, dic, 3000);

            if (ErpVersion == "ZHJ")
            {
                if (type == EnumCardOperateType.ReadCard.ToString())
                {
                    // Retries on any code other than "0", including a null model, without
                    // GetICCardData's CheckKeyFlag test. The indexer adds PDKey because the first
                    // form did not contain it.
                    if (model?.RetCode != "0")
                    {
                        dic["PDKey"] = GetEncString3("NoPWD");
                        model = HttpHelper.PostResponse<ChangeCardResultDataModel>(CardSetting.PostUrl, dic, 3000);
                    }
                }
            }
            return model;
        }
    }
}
