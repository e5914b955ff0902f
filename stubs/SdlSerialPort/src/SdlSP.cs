// Stand-in for the vendor scale library SdlSerialPort (ISdlinterface / SdlSP), whose scale
// protocol is not known here. It opens and closes the named serial port for real, so a missing
// port fails as it would; no weight frames are decoded, so the readings stay at an empty pan.
using System.IO.Ports;

namespace SdlSerialPort
{
    public interface ISdlinterface
    {
        bool IsOpen { get; }
        bool Isload { get; }
        bool Isoverload { get; }
        bool Isstable { get; }
        bool IsZero { get; }
        bool IsZeroWarning { get; set; }
        decimal Weight { get; }
        void Open(string portName, int baudRate);
        void Close();
        void Read2(ref ushort status);
        void StartRead();
        void SetZero();
        void SetTare();
        void SetOpenBox();
    }

    public class SdlSP : ISdlinterface
    {
        SerialPort port;

        public bool IsOpen => port != null && port.IsOpen;
        public bool Isload { get; private set; }
        public bool Isoverload { get; private set; }
        public bool Isstable { get; private set; }
        public bool IsZero => Weight == 0;
        public bool IsZeroWarning { get; set; }
        public decimal Weight { get; private set; }

        public void Open(string portName, int baudRate)
        {
            port = new SerialPort(portName, baudRate);
            port.Open();
        }

        public void Close() => port?.Close();

        public void Read2(ref ushort status) => status = 0;

        public void StartRead() { }

        public void SetZero() => Weight = 0;

        public void SetTare() => Weight = 0;

        public void SetOpenBox() { }
    }
}
