using Km_CalculateWeightScale.AIScale;
using Km_CalculateWeightScale.AIScale20.AIFactory;
using Km_CalculateWeightScale.Common;
using Km_CalculateWeightScale.Entity;
using Km_CalculateWeightScale.MainFrm.SoftUpgrade;
using Lib_Common.Control;
using NAudio.Wave;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.AIScale20.AIFactory
{
    /// <summary>
    /// 傲视识别算法
    /// </summary>
    public class AiJob_OS : IAiJob
    {
        /// <summary>
        /// Holds the latest message recorded for each error code; SetErrMsg overwrites, so only the
        /// most recent message per code survives for ConvertMsgByCode to return.
        /// </summary>
        private Dictionary<int, string> DicErrMsg = new Dictionary<int,string>();
        /// <summary>
        /// Every request, the ping and the camera stream URL go to this port on the local machine.
        /// </summary>
        private const int iPort = 47000;
        private const string Vid = "YOUR_VID";
        private const string OSDIR = "ScaleAIFileOS";
        /// <summary>
        /// -99999 means Init has never run, -1 means Init is polling or UnInit was called, 0 means
        /// ready, and another negative value is the code of the last failed Init or Probation
        /// check.
        /// </summary>
        private static int InitFlag = -99999;
        private const string OSPLUGIN = "OSAI_Service_gRPC";
        /// <summary>
        /// Set only by UnInit; the watchdog checks it at the top of each round and leaves its loop
        /// once it is true.
        /// </summary>
        private static bool ExitFlag = false;
        /// <summary>
        /// Written by the watchdog thread and read by Init's polling loop, with no locking between
        /// them.
        /// </summary>
        private static bool LastPingFlag = false;
        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns>小于0表示异常，成功返回1</returns>
        public override int Init()
        {
            // Every failure path of Init returns this code and also stores it in InitFlag.
            int iInitRe = -1001;
            // The plugin executable must already be present, since the watchdog can only launch it
            // from this path.
            if (!File.Exists(Path.Combine(Application.StartupPath, OSDIR, OSPLUGIN + ".exe")))
            {
                SetErrMsg(iInitRe, "傲视识别算法SDK未下载，请先在设置界面中下载算法SDK");
                return iInitRe;
            }
            // After one successful Init, later calls return at once without waiting or contacting
            // the plugin.
            if (InitFlag == 0)
            {
                return 0;
            }
            // Only the very first call starts the watchdog. Because InitFlag then leaves -99999,
            // repeated calls, including those after a failed Init, go straight to the polling
            // loop.
            if (InitFlag == -99999)
            {
                //第一次调用
                InitFlag = -1;
                ListenPorc();
                
            }
            // Polls at most 30 times with a 2-second pause each, so Init can block its caller for
            // about 60 seconds plus request timeouts before reporting that the plugin never came
            // up.
            int Num = 0;
            while(Num < 30)
            {
                Num++;
                Thread.Sleep(2000);
                // Device info is requested only after the watchdog's latest ping succeeded; a
                // failed request here is not fatal, and the loop simply tries again on the next
                // pass.
                if(LastPingFlag)
                {
                    string strRe;
                    if (GetResult("/grpc/deviceinfo", out strRe))
                    {
                        JObject jo = (JObject)JsonConvert.DeserializeObject(strRe);
                        // Code "0" is treated as a plugin error and ends Init at once. Code "1008"
                        // falls through both branches and keeps the loop polling; this is how Init
                        // waits for the plugin to finish starting.
                        if (jo["code"].ToString() == "0")
                        {
                            strRe = "初始化失败:" + jo["msg"].ToString();
                            SetErrMsg(iInitRe, strRe);
                            InitFlag = iInitRe;
                            return iInitRe;
                        }
                        else if (jo["code"].ToString() != "1008")
                        {
                            //激活码已过期
                            if (jo["code"].ToString() == "2007")
                            {
                                //设置试用为已试用
                                _Probation();
                            }
                            

                            // Any other device-info code, for example "1" or "2007", leads to
                            // pushing the vid. Init succeeds only if that call answers code "1"; a
                            // transport failure and a rejection both leave InitFlag at -1001.
                            if (!GetResult("/grpc/set/vid?vid=" + Vid, out strRe))
                            {
                                strRe = "设置Vid异常:" + strRe;
                                SetErrMsg(iInitRe, strRe);
                                InitFlag = iInitRe;
                                return iInitRe;
                            }
                            jo = (JObject)JsonConvert.DeserializeObject(strRe);
                            if (jo["code"].ToString() != "1")
                            {
                                strRe = "设置Vid失败:" + jo["msg"].ToString();
                                SetErrMsg(iInitRe, strRe);
                                InitFlag = iInitRe;
                                return iInitRe;
                            }
                            // Zero makes the next Init return immediately and lets MachingItem
                            // past its initializing check.
                            InitFlag = 0;
                            return 0;
                        }
                    }
                }
            }
            // Reached when 30 polls pass without a usable device-info reply, whether pings failed
            // or the plugin kept answering "1008".
            InitFlag = iInitRe;
            SetErrMsg(iInitRe, "算法插件超时未启动成功");
            return iInitRe;
        }
        #endregion
        #region 释放资源
        /// <summary>
        /// Puts InitFlag back to the initializing state and signals the watchdog to stop; the
        /// plugin process itself is left running.
        /// </summary>
        public override int UnInit()
        {
            InitFlag = -1;
            ExitFlag = true;
            return 0;
        }
        #endregion
        #region 激活/解绑

        /// <summary>
        /// 绑定
        /// </summary>
        /// <returns>0成功，小于0表示错误编码</returns>
        public override int BindPos(string str_snno = "")
        {
            int iBindRe = -1003;
            // Refuses while Init is still polling; -99999 is used here both as the return value
            // and as the DicErrMsg key.
            if (InitFlag == -1 || InitFlag == -999999)
            {
                SetErrMsg(-99999, "正在初始化");
                return -99999;
            }
            string strRe;
            if(!GetResult("/grpc/deviceinfo", out strRe))
            {
                strRe = "获取设备信息发生异常:" + strRe;
                SetErrMsg(iBindRe, strRe);
                return iBindRe;
            }
            JObject jo = (JObject)JsonConvert.DeserializeObject(strRe);
            // Code "1" means the device is already activated. The cdkey from device info is copied
            // into the shared setting, and no activation request is sent.
            if (jo["code"].ToString() == "1")
            {
                //已激活
                Km_WmAceSetting.Ym_snno = jo["deviceinfo"]["cdkey"].ToString();
                return 0;
            }
            else
            {
                // Any other device-info code leads to an activation request that carries str_snno
                // as the code together with fixed name, contact and phone fields, concatenated
                // into the query string as given.
                string strReqParam = "code=" + str_snno + "&name=SampleStore" + "&contact=sample&phone=10000000000";
                if (!GetResult("/grpc/activate?" + strReqParam, out strRe))
                {
                    strRe = "激活发生异常:"+ strRe;
                    SetErrMsg(iBindRe, strRe);
                    return iBindRe;
                }
                jo = (JObject)JsonConvert.DeserializeObject(strRe);
                if(jo["code"].ToString() == "1")
                {
                    //激活成功
                    return 0;
                }
                else
                {
                    //激活失败
                    SetErrMsg(iBindRe,jo["msg"].ToString());
                    return iBindRe;
                }
            }
        }

        /// <summary>
        /// 解绑
        /// </summary>
        /// <returns>0成功，小于0表示错误编码</returns>
        public override int UnBindPos(string str_snno)
        {
            // str_snno is not sent, so the plugin unbinds whatever device it currently holds. The
            // code -1008 is also used by Export, so ConvertMsgByCode(-1008) returns whichever of
            // the two failed last.
            int iUnBindPos = -1008;
            string strRe;
            if (!GetResult("/grpc/unbind", out strRe))
            {
                strRe = "解绑设备发生异常:" + strRe;
                SetErrMsg(iUnBindPos, strRe);
                return iUnBindPos;
            }
            JObject jo = (JObject)JsonConvert.DeserializeObject(strRe);
            if (jo["code"].ToString() != "1")
            {
                strRe = "解绑设备失败:" + jo["msg"].ToString();
                SetErrMsg(iUnBindPos, strRe);
                return iUnBindPos;
            }
            return 0;
        }
        #endregion

        #region 摄像区域设置
        /// <summary>
        /// 获取当前摄像区域
        /// </summary> 
        /// <param name="x">左上角点坐x</param>
        /// <param name="y">左上角点y</param>
        /// <param name="width">区域宽度</param>
        /// <param name="height">区域高度</param>
        /// <returns>0成功，小于0表示错误编码</returns>
        public override int GetCameraPoint(ref int x, ref int y, ref int width, ref int height)
        {
            int iGetCameraPointError = -1004;
            string strRe;
            if (!GetResult("/grpc/camera/area", out strRe))
            {
                strRe = "获取识别区域发生异常:" + strRe;
                SetErrMsg(iGetCameraPointError, strRe);
                return iGetCameraPointError;
            }
            JObject jo = (JObject)JsonConvert.DeserializeObject(strRe);
            if (jo["code"].ToString() == "1")
            {
                // int.Parse throws on a missing or non-numeric field, and nothing in this method
                // catches it, so such a reply reaches the caller as an exception.
                int iAreaW = int.Parse(jo["area_w"].ToString());
                int iAreaH = int.Parse(jo["area_h"].ToString());
                // Coordinates are used only when the plugin reports a 640x480 reference area. For
                // any other size, e.g. 1280x720, the ref values are reset to the full 0,0,640,480
                // frame, and the call still returns 0.
                if ((iAreaW == 640) && (iAreaH == 480))
                {
                    x = int.Parse(jo["x"].ToString());
                    y = int.Parse(jo["y"].ToString());
                    width = int.Parse(jo["w"].ToString());
                    height = int.Parse(jo["h"].ToString());
                }
                else
                {
                    LoggerAI.LogDetail(string.Format("区域宽度{0}区域高度{1},恢复默认点位", iAreaW, iAreaH));
                    x = 0;
                    y = 0;
                    width = 640;
                    height = 480;
                }
                return 0;
            }
            else
            {
                SetErrMsg(iGetCameraPointError, jo["msg"].ToString());
                return iGetCameraPointError;
            }
            
        }
        /// <summary>
        /// 保存当前摄像区域
        /// </summary> 
        /// <param name="x">左上角点坐x</param>
        /// <param name="y">左上角点y</param>
        /// <param name="width">区域宽度</param>
        /// <param name="height">区域高度</param>
        /// <returns>0成功，小于0表示错误编码</returns>
        public override int SaveCameraPoint(int x, int y, int width, int height)
        {
            int iSaveCameraPointError = -1005;
            string strRe;
            // The area goes out as query parameters; for example (10, 20, 300, 200) becomes
            // x=10&y=20&w=300&h=200.
            string strParam = string.Format("x={0}&y={1}&w={2}&h={3}", x, y, width, height);
            if (!GetResult("/grpc/camera/setarea?" + strParam, out strRe))
            {
                strRe = "保存识别区域发生异常:" + strRe;
                SetErrMsg(iSaveCameraPointError, strRe);
                return iSaveCameraPointError;
            }
            JObject jo = (JObject)JsonConvert.DeserializeObject(strRe);
            if (jo["code"].ToString() == "1")
            {
                return 0;
            }
            else
            {
                SetErrMsg(iSaveCameraPointError, jo["msg"].ToString());
                return iSaveCameraPointError;
            }
        }
        #endregion

        #region 识别
        /// <summary>
        /// 称重识别
        /// </summary>
        /// <returns>0成功，小于0表示错误编码</returns>
        public override int MachingItem(ref Km_MatchRsp rsp)
        {
            int iMatchingItemError = -1006;
            // While Init is polling, rsp carries -1006, but the method returns -1 (the current
            // InitFlag). A caller can therefore tell the initializing case from a real failure by
            // the return value.
            if (InitFlag == -1)
            {
                rsp.RetCode = iMatchingItemError;
                rsp.RetMsg = "正在初始化，请稍候再试";
                return InitFlag;
            }
            // A MatchCnt of 4 is sent as top=0; every other value is passed through unchanged.
            int iMatchNum = Km_WmAceSetting.MatchCnt;
            if (iMatchNum == 4)
            {
                iMatchNum = 0;
            }
            string strRe;
            if(!GetResult(string.Format("/grpc/ai/matching?top={0}", iMatchNum),out strRe))
            {
                // Any transport failure, including the 10-second timeout, is reported with this
                // fixed text, and the exception text returned by GetResult is dropped.
                strRe = "识别进程可能异常退出，请稍后重试识别";
                
                SetErrMsg(iMatchingItemError, strRe);
                rsp.RetCode = iMatchingItemError;
                rsp.RetMsg = strRe;
                return iMatchingItemError;
            }
            JObject jo = (JObject)JsonConvert.DeserializeObject(strRe);
            if (jo["code"].ToString() == "1")
            {
                // MatchingId is a fixed string. FeedBack passes it on to FeedBack_Hand, which does
                // not use it, so no per-match session links a match to its feedback.
                rsp.MatchingId = "OS11111111111";
                rsp.Data = new List<Km_MatchDetail>();
                // Each sku_ids entry becomes one Km_MatchDetail with only ProductCode set, in the
                // plugin's order. An empty array gives an empty list, and the method still returns
                // 0.
                if (jo["sku_ids"].Count() > 0)
                {
                    for (int i = 0;i < jo["sku_ids"].Count(); i++)
                    {
                        rsp.Data.Add(new Km_MatchDetail()
                        {
                            ProductCode = jo["sku_ids"][i].ToString()
                        });

                    }
                }
                return 0;
            }
            else
            {
                // The plugin's own initializing code gets the same treatment as the InitFlag check
                // above: it returns -1 and records no entry in DicErrMsg.
                if (jo["code"].ToString() == "1008")
                {
                    rsp.RetCode = iMatchingItemError;
                    rsp.RetMsg = "正在初始化，请稍候再试";
                    return -1;
                }
                rsp.RetCode = iMatchingItemError;
                rsp.RetMsg = jo["msg"].ToString();
                SetErrMsg(iMatchingItemError, rsp.RetMsg);
                return iMatchingItemError;
            }
        }

        /// <summary>
        /// 强匹配反馈
        /// </summary>
        /// <param name="info">商品信息</param>
        /// <param name="rsp">识别回复</param>
        /// <returns>0成功，小于0表示错误编码</returns>
        public override int FeedBack(LocalItemInfo info, Km_MatchRsp rsp)
        {
            // Matching and manual learning share one implementation; only the item info affects
            // the request.
            return FeedBack_Hand(rsp.MatchingId, info);
        }
        /// <summary>
        /// 手动添加商品学习
        /// </summary>
        public override int FeedBack_Hand(string sessionid, LocalItemInfo info)
        {
            int iFeedBackError = -1007;
            string strRe;
            // Learning keys the sample by the item's BAR as sku_id, the same value matching later
            // returns as ProductCode; both values go into the query string as given.
            if(!GetResult(string.Format("/grpc/ai/mark?sku_id={0}&productname={1}", info.BAR,info.ItemName),out strRe))
            {
                strRe = "学习异常:" + strRe;
                SetErrMsg(iFeedBackError, strRe);
                return iFeedBackError;
            }
            JObject jo = (JObject)JsonConvert.DeserializeObject(strRe);
            if (jo["code"].ToString() == "1")
            {
                return 0;
            }
            else
            {
                SetErrMsg(iFeedBackError, jo["msg"].ToString());
                return iFeedBackError;
            }
        }
        #endregion

        #region 导出、导入
        /// <summary>
        /// 导出
        /// </summary>
        /// <returns>0成功，小于0表示错误编码</returns>
        public override int Export(out string path)
        {
            // path is cleared first, so every failure path leaves it empty.
            path = "";
            int iExportError = -1008;
            // This is a WinForms modal dialog, so Export has to be called from an STA thread such
            // as the UI thread.
            FolderBrowserDialog folder = new FolderBrowserDialog();
            folder.Description = "请选择导出文件保存路径";
            if (folder.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(folder.SelectedPath))
            {
                SetErrMsg(iExportError, "未选择导出数据存储路径");
                return iExportError;
            }
            // The plugin writes the archive itself; this code only chooses a name of the form
            // feature_yyyyMMdd_HHmmss.zip inside the chosen folder, built from the current local
            // time.
            string Path = System.IO.Path.Combine(folder.SelectedPath, "feature_" + DateTime.Now.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("HHmmss") + ".zip");
            string strRe;
            if(!GetResult("/grpc/pack/feature?packpath=" + Path,out strRe))
            {
                strRe = "导出文件异常:" + strRe;
                SetErrMsg(iExportError, strRe);
                return iExportError;
            }
            JObject jo = (JObject)JsonConvert.DeserializeObject(strRe);
            
            if (jo["code"].ToString() == "1")
            {
                // The path handed back is the filepath field from the plugin's reply, not the path
                // built above.
                path = jo["filepath"].ToString();
                return 0;
            }
            else
            {
                SetErrMsg(iExportError, jo["msg"].ToString());
                return iExportError;
            }
        }

        /// <summary>
        /// Returns false only when the dialog result is "FILE". Cancelling (empty RETURNS), a
        /// successful sync and a failed sync all return true; sync outcomes are only shown to the
        /// user in a message box.
        /// </summary>
        public override bool ImportFromCloud()
        {
            FrmChooseImportType frm = new FrmChooseImportType(true);
            frm.ShowDialog();
            if (frm.RETURNS == "")
            {
                return true;
            }
            if (frm.RETURNS == "FILE")
            {
                return false;
            }

            string strRe;
            // Any other dialog result is sent as the ip of the source the plugin should sync data
            // from.
            if (!GetResult("/grpc/sync/data?ip=" + frm.RETURNS, out strRe))
            {
                MessageBoxEx.ShowAlert("导入发生异常:" + strRe, null);
            }
            else
            {
                JObject jo = (JObject)JsonConvert.DeserializeObject(strRe);
                if (jo["code"].ToString() == "1")
                {
                    MessageBoxEx.ShowAlert("导入成功！", null);
                }
                else
                {
                    MessageBoxEx.ShowAlert("导入失败:" + jo["msg"].ToString(), null);
                }
            }
            return true;
        }

        


        /// <summary>
        /// 导入
        /// </summary>
        /// <returns>0成功，小于0表示错误编码</returns>
        public override int Import(string path)
        {
            int iImportError = -1009;
            string strRe;
            // The plugin reads the archive at path itself, so the path has to be reachable from
            // the plugin process.
            if(!GetResult("/grpc/unpack/feature?unpackpath=" + path,out strRe))
            {
                strRe = "导出文件异常:" + strRe;
                SetErrMsg(iImportError, strRe);
                return iImportError;
            }
            JObject jo = (JObject)JsonConvert.DeserializeObject(strRe);
            if (jo["code"].ToString() == "1")
            {
                return 0;
            }
            else
            {
                SetErrMsg(iImportError, jo["msg"].ToString());
                return iImportError;
            }
        }

        public override int Clear()
        {
            int iClearError = -1013;
            string strRe;
            // The sku_id value * is sent in place of a single BAR, so that the learning data of
            // all items is removed in one call.
            if (!GetResult("/grpc/ai/delete?sku_id=*", out strRe))
            {
                strRe = "删除学习数据异常:" + strRe;
                SetErrMsg(iClearError, strRe);
                return iClearError;
            }
            JObject jo = (JObject)JsonConvert.DeserializeObject(strRe);
            if (jo["code"].ToString() == "1")
            {
                return 0;
            }
            else
            {
                SetErrMsg(iClearError, jo["msg"].ToString());
                return iClearError;
            }
        }


        public override int DelItem(LocalItemInfo info)
        {
            int iClearError = -1014;
            string strRe;
            // Removes the learning data of one item, keyed by its BAR as in FeedBack_Hand.
            if (!GetResult(string.Format("/grpc/ai/delete?sku_id={0}",info.BAR), out strRe))
            {
                strRe = "删除学习数据异常:" + strRe;
                SetErrMsg(iClearError, strRe);
                return iClearError;
            }
            JObject jo = (JObject)JsonConvert.DeserializeObject(strRe);
            if (jo["code"].ToString() == "1")
            {
                return 0;
            }
            else
            {
                SetErrMsg(iClearError, jo["msg"].ToString());
                return iClearError;
            }
        }


        #endregion
        #region 预再学习

        /// <summary>
        /// 再学习
        /// </summary>
        /// <param name="items">商品列表</param>
        /// <returns>0成功，小于0表示错误编码</returns>
        public override int SysnItem(List<ItemImaPath> items)
        {
            int iSysnItemError = -1010;
            // Collects one name/sku pair per item that maps to an ERP item, where sku is that
            // item's BAR rather than its item number.
            List<Dictionary<string, string>> ListItems = new List<Dictionary<string, string>>();
            foreach (var p in items)
            {
                // Find returns null when an item number has no matching ERP item; such an item
                // is skipped.
                LocalItemInfo info = Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == p.Itemno);
                if (info == null)
                {
                    continue;
                }
                string strBAR = info.BAR.ToString();
                
                Dictionary<string, string> dic = new Dictionary<string, string>()
                {
                    { "name", p.ItemName},
                    { "sku",strBAR }
                };
                ListItems.Add(dic);
            }
            // The posted body has the form {"rule":0,"productlist":[{"name":...,"sku":...}]}; when
            // no item matched, productlist is empty and the request is still sent.
            Dictionary<string, object> param = new Dictionary<string, object>
            {
                { "rule",0 },
                { "productlist", ListItems }
            };
            string strRe = "";
            // This is the only command sent as a POST with a JSON body; every other command uses
            // GetResult.
            if(!PostRequest("/grpc/ai/prelearn",CommonHelper.ConvertToJson(param),out strRe))
            {
                strRe = "预学习异常:" + strRe;
                SetErrMsg(iSysnItemError, strRe);
                return iSysnItemError;
            }
            JObject jo = (JObject)JsonConvert.DeserializeObject(strRe);
            if (jo["code"].ToString() == "1")
            {
                return 0;
            }
            else
            {
                SetErrMsg(iSysnItemError, jo["msg"].ToString());
                return iSysnItemError;
            }
        }
        #endregion
        #region 摄像头接索
        /// <summary>
        ///  设置当前摄像头
        /// </summary>
        /// <param name="num">序号</param>
        /// <returns>0成功，小于0表示错误编码</returns>
        public override int SetCamera(int num = 0)
        {
            //傲视 摄像头已经初始化好了
            return 0;
        }

        /// <summary>
        /// 获取预览图片
        /// </summary>
        /// <param name="pic">图片Mat</param>
        /// <returns>0成功，小于0表示错误编码</returns>
        public override int GetBitmap(out byte[] pic)
        {
            pic = null;
            int iGetBitmapError = -1012;
            // One frame is fetched from the plugin's stream URL. GetImageByUrl returns null on any
            // exception, and that null maps to -1012.
            pic = GetImageByUrl(string.Format("http://127.0.0.1:{0}/grpc/camera/stream", iPort));
            if (pic == null)
            {
                SetErrMsg(iGetBitmapError, "获取相机图片异常");
                return iGetBitmapError;
            }
            return 0;
        }
        #endregion
        #region 试用
        /// <summary>
        /// 试用
        /// </summary>
        /// <returns>0成功，小于0表示错误编码</returns>
        public override int Probation()
        {
            // Returns 1 rather than 0 when the device is already activated, while a granted trial
            // from _Probation returns 0.
            int iProbationError = -1011;
            //首先检查当前试用状态
            string strRe;
            // A failed device-info request also sets InitFlag to -1011. After that, the next Init
            // goes straight to polling, and MachingItem no longer sees the initializing value -1.
            if(!GetResult("/grpc/deviceinfo",out strRe))
            {
                SetErrMsg(iProbationError,strRe);
                InitFlag = iProbationError;
                return iProbationError;
            }
            JObject jo = (JObject)JsonConvert.DeserializeObject(strRe);
            if (jo["code"].ToString() == "1")
            {
                //已激活
                Km_WmAceSetting.Ym_snno = jo["deviceinfo"]["cdkey"].ToString();
                return 1;//激活成功
            }
            else if (jo["code"].ToString() == "0")
            {
                //插件报错
                SetErrMsg(iProbationError, "初始化失败，请重新启动后再试");
                return iProbationError;
            }
            else if(jo["code"].ToString() == "1008")
            {
                SetErrMsg(iProbationError, "正在初始化，请稍后再点击获取试用");
                return iProbationError;
            } else if(jo["code"].ToString() == "2007")
            {
                //激活码过期
                RegHelper.SetRegValue("ProbationDate", jo["deviceinfo"]["deadline"].ToString() + " 23:59:59");
            }

            // Reached for code "2007", after the deadline with an end-of-day time has been stored
            // in the registry, and for any code not handled above.
            return _Probation();
        }
        /// <summary>
        /// Also called by Init when device info reports code "2007".
        /// </summary>
        private int _Probation()
        {
            int iProbationError = -1011;
            string strRe;
            // On code "1" the trial is granted. Any other reply clears both Probation registry
            // values and records an empty message under -1011.
            if(!GetResult("/grpc/ai/trialpermission",out strRe))
            {
                strRe = "试用异常:" + strRe;
                SetErrMsg(iProbationError, strRe);
                return iProbationError;
            }
            JObject jo = (JObject)JsonConvert.DeserializeObject(strRe);
            if (jo["code"].ToString() == "1")
            {
                return 0;
            }
            else
            {
                //不能试用
                RegHelper.SetRegValue("Probation", "0");
                RegHelper.SetRegValue("ProbationDate", "");
                SetErrMsg(iProbationError, "");
                return iProbationError;
            }
        }
        #endregion

        public override UIInfo GetUIInfo()
        {
            // Fixed flags: image view and match bar hidden, every other listed control shown.
            return new UIInfo()
            {
                ExportVisible = true,
                ImportVisible = true,
                ImageVisible = false,
                ProbationVisible = true,
                ClearVisible = true,
                UnBindVisible = true,
                PreMatchVisible = true,
                MatchCntVisible = true,
                MatchBarVisible = false
            };
        }

        public override int GetProbationNum()
        {
            // A constant; it does not depend on plugin state or registry values.
            return 15;
        }


        /// <summary>
        /// Each call is a blocking GET with a 10-second timeout. GetResponse throws on error
        /// statuses, so true means a success response was read; any exception becomes false, with
        /// the exception message in response.
        /// </summary>
        private bool GetResult(string cmd, out string response)
        {
            response = "";
            try
            {
                LoggerAI.LogDetail("发送请求:" + cmd);
                HttpWebRequest myReq = (HttpWebRequest)System.Net.HttpWebRequest.Create(string.Format("http://127.0.0.1:{0}{1}", iPort, cmd));
                myReq.Method = "GET";
                myReq.Timeout = 10000;
                HttpWebResponse rsp = (HttpWebResponse)myReq.GetResponse();
                // The body is decoded as UTF-8 whatever charset the plugin declares.
                byte[] responsedata = ReadStream(rsp.GetResponseStream());
                response = Encoding.UTF8.GetString(responsedata);
                LoggerAI.LogDetail("返回内容:" + response);
                return true;

            }
            catch (Exception ex)
            {
                response = "请求异常:" + ex.Message;
                LoggerAI.LogError(response);
                return false;

            }

        }

        /// <summary>
        /// Works like GetResult but posts JSON. An empty request string sends no body at all.
        /// </summary>
        private bool PostRequest(string cmd,string request, out string response)
        {
            response = "";
            try
            {
                LoggerAI.LogDetail("发送" + cmd + "数据:" + request);
                HttpWebRequest myReq = (HttpWebRequest)System.Net.HttpWebRequest.Create(string.Format("http://127.0.0.1:{0}{1}", iPort,cmd));
                myReq.Method = "POST";
                myReq.ContentType = "application/json";
                myReq.Accept = "application/json";
                myReq.Timeout = 10000;
                if (request != "")
                {
                    using (Stream sw = myReq.GetRequestStream())
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(request);
                        sw.Write(bytes, 0, bytes.Length);
                    }
                }
                HttpWebResponse rsp = (HttpWebResponse)myReq.GetResponse();
                byte[] responsedata = ReadStream(rsp.GetResponseStream());
                response = Encoding.UTF8.GetString(responsedata);
                LoggerAI.LogDetail("返回内容:" + response);
                return true;
            }
            catch (Exception ex)
            {
                response = "请求异常:" + ex.Message;
                LoggerAI.LogError(response);
                return false;

            }
        }

        /// <summary>
        /// Reads at most 1000 bytes per call into a 1024-byte buffer until Read returns 0. For
        /// example, 2500 bytes may arrive as 1000, 1000 and 500, and they are appended to the list
        /// in order.
        /// </summary>
        private static byte[] ReadStream(Stream stream)
        {
            List<byte> outBytes = new List<byte>();
            byte[] rBytes = new byte[1024];
            int iRead = stream.Read(rBytes, 0, 1000);
            while (iRead > 0)
            {
                for (int i = 0; i < iRead; i++)
                {
                    outBytes.Add(rBytes[i]);

                }
                iRead = stream.Read(rBytes, 0, 1000);
            }
            return outBytes.ToArray();

        }

        /// <summary>
        /// The URL is opened and closed once before DownloadData fetches the image in a second
        /// request; any exception is logged with the URL and turns into null.
        /// </summary>
        private byte[] GetImageByUrl(string ImageUrl)
        {
            try
            {
                WebClient client = new WebClient();
                client.OpenRead(ImageUrl).Close();
                client.Dispose();
                return client.DownloadData(ImageUrl);
            }
            catch (Exception ex)
            {
                LoggerAI.LogError($"GetImageByUrl 异常链接{ImageUrl}  原因{ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// 解析返回错误代码
        /// </summary>
        public override string ConvertMsgByCode(int code)
        {
            // Returns an empty string for a code that was never recorded.
            string strReturn = "";
            if (DicErrMsg.Keys.Contains(code))
            {
                strReturn = DicErrMsg[code].ToString();
            }
            return strReturn;
        }

        /// <summary>
        /// 设置错误代码
        /// </summary>
        /// <param name="code">错误代码</param>
        /// <param name="ErrMsg">错误信息</param>
        private void SetErrMsg(int code,string ErrMsg)
        {
            
            // Inserts the code or replaces its message, so repeated failures under one code keep
            // only the latest text; every message is also logged at info level.
            if (DicErrMsg.Keys.Contains(code))
            {
                DicErrMsg[code] = ErrMsg;
            }
            else
            {
                DicErrMsg.Add(code, ErrMsg);
            }
            LoggerAI.LogInfo(ErrMsg);
        }
        
        /// <summary>
        /// Starts one long-running task that loops until ExitFlag is set. Each round pings the
        /// plugin. On failure it kills any process at the plugin path, starts a new one, and pings
        /// once per second for up to 30 seconds, then sleeps 10 seconds before the next round.
        /// </summary>
        private static void ListenPorc()
        {
            Task.Factory.StartNew(() =>
            {
                int iNum = 0;
                string strFilePath = Path.Combine(Application.StartupPath, OSDIR, OSPLUGIN + ".exe");
                while (!ExitFlag)
                {
                    try
                    {
                        //监控程序工作线程
                        LastPingFlag = PingServer();
                        if (!LastPingFlag)
                        {
                            iNum++;
                            LoggerAI.LogDetail(string.Format("程序第{0}次启动......", iNum));
                            // A copy that is running but not answering pings is killed first, so a
                            // relaunch replaces it instead of adding a second instance.
                            CommonHelper.KillProcess(strFilePath);
                            // If the launch itself fails, the loop retries after 1 second and
                            // skips the 10-second pause.
                            if(!RunProcess(strFilePath))
                            {
                                Thread.Sleep(1000);
                                continue;
                            }
                            //如果进程不存在则在30秒内一直监控
                            DateTime dt0 = DateTime.Now;
                            // Stops waiting as soon as a ping succeeds. If 30 seconds pass without
                            // one, the next round kills and relaunches the plugin again.
                            while ((DateTime.Now - dt0).TotalSeconds < 30)
                            {
                                //等待1秒
                                Thread.Sleep(1000);
                                LastPingFlag = PingServer();
                                if (LastPingFlag)
                                {
                                    //如果启动起来则马上退出30秒监控
                                    break;

                                }
                            }
                        }
                        // Runs after every round, healthy or not, so a plugin that dies is noticed
                        // within about 10 seconds plus the ping timeout.
                        Thread.Sleep(10000);
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are only logged; the loop keeps running until ExitFlag is
                        // set.
                        LoggerAI.LogError("进程监听发生异常:" + ex.Message);
                    }
                }
            });
        }

        /// <summary>
        /// Any success response from the ping endpoint counts as alive. The body is read and
        /// ignored, and every exception, timeout included, counts as down.
        /// </summary>
        private static bool PingServer()
        {
            try
            {
                HttpWebRequest myReq = (HttpWebRequest)System.Net.HttpWebRequest.Create(string.Format("http://127.0.0.1:{0}/api/v0.2/ping", iPort));
                myReq.Method = "GET";
                myReq.Timeout = 10000;
                HttpWebResponse rsp = (HttpWebResponse)myReq.GetResponse();
                byte[] responsedata = ReadStream(rsp.GetResponseStream());
                string response = Encoding.UTF8.GetString(responsedata);
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        private static bool RunProcess(string fileName)
        {
            try
            {
                // The working directory is set to the executable's own folder, so the plugin can
                // resolve files next to it.
                ProcessStartInfo process = new ProcessStartInfo()
                {
                    FileName = fileName,
                    WorkingDirectory = Path.GetDirectoryName(fileName)
                };
                return new Process() { StartInfo = process }.Start();
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("运行异常:" + ex.Message);
                return false;
            }
        }

        public override SDKDownParm GetDownParm()
        {
            string strRe;
            if(!IOT.IOT_Job.GetVersionInfo("1.0.0.4", out strRe))
            {
                SDKDownParm parm0 = new SDKDownParm()
                {
                    DownUrl = "",
                    DownDir = "",
                    ErrMsg = strRe
                };
                return parm0;
            }
            SDKDownParm parm = new SDKDownParm()
            {
                DownUrl = strRe,
                DownDir = Path.Combine(Application.StartupPath, OSDIR)
            };
            return parm;
        }

        public override bool CheckFile()
        {
            // Performs the same existence test as the first step of Init.
            if (File.Exists(Path.Combine(Application.StartupPath, OSDIR, OSPLUGIN + ".exe")))
            {
                return true;
            }
            return false;
        }
    }
}
