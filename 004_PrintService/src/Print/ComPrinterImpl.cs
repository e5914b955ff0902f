/*
 * Sends raw bytes to a printer over a serial port. Connect opens the port, and each WriteRaw
 * closes it after writing.
 */
using System;
using System.IO.Ports;

namespace PrintService.Print
{
    public class ComPrinterImpl : IPrinterService
    {
        private SerialPort print = null;
        private string Com = string.Empty;
        private int BaudRate = 9600;
        private bool isOpen = false;
        public string Ip { get; set; }
        public int Port { get; set; }
        public bool Conected
        {
            get
            {
                return this.isOpen;
            }
        }

        public void Connect(string printerName, string com, string baudRateStr)
        {
            this.print = new SerialPort();
            try
            {
                //设置COM端口，请根据实际情况进行设置
                Com = com;
                //比特率要匹配，请根据实际情况进行设置
                if (!string.IsNullOrEmpty(baudRateStr) && int.TryParse(baudRateStr, out BaudRate))
                {

                }
                print.PortName = Com;
                // An empty baudRateStr keeps the previous BaudRate, which is 9600 at first. A
                // non-numeric string is set to 0 by TryParse, the setter rejects it, and the catch
                // leaves isOpen false.
                print.BaudRate = BaudRate;
                print.Open();
                isOpen = print.IsOpen;
            }
            catch (Exception)
            {
                isOpen = false;
            }
        }

        public void Disconnect()
        {
            // Only an open port is closed, so calling this after WriteRaw has already closed it
            // does nothing.
            if (Conected)
                this.print.Close();
        }

        public bool Print(String str)
        {
            // Returns false for every input; data is sent only through WriteRaw.
            return false;

        }

        public void WriteRaw(byte[] data)
        {
            if (Conected && data != null)
            {
                this.print.Write(data, 0, data.Length);
                // The port is closed after each job, so a reconnect is needed before the next
                // WriteRaw.
                this.print.Close();
                isOpen = false;
            }
        }
    }

}
