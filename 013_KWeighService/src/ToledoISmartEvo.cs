/*
 * Describes this scale model through GetScaleType and inherits all device handling from
 * ToledoProtocol.
 */
namespace K.WeighService
{
    public class ToledoISmartEvo : ToledoProtocol
    {
        public override Service.Dtos.Weight.ScaleTypeModel GetScaleType()
        {
            return new Service.Dtos.Weight.ScaleTypeModel("ToledoISmartEvo", "托利多-ACS(iSmart)-PC秤", Service.Enums.ScaleTypeEnum.Weigh, true);
        }
    }
}
