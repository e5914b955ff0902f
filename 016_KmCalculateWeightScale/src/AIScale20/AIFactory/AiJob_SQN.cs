namespace Km_CalculateWeightScale.AIScale20.AIFactory
{
    /// <summary>
    /// 小象算法: its back end is not part of this code base, so the engine reports itself
    /// unavailable: matching and binding give -8002, every other operation does nothing.
    /// </summary>
    public class AiJob_SQN : Aijob_NONE
    {
        public override int BindPos(string str_snno = "")
        {
            return -8002;
        }

        public override int MachingItem(ref Km_MatchRsp rsp)
        {
            rsp.RetCode = -8002;
            rsp.RetMsg = ConvertMsgByCode(rsp.RetCode);
            return rsp.RetCode;
        }

        public override string ConvertMsgByCode(int code)
        {
            return code == -8002 ? "小象识别算法不可用" : base.ConvertMsgByCode(code);
        }
    }
}
