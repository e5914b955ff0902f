/*
 * Scale type on the common serial protocol; its empty GetWeight override leaves weight and
 * stability unchanged.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;

namespace K.WeighService {
    public class AcsAB : CommonProtocol {

        protected override void GetWeight() {
            
        }

        public override ScaleTypeModel GetScaleType() {
            return new ScaleTypeModel("AcsAB","大华-ACS-AB系列",ScaleTypeEnum.Weight);
        }
    }
}
