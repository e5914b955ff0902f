/*
 * Polls a scale over a serial port by sending a command that carries the current tare, then parses
 * the comma-separated text reply. Zeroing and taring are done in software by adjusting WeightOut
 * and TareWeight.
 */
using K.Service;
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System;
using System.Globalization;

namespace K.WeighService
{
    /// <summary>
    /// 碧彩ECO ASIA-计价秤
    /// </summary>
    public class BiCai_ECO_ASIA : CommonProtocol
    {

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel(ScaleProtocolCode.BiCai_ECO_ASIA.ToString(), "碧彩ECO ASIA-计价秤", ScaleTypeEnum.WeightPrice);
        }

        public override void SendFirstCommandToScale()
        {
            Byte[] cmd = new byte[] { 0x50 };

            this.SendDataToScale(cmd);
        }

        protected override void GetWeight()
        {
            try
            {
                if (SerialPortCurrentInstance.IsOpen)
                {
                    this.SendCmdToScale();

                    // The reply needs at least three fields. Field 0 "ST" means stable, and field
                    // 2 is the weight with spaces and "kg" removed. Example: "ST,GS, 1.250kg"
                    // gives 1.250.
                    string[] resultWeightArray = resultValue.Split(',');
                    if (resultWeightArray.Length > 2)
                    {
                        IsStable = (resultWeightArray[0] == "ST");
                        WeightOut = Convert.ToDecimal(resultWeightArray[2].ToLower().Replace(" ", "").Replace("kg", ""), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog($"{ScaleProtocolCode.BiCai_ECO_ASIA.ToString()}命令{nameof(GetWeight)}", $"返回电子秤解析后的数据失败: {ex}");
            }
        }

        public override void SendZero()
        {
            // Only the local values are cleared. No command is sent, and the next poll overwrites
            // WeightOut from the reply.
            WeightOut = 0;
            TareWeight = 0;
        }
        public override void SendTare(string rbuf)
        {
            // Adds the current reading to the tare and rejects a total above 10, leaving
            // TareWeight unchanged. Example: tare 2 and weight 9 give 11, so the request is logged
            // and ignored.
            decimal temp = TareWeight + WeightOut;

            if (temp > 10)
            {
                Log.WriteLog($"{ScaleProtocolCode.BiCai_ECO_ASIA.ToString()}命令{nameof(SendTare)}", $"去皮: 皮重不能大于10KG，当前皮重{temp:f2}");
                return;
            }
            TareWeight = temp;
        }

        /// <summary>
        ///碧彩ECO ASIA协议需自己拼接命令发送
        /// </summary>
        public void SendCmdToScale()
        {
            // Tare with the dot removed, padded to five digits, written with the invariant culture
            // so a comma culture gives the same digits: 1.250 gives "eco01250".
            string differ = "eco" + Convert.ToInt32(TareWeight.ToString(CultureInfo.InvariantCulture).Replace(".", "")).ToString("D5"); ;
            try
            {
                if (this.IsOpened)
                {
                    SerialPortCurrentInstance.Write(differ);
                    System.Threading.Thread.Sleep(100);
                    // The reply is whatever arrived within 100 ms. When IsOpened is false,
                    // resultValue keeps the previous reply, and GetWeight parses it again.
                    resultValue = SerialPortCurrentInstance.ReadExisting();
                }
            }
            catch
            {
                Log.WriteLog($"{ScaleProtocolCode.BiCai_ECO_ASIA.ToString()}命令{nameof(SendCmdToScale)}：", "命令发送失败-eco " + differ);
            }
        }
        private string resultValue = "";
    }
}
