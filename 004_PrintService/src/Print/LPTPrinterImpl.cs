/*
 * Adapts LPTController to IPrinterService. The com argument names the port, and Connect opens it
 * only when it is not already open. WriteRaw sends the bytes and then closes the port, so every
 * write needs its own Connect. All exceptions are swallowed, and Print always returns false.
 */
namespace PrintService.Print
{
    using System;

    public class LPTPrinterImpl : IPrinterService
    {
        LPTController _lptController;

        public string Ip { get; set; }
        public int Port { get; set; }

        public bool Conected
        {
            get
            {
                if (_lptController != null)
                {
                    return _lptController.IsOpen;
                }
                else
                {
                    return false;
                }
            }
        }

        public LPTPrinterImpl()
        {
            _lptController = new LPTController();
        }

        public void Connect(string printerName, string com, string baudRateStr)
        {
            try
            {
                if (_lptController.IsOpen)
                    return;
                // Only com is used; printerName and baudRateStr have no effect on the parallel
                // port.
                string _lptName = com;
                if (_lptName == null || _lptName == "")
                {
                    Console.WriteLine("并口号不能为空");
                    return;
                }
                _lptController.LPTName = _lptName;
                _lptController.Open();
            }
            catch (Exception ex)
            {
            }
        }

        public void Disconnect()
        {
            try
            {
                _lptController.Close();
            }
            catch (Exception ex)
            { }
        }

        public bool Print(string str)
        {
            return false;
        }

        public void WriteRaw(byte[] data)
        {
            try
            {
                _lptController.WriteBytes(data);
                // Closing after each write is why PrintHelper calls Connect before every WriteRaw.
                Disconnect();
            }
            catch (Exception ex)
            { }
        }
    }
}
