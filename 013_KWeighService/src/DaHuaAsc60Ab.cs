/*
 * Registers the ACS-60AB counting scale as "DaHua_Asc60AB". Reading comes from DaHuaProtocol.
 */
using K.Service.Dtos.Weight;

namespace K.WeighService
{
    public class DaHuaAsc60Ab : DaHuaProtocol
    {
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("DaHua_Asc60AB", "大华-ACS-60AB-计价秤", Service.Enums.ScaleTypeEnum.CountingWeight);
        }
    }
}
