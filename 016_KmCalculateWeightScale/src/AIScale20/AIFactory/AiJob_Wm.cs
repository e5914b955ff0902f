using System.IO;

namespace Km_CalculateWeightScale.AIScale20.AIFactory
{
    /// <summary>
    /// 科脉海豚算法: the IAiJob members over the native wrapper Km_AI_WmAce.
    /// </summary>
    public class AiJob_Wm : IAiJob
    {
        public override int Init()
        {
            return Km_AI_WmAce.Init();
        }

        public override int BindPos(string str_snno = "")
        {
            return Km_AI_WmAce.InitPos(str_snno);
        }

        public override int SetCamera(int num = 0)
        {
            return Km_AI_WmAce.SetCamera(num);
        }

        public override int SaveCameraPoint(int x, int y, int width, int height)
        {
            return Km_AI_WmAce.SaveCameraPoint(x, y, width, height);
        }

        public override int GetCameraPoint(ref int x, ref int y, ref int width, ref int height)
        {
            return Km_AI_WmAce.GetCameraPoint(ref x, ref y, ref width, ref height);
        }

        public override int UnBindPos(string str_snno)
        {
            return Km_AI_WmAce.UnBind(str_snno);
        }

        public override int Export(out string path)
        {
            return Km_AI_WmAce.Export(out path);
        }

        public override int Import(string path)
        {
            return Km_AI_WmAce.Import(path);
        }

        public override int Clear()
        {
            return Km_AI_WmAce.Clear();
        }

        /// <summary>海豚算法没有删除单个商品的接口</summary>
        public override int DelItem(LocalItemInfo info)
        {
            return 0;
        }

        public override int UnInit()
        {
            return Km_AI_WmAce.UnInit();
        }

        public override int MachingItem(ref Km_MatchRsp rsp)
        {
            return Km_AI_WmAce.MachingItem(ref rsp);
        }

        public override int FeedBack(LocalItemInfo info, Km_MatchRsp rsp)
        {
            // A hit only when the match list holds the item number the user chose; a null Data
            // counts as a miss instead of throwing.
            bool hit = rsp.Data != null && rsp.Data.Exists(x => x.ProductCode == info.ItemNo);
            // A null matching id or item name is sent to the native call as an empty string.
            return Km_AI_WmAce.FeedBack(info.ItemNo, rsp.MatchingId ?? "", hit, info.ItemName ?? "");
        }

        public override int FeedBack_Hand(string sessionid, LocalItemInfo info)
        {
            // A hand-picked item is always reported as a miss, keyed by the caller's session id
            // instead of a matching id.
            return Km_AI_WmAce.FeedBack(info.ItemNo, sessionid ?? "", false, info.ItemName ?? "");
        }

        public override int GetBitmap(out byte[] pic)
        {
            // pic stays null when the native call fails or its first path is not an existing file,
            // so callers must check both the return code and null. The second path is not read.
            pic = null;
            int ret = Km_AI_WmAce.GetBitmap(out string path1, out string path2);
            if (ret == 0 && File.Exists(path1))
            {
                pic = File.ReadAllBytes(path1);
            }
            return ret;
        }

        public override string ConvertMsgByCode(int code)
        {
            return Km_AI_WmAce.ConvertMsgByCode(code);
        }

        public override int GetImag(string code, string name, ref string ImagPath)
        {
            return Km_AI_WmAce.GetImag(code, name, ref ImagPath);
        }

        public override int DownImag(string code, string name, ref string ImagPath)
        {
            return Km_AI_WmAce.DownImag(code, name, ref ImagPath);
        }
    }
}
