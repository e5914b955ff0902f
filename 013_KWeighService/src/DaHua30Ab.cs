/*
 * Registers the ACS-30AB counting scale as "DaHua_30AB". Reading comes from DaHuaProtocol.
 */
using K.Service.Dtos.Weight;

namespace K.WeighService
{
    public class DaHua30Ab : DaHuaProtocol
    {
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("DaHua_30AB", "大华-ACS-30AB-计价秤", Service.Enums.ScaleTypeEnum.CountingWeight);
        }
    }
}
