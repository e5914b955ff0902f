/*
 * Adapts a native AI scale recognition library, called through P/Invoke from a DLL under the
 * application folder, to the program's IAiJob interface. Init loads the kit. BindPos and UnBindPos
 * activate and release it with a POS serial built from a cached MAC address plus the configured
 * POS code. SetCamera, GetCameraPoint and SaveCameraPoint set up the camera and the scale-pan crop
 * area. MachingItem runs a recognition and fills a Km_MatchRsp, whose MatchingId and ranked codes
 * FeedBack later sends back as learning data. Native return codes are passed through or remapped
 * so ConvertMsgByCode can turn them into user messages, and UnInit closes the camera before
 * shutting the kit down.
 */
using Km_CalculateWeightScale.Common;
using Km_CalculateWeightScale.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.AIScale20.AIFactory
{
    /// <summary>
    /// Most members forward to a single native call and return its integer status unchanged.
    /// DelItem, Clear and MachingItem treat 0 as success, while GetCameraPoint checks
    /// Wintec_getScaleCal against 1 instead.
    /// </summary>
    public class AiJobWintec : IAiJob
    {
        #region win32 API

        /// <summary>
        /// Init, UnInit and the 9001 message combine this relative path with
        /// Application.StartupPath to look for the library. CheckFile and GetDownParm spell out the
        /// same folder and file name separately, so a change here must be made there too.
        /// </summary>
        private const string Wintec_lib = "ScaleAIFile\\WintecScaleAI_X86.dll";

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="k">最大匹配数量</param>
        /// <param name="c">JPG数据是否需要翻转 0:不翻转1:翻转</param>
        /// <param name="th"></param>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_InitSDK", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_InitSDK(int k, int c, float th);

        /// <summary>
        /// 卸载
        /// </summary>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_Close_w", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_Close_w();

        /// <summary>
        /// 激活
        /// </summary>
        /// <param name="posSn">POS号，长度62</param>
        /// <param name="partner">密码，长度6</param>
        /// <param name="regCode">激活码，长度32</param>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_RegSDK", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_RegSDK(StringBuilder posSn, StringBuilder partner, StringBuilder regCode);

        /// <summary>
        /// 解除激活
        /// </summary>
        /// <param name="posSn"></param>
        /// <param name="regCode"></param>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_UnRegSDK", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_UnRegSDK(StringBuilder posSn, StringBuilder regCode);

        /// <summary>
        /// 采集照片
        /// </summary>
        /// <param name="bgr"></param>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_getPhoto", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_getPhoto(byte[] bgr);

        /// <summary>
        /// 秤去皮
        /// </summary>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_getScaleCal", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_getScaleCal();

        /// <summary>
        /// 保存校核参数
        /// </summary>
        /// <param name="x">秤盘在图像上对应的中心点X值</param>
        /// <param name="y">秤盘在图像上对应的中心点Y值</param>
        /// <param name="width">秤盘在图片上半宽度</param>
        /// <param name="height">秤盘在图片上半高度</param>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_saveCalParam", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_saveCalParam(int x, int y, int width, int height);

        /// <summary>
        /// 获取校核参数
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_getCalParam", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_getCalParam(out int x, out int y, out int width, out int height);

        /// <summary>
        /// 打开摄像头
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_OpenCamera", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_OpenCamera(int id);

        /// <summary>
        /// 删除学习记录
        /// </summary>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_DelLearning", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_DelLearning(byte[] plu);

        /// <summary>
        /// 全部清空
        /// </summary>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_DelAllLearning", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_DelAllLearning();

        /// <summary>
        /// 生效
        /// </summary>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_updateLearnData", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_updateLearnData();

        /// <summary>
        /// 状态
        /// </summary>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_getSdkState", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_getSdkState();

        /// <summary>
        /// 关闭摄像头
        /// </summary>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_CloseCamera", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_CloseCamera();

        /// <summary>
        /// 识别
        /// </summary>
        /// <param name="taskid"></param>
        /// <param name="goodsId"></param>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_Recognition", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_Recognition(StringBuilder taskid, StringBuilder goodsId);

        /// <summary>
        /// 学习
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="plu"></param>
        /// <param name="hit"></param>
        /// <returns></returns>
        [DllImport(Wintec_lib, EntryPoint = "Wintec_Learning", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Wintec_Learning(StringBuilder taskId, byte[] plu, bool hit);
        #endregion

        /// <summary>
        /// Passed as the partner argument of Wintec_RegSDK in BindPos; UnBindPos does not send it.
        /// </summary>
        private const string _PartnerId = "PARTNER_ID";

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public override int Init()
        {
            // 最大值匹配值，0 不限制
            int k = Km_WmAceSetting.MatchCnt;
            // 图片旋转 ，1 不翻译 2 旋转
            int c = 1;
            float th = 0.65F;

            // The library file is checked before the first native call. A missing DLL therefore
            // yields 9001, which ConvertMsgByCode turns into a missing-file message with the full
            // path, instead of a load exception from the P/Invoke call.
            if (!File.Exists(Path.Combine(Application.StartupPath, Wintec_lib)))
            {
                return 9001;
            }

            LoggerAI.LogDetail("AiJobWintec SDK 初始化开始");
            // The kit's initialisation result is returned to the caller unchanged, after being
            // logged.
            int ret = Wintec_InitSDK(k, c, th);
            LoggerAI.LogDetail("AiJobWintec SDK 初始化结束 返回值" + ret.ToString());

            return ret;
        }
        /// <summary>
        /// 绑定POS 
        /// </summary>
        /// <param name="str_snno"></param>
        /// <returns></returns>
        public override int BindPos(string str_snno = "")
        {
            // Only an empty string, which is the default, falls back to the configured Ym_snno
            // activation code.
            if (str_snno == "")
            {
                str_snno = Km_WmAceSetting.Ym_snno;
            }
            StringBuilder strHashCode = new StringBuilder(str_snno);
            StringBuilder partnerId = new StringBuilder(_PartnerId);
            StringBuilder posSn = new StringBuilder();
            // The MAC is read from the registry value "Mac". When that value is absent, the live
            // MAC is fetched and stored, so later binds and unbinds reuse the first value even if
            // the adapter changes.
            string sValue = RegHelper.GetRegValue("Mac");
            if (string.IsNullOrEmpty(sValue))
            {
                sValue = MacHelper.GetMac();
                RegHelper.SetRegValue("Mac", sValue);
            }
            // The POS serial is the stored MAC followed directly by Ym_poscode, with no separator.
            // UnBindPos builds it the same way, and the 50002 and 50004 messages in
            // ConvertMsgByCode describe mismatches in exactly this value.
            posSn.Append((sValue + Km_WmAceSetting.Ym_poscode));

            LoggerAI.LogInfo("激活状态验证pos编码" + posSn.ToString() + " 激活码" + strHashCode.ToString());

            // The kit's code is returned as is; the 50001 to 50009 activation and binding outcomes
            // are described by ConvertMsgByCode.
            int ret = Wintec_RegSDK(posSn, partnerId, strHashCode);
            return ret;
        }
        /// <summary>
        /// 删除学习商品
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public override int DelItem(LocalItemInfo info)
        {
            // The kit takes the item number as UTF-8 bytes rather than a marshalled string, ended
            // by a terminating zero.
            int ret = Wintec_DelLearning(Encoding.UTF8.GetBytes(info.ItemNo + "\0"));
            // On failure the code is logged and returned, and Wintec_updateLearnData is not
            // called, so nothing is applied.
            if (ret != 0)
            {
                LoggerAI.LogError("删除商品学习记录失败，返回码" + ret + " " + ConvertMsgByCode(ret));
                return ret;
            }
            // Waits one second after the deletion, then applies it with Wintec_updateLearnData,
            // whose result becomes the method's result. Clear keeps the same delete, pause and
            // update order.
            Thread.Sleep(1 * 1000);
            return Wintec_updateLearnData();
        }

        /// <summary>
        /// 清除商品学习
        /// </summary>
        /// <returns></returns>
        public override int Clear()
        {
            // Clearing everything follows the same pattern as DelItem: a failed delete returns
            // early, and a successful one is applied after a one-second pause.
            int ret = Wintec_DelAllLearning();
            if (ret != 0)
            {
                LoggerAI.LogError("Wintec_DelAllLearning 返回码 " + ret + " " + ConvertMsgByCode(ret));
                return ret;
            }
            Thread.Sleep(1 * 1000);
            return Wintec_updateLearnData();
        }

        /// <summary>
        /// 获取摄像头校正点
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public override int GetCameraPoint(ref int x, ref int y, ref int width, ref int height)
        {
            // Wintec_getScaleCal must return 1 before the parameters are read. Any other value
            // gives -10001, which ConvertMsgByCode reports as the pan not yet being calibrated,
            // and leaves the ref arguments untouched.
            if (Wintec_getScaleCal() != 1)
            {
                return -10001;
            }
            // The ref parameters are handed on as out arguments, so the values the kit writes
            // replace whatever the caller passed in.
            return Wintec_getCalParam(out x, out y, out width, out height);
        }

        /// <summary>
        /// 保存摄像头校正点
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public override int SaveCameraPoint(int x, int y, int width, int height)
        {
            return Wintec_saveCalParam(x, y, width, height);

        }

        /// <summary>
        /// 设置摄像头
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public override int SetCamera(int num = 0)
        {
            // The camera index goes straight to the kit; the default opens camera 0.
            return Wintec_OpenCamera(num);
        }

        /// <summary>
        /// 取图片
        /// </summary>
        /// <param name="pic"></param>
        /// <returns></returns>
        public override int GetBitmap(out byte[] pic)
        {
            // A buffer of this fixed size is allocated on every call and handed to the kit to
            // fill. pic is always this full-length array whatever the return code, so its contents
            // mean something only when the returned status says so.
            pic = new byte[204800];
            int ret = Wintec_getPhoto(pic);

            return ret;
        }

        /// <summary>
        /// 匹配商品
        /// </summary>
        /// <param name="rsp"></param>
        /// <returns></returns>
        public override int MachingItem(ref Km_MatchRsp rsp)
        {
            // These capacities give the kit room to write the comma-separated goods codes and the
            // task id. In the native call the task id buffer comes first and the codes second.
            StringBuilder strResult = new StringBuilder(200);
            StringBuilder sessionid = new StringBuilder(20);

            LoggerAI.LogDetail("开始识别");
            int ret = Wintec_Recognition(sessionid, strResult);
            LoggerAI.LogDetail("结束识别 返回码 " + ret + " taskid " + sessionid + " goodsIds " + strResult);
            if (ret == 0)
            {
                // Split keeps empty entries, and _index counts every entry, so positions survive
                // gaps. For example, "A,,B" yields A with OrderNum 1 and B with OrderNum 3.
                // OrderNum 1 is what FeedBack treats as a hit.
                string[] arrPlu = strResult.ToString().Split(new char[] { ',' });
                // Data is replaced only on success. The error branches below leave any earlier
                // Data and MatchingId in rsp as they were.
                rsp.Data = new List<Km_MatchDetail>();
                int _index = 0;
                foreach (string code in arrPlu)
                {
                    _index += 1;
                    if (!code.Equals(""))
                    {
                        rsp.Data.Add(new Km_MatchDetail()
                        {
                            ProductCode = code,
                            OrderNum = _index
                        });
                    }
                }
                rsp.RetCode = 0;
                rsp.RetMsg = "";
                // MatchingId is kept so that FeedBack can pass it back to the kit as the task id
                // of this recognition.
                rsp.MatchingId = sessionid.ToString();

                return 0;
            }

            // Kit codes -2 through -5 are shifted to -10002 through -10005 so ConvertMsgByCode
            // finds their camera, initialisation, activation and calibration messages. For
            // example, -3 becomes -10003.
            if (ret == -2)
            {
                rsp.RetCode = -10002;
                rsp.RetMsg = ConvertMsgByCode(rsp.RetCode);
                return rsp.RetCode;
            }

            if (ret == -3)
            {
                rsp.RetCode = -10003;
                rsp.RetMsg = ConvertMsgByCode(rsp.RetCode);
                return rsp.RetCode;
            }

            if (ret == -4)
            {
                rsp.RetCode = -10004;
                rsp.RetMsg = ConvertMsgByCode(rsp.RetCode);
                return rsp.RetCode;
            }

            if (ret == -5)
            {
                rsp.RetCode = -10005;
                rsp.RetMsg = ConvertMsgByCode(rsp.RetCode);
                return rsp.RetCode;
            }

            // Any other code, such as -1, is stored unchanged; ConvertMsgByCode returns an empty
            // message for codes it does not list.
            rsp.RetCode = ret;
            rsp.RetMsg = ConvertMsgByCode(rsp.RetCode);

            return rsp.RetCode;
        }

        /// <summary>
        /// 反馈
        /// </summary>
        /// <param name="info"></param>
        /// <param name="rsp"></param>
        /// <returns></returns>
        public override int FeedBack(LocalItemInfo info, Km_MatchRsp rsp)
        {
            var ss = info.ItemNo;
            bool ishit = false;
            // hit is true only when the chosen item is the top-ranked (OrderNum 1) code of the
            // last match, so a correct item ranked second still counts as a miss. Null or empty
            // Data also gives false.
            if (rsp.Data != null && rsp.Data.Count > 0 && rsp.Data.Exists(x => x.ProductCode == ss && x.OrderNum == 1))
            {
                ishit = true;
            }

            LoggerAI.LogDetail(string.Format("taskId {0} plu {1} hit {2}", rsp.MatchingId, info.ItemNo, ishit));
            // Using MatchingId as the task id ties this learning call to that recognition, so
            // FeedBack relies on the same rsp that MachingItem filled. The item number is sent as
            // zero-terminated UTF-8 bytes, as in DelItem.
            int ret = Wintec_Learning(new StringBuilder(rsp.MatchingId), Encoding.UTF8.GetBytes(info.ItemNo + "\0"), ishit);
            return ret;
        }

        /// <summary>
        /// 手动反馈
        /// </summary>
        /// <param name="sessionid"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public override int FeedBack_Hand(string sessionid, LocalItemInfo info)
        {
            LoggerAI.LogDetail(string.Format("taskId {0} plu {1} hit {2}", sessionid, info.ItemNo, false));
            // Manual feedback always reports hit as false and uses the task id the caller
            // supplies, not one taken from a match response.
            int ret = Wintec_Learning(new StringBuilder(sessionid), Encoding.UTF8.GetBytes(info.ItemNo + "\0"), false);
            return ret;
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public override int Export(out string path)
        {
            throw new NotImplementedException("未实现的功能");
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public override int Import(string path)
        {
            throw new NotImplementedException("未实现的功能");
        }

        /// <summary>
        /// 解绑POS机
        /// </summary>
        /// <param name="str_snno"></param>
        /// <returns></returns>
        public override int UnBindPos(string str_snno)
        {
            // Uses the same registry lookup and caching as BindPos, so the serial built below
            // matches the one used at activation as long as the stored MAC and Ym_poscode are
            // unchanged.
            string sValue = RegHelper.GetRegValue("Mac");
            if (string.IsNullOrEmpty(sValue))
            {
                sValue = MacHelper.GetMac();
                RegHelper.SetRegValue("Mac", sValue);
            }
            StringBuilder posSn = new StringBuilder((sValue + Km_WmAceSetting.Ym_poscode));
            StringBuilder activeKey = new StringBuilder(str_snno);
            LoggerAI.LogDetail("解绑:" + posSn + " 注册码:" + activeKey);
            int ret = Wintec_UnRegSDK(posSn, activeKey);
            return ret;
        }
        /// <summary>
        /// 释放
        /// </summary>
        /// <returns></returns>
        public override int UnInit()
        {
            // Without the library file, UnInit returns 9001 and makes no native call.
            if (!File.Exists(Path.Combine(Application.StartupPath, Wintec_lib)))
            {
                return 9001;
            }
            // The camera is closed first. A failure is only logged, shutdown still proceeds, and
            // only Wintec_Close_w's code is returned.
            int ret_close = Wintec_CloseCamera();
            if (ret_close != 0)
            {
                LoggerAI.LogError("释放前关闭摄像头失败，返回码" + ret_close);
            }

            int ret = Wintec_Close_w();
            return ret;
        }

        /// <summary>
        /// 下载信息
        /// </summary>
        /// <returns></returns>
        public override SDKDownParm GetDownParm()
        {
            string url;
            // On failure the out value carries error text rather than a URL. That text goes into
            // ErrMsg, with an empty download URL and directory.
            if (!IOT.IOT_Job.GetVersionInfo("1.0.0.6", out url))
            {
                return new SDKDownParm()
                {
                    DownUrl = "",
                    DownDir = "",
                    ErrMsg = url
                };
            }

            // The download target is the ScaleAIFile folder under the startup path, which is where
            // Init, UnInit and CheckFile look for the library.
            return new SDKDownParm()
            {
                DownUrl = url,
                DownDir = Path.Combine(Application.StartupPath, "ScaleAIFile")
            };
        }

        /// <summary>
        /// 文件检查
        /// </summary>
        /// <returns></returns>
        public override bool CheckFile()
        {
            // True only when the library file is present at the same location that Wintec_lib
            // describes, written out here as separate path parts.
            if (File.Exists(Path.Combine(Application.StartupPath, "ScaleAIFile", "WintecScaleAI_X86.dll")))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 转换错误码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public override string ConvertMsgByCode(int code)
        {
            string msg;
            // The -10001 to -10005 codes come from GetCameraPoint and the remapping in
            // MachingItem, and 9001 comes from Init and UnInit. The 500xx entries describe
            // activation, binding and upload results from the kit. Any unlisted code yields an
            // empty string.
            switch (code)
            {
                case -10001:
                    msg = "秤盘还未标定，请在拍照区域设置中设置秤盘裁剪区域";
                    break;
                case -10002:
                    msg = "请检查摄像头是否正常打开";
                    break;
                case -10003:
                    msg = "请检查SDK是否初始化";
                    break;
                case -10004:
                    msg = "请先激活再进行使用";
                    break;
                case -10005:
                    msg = "秤盘还未标定，请在拍照区域设置中设置秤盘裁剪区域";
                    break;
                case 50001:
                    msg = "激活码未找到，请检查输入是否正确";
                    break;
                case 50002:
                    msg = "POS机已绑定，且绑定的MAC地址与当前MAC不一致，请检查此POS机编码是否已在其它机器使用过但未解绑";
                    break;
                case 50003:
                    msg = "POS机已绑定，且绑定的激活码与当前激活码不一致，请检查是否使用其它激活码在本机激活过且未解绑";
                    break;
                case 50004:
                    msg = "激活码绑定的POS编码与当前POS编码不一致，请检查当前POS机编码是否在激活后进行了修改";
                    break;
                case 50006:
                    msg = "当前设备已解绑";
                    break;
                case 50007:
                    msg = "上传图片信息失败";
                    break;
                case 50008:
                    msg = "当前密钥已使用，且POS机编码与注册的不一致";
                    break;
                case 50009:
                    msg = "当前设备不存在绑定关系";
                    break;
                case 9001:
                    // The full expected path is included so the user can see where the library
                    // file was looked for.
                    msg = "程序环境异常，文件缺失: " + Path.Combine(Application.StartupPath, Wintec_lib) + "；请联系管理员检查";
                    break;
                default:
                    msg = "";
                    break;
            }

            return msg;
        }

        /// <summary>
        /// 检查序列号
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="Msg"></param>
        /// <returns></returns>
        public override int CheckSnNo(string sn, out string Msg)
        {
            // Msg starts as the input and is replaced only in the two branches below. On a 0
            // return it holds the code to use.
            Msg = sn;
            // A 28-character code without dashes is split 4-4-4-4-12 and rejoined with dashes,
            // giving 28 plus 4 = 32 characters. For example, "AAAABBBBCCCCDDDDEEEEEEEEEEEE"
            // becomes "AAAA-BBBB-CCCC-DDDD-EEEEEEEEEEEE".
            if (!sn.Contains("-") && sn.Length == 28)
            {
                Msg = string.Format("{0}-{1}-{2}-{3}-{4}", sn.Substring(0, 4),
                    sn.Substring(4, 4),
                    sn.Substring(8, 4),
                    sn.Substring(12, 4),
                    sn.Substring(16, 12));
                return 0;
            }

            // Anything else shorter than 32 characters is rejected with 1, and Msg holds the
            // format hint; a dashed 28-character code also ends up here. A code of 32 characters
            // or more passes unchanged, with no check of its dash layout.
            if (sn.Length < 32)
            {
                Msg = "激活码填写格式不正确，应为长度32的字符串(格式:XXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX)";

                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 获取UI界面操作信息
        /// </summary>
        /// <returns></returns>
        public override UIInfo GetUIInfo()
        {
            // These flags tell the settings UI which controls to show: clear, unbind and match
            // count are visible, while export, import, image and probation are hidden.
            return new UIInfo()
            {
                ExportVisible = false,
                ImportVisible = false,
                ImageVisible = false,
                ProbationVisible = false,
                ClearVisible = true,
                UnBindVisible = true,
                MatchCntVisible = true
            };
        }
    }
}
