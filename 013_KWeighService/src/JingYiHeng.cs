/*
 * Registers this PC scale type; everything else is inherited unchanged from AclasProtocol.
 */
namespace K.WeighService
{
	using K.Service.Dtos.Weight;
	using K.Service.Enums;

	public class JingYiHeng : AclasProtocol
	{
		public override ScaleTypeModel GetScaleType()
		{
			return new ScaleTypeModel(nameof(JingYiHeng), "精翼衡PC秤", ScaleTypeEnum.PC);
		}
	}
}
