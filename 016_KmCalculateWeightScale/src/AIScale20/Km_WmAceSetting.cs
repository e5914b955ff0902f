using Km_CalculateWeightScale.AIScale20.AIFactory;
using Km_CalculateWeightScale.AIScale20.CodeScanGun;
using Km_CalculateWeightScale.BarcodePrint;
using Km_CalculateWeightScale.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.AIScale20
{
    /// <summary>
    /// AI电子秤系统设置
    /// </summary>
    public class Km_WmAceSetting
    {
        public const string Reg_Probation = "Probation";//是否已经过试用期
        public const string Reg_ProbationDate = "ProbationDate";//试用期开始时间
       
        /// <summary>
        /// Trial length in days; the values are kept under the registry names above.
        /// </summary>
        public const int ProbationNum = 15;//试用期 试用期为15天
        #region 全局变量

        #region 门店编码


        public static string Ym_poscode
        {
            get
            {
                // Read again from the INI file on every access, with no cache, so an outside edit
                // is seen at once.
                return ReadIni_String("AIScale", "poscode", "");
            }
            set
            {
                SetIni_String("AIScale", "poscode", value);
            }
        }

        #endregion


        #region 电子秤序列号
        public static string Ym_snno
        {
            get
            {
                return RegHelper.GetRegValue("SnNo");
            }
            set
            {
                RegHelper.SetRegValue("SnNo", value);
            }
        }
        #endregion
        #region 是否升级版本 Flag

        public static string Ym_oldFlag
        {
            get
            {
                return RegHelper.GetRegValue("OldFlag");
            }
            set
            {
                RegHelper.SetRegValue("OldFlag", value);
            }
        }

        #endregion
        #region 输出详情

        /// <summary>
        /// -1 means "not read yet". The first get loads the INI value (default 1), and later gets
        /// use this cache, so outside edits to the file are not seen.
        /// </summary>
        public static int _LogDetail = -1;

        public static bool LogDetail
        {
            get
            {
                if (_LogDetail == -1)
                {
                    _LogDetail = ReadIni_Int("AIScale", "logdetail", 1);
                }
                // Any stored value other than 1, including 2, reads as false.
                return _LogDetail == 1;
            }
            set
            {
                _LogDetail = value ? 1 : 0;
                SetIni_Int("AIScale", "logdetail", value ? 1 : 0);
            }
        }

        #endregion
        #region ERP 窗体句柄

        public static int ErpHandle
        {
            get;
            set;
        }

        #endregion
        #region 摄像机设置

        #region 摄像头名称
        public static string CameraName
        {
            get
            {
                return ReadIni_String("AIScale", "cameraname", "");
            }
            set
            {
                SetIni_String("AIScale", "cameraname", value);
            }
        }
        #endregion

        #region 摄像头ID
        public static int CameraId
        {
            get
            {
                return ReadIni_Int("AIScale", "cameraid", 0);
            }
            set
            {
                SetIni_Int("AIScale", "cameraid", value);
            }
        }
        #endregion
        #endregion
        #region 识别稳定设置


        /// <summary>
        /// Same lazy cache as _LogDetail: -1 marks "not loaded", so writing -1 through the setter
        /// makes the next get read the file again.
        /// </summary>
        private static int _MatchingStable = -1;
         /// <summary>
         ///识别稳定设置
         /// </summary>
        public static int MatchingStable
        {
            get
            {
                if (_MatchingStable == -1)
                {
                    _MatchingStable = ReadIni_Int("AIScale", "matchingstable", 0);
                }
                return _MatchingStable;
            }
            set
            {
                _MatchingStable = value;
                SetIni_Int("AIScale", "matchingstable", value);
            }
        }

        #endregion
        #region 是否显示图片
        private static int _IsShowImage = -1;
        /// <summary>
        /// 是否识别锁图片  0否  1是
        /// </summary>
        public static int IsShowImage
        {
            get
            {
                if (_IsShowImage == -1)
                {
                    _IsShowImage = ReadIni_Int("AIScale", "isshowimage", 1);
                }
                return _IsShowImage;
            }
            set
            {
                _IsShowImage = value;
                SetIni_Int("AIScale", "isshowimage", value);
            }
        }


        #endregion

        #region 产品码


        /// <summary>
        /// 产品码 1 10寸  2 8.2寸  3 21.5寸
        /// </summary>
        public static string ProductCode
        {
            get
            {
                return ReadIni_String("AIScale", "productcode", "");
            }
            set
            {
                SetIni_String("AIScale", "productcode", value);
            }
        }
        #endregion
        #region 条码输入设置

        /// <summary>
        /// ERP 窗体句柄
        /// </summary>
        public static int ErpHandle_Scan { get; set; }


        /// <summary>
        /// ERP类型
        /// </summary>
        public static ERPTYPE ErpFlag { get; set; }


        /// <summary>
        /// 后退键数量
        /// </summary>
        public static int MATCHBAR { get; set; }

        /// <summary>
        /// 保留小数点位数
        /// </summary>
        public static int CropPoint { get { return 10; } }

        /// <summary>
        /// 条码输入方式
        /// </summary>
        public static int KeyInputMode { get; set; }
        #endregion
        #region AI25控制
        private static int _AI25FLag = -1;
        public static bool AI25FLag
        {
            get
            {
                if (_AI25FLag == -1)
                {
                    _AI25FLag = ReadIni_Int("AIScale", "AI25FLag", 0);
                }
                return _AI25FLag == 1;
            }
            set
            {
                _AI25FLag = value ? 1 : 0;
                SetIni_Int("AIScale", "AI25FLag", value ? 1 : 0);
            }
        }

        public static int AI25ContentHandle
        {
            get
            {
                return ReadIni_Int("AIScale", "AI25_ContentHandle", 0);
            }
        }
        #endregion
        #region 操作方式

        /// <summary>
        /// Fallback used until LoadIniValue reads the INI key "WeigthToMatch".
        /// </summary>
        public static double WeigthToMatch = 0.02;


        private static int _PriceWithUnitg = -1;
        /// <summary>
        /// 重量参与取价
        /// </summary>
        public static bool PriceWithUnitg
        {

            get
            {
                if (_PriceWithUnitg == -1)
                {
                    _PriceWithUnitg = ReadIni_Int("AIScale", "PriceWithUnitg", 0);
                }
                return _PriceWithUnitg == 1;
            }
            set
            {
                _PriceWithUnitg = value ? 1 : 0;
                // Writes the cached 0/1 so the file and the cache always hold the same value.
                SetIni_Int("AIScale", "PriceWithUnitg", _PriceWithUnitg);
            }
        }


        private static int _SpeechFlag = -1;

        /// <summary>
        /// 是否开启语音提示
        /// </summary>
        public static bool SpeechFlag
        {

            get
            {
                if (_SpeechFlag == -1)
                {
                    _SpeechFlag = ReadIni_Int("AIScale", "SpeechFlag", 0);
                }
                return _SpeechFlag == 1;
            }
            set
            {
                _SpeechFlag = value ? 1 : 0;
                SetIni_Int("AIScale", "SpeechFlag", value ? 1 : 0);
            }
        }


        private static int _MatchCnt = -1;
        /// <summary>
        /// 要识别的图片数量
        /// </summary>
        public static int MatchCnt
        {

            get
            {
                if (_MatchCnt == -1)
                {
                    // Defaults to 4 when the key is missing; no range check is made, so 0 or
                    // negative values pass through.
                    _MatchCnt = ReadIni_Int("AIScale", "MatchCnt", 4);
                }
                return _MatchCnt;
            }
            set
            {
                _MatchCnt = value;
                SetIni_Int("AIScale", "MatchCnt", value);
            }
        }


        /// <summary>
        /// 上次识别的菜品编码
        /// </summary>
        public static string MatchedId = "";




        public static bool PrintFlag=false;

        /// <summary>
        /// 清除标识 是否已清除
        /// </summary>
        public static bool ClearFlag = false;



        public static bool SysCs = false;

        public static DeviceCollect Devices = new DeviceCollect();


        /// <summary>
        /// 识别缓冲
        /// </summary>
        public static List<LocalItemInfo> ERPItems = new List<LocalItemInfo>();

        /// <summary>
        /// 内存缓冲
        /// </summary>
        public static List<ItemImaPath> ERPItemsPath = new List<ItemImaPath>();


        public static bool ShowZeroBtn { get; set; }


        public static int BanFLag
        {
            get
            {
                return ReadIni_Int("AIScale", "banFlag", 0);
            }
        }


        public static string MerId
        {
            get
            {
                return ReadIni_String("AIScale", "MerId", "");
            }
            set
            {
                SetIni_String("AIScale", "MerId", value);
            }
        }

        public static int WeightTimer
        {
            get
            {
                // Read each time with a default of 100; the unit is set by the caller.
                return ReadIni_Int("AIScale", "WeightTimer", 100);
            }
            set
            {
                SetIni_Int("AIScale", "WeightTimer", value);
            }
        }

        public static int CraftDownPicFlag
        {
            get
            {
                return ReadIni_Int("AIScale", "CraftDownPicFlag", 0);
            }
            set
            {
                SetIni_Int("AIScale", "CraftDownPicFlag", value);
            }
        }

        public static int SFExitSDK
        {
            get
            {
                return ReadIni_Int("AIScale", "SFExitSDK", 0);
            }
            set
            {
                SetIni_Int("AIScale", "SFExitSDK", value);
            }
        }


        public static DateTime dtBeginMatch = DateTime.Now;
        #endregion

        /// <summary>
        /// 是否显示价格
        /// </summary>
        public static bool ShowMoney = false;

        /// <summary>
        /// 加速识别性能 仅用于KT平台
        /// </summary>
        public static bool SpeedMoney = false;


        /// <summary>
        /// 识别后延迟
        /// </summary>
        public static int MatchDelay = 0;

        /// <summary>
        /// 是否测试模式
        /// </summary>
        public static int TestMode = 0;

        public static bool SpeedNAudio = false;

        /// <summary>
        /// 是否需要用键盘操作
        /// 主要用于服装手推车上使用
        /// </summary>
        public static bool UseKeyBoard = false;



        /// <summary>
        /// 是否还在下载ERP商品 
        /// </summary>
        public static bool SyncItemFlag = false;

        public static ScaleOF MatchOF = ScaleOF.OFF;


        #endregion

        #region 方法
        /// <summary>
        /// 加载配置文件
        /// </summary>
        public static void LoadIniValue()
        {
            // Default 1 selects the direct-message path in Km_ScaleAIKey.KeyPress when a scan
            // handle is also set.
            KeyInputMode = ReadIni_Int("AIScale", "KeyInputMode", 1);
            ErpHandle_Scan = ReadIni_Int("AIScale", "SCANHANDLE", 0);
            // ErpFlag must be set before the YD, MerId and OTHERS checks below, which all read it.
            ErpFlag = GetERPType();
            ErpHandle = ReadIni_Int("AIScale", "erphandle", 0);
            WeigthToMatch = Convert.ToDouble(ReadIni_String("AIScale", "WeigthToMatch", "0.02"));
            MATCHBAR = ReadIni_Int("AIScale", "MATCHBAR", 0);
            MatchDelay = ReadIni_Int("AIScale", "MATCHDELAY", 0);
            TestMode = ReadIni_Int("AIScale", "TESTMODE", 0);

            // Any delay outside 0-1000 is reset to 0 and not clamped, so 1500 becomes 0 and not
            // 1000.
            if (MatchDelay < 0 || MatchDelay > 1000)
            {
                MatchDelay = 0;
            }

            if (ErpFlag == ERPTYPE.YD)
            {
                //云店 不使用输入方式
                KeyInputMode = 0;
            }

            if (ReadIni_Int("AIScale", "ShowZeroBtn", 0) == 1)
            {
                ShowZeroBtn = true;
            }
            else
            {
                ShowZeroBtn = false;
            }

            //是否显示价格
            if (ReadIni_Int("AIScale", "ShowMoney", 0) == 1)
            {
                ShowMoney = true;
            }

            if (ReadIni_Int("AIScale", "SpeedMoney", 0) == 1)
            {
                SpeedMoney = true;
            }

            if (ReadIni_Int("AIScale", "SpeedNAudio", 0) == 1)
            {
                SpeedNAudio = true;
            }

            //mreid
            if (MerId == "" || MerId == "0")
            {
                AutoMerId();
            }

            if (ReadIni_Int("AIScale", "UseKeyBoard", 0) == 1)
            {
                UseKeyBoard = true;
            }

            if (ErpFlag == ERPTYPE.OTHERS)
            {
                BarPrintJob.CashierNo = ReadIni_String("AIScale", "PrintOperNo", "");
                BarPrintJob.PriceGrant = ReadIni_String("AIScale", "PriceGrant", "");
            }

            //打印设置默认关闭
            BarPrintJob.PrintFlag = false;

            // When the UI hides the match bar, MATCHBAR is forced to 1 and the INI value is
            // ignored.
            if (!AIScaleFactory.GetAiJob().GetUIInfo().MatchBarVisible)
            {
                MATCHBAR = 1;
            }


        }

        /// <summary>
        /// 获取ERP类型
        /// </summary>
        /// <returns></returns>
        private static ERPTYPE GetERPType()
        {
            // OTHERS is the fallback: an unknown or empty ERPFLAG with no UNIONPAY handle gives
            // OTHERS.
            ERPTYPE eRPTYPE = ERPTYPE.OTHERS;

            string eFlag = ReadIni_String("AIScale", "ERPFLAG", "");

            if (eFlag == "YD")
            {
                eRPTYPE = ERPTYPE.YD;
            }
            else if (eFlag == "ZY")
            {
                eRPTYPE = ERPTYPE.ZY;
            }
            else if (eFlag=="ADV")
            {
                eRPTYPE = ERPTYPE.ADV;
            }
            else if (ReadIni_String("UNIONPAY", "union_handleC", "") != "")
            {
                eRPTYPE = ERPTYPE.CS;
            }
            return eRPTYPE;
        }


        /// <summary>
        /// 云店 商超自动获取商家ID
        /// </summary>
        private static void AutoMerId()
        {
            if (ErpFlag == ERPTYPE.OTHERS)
            {
                string jsonStr = ReadIni_String("UNIONPAY", "init", "");

                if (!string.IsNullOrEmpty(jsonStr))
                {
                    try
                    {
                        // Takes "custId" from the UNIONPAY init JSON; a missing key or bad JSON
                        // throws, is swallowed, and MerId keeps its old value.
                        MerId = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jsonStr)["custId"].ToString();
                    }
                    catch { }
                }
            }
        }


        public static void SetIni_Int(string section, string keyname, int keyvalue)
        {
            // Every read and write builds a new reader for kmjxc.ini in the startup folder, so all
            // settings share this one file.
            Km_ScaleIniFile km_ScaleIniFile = new Km_ScaleIniFile(Path.Combine(Application.StartupPath, "kmjxc.ini"));
            km_ScaleIniFile.WriteInt(section, keyname, keyvalue);
        }

        public static void SetIni_String(string section, string keyname, string keyvalue)
        {
            Km_ScaleIniFile km_ScaleIniFile = new Km_ScaleIniFile(Path.Combine(Application.StartupPath, "kmjxc.ini"));
            km_ScaleIniFile.WriteString(section, keyname, keyvalue);
        }

        public static string ReadIni_String(string section, string keyname, string defvalue)
        {
            Km_ScaleIniFile km_ScaleIniFile = new Km_ScaleIniFile(Path.Combine(Application.StartupPath, "kmjxc.ini"));
            return km_ScaleIniFile.ReadString(section, keyname, defvalue);
        }

        public static int ReadIni_Int(string section, string keyname, int defvalue)
        {
            Km_ScaleIniFile km_ScaleIniFile = new Km_ScaleIniFile(Path.Combine(Application.StartupPath, "kmjxc.ini"));
            return km_ScaleIniFile.ReadInt(section, keyname, defvalue);
        }


        

        #endregion
    }
}
