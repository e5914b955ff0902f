/*
 * Reads a PC scale over a serial port by rebuilding fixed-length binary frames from whatever bytes
 * have arrived. Each poll reads all pending text and converts it to bytes. It passes them, joined
 * after any bytes carried over from the last poll, to the frame parser. The parser finds the
 * newest complete frame, updates weight and stability, and keeps the trailing bytes for the next
 * poll. Zero and tare each write one fixed command frame to the port.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System;
using System.Globalization;

namespace K.WeighService
{

    public class PinShuaShuaPC : CommonProtocol
    {
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("PinShuaShuaPC", "品刷刷-PC秤", ScaleTypeEnum.PcScaleType);
        }
        /// <summary>
        /// Bytes carried between polls so that a frame split across two reads can be rebuilt. It
        /// starts as a single zero byte, which is placed before the first read.
        /// </summary>
        private byte[] _saveData = new byte[1];
        private decimal GetWeight(byte[] resultByte)
        {
            var weight = WeightOut;
            var resultCode = CharTranslateUtil.BytesToString(resultByte);
            // An empty read is logged and marks the reading unstable, but parsing still continues
            // with the carried bytes.
            if (string.IsNullOrEmpty(resultCode))
            {
                Log.WriteLog("PinShuaShuaPC的GetWeight.resultByte.ToString", "电子秤返回数据有问题" + resultCode);
                IsStable = false;
            }
            try
            {
                #region 3层包验证
                // Carried bytes go first and the new bytes follow, so a frame split over two reads
                // lines up again.
                var newByte = new byte[_saveData.Length + resultByte.Length];
                //有分包发生
                if (_saveData.Length != 0)
                {
                    for (int i = 0; i < newByte.Length; i++)
                    {
                        if (i < _saveData.Length)
                        {
                            newByte[i] = _saveData[i];
                        }
                        else
                        {
                            newByte[i] = resultByte[i - _saveData.Length];
                        }
                    }
                }
                else
                {
                    newByte = resultByte;
                }
                // Scans backwards so that the newest complete frame wins. A frame ends with 0x04
                // and starts with 0x01 fourteen bytes earlier, so it spans fifteen bytes. For
                // example, an end at index 20 means a start at 6, six weight characters at 10 to
                // 15 and the sign bytes at 8 and 9.
                for (int k = newByte.Length - 1; k >= 0; k--)
                {
                    if (newByte[k] == 0x04 && k - 14 >= 0)
                    {
                        // A 0x04 without 0x01 fourteen bytes earlier is passed over and leaves the
                        // carry alone, and the scan keeps moving back.
                        if (newByte[k - 14] == 0x01)
                        {

                            string weightStr = CharTranslateUtil.AsciiByteToStr(
                                new byte[] { newByte[k - 10], newByte[k - 9], newByte[k - 8], newByte[k - 7], newByte[k - 6], newByte[k - 5] });
                            if (!string.IsNullOrEmpty(weightStr))
                            {
                                // The weight text is parsed with the invariant culture. Characters
                                // that are not numeric throw and end in the catch below.
                                weight = Convert.ToDecimal(weightStr, CultureInfo.InvariantCulture);

                                var sign = 1;
                                // When byte k-12 is 0x46 or byte k-11 is 0x2D the reading is
                                // marked unstable, and it is negated only for 0x2D at k-11. Any
                                // other frame is marked stable.
                                if (newByte[k - 12] == 0x46 || newByte[k - 11] == 0x2D)
                                {
                                    //负值前面有字符
                                    sign = newByte[k - 11] == 0x2D ? -1 : 1;
                                    weight *= sign;
                                    IsStable = false;
                                }
                                else
                                {
                                    IsStable = true;
                                }

                            }
                            #region 数据缓存
                            // Here k is the last byte, so nothing follows the frame and the carry
                            // is emptied.
                            if (newByte.Length - k <= 1)
                            {
                                //没有多余数据
                                _saveData = new byte[0];
                                break;
                            }
                            // Bytes after the frame end become the carry, because they may be the
                            // start of the next frame.
                            _saveData = new byte[newByte.Length - k - 1];
                            int temp = 0;
                            for (int j = k + 1; j < newByte.Length; j++)
                            {
                                _saveData[temp] = newByte[j];
                                temp++;
                            }

                            #endregion

                            // Stops at the first frame found from the end, so older frames in the
                            // same buffer are dropped.
                            break;
                        }

                    }
                    else
                    {
                        // Bytes that are not a frame end overwrite the carry with the last
                        // fourteen bytes of the buffer.
                        var keep = Math.Min(newByte.Length, 14);
                        _saveData = new byte[keep];
                        Array.Copy(newByte, newByte.Length - keep, _saveData, 0, keep);
                    }

                }

                #endregion

                // Returns the current weight when no complete frame is found.
                return weight;


            }
            catch (Exception ex)
            {
                // Any exception returns zero, which the caller stores as WeightOut. The carry
                // keeps whatever was last assigned to it.
                Log.WriteLog("PinShuaShuaPC的GetWeight:", "电子秤返回数据有问题" + ex);
                return 0;
            }
        }

        protected override void GetWeight()
        {
            try
            {
                byte[] resultByte;

                // ReadExisting returns whatever text is buffered, which may be part of a frame or
                // several frames. The parser handles both through the carry.
                resultByte = CharTranslateUtil.StrToAsciiByte(SerialPortCurrentInstance.ReadExisting());
                WeightOut = GetWeight(resultByte);
            }
            catch (Exception ex)
            {
                Log.WriteLog("PinShuaShuaPC", "GetScaleReturnParams的GetWeight方法，电子秤称重：" + ex.Message);
                return;
            }


        }
        public override void SendZero()
        {
            // A fixed command frame, sent as it is. No reply is read here.
            var resultByte = new byte[] { 0x02, 0x02, 0x00, 0x00, 0x00, 0x00, 0x04, 0x03 };
            this.SendDataToScale(resultByte);
        }

        public override void SendTare(string rbuf)
        {
            // The rbuf argument is not used. The fixed frame is sent as it is.
            var resultByte = new byte[] { 0x02, 0x03, 0x00, 0x00, 0x00, 0x00, 0x05, 0x03 };
            this.SendDataToScale(resultByte);
        }
    }
}
