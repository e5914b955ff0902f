/*
 * Drives a scale through functions exported by PS1DLL.dll rather than through the inherited serial
 * port. Open creates the native comm object before opening the port, and Close reverses that
 * order. IsOpened guards both, so repeat calls do nothing. GetWeight takes an ANSI string from the
 * DLL, normalises the decimal separator, strips the unit text and converts grams to kilograms.
 * Tare and zero call the DLL directly and ignore its result.
 */
using System;
using System.Globalization;
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System.Runtime.InteropServices;

namespace K.WeighService
{
    public class AclasPS1X : CalculateWeight
    {
        [DllImport("PS1DLL.dll")]
        public static extern void CreateComm();

        [DllImport("PS1DLL.dll")]
        public static extern void destoryComm();

        [DllImport("PS1DLL.dll")]
        public static extern void closeport();

        [DllImport("PS1DLL.dll")]
        public static extern bool openport(string iCom, int iBaud);

        [DllImport("PS1DLL.dll", EntryPoint = "GetWeight")]
        public static extern IntPtr GetWeights();

        [DllImport("PS1DLL.dll")]
        public static extern string GetAllValue();

        [DllImport("PS1DLL.dll")]
        public static extern bool Peelskin();

        [DllImport("PS1DLL.dll")]
        public static extern bool ClearZero();

        [DllImport("PS1DLL.dll")]
        public static extern bool SendPrice(double price);

        [DllImport("PS1DLL.dll")]
        public static extern string GetKeyAndWeight();

        [DllImport("PS1DLL.dll")]
        public static extern string GetTotalValue();

        [DllImport("PS1DLL.dll")]
        public static extern bool DownLoadPlu(string fileName);

        [DllImport("PS1DLL.dll")]
        public static extern bool UpLoadPlu(string fileName);


        /// <summary>
        /// InitParam stores these settings as strings; openport itself receives only PortName and
        /// BaudRate.
        /// </summary>
        public AclasPS1X()
        {
            InitParam.DataBits = "7";
            InitParam.StopBits = "0";
        }
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("AclasPS1X","顶尖-PS1X-计价秤",ScaleTypeEnum.Weight);
        }

        public override void Open()
        {
            try
            {
                if (!IsOpened)
                {
                    CreateComm();
                    // A false result leaves IsOpened false, so the next Open calls CreateComm
                    // again.
                    IsOpened = openport(PortName, BaudRate);
                    Log.WriteLog("AclasPS1X", "请求打开端口状态：" + PortName + BaudRate, null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("AclasPS1X", "请求打开端口状态：" + IsOpened + ex.Message, null);

            }


        }

        public override void Close()
        {
            Log.WriteLog("AclasPS1X", "CloseBegin", null);
            if (IsOpened)
            {
                closeport();
                destoryComm();
                IsOpened = false;
                Log.WriteLog("AclasPS1X", "Close关闭成功", null);
            }
            Log.WriteLog("AclasPS1X", "CloseEnd", null);
        }



        protected override void GetWeight()
        {
            try
            {
                // A null pointer yields a null string here, which marks the reading unstable and
                // keeps the previous weight.
                var weight = Marshal.PtrToStringAnsi(GetWeights());
                if (string.IsNullOrEmpty(weight))
                {
                    IsStable = false;
                    return;
                }

                if (weight.Contains(","))
                {
                    weight = weight.Replace(",", ".");
                }

                // A gram value ("G" with no "kg") is divided by 1000 to give kilograms.
                bool isGram = !weight.Contains("KG") && !weight.Contains("kg") && weight.Contains("G");
                // Upper and lower "kg" are removed before "G", otherwise "KG" would leave a stray
                // "K". For "1,250kg" the comma becomes a dot and "kg" is removed, giving 1.250.
                // For "850G" isGram is true and 850 becomes 0.85.
                if (weight.Contains("KG"))
                {
                    weight = weight.Replace("KG", "");
                }
                if (weight.Contains("kg"))
                {
                    weight = weight.Replace("kg", "");
                }

                if (weight.Contains("G"))
                {
                    weight = weight.Replace("G", "");
                }
                decimal value = Convert.ToDecimal(weight.Trim(), CultureInfo.InvariantCulture);
                if (isGram)
                {
                    value = value / 1000m;
                }
                WeightOut = value;
                IsStable = true;
            }
            catch (Exception ex)
            {
                // A failed conversion keeps the previous WeightOut and IsStable.
                Log.WriteLog("AclasPS1X", "GetWeightFromScale的GetWeight方法，电子秤称重：" + ex.Message);
            }
        }

        public override void SendTare(string rbuf)
        {

            // rbuf is not used, and the DLL result is discarded.
            Peelskin();

        }
        public override void SendZero()
        {
            ClearZero();
        }
    }
}
