/*
 * Polls a serial scale by writing a single "$" request, waiting 100 ms, then parsing whatever text
 * the port holds as an invariant-culture decimal weight. SendDataToScale writes only when the
 * inherited port is open. A failed write is logged instead of thrown, so GetWeight still waits and
 * reads after a failed send.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using K.Service.Dtos.Weight;
using K.Service.Enums;

namespace K.WeighService
{

    public class ACS_G310 : CommonProtocol
    {
        public static string ScaleNameType = "迪宝-ACS-G310-计价秤*ACS_G310";

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("ACS_G310","迪宝-ACS-G310-计价秤",ScaleTypeEnum.Weight);
        }

        private void SendDataToScale(string buffer)
        {
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer);
                }
            }
            catch
            {
                Log.WriteLog("ACS_G310的发送命令状态：", "命令" + "发送失败" + buffer);
            }
        }

        protected override void GetWeight()
        {
            try
            {
                // "$" requests a reading; the scale is given 100 ms to answer before the port
                // buffer is read.
                SendDataToScale("$");
                System.Threading.Thread.Sleep(100);
                var result = SerialPortCurrentInstance.ReadExisting();
                if (string.IsNullOrEmpty(result)) {
                    return;
                }

                // The whole reply must be a plain number; any other text makes Convert throw,
                // leaving WeightOut unchanged.
                WeightOut = Convert.ToDecimal(result, CultureInfo.InvariantCulture);
                // Every parsed reading counts as stable; no stability field is read from the
                // reply.
                IsStable = true;
            }
            catch (Exception ex)
            {
                Log.WriteLog("ACS_G310", "GetScaleReturnParams: ", ex);
            }
        }
    }
}
