/*
 * Base class for every scale driver. It holds the serial settings, the open flag and the last
 * reading (weight, stable flag, tare), which each subclass fills in its GetWeight. ReadWeight is
 * the polling entry point: it calls GetWeight, logs any exception, applies the optional fail
 * counter, and packages the three values into a WeightResult. ScaleInit turns string configuration
 * codes into SerialPort settings and must run before a serial subclass opens its port. Dispose
 * only calls Close.
 */
using K.Core.Extensions;
using K.Service.Dtos.Weight;
using System;
using System.IO.Ports;

namespace K.WeighService
{
    public abstract class CalculateWeight : IDisposable, IScaleService
    {
        /// <summary>
        /// Starts false, so nothing counts as stable until a subclass sets it.
        /// </summary>
        protected bool IsStable;
        /// <summary>
        /// Starts at -1, so a ReadWeight before any successful GetWeight reports -1.
        /// </summary>
        protected decimal WeightOut { get; set; } = decimal.MinusOne;
        protected decimal TareWeight;

        protected CalculateWeight()
        {
            // Created here so that subclass constructors and DefaultArguments can write into it.
            this.InitParam = new ScaleInitParam();
        }

        protected ScaleInitParam InitParam { get; set; }

        #region Properties

        protected string PortName { get; set; }
        protected int BaudRate { get; set; }
        protected Parity MyParity { get; set; }
        protected StopBits StopBits { get; set; }
        protected int DataBits { get; set; }
        protected bool IsOpened { get; set; }
        /// <summary>
        /// Counts ReadWeight calls, and only while IsReadWeightFailCheck is true. ReadWeight never
        /// resets it.
        /// </summary>
        protected int ReadWeightFailCount { get; set; }
        protected bool IsReadWeightFailCheck { get; set; }
        #endregion

        public void ScaleInit(ScaleInitParam param)
        {
            // A null param returns early and leaves all earlier settings in place.
            if (param == null)
            {
                return;
            }
            // If the value is non-numeric text this throws, and no setting below it is applied.
            this.BaudRate = System.Convert.ToInt32(param.BaudRate);
            this.DataBits = System.Convert.ToInt32(param.DataBits);
            // A null or empty Com falls back to "COM1".
            this.PortName = (param.Com.IsNullOrEmpty()) ? "COM1" : param.Com;
            var stopBits = param.StopBits;
            var parity = param.Parity;
            // Codes "0" to "3" map to None, One, Two and OnePointFive. Any other code, null
            // included, gives None, the same as "0".
            switch (stopBits)
            {
                case "0":
                    this.StopBits = System.IO.Ports.StopBits.None;
                    break;
                case "1":
                    this.StopBits = System.IO.Ports.StopBits.One;
                    break;
                case "2":
                    this.StopBits = System.IO.Ports.StopBits.Two;
                    break;

                case "3":
                    this.StopBits = System.IO.Ports.StopBits.OnePointFive;
                    break;

                default:
                    this.StopBits = System.IO.Ports.StopBits.None;
                    break;
            }

            // Codes "0" to "4" map in order to None, Odd, Even, Mark and Space. Unknown codes give
            // None.
            switch (parity)
            {
                case "0":
                    this.MyParity = System.IO.Ports.Parity.None;
                    break;
                case "1":
                    this.MyParity = System.IO.Ports.Parity.Odd;
                    break;
                case "2":
                    this.MyParity = System.IO.Ports.Parity.Even;
                    break;
                case "3":
                    this.MyParity = System.IO.Ports.Parity.Mark;
                    break;
                case "4":
                    this.MyParity = System.IO.Ports.Parity.Space;
                    break;
                default:
                    this.MyParity = System.IO.Ports.Parity.None;
                    break;
            }
        }
        /// <summary>
        /// Changes only the flag and never touches the device. The Open and Close guards in
        /// subclasses follow it.
        /// </summary>
        public void SetOpenStatus(bool isOpen)
        {
            this.IsOpened = isOpen;
        }


        /// <summary>
        /// 获取电子秤的类型和名称
        /// </summary>
        /// <returns></returns>
        public abstract ScaleTypeModel GetScaleType();

        /// <summary>
        /// 打开电子秤，将IO添加到监控
        /// </summary>
        public abstract void Open();

        /// <summary>
        /// 关闭电子秤，停止监控IO
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// 纯电子秤的第一次联机命令
        /// </summary>
        public virtual void SendFirstCommandToScale()
        {
        }

        #region IPrexit

        /// <summary>
        /// 打开一体机的打印机
        /// </summary>
        public virtual void OpenPrinterInit()
        {
        }

        /// <summary>
        /// 关闭一体机的打印机
        /// </summary>
        public virtual void ClosePrinter()
        {
        }

        /// <summary>
        /// 打开一体机的钱箱
        /// </summary>
        public virtual void OpenCashDrawer()
        {
        }
        #endregion
        #region IScaleService

        /// <summary>
        /// 对电子秤清零，有的电子秤（如UTEA设备）需要发送命令到电子秤
        /// </summary>
        public virtual void SendZero()
        {
        }

        /// <summary>
        /// 对电子秤去皮，有的电子秤（如UTEA设备）需要发送命令到电子秤
        /// </summary>
        public virtual void SendTare(string rbuf)
        {
        }

        /// <summary>
        /// 读取电子秤重量
        /// </summary>
        /// <returns></returns>
        public WeightResult ReadWeight()
        {
            try
            {
                // An exception is logged, and the values from the last read, or a partly updated
                // read, are still returned.
                this.GetWeight();
            }
            catch (System.Exception ext)
            {
                Log.WriteLog(nameof(CalculateWeight) + ".ReadWeight", "称重异常", ext);
            }
            if (IsReadWeightFailCheck)
            {
                // Traced from 0: calls 1 to 6 see 0 to 5 and pass. Call 7 sees 6, and from then on
                // every call forces weight 0 and not stable, because the count only grows.
                if (this.ReadWeightFailCount > 5)
                {
                    IsStable = false;
                    WeightOut = decimal.Zero;
                }
                this.ReadWeightFailCount++;
            }
            return new WeightResult
            {
                IsStable = this.IsStable,
                Weight = this.WeightOut,
                TareWeight = this.TareWeight
            };
        }
      
        protected abstract void GetWeight();
        #endregion
        #region IDisposable

        /// <summary>
        /// Does nothing by default.
        /// </summary>
        public virtual void Print(byte[] buffer) { }

        #region IDisposable 成员

        public void Dispose()
        {
            // Disposal is just Close. There is no finalizer, so the device is released only when
            // Dispose is called.
            Close();
        }

        #endregion
        #endregion

        public ScaleInitParam DefaultArguments()
        {
            // Com must be non-null here. It is upper-cased in place, so the stored parameter
            // changes as well as the returned one.
            this.InitParam.Com = this.InitParam.Com.ToUpper();
            return this.InitParam;
        }
    }
}
