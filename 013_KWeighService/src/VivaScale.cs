/*
 * Reads a serial scale that sends ASCII frames, and keeps leftover bytes between reads so a frame
 * split across two reads can still be parsed. GetWeight() takes whatever text the port holds,
 * turns it into bytes and passes them to GetWeight(byte[]). That method puts the saved bytes in
 * front, searches from the end for the newest complete 26-byte frame, and sets IsStable and the
 * returned weight from it. _saveData is the only state carried between calls; it starts as one
 * byte, so even the first read is merged behind a saved byte. When no frame is found, WeightOut
 * supplies the returned value.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System;
using System.Globalization;


namespace K.WeighService
{
    public class VivaScale : CommonProtocol
    {
        /// <summary>
        /// 保存没有处理完的数据
        /// </summary>
        private byte[] _saveData = new byte[1];

        #region 基础方法
        public VivaScale()
        {
            //重置默认参数
            InitParam.DataBits = "7";
            // Overrides the inherited InitParam data bits and parity for this model.
            InitParam.Parity = "1";
        }

        /// <summary>
        /// 显示名称和型号
        /// </summary>
        /// <returns></returns>
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("VivaScale", "托利多-VIVA标准版-计价秤", ScaleTypeEnum.Com);
        }

        #endregion 基础方法

        #region 特殊方法

        /// <summary>
        /// 连接电子秤后，下发给电子秤的第一条命令
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            byte[] cmd = { 0x04, 0x02, 0x31, 0x30, 0x03 };
            // The weighing service calls this right after the port opens; any reply is parsed
            // later by GetWeight, not here.
            SendDataToScale(cmd);
        }

        /// <summary>
        /// 返回判断后的存储数组
        /// </summary>
        /// <param name="resultByte">输入电子秤返回数组</param>
        /// <returns>保存重量数据的数组</returns>
        private decimal GetWeight(byte[] resultByte)
        {
            // Keeps the last reported weight when no complete frame is found, so a read with only
            // partial data does not report zero.
            decimal weight = WeightOut;
            //转换字符，如果出现上次没有获取到的数据则进行合并
            // 获取到了数据就将上次未处理的数据与该数据合并到一起进行处理
            string dataRes = CharTranslateUtil.BytesToString(resultByte);
            //20201016 如果获取到的数据为空的情况，重量置位不稳定，之后的判断
            if (string.IsNullOrEmpty(dataRes))
            {
                Log.WriteLog($"VivaScale的GetWeight.resultByte.ToString", $"电子秤返回数据有问题{dataRes}");
                // An empty read only marks the weight unstable; processing still goes on with the
                // saved bytes.
                IsStable = false;
            }
            try
            {
                byte[] byteResult;
                //将需要处理的数据情况分为：
                //1.上次没有处理的数据和这次合并到一起再来处理
                //2.这次数据就是正常发送的数据长度
                if (_saveData.Length != 0)
                {
                    // Saved bytes come first and new bytes after, e.g. 3 saved plus 30 new give a
                    // 33-byte array with the new data starting at index 3.
                    byteResult = new byte[_saveData.Length + resultByte.Length];
                    for (int i = 0; i < byteResult.Length; i++)
                    {
                        if (i < _saveData.Length)
                        {
                            byteResult[i] = _saveData[i];
                        }
                        else
                        {
                            byteResult[i] = resultByte[i - _saveData.Length];
                        }
                    }
                }
                else
                {
                    byteResult = resultByte;
                }
                //通过合并后数据的后面的几个字节，按照协议匹配需要处理的数据
                for (int i = byteResult.Length - 1; i >= 0; i--)
                {
                    //从最后面获取电子秤发送8002位的数据，判断条件是 1.前后字节数据对应、2.匹配出结束符
                    if ((byteResult[i] == 0x03) && (i - 25 >= 0))
                    {
                        // A frame is 26 bytes, from the start byte 0x02 at i-25 to the end byte
                        // 0x03 at i. An 0x03 without a matching start is skipped, and searching
                        // from the end picks the newest frame.
                        if (byteResult[i - 25] != 0x02) continue;

                        // The status byte sits four bytes after the start: 0x30 sets stable, 0x31
                        // unstable, and any other value leaves IsStable as it was.
                        byte[] bts = { byteResult[i - 21] };
                        if (bts[0] == 0x30)
                        {
                            IsStable = true;
                        }
                        else if (bts[0] == 0x31)
                        {
                            IsStable = false;
                        }
                        //电子秤返回数据，下面5个电子秤有实际意义的数，可以通过ASCII转换成浮点数，除以1000获得kg数,不满100kg 【XX.XXX】
                        //对重量数据进行格式处理,目前暂时有：2个字段
                        var weightStr = CharTranslateUtil.AsciiByteToStr(new[] { byteResult[i - 19], byteResult[i - 18], byteResult[i - 17], byteResult[i - 16], byteResult[i - 15] });
                        // The five weight digits at i-19..i-15 are split 2+3, e.g. digits "01234"
                        // become "01.234", which parses as 1.234.
                        var weightInteger = weightStr.Substring(0, 2);
                        var weightDecimal = weightStr.Substring(2, 3);
                        weightStr = weightInteger + "." + weightDecimal;
                        //如果显示桥超载时，改变稳定性
                        if (weightStr.Trim() == "^^.^^^")
                        {
                            // The overload and invalid markers are not numeric, so the conversion
                            // below throws and the catch returns 0 after IsStable has been
                            // cleared.
                            IsStable = false;
                        }
                        if (weightStr.Trim() == "uu.uuu") //显示桥无效
                        {
                            IsStable = false;
                        }

                        // Convert.ToDecimal uses the invariant culture, so the "." separator parses
                        // regardless of the current culture.
                        if (!string.IsNullOrEmpty(weightStr)) weight = Convert.ToDecimal(weightStr, CultureInfo.InvariantCulture);
                        //将没有判断的剩余数据返回保存到存储数据里面
                        _saveData = new byte[0];
                        // Example: a 40-byte buffer whose frame ends at index 37 saves bytes 38
                        // and 39 for the next read.
                        if (byteResult.Length - i > 1)
                        {
                            // Bytes after the matched end byte are kept for the next read; if the
                            // frame ends exactly at the last byte, nothing is kept.
                            _saveData = new byte[byteResult.Length - i - 1];
                            int j = 0;
                            for (int k = i + 1; k < byteResult.Length; k++)
                            {
                                _saveData[j] = byteResult[k];
                                j++;
                            }
                        }

                        // Stops after the newest frame; any older frames earlier in the buffer are
                        // dropped.
                        break;
                    }

                    // 应该把数据全部保留下来以便下次联合判断
                    // At most a partial frame, the last 25 bytes, is kept for the next read.
                    _saveData = new byte[Math.Min(byteResult.Length, 25)];
                    // Runs for every index that is not a frame end, so when no frame is found
                    // _saveData ends up holding the last min(length, 25) bytes.
                    Array.Copy(byteResult, byteResult.Length - _saveData.Length, _saveData, 0, _saveData.Length);
                }

                return weight;
            }
            catch (Exception e)
            {
                Log.WriteLog($"VivaScale的GetWeight:", $"电子秤返回数据有问题{e}");
                // Returning 0 here sets the caller's WeightOut to 0 instead of keeping the last
                // weight.
                return 0.0M;
            }
        }

        /// <summary>
        /// 使用继承后的串口对象读取
        /// </summary>
        protected override void GetWeight()
        {
            try
            {
                // ReadExisting returns whatever text is buffered at this moment: part of a frame,
                // one frame or several. The byte[] overload handles each case.
                byte[] buffer = CharTranslateUtil.StrToAsciiByte(SerialPortCurrentInstance.ReadExisting());

                //获取重量数据
                WeightOut = GetWeight(buffer);
            }
            catch (Exception e)
            {
                // A failed port read is logged, and WeightOut keeps its previous value.
                Log.WriteLog("VivaScale", $"GetScaleReturnParams的GetWeight方法，电子秤称重：{WeightOut}{e.Message}");
            }
        }

        /// <summary>
        /// 发送置零发送电子秤第二条命令获取数据
        /// </summary>
        public override void SendZero()
        {
            byte[] cmd = { 0x04, 0x02, 0x31, 0x31, 0x03 };
            SendDataToScale(cmd);
        }

        /// <summary>
        /// 发送去皮
        /// </summary>
        ///  <param name="rbuf">发送去皮命令</param>
        public override void SendTare(string rbuf)
        {
            byte[] cmd = { 0x04, 0x02, 0x31, 0x32, 0x03 };
            SendDataToScale(cmd);
        }

        #endregion 特殊方法
    }
}
