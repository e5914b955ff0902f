/*
 * Adds a PC scale on the Aclas sensor protocol. It defaults to COM2 with 7 data bits and reports
 * its own PC scale type.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;

namespace K.WeighService
{
    public class SongDaPc : AclasSensorProtocol
    {
        public SongDaPc()
        {
            InitParam.Com = "COM2";
            InitParam.DataBits = "7";
        }

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("SongDa_PC", "松达PC秤", ScaleTypeEnum.PcScaleType);
        }
    }
}
