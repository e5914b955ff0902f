/*
 * Adds an ASC-15B model on the Aclas sensor protocol. It sets 8 data bits and reports its own jzc
 * scale type.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;

namespace K.WeighService
{
    public class QingSongBaiAcs15B : AclasSensorProtocol
    {
        public QingSongBaiAcs15B()
        {
            InitParam.DataBits = "8";
        }

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("QingSongBai_ACS_15B", "青松柏-ASC-15B", ScaleTypeEnum.JzcScaleType);
        }
    }
}
