/*
 * Drives a scale through pcboxdllv1.dll, whose entry points are declared in
 * AURORA_Y2_RongTa_Pc_pcbox. Open turns a port name such as "COM4" into the number 4 and counts a
 * return of 1 as success. Close keeps IsOpened true unless closing returns 1. GetWeight has the
 * DLL fill the integer fields by reference, then formats net and tare, held as thousandths, into
 * three-decimal strings that are parsed into WeightOut and TareWeight. Zero resets the scale
 * before zeroing. Defaults are COM4 at 19200 baud.
 */
using System;
using System.Globalization;
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System.Runtime.InteropServices;

namespace K.WeighService
{
    /// <summary>
    /// AURORA-Y2-容大系列
    /// </summary>
    public class AURORA_Y2_RongTa_Pc : CalculateWeight
    {
        /// <summary>
        /// Passed by reference to pcbox_GetWeight, so these fields hold the last values the DLL
        /// wrote and are logged when parsing fails.
        /// </summary>
        int y2_NetWeight;
        int y2_TareWeight;
        int y2_IsStable;
        int y2_AtZero;
        int y2_AtTare;
        int y2_WeiOver;

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("AURORA_Y2_RongTa_Pc","厦门容大-Aurora_Y2_触屏智能秤",ScaleTypeEnum.Weight);
        }

        public AURORA_Y2_RongTa_Pc()
        {
            y2_NetWeight = 0;
            y2_TareWeight = 0;
            y2_IsStable = 0;
            y2_AtZero = 0;
            y2_AtTare = 0;
            // Starts at 1 and is then set from the GetWeight return code: 1 gives 0, and 3 gives
            // 1.
            y2_WeiOver = 1;

            InitParam.Com = "COM4";
            InitParam.BaudRate = "19200";
        }
        public override void Open()
        {
            try
            {
                if (!IsOpened)
                {
                    // "com4" becomes "COM4", then "4", then 4. A name with no number makes
                    // Convert.ToInt32 throw, which is logged and leaves IsOpened false.
                    IsOpened = AURORA_Y2_RongTa_Pc_pcbox.pcbox_OpenComm(Convert.ToInt32(PortName.ToUpper().Replace("COM", "")), BaudRate) == 1;
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求打开端口状态问题：" + "失败。" + ex.Message + " 请求打开端口状态：" + IsOpened + ",端口：" + PortName + ",波特率：" + BaudRate);
            }
        }

        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    // Only a return of 1 marks the port closed; any other value leaves IsOpened
                    // true, and the log line reports the outcome.
                    IsOpened = AURORA_Y2_RongTa_Pc_pcbox.pcbox_CloseComm().Equals(1) ? false : true;
                }

                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求端口端口状态：" + (IsOpened ? "失败。" : "成功。"));
            }
            catch (Exception ex)
            {
                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求关闭端口状态问题：" + "失败。" + IsOpened + ex.Message);

            }
        }

        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            try
            {
                if (IsOpened)
                {
                    // Each zero request resets the scale first and then zeroes it; neither call
                    // returns a result.
                    AURORA_Y2_RongTa_Pc_pcbox.pcbox_reset();
                    AURORA_Y2_RongTa_Pc_pcbox.pcbox_zero();
                    Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求清零发送命令");
                }
                else
                {
                    Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求清零发送命令,端口未打开");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("AURORA_Y2_RongTa_Pc:", "请求清理发送命令状态：" + "命令" + "发送失败" + ex.Message);
            }
        }

        /// <summary>
        /// 去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            try
            {
                if (IsOpened)
                {
                    AURORA_Y2_RongTa_Pc_pcbox.pcbox_tare();
                    Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求去皮发送命令");
                }
                else
                {
                    Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求去皮发送命令,端口未打开");
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求去皮发送命令状态：" + "命令" + "发送失败" + ex.Message);
            }
        }
        protected override void GetWeight()
        {
            try
            {
                if (IsOpened)
                {
                    // The DLL writes net, tare, stability, at-zero and at-tare values into the
                    // five fields.
                    int get_w = AURORA_Y2_RongTa_Pc_pcbox.pcbox_GetWeight(ref y2_NetWeight, ref y2_TareWeight, ref y2_IsStable, ref y2_AtZero, ref y2_AtTare);
                    if (get_w == 1)
                    {
                        y2_WeiOver = 0;
                    }
                    else if (get_w == 3)
                    {
                        y2_WeiOver = 1;
                    }
                    // Any positive return is treated as a reading, 3 as well as 1; zero or
                    // negative returns leave weight and stability unchanged.
                    if (get_w > 0)
                    {
                        string weishu = string.Empty;
                        // The sign is taken from y2_NetWeight, not z, because integer division
                        // truncates toward zero: -500 gives z = 0, which would lose the minus. For
                        // -1234, z = 1 after negation, m = 234, m1 = 2, m2 = 3 and m3 = 4, giving
                        // "-1.234".
                        int z = y2_NetWeight / 1000;
                        if (z < 0)
                        {
                            z = 0 - z;
                        }
                        int m = y2_NetWeight % 1000;
                        if (m < 0)
                        {
                            m = 0 - m;
                        }
                        int m1 = m / 100;
                        int m2 = m % 100;
                        m2 = m2 / 10;
                        int m3 = m % 10;
                        if (y2_NetWeight < 0)
                        {
                            weishu = "-" + z.ToString() + "." + m1.ToString() + m2.ToString() + m3.ToString();
                        }
                        else
                        {
                            weishu = z.ToString() + "." + m1.ToString() + m2.ToString() + m3.ToString();
                        }
                        // Tare uses the same digit split; its sign comes only from z, and the
                        // fractional part is made positive.
                        z = y2_TareWeight / 1000;
                        m = y2_TareWeight % 1000;
                        if (m < 0)
                        {
                            m = 0 - m;
                        }
                        m1 = m / 100;
                        m2 = m % 100;
                        m2 = m2 / 10;
                        m3 = m % 10;
                        string weishu_before1 = z.ToString() + "." + m1.ToString() + m2.ToString() + m3.ToString();

                        // Any positive stability flag from the DLL counts as stable.
                        IsStable = (y2_IsStable > 0 ? true : false);
                        // Both strings always hold a dot and three digits, so parsing yields
                        // thousandths: 1234 becomes 1.234 and 5 becomes 0.005.
                        WeightOut = decimal.Parse(weishu, CultureInfo.InvariantCulture);
                        TareWeight = decimal.Parse(weishu_before1, CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // Logged on every poll while the port is closed; the previous weight is kept.
                    Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请先打开串口");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "获取重量数据异常：" + ex.Message);
                // The raw reference values are logged to show what the DLL returned before the
                // failure.
                Log.WriteLog("Weight：", y2_NetWeight + " \r\n" + y2_TareWeight + " \r\n" + y2_IsStable + " \r\n" + y2_AtZero + " \r\n" + y2_AtTare + " \r\n");
            }
        }
    }

    /// <summary>
    /// Static P/Invoke declarations for pcboxdllv1.dll with default marshaling; the scale class
    /// calls them directly, so no instance of this class is needed.
    /// </summary>
    internal class AURORA_Y2_RongTa_Pc_pcbox
    {

        /// <summary>
        /// 初始化并打开串口 成功返回1,失败返回0 comn：串口选择 1~255
        /// </summary>
        /// <param name="comn"></param>
        /// <returns></returns>
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_InitAndOpenComm(int comn);

        /// <summary>
        /// 打开串口 成功返回1,失败返回0 comn：串口选择 1~255
        /// </summary>
        /// <param name="comn"></param>
        /// <returns></returns>
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_OpenComm(int comn, int AbaundRate);


        /// <summary>
        ///  关闭串口 成功返回1,失败返回0
        /// </summary>
        /// <returns></returns>
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_CloseComm();


        /// <summary>
        /// 去皮 无返回
        /// </summary>
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_tare();

        /// <summary>
        /// 零位 无返回
        /// </summary>
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_zero();

        /// <summary>
        /// 复位 无返回
        /// </summary>
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_reset();

        /// <summary>
        /// 获取重量数据 出错则返回，成功返回数据长度 NetWeight：净重
        /// </summary>
        /// <param name="NetWeight"></param>
        /// <param name="TareWeight"></param>
        /// <param name="IsStable"></param>
        /// <param name="AtZero"></param>
        /// <param name="AtTare"></param>
        /// <returns></returns>
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_GetWeight(ref int NetWeight, ref int TareWeight, ref int IsStable, ref int AtZero, ref int AtTare);

        /// <summary>
        /// 获取重量流水 p 流水数据信息 无返回
        /// </summary>
        /// <param name="p"></param>
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_GetWeightCallback(IntPtr p);

        /// <summary>
        /// 获取重量流水
        /// </summary>
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_SendStart();

        /// <summary>
        /// 获取重量流水
        /// </summary>
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_SendEnd();

        /// <summary>
        /// 补零
        /// </summary>
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_Adjustzero();
    }
}
