namespace CashBoxService.Print
{
    /// <summary>
    /// Common contract for the printer back ends that open the drawer. Callers Connect before
    /// WriteRaw, which reports whether the bytes were sent.
    /// </summary>
    public interface IPrinterService
    {
        string Ip { get; set; }
        int Port { get; set; }

        bool Conected { get; }

        bool WriteRaw(byte[] data);

        void Connect(string printerName, string com, string baudRateStr);
        void Disconnect();

        bool Print(string str);
    }
}
