/*
 * Wraps a native scale-recognition library. Static methods call its exports through P/Invoke, pass
 * StringBuilder or byte-array buffers for the data going in and out, and turn its integer return
 * codes into user-facing messages. InitFlag and CameraFlag start at waiting codes 9000 and 9004,
 * and Init and SetCamera replace them with real results. MachingItem calls AutoDetect only after
 * both flags are 0 and ItemPathFlag is true. Product-image lookups resolve to a path relative to
 * ScaleAIFile, downloading the file if needed, and LoggerAI sends all messages to the ScaleAI log
 * path.
 */
using Km_CalculateWeightScale.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.AIScale20
{
    /// <summary>
    /// Holds no instance state: every member is static, so the flags below are shared by all
    /// callers in the process.
    /// </summary>
    public class Km_AI_WmAce
    {
        /// <summary>
        /// 系统启动后的初始化结果，为0激活有效，其他值视为无效
        /// </summary>
        public static int InitFlag = 9000;
        /// <summary>
        /// 摄像头读取初始化结果，0为正常
        /// </summary>
        public static int CameraFlag = 9004;
        /// <summary>
        /// 本机识别数据是否正常
        /// </summary>
        public static Boolean ItemPathFlag = false;
        /// <summary>
        /// The same tenant string goes into both InitPos and UnBind, so binding and unbinding
        /// always target the same tenant.
        /// </summary>
        const string Ym_tenant = "TENANT_CODE";    //租户代码固定

        /// <summary>
        /// Every import uses StdCall and ANSI marshaling. StringBuilder arguments therefore go out
        /// as writable ANSI buffers, and the caller must size each one before the native code fills
        /// it.
        /// </summary>
        [DllImport(@"ScaleAIFile\WmAceKG-x86.dll", EntryPoint = "Init", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _Init();
        /// <summary>
        /// All three buffers are inputs here and are built from the strings in InitPos.
        /// </summary>
        [DllImport(@"ScaleAIFile\WmAceKG-x86.dll", EntryPoint = "InitPos", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _InitPos(StringBuilder tenant, StringBuilder poscode, StringBuilder snno);
        [DllImport(@"ScaleAIFile\WmAceKG-x86.dll", EntryPoint = "UnBindPos", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int UnBindPos(StringBuilder tenant, StringBuilder snno);
        [DllImport(@"ScaleAIFile\WmAceKG-x86.dll", EntryPoint = "SetCameraId", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int SetCameraId(int num);
        /// <summary>
        /// The native side writes the two image paths into the caller's buffers, which GetBitmap
        /// sizes at 250 characters each.
        /// </summary>
        [DllImport(@"ScaleAIFile\WmAceKG-x86.dll", EntryPoint = "GetScaleBitmap", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int GetScaleBitmap(StringBuilder path1, StringBuilder path2);
        [DllImport(@"ScaleAIFile\WmAceKG-x86.dll", EntryPoint = "SaveScaleSetting", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int SaveScaleSetting(int x, int y, int width, int height);
        /// <summary>
        /// The four ints are passed by reference, so the native code writes the stored region
        /// straight into the caller's variables.
        /// </summary>
        [DllImport(@"ScaleAIFile\WmAceKG-x86.dll", EntryPoint = "GetScaleSetting", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int GetScaleSetting(ref int x, ref int y, ref int width, ref int height);
        [DllImport(@"ScaleAIFile\WmAceKG-x86.dll", EntryPoint = "ExportData", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ExportData(StringBuilder path);
        [DllImport(@"ScaleAIFile\WmAceKG-x86.dll", EntryPoint = "ImportData", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ImportData(StringBuilder path);
        [DllImport(@"ScaleAIFile\WmAceKG-x86.dll", EntryPoint = "ClearTrainedData", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ClearTrainedData();
        [DllImport(@"ScaleAIFile\WmAceKG-x86.dll", EntryPoint = "Close", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int _Close();
        [DllImport(@"ScaleAIFile\WmAceKG-x86.dll", EntryPoint = "AutoDetect", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int AutoDetect(StringBuilder productcode, StringBuilder sessionId);
        /// <summary>
        /// Code and name are taken as raw byte arrays so that no ANSI conversion happens, and the
        /// UTF-8 bytes from FeedBack reach the library unchanged.
        /// </summary>
        [DllImport(@"ScaleAIFile\WmAceKG-x86.dll", EntryPoint = "SetFeedBack", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int SetFeedBack(byte[] code, StringBuilder sessionId, bool hit, byte[] productname);
        /// <summary>
        /// The native order is name, then code, then the output path, which is the reverse of the
        /// (code, name) order in GetImag and DownImag.
        /// </summary>
        [DllImport(@"ScaleAIFile\WmAceKG-x86.dll", EntryPoint = "SelectByName", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int SelectByName(byte[] productname, byte[] productcode, StringBuilder path);

        /// <summary>
        /// 系统启动激活验证（不绑定订阅POS编码）
        /// </summary>
        public static int Init()
        {
            // Checking for the library file first turns a missing DLL into code 9001, instead of
            // the DllNotFoundException that the first P/Invoke call to _Init would throw.
            string strengthpath = Path.Combine(Application.StartupPath, @"ScaleAIFile\WmAceKG-x86.dll");
            if (!File.Exists(strengthpath))
            {
                InitFlag = 9001;
                return 9001;    //文件缺失
            }
            // Only an exact empty string is caught here, and it yields 9002 without ever calling
            // the native Init.
            if (Km_WmAceSetting.Ym_poscode == "")
            {
                InitFlag = 9002;
                return 9002;    //Mac获取不到
            }
            // Storing the native result in InitFlag is what later lets MachingItem proceed,
            // because recognition runs only when this value is 0.
            InitFlag = _Init();
            return InitFlag;
        }

        /// <summary>
        /// POS激活验证
        /// </summary>
        /// <param name="str_snno">激活码</param>
        public static int InitPos(string str_snno = "")
        {
            // When no code is passed, the stored activation code is used, so callers can
            // re-activate without asking the user again.
            if (str_snno == "")
                str_snno = Km_WmAceSetting.Ym_snno;
            StringBuilder snno = new StringBuilder(str_snno);
            StringBuilder tenant = new StringBuilder(Ym_tenant);
            StringBuilder poscode = new StringBuilder();
            // If the old-style flag is "1", the POS code becomes "AI" plus the configured code.
            // Otherwise a MAC address is prepended, so MAC value M and configured code 01 give
            // M01.
            if (!string.IsNullOrEmpty(Km_WmAceSetting.Ym_oldFlag) && Km_WmAceSetting.Ym_oldFlag == "1")
            {
                poscode.Append("AI" + Km_WmAceSetting.Ym_poscode);
            }
            else
            {
                // The first MAC found is written to the registry under "Mac" and read back on
                // later calls, so the composed POS code stays the same from run to run while that
                // value is kept.
                string mac = RegHelper.GetRegValue("Mac");
                if (string.IsNullOrEmpty(mac))
                {
                    mac = MacHelper.GetMac();
                    RegHelper.SetRegValue("Mac", mac);
                }             
                poscode.Append(mac + Km_WmAceSetting.Ym_poscode);
            }
            LoggerAI.LogInfo("激活状态验证pos编码" + poscode.ToString());
            // The activation result is only returned and is not written to InitFlag, so
            // MachingItem stays blocked until Init succeeds.
            return _InitPos(tenant, poscode, snno);
        }

        /// <summary>
        /// 设置摄像头序号(AI托传入/OPOS模组传入)
        /// </summary>
        public static int SetCamera(int num = 0)
        {
            // The result is stored so that MachingItem can refuse to run until the camera reports
            // 0.
            CameraFlag = SetCameraId(num);
            return CameraFlag;
        }

        /// <summary>
        /// 获取识别画面和原图
        /// </summary>
        /// <param name="path1">识别效果图</param>
        /// <param name="path2">原图</param>
        public static int GetBitmap(out string path1, out string path2)
        {
            path1 = "";
            path2 = "";
            // The capacity of 250 is the largest path the native call can write back into each
            // buffer.
            StringBuilder filepath1 = new StringBuilder(250);
            StringBuilder filepath2 = new StringBuilder(250);
            int resultcode = GetScaleBitmap(filepath1, filepath2);
            // The out paths are copied only on code 0; on any other code both stay empty.
            if (resultcode == 0)
            {
                path1 = filepath1.ToString();
                path2 = filepath2.ToString();
            }
            return resultcode;
        }

        /// <summary>
        /// 保存识别区域
        /// </summary>
        public static int SaveCameraPoint(int x, int y, int width, int height)
        {
            return SaveScaleSetting(x, y, width, height);
        }

        /// <summary>
        /// 获取识别区域
        /// </summary>
        public static int GetCameraPoint(ref int x, ref int y, ref int width, ref int height)
        {
            return GetScaleSetting(ref x, ref y, ref width, ref height);
        }

        /// <summary>
        /// 解绑POS编码（当有测试人员使用测试激活码，需要解绑）
        /// </summary>
        public static int UnBind(string sn_no)
        {
            // Unbinding needs only the tenant and the activation code; the POS code is not sent.
            StringBuilder snno = new StringBuilder(sn_no);
            StringBuilder tenant = new StringBuilder(Ym_tenant);
            return UnBindPos(tenant, snno);
        }

        /// <summary>
        /// 导出训练数据（当需要导入训练数据时）
        /// </summary>
        public static int Export(out string path)
        {
            // Path stays empty unless the export returns 0, and in that case it holds whatever
            // location the library wrote into the 250-character buffer.
            path = "";
            StringBuilder filepath = new StringBuilder(250);
            int resultcode = ExportData(filepath);
            if (resultcode == 0)
                path = filepath.ToString();
            return resultcode;
        }

        /// <summary>
        /// 导入训练数据
        /// </summary>
        public static int Import(string path)
        {
            // The import path is sent as an ANSI string, so characters outside the system code
            // page may not survive the conversion.
            StringBuilder filepath = new StringBuilder(path);
            return ImportData(filepath);
        }

        /// <summary>
        /// 清除训练数据，临时使用清空数据
        /// </summary>
        public static int Clear()
        {
            return ClearTrainedData();
        }

        /// <summary>
        /// 程序退出时释放资源
        /// </summary>
        public static int UnInit()
        {
            return _Close();
        }

        /// <summary>
        /// 商品时时识别
        /// </summary>
        /// <param name="rsp">识别结果</param>
        public static int MachingItem(ref Km_MatchRsp rsp)
        {
            // The gates run in a fixed order: activation, then camera, then item data. The first
            // one that fails sets the code and message in rsp and returns before AutoDetect is
            // called.
            if (InitFlag != 0)
            {
                rsp.RetCode = InitFlag;
                rsp.RetMsg = ConvertMsgByCode(InitFlag);
                return InitFlag;
            }
            if(CameraFlag != 0)
            {
                rsp.RetCode = CameraFlag;
                rsp.RetMsg = ConvertMsgByCode(CameraFlag);
                return CameraFlag;
            }
            if (!ItemPathFlag)
            {
                rsp.RetCode = 9005;
                rsp.RetMsg = ConvertMsgByCode(rsp.RetCode);
                return rsp.RetCode;
            }
            // The product buffer holds up to 500 characters of comma-separated codes, and the
            // session buffer holds up to 20.
            StringBuilder productcode = new StringBuilder(500);
            StringBuilder SessionId = new StringBuilder(20);
            LoggerAI.LogDetail("AutoDetect Begin");
            int resultcode = AutoDetect(productcode, SessionId);
            LoggerAI.LogDetail("AutoDetect End " + " ReturnCode " + resultcode + " Product " + productcode + " Sessionid " + SessionId);
            // RetCode and RetMsg are set for every native result. For codes that ConvertMsgByCode
            // does not list, including 0, RetMsg is empty.
            rsp.RetCode = resultcode;
            rsp.RetMsg = ConvertMsgByCode(resultcode);
            if (resultcode == 0)
            {
                // MatchingId and a fresh Data list are assigned only on success; on failure,
                // whatever rsp already held in them is left as it was.
                rsp.MatchingId = SessionId.ToString();
                rsp.Data = new List<Km_MatchDetail>();
                if (productcode.ToString() != "")
                {
                    // Empty entries are split out and then skipped, so "A01,,B02," produces
                    // exactly two details, A01 and B02.
                    string[] plulist = productcode.ToString().Split(new string[] { "," }, StringSplitOptions.None);
                    foreach (string item in plulist)
                    {
                        if (item != "")
                            rsp.Data.Add(new Km_MatchDetail()
                            {
                                ProductCode = item
                            });
                    }
                }
            }
            return resultcode;
        }

        /// <summary>
        /// 反馈当前识别结果不正确或手动关闭
        /// </summary>
        /// <param name="code">PLU</param>
        /// <param name="sessionid">识别结果OperKey</param>
        /// <param name="hit">是否点击识别过本商品</param>
        /// <param name="productname">商品名称（可传入实际销售商品名）</param>
        public static int FeedBack(string code, string sessionid, bool hit, string productname)
        {
            // Code and name are passed as UTF-8 bytes rather than ANSI strings, so Chinese product
            // names keep their characters. A terminating zero is appended to each.
            byte[] plucode = Encoding.UTF8.GetBytes(code + "\0");
            // The session id goes out as an ANSI buffer; only the code and name are passed as
            // UTF-8 bytes.
            StringBuilder sessionID = new StringBuilder(sessionid);
            byte[] name = Encoding.UTF8.GetBytes(productname + "\0");
            return SetFeedBack(plucode, sessionID, hit, name);
        }

        /// <summary>
        /// 批量测试使用，识别后的图片源地址
        /// </summary>
        public static int GetImag(string code, string name, ref string ImagPath)
        {
            // Unlike DownImag, this method only reports an image that already exists locally and
            // never downloads anything.
            ImagPath = "";
            byte[] plucode = Encoding.UTF8.GetBytes(code + "\0");
            byte[] productname = Encoding.UTF8.GetBytes(name + "\0");
            StringBuilder productpath = new StringBuilder(500);
            int resultcode = SelectByName(productname, plucode, productpath);
            if (resultcode == 0)
            {
                ImagPath = productpath.ToString();
                LoggerAI.LogDetail("获取配图结果:" + ImagPath);
                // Only the file name of the returned location is kept. For example, ".../abc.jpg"
                // becomes wmdigitImages\abc.jpg, checked under StartupPath\ScaleAIFile.
                string Image_Url = Path.Combine(@"wmdigitImages\", Path.GetFileName(ImagPath));
                if (File.Exists(Path.Combine(Application.StartupPath, @"ScaleAIFile", Image_Url)))
                {
                    ImagPath = Image_Url;
                }
                else
                {
                    // The return code stays 0 even when the local file is missing, so callers must
                    // test ImagPath for an empty value as well.
                    ImagPath = "";
                }

            }
            else
            {
                LoggerAI.LogDetail("获取配图返回码:" + resultcode.ToString() + " " + ConvertMsgByCode(resultcode));
            }
            return resultcode;
        }

        /// <summary>
        /// 批量测试使用，识别后的图片源地址
        /// </summary>
        /// <param name="code">PLU</param>
        /// <param name="name">商品名称</param>
        /// <param name="ImagPath">源文件路径</param>
        public static int DownImag(string code, string name, ref string ImagPath)
        {
            ImagPath = "";
            byte[] plucode = Encoding.UTF8.GetBytes(code + "\0");
            byte[] productname = Encoding.UTF8.GetBytes(name + "\0");
            StringBuilder productpath = new StringBuilder(500);
            int resultcode = SelectByName(productname, plucode, productpath);
            if (resultcode == 0)
            {
                ImagPath = productpath.ToString();
                LoggerAI.LogDetail("获取配图结果:" + ImagPath);
                // The value the library returned is treated as a URL and replaced by the relative
                // local path that GetImageByUrl returns, or by an empty string if the download
                // failed.
                ImagPath = GetImageByUrl(ImagPath);
            }
            else
            {
                LoggerAI.LogDetail("获取配图返回码:" + resultcode.ToString() + " " + ConvertMsgByCode(resultcode));
            }
            return resultcode;
        }

        /// <summary>
        /// 下载配图，返回目标配图路径
        /// </summary>
        private static string GetImageByUrl(string ImageUrl)
        {
            // The local name comes from the last segment of the URL, so two URLs ending in the
            // same file name map to the same cached file.
            string Image_Url = Path.Combine(@"wmdigitImages\", Path.GetFileName(ImageUrl));
            string TargetFile = Path.Combine(Application.StartupPath, @"ScaleAIFile", Image_Url);
            // An existing file short-circuits the download and is reused as is.
            if (File.Exists(TargetFile))
                return Image_Url;
            try
            {
                WebClient fileDownloader = new WebClient();
                // A read stream is opened and closed first, so an unreachable URL throws into the
                // catch before DownloadFile starts.
                fileDownloader.OpenRead(ImageUrl).Close();
                fileDownloader.DownloadFile(ImageUrl, TargetFile);
                fileDownloader.Dispose();
                return Image_Url;
            }
            catch (Exception ex)
            {
                // Every failure is logged and reported as an empty path, while the caller's
                // SelectByName result code is still 0.
                LoggerAI.LogError(String.Format("GetImageByUrl 异常链接{0}  原因{1}", ImageUrl, ex.Message));
                return "";
            }
        }

        /// <summary>
        /// 返回码解析
        /// </summary>
        public static string ConvertMsgByCode(int code)
        {
            // Negative codes come back from the native calls: the -2xxx codes cover operation
            // failures and the -4xxx codes cover activation and binding. The 9000 to 9005 codes
            // are produced inside this class, either as the starting flag values or by the checks
            // in Init and MachingItem.
            string msg = "";
            switch (code)
            {
                case -2001:
                    msg = "激活验证失败，请检查本机是否激活，或在[慧眼AI]设置中重新尝试激活！";
                    break;
                case -2002:
                    msg = "读取图片失败，请联系运维人员";
                    break;
                case -2003:
                    msg = "摄像头打开失败，请检查摄像头连接是否正常";
                    break;
                case -2004:
                    msg = "商品记录未找到";
                    break;
                case -2005:
                    msg = "SessionId未找到";
                    break;
                case -2006:
                    msg = "初始化POS失败";
                    break;
                case -2007:
                    msg = "打开文件失败，请检查传入的路径是否正确";
                    break;
                case -2008:
                    msg = "保存坐标、像素长宽失败，请联系管理员";
                    break;
                case -2009:
                    msg = "请在慧眼AI设置中调整识别区域";
                    break;
                case -2010:
                    msg = "摄像头尚未加载完毕，请稍后再试";
                    break;
                case -2022:
                    msg = "数据库查询失败，请确认示例商品数据库的路径";
                    break;
                case -2023:
                    msg = "示例图库中没有该商品";
                    break;
                case -4001:
                    msg = "未找到此激活码，请检查激活码是否有效";
                    break;
                case -4002:
                    msg = "本POS机已经绑定过，且绑定的MAC地址与本机不一致，请检查";
                    break;
                case -4003:
                    msg = "本POS机MAC地址已绑定过其它POS机编码，请确认本POS机编码是否正确";
                    break;
                case -4004:
                    msg = "租户代码未找到，请联系运维人员（激活操作需要连接网络，可检查网络是否正常）";
                    break;
                case -4005:
                    msg = "此激活码未绑定，无需解绑";
                    break;
                case -4006:
                    msg = "此激活码绑定的POS机与当前机器不一致，无法解绑";
                    break;
                case 9001:
                    msg = "程序环境异常，文件缺失: " + Path.Combine(Application.StartupPath, @"ScaleAIFile\WmAceKG-x86.dll") + "；请联系管理员检查";
                    break;
                case 9002:
                    msg = "程序环境异常，未获取到本机POS编码，请检查程序版本！";
                    break;
                case 9000:
                    msg = "慧眼AI识别程序正在初始化，请稍后点击[重新识别]再试！";
                    break;
                case 9004:
                    msg = "摄像头正在初始化，请稍后点击[重新识别]再试！";
                    break;
                case 9005:
                    msg = "商品数据同步中，请稍候......";
                    break;
                // Any code not listed, including success (0) and 9003, maps to an empty message.
                default:
                    msg = "";
                    break;
            }
            return msg;
        }
    }    

    /// <summary>
    /// Plain property bag for local item data; no behavior is attached in the code shown.
    /// </summary>
    public class LocalItemInfo
    {
        public string ItemNo { get; set; }
        public string ItemSubno { get; set; }
        public string ItemName { get; set; }
        public string ItemSubName { get; set; }
        public double SalePrice { get; set; }
        public int ItemType { get; set; }
        public double Stock { get; set; }
        public string UnitName { get; set; }
        public string ImaPath { get; set; }
        /// <summary>
        /// 商品条码
        /// </summary>
        public int BAR { get; set; }
        /// <summary>
        /// 商品会员价格
        /// </summary>
        public double VipPrice { get; set; }
        public double VipPrice1 { get; set; }
        public double VipPrice2 { get; set; }
        public string ClsName { get; set; }
        public string BrandName { get; set; }
        public string ItemSize { get; set; }
        public string ValidDays { get; set; }
        public string ProductArea { get; set; }
        public string ProductSupno { get; set; }
        public string Remark1 { get; set; }
        public string Remark2 { get; set; }
    }

    /// <summary>
    /// Plain property bag pairing an item with its image path and URL; no behavior is attached in
    /// the code shown.
    /// </summary>
    public class ItemImaPath
    {
        public string Itemno { get; set; }
        public string ItemName { get; set; }
        public string ImaPath { get; set; }
        public int MatchMode { get; set; }
        public int SysnFlag { get; set; }
        public string ImageUrl { get; set; }
    }

    /// <summary>
    ///AI 专用日志类
    /// </summary>
    public class LoggerAI
    {
        /// <summary>
        /// 详细日志
        /// </summary>
        public static void LogDetail(string info)
        {
            // Detail entries are written only while the LogDetail setting is on; LogInfo and
            // LogError below always write.
            if(Km_WmAceSetting.LogDetail) 
            {
                // The log path is set again on every call, so each entry goes to ScaleAI even if
                // other code has pointed the logger somewhere else in between.
                Lib_Common.Logger.LogPath = "ScaleAI";
                Lib_Common.Logger.Info(info);
            }
        }
        /// <summary>
        /// 关键步骤日志记录
        /// </summary>
        public static void LogInfo(string info)
        {
            // Key steps are logged without checking the detail switch, so activation records such
            // as the POS code always appear.
            Lib_Common.Logger.LogPath = "ScaleAI";
            Lib_Common.Logger.Info(info);
        }
        /// <summary>
        /// 错误日志记录
        /// </summary>
        public static void LogError(string info)
        {
            // Errors use the same ScaleAI path as the other two methods, but they are written
            // through Error rather than Info.
            Lib_Common.Logger.LogPath = "ScaleAI";
            Lib_Common.Logger.Error(info);
        }
    }

}
