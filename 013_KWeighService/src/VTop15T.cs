/*
 * Reuses its base protocol unchanged and only reports this model's scale number, display name and
 * keyboard connection type, so the weighing service can list and select it.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;

namespace K.WeighService
{
    /// <summary>
    /// 处理唯拓-Vtop-15t的类, 计重秤
    /// </summary>
    public class VTop15T : AclasSensorProtocol
    {
        /// <summary>
        /// 下一个数据一定要把它放到子类中变量重写
        /// </summary>
        /// <returns></returns>
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("Vtop_15t", "唯拓-Vtop-15t-PC秤", ScaleTypeEnum.Keyboard);
        }
    }
}
