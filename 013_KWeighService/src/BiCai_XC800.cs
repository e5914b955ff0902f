/*
 * Drives a PC scale and its printer through stdcall entry points imported from BiCai.dll. Open
 * calls InitScale once and counts the scale as open only when it returns 0, and Close calls
 * CloseScale and clears that flag. GetWeight fills the weight and stable flag that the base
 * class's ReadWeight reports. Zero and tare go straight to the DLL, and the printer methods log
 * any non-zero result. Exceptions from the native calls, such as a DLL that cannot be loaded, are
 * logged where a try block surrounds the call.
 */
namespace K.WeighService
{
    public class BiCai_XC800 : CalculateWeight
    {
        /// <summary>
        /// Open and GetWeight treat a return of 0 as success. The results of ZeroScale and SetTare
        /// are discarded by their callers.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("BiCai.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int InitScale();
        [System.Runtime.InteropServices.DllImport("BiCai.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int CloseScale();
        [System.Runtime.InteropServices.DllImport("BiCai.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int GetCurrentWeightAndState(ref double curWeight, ref int state);
        [System.Runtime.InteropServices.DllImport("BiCai.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int ZeroScale();
        [System.Runtime.InteropServices.DllImport("BiCai.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int SetTare();

        /// <summary>
        /// 初始化打印机
        /// </summary>
        /// <returns>成功返回0</returns>
        [System.Runtime.InteropServices.DllImport("BiCai.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int InitPrinter();

        /// <summary>
        /// 关闭打印机
        /// </summary>
        /// <returns>成功返回0</returns>
        [System.Runtime.InteropServices.DllImport("BiCai.dll", EntryPoint = "ClosePrinter", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int Close_Printer();

        /// <summary>
        /// 打印文本
        /// </summary>
        /// <param name="str">文本信息，换行用\r\n</param>
        /// <param name="FontSize">打印压缩态Default(1),其他值正常态</param>
        /// <returns>成功返回0</returns>
        [System.Runtime.InteropServices.DllImport("BiCai.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int PrintText(string str, int FontSize);

        /// <summary>
        /// 开始打印
        /// </summary>
        /// <param name="PrintType">Default(0)</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("BiCai.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int BeginPrint(int PrintType);
        
        /// <summary>
        /// The path is passed as a string, marshalled with the DllImport default character set.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("BiCai.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int PrintBitmap(string filePath);
        
        /// <summary>
        /// Joins the display name and the class name with '*'. The same two values are returned by
        /// GetScaleType.
        /// </summary>
        public static string ScaleNameType = "碧彩-XC-800-PC秤*BiCai_XC800";
        
        public override K.Service.Dtos.Weight.ScaleTypeModel GetScaleType()
        {
            // The first argument is the type code, the second the display name, and the kind is
            // PcWeight.
            return new K.Service.Dtos.Weight.ScaleTypeModel("BiCai_XC800", "碧彩-XC-800-PC秤", K.Service.Enums.ScaleTypeEnum.PcWeight);
        }

        
        public override void Open()
        {
            try
            {
                // Guards against a second InitScale. If InitScale returns anything but 0, IsOpened
                // stays false, so a later Open tries again.
                if (!this.IsOpened)
                {
                    var open = BiCai_XC800.InitScale();
                    this.IsOpened = (open == 0);
                }
            }
            catch (System.Exception ext)
            {
                // When the call throws, IsOpened keeps its earlier value.
                Log.WriteLog("碧彩-XC-800", "请求打开端口过程出错。错误原因：" + ext.Message);
            }
        }

        public override void Close()
        {
            try
            {
                if (this.IsOpened)
                {
                    // IsOpened is cleared whatever CloseScale returns.
                    BiCai_XC800.CloseScale();
                    this.IsOpened = false;
                }
            }
            catch (System.Exception ext)
            {
                Log.WriteLog("碧彩-XC-800", "取重错误。错误原因：\n错误原因：" + ext.Message);
            }
        }
        protected override void GetWeight()
        {
            try
            {
                double curWeight = 0;
                int state = 0;
                var res = BiCai_XC800.GetCurrentWeightAndState(ref curWeight, ref state);
                // Reset before the result is checked, so a failed read reports 0 while IsStable
                // keeps its previous value.
                this.WeightOut = decimal.Zero;
                if (res == 0) //0是正常返回
                {
                    // The double is converted as is, so 1.25 becomes 1.25m.
                    this.WeightOut = System.Convert.ToDecimal(curWeight);
                    // Only state 4 counts as not stable. Any other state, 0 included, marks the
                    // reading stable.
                    this.IsStable = (state != 4) ? true : false;
                }
            }
            catch (System.Exception ext)
            {
                Log.WriteLog("碧彩-XC-800", "取重错误。错误原因：\n错误原因：" + ext.Message);
            }
        }

        public override void SendZero()
        {
            // There is no IsOpened check and no try block, so an exception from the DLL reaches
            // the caller. The return value is ignored.
            BiCai_XC800.ZeroScale();
        }

        public override void SendTare(string str)
        {
            // The str argument is not used. The DLL tares whatever is on the platform.
            BiCai_XC800.SetTare();
        }
        #region 打印
        public override void OpenPrinterInit()
        {
            var result = -1;
            try
            {
                result = InitPrinter();
                // Appends the raw code to the message, so a return of 3 logs "...失败3".
                if (result != 0) Log.WriteLog("碧彩", "OpenPrinterInit 返回打印状态：失败" + result);
            }
            catch (System.Exception ext)
            {
                Log.WriteLog("碧彩", "OpenPrinterInit ：" + ext);
            }
        }
        /// <summary>
        /// 关闭打印机
        /// </summary>
        public override void ClosePrinter()
        {
            var result = -1;
            try
            {
                result = Close_Printer();
                // Same pattern as OpenPrinterInit: a non-zero code is appended to the log text.
                if (result != 0) Log.WriteLog("碧彩", "ClosePrinter 返回打印状态：失败" + result);
            }
            catch (System.Exception ext)
            {
                Log.WriteLog("碧彩", "ClosePrinter ：" + ext);
            }
        }
        #endregion

    }
}
