/*
 * Adds the C-P8 model to the shared native SDK protocol and changes only the scale type it
 * reports.
 */
using K.Service.Dtos.Weight;

namespace K.WeighService
{
    public class OnePlueOne_CP8 : OnePlusOneProtocol
    {
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("YiJiaYiC_P8", "壹佳一C-P8");
        }
    }
}
