/*
 * Serial-port driver for the price-scale model named in GetScaleType, built on CommonProtocol with
 * COM2 as the default port. Each poll writes a one-byte request and reads weight and stability
 * from fixed positions in the reply text. Zero and tare go out as "ZK" and "TK" without an
 * open-port check, and exceptions are only logged.
 */
using System;
using System.Globalization;
using K.Service.Enums;
using K.Service.Dtos.Weight;
using System.IO.Ports;
using System.Threading;



namespace K.WeighService
{
    public class ZhongQi_SMART : CommonProtocol
    {
        public ZhongQi_SMART()
        {
            InitParam.Com = "COM2";
        }

        #region Override Methods

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("ZhongQi_SMART", "中崎ZQ-ACS15", ScaleTypeEnum.Price);
        }
        public override void SendZero()
        {
            try
            {
                Log.WriteLog("中崎ZQ-ACS15：", "清零", null);
                SerialPortCurrentInstance.Write("ZK");
            }
            catch (Exception ex)
            {
                Log.WriteLog("中崎ZQ-ACS15 SendZero：" + ex.Message, "", null);
            }
        }

        public override void SendTare(string rbuf)
        {
            try
            {
                Log.WriteLog("中崎ZQ-ACS15：", "去皮", null);
                SerialPortCurrentInstance.Write("TK");
            }
            catch (Exception ex)
            {
                Log.WriteLog("中崎ZQ-ACS15 SendTare：" + ex.Message, "", null);
            }
        }


        #endregion

        #region CalculateWeight Methods
        /// <summary>
        /// Replies shorter than 15 characters are skipped. Index 2 holding 'U' marks the reading as
        /// unstable. Characters 3-9 are parsed invariantly, so " 12.345" gives 12.345. If parsing
        /// fails, the old WeightOut stays and IsStable becomes false.
        /// </summary>
        private void GetWeight(string resultByte)
        {
            if (resultByte.Length < 15)
                return;

            try
            {
                IsStable = resultByte[2] == 'U' ? false : true;
                decimal weight;
                if (decimal.TryParse(resultByte.Substring(3, 7), NumberStyles.Number, CultureInfo.InvariantCulture, out weight))
                {
                    WeightOut = weight;
                }
                else
                {
                    IsStable = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("获取值：" + resultByte + "错误：" + ex.Message, "", null);
            }
        }

        /// <summary>
        /// ReadExisting may return nothing or only part of a reply. An empty read waits 50 ms
        /// instead of parsing.
        /// </summary>
        protected override void GetWeight()
        {
            byte[] cmd = new byte[1] { 0X11 };//11H
            SendDataToScale(cmd);
            var result = SerialPortCurrentInstance.ReadExisting();
            if (!string.IsNullOrWhiteSpace(result))
            {
                this.GetWeight(result);
            }
            else
            {
                Thread.Sleep(50);
            }
        }
        #endregion
    }
}
