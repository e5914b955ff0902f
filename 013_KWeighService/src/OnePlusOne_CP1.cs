/*
 * Adds the C-P1 model to the shared native SDK protocol and changes only the scale type it
 * reports.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;

namespace K.WeighService
{
    public class OnePlusOne_CP1 : OnePlusOneProtocol
    {
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("OnePlusOne_CP1", "壹佳一C-P1");
        }
    }
}
