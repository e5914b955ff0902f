using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvdaRen.TorriVia;
using EvdaRen.TorriVia.Model;

namespace Km_CalculateWeightScale.AIScale20.AIFactory
{
    /// <summary>
    /// 由图AI识别算法: the IAiJob members over EvdaRen.TorriVia.AiHttp (torrivia.exe in
    /// ScaleAIFileEvdaren, HTTP on 127.0.0.1). Return codes are the service's ReplyCodeType; 0 is success.
    /// </summary>
    public class AiJob_Evdaren : IAiJob
    {
        private const string VENDOR_CODE = "YOUR_VENDOR_CODE";
        private const string VENDOR_KEY = "YOUR_VENDOR_KEY";
        private static readonly AiHttp aiHttp = new AiHttp((level, msg) => LoggerAI.LogDetail("Evdaren " + level + " " + msg));
        /// <summary>
        /// Last service message per error code, read by ConvertMsgByCode; shared by all instances,
        /// and a newer reply with the same code replaces the text.
        /// </summary>
        private static readonly Dictionary<int, string> lastMsg = new Dictionary<int, string>();

        private static string WorkPath => Path.Combine(Application.StartupPath, "ScaleAIFileEvdaren");

        private static int Code(PublicReply reply)
        {
            // A missing reply counts as ErrUnknown, so a call that returned nothing never reports
            // 0.
            if (reply == null) return (int)ReplyCodeType.ErrUnknown;
            if (reply.Code == ReplyCodeType.Success) return 0;
            // Only failures are remembered; success keeps no message.
            lastMsg[(int)reply.Code] = reply.Msg;
            return (int)reply.Code;
        }

        private static PluSyncRequest GetPluData()
        {
            // Every item is sent as on sale; a null ERPItems sends an empty list.
            return new PluSyncRequest
            {
                PluList = (Km_WmAceSetting.ERPItems ?? new List<LocalItemInfo>()).Select(x => new PluStatusInfo
                {
                    Plu = new PluInfo { Code = x.ItemNo, Name = x.ItemName },
                    IsSale = true
                }).ToList()
            };
        }

        public override int Init()
        {
            // The service gets the list builder itself; each later step runs only if the previous
            // one returned 0.
            int ret = Code(aiHttp.Run(VENDOR_CODE, VENDOR_KEY, GetPluData, WorkPath));
            if (ret != 0) return ret;
            ret = Code(aiHttp.AiClient.Init());
            // The item list is pushed again after the client has initialised.
            return ret != 0 ? ret : Code(aiHttp.AiClient.PluSync(GetPluData()));
        }

        public override int BindPos(string str_snno = "")
        {
            return Code(aiHttp.AiClient.Activate(new ActivateRequest { ActivateInfo = new ActivateInfo { CdKey = str_snno } }));
        }

        public override int SetCamera(int num = 0)
        {
            // Camera choice is no service call here and always reports success.
            return 0;
        }

        public override int SaveCameraPoint(int x, int y, int width, int height)
        {
            // The rectangle becomes four corners: x 10, y 20, width 100, height 50 gives (10,20),
            // (110,20), (10,70), (110,70).
            return Code(aiHttp.AiClient.SetCameraArea(new SetCameraAreaRequest
            {
                CameraAreaInfo = new CameraAreaInfo
                {
                    LeftTopX = x, LeftTopY = y, RightTopX = x + width, RightTopY = y,
                    LeftBottomX = x, LeftBottomY = y + height, RightBottomX = x + width, RightBottomY = y + height
                }
            }));
        }

        public override int GetCameraPoint(ref int x, ref int y, ref int width, ref int height)
        {
            GetCameraAreaReply reply = aiHttp.AiClient.GetCameraArea();
            int ret = Code(reply?.Status);
            // Only the top-left and bottom-right corners are read back; on failure the ref values
            // stay as passed.
            if (ret == 0 && reply.CameraAreaInfo != null)
            {
                x = reply.CameraAreaInfo.LeftTopX;
                y = reply.CameraAreaInfo.LeftTopY;
                width = reply.CameraAreaInfo.RightBottomX - x;
                height = reply.CameraAreaInfo.RightBottomY - y;
            }
            return ret;
        }

        /// <summary>解绑 is not offered by the service.</summary>
        public override int UnBindPos(string str_snno)
        {
            return (int)ReplyCodeType.ErrNotSupport;
        }

        public override int Export(out string path)
        {
            path = "";
            GetStudyDataReply reply = aiHttp.AiClient.GetStudyData();
            int ret = Code(reply?.Status);
            if (ret == 0)
            {
                Directory.CreateDirectory(WorkPath);
                // Each export gets a new file named to the second; two exports in the same second
                // write the same file.
                path = Path.Combine(WorkPath, "StudyData_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".json");
                File.WriteAllText(path, reply.ToJson());
            }
            return ret;
        }

        public override int Import(string path)
        {
            // Reads a file written by Export; a missing or unreadable file throws here instead of
            // returning a code.
            GetStudyDataReply data = GetStudyDataReply.FromJson(File.ReadAllText(path));
            return Code(aiHttp.AiClient.SetStudyData(new SetStudyDataRequest { StudyData = data.StudyData, StudyDataMd5 = data.StudyDataMd5 }));
        }

        public override int Clear()
        {
            // Removes learned data for every item in ERPItems, not just one.
            return Code(aiHttp.AiClient.RemovePluStudyData(new RemovePluStudyDataRequest
            {
                PluList = (Km_WmAceSetting.ERPItems ?? new List<LocalItemInfo>()).Select(x => new PluInfo { Code = x.ItemNo, Name = x.ItemName }).ToList()
            }));
        }

        public override int DelItem(LocalItemInfo info)
        {
            return Code(aiHttp.AiClient.DeletePluData(new DeletePluDataRequest { PluList = new List<PluInfo> { new PluInfo { Code = info.ItemNo, Name = info.ItemName } } }));
        }

        public override int UnInit()
        {
            // The UnInit result is dropped; only the service exit decides the returned code.
            Code(aiHttp.AiClient.UnInit());
            return Code(aiHttp.Exit());
        }

        public override int MachingItem(ref Km_MatchRsp rsp)
        {
            // Uses the last polled weight and stability, not a fresh reading.
            double weight = Common.ConvertHelper.ToDouble(Km_ScaleCommon.km_scalefun?.ScaleParm?.Weight);
            bool stable = Common.ConvertHelper.ToBool(Km_ScaleCommon.km_scalefun?.ScaleParm?.Stable);
            // The reading, taken as kilograms, is sent in grams rounded: 1.2346 gives 1235; at
            // most 10 candidates are asked for.
            AiMatchingReply reply = aiHttp.AiClient.AiMatching(new AiMatchingRequest
            {
                MaxNum = 10,
                Weight = (int)Math.Round(weight * 1000),
                Stable = stable ? WeightStatusType.Stable : WeightStatusType.Unstable,
                MatchType = MatchingType.Auto
            });
            rsp.RetCode = Code(reply?.Status);
            rsp.RetMsg = ConvertMsgByCode(rsp.RetCode);
            if (rsp.RetCode == 0)
            {
                rsp.MatchingId = reply.IdentifyID.ToString();
                // Candidates are numbered 1, 2, 3 in the service's order.
                int order = 1;
                rsp.Data = (reply.PluList ?? new List<PluInfo>()).Select(p => new Km_MatchDetail { ProductCode = p.Code, OrderNum = order++ }).ToList();
            }
            return rsp.RetCode;
        }

        public override int FeedBack(LocalItemInfo info, Km_MatchRsp rsp)
        {
            long id;
            // An unparsable MatchingId sends id 0.
            long.TryParse(rsp.MatchingId, out id);
            // MatchOut when the chosen item was among the candidates, otherwise Search as if
            // picked by hand.
            bool matched = rsp.Data != null && rsp.Data.Exists(x => x.ProductCode == info.ItemNo);
            return Mark(info, id, matched ? MarkType.MatchOut : MarkType.Search);
        }

        public override int FeedBack_Hand(string sessionid, LocalItemInfo info)
        {
            long id;
            long.TryParse(sessionid, out id);
            return Mark(info, id, MarkType.Search);
        }

        private int Mark(LocalItemInfo info, long id, MarkType type)
        {
            // ItemType 0 sells by weight, anything else by count; the price goes in cents, so
            // 12.34 gives 1234.
            return Code(aiHttp.AiClient.AiMark(new AiMarkRequest
            {
                Plu = new PluInfo { Code = info.ItemNo, Name = info.ItemName },
                IdentifyID = id,
                MarkType = type,
                PluSaleInfo = new PluSaleInfo { PriceUnit = info.ItemType == 0 ? PriceUnitType.Weight : PriceUnitType.Number, Price = (int)Math.Round(info.SalePrice * 100) }
            }));
        }

        public override int GetBitmap(out byte[] pic)
        {
            GetCameraStreamReply reply = aiHttp.AiClient.GetCameraImage();
            // pic is null when there is no reply.
            pic = reply?.ImgData;
            return Code(reply?.Status);
        }

        public override string ConvertMsgByCode(int code)
        {
            if (code == 0) return "成功";
            string msg;
            // Falls back to the enum name; a number outside the enum prints as the number itself.
            return lastMsg.TryGetValue(code, out msg) && !string.IsNullOrEmpty(msg) ? msg : ((ReplyCodeType)code).ToString();
        }
    }
}
