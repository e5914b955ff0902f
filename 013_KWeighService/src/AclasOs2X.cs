using System.IO.Ports;
using K.Core.Extensions;
using K.Service.Dtos.Weight;
using K.Service.Enums;

namespace K.WeighService {
    /// <summary>
    /// Aclas os2x
    /// </summary>
    public class AclasOs2X : AclasProtocol {

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("Aclas_os2x","顶尖os2x",ScaleTypeEnum.Weight);
        }

        public override void Open() {
            // An open scale keeps its port; a new port object is built only when it is not open.
            if (IsOpened) {
                return;
            }
            SerialPortCurrentInstance = new SerialPort(portName: PortName, baudRate: BaudRate);
            SerialPortCurrentInstance.Open();
            // IsOpened follows the port's real state, so OpenAfter runs only when Open succeeded.
            IsOpened = SerialPortCurrentInstance.IsOpen;
            if (IsOpened) {
                OpenAfter();
            }

        }
    }
}
