/*
 * Base for scales that stream framed weight data over the inherited serial port. Each GetWeight
 * drains the port, turns the text into bytes and prepends the bytes kept in m_SaveData from the
 * last read, so a frame split between reads is rebuilt. The buffer is scanned from its end, so the
 * newest complete 15-byte frame sets IsStable and WeightOut. Zero and tare are fixed five-byte
 * commands sent through the inherited SendDataToScale.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using K.Core.Extensions;
using K.Service.Dtos.Weight;

namespace K.WeighService
{
    public abstract class AclasProtocol : CommonProtocol
    {
        public AclasProtocol()
        {
            // Default port for every subclass that does not change InitParam.Com.
            InitParam.Com = "COM2";
        }

        public abstract override ScaleTypeModel GetScaleType();

        protected override void GetWeight()
        {
            // A closed port reports zero weight; a read with no whole frame keeps the last weight.
            if (!IsOpened)
            {
                WeightOut = 0m;
                return;
            }

            var serialPort = SerialPortCurrentInstance.ReadExisting();
            var bytes = CharTranslateUtil.StrToAsciiByte(serialPort); //十进制
            GetWeight(bytes);
        }

        /// <summary>
        /// Starts as one zero byte, so the first read is prefixed with it.
        /// </summary>
        private byte[] m_SaveData = new byte[1];

        private void GetWeight(byte[] resultByte)
        {
            if (string.IsNullOrEmpty(CharTranslateUtil.BytesToString(resultByte)))
            {
                IsStable = false;
            }

            byte[] byteData;
            // For 3 saved bytes and a 12-byte read, the merged array is 15 bytes with the saved
            // bytes first.
            if (m_SaveData.Length != 0)
            {
                //粘包处理后的字节数组
                byteData = new byte[m_SaveData.Length + resultByte.Length];
                for (int i = 0; i < byteData.Length; i++)
                {
                    if (i < m_SaveData.Length)
                    {
                        byteData[i] = m_SaveData[i];
                    }
                    else
                    {
                        byteData[i] = resultByte[i - m_SaveData.Length];
                    }
                }
            }
            else
            {
                byteData = resultByte;
            }
            //为了处理粘包问题，对于粘包的数据从后往前读取   
            for (int i = byteData.Length - 1; i >= 0; i--)
            {
                // A frame is 15 bytes: 0x01 and 0x02 at i-14 and i-13, a status byte at i-12,
                // seven weight bytes at i-11 to i-5, two unit bytes at i-4 and i-3, then 0x03 and
                // 0x04 at i-1 and i. The i - 14 >= 0 test keeps the window inside the array.
                if (i - 14 >= 0 && byteData[i] == 0x04 && byteData[i - 1] == 0x03 && byteData[i - 13] == 0x02 && byteData[i - 14] == 0x01)
                {
                    byte[] singleByte = new byte[1];
                    singleByte[0] = byteData[i - 12];
                    string StableStatus = Encoding.Default.GetString(singleByte, 0, 1);
                    // ToUpper makes a lowercase "s" count as stable too.
                    IsStable = StableStatus.ToUpper() == "S";//判断是否是稳定状态

                    byte[] weightBytes = new byte[7];
                    weightBytes[0] = byteData[i - 11];
                    weightBytes[1] = byteData[i - 10];
                    weightBytes[2] = byteData[i - 9];
                    weightBytes[3] = byteData[i - 8];
                    weightBytes[4] = byteData[i - 7];
                    weightBytes[5] = byteData[i - 6];
                    weightBytes[6] = byteData[i - 5];
                    string NetWeight = Encoding.Default.GetString(weightBytes, 0, 7);
                    byte[] unitBytes = new byte[2];
                    unitBytes[0] = byteData[i - 4];
                    unitBytes[1] = byteData[i - 3];
                    string unit = Encoding.Default.GetString(unitBytes, 0, 2);
                    if (NetWeight == "------")
                    {
                        IsStable = false;
                    }

                    singleByte[0] = byteData[i - 11];
                    Encoding.Default.GetString(singleByte, 0, 1);
                    if (!string.IsNullOrEmpty(NetWeight))
                    {
                        WeightOut = Convert.ToDecimal(NetWeight.Replace(",", "."), CultureInfo.InvariantCulture);
                        // A unit of "g" or "G" scales the weight to kilograms: a weight text of "
                        // 1250" with unit " g" gives 1.25.
                        if (unit.Trim().ToUpper() == "G")
                        {
                            WeightOut = WeightOut / 1000;
                        }
                    }

                    // Bytes after the frame end are kept for the next read; when the frame ends
                    // the buffer, nothing is kept.
                    m_SaveData = new byte[0];
                    // In a 20-byte buffer whose frame ends at index 17, bytes 18 and 19 are kept.
                    if (byteData.Length - i > 1)
                    {
                        m_SaveData = new byte[byteData.Length - i - 1];
                        int s = 0;
                        for (int j = i + 1; j < byteData.Length; j++)
                        {
                            m_SaveData[s] = byteData[j];
                            s++;
                        }
                    }
                    // Any older frames earlier in the buffer are discarded.
                    break;
                }
                // Runs on every index with no frame, so the last fourteen bytes (at most a partial
                // frame) are kept when no frame is found.
                m_SaveData = new byte[Math.Min(byteData.Length, 14)];
                Array.Copy(byteData, byteData.Length - m_SaveData.Length, m_SaveData, 0, m_SaveData.Length);
            }
        }

        public override void SendZero()
        {
            var serialData = new byte[] { 0x3C, 0x5A, 0x4B, 0x3E, 0x9 };
            SendDataToScale(serialData);
        }

        /// <summary>
        /// The zero and tare commands differ only in their second byte; rBuf is not used.
        /// </summary>
        public override void SendTare(string rBuf)
        {
            var serialData = new byte[] { 0x3C, 0x54, 0x4B, 0x3E, 0x9 };
            SendDataToScale(serialData);
        }


    }
}
