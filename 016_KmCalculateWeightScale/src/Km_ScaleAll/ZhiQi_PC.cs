/*
 * Drives a PC weighing scale through functions of the native ZQEBSDK.dll, called via P/Invoke.
 * Open connects through EB_Connect and sets IsOpened. Close, SendZero and SendTare call the SDK
 * only after that flag is set. Each public command first resets Messages and Returns to success,
 * then switches them to FAILED with a message when the call reports failure or throws.
 * GetScaleReturnParams polls EB_GetWeight2, turns the weight text into a decimal through
 * GetWeight, maps status bits onto the overload, zero and stable flags, and reports everything as
 * a string dictionary.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class ZhiQi_PC : CalulateWeight
    {

        /// <summary>
        /// 2020年11月5日15:11:52 此为湖南的一款新型的PC秤 接口串口通信方式看了一下代码是封装的c#dll
        /// </summary>

        #region 导入黑湖南新型的PC秤

        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_Connect")]
        private static extern int EB_Connect(string CommName, int BaudRate); //打开通讯串口

        /// <summary>
        /// Imports without a CallingConvention use the DllImport default, Winapi, which is StdCall
        /// on Windows, the same as the imports that name StdCall explicitly.
        /// </summary>
        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_Disconnect")]
        private static extern int EB_Disconnect(); //关闭通讯串口

        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_GetWeight", CallingConvention = CallingConvention.StdCall)]
        private static extern int EB_GetWeight(ref string Weight, ref string Care); //获取称重信息 出错返回 <0

        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_SetNetWeight", CallingConvention = CallingConvention.StdCall)]
        private static extern bool EB_SetNetWeight(); //设置净重功能

        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_SetZero", CallingConvention = CallingConvention.StdCall)]
        private static extern bool EB_SetZero(); //置零

        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_SetTare")]
        private static extern bool EB_SetTare(double dtare); //设置皮重

        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_SetClearTare")]
        private static extern bool EB_SetClearTare(); //清除皮重

        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_SetAnimal")]
        private static extern bool EB_SetAnimal(bool bable); //动物参数设置

        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_SetStable")]
        private static extern bool EB_SetStable(bool bable); //称台稳定设置

        /// <summary>
        /// The caller allocates both byte arrays and the native side writes into them.
        /// GetScaleReturnParams reads the int result both as an error code (negative) and as a bit
        /// mask of status flags.
        /// </summary>
        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_GetWeight2", CallingConvention = CallingConvention.StdCall)]
        private static extern int EB_GetWeight2(byte[] pstrWeight, byte[] pstrTare); //获取称重信息 含皮重

        #endregion



        /// <summary>
        /// The text after '*' matches this class name, so one string holds both a display name and
        /// a type name.
        /// </summary>
        public static string ScaleNameType = "智崎-PC秤*ZhiQi_PC";
        /// <summary>
        /// In a verbatim string the leading spaces of each continued line become part of the text.
        /// The listed settings match the values from defaultArguments.
        /// </summary>
        public static string ScaleTip = @"1、端口默认为COM2，可根据情况自行选择
                                            2、波特率：9600
                                            3、数据位：8位
                                            4、停止位：1个
                                            5、奇偶校验：无
                                            6、打印选选择驱动打印。";
        #region 初始化
        public ZhiQi_PC()
        {
        }
        /// <summary>
        /// Values are strings keyed by setting name. Open passes only PortName and BaudRate to the
        /// SDK, so data bits, stop bits and parity never reach EB_Connect from this class.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            Dictionary<string, string> dictParams = new Dictionary<string, string>();
            dictParams.Add("WeighPort", "COM2");
            dictParams.Add("BaudRate", "9600");
            dictParams.Add("DataLength", "8");
            dictParams.Add("StopLength", "1");
            dictParams.Add("OddEven", "0");
            return dictParams;
        }
        #endregion
        #region 下发指令
        /// <summary>
        /// 智崎PC的命令下发
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(byte[] buffer)
        {
            // Status is cleared first so callers see the outcome of this call only, not of an
            // earlier one.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // When the scale is not opened, the write is skipped and Returns stays SUCCESS.
                if (IsOpened)
                {
                    // Writes through SerialPortCurrentInstance rather than the SDK. Open in this
                    // class never opens that port object.
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                // On a byte array, ToString yields the type name, not the bytes, so the log shows
                // which call failed but not its content.
                Km_ScaleLog.WriteLog("智崎发送命令状态：", "命令发送失败" + buffer?.ToString(), null);
                Messages = "智崎发送命令状态：命令发送失败" + buffer?.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

        }

        #endregion
        #region 打开秤读取大屏数据
        /// <summary>
        /// 打开端口
        /// </summary>
        /// <returns></returns>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // Only a return of exactly 1 counts as connected. On any other value IsOpened
                // keeps its previous state.
                if (EB_Connect(PortName, BaudRate) == 1)
                {
                    Km_ScaleLog.WriteLog("端口打开成功", "", null);
                    IsOpened = true;
                }
                else
                {
                    Km_ScaleLog.WriteLog("端口打开失败", "", null);
                    Messages = "端口打开失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("端口打开异常：" + ex.Message.ToString(), "", null);
                Messages = "端口打开异常：" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

        }

        #endregion
        #region 关闭端口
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
                    // The SDK return value is ignored, and IsOpened is not reset here.
                    EB_Disconnect();
                }
            }
            catch
            {
                Km_ScaleLog.WriteLog("智崎关闭端口", IsOpened.ToString(), null);
                Messages = "智崎关闭端口：" + IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        #endregion
        #region 置零
        /// <summary>
        /// 置零
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (IsOpened)
                {
                    if (EB_SetZero())
                    {
                        Km_ScaleLog.WriteLog("置零失败", "", null);
                        Messages = "置零失败";
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                    else { }
                }
                // Logged whether or not the scale was opened.
                Km_ScaleLog.WriteLog("AURORA_S1_RongTa_Pc：", "清零", null);
            }
            catch
            {
                Km_ScaleLog.WriteLog("置零失败", "", null);
                Messages = "置零失败";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        #endregion
        #region 去皮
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
                if (IsOpened)
                {
                    if (EB_SetNetWeight())
                    {
                        Messages = "去皮失败！";
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                    else { }
                }
                // Logged whether or not the scale was opened. The rbuf argument is not used by
                // this method.
                Km_ScaleLog.WriteLog("ZhiQi_PC：", "去皮", null);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("ZhiQi_PC失败：" + ex.Message, "去皮", null);
                Messages = "ZhiQi_PC的去皮失败";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        #endregion
        #region 智崎读取重量

        /// <summary>
        /// 根据指令读取重量 smartcrane 实测
        /// </summary>
        /// <param name="resultByte"></param>
        private decimal GetWeight(string resultByte)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal tmp = 0;
            try
            {
                StringBuilder strba = new StringBuilder();
                // Keeps only '-' (45), '.' (46) and the digits '0' to '9' (48 to 57), in their
                // original order. For example, " -12.345kg" becomes "-12.345", which parses to
                // -12.345. NUL padding from the byte buffer is dropped here as well.
                foreach (var bitem in resultByte)
                {
                    //衡星称重协议-称重数据处理，把数值和小数点和正负号提返出来并排序，正常读取重量
                    if (Convert.ToInt32(bitem) == 45 || Convert.ToInt32(bitem) == 46)
                    {
                        strba.Append(bitem);
                    }
                    if (Convert.ToInt32(bitem) >= 48 && Convert.ToInt32(bitem) <= 57)
                    {
                        strba.Append(bitem);
                    }
                }
                // An empty result, such as a buffer with no digits, or text like "1.2.3" makes
                // Convert.ToDecimal throw, so control moves to the catch block.
                tmp = Convert.ToDecimal(strba.ToString().Trim(), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                System.Threading.Thread.Sleep(100);
                Km_ScaleLog.WriteLog("获取值：" + tmp.ToString() + "错误：" + ex.Message.ToString(), "", null);
                Messages = "获取值：" + tmp.ToString() + "错误：" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
                // On a parse failure the previous WeightOut is returned, so the reported weight
                // stays at the last good reading instead of dropping to zero.
                return WeightOut;
            }
            return tmp;
        }


        #endregion
        #region 获取skale大屏数据
        /// <summary>
        /// smartcrane 大屏数据
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Fixed 10-byte buffers. A shorter weight text leaves trailing zero bytes, which
            // decode to '\0' characters that GetWeight filters out.
            byte[] bufWeight = new byte[10];
            byte[] bufTare = new byte[10];

            // Called without checking IsOpened. The result value decides whether any state below
            // is updated.
            int result = EB_GetWeight2(bufWeight, bufTare);

            // A negative result leaves WeightOut and every flag unchanged, so the dictionary
            // repeats the values from the previous poll.
            if (result >= 0)
            {
                WeightOut = GetWeight(Encoding.UTF8.GetString(bufWeight));

                // Bit 0x80 of a non-negative SDK result sets IsOverLoad, and a reading without it
                // clears IsOverLoad again.
                if ((result & 0x80) == 0x80)
                {
                    IsOverLoad = true;
                }
                else
                {
                    IsOverLoad = false;
                }

                // This bit can only clear IsZero, and nothing here sets it to true. For example, a
                // result of 0xC8 has bits 0x80, 0x40 and 0x08, so IsOverLoad becomes true, IsZero
                // becomes false and IsStable becomes true.
                if ((result & 0x40) == 0x40)
                {
                    IsZero = false;
                }

                if ((result & 0x08) == 0x08)
                {
                    IsStable = true;
                }
                else
                {
                    IsStable = false;
                }
            }

            // Built fresh on each call. IsZero, IsSuttle and IsBelowLoad are reported as constant
            // "false". TareWeight and ErrorMessage come from inherited state that this method does
            // not update.
            dictParams = new Dictionary<string, string>();
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", "false");
            dictParams.Add("IsSuttle", "false");
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", "false");
            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        #endregion
    }
}
