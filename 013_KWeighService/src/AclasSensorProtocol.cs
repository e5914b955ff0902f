/*
 * Base for scales read through SensorDll.dll, called by stdcall with ANSI strings. Open and Close
 * wrap the DLL's open and close behind IsOpened. GetWeight parses the DLL's comma-separated reply:
 * the first field is the stability flag, and the second and third fields joined form the weight.
 * Zero and tare go straight to the DLL, with results ignored.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using K.Core.Extensions;
using K.Service.Dtos.Weight;

namespace K.WeighService
{
    public abstract class AclasSensorProtocol : CalculateWeight
    {
        private const string DllName = "SensorDll.dll";

        protected AclasSensorProtocol()
        {
            InitParam.DataBits = "7";
        }

        public abstract override ScaleTypeModel GetScaleType();

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "__Open")]
        private static extern bool Open(string comName, int baudRate);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "__Close")]
        private static extern bool CloseScale();

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "__GetWeight")]
        private static extern IntPtr GetStringWeight();

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "__udeTare")]
        private static extern int Tare();

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "__uCleart")]
        private static extern bool Zero();


        public override void Open()
        {
            try
            {
                // Returns early when already open, so the DLL is opened once per IsOpened cycle.
                if (IsOpened)
                {
                    return;
                }

                // A false result leaves IsOpened false without logging, so the next Open tries
                // again.
                if (Open(PortName, BaudRate))
                {
                    IsOpened = true;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("打开状态:{0}", IsOpened), "Open", ex);
            }
        }

        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    CloseScale();
                    // IsOpened is cleared whatever CloseScale returns.
                    IsOpened = false;
                    Log.WriteLog(string.Format("关闭状态:{0}", IsOpened), "Close");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("关闭状态:{0}", IsOpened), "Close", ex);
            }
        }


        protected override void GetWeight()
        {
            try
            {
                var result = Marshal.PtrToStringAnsi(GetStringWeight());

                if (result.IsNullOrEmpty())
                {
                    IsStable = false;
                    return;
                }

                // Spaces are removed from each field; the reply "S, -, 0.500" gives ["S", "-",
                // "0.500"], which is stable with weight -0.5.
                List<string> s = result.Split(',').Select(x => x.Replace(" ", "")).ToList();
                IsStable = s.Count > 0 && s[0] == "S";

                // With fewer than three fields the weight is kept, though IsStable has already
                // been updated.
                if (s.Count <= 2)
                {
                    return;
                }

                // Text that is not a number throws and is logged, leaving WeightOut unchanged.
                var weight = Convert.ToDecimal(s[1] + s[2], CultureInfo.InvariantCulture);
                WeightOut = weight;
            }
            catch (Exception ex)
            {
                Log.WriteLog("取重异常", "GetScaleReturnParams", ex);
            }
        }

        public override void SendZero()
        {
            Zero();
        }

        public override void SendTare(string rBuf)
        {
            // rBuf and the returned int are not used.
            Tare();
        }
    }
}
