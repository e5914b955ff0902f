/*
 * Drives the MS-1300 scale through the native ElectronBalance.dll rather than a managed serial
 * port. Open turns the port name into a zero-based COM index and opens the device in PC-interface
 * mode. GetScaleReturnParams polls ReadWeight and judges stability by comparing each reading with
 * the one before. SendZero and SendTare pass straight to the device's zero and tare calls. Each
 * public method first resets Messages and Returns to success and lowers them to FAILED on an
 * error, so callers read those inherited fields after every call. Besides the inherited WeightOut,
 * only oldWeight carries state from one poll to the next.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class MStar_1300 : CalulateWeight
    {
        /// <summary>
        /// The text after '*' matches the class name.
        /// </summary>
        public static string ScaleNameType = "安仕达-MS-1300-PC秤*MStar_1300";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n" +
                                        "2、波特率：9600\r\n" +
                                        "3、其他设置无要求\r\n" +
                                        "注意：打印使用指令打印，可根据情况自行选择";

        /// <summary>
        /// Weight seen by the previous poll. It is updated on every poll that gets past the read,
        /// including failed reads, where it simply takes the unchanged WeightOut again.
        /// </summary>
        public decimal oldWeight = 0;

        /// <summary>
        /// 打开端口
        /// </summary>
        /// <param name="nPowerType">电源类型：0-A型电池供电；1-D型电源供电， 2-PC接口。</param>
        /// <param name="param1">端口号：A型电池供电时，表示COM端口号，取值：COM1-COM5；D型电源供电时，表示传感器数量，取值：1-3，一般取1。</param>
        /// <param name="param2">波特率：D型瞪源供电时，表示精度，取值：1-3，取3时，精度最高（0.005g），也最稳定；PC接口时，表示波特率，9600或38400。 </param>
        /// <returns>成功:true;失败：false</returns>
        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "OpenDeviceEx")]
        static extern bool OpenDeviceEx(int nPowerType, int param1, int param2);

        /// <summary>
        /// 关闭端口
        /// </summary>
        /// <returns></returns>
        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "CloseDevice")]
        static extern bool CloseDevice();

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns>-8：传感器变量，设置错误；-7：若B型电源供电，则需要系统补偿；若-7则将其设为缺省值；
        /// -6：表示B型电源供电，需要进行称菜补偿和系统补偿，根据此状态， 用户可以将其校正；
        /// -5：表示B型电源供电， 需要系统补偿;    
        /// -4：C型电子秤菜补偿没有完成;  
        /// -3：串行通讯波特率设置错误; 
        /// -2：端口设置错误; 
        /// -1：传感器个数设置错误;   
        /// 0：正常;     
        /// 1：秤盘上过载;</returns>
        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "InitImplement")]
        static extern int InitImplement();

        /// <summary>
        /// 读取重量数据
        /// </summary>
        /// <param name="weight">重量(i32Data为1时特殊处理)</param>
        /// <param name="i32Data">稳定标识(表示称重重量是否稳定)</param>
        /// <returns>(1-低位电池电压不足；16-皮重值未设置)</returns>
        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "ReadWeight")]
        static extern int ReadWeight(ref double weight, ref int i32Data);

        /// <summary>
        /// 置零
        /// </summary>
        /// <returns>0:正常；-8：传感器类型设置错误；-7：设备处于异常状态，直到正常为止；1：超载；3：命令在该状态下不能被执行；8：电池电压偏低。</returns>
        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "PutZero")]
        static extern int PutZero();

        /// <summary>
        /// 去皮
        /// </summary>
        /// <returns>0:正常；-8：传感器类型设置错误；-7：设备处于异常状态，直到正常为止；1：超载；3：命令在该状态下不能被执行；8：电池电压偏低。</returns>
        [DllImport("ElectronBalance.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "PeelOff")]
        static extern int PeelOff(ref double weight);

        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // Open does nothing while IsOpened is already true, so a second call leaves the
                // first device session in place and still reports success.
                if (!IsOpened)
                {
                    // COMn maps to n - 1. Any other name keeps 0, which is COM1.
                    int portNub = 0;
                    int iComNo;
                    // ToUpper lets "com3" match the same case as "COM3".
                    String portNameUp = this.PortName.ToUpper();

                    switch (portNameUp)
                    {
                        case "COM1":
                            portNub = 0;
                            break;
                        case "COM2":
                            portNub = 1;
                            break;
                        case "COM3":
                            portNub = 2;
                            break;
                        case "COM4":
                            portNub = 3;
                            break;
                        default:
                            // Worked example: "COM12" parses to 12 and gives index 11, while
                            // "COM0" or "COMX" fail the checks and keep index 0.
                            if (portNameUp.StartsWith("COM") && int.TryParse(portNameUp.Substring(3), out iComNo) && iComNo > 0) portNub = iComNo - 1;
                            break;
                    }

                    // Power type 2 is the PC-interface mode described on OpenDeviceEx, in which
                    // param2 is the baud rate, so BaudRate is passed through unchanged.
                    bool isOpen = OpenDeviceEx(2, portNub, BaudRate);

                    if (isOpen)
                    {
                        // InitImplement runs only after a successful open, and its return code is
                        // not inspected, so IsOpened follows OpenDeviceEx alone.
                        InitImplement();
                    }
                    IsOpened = isOpen;
                    if (!IsOpened)
                    {
                        Messages = "MStar_1300请求打开端口过程失败！";
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                }
            }
            catch (Exception ex)
            {
                // If ElectronBalance.dll cannot be loaded, the first native call throws and lands
                // here as FAILED, with IsOpened left as it was.
                Km_ScaleLog.WriteLog("\n请求打开端口过程出错。\n错误原因：" + ex.Message, "", null);
                Messages = "MStar_1300请求打开端口过程出错。错误原因：" + ex.Message;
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
                if (IsOpened)
                {
                    // The result of CloseDevice is not checked. IsOpened turns false whenever the
                    // call returns without throwing, and stays true if it throws.
                    CloseDevice();

                    IsOpened = false;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("\n请求关闭端口过程出错。\n错误原因：" + ex.Message, "", null);
                Messages = "MStar_1300关闭串口失败，错误原因：" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 称取重量，用户执行该方法的频率决定于秤的型号（1/s或2/s）。
        /// 这里要以输出Dictionary格式参数
        ///IsStable;
        ///Weight
        ///IsZero
        ///TareWeight
        ///ErrorMessage
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            // These locals start at their "nothing measured" values. tare, isSuttle, isIverload
            // and isIblowload are never changed below, so this scale always reports them as 0 and
            // False.
            decimal tare = 0;
            decimal weight = 0;
            bool isStable = false;
            bool isZero = false;
            bool isSuttle = false;
            bool isIverload = false;
            bool isIblowload = false;

            dictParams = new Dictionary<string, string>();
            try
            {
                double w = 0;
                int tag = 0;
                int readResult = ReadWeight(ref w, ref tag);
                // Only the result codes 0 and 0xf0 are accepted. Any other code leaves WeightOut
                // at the previous reading and sets FAILED with the code in Messages.
                if (readResult == 0xf0 || readResult == 0) //按最高精度称量
                    WeightOut = Convert.ToDecimal(w);
                else
                {
                    Messages = "MStar_1300取重错误。返回值：" + readResult;
                    Returns = ScaleFunctionReturnValue.FAILED;
                }

                // Stability means two consecutive polls returned equal values. For example 1.250
                // followed by 1.250 is stable, and 1.250 followed by 1.255 is not. A stale value
                // kept after a failed read never counts as stable.
                if (oldWeight == WeightOut && Returns == ScaleFunctionReturnValue.SUCCESS) isStable = true;
                else isStable = false;

                // oldWeight is taken after the comparison, so the next poll compares against this
                // one.
                oldWeight = WeightOut;

                weight = WeightOut;
                // Zero means exactly 0, so a reading of 0.001 is not zero.
                isZero = (WeightOut == 0);
            }
            catch (Exception ex)
            {
                // After an exception every flag stays false and Weight is reported as 0, even
                // though WeightOut may still hold an earlier reading.
                Km_ScaleLog.WriteLog("MStar_1300", "取重错误。错误原因：\n错误原因：" + ex.Message, null);
                Messages = "MStar_1300取重错误。错误原因：" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            // The dictionary gets the same eight keys after success or failure, with the flags as
            // "True" or "False" from bool.ToString.
            dictParams.Add("IsStable", isStable.ToString());
            dictParams.Add("IsZero", isZero.ToString());
            dictParams.Add("IsSuttle", isSuttle.ToString());
            dictParams.Add("IsOverLoad", isIverload.ToString());
            dictParams.Add("IsBelowLoad", isIblowload.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", tare.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        /// <summary>
        /// 清零，发送清零命令给秤
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // PutZero's status code is discarded, so Returns stays SUCCESS unless the native
                // call throws.
                PutZero();
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Messages = "MStar_1300清零异常:" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }


        /// <summary>
        /// 去皮，以当前重量去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // PeelOff receives the weight from the last poll, converted from decimal to
                // double, rather than a fresh reading.
                double d = Convert.ToDouble(this.WeightOut);
                PeelOff(ref d);
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Messages = "MStar_1300去皮异常:" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
    }
}
