/*
 * Drives a PC scale through a native library that owns the serial port. Open turns the configured
 * port name into a port number and opens it with the baud rate. GetWeight reads the weight and
 * tare as text and the stability flag as a number from the library. Zero and tare pass straight
 * through. A private flag tracks whether the port is open, so repeated Open or Close calls do
 * nothing until the state changes.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace K.WeighService
{
    public class QiHua_PC : CalculateWeight
    {
        private const string DllName = "ScaleLib.dll";

        /// <summary>
        /// 清零
        /// </summary>
        /// <returns></returns>
        [DllImport(DllName, EntryPoint = "Zero", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, SetLastError = true)]
        static extern int Zero();

        /// <summary>
        /// 打开串口
        /// <para>port 串口号(1-256)</para>
        ///   baudRate 波特率(1200-921600)
        /// </summary>
        /// <param name="port"></param>
        /// <param name="baudRate"></param>
        /// <returns></returns>
        [DllImport(DllName, EntryPoint = "OpenPort", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, SetLastError = true)]
        static extern int OpenPort(int port, int baudRate);

        /// <summary>
        /// 关闭串口
        /// </summary>
        /// <returns></returns>
        [DllImport(DllName, EntryPoint = "CloseScale", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CloseScale();

        /// <summary>
        /// 磅秤重量
        /// </summary>
        /// <returns></returns>
        [DllImport(DllName, EntryPoint = "GetStringWeight", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr GetStringWeight();

        /// <summary>
        /// 去皮
        /// </summary>
        /// <returns></returns>
        [DllImport(DllName, EntryPoint = "Tare", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, SetLastError = true)]
        static extern int Tare();

        /// <summary>
        /// The native IsStable export is bound under a different method name, so IsStable in this
        /// class still refers to the inherited property.
        /// </summary>
        [DllImport(DllName, EntryPoint = "IsStable", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, SetLastError = true)]
        static extern int IsWeightStable();

        [DllImport(DllName, EntryPoint = "IsZero", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, SetLastError = true)]
        static extern int IsWeightZero();

        [DllImport(DllName, EntryPoint = "IsTare", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, SetLastError = true)]
        static extern int IsTare();

        [DllImport(DllName, EntryPoint = "GetTareValue", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr GetTareValue();



        /// <summary>
        /// The open state for this class is kept here, and the base IsOpened is not used for it.
        /// </summary>
        private bool _isOpen;
        public QiHua_PC()
        {
            InitParam.Com = "COM2";
            InitParam.DataBits = "7";
        }

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("QiHua_PC", "七华PC秤", ScaleTypeEnum.PcScaleType);
        }

        public override void Open()
        {
            try
            {

                if (_isOpen)
                {
                    return;
                }
                Log.WriteLog($"打开状态前:{_isOpen}", "Open");


                // The port name is turned into its number, so "COM3" or "com3" gives 3. A name
                // with no number left after "com" is removed makes int.Parse throw, which is
                // caught and logged while the port stays closed. Only a return of 1 counts as
                // opened.
                if (OpenPort(int.Parse(PortName.ToLower().Replace("com", "").Trim()), BaudRate) == 1)
                {
                    _isOpen = true;

                }
                Log.WriteLog($"打开状态:{_isOpen}", "Open");
            }
            catch (Exception ex)
            {

                Log.WriteLog($"打开状态:{_isOpen}", "Open", ex);
            }


        }

        public override void Close()
        {

            try
            {
                if (!_isOpen)
                {
                    return;
                }
                // The library's return value is ignored, so the flag is cleared whenever the call
                // does not throw.
                CloseScale();
                _isOpen = false;
                Log.WriteLog($"关闭状态:{_isOpen}", "Close");
            }
            catch (Exception ex)
            {
                Log.WriteLog($"关闭状态:{_isOpen}", "Close",ex);
            }
        }
        /// <summary>
        /// Reads from the library without checking _isOpen, and no exception is caught in this
        /// method.
        /// </summary>
        protected override void GetWeight()
        {
            // PtrToStringAnsi returns null for a null pointer, so a missing value reads as "0.00"
            // instead of failing.
            var ptrStr = Marshal.PtrToStringAnsi(GetStringWeight()) ?? "0.00";
            var ptrStrTare = Marshal.PtrToStringAnsi(GetTareValue()) ?? "0.00";
            var isStable = IsWeightStable();

            // decimal.Parse uses the invariant culture and throws on text it cannot parse; the
            // exception is not caught here.
            WeightOut = decimal.Parse(ptrStr, CultureInfo.InvariantCulture);
            IsStable = isStable == 1;

            // Tare is parsed after weight and stability are stored, so a bad tare string throws
            // with the new weight already in place.
            TareWeight = decimal.Parse(ptrStrTare, CultureInfo.InvariantCulture);

        }

        public override void SendZero()
        {
            // The return value is ignored, and unlike Open nothing is caught here.
            Zero();
        }

        public override void SendTare(string rbuf)
        {
            // The rbuf argument is not used and the return value is ignored.
            Tare();
        }
    }
}
