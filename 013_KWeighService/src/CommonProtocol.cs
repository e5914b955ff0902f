/*
 * Base for scales on a serial port. Open builds a SerialPort from the settings ScaleInit stored,
 * sets IsOpened from the port's own state, and then runs the OpenAfter hook. SendDataToScale
 * writes raw bytes only while the port is open, and subclasses read replies from
 * SerialPortCurrentInstance in GetWeight.
 */
using System.IO.Ports;
using K.Service.Dtos.Weight;

namespace K.WeighService
{
    public abstract class CommonProtocol : CalculateWeight
    {
        protected abstract override void GetWeight();
        public abstract override ScaleTypeModel GetScaleType();
        protected SerialPort SerialPortCurrentInstance { get; set; }
        public override void Open()
        {
            // An open port is kept; a new SerialPort is created only when the port is not open.
            if (this.IsOpened) //已打开
            {
                return;
            }
            // There is no try here, so a busy or missing port throws to the caller and IsOpened
            // stays false.
            this.SerialPortCurrentInstance = new System.IO.Ports.SerialPort(this.PortName, this.BaudRate,
            this.MyParity, this.DataBits, this.StopBits);
            this.SerialPortCurrentInstance.Open();
            this.IsOpened = SerialPortCurrentInstance.IsOpen;
            if (IsOpened)
            {
                this.OpenAfter();
            }
        }
        /// <summary>
        /// Runs only after a successful open. It is empty unless a subclass overrides it.
        /// </summary>
        protected virtual void OpenAfter()
        {
        }

        public override void Close()
        {
            try
            {
                if (!this.IsOpened)//未打开
                {
                    return;
                }
                // Any exception from Close is swallowed, and IsOpened then keeps its earlier
                // value.
                this.SerialPortCurrentInstance.Close();
                this.IsOpened = SerialPortCurrentInstance.IsOpen;
            }
            catch
            {

            }

        }
        
        protected void SendDataToScale(byte[] buffer)
        {
            if (!this.IsOpened)
            {
                return;
            }
            // Writes the whole buffer in one call. Nothing is read back here.
            this.SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
        }
    }
}
