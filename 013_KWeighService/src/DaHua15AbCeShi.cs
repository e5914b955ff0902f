/*
 * Registers the ACS-15AB trial counting scale as "DaHua_15AB_CeShi". Reading comes from
 * DaHuaProtocol.
 */
using K.Service.Dtos.Weight;

namespace K.WeighService
{
    public class DaHua15AbCeShi : DaHuaProtocol
    {
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("DaHua_15AB_CeShi", "大华-ACS-15AB-试用版-计价秤", Service.Enums.ScaleTypeEnum.CountingWeight);
        }
    }
}
