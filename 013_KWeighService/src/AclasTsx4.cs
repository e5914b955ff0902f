/*
 * Reads a PC scale through AclasTsx4.dll and tracks its open state in the private _isOpen field
 * rather than in IsOpened. GetWeight reads the weight string from __GetWeight and falls back to
 * __udeWeight when that is blank. It then splits the string on commas: field one is the stability
 * flag, and fields two and three joined form the weight. Zero and tare call the DLL, with results
 * ignored.
 */
using System;
using System.Globalization;
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System.Runtime.InteropServices;

namespace K.WeighService
{
    public class AclasTsx4 : CalculateWeight
    {
        public AclasTsx4()
        {
            InitParam.DataBits = "7";
        }

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("AclasTsx4", "顶尖-AclasTsx4-PC秤", ScaleTypeEnum.PC);
        }

        [DllImport("AclasTsx4.dll", EntryPoint = "__Open")]
        private static extern bool __Open(string CommName, int BaudRate);


        [DllImport("AclasTsx4.dll", EntryPoint = "__Close")]
        private static extern bool __Close();


        /// <summary>
        /// 取得重量值
        /// </summary>
        [DllImport("AclasTsx4.dll", EntryPoint = "__GetWeight", CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr __GetWeight();


        [DllImport("AclasTsx4.dll", EntryPoint = "__udeTare", CallingConvention = CallingConvention.StdCall)]
        private static extern int __udeTare();


        [DllImport("AclasTsx4.dll", EntryPoint = "__uCleart", CallingConvention = CallingConvention.StdCall)]
        private static extern bool __uCleart();

        [DllImport("AclasTsx4.dll", EntryPoint = "__udeWeight", CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr __udeWeight();


        /// <summary>
        /// Open and Close read and write only _isOpen, so the inherited IsOpened is not set here.
        /// </summary>
        public override void Open()
        {
            try
            {
                if (!_isOpen)
                {
                    // A false result leaves _isOpen false, so the next Open retries.
                    _isOpen = __Open(PortName, BaudRate);
                    Log.WriteLog(string.Format("AclasTsx4:"), "请求打开端口状态：" + _isOpen + PortName + BaudRate);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("AclasTsx4"), "请求打开端口状态问题：" + _isOpen + ex.Message);

            }
        }

        public override void Close()
        {
            try
            {
                if (_isOpen)
                {
                    __Close();
                    // Cleared whatever __Close returns.
                    _isOpen = false;
                    Log.WriteLog(string.Format("AclasTsx4"), string.Format("Close关闭成功"));
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("AclasTsx4"), "请求关闭端口状态问题：" + _isOpen + ex.Message);

            }
        }


        /// <summary>
        /// True only after a successful __Open; Close resets it.
        /// </summary>
        private bool _isOpen;

        protected override void GetWeight()
        {
            // Declared outside try so the catch block can log the raw reply.
            string result = "";
            try
            {
                 result = Marshal.PtrToStringAnsi(__GetWeight());
                if (string.IsNullOrWhiteSpace(result))
                {
                    //  这里是兼容用的  
                    result = Marshal.PtrToStringAnsi(__udeWeight());
                }
                if (string.IsNullOrEmpty(result))
                {
                    IsStable = false;
                    return;
                }

                var arr = result.Split(',');
                //KeyPad 按键：S-Stable, M-Motion, Z – zero, T – tare. M按键不可能不按，就算在按键时也会显示S。用于判断是否在过后放秤。
                IsStable = arr[0].Replace(" ", "") == "S";//判断是否是稳定状态
                // Spaces are removed from the second and third fields before joining, so "S, -,
                // 1.500" gives a stable reading of -1.5. A reply with fewer than three fields
                // throws here after IsStable has already been set, and the catch logs the raw
                // text.
                WeightOut = Convert.ToDecimal(arr[1].Replace(" ", "") + arr[2].Replace(" ", ""), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                var error = $"异常:{ex.Message}";
                var message = $"GetWeightFromScale 返回取重完整数据：{result}{error}";
                Log.WriteLog(string.Format("AclasTsx4"), message, ex);
            }
        }

        public override void SendZero()
        {
            __uCleart();
        }

        public override void SendTare(string rbuf)
        {
            // rbuf and the returned int are not used.
            __udeTare();
        }
    }
}
