/*
 * Contract that PrintHelper drives for each printer kind: connect with name, port and baud text,
 * send raw bytes, disconnect.
 */
namespace PrintService.Print
{
    using System.IO.Ports;

    public interface IPrinterService
    {
        string Ip { get; set; }
        int Port { get; set; }

        bool Conected { get; }

        void WriteRaw(byte[] data);

        void Connect(string printerName, string com, string baudRateStr);
        void Disconnect();

        bool Print(string str);
    }
}
