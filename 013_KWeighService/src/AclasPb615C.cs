/*
 * Scale type on the shared sensor-DLL protocol, differing from its base only in its
 * ScaleTypeModel.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;

namespace K.WeighService {
    public class AclasPb615C : AclasSensorProtocol {

        public override ScaleTypeModel GetScaleType() {
            return new ScaleTypeModel("AclasPB_615C", "顶尖-PB-615C-计价秤", ScaleTypeEnum.Weight);
        }
    }
}
