using System;
using System.Data;
using System.Reflection;

namespace midevel
{
    /// <summary>
    /// Settings shared by the pages and the finance interfaces. Loaded from MideVel.ini [app_env]
    /// under the member names; the main form sets the voucher choices (date, sheet type, file).
    /// </summary>
    public static class MideVelParm
    {
        // main form
        public static string VoucherDate = "", SheetType = "", FilePath = "", FileName = "", FileType = ".TXT";
        public static string InterfaceType = "", SubBranch = "*", SubBranchName = "", DisplayAmt = "", Conect_Yongy = "", gs_ac_u8_id = "";
        // back end
        public static string VsersionSet = "", SeverNameSet = "", DatabaseSet = "", XLSUrl = "", XLSCustNo = "";
        public static string BranchNo = "", BranchSysFlag = "", BSBaseIni = "", FileDir = "", WordFlag = "";
        // Kingdee EAS
        public static string EAS_Url = "", EAS_Port = "", EAS_User = "", EAS_Pwd = "", EAS_Way = "", EAS_Data = "", EAS_Language = "", EAS_Company = "";
        public static int EAS_DbType = 0;
        // Kingdee K3Cloud
        public static string KeeUrl = "", Keedate = "", KeeUser = "", KeePwd = "", KeePort = "", KeeZp = "", KeeHszj = "";
        // Kingdee cloud (public)
        public static string KingDeerUrl = "", KingDeerAcctID = "", KingDeerAppID = "", KingDeerAppSec = "", KingDeerUserName = "", KingDeerUserLCID = "", KingDeerUserOrgNum = "", KingDeerZP = "";
        // Yonyou HRP
        public static string HRP_url = "", HRP_usercode = "", HRP_password = "", HRP_orgcode = "", HRP_hrpsystem = "", HRP_accbookcode = "";
        // Yonyou T+
        public static string YongyUrl = "", YongyAppkey = "", YongyAppsecret = "", YongyOpenToken = "", YongyOrigid = "";
        public static long NextVoucherNum = 0;
        public static DataTable YonyDTerr;

        /// <summary>Reads every member that has a key in [app_env] of the given ini file.</summary>
        public static void Load(string iniFile)
        {
            MideVelIniFile ini = new MideVelIniFile(iniFile);
            foreach (FieldInfo f in typeof(MideVelParm).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (f.FieldType == typeof(DataTable) || f.Name == "FileDir") { continue; }
                string v = ini.ReadString("app_env", f.Name, null);
                if (v == null) { continue; }
                if (f.FieldType == typeof(string)) { f.SetValue(null, v); }
                else if (f.FieldType == typeof(int)) { f.SetValue(null, Km_ConverHelper.StrToInt(v)); }
                else if (f.FieldType == typeof(long)) { f.SetValue(null, Km_ConverHelper.StrToLong(v)); }
            }
        }
    }
}
