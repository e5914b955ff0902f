/*
 * Reads and writes card-reader settings in the DEVICE section of ICService\kmreadcard.ini under
 * the application folder, and uses them to classify the reader and clean raw card input. Each
 * query method reads the file again on every call through ReadCardValueByKey, so edits made with
 * WriteCardValueByKey take effect at once. The card-type text stored in the file is mapped to
 * IniEnumCardTypeCode through a fixed lookup table. The string-handling methods strip the
 * configured header and footer from swiped data only when the stored type contains 磁卡.
 */
using K.Core.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace K.Core.IniConfig
{
    public static class IniCardConfig
    {
        public const string PostUrlKey = "PostUrl";
        public const string CardTypeKey = "CardType";
        public const string CscSupKey = "CscSup";
        public const string CscComKey = "CscCom";
        public const string CscM1sectorKey = "CscM1sector";
        public const string CscHeaderKey = "CscHeader";
        public const string CscFooterKey = "CscFooter";
        public const string CscSupCKKey = "CscSupCK";
        public const string CscComCKKey = "CscComCK";
        public const string CscReadKey = "CscRead";
        public const string CscRemovelenKey = "CscRemovelen";
        private const string DeviceSectionVal = "DEVICE";

        /// <summary>
        /// Absolute path built from the application base directory, so it does not depend on the
        /// current working directory.
        /// </summary>
        private static string cardIniPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ICService\\kmreadcard.ini");

        /// <summary>
        /// Maps the card-type text as stored in the ini file to a code; both IC entries, including
        /// the combined IC plus magnetic reader, map to IC.
        /// </summary>
        private static Dictionary<string, IniEnumCardTypeCode> CardTypeCollection;

        static IniCardConfig()
        {
            //初始化卡类型值
            if (CardTypeCollection == null)
            {
                CardTypeCollection = new Dictionary<string, IniEnumCardTypeCode>();
                CardTypeCollection.Add("磁卡[MAG]", IniEnumCardTypeCode.CK);
                CardTypeCollection.Add("IC卡[IC]", IniEnumCardTypeCode.IC);
                CardTypeCollection.Add("IC卡[IC]+磁卡[MAG]", IniEnumCardTypeCode.IC);
            }
        }

        /// <summary>
        /// Reverse of the lookup table for writing: CK gives "磁卡[MAG]", while IC and any other code
        /// give "IC卡[IC]", so the combined text is not produced here.
        /// </summary>
        public static string GetCardTypeValueByCode(IniEnumCardTypeCode code)
        {
            string result = "IC卡[IC]";
            switch (code)
            {
                case IniEnumCardTypeCode.CK:
                    result = "磁卡[MAG]";
                    break;
                case IniEnumCardTypeCode.IC:
                    result = "IC卡[IC]";
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds a display key by joining the device name, the card name and the code's name,
        /// ending with '&amp;'; for example, deviceName "R1" with CK gives "R1磁卡CK&amp;".
        /// </summary>
        public static string GetCardNameBy(string deviceName, IniEnumCardTypeCode code)
        {
            string result = "IC卡";
            switch (code)
            {
                case IniEnumCardTypeCode.CK:
                    result = "磁卡";
                    break;
                case IniEnumCardTypeCode.IC:
                    result = "IC卡";
                    break;
                default:
                    break;
            }

            return string.Format("{0}{1}{2}&", deviceName, result, code);
        }

        /// <summary>
        /// Returns the enum name, such as "CK", for known ini text, and "IC" for anything not in
        /// the table.
        /// </summary>
        public static string GetCardTypeByIniType(string cardTypeStr)
        {
            string result = "IC";
            if (CardTypeCollection.ContainsKey(cardTypeStr))
            {
                result = CardTypeCollection[cardTypeStr].ToString();
            }
            return result;
        }

        /// <summary>
        /// Unlike GetCardTypeByIniType, this returns the code's numeric value as text, and an empty
        /// string when the key is missing or its text is not in the table.
        /// </summary>
        public static string GetCardOperate()
        {
            string result = "";
            //读取设备类型
            string cardTypeStr = IniCardConfig.ReadCardValueByKey(IniCardConfig.CardTypeKey, "");
            if (!string.IsNullOrEmpty(cardTypeStr))
            {
                if (CardTypeCollection.ContainsKey(cardTypeStr))
                {
                    result = ((int)CardTypeCollection[cardTypeStr]).ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// True for any type text containing 磁卡, which includes the combined IC plus magnetic
        /// entry, when CscSupCK is blank or set to "无".
        /// </summary>
        public static bool NeedHandleCardString()
        {
            bool result = false;

            string cardTypeStr = IniCardConfig.ReadCardValueByKey(IniCardConfig.CardTypeKey, "");
            string cardRanType = IniCardConfig.ReadCardValueByKey(IniCardConfig.CscSupCKKey, "");

            if (cardTypeStr.Contains("磁卡"))
            {
                if (string.IsNullOrEmpty(cardRanType) || cardRanType == "无")
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 是否需要处理卡传入的字符串，针对读卡器没有回回车的功能。
        /// </summary>
        /// <returns></returns>
        public static bool NeedHandleCardString_NoEnter()
        {
            bool result = false;

            string cardTypeStr = IniCardConfig.ReadCardValueByKey(IniCardConfig.CardTypeKey, "");
            string cardRanType = IniCardConfig.ReadCardValueByKey(IniCardConfig.CscSupCKKey, "");
            string startStr = IniCardConfig.ReadCardValueByKey(IniCardConfig.CscHeaderKey, "");
            string endStr = IniCardConfig.ReadCardValueByKey(IniCardConfig.CscFooterKey, "");
            string removelenFlag = IniCardConfig.ReadCardValueByKey(IniCardConfig.CscRemovelenKey, "");

            if (cardTypeStr.Contains("磁卡"))
            {
                if (string.IsNullOrEmpty(cardRanType) || cardRanType == "无")
                {
                    // The fixed-length removal mode (CscRemovelen "1") is excluded, and at least a
                    // header or a footer must be configured, otherwise there is nothing to strip.
                    if (removelenFlag != "1")
                    {
                        if (!string.IsNullOrEmpty(startStr) || !string.IsNullOrEmpty(endStr))
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 是否需要发送卡的事件，针对读卡器没有回回车的功能。
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static bool NeedStartEnd_NoEnter(string code)
        {
            bool result = false;

            string startStr = IniCardConfig.ReadCardValueByKey(IniCardConfig.CscHeaderKey, "");
            string endStr = IniCardConfig.ReadCardValueByKey(IniCardConfig.CscFooterKey, "");

            // Matches when the code starts with a configured header or ends with a configured
            // footer; with neither configured the result is always false.
            if ((!string.IsNullOrEmpty(startStr) && code.StartsWith(startStr)) || (!string.IsNullOrEmpty(endStr) && code.EndsWith(endStr)))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 处理读卡器传入的字符串，针对读卡器没有回回车的功能。
        /// </summary>
        /// <param name="srcStr"></param>
        /// <returns></returns>
        public static string HandleCardString_NoEnter(string srcStr)
        {
            string result = srcStr;
            if (!string.IsNullOrEmpty(srcStr))
            {
                string cardTypeStr = IniCardConfig.ReadCardValueByKey(IniCardConfig.CardTypeKey, "");
                if (cardTypeStr.Contains("磁卡"))
                {
                    string startStr = IniCardConfig.ReadCardValueByKey(IniCardConfig.CscHeaderKey, "");
                    string endStr = IniCardConfig.ReadCardValueByKey(IniCardConfig.CscFooterKey, "");

                    // Each marker is removed only when it is actually present, and the footer test
                    // runs on the already shortened text; for header "AB", footer "Z" and input
                    // "AB1234Z" the result is "1234".
                    if (!string.IsNullOrEmpty(startStr) && srcStr.StartsWith(startStr))
                    {
                        result = srcStr.Substring(startStr.Length);
                    }
                    if (!string.IsNullOrEmpty(endStr) && result.EndsWith(endStr))
                    {
                        result = result.Substring(0, result.Length - endStr.Length);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the input unchanged when it is null or empty, or when the stored type is not
        /// magnetic.
        /// </summary>
        public static string HandleCardString(string srcStr)
        {
            string result = srcStr;
            if (!string.IsNullOrEmpty(srcStr))
            {
                //读取设备类型
                string cardTypeStr = IniCardConfig.ReadCardValueByKey(IniCardConfig.CardTypeKey, "");
                if (cardTypeStr.Contains("磁卡"))
                {
                    string startStr = IniCardConfig.ReadCardValueByKey(IniCardConfig.CscHeaderKey, "");
                    string endStr = IniCardConfig.ReadCardValueByKey(IniCardConfig.CscFooterKey, "");
                    string removelenFlag = IniCardConfig.ReadCardValueByKey(IniCardConfig.CscRemovelenKey, "");

                    // With CscRemovelen "1" the header and footer lengths are cut off without
                    // checking that the text starts or ends with them; for header "AB", footer "Z"
                    // and input "XY1234W" the result is "1234".
                    if (removelenFlag == "1")
                    {
                        if (!string.IsNullOrEmpty(startStr))
                        {
                            result = srcStr.Substring(startStr.Length);
                        }
                        if (!string.IsNullOrEmpty(endStr))
                        {
                            result = result.Substring(0, result.Length - endStr.Length);
                        }
                    }
                    else
                    {
                        // Otherwise the same conditional stripping as HandleCardString_NoEnter is
                        // applied.
                        if (!string.IsNullOrEmpty(startStr) && srcStr.StartsWith(startStr))
                        {
                            result = srcStr.Substring(startStr.Length);
                        }
                        if (!string.IsNullOrEmpty(endStr) && result.EndsWith(endStr))
                        {
                            result = result.Substring(0, result.Length - endStr.Length);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 读取实体
        /// </summary>
        public static string ReadCardValueByKey(string key, string def)
        {
            // Reads at most 1024 characters from the DEVICE section; callers pass "" as the
            // default, and any exception also yields "".
            try
            {
                var value = new System.Text.StringBuilder(1024);
                WinHandleIni.GetPrivateProfileString(DeviceSectionVal, key, def, value, 1024, cardIniPath);
                return value.ToString();
            }
            catch (Exception)
            {
            }
            return "";
        }

        /// <summary>
        /// 写入配置项
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void WriteCardValueByKey(string key, string value)
        {
            try
            {
                // Creates an empty file first when none exists, then writes the key into the
                // DEVICE section; any failure is silently ignored.
                if (!System.IO.File.Exists(cardIniPath))
                {
                    System.IO.File.Create(cardIniPath).Close();
                }
                WinHandleIni.WritePrivateProfileString(DeviceSectionVal, key, value, cardIniPath);

            }
            catch (Exception)
            {
            }
        }

    }
}
