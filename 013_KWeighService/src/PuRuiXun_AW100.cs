/*
 * Polls a PC scale over a serial port with a request and reply exchange. Each poll writes a fixed
 * request, waits 100 ms, reads all pending text and passes it to the parser. The parser turns the
 * text into a hex string and joins it after any fragment left from the last poll. It then splits
 * the string into records and decodes the newest complete one into weight, tare and stability.
 * Zero and tare are fixed commands written to the port, and a failed send is only logged.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System;
using System.Globalization;
using System.Text;
using System.Threading;

namespace K.WeighService
{
    class PuRuiXun_AW100 : CommonProtocol
    {
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("PuRuiXun_AW100", "普瑞逊-AW100-PC秤", ScaleTypeEnum.PcScaleType);
        }


        /// <summary>
        /// Hex text left over from the previous poll. It is placed before the next reply so that a
        /// record split across reads can be rebuilt.
        /// </summary>
        private string _saveData = "";

        private decimal GetWeight(string resultByte)
        {
            var weight = (decimal)0;
            string[] weightInfo = null;
            try
            {

                resultByte = CharTranslateUtil.StringToHex(resultByte);

                Log.WriteLog("普瑞逊-AW100-PC秤", "16进制后: " + resultByte);

                if (_saveData.Length > 0)
                {
                    // The carry is used once and cleared here. It is set again below only when a
                    // fragment is left over.
                    resultByte = _saveData + resultByte;
                    _saveData = "";
                }
                Log.WriteLog("普瑞逊-AW100-PC秤", "拼接后完整数据resultByte: " + resultByte);

                // Records are split on the character 'A' in the hex text, and empty pieces are
                // dropped.
                string[] fff = resultByte.Split(new char[] { 'A' }, StringSplitOptions.RemoveEmptyEntries);

                // A single short piece is treated as incomplete. It is kept as the carry, the
                // previous weight is returned, and IsStable is set true.
                if (fff.Length <= 1 && fff[0].Length < 44)
                {


                    weight = WeightOut;
                    _saveData = fff[0];
                    IsStable = true;
                }
                else
                {
                    // Scans from the last piece backwards so that the newest full record wins.
                    // Short pieces seen first overwrite the carry, so the carry ends as the piece
                    // right after that record, or as the first piece when no piece is long enough.
                    for (int i = fff.Length - 1; i >= 0; i--)
                    {
                        // A fragment of 45 or more hex characters is treated as a full record. The
                        // first 42 characters of that fragment become 21 bytes of ASCII.
                        if (fff[i].Length >= 45)
                        {

                            //1-42位
                            resultByte = fff[i].Substring(0, 42);
                            Log.WriteLog("普瑞逊-AW100-PC秤", "取1-42位: " + resultByte);
                            byte[] bytBuffer = new byte[resultByte.Length / 2];
                            for (int j = 0; j < resultByte.Length / 2; j++)
                            {
                                // Each pair of hex characters becomes one byte. A pair that is not
                                // valid hex throws into the catch below.
                                byte data = Convert.ToByte(resultByte.Substring(j * 2, 2), 16);
                                bytBuffer[j] = data;
                            }

                            // The decoded ASCII is comma-separated: field 1 is the stability flag,
                            // 3 the tare and 4 the weight, with both numbers parsed in the
                            // invariant culture. For example, "0,1,0,0.050,1.250" gives tare
                            // 0.050, weight 1.250 and a stable reading.
                            weightInfo = Encoding.ASCII.GetString(bytBuffer).Split(new char[] { ',' });

                            weight = Convert.ToDecimal(weightInfo[4], CultureInfo.InvariantCulture);
                            TareWeight = Convert.ToDecimal(weightInfo[3], CultureInfo.InvariantCulture);

                            if ("1".Equals(weightInfo[1]))
                            {
                                IsStable = true;

                                break;
                            }
                            IsStable = false;
                            break;


                        }
                        _saveData = fff[i];
                    }
                }



                Log.WriteLog("普瑞逊-AW100-PC秤", "重量: " + weight.ToString() + " 皮重：" + TareWeight.ToString(CultureInfo.InvariantCulture) + "稳定位：" + (weightInfo != null ? weightInfo[1] : "") + "零位：" + (weightInfo != null ? weightInfo[0] : ""));
            }
            catch (Exception ex)
            {
                Log.WriteLog("普瑞逊-AW100-PC秤", "1111: " + ex);
                // A reply that cannot be parsed keeps the previous weight.
                weight = WeightOut;

            }

            return weight;
        }

        protected override void GetWeight()
        {
            try
            {
                // A fixed request frame. The reply is read after a 100 ms pause, so any part that
                // arrives later is read in a later poll and joined through the carry.
                var resultByte = new byte[] { 0x0A, 0x57, 0x0D, 0x35, 0x3A, 0x0D, 0x03 };

                SendDataToScale(resultByte);

                Thread.Sleep(100);

                var str = SerialPortCurrentInstance.ReadExisting();

                Log.WriteLog("普瑞逊-AW100-PC秤", "获取数据:" + str);
                // An empty read leaves WeightOut unchanged and only adds another 100 ms before
                // this call returns.
                if (!string.IsNullOrEmpty(str))
                {
                    WeightOut = GetWeight(str);
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("普瑞逊-AW100-PC秤", "GetScaleReturnParams: " + ex);
                return;
            }

        }

        public override void SendZero()
        {
            // A fixed command frame. A send failure is logged, not thrown.
            var resultByte = new byte[] { 0x0A, 0x44, 0x5A, 0x31, 0x3E, 0x0D, 0x03 };

            try
            {
                this.SendDataToScale(resultByte);
            }
            catch (Exception ex)
            {
                Log.WriteLog("太航ASC-L-Pos", $"SendZero 清零：{ex}");
            }



        }


        public override void SendTare(string rbuf)
        {
            // The rbuf argument is not used. A send failure is logged, not thrown.
            var resultByte = new byte[] { 0x0A, 0x44, 0x54, 0x31, 0x30, 0x0D, 0x03 };
            try
            {
                this.SendDataToScale(resultByte);


            }
            catch (Exception ex)
            {
                Log.WriteLog("太航ASC-L-Pos", $"SendTare 去皮：{ex}");
            }

        }
    }
}
