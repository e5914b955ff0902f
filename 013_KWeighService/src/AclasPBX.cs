/*
 * Scale type on the shared sensor-DLL protocol; it only supplies its own ScaleTypeModel identity.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;

namespace K.WeighService
{
    public class AclasPBX : AclasSensorProtocol
    {

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("AclasPBX","顶尖-PBX-计价秤",ScaleTypeEnum.Weight);
        }
    }
}
