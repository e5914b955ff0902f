/*
 * Connects the scale program to an external recognition plugin process and implements the IAiJob
 * operations on top of it. Init starts a background watcher, or reuses one already running. The
 * watcher launches the plugin executable, or adopts a running copy, waits for it to exit and
 * launches it again until UnInit sets ExitFlag or a newer watcher replaces it. Most operations
 * build a JSON object with a ServerCmd code and POST it to a loopback HTTP endpoint through
 * SendRequest and PostRequest. They accept a reply only if it echoes the same cmd and carries
 * status "0", and on failure store the plugin's message under an operation-specific negative code
 * for ConvertMsgByCode. The static InitFlag, shared by all instances, holds -2 before start, -1
 * while initialising, 0 when ready, and otherwise the last failure code; BindPos, MachingItem and
 * GetModelInfo refuse to work while it is -1.
 */
using Km_CalculateWeightScale.Common;
using Km_CalculateWeightScale.Entity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Km_CalculateWeightScale.IOT;
namespace Km_CalculateWeightScale.AIScale20.AIFactory
{
    /// <summary>
    /// 食方算法--30w视觉算法  AI插件自助识别功能
    /// </summary>
    public class AiJob_SF : IAiJob
    {

        /// <summary>
        /// Command codes sent in the "cmd" field of every request built in this class; the plugin
        /// echoes the code back, and each caller treats a reply whose cmd differs from the one it
        /// sent as a failure.
        /// </summary>
        private enum ServerCmd
        {
            INITAI = 100, // 主程序-》SDK 初始化AI插件
            WEIGHTCHANGED = 101,  // 主程序-》SDK 实时监听秤台数据,这里实时通知到插件
            SHOWOPTIONWND = 103,  // 主程序-》SDK 打开插件配置窗口,客户自测时设置识别区域用
            RECOGNIZE = 200, // SDK   根据历史数据，重量，识别出可能的商品列表.  当秤稳定,检测到货物进入后，发CMD_ASK_TEST_GOODSLIST & CMD_ASK_OPERATER_GOODS, 同时实时监听秤数据
            CONFIRM = 201,   // SDK  根据图片识别出物品，  会把数据记录下来，包含实时的天平重量，并开始等待货物拿走确认事件
            ACTIVE = 202,     // 主程序-》SDK  激活
            ISACTIVE = 203,   // SDK-》主程序  是否激活
            GETONEPIC = 204,  // 主程序-》SDK 根据请求Msgid, picidx 返回当前图片的base64     配图
            REMOVEFEATURE = 207, // 主程序-》SDK 删除某个商品在本次会话的图片特征
            DEACTIVATE = 208, // 主程序-》SDK 注销
            INITCAMERA = 210, // 主程序-》SDK 初始化摄像头 BD
            EXPORTFTDB = 211, // 主程序-》SDK 导出特征值库
            IMPORTFTDB = 212, // 主程序-》SDK 导入特征值库
            PRODSAMPLE = 213,// 主程序-》SDK 根据名称获取该商品配图
            SETAREA2 = 214,//  主程序-》SDK   设置识别区域
            GETAREA2 = 215,// 主程序-》SDK
            LEARN = 216,   // SDK-》主程序  通知主程序该商品学习完毕
            CLEAN = 217,   // SDK-》主程序  删除当前商品学习的特征值，用于不锁定条形码
            CAMERALIST = 218, // 主程序-》SDK CAMERA快照回传
            QUIT = 219,       // 主程序-》SDK  退出进程
            UPDATEPRODS = 220,    // 主程序-》SDK   修改单品字典
            DEVICESTATUS = 223,     //主程序-》SDK  获取系统设备状态
            QUERYLICENSESTATE= 228, //主程序-》SDK  查询license状态
            FREETRIAL= 229,         // 主程序-》SDK  试用
        }

        /// <summary>
        /// 相关配置参数请求应用鉴权码
        /// 食方SDK主要用于识别菜品，提供生鲜核算
        /// </summary>
        private const string APPAUTH = "YOUR_APP_AUTH";

        /// <summary>
        /// 页面报文前缀<
        /// </summary>
        private const string PAGE_PREFIX = "FEEE_";

        /// <summary>
        /// 页面报文后缀>
        /// </summary>
        private const string PAGE_SUFFIX = "_EEEF";


        /// <summary>
        /// 标记是否已经初始化成功，如果已经成功就不再进行初始化
        /// </summary>
        private static int InitFlag = -2;  //-2未初始化，-1初始化中， 0 初始化成功，其他为初始化失败

        /// <summary>
        /// 默认是否使用图片文件夹的图片进行配图
        /// </summary>
        private static int UseLocalPic = 0;


        /// <summary>
        /// 存储初始化失败原因
        /// </summary>
        private Dictionary<int, string> DicErrMsg = new Dictionary<int, string>();



        /// <summary>
        /// 食方SDK存放子文件夹
        /// </summary>
        private const string SFDIR = "ScaleAIFileSF";

        /// <summary>
        /// 食方SDK启动进程名称
        /// </summary>
        private const string SFPLUGIN = "SFScalePlugin";

        /// <summary>
        /// 初始化插件程序-》发消息给插件程序
        /// </summary>
        /// <returns>-1表示初始化没有完成</returns>
        public override int Init()
        {
            // -999999 is the sentinel that InitRequest returns when the plugin could not be
            // reached or replied with the wrong cmd; any other value means the plugin finished
            // initialising, either with success (0) or with a reported failure.
            var ret = -999999;
            var Msg = "";

            // Everything is wrapped so that any exception, including JSON parse errors raised
            // inside InitRequest, becomes the single Init failure code -8001 with the exception
            // text stored for ConvertMsgByCode.
            try
            {
                // 判断食方算法文件是否完整
                if (!File.Exists(Path.Combine(Application.StartupPath, SFDIR , "SFScalePlugin.exe")))
                {
                    // The executable is checked before anything else, so a missing download fails
                    // at once with -8001 and neither launches the watcher nor touches InitFlag.
                    var errCode = -8001;
                    SetErrMsg(errCode, "食方SDK未下载，请先在设置界面中下载算法SDK");
                    return errCode;
                }

                // Only a call that finds InitFlag at -2, meaning first use or a call after UnInit,
                // starts the watcher. The flag is moved to -1 first so BindPos, MachingItem and
                // GetModelInfo report "initialising" meanwhile, and ExitFlag is cleared because
                // the watcher loop stops while it is true.
                if (InitFlag == -2)
                {
                    InitFlag = -1;
                    ExitFlag = false;

                    //启动插件程序
                    ListenPorc(this);
                }

                // When an earlier attempt stored 0 the handshake is skipped. When InitFlag holds a
                // failure code such as -8001, control falls through and the handshake is retried
                // against the watcher that is already running, without starting a new one.
                if (InitFlag == 0)
                {
                    LoggerAI.LogInfo("已经初始化成功，此次忽略...");
                    return 0;
                }

                // Up to three rounds of polling. Each round keeps sending INITAI while less than
                // 15 seconds have passed since the round began. The check happens before each
                // request and a single request may wait up to 60 seconds, so a round can last
                // longer than 15 seconds. After a round with no answer the plugin is killed and
                // the still-running watcher relaunches it for the next round.
                for (var i = 0; i < 3; i++)
                {
                    var sTime = DateTime.Now;

                    //最多15秒内不断请求初始化指令，判断是否初始化结束，返回码为非-999999即表示初始化结束了
                    while ((DateTime.Now - sTime).TotalSeconds <= 15)
                    {
                        // While the plugin's HTTP listener is not up yet, the request fails and
                        // InitRequest returns the sentinel, so this loop keeps polling until the
                        // listener answers.
                        ret = this.InitRequest(out Msg);
                        if (ret != -999999)
                        {
                            // The plugin's answer, 0 or the -8001 it reported, is kept in the
                            // shared InitFlag; a stored 0 makes later Init calls return
                            // immediately, and a non-zero value makes them retry the handshake.
                            InitFlag = ret; //记录初始化标记
                            return ret;
                        }
                    }

                    //到了这里说明超时了，先关闭原来的进程
                    KillSFProc();
                }

                //都超时了还没能完成初始化
                this.SetErrMsg(-8001, "超时未初始化完成，请重新启动食方AI进程再试.....");
                // After all three rounds time out, InitFlag leaves the -1 "initialising" state, so
                // the other operations stop refusing, and the next Init call repeats the handshake
                // rounds.
                InitFlag = -8001;  //复位初始化成功标识
                return -8001;
            }
            catch (Exception ex)
            {
                // The exception text is stored under -8001 and InitFlag is not changed here.
                Msg = "初始化异常:" + ex.Message;
                this.SetErrMsg(-8001, Msg);
                return -8001;
            }
        }

        /// <summary>
        /// Performs one INITAI handshake with a 60-second timeout: camera 0, no picture in the
        /// reply, base library enabled. It returns -999999 when the transport fails or the cmd does
        /// not match, 0 when status is "0", and -8001 with the plugin's "message" otherwise. It has
        /// no try block, so parse errors reach Init's catch.
        /// </summary>
        private int InitRequest(out string Msg)
        {
            const int RETCODE = -999999;
            Msg = "";

            var jData = new JObject {
                { "cmd" ,(long)ServerCmd.INITAI},
                { "appAuth" ,APPAUTH},
                { "cameraId",0},
                { "withPic",false},
                { "enableBaseLib",true},
            };
            string response;
            // The transport error text is stored under -999999 as well as returned in Msg.
            if (!SendRequest(jData, out response, 60))
            {
                Msg = response;
                this.SetErrMsg(RETCODE, Msg);
                return RETCODE;
            }

            JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
            // The echoed cmd is parsed as an integer and compared with INITAI (100); a missing cmd
            // or a different number counts as a failed attempt, so Init keeps polling.
            if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.INITAI)
            {
                Msg = "返回CMD字段不一致，请检查！";
                this.SetErrMsg(RETCODE, Msg);
                return RETCODE;
            }

            // Status is compared as text, so only a status whose string form is exactly "0" counts
            // as success.
            if (rspData["status"].ToString() == "0")
                return 0;

            var err = -8001;
            Msg = rspData["message"].ToString();

            this.SetErrMsg(err, Msg);
            return err;
        }

        /// <summary>
        /// 绑定识别秤---在AI初始化完成后，发送此指令给插件，用于绑定识别识别秤的
        /// </summary>
        /// <returns>0表示绑定成功</returns>
        public override int BindPos(string str_snno = "")
        {
            // Activates the plugin licence with the given serial number as "license" and fixed
            // shop, merchant and POS fields under "data". It returns 0 on success and -8003 on any
            // transport, cmd or status failure.
            string Msg;
            const int CODE = -8003;

            // Refused only while initialisation is in progress; with InitFlag at -2 or at a
            // failure code the request is still sent and simply fails at the transport if no
            // plugin is listening.
            if (InitFlag == -1)
            {
                SetErrMsg(-99999, "正在初始化");
                return -99999;
            }

            JObject dataObj = new JObject
            {
                ["license"] = str_snno,
                ["shopName"] = "示例门店",
                ["merchant"] = "示例商户",
                ["posNo"] = "POS1"
            };
            JObject dicReqObj = new JObject {
                { "cmd" ,(long)ServerCmd.ACTIVE},
                { "data",dataObj}
            };

            string response;
            // A 10-second timeout; on transport failure the text from PostRequest is stored under
            // -8003.
            if (!SendRequest(dicReqObj, out response, 10))
            {
                Msg = response;
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }

            // This method has no try block, so malformed JSON or a missing "status" or "message"
            // field throws to the caller instead of producing -8003.
            JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
            if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.ACTIVE)
            {
                Msg = "返回CMD字段不一致，请检查！";
                SetErrMsg(CODE, Msg);
                return CODE;
            }

            if (rspData["status"].ToString() == "0")
                return 0;

            Msg = rspData["message"].ToString();

            this.SetErrMsg(CODE, Msg);
            return CODE;
        }


        /// <summary>
        /// 注销设备激活
        /// </summary>
        /// <param name="str_snno"></param>
        /// <returns></returns>
        public override int UnBindPos(string str_snno)
        {
            // Sends DEACTIVATE with no other fields and maps the reply the same way as BindPos,
            // with -8004 as the failure code.
            string Msg;
            const int CODE = -8004;

            JObject dicReqObj = new JObject {
                { "cmd" ,(long)ServerCmd.DEACTIVATE}
            };

            string response;
            if (!SendRequest(dicReqObj, out response, 10))
            {
                Msg = response;
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }

            JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
            if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.DEACTIVATE)
            {
                Msg = "返回CMD字段不一致，请检查！";
                SetErrMsg(CODE, Msg);
                return CODE;
            }

            if (rspData["status"].ToString() == "0")
                return 0;
            Msg = rspData["message"].ToString();

            this.SetErrMsg(CODE, Msg);
            return CODE;
        }



        /// <summary>
        /// 从指定文件夹导入商品图片样本
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public override int Import(string path)
        {
            // Sends IMPORTFTDB with the given path in "file" and allows 60 seconds. It returns 0
            // when status is "0" and -8024 otherwise, with the reason stored for ConvertMsgByCode.
            string Msg;
            const int CODE = -8024;

            JObject dicReqObj = new JObject {
                { "cmd" ,(long)ServerCmd.IMPORTFTDB},
                { "file" ,path}
            };

            string response;
            if (!SendRequest(dicReqObj, out response, 60))
            {
                Msg = response;
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }

            JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
            if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.IMPORTFTDB)
            {
                Msg = "返回CMD字段不一致，请检查！";
                SetErrMsg(CODE, Msg);
                return CODE;
            }

            if (rspData["status"].ToString() == "0")
                return 0;

            Msg = rspData["message"].ToString();

            this.SetErrMsg(CODE, Msg);
            return CODE;
        }



        /// <summary>
        /// 导出商品图片样本到指定的文件夹
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public override int Export(out string path)
        {
            // Shows a modal folder picker, so it has to run on a thread that can host WinForms
            // dialogs. It then asks the plugin to export into that folder, allowing 60 seconds. On
            // success, path receives the file the plugin reports, not the folder that was chosen.
            string Msg;
            const int CODE = -8023;
            path = "";
            var fdlg = new FolderBrowserDialog { Description = "请选择导出文件保存路径" };
            // Cancelling or an empty selection returns -8023 before the plugin is contacted, and
            // path stays empty.
            if (fdlg.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(fdlg.SelectedPath))
            {
                Msg = "未选择导出数据存储路径";
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }

            var saveFile = fdlg.SelectedPath;

            JObject dicReqObj = new JObject {
                { "cmd" ,(long)ServerCmd.EXPORTFTDB},
                { "outputDir" ,saveFile}
            };

            string response;
            if (!SendRequest(dicReqObj, out response, 60))
            {
                Msg = response;
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }
            JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
            if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.EXPORTFTDB)
            {
                Msg = "返回CMD字段不一致，请检查！";
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }

            if (rspData["status"].ToString() != "0")
            {

                Msg = rspData["message"].ToString();

                this.SetErrMsg(CODE, Msg);
                return CODE;
            }
            else
            {
                // The plugin's "file" field becomes the out value; a missing field would throw
                // here, because ToString is called on a null token.
                path = rspData["file"].ToString();  //导出的zip文件路径
                return 0;
            }
        }

        /// <summary>
        /// 清空插件中的商品特征值库
        /// </summary>
        /// <returns>0表示清除成功</returns>
        public override int Clear()
        {
            // Sends REMOVEFEATURE without a "code" field, while DelItem sends the same command
            // with one. The result is mapped to 0 or -8021 in the same way as the other commands.
            string Msg;
            const int CODE = -8021;

            JObject dicReqObj = new JObject {
                { "cmd" ,(long)ServerCmd.REMOVEFEATURE}
            };

            string response;
            if (!SendRequest(dicReqObj, out response, 10))
            {
                Msg = response;
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }

            JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
            if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.REMOVEFEATURE)
            {
                Msg = "返回CMD字段不一致，请检查！";
                SetErrMsg(CODE, Msg);
                return CODE;
            }

            if (rspData["status"].ToString() == "0")
                return 0;

            Msg = rspData["message"].ToString();

            this.SetErrMsg(CODE, Msg);
            return CODE;
        }

        /// <summary>
        /// 删除某个商品的特征值
        /// </summary>
        /// <param name="info">传入的商品信息</param>
        /// <returns>0表示删除成功</returns>
        public override int DelItem(LocalItemInfo info)
        {
            string Msg;
            const int CODE = -8022;

            // Products are identified to the plugin by ItemNo unless MATCHBAR is 1, in which case
            // the BAR value is used. FeedBack_Hand and SysnItem apply the same rule, so the codes
            // removed here match those that were sent there.
            string barCode = info.ItemNo;
            if (Km_WmAceSetting.MATCHBAR == 1)    //2024-07-07启用副条码识别功能
                barCode = info.BAR.ToString();

            JObject dicReqObj = new JObject {
                { "cmd" ,(long)ServerCmd.REMOVEFEATURE},
                { "code" ,barCode}
            };

            string response;
            if (!SendRequest(dicReqObj, out response, 10))
            {
                Msg = response;
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }

            JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
            if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.REMOVEFEATURE)
            {
                Msg = "返回CMD字段不一致，请检查！";
                SetErrMsg(CODE, Msg);
                return CODE;
            }

            if (rspData["status"].ToString() == "0")
                return 0;

            Msg = rspData["message"].ToString();

            this.SetErrMsg(CODE, Msg);
            return CODE;
        }

        /// <summary>
        /// 匹配商品接口，此时秤台料位上有商品了，AI进行识别
        /// </summary>
        /// <param name="rsp">传出的匹配结果及错误信息</param>
        /// <returns>0表示匹配成功</returns>
        public override int MachingItem(ref Km_MatchRsp rsp)
        {
            // RetCode is preset to -8010 so every failure path leaves it filled in; only the
            // success path (0) and the loading case (9005) overwrite it.
            const int CODE = -8010;
            rsp.RetCode = CODE;

            // While initialising, the method returns InitFlag (-1) and leaves rsp.RetCode at
            // -8010, so the return value and RetCode differ on this path.
            if (InitFlag == -1)
            {
                rsp.RetMsg = "算法初始化中，请稍后再试。";
                SetErrMsg(CODE, rsp.RetMsg);
                return InitFlag;
            }

            // topK asks the plugin for at most MatchCnt candidates for the item on the scale.
            JObject dicReqObj = new JObject {
                { "cmd" ,(long)ServerCmd.RECOGNIZE},
                { "topK" ,Km_WmAceSetting.MatchCnt} //收银模式echo
            };

            string response;
            if (!SendRequest(dicReqObj, out response, 10))
            {
                rsp.RetMsg = response;
                SetErrMsg(CODE, rsp.RetMsg);
                return CODE;
            }

            // From here on, parse errors and missing fields are caught and turned into -8010 with
            // a generic retry message.
            try
            {
                JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
                if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.RECOGNIZE)
                {
                    rsp.RetMsg = "返回CMD字段不一致，请检查！";
                    SetErrMsg(CODE, rsp.RetMsg);
                    return CODE;
                }

                if (rspData["status"].ToString() == "0")
                {
                    // The plugin's requestId is kept as MatchingId; FeedBack sends it back in
                    // CONFIRM so the plugin can tie the cashier's choice to this recognition.
                    rsp.MatchingId = rspData["requestId"].ToString();
                    rsp.Data = new List<Km_MatchDetail>();
                    // Each element's "code" becomes a ProductCode in the plugin's order. For
                    // example, data [{"code":"A"},{"code":"B"}] gives Data = [A, B]. An empty
                    // array still returns 0 with an empty list.
                    if (rspData["data"].Count() > 0)
                    {
                        for (var i = 0; i < rspData["data"].Count(); i++)
                        {
                            rsp.Data.Add(new Km_MatchDetail()
                            {
                                ProductCode = rspData["data"][i]["code"].ToString()
                            });
                        }
                    }
                    rsp.RetCode = 0;
                    return 0;
                }

                rsp.RetMsg = rspData["message"].ToString();
                // A message containing the plugin's loading-data text is returned as positive
                // 9005, in both RetCode and the return value, instead of -8010; every other
                // non-zero status is returned as -8010.
                if (rsp.RetMsg.Contains("正在装载学习数据"))
                {
                    SetErrMsg(9005, rsp.RetMsg);
                    rsp.RetCode = 9005;
                    return 9005;
                }
                else
                {
                    SetErrMsg(CODE, rsp.RetMsg);
                    return CODE;
                }
            }
            catch (Exception ex)
            {
                // The caller sees only a generic retry message; the exception text goes to the
                // error log.
                rsp.RetMsg = "识别未成功，请重试";
                SetErrMsg(CODE, rsp.RetMsg);
                LoggerAI.LogError("识别异常:" + ex.Message);
                return CODE;
            }
        }

        /// <summary>
        /// 反馈接口，通过此接口，AI插件可以知道人工确认结果
        /// </summary>
        /// <param name="info"></param>
        /// <param name="rsp"></param>
        /// <returns></returns>
        public override int FeedBack(LocalItemInfo info, Km_MatchRsp rsp)
        {
            // Confirmation for the automatic flow: the session id comes from the MatchingId that
            // MachingItem filled in.
            return this.FeedBack_Hand(rsp.MatchingId, info);
        }

        /// <summary>
        /// 反馈接口，通过此接口，AI插件可以知道人工确认结果，非零售机模式增加确认的入口，传入了会话id
        /// </summary>
        /// <param name="sessionid"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public override int FeedBack_Hand(string sessionid, LocalItemInfo info)
        {
            // Sends CONFIRM with the session id and the chosen product's code and name under
            // "data". The code follows the same MATCHBAR rule as DelItem. It returns 0 on success
            // and -8009 on any failure.
            string Msg;
            const int CODE = -8009;

            string barCode = info.ItemNo;
            if (Km_WmAceSetting.MATCHBAR == 1)    //2024-07-07启用副条码识别功能
                barCode = info.BAR.ToString();

            JObject dataObj = new JObject
            {
                ["code"] = barCode,
                ["name"] = info.ItemName
            };

            JObject dicReqObj = new JObject {
                { "cmd" ,(long)ServerCmd.CONFIRM},
                { "requestId" ,sessionid},
                { "data",dataObj}
            };

            string response;
            if (!SendRequest(dicReqObj, out response, 10))
            {
                Msg = response;
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }

            JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
            if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.CONFIRM)
            {
                Msg = "返回CMD字段不一致，请检查！";
                SetErrMsg(CODE, Msg);
                return CODE;
            }

            if (rspData["status"].ToString() == "0")
                return 0;

            Msg = rspData["message"].ToString();

            this.SetErrMsg(CODE, Msg);
            return CODE;
        }

        /// <summary>
        /// 料位快照
        /// </summary>
        /// <param name="pic"></param>
        /// <returns></returns>
        public override int GetBitmap(out byte[] pic)
        {
            // Requests the current camera frame with GETONEPIC and no extra fields, allowing 10
            // seconds. The base64 "img" field is decoded into pic, which stays null on every
            // failure path.
            pic = null;
            string Msg;
            const int CODE = -8020;

            JObject dicReqObj = new JObject {
                { "cmd" ,(long)ServerCmd.GETONEPIC}
            };

            string response;
            if (!SendRequest(dicReqObj, out response, 10))
            {
                Msg = response;
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }

            JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
            if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.GETONEPIC)
            {
                Msg = "返回CMD字段不一致，请检查！";
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }

            if (rspData["status"].ToString() != "0")
            {
                Msg = rspData["message"].ToString();
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }

            // Convert.FromBase64String throws FormatException on invalid base64, and there is no
            // try block here, so that exception reaches the caller.
            pic = Convert.FromBase64String(rspData["img"].ToString());
            return 0;
        }


        /// <summary>
        /// 释放AI插件，退出
        /// </summary>
        /// <returns></returns>
        public override int UnInit()
        {
            // The flags are reset before anything else. The watcher loop then ends once the plugin
            // it waits on exits, instead of relaunching it, and the next Init call starts a fresh
            // watcher.
            ExitFlag = true;
            InitFlag = -2;  //复位初始化成功标识
            // QUIT is sent only when SFExitSDK is 1 or 2; with any other value the plugin keeps
            // running and the old watcher stays blocked in WaitForExit until it exits. Only a
            // transport failure yields -8002, because the reply is not parsed.
            if (Km_WmAceSetting.SFExitSDK == 1 || Km_WmAceSetting.SFExitSDK == 2)
            {
                string ErrMsg;
                const int CODE = -8002;

                JObject dicReqObj = new JObject {
                    { "cmd" ,(long)ServerCmd.QUIT}
                };

                string response;
                if (!SendRequest(dicReqObj, out response, 10))
                {
                    ErrMsg = response;
                    SetErrMsg(CODE, ErrMsg);
                    return CODE;
                }
            }

            return 0;
        }

        /// <summary>
        /// 更改配置时展示识别区域
        /// </summary>
        /// <returns></returns>
        public override bool OpenCameraAreaOut()
        {
            // Opens the plugin's own settings window with only the camera section shown. Every
            // path returns true, and failures are only logged through Msg.
            string Msg = "";
            try
            {
                LoggerAI.LogInfo("打开识别区域配置窗口...");
                JObject dicReqObj = new JObject {
                    { "cmd" , (long)ServerCmd.SHOWOPTIONWND},
                    { "ShowActivateInfo",false },
                    { "ShowCameraInfo" ,true},
                    { "ShowTriggerInfo",false},
                    { "ShowFuncInfo",false}
                };

                string response;
                if (!SendRequest(dicReqObj, out response, 10))
                {
                    Msg = response;
                    return true;
                }

                JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
                if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.SHOWOPTIONWND)
                {
                    Msg = "返回CMD字段不一致，请检查！";
                    return true;
                }

                if (rspData["status"].ToString() != "0")
                {
                    Msg = rspData["message"].ToString();
                    return true;
                }
                return true;
            }
            catch (Exception ex)
            {
                Msg = "打开识别区域调整窗口异常，" + ex.Message;
                return true;
            }
            finally
            {
                // The finally block writes one log line for whichever failure set Msg, including
                // exceptions; a successful call leaves Msg empty and logs nothing here.
                if (Msg != "")
                    LoggerAI.LogInfo(Msg);
            }
        }

        /// <summary>
        /// 打开自己的取景框, 这个接口暂时不对接了，食方的界面有点大
        /// </summary>
        /// <returns></returns>
        public override bool OpenDrawPolygon()
        {
            return true;
        }



        /// <summary>
        /// 获取当前设置的识别区域四个顶点
        /// </summary>
        /// <returns>获取成功返回识别区域，失败返回 null</returns>
        public override Entity.CameraPointSetting GetCameraPoint()
        {
            // Reads the recognition area as four corner points with GETAREA2, allowing 10 seconds.
            // Transport and cmd failures are stored under -8005 and return null. A non-zero status
            // also returns null but is only logged, so ConvertMsgByCode(-8005) may still hold an
            // older message.
            string ErrMsg;
            const int CODE = -8005;

            JObject dicReqObj = new JObject {
                { "cmd" ,(long)ServerCmd.GETAREA2}
            };

            string response;
            if (!SendRequest(dicReqObj, out response, 10))
            {
                ErrMsg = response;
                SetErrMsg(CODE, ErrMsg);
                return null;
            }

            JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
            if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.GETAREA2)
            {
                ErrMsg = "返回CMD字段不一致，请检查！";
                SetErrMsg(CODE, ErrMsg);
                return null;
            }

            if (rspData["status"].ToString() == "0")
            {
                // The plugin's topLeft, topRight, bottomLeft and bottomRight map to LeftTop,
                // RightTop, LeftBottom and RightBottom. Each coordinate goes through int.Parse, so
                // a missing or non-integer value throws to the caller.
                CameraPointSetting p = new CameraPointSetting
                {
                    LeftTop = new System.Drawing.Point(int.Parse(rspData["data"]["topLeft"]["x"].ToString()),
                                     int.Parse(rspData["data"]["topLeft"]["y"].ToString())),
                    RightTop = new System.Drawing.Point(int.Parse(rspData["data"]["topRight"]["x"].ToString()),
                                     int.Parse(rspData["data"]["topRight"]["y"].ToString())),
                    LeftBottom = new System.Drawing.Point(int.Parse(rspData["data"]["bottomLeft"]["x"].ToString()),
                                     int.Parse(rspData["data"]["bottomLeft"]["y"].ToString())),
                    RightBottom = new System.Drawing.Point(int.Parse(rspData["data"]["bottomRight"]["x"].ToString()),
                                     int.Parse(rspData["data"]["bottomRight"]["y"].ToString()))
                };
                return p;
            }
            else
            {
                LoggerAI.LogError("食方 GetCameraPoint 获取点位异常:" + rspData["message"]);
                return null;
            }
        }



        /// <summary>
        /// 保存配置时的识别区域
        /// </summary>
        /// <param name="pointSet">识别区域的四个顶点</param>
        /// <returns>保存成功返回0，失败返回错误码</returns>
        public override int SaveCameraPoint(Entity.CameraPointSetting pointSet)
        {
            // Writes the area in the same JSON shape that GetCameraPoint reads, so a setting read
            // from the plugin can be saved back unchanged. For example, LeftTop (10,20) becomes
            // {"topLeft":{"x":10,"y":20}}. It returns 0 on success and -8006 on failure.
            string Msg;
            const int CODE = -8006;

            var topLeft = pointSet.LeftTop;
            var topRight = pointSet.RightTop;
            var bottomLeft = pointSet.LeftBottom;
            var bottomRight = pointSet.RightBottom;

            var topLeftObj = new JObject { ["x"] = topLeft.X, ["y"] = topLeft.Y };
            var topRightObj = new JObject { ["x"] = topRight.X, ["y"] = topRight.Y };
            var bottomLeftObj = new JObject { ["x"] = bottomLeft.X, ["y"] = bottomLeft.Y };
            var bottomRightObj = new JObject { ["x"] = bottomRight.X, ["y"] = bottomRight.Y };
            var dataObj = new JObject
            {
                { "topLeft" ,topLeftObj},
                { "topRight" ,topRightObj},
                { "bottomLeft",bottomLeftObj},
                {"bottomRight",bottomRightObj}
            };
            var dicReqObj = new JObject {
                { "cmd" ,(long)ServerCmd.SETAREA2},
                { "data" ,dataObj}
            };

            string response;
            if (!SendRequest(dicReqObj, out response, 10))
            {
                Msg = response;
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }

            JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
            if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.SETAREA2)
            {
                Msg = "返回CMD字段不一致，请检查！";
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }

            if (rspData["status"].ToString() == "0")
                return 0;

            Msg = rspData["message"].ToString();

            this.SetErrMsg(CODE, Msg);
            return CODE;
        }


        /// <summary>
        /// 食方不使用此方法
        /// </summary>
        /// <returns></returns>
        public override int GetCameraPoint(ref int x, ref int y, ref int width, ref int height)
        {
            return 0;
        }

        /// <summary>
        /// 食方不使用此方法
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public override int SaveCameraPoint(int x, int y, int width, int height)
        {
            return 0;
        }

        public override int SetCamera(int num = 0)
        {
            return 0;
        }

        /// <summary>
        /// 上传商品图片
        /// </summary>
        /// <param name="items">本地onsale商品信息</param>
        /// <returns></returns>
        public override int SysnItem(List<ItemImaPath> items)
        {
            // Replaces the plugin's product dictionary with one name/code pair per item through
            // UPDATEPRODS. It uses the Dictionary overload, so the timeout is 60 seconds. It
            // returns 0 on success and -8007 on failure.
            string Msg;
            const int CODE = -8007;

            List<Dictionary<string, string>> codeList = new List<Dictionary<string, string>>();
            foreach (var i in items)
            {
                var code = i.Itemno;
                if (Km_WmAceSetting.MATCHBAR == 1)     //2024-07-07启用副条码识别功能
                {
                    // Find returns the first ERP item with that ItemNo. If none exists, the ?.
                    // operator makes code null, so that entry is sent with a null code.
                    var localinfo = Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == code);
                    code = localinfo?.BAR.ToString();
                }
                Dictionary<string, string> dic = new Dictionary<string, string>
                {
                    { "name", i.ItemName },
                    { "code", code }
                };
                codeList.Add(dic);
            }

            // The cmd is cast to int here and to long in the JObject requests; both serialise to
            // the same JSON number, so the echoed-cmd check works either way.
            var dicReqObj = new Dictionary<string, object>
            {
                { "cmd" ,  (int)ServerCmd.UPDATEPRODS },
                { "data" , codeList}
            };

            string response;
            if (!SendRequest(dicReqObj, out response))
            {
                Msg = response;
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }

            JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
            if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.UPDATEPRODS)
            {
                Msg = "返回CMD字段不一致，请检查！";
                this.SetErrMsg(CODE, Msg);
                return CODE;
            }

            if (rspData["status"].ToString() == "0")
                return 0;

            Msg = rspData["message"].ToString();

            this.SetErrMsg(CODE, Msg);
            return CODE;
        }

        /// <summary>
        /// 下载本地配图
        /// </summary>
        /// <param name="code">商品编号</param>
        /// <param name="name">商品名称</param>
        /// <param name="ImagPath">保存后的配图地址</param>
        /// <returns>0表示下载成功</returns>
        public override int DownImag(string code, string name, ref string ImagPath)
        {
            // Same contract as DownImag_new: every normal path returns 0, and success is signalled
            // only by a non-empty ImagPath.
            return DownImag_new(code, name, ref ImagPath);
        }

        public override int DownImag_new(string code, string name, ref string ImagPath)
        {
            ImagPath = "";

            // UseLocalPic is set only by GetLocalPic after the user agrees. A picture found in the
            // plugin's sample folder is then copied and used, and only when none is found does the
            // method fall through to asking the plugin.
            if (UseLocalPic == 1)
            {
                ImagPath = GetLocalPicPath(name);
                if (ImagPath != "")
                    return 0;
            }

            //scaleImage使用此目录
            var fileName = (name + ".jpg").Replace(" ", "");
            // The file name is the product name plus ".jpg" with spaces removed; if that name
            // contains characters not allowed in file names, the product code is used instead. For
            // example, "Red Apple" becomes "RedApple.jpg", while "A/B" with code 1001 becomes
            // "1001.jpg". If the code is also invalid, the method logs the problem and returns 0
            // with an empty ImagPath.
            if (fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                //22-11-03增加使用编码作为名称
                fileName = code + ".jpg";
                if (fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    LoggerAI.LogError($"商品编码{code}名称{name}非法，无法获取配图");
                    return 0;
                }
            }
            // An existing file at the target is deleted first, so the File.Exists check after the
            // reply reflects only what this request produced.
            ImagPath = Path.Combine(Application.StartupPath, "ScaleAIFile", "wmdigitImages", fileName);

            if (System.IO.File.Exists(ImagPath))
                File.Delete(ImagPath);

            // The plugin writes the picture itself to the "savefile" path, looking the product up
            // by name; this process only checks the result afterwards.
            JObject dicReqObj = new JObject {
                { "cmd" ,(long)ServerCmd.PRODSAMPLE},
                { "name" ,name},
                {"savefile",ImagPath}
            };

            string response;
            if (!SendRequest(dicReqObj, out response, 10))
            {
                ImagPath = "";
                LoggerAI.LogError("配图异常:" + response);
                return 0;   //也强制返回成功
            }

            JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
            if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.PRODSAMPLE)
            {
                ImagPath = "";
                LoggerAI.LogError("配图异常:返回CMD字段不一致，请检查！");
                return 0;
            }

            if (rspData["status"].ToString() == "0")
            {
                // fileName already has no spaces, so the space-stripped path differs from ImagPath
                // only where the directory part contains spaces; if a file exists at that variant
                // it is copied to the expected location.
                if (!File.Exists(ImagPath))
                {
                    //小概率会生成带空格的配图地址，进行处理
                    var newfile = ImagPath.Replace(" ", "");
                    if (File.Exists(newfile))
                        File.Copy(newfile, ImagPath);
                }
                // A file that ImageHelper cannot load as an image is renamed with a .webp
                // extension in the same folder, so "Apple.jpg" becomes "Apple.webp". If the rename
                // throws, the error is swallowed and the original path is kept.
                if (ImageHelper.GetImageFromFile(ImagPath) == null)
                {
                    var _tmpFile = Path.GetFileNameWithoutExtension(ImagPath) + ".webp";
                    _tmpFile = Path.Combine(Application.StartupPath, "ScaleAIFile", "wmdigitImages", _tmpFile);

                    try
                    {
                        //如果目标文件存在则删除
                        FileHelper.DeleteFile(_tmpFile);
                        //把图片改名为webp保存
                        File.Move(ImagPath, _tmpFile);
                        ImagPath = _tmpFile;
                    }
                    catch (Exception)
                    {
                    }
                }
                // Only the folder name and file name are returned, the same relative form that
                // GetLocalPicPath produces.
                ImagPath = "wmdigitImages\\" + Path.GetFileName(ImagPath);
                return 0;
            }
            else
            {
                ImagPath = "";
                LoggerAI.LogError("配图失败:" + rspData["message"]);
                return 0;   //强制返回成功
            }
        }

        /// <summary>
        /// 匹配原食方插件的配图目录条件下...询问是否使用原食方配图
        /// </summary>
        public override void GetLocalPic(string code = "", string name = "")
        {
            // Recomputes UseLocalPic on every call: it is reset to 0 and set to 1 only if the
            // plugin's sample folder holds files and the user answers Yes. With an empty name, the
            // question is asked whenever the folder has any file. With a name, it is asked only if
            // that name has a .jpg or .png there.
            UseLocalPic = 0;
            //食方插件数据目录下是否存在数据
            //C:\Users\Administrator\AppData\Roaming\SFScalePlugin
            var tmpPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SFScalePlugin\\sample");
            DirectoryInfo dr = new DirectoryInfo(tmpPath);
            if (dr.Exists && dr.GetFiles().Length > 0)
            {
                if (name == "")
                {
                    if (Lib_Common.MsgBox.ShowYesNo("检测到原食方插件目录存在商品配图数据，下载配图是否优先从插件目录获取图片？")
                        == DialogResult.Yes)
                    {
                        UseLocalPic = 1;
                    }
                }
                else
                {
                    if (File.Exists(Path.Combine(tmpPath, name + ".jpg")) ||
                        File.Exists(Path.Combine(tmpPath, name + ".png")))
                    {
                        if (Lib_Common.MsgBox.ShowYesNo("检测到原食方插件目录存在商品配图数据，下载配图是否优先从插件目录获取图片？")
                        == DialogResult.Yes)
                        {
                            UseLocalPic = 1;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Looks for name.jpg and then name.png in the plugin's sample folder under the roaming
        /// application data folder, and copies the first one found into wmdigitImages. It returns
        /// the relative path, or "" when neither file exists or an exception occurs.
        /// </summary>
        private string GetLocalPicPath(string name)
        {
            try
            {
                var tmpPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SFScalePlugin\\sample");

                var copyPath = Path.Combine(tmpPath, name + ".jpg");
                if (!File.Exists(copyPath))
                {
                    copyPath = Path.Combine(tmpPath, name + ".png");
                    if (!File.Exists(copyPath))
                        return "";
                }

                string currentFile = Path.Combine(Application.StartupPath, "ScaleAIFile", "wmdigitImages", Path.GetFileName(copyPath));
                if (File.Exists(currentFile))
                    FileHelper.DeleteFile(currentFile);  //先删除原来的
                // Copy is called with overwrite set to false, so a target that still exists makes
                // it throw, and the catch turns that into an empty result.
                File.Copy(copyPath, currentFile, false);

                return "wmdigitImages\\" + Path.GetFileName(currentFile);
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("匹配食方算法原配图发生异常:" + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// 通过错误码，获取详细的中文消息
        /// </summary>
        /// <param name="code">错误码</param>
        /// <returns></returns>
        public override string ConvertMsgByCode(int code)
        {
            // Returns the latest message SetErrMsg stored for the code on this instance, or "" for
            // a code never recorded. DicErrMsg is per instance, unlike the static InitFlag.
            string errMsg = "";
            if (DicErrMsg.Keys.Contains(code))
                errMsg = DicErrMsg[code].ToString();
            return errMsg;
        }

        /// <summary>
        /// 查询授权状态，未激活时申请试用
        /// </summary>
        /// <returns></returns>
        public override int Probation()
        {
            // Licensing flow. The method first queries the licence state; a running trial returns
            // 0 after its end date is written to the registry, and a full activation returns 1
            // after the licence is copied to Ym_snno. Otherwise it checks that the plugin
            // executable meets a minimum version, then requests a free trial. It returns 0 if the
            // trial is granted and -8011 for every failure, clearing the registry trial values
            // when the plugin refuses.
            string Msg;
            var errCode = -8011;

            try
            {
                var dicReqObj = new Dictionary<string, object> {
                    { "cmd" ,  ((int)ServerCmd.QUERYLICENSESTATE) }
                };

                string response;
                //先查一下，如果能查到激活状态，直接返回成功，不需要再申请试用
                if (!SendRequest(dicReqObj, out response))
                {
                    Msg = response;
                    this.SetErrMsg(errCode, Msg);
                    return errCode;
                }

                JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
                if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.QUERYLICENSESTATE)
                {
                    Msg = "返回CMD字段不一致，请检查！";
                    this.SetErrMsg(errCode, Msg);
                    return errCode;
                }

                // "data" is parsed again from its string form. This accepts either a nested object
                // or a string holding JSON, because ToString on a string token gives its raw text.
                rspData = (JObject)JsonConvert.DeserializeObject(rspData["data"].ToString());

                // A trial with days >= 0 records its expiry as the end of the last day; with 5
                // remaining days the stored value is five days from now at 23:59:59. A negative
                // count falls through to the trial request.
                if (rspData["state"].ToString() == "1") //试用中
                {
                    var days = int.Parse(rspData["remainingDays"].ToString());
                    if (days >= 0)
                    {
                        RegHelper.SetRegValue("ProbationDate", DateTime.Now.AddDays(days).ToString("yyyy-MM-dd 23:59:59"));
                        return 0;
                    }
                }
                else if (rspData["state"].ToString() == "2")    //正式激活
                {
                    dicReqObj = new Dictionary<string, object> {
                        { "cmd" ,  ((int)ServerCmd.ISACTIVE) }
                    };

                    if (!SendRequest(dicReqObj, out response))
                    {
                        Msg = response;
                        this.SetErrMsg(errCode, Msg);
                        return errCode;
                    }

                    rspData = (JObject)JsonConvert.DeserializeObject(response);
                    if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.ISACTIVE)
                    {
                        Msg = "返回CMD字段不一致，请检查！";
                        this.SetErrMsg(errCode, Msg);
                        return errCode;
                    }
                    rspData = (JObject)JsonConvert.DeserializeObject(rspData["data"].ToString());

                    // Only an activated flag of "1" returns 1 and stores the licence; any other
                    // value falls through to the version check and trial request, like an
                    // unactivated state.
                    if (rspData["activated"].ToString() == "1")
                    {
                        Km_WmAceSetting.Ym_snno = rspData["license"].ToString();
                        return 1;
                    }
                }

                //到这里说明未试用或未激活，需要激活前，提示更新SDK版本
                string sfFile = Path.Combine(Application.StartupPath, SFDIR, "SFScalePlugin.exe");
                // Runs only when neither a running trial nor a full activation was found. A
                // missing executable or a version below the fixed minimum stops the method before
                // FREETRIAL is sent.
                if (File.Exists(sfFile))
                {
                    // new Version throws if the file has no version string or an unparseable one;
                    // the catch below turns that into -8011.
                    Version sfVersion = new Version(FileVersionInfo.GetVersionInfo(sfFile).FileVersion);
                    //与标准食方版本比较
                    Version ver = new Version("3.5.203.551");
                    if (sfVersion < ver)
                    {
                        Msg = "算法文件版本较低，推荐您点击[下载算法SDK文件]更新算法文件";
                        this.SetErrMsg(errCode, Msg);
                        return errCode;
                    }
                }
                else
                {
                    Msg = "算法文件不存在，请先点击[下载算法SDK文件]更新算法文件";
                    this.SetErrMsg(errCode, Msg);
                    return errCode;
                }

                //开始申请试用
                dicReqObj = new Dictionary<string, object> {
                    { "cmd" ,  ((int)ServerCmd.FREETRIAL) }
                };
                if (!SendRequest(dicReqObj, out response))
                {
                    Msg = response;
                    this.SetErrMsg(errCode, Msg);
                    return errCode;
                }

                rspData = (JObject)JsonConvert.DeserializeObject(response);
                if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.FREETRIAL)
                {
                    Msg = "返回CMD字段不一致，请检查！";
                    this.SetErrMsg(errCode, Msg);
                    return errCode;
                }

                // A granted trial returns 0 without writing any registry value here; only a
                // refusal clears "Probation" and "ProbationDate".
                if (rspData["status"].ToString() == "0")
                    return 0;

                Msg = "试用失败:" + rspData["message"].ToString();
                this.SetErrMsg(errCode, Msg);

                //试用失败后删除试用注册表
                RegHelper.SetRegValue("Probation", "0");
                RegHelper.SetRegValue("ProbationDate", "");

                return errCode;
            }
            catch (Exception ex)
            {
                Msg = "试用异常！" + ex.Message;
                this.SetErrMsg(errCode, Msg);
                return errCode;
            }
        }

        /// <summary>
        /// Returns an advice text when the executable is missing or older than its fixed minimum,
        /// and "" otherwise. The minimum here is higher than the ones in Probation and GetUIInfo,
        /// so a file can pass those checks and still produce this tip.
        /// </summary>
        public override string GetVerTip()
        {
            string sfFile = Path.Combine(Application.StartupPath, SFDIR, "SFScalePlugin.exe");
            if (File.Exists(sfFile))
            {
                Version sfVersion = new Version(FileVersionInfo.GetVersionInfo(sfFile).FileVersion);
                //与标准食方版本比较
                Version ver = new Version("3.5.205.551");
                if (sfVersion < ver)
                {
                    return "算法文件版本较低，推荐您点击[下载算法SDK文件]更新算法文件";
                }
            }
            else
            {
                return "算法SDK未下载，请先点击[下载算法SDK文件]获取算法文件";
            }
            return "";
        }

        /// <summary>
        /// On success, the out string filled by IOT_Job.GetVersionInfo is used as the download
        /// address and the plugin folder as the target. On failure, the same string is returned as
        /// ErrMsg with an empty address and folder.
        /// </summary>
        public override SDKDownParm GetDownParm()
        {
            var errMsg = "";
            if (!IOT_Job.GetVersionInfo("1.0.0.2", out errMsg))  //这里传入的版本号暂时没用
                return new SDKDownParm { DownUrl = "", DownDir = "", ErrMsg = errMsg };

            //食方的SDK在代码中获取了不退出掉
            if (Km_WmAceSetting.SFExitSDK == 0)
                Km_WmAceSetting.SFExitSDK = 2;
            // Reached only on success. Moving SFExitSDK from 0 to 2 makes the next RunSFProc kill
            // any running plugin once and reset the setting to 0; until then UnInit also sends
            // QUIT.
            return new SDKDownParm
            {
                DownUrl = errMsg,
                DownDir = Path.Combine(Application.StartupPath, SFDIR)
            };
        }

        /// <summary>
        /// 功能模块控制显示或隐藏
        /// </summary>
        /// <returns></returns>
        public override UIInfo GetUIInfo()
        {
            // Only ProbationVisible depends on the executable: it is true when the file exists and
            // its version is at least the fixed minimum, and false when the file is missing. All
            // other features are shown unconditionally.
            bool isPro = false;
            string sfFile = Path.Combine(Application.StartupPath, SFDIR, "SFScalePlugin.exe");
            if (File.Exists(sfFile))
            {
                Version sfVersion = new Version(FileVersionInfo.GetVersionInfo(sfFile).FileVersion);
                //与标准食方版本比较
                Version ver = new Version("3.5.201.551");
                if (sfVersion >= ver)
                {
                    isPro = true;
                }
            }

            return new UIInfo
            {
                ExportVisible = true,
                ImportVisible = true,
                ImageVisible = true,
                ProbationVisible = isPro,
                ClearVisible = true,
                UnBindVisible = true,
                PreMatchVisible = true,
                MatchCntVisible = true
            };
        }

        /// <summary>
        /// Checks the same executable path that Init and RunSFProc use.
        /// </summary>
        public override bool CheckFile()
        {
            return File.Exists(Path.Combine(Application.StartupPath, SFDIR, "SFScalePlugin.exe"));
        }


        /// <summary>
        /// 获取设备的激活状态信息  新版
        /// </summary>
        /// <returns></returns>
        public override ModelInfo GetModelInfo()
        {
            //先返回默认信息
            var modelinfo = new ModelInfo
            {
                DeviceInfoSupport = true,
                ModelSupport = false,
            };

            // Read-only counterpart of Probation's queries. RetCode is -99999 while initialising,
            // -1 on a transport or cmd failure, and 1 once the licence type is known. For example,
            // a trial with remainingDays 3 gives type 试用 and an expiry three days from now at
            // 23:59:59, and a negative count gives 未激活.
            if (InitFlag == -1)
            {
                modelinfo.RetCode = -99999;
                modelinfo.RetMsg = "算法正在初始化";
                return modelinfo;
            }

            var dicReqObj = new Dictionary<string, object> {
                    { "cmd" ,  (int)ServerCmd.QUERYLICENSESTATE }
            };

            string response;
            if (!SendRequest(dicReqObj, out response))
            {
                modelinfo.RetCode = -1;
                modelinfo.RetMsg = "获取设备信息失败:  " + response;
                return modelinfo;
            }
            JObject rspData = (JObject)JsonConvert.DeserializeObject(response);
            if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.QUERYLICENSESTATE)
            {
                modelinfo.RetCode = -1;
                modelinfo.RetMsg = "返回CMD字段不一致，请检查！";
                return modelinfo;
            }

            // Same re-parse of "data" as in Probation, so either a nested object or a JSON string
            // is accepted.
            rspData = (JObject)JsonConvert.DeserializeObject(rspData["data"].ToString());

            // State "1" is a trial, "2" means an activation check follows, and any other state is
            // reported as 未激活 with RetCode 1.
            if (rspData["state"].ToString() == "1") //试用中
            {
                var days = int.Parse(rspData["remainingDays"].ToString());
                if (days >= 0)
                {
                    modelinfo.SnNo = "";
                    modelinfo.NoType = SnNoType.试用;
                    modelinfo.ExpireDate = DateTime.Now.AddDays(days).ToString("yyyy-MM-dd 23:59:59");
                }
                else
                {
                    modelinfo.NoType = SnNoType.未激活;
                }

            }
            else if (rspData["state"].ToString() == "2")    //正式激活
            {
                dicReqObj = new Dictionary<string, object> {
                    { "cmd" ,  ((int)ServerCmd.ISACTIVE) }
                };

                if (!SendRequest(dicReqObj, out response))
                {
                    modelinfo.RetCode = -1;
                    modelinfo.RetMsg = "获取激活信息异常：" + response;
                    return modelinfo;
                }

                rspData = (JObject)JsonConvert.DeserializeObject(response);
                if (rspData["cmd"] == null || int.Parse(rspData["cmd"].ToString()) != (long)ServerCmd.ISACTIVE)
                {
                    modelinfo.RetCode = -1;
                    modelinfo.RetMsg = "返回CMD字段不一致，请检查！";
                    return modelinfo;
                }
                rspData = (JObject)JsonConvert.DeserializeObject(rspData["data"].ToString());

                // Only an activated flag of "1" yields 正式 with the licence as SnNo; otherwise the
                // type is 未激活 and SnNo keeps its default.
                if (rspData["activated"].ToString() == "1")
                {
                    modelinfo.SnNo = rspData["license"].ToString();
                    modelinfo.NoType = SnNoType.正式;
                }
                else
                {
                    modelinfo.NoType = SnNoType.未激活;
                }
            }
            else
            {
                modelinfo.NoType = SnNoType.未激活;
            }

            // RetCode 1 marks a successful query regardless of which licence type was found.
            modelinfo.RetCode = 1;
            return modelinfo;
        }

        /// <summary>
        /// 默认30天
        /// </summary>
        /// <returns></returns>
        public override int GetProbationNum()
        {
            // A fixed trial length that does not depend on the plugin's reported remainingDays.
            return 30;
        }

        //执行请求
        private bool SendRequest(JObject obj, out string Msg, int timeOut = 10)
        {
            // Serialises the object with CommonHelper.ConvertToJson and posts it; timeOut is in
            // seconds and defaults to 10.
            return PostRequest(CommonHelper.ConvertToJson(obj), timeOut, out Msg);
        }

        //上面方法的重载，使用Dictionary格式请求
        private bool SendRequest(Dictionary<string, object> obj, out string Msg)
        {
            // The Dictionary overload always allows 60 seconds; SysnItem, Probation and
            // GetModelInfo use it.
            return PostRequest(CommonHelper.ConvertToJson(obj), 60, out Msg);
        }


        /// <summary>
        /// Keeps only the latest message per code, overwriting earlier ones, and writes every
        /// message to the info log.
        /// </summary>
        private void SetErrMsg(int code, string ErrMsg)
        {
            if (DicErrMsg.Keys.Contains(code))
                DicErrMsg[code] = ErrMsg;
            else
                DicErrMsg.Add(code, ErrMsg);

            LoggerAI.LogInfo(ErrMsg);
        }

        /// <summary>
        /// POSTs the JSON to the plugin's fixed loopback endpoint on port 5567 and returns the
        /// whole reply body as UTF-8 text. Any exception, such as connection refused, a timeout or
        /// an HTTP error status (which GetResponse raises as WebException), returns false with
        /// "请求异常:" plus the message in response, and that text is also logged.
        /// </summary>
        private bool PostRequest(string request, int timeOut, out string response)
        {
            response = "";
            try
            {
                LoggerAI.LogDetail("发送数据:" + request);
                var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:5567/cmd/");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json; charset=UTF-8";
                httpWebRequest.Accept = "application/json; charset=UTF-8";
                // HttpWebRequest.Timeout is in milliseconds and covers GetRequestStream and
                // GetResponse; for example, 10 seconds becomes 10000.
                httpWebRequest.Timeout = timeOut * 1000;    //设置超时时间

                if (request != null)
                {
                    using (Stream requestStream = httpWebRequest.GetRequestStream())
                    {
                        byte[] regbytes = Encoding.UTF8.GetBytes(request);
                        requestStream.Write(regbytes, 0, regbytes.Length);
                    }
                }

                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                // The body is read to the end before decoding, so a multi-byte UTF-8 character
                // split across reads is still decoded correctly.
                byte[] values = ReadStream(httpWebResponse.GetResponseStream());
                response = Encoding.UTF8.GetString(values);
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
        /// Reads at most 1000 bytes at a time into a 1024-byte buffer until Read returns 0 at end
        /// of stream, appending each chunk. For example, a 2500-byte body might arrive as 1000,
        /// 1000 and 500 bytes, then 0.
        /// </summary>
        private byte[] ReadStream(Stream stream)
        {
            List<byte> swCopy = new List<byte>();
            byte[] buffer = new byte[1024];
            int readlen = stream.Read(buffer, 0, 1000);
            while (readlen > 0)
            {
                for (var i = 0; i < readlen; i++)
                {
                    swCopy.Add(buffer[i]);
                }
                readlen = stream.Read(buffer, 0, 1000);
            }
            return swCopy.ToArray();
        }

        /// <summary>
        /// Shared with the watcher task: UnInit sets it to true so the loop stops relaunching, and
        /// Init clears it before starting a new watcher.
        /// </summary>
        private static bool ExitFlag = false;

        /// <summary>
        /// Bumped each time a watcher task is started; an older watcher stops once it sees a newer value.
        /// </summary>
        private static int WatchGeneration = 0;

        /// <summary>
        /// 启动进程并监听
        /// </summary>
        /// <param name="aiJob_SF"></param>
        private static void ListenPorc(AiJob_SF aiJob_SF)
        {
            // Each call takes a new generation number and starts a task that calls RunSFProc
            // repeatedly. Each call blocks until the plugin process exits, so the loop relaunches
            // the plugin after every exit. The task stops when ExitFlag is set or a later call has
            // taken a newer generation.
            var gen = System.Threading.Interlocked.Increment(ref WatchGeneration);
            Task.Factory.StartNew(() =>
            {
                int retryCount = 0;
                // The condition is checked only between runs, so a watcher blocked in WaitForExit
                // notices a change only after the process exits. For example, if UnInit and then
                // Init run while the plugin is still up, generations 1 and 2 both wait on the same
                // process; once it exits, generation 1 stops and generation 2 starts it again.
                while (!ExitFlag && gen == System.Threading.Volatile.Read(ref WatchGeneration))
                {
                    try
                    {
                        // The counter only numbers the log line; it never limits the number of
                        // restarts.
                        retryCount++;
                        LoggerAI.LogDetail($"程序第{retryCount}次启动......");
                        RunSFProc();
                    }
                    catch (Exception ex)
                    {
                        LoggerAI.LogError("进程监听发生异常:" + ex.Message);
                    }
                }
            });
        }


        /// <summary>
        /// 启动程序运行
        /// </summary>
        /// <returns></returns>
        private static void RunSFProc()
        {
            // SFExitSDK 1 kills any running plugin before every launch, while 2 does so once and
            // then resets itself to 0. The method then adopts the first running process with the
            // plugin's name or starts the executable from the plugin folder, and waits until it
            // exits.
            try
            {
                if (Km_WmAceSetting.SFExitSDK == 1 || Km_WmAceSetting.SFExitSDK == 2)
                {
                    if (Km_WmAceSetting.SFExitSDK == 2)           //值为2时，只执行一次
                        Km_WmAceSetting.SFExitSDK = 0;
                    KillSFProc();
                }

                var processes = Process.GetProcessesByName(SFPLUGIN.ToLower());
                Process proc = null;
                // When several processes match, only the first is waited on; the watcher returns
                // when that one exits.
                if (processes.Count() > 0)
                {
                    LoggerAI.LogInfo("食方AI进程已存在，此次不重复启动");
                    proc = processes[0];
                }
                else
                {
                    ProcessStartInfo start = new ProcessStartInfo
                    {
                        FileName = Path.Combine(Application.StartupPath, SFDIR, "SFScalePlugin.exe"),
                        UseShellExecute = false,               //是否使用系统外壳程序
                        WorkingDirectory = Path.Combine(Application.StartupPath, SFDIR),           //设置启动程序的路径
                        CreateNoWindow = false              //创建窗口
                    };

                    proc = new Process();
                    proc.StartInfo = start;//这里是取的启动参数里面的所有属性,一一对应
                    // When Start returns false, the method returns at once and the watcher loop
                    // tries again immediately, without the delays used on the other paths.
                    if (!proc.Start())
                    {
                        LoggerAI.LogError("启动进程失败......");
                        return;
                    }
                }

                //线程等待退出，退出后线程结束本次监听，重复循环重新启动线程，等待exe运行，exe退出，该线程结束
                proc.WaitForExit();    //等待退出
                LoggerAI.LogInfo("食方AI进程已退出......");
                // A short pause after the process exits, before the watcher loop launches it
                // again.
                System.Threading.Thread.Sleep(100);
                return;
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("运行异常:" + ex.Message);
                // After an exception, such as a missing executable, the one-second pause limits
                // how often the watcher loop retries.
                System.Threading.Thread.Sleep(1000);
                return;
            }
        }




        /// <summary>
        /// 关闭已经在运行的相应进程
        /// </summary>
        private static void KillSFProc()
        {
            // Kills every process with the plugin's name and waits for each to end; Init calls it
            // after a timed-out round and RunSFProc calls it depending on SFExitSDK. The try block
            // wraps the whole loop, so an exception on one process leaves any later ones running,
            // and the exception is only logged.
            try
            {
                foreach (var process in Process.GetProcessesByName(SFPLUGIN.ToLower()))
                {
                    process.Kill();
                    process.WaitForExit();
                    process.Dispose();
                }
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("关闭正在运行的进程发生异常:" + ex.Message);
            }
        }


    }
}
