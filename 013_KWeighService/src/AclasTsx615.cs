/*
 * Scale type on the framed serial protocol base; it only supplies its ScaleTypeModel identity.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;

namespace K.WeighService {
    public class AclasTsx615 : AclasProtocol {

        public override ScaleTypeModel GetScaleType() {
            return new ScaleTypeModel("Aclas_TSX_615", "顶尖TSX-615", ScaleTypeEnum.Weight);
        }
    }
}
