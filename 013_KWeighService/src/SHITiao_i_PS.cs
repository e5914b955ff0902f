/*
 * Drives a PC scale through a native library that opens its own port and returns raw integer
 * readings. Open and Close check IsOpened first. GetWeight reads an integer weight with a status
 * code and turns them into a decimal weight scaled by one thousandth and a stability flag. The
 * zero and tare commands report failure only through the log.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace K.WeighService
{
    public class SHITiao_i_PS : CalculateWeight
    {
        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int read_standard_C(ref int Pweight, ref int Ptare);
        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int openport();
        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void closeport();
        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int setzero();
        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int settare();
        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int start_adcheck();

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("SHITiao_i_PS", "石田-i-PS-PC秤", ScaleTypeEnum.PcScaleType);
        }

        public override void Open()
        {
            try
            {
                if (!IsOpened)
                {
                    // Only a return of 1 counts as opened. Otherwise IsOpened stays false and the
                    // next Open tries again.
                    IsOpened = openport() == 1;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("\n请求打开端口过程出错。\n错误原因：" + ex.Message, "");
            }
        }

        public override void Close()
        {
            try
            {
                if (!IsOpened)
                {
                    return;
                }

                // closeport returns nothing, so the flag is cleared whenever the call does not
                // throw.
                closeport();
                IsOpened = false;
            }
            catch (Exception ex)
            {
                Log.WriteLog("\n请求关闭端口过程出错。\n错误原因：" + ex.Message, "");
            }
        }

        protected override void GetWeight()
        {
            var weight = 0;
            var tare = 0;
            try
            {
                var status = read_standard_C(ref weight, ref tare);
                // The raw integer is scaled by one thousandth, so 1250 becomes 1.25.
                WeightOut = Convert.ToDecimal(weight * 0.001);
                // For these two codes the value is set again with the sign flipped, so a raw 1250
                // becomes -1.25.
                if (status == 0x74 || status == 0x54)
                {
                    // These status codes mark a negative weight (stable and unstable).
                    WeightOut = Convert.ToDecimal(weight * -0.001);
                }

                // These status codes mark a stable reading: plain, zero, gross, net, negative, tare,
                // overflow, heavy load and load.
                if (status == 0x01 || status == 0x51 || status == 0x61 || status == 0x65 || status == 0x75 || status == 0x67 || status == 0x74 || status == 0x64 || status == 0x66 || status == 0xA8)
                {
                    IsStable = true;
                }
                else
                {
                    IsStable = false;
                }
            }
            catch (Exception)
            {
                // Only the raw weight, the current WeightOut and the open state are logged. The
                // exception itself is not.
                Log.WriteLog("SHITiao_i_PS", weight + "zhong:" + WeightOut.ToString(CultureInfo.InvariantCulture) + "isOpen:" + IsOpened);
                return;
            }
        }

        public override void SendZero()
        {
            try
            {

                // Here a non-zero return counts as failure, the opposite of openport, where 1
                // means success.
                if (setzero() != 0)
                {
                    Log.WriteLog("SHITiao_i_PS", $"SendZero 返回清零状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("SHITiao_i_PS", $"SendZero ：{ex}");
            }
        }

        public override void SendTare(string rbuf)
        {
            try
            {
                // Same convention as SendZero: a non-zero return counts as failure. The rbuf
                // argument is not used.
                if (settare() != 0)
                {
                    Log.WriteLog("SHITiao_i_PS", $"SendTare 返回去皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("SHITiao_i_PS", $"SendTare ：{ex}");
            }
        }
    }
}
