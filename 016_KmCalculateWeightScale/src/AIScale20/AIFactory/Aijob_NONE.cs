/*
 * Stands in for the recognition engine when no algorithm is chosen. Binding and matching fail with
 * -8001, whose message asks the user to choose an algorithm. The other integer operations do
 * nothing and return 0, and the UI hides every AI control.
 */
namespace Km_CalculateWeightScale.AIScale20.AIFactory
{
    public class Aijob_NONE : IAiJob
    {
        public override int BindPos(string str_snno = "")
        {
            return -8001;
        }

        public override int Clear()
        {
           return 0;
        }

        /// <summary>
        /// Only -8001 has its own text; any other code gets the message pointing to the AI settings
        /// screen.
        /// </summary>
        public override string ConvertMsgByCode(int code)
        {
            string Msg = "";
            if (code == -8001)
            {
                Msg = "请先选择识别算法";
            }
            else {
                Msg = "请先在慧眼AI设置界面选择识别算法";
            }
            return Msg;
        }

        public override int DelItem(LocalItemInfo info)
           { 
            return 0;
        }

        public override int Export(out string path)
        {
           path = "";
            return 0; 
        }

        public override int FeedBack(LocalItemInfo info, Km_MatchRsp rsp)
     {
          
          return 0;
        }

        public override int FeedBack_Hand(string sessionid, LocalItemInfo info)
        {
            return 0;
        }

        /// <summary>
        /// pic is null despite the 0 return, so callers must check it before use.
        /// </summary>
        public override int GetBitmap(out byte[] pic)
        {
            pic = null;
            return 0; ;
        }

   

        public override int GetCameraPoint(ref int x, ref int y, ref int width, ref int height)
        {
            return 0;
        }

        public override int Import(string path)
        {
            return 0;
        }

        public override int Init()
        {
          return 0;
        }

        /// <summary>
        /// rsp is filled with the code and its message, so callers can show RetMsg directly.
        /// </summary>
        public override int MachingItem(ref Km_MatchRsp rsp)
        {
            rsp.RetCode = -8001;
            rsp.RetMsg = ConvertMsgByCode(rsp.RetCode);
            return rsp.RetCode;
        }

    

        public override int SaveCameraPoint(int x, int y, int width, int height)
        {
            return 0;
        }

        public override int SetCamera(int num = 0)
        {
            return 0;
        }

        public override int UnBindPos(string str_snno)
        {
            return 0;
        }

        public override int UnInit()
        {
            return 0;
        }

        public override UIInfo GetUIInfo()
        {
            return new UIInfo
            {
                ExportVisible = false,
                ImportVisible = false,
                ImageVisible = false,
                ProbationVisible = false,
                ClearVisible = false,
                UnBindVisible = false,
                PreMatchVisible = false,
                MatchCntVisible = false
            };
        }
    }
}
