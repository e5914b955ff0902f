/*
 * Reads a PC scale through WintecAnyPos_T_L_L_15.dll, which returns each reading as an ANSI text
 * line rather than a byte record. GetWeight converts the returned pointer to a string and keeps it
 * only if it is at least 18 bytes long and contains "WGT:". It then parses the first P-separated
 * field into a status digit and a net weight. Open and Close do nothing, so reads and commands go
 * straight to the native library without any port state. Zero, tare and cash-drawer commands are
 * logged when their return code is not the expected success value.
 */
using System;
using System.Globalization;
using System.Text;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using ZXing;
using ZXing.Common;
using Newtonsoft.Json;
using K.Service.Dtos.Weight;
using K.Service.Enums;

namespace K.WeighService
{
    public unsafe class WintecAnyPos_T_L_L_15_T_L_L_15 : CalculateWeight
    {
        public int returnValues;
        /// <summary>
        /// The ReadWeight export returns a pointer to a native ANSI string, and ReadWeights is the
        /// C# name bound to it.
        /// </summary>
        [DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "ReadWeight", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr ReadWeights();

        [DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "OpenPrinter", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenPrinter();

        [DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "PrintText", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintText(string str, int FontSize);

        [DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "ClosePrinterEx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ClosePrinterEx();

        [DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "BeginPrint", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BeginPrint();

        [DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "PrintBitmap", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmap(string bmpFilePath, int LabelAngle);

        [DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "SendZero", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int Send_Zero();

        [DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "SendTare", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int Send_Tare();

        [DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "OpenCashBox", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashBox();

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel(@"WintecAnyPos_T_L_L_15_T_L_L_15", @"台衡_T_L_L-15/L-10B-PC秤", ScaleTypeEnum.AS000);; 
        }

        public override void Open()
        {
        }

        public override void Close()
        {
        }

        /// <summary>
        /// Worked example: if the text after removing "WGT:" starts with "31.250P", the first field
        /// is "31.250". Status '3' gives stable and at zero with no tare, and WeightOut becomes
        /// 1.250. Status '1', '3' and '5' mean stable, '3' alone means zero, and '4' and '5' mean a
        /// tare is present. TareWeight is never set here.
        /// </summary>
        protected override void GetWeight()
        {
            Byte[] buffer = new Byte[32];

            string strNet = string.Empty;
            string disPlayWeight = string.Empty;
            try
            {
                // If ReadWeight returns a null pointer, PtrToStringAnsi yields null and GetBytes
                // throws, so the catch logs it and no value changes.
                disPlayWeight = Marshal.PtrToStringAnsi(ReadWeights());
                buffer = System.Text.Encoding.Default.GetBytes(disPlayWeight);

                // The 18-byte minimum is measured on the encoded bytes. A short reply, or one
                // without "WGT:", is ignored without logging and the previous reading stays.
                if (buffer.Length >= 18 && disPlayWeight.Contains(@"WGT:"))
                {
                    //取重数据
                    disPlayWeight = disPlayWeight.Replace("WGT:", ""); //截去包含
                    // Splitting on 'P' keeps the status and net weight in weights[0], and later
                    // fields are not read. A first field that is empty, as when the text starts
                    // with P, makes Substring throw and ends in the catch.
                    string[] weights = disPlayWeight.Split('P');
                    Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendZero 5555：" + disPlayWeight, null);

                    strNet = "成功--";
                    if (weights.Length > 0)
                    {
                        strNet += "\n State：";
                        if (weights[0].Substring(0, 1) == "1" || weights[0].Substring(0, 1) == "3" || weights[0].Substring(0, 1) == "5")
                        {
                            IsStable = true;
                            strNet += "稳定";
                        }
                        else
                        {
                            IsStable = false;
                            strNet += "动态";
                        }

                        if (weights[0].Substring(0, 1) == "3")
                        {
                            strNet += "零位";
                        }
                        else
                        {
                            strNet += "非零位";
                        }
                        if (weights[0].Substring(0, 1) == "5" || weights[0].Substring(0, 1) == "4")
                        {
                            strNet += "有皮重";
                        }
                        else
                        {
                            strNet += "无皮重";
                        }
                        // Everything after the status digit must be a decimal in invariant-culture
                        // form. Otherwise Convert.ToDecimal throws and WeightOut keeps its
                        // previous value.
                        string netWeight = weights[0].Substring(1);
                        WeightOut = Convert.ToDecimal(netWeight, CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception ex)
            {
                strNet = "异常:" + ex.Message;

                string message = "GetWeightFromScale 返回取重完整数据：" + strNet + Encoding.Default.GetString(buffer, 0, buffer.Length - 1);

                Log.WriteLog("WintecAnyPos_T_L_L_15", message, null);
            }
        }

        public override void SendZero()
        {
            try
            {
                //返回 0 失败，返回 -16 成功 
                if (Send_Zero() != 240)
                {
                    Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendZero 返回清零状态：" + @"失败", null);
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendZero ：" + e, null);
            }
        }

        /// <summary>
        /// The native SendTare takes no arguments, so rbuf is not forwarded. A return other than
        /// 240 is logged as failure.
        /// </summary>
        public override void SendTare(string rbuf)
        {
            try
            {
                //返回 0 失败，返回 -16 成功 
                if (Send_Tare() != 240)
                {
                    Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendTare 返回去皮状态：" + @"失败", null);
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendTare ：" + e, null);
            }
        }

        /// <summary>
        /// Unlike the scale commands, OpenCashBox is checked against 1, and any other return is
        /// logged as failure.
        /// </summary>
        public override void OpenCashDrawer()
        {
            try
            {
                if (OpenCashBox() != 1)
                {
                    Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "OpenCashDrawer 返回钱箱状态：" + @"失败", null);
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "OpenCashDrawer ：" + e, null);
            }
        }
    }
}
