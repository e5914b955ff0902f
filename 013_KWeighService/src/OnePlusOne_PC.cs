/*
 * Adds a PC scale model to the shared native SDK protocol and changes only the scale type and its
 * category.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;

namespace K.WeighService
{
    public class OnePlusOne_PC : OnePlusOneProtocol
    {
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("OnePlusOne_PC", "壹佳一PC称", ScaleTypeEnum.PcScaleType);
        }
    }
}
