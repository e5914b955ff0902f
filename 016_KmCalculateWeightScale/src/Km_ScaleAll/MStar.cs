/*
 * Wraps functions exported by ElectronBalance.dll to open a scale and to read, zero and tare it.
 * Open turns the COM port name into a zero-based index, opens the device and runs InitImplement
 * only when the open succeeds. GetScaleReturnParams stores the weight and status in the base
 * fields and then lets the base class build the result dictionary. SendTare passes the weight from
 * the last read, so its result depends on GetScaleReturnParams having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class MStar : CalulateWeight
    {
        //电子秤型号
        public static string ScaleNameType = "安仕达-MS-1500(S600)-PC秤*" + "MStar";
        //控件提示
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n"
                                            + "2、波特率：9600\r\n" + "3、其他设置无要求\r\n"
                                            + "注意：打印使用指令打印，可根据情况自行选择";
        #region  API方法声明
        /// <summary>
        /// The bool return is marshalled as a 4-byte Win32 BOOL by default.
        /// </summary>
        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool OpenDeviceEx(
             int nSerialType,
             int nComNo,
             int nBaudRate
        );

        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool CloseDevice(
 
        );
        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int InitImplement();

        /// <summary>
        /// Both arguments are passed by reference, so the library writes the weight and the status
        /// code into the caller's variables.
        /// </summary>
        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int ReadWeight(ref double dW, ref int nState);

        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int PutZero();

        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int PeelOff(ref double dw);
        #endregion

        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // An already open device is left as it is, and the call returns SUCCESS.
                if (IsOpened==false)
                {
                    int m_iType =0;
                    int iComNo;
                    string str = PortName.ToUpper();
                    // COMn maps to n - 1. Any other name falls back to 0, which is
                    // COM1.
                    switch (str)
                    {
                        case "COM1": m_iType = 0;break;
                        case "COM2": m_iType = 1;break;
                        case "COM3": m_iType = 2;break;
                        case "COM4": m_iType = 3;break;
                        default:
                            // For example "COM10" gives 9; "COM0" or a name without the COM prefix
                            // stays at 0.
                            if (str.StartsWith("COM") && int.TryParse(str.Substring(3), out iComNo) && iComNo > 0) m_iType = iComNo - 1;
                            break;
                    }
                    // The first argument is always 1, and BaudRate comes from the base settings.
                    bool bOpen = OpenDeviceEx(1,m_iType,BaudRate);
                    if (bOpen)
                    {
                        // InitImplement runs only after a successful open; its return value is not
                        // checked.
                        InitImplement();
                    }
                    IsOpened = bOpen;
                    if(IsOpened==false)
                    {
                        Messages = "MStar请求打开端口过程失败！";
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                }
            }
            catch (Exception error)
            {
                Km_ScaleLog.WriteLog("MStar", "请求打开端口过程出错。错误原因：" + error.Message,null);
                Messages = "MStar请求打开端口过程出错。错误原因：" + error.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (IsOpened == true)
                {
                    // CloseDevice's result is not checked; IsOpened becomes false regardless.
                    CloseDevice();
                    IsOpened = false;
                }
            }
            catch (Exception error)
            {
                Km_ScaleLog.WriteLog("MStar", "关闭串口失败，错误原因：" + error.Message,null);
                Messages = "MStar关闭串口失败，错误原因：" + error.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 计算重量
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                double dWeight = 0.0;
                int nState = 0;
                int ReadWeightCode = ReadWeight(ref dWeight, ref nState);

                // The fields are reset before the code is checked, so a non-zero code reports
                // weight 0, not stable and not zero, while Returns stays SUCCESS.
                WeightOut = decimal.Zero;
                IsStable = false;
                IsZero = false;
                if (ReadWeightCode == 0)
                {
                    // Converting a double to decimal keeps at most 15 significant digits; for
                    // example 1.25 stays 1.25.
                    WeightOut = Convert.ToDecimal(dWeight);
                    // Status 0 (stable data) and 4 (LSM active, weight stable) count as stable;
                    // 1256 (dynamic data) and the other codes do not.
                    IsStable = nState == 0 || nState == 4;
                    // Zero means an exact decimal zero after the conversion.
                    IsZero = WeightOut == decimal.Zero;
                }             
            }
            catch (Exception error)
            {
                Km_ScaleLog.WriteLog("MStar", "取重错误。错误原因：\n错误原因：" + error.Message,null);
                Messages = "MStar取重错误。错误原因：" + error.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            // Runs after the catch too, so the dictionary is always produced from whatever the
            // fields hold.
            base.GetScaleReturnParams(out dictParams);
        }        
        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // PutZero's return code is not checked, so the call reports SUCCESS unless the
                // native call throws.
                PutZero();
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception error)
            {
                Messages = "MStar清零异常:" + error.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;  
            }
        }

        /// <summary>
        /// 去皮
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Uses the weight from the last GetScaleReturnParams, which is 0 after a failed
                // read. A value PeelOff writes back into dw is not read.
                double dw = Convert.ToDouble(WeightOut);

                PeelOff(ref dw);

                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception error)
            {

                Messages = "MStar去皮异常:" + error.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
    }
}
