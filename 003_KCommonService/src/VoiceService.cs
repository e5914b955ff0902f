/*
 * Plays prerecorded MP3 voice prompts for payment events, including spoken amounts. Both Speaking
 * overloads do nothing until Launch(true) has been called. Each builds a queue of clip paths
 * through AppendPath, with SplitAmount added for amounts, and hands the queue to a background task
 * running SpeakVoices. SpeakVoices plays a single clip in place. For several clips it concatenates
 * their MP3 frames into a timestamp-named file in the cache folder, plays that file and then
 * deletes it. Amounts are turned into Chinese financial numerals by SplitString and
 * DecimalToChinese, and each numeral is mapped to one clip.
 */
using K.Service;
using NAudio.Wave;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace K.CommonService
{
    public class VoiceService : IVoiceService
    {
        /// <summary>
        /// Folder holding the prompt clips; Check inspects only this folder.
        /// </summary>
        private readonly string _basePath;
        private bool _isLaunch;
        private readonly ILogger _logger;
        /// <summary>
        /// Cache folder for combined multi-clip files; the constructor creates it when absent.
        /// </summary>
        private string _soundPath;
        /// <summary>
        /// The application base directory itself; only the two show-code prompts are resolved here.
        /// </summary>
        private string _payVoicePath;
        public VoiceService(ILogger logger)
        {
            // Any exception is logged and swallowed, so construction still succeeds; fields
            // assigned before the failure keep their values.
            try
            {
                _logger = logger;
                _basePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xdd_data", "voice");
                _soundPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xdd_data", "cache");
                _payVoicePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory);
                if (!Directory.Exists(_soundPath))
                {
                    Directory.CreateDirectory(_soundPath);
                }
                _logger?.Info("移动支付获取语音设备完成");
            }
            catch (Exception)
            {
                _logger?.Info("加载语音播报服务异常！");
            }
        }

        /// <summary>
        /// True when the voice folder exists and holds at least one file of any kind; it does not
        /// check that the specific clips are present.
        /// </summary>
        public bool Check()
        {
            if (Directory.Exists(_basePath))
            {
                return Directory.GetFiles(_basePath).Length > 0;
            }
            return false;
        }

        /// <summary>
        /// The flag starts false, so nothing is spoken until this is called with true.
        /// </summary>
        public void Launch(bool isLaunch)
        {
            _isLaunch = isLaunch;
        }

        public void Speaking(VoiceEnum voice)
        {
            try
            {
                if (!IsLaunch()) return;
                // A one-element queue sends the single clip down the same SpeakVoices path, where
                // a count of one means it plays directly without combining.
                var voices = new ConcurrentQueue<string>();
                string path = AppendPath(voice);

                if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
                {
                    return;
                }

                voices.Enqueue(path);
                // Returns before playback starts; nothing here serializes calls, so each call runs
                // its own task.
                Task.Factory.StartNew(() =>
                {
                    SpeakVoices(voices);
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                _logger?.Error("语音播报异常:" + ex.Message + "---" + ex.StackTrace);
            }
        }

        public void Speaking(string amount, VoiceEnum paymentMethods)
        {
            try
            {
                // An empty or whitespace amount produces no sound at all, not even the ring or the
                // payment method.
                if (!IsLaunch()|| string.IsNullOrWhiteSpace(amount)) return;
                // SplitAmount always returns at least three entries, so this check does not stop
                // an amount. Paths are not checked for existence, so a missing or null clip makes
                // CombineMp3 fail, and the whole announcement is skipped.
                var voices = SplitAmount(paymentMethods, amount);
                if (voices==null|| voices.Count == 0)
                {
                    return;
                }
                Task.Factory.StartNew(() =>
                {
                    SpeakVoices(voices);
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                _logger?.Error("移动支付语音播报:" + ex.Message + "---" + ex.StackTrace);
            }
        }



        private void SpeakVoices(ConcurrentQueue<string> voices)
        {
            // Built before the try so the finally block can delete it; in the single-clip case it
            // is replaced by the clip's own path.
            string fileName = _soundPath + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".mp3";
            try
            {

                _logger.Info($"开始播放语音文件: {voices.Count}");
                if (voices == null || voices.Count <= 0)
                {
                    return;
                }
                // Snapshot in enqueue order: ring, payment method, numeral clips, then yuan.
                var tempList = voices.ToList();

                // 检查是否只有一个语音文件
                if (tempList.Count == 1)
                {
                    // The source clip is played in place, without copying.
                    fileName = tempList[0];
                    PlayFile(fileName);
                }
                else if (tempList.Count > 1)
                {
                    // When combining fails, nothing is played; the failure is already logged
                    // inside CombineMp3.
                    if (CombineMp3(tempList, fileName))
                    {

                        // 开始播放合成后的语音文件
                        PlayFile(fileName);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger?.Error("语音播报SpeakVoices方法:" + ex.Message + "---" + ex.StackTrace);
            }
            finally
            {
                // Deletes only when there was more than one clip, so the single-clip path, where
                // fileName names an original prompt, is never removed; a partial combined file
                // left by a failed combine is removed.
                if (voices?.Count>1&&File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
        }


        /// <summary>
        /// Synchronous: opens the MP3, plays it on the default output at full volume, polls every
        /// 100 ms until the state leaves Playing, then disposes the device and the reader. The
        /// calling thread is blocked for the clip's length.
        /// </summary>
        public void PlayFile(string filePath)
        {
            _logger.Info($"开始播放语音文件: {filePath}");
            // 播放 MP3 文件
            using (var audioFile = new Mp3FileReader(filePath))
            {
                using (var outputDevice = new WaveOutEvent())
                {
                    outputDevice.Init(audioFile);
                    outputDevice.Volume = 1.0f;
                    // 添加播放结束事件处理
                    outputDevice.PlaybackStopped += (sender, args) =>
                    {
                        _logger.Info($"语音播放完毕: {filePath}");
                    };

                    //播放声语音
                    outputDevice.Play();


                    // 等待播放完成
                    while (outputDevice.PlaybackState == PlaybackState.Playing)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the raw frames of each input file, one file after another, into the output
        /// stream, so the result plays the clips back to back. Returns false and logs on any
        /// exception, for example a missing or null input path.
        /// </summary>
        private bool CombineMp3(List<string> inputFiles, string outputfullName)
        {
            try
            {
                using (FileStream outputStream = new FileStream(outputfullName, FileMode.OpenOrCreate))
                {
                    foreach (var inputFile in inputFiles)
                    {
                        _logger.Info($"合成语音文件: {inputFile}");
                        Mp3FileReader reader = new Mp3FileReader(inputFile);

                        //Id3v2Tag只有在第一个mp3文件开头时才写入
                        if (outputStream.Position == 0 && reader.Id3v2Tag != null)
                        {
                            outputStream.Write(reader.Id3v2Tag.RawData, 0, reader.Id3v2Tag.RawData.Length);
                        }
                        Mp3Frame frame;
                        // ReadNextFrame returns null at the end of the file, which ends the copy
                        // for that input.
                        while ((frame = reader.ReadNextFrame()) != null)
                        {
                            outputStream.Write(frame.RawData, 0, frame.RawData.Length);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger?.Error("语音合成:" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 分割金额
        /// </summary>
        /// <param name="paymentMethods"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        private ConcurrentQueue<string> SplitAmount(VoiceEnum paymentMethods, string amount)
        {
            // The queue always ends with a yuan clip, so "12.5" yields ring, method, 壹, 拾, 贰, 点,
            // 伍, 元.
            var result = new ConcurrentQueue<string>();
            result.Enqueue(AppendPath(VoiceEnum.PayRing));
            result.Enqueue(AppendPath(paymentMethods));
            string str = SplitString(amount);
            foreach (var item in str)
            {
                string path = null;
                // Characters with no case, such as 亿 for amounts of 100,000,000 or more, leave
                // path null; the null is still enqueued.
                switch (item)
                {
                    case '零':
                        path = AppendPath(VoiceEnum.Num0);
                        break;
                    case '壹':
                        path = AppendPath(VoiceEnum.Num1);
                        break;
                    case '贰':
                        path = AppendPath(VoiceEnum.Num2);
                        break;
                    case '叁':
                        path = AppendPath(VoiceEnum.Num3);
                        break;
                    case '肆':
                        path = AppendPath(VoiceEnum.Num4);
                        break;
                    case '伍':
                        path = AppendPath(VoiceEnum.Num5);
                        break;
                    case '陆':
                        path = AppendPath(VoiceEnum.Num6);
                        break;
                    case '柒':
                        path = AppendPath(VoiceEnum.Num7);
                        break;
                    case '捌':
                        path = AppendPath(VoiceEnum.Num8);
                        break;
                    case '玖':
                        path = AppendPath(VoiceEnum.Num9);
                        break;
                    case '拾':
                        path = AppendPath(VoiceEnum.Num10);
                        break;
                    case '佰':
                        path = AppendPath(VoiceEnum.Num100);
                        break;
                    case '仟':
                        path = AppendPath(VoiceEnum.Num1000);
                        break;
                    case '万':
                        path = AppendPath(VoiceEnum.Num10000);
                        break;
                    case '元':
                        path = AppendPath(VoiceEnum.NumYuan);
                        break;
                    case '点':
                        path = AppendPath(VoiceEnum.NumDot);
                        break;
                }
                result.Enqueue(path);
            }
            result.Enqueue(AppendPath(VoiceEnum.NumYuan));
            return result;
        }


        private string SplitString(string amount)
        {
            // A failed parse leaves value at 0, so unparseable or negative text takes the first
            // branch and is read digit by digit; "-3" becomes 叁 because the minus sign is dropped.
            double.TryParse(amount, out var value);
            if (value < 1)
            {
                // For example "0.5" becomes 零点伍.
                return DecimalToChinese(amount);
            }
            else
            {
                double integerPart = Math.Truncate(value);     //  取整数部分数值
                // Rounded to two places; for 3.456 this gives 0.46, and for a whole number such as
                // 12 it gives 0.
                double decimalParts = Math.Round(value - integerPart, 2);   //  取小数部分数值

                //  正整数数值转大写金额
                string tempString = integerPart.ToString("#L#E#D#C#K#E#D#C#J#E#D#C#I#E#D#C#H#E#D#C#G#E#D#C#F#E#D#C#");
                // Drops leading zeros, collapses each inner run of zeros and unit letters to a
                // single 0, and removes trailing zeros together with their units. For example 1005
                // is formatted as "1E0D0C5" and becomes "1E05", while 100 becomes "1D".
                string temp = Regex.Replace(tempString, "((?<=-|^)[^1-9]*)|((?'z'0)[0A-E]*((?=[1-9])|(?'-z'(?=[F-L\\.]|$))))|((?'b'[F-L])(?'z'0)[0A-L]*((?=[1-9])|(?'-z'(?=[\\.]|$))))", "${b}${z}");
                // Indexes the table by each character's offset from '-': digits map to 零 through
                // 玖, the letters C, D and E map to 拾佰仟, and F and later map to 万, 亿 and larger
                // units. So "1E05" gives 壹仟零伍.
                string integerText = Regex.Replace(temp, ".", m => "负元空零壹贰叁肆伍陆柒捌玖空空空空空空空分角拾佰仟万亿兆京垓秭穰"[m.Value[0] - '-'].ToString());

                //  小数部分数字四舍五入保留两位转大写金额
                string str = decimalParts.ToString();
                // Drops the leading "0" so that "0.46" becomes ".46" and is read as 点肆陆; for a
                // zero fraction "0" becomes empty, so no decimal part is spoken.
                var temp1 = str.Substring(1, str.Length - 1);
                string decimalText = DecimalToChinese(temp1);
                return integerText + decimalText;
            }
        }

        /// <summary>
        /// Maps each digit and the dot to its numeral and silently drops every other character,
        /// such as a minus sign or comma.
        /// </summary>
        private string DecimalToChinese(string val)
        {
            string digit = "0123456789.";
            string chinese = "零壹贰叁肆伍陆柒捌玖点";
            var sb = new StringBuilder();
            foreach (char c in val)
            {
                var index = digit.IndexOf(c);
                if (index >= 0)
                    sb.Append(chinese.Substring(index, 1));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 拼接路径
        /// </summary>
        /// <param name="voice"></param>
        /// <returns></returns>
        private string AppendPath(VoiceEnum voice)
        {
            // Builds the clip file name from the enum; a value with no case yields just ".mp3".
            StringBuilder str = new StringBuilder();
            switch (voice)
            {
                case VoiceEnum.Num0:
                    str.Append("num_0");
                    break;
                case VoiceEnum.Num1:
                    str.Append("num_1");
                    break;
                case VoiceEnum.Num2:
                    str.Append("num_2");
                    break;
                case VoiceEnum.Num3:
                    str.Append("num_3");
                    break;
                case VoiceEnum.Num4:
                    str.Append("num_4");
                    break;
                case VoiceEnum.Num5:
                    str.Append("num_5");
                    break;
                case VoiceEnum.Num6:
                    str.Append("num_6");
                    break;
                case VoiceEnum.Num7:
                    str.Append("num_7");
                    break;
                case VoiceEnum.Num8:
                    str.Append("num_8");
                    break;
                case VoiceEnum.Num9:
                    str.Append("num_9");
                    break;
                case VoiceEnum.Num10:
                    str.Append("num_10");
                    break;
                case VoiceEnum.Num100:
                    str.Append("num_100");
                    break;
                case VoiceEnum.Num1000:
                    str.Append("num_1000");
                    break;
                case VoiceEnum.Num10000:
                    str.Append("num_10000");
                    break;
                case VoiceEnum.NumDot:
                    str.Append("num_dot");
                    break;
                case VoiceEnum.NumYuan:
                    str.Append("num_yuan");
                    break;
                case VoiceEnum.PayWeChat:
                    str.Append("pay_wechat");
                    break;
                case VoiceEnum.PayAliPay:
                    str.Append("pay_alipay");
                    break;
                case VoiceEnum.PayERMB:
                    str.Append("pay_e_rmb");
                    break;
                case VoiceEnum.PayEnterPWD:
                    str.Append("pay_enter_pwd");
                    break;
                case VoiceEnum.PayFail:
                    str.Append("pay_fail");
                    break;
                case VoiceEnum.PayNetFail:
                    str.Append("pay_net_fail");
                    break;
                case VoiceEnum.PayOneMinCancel:
                    str.Append("pay_one_min_cancel");
                    break;
                case VoiceEnum.PayQuickRefund:
                    str.Append("pay_quick_refund");
                    break;
                case VoiceEnum.PayRing:
                    str.Append("pay_ring");
                    break;
                case VoiceEnum.PayShowCode:
                    str.Append("pay_show_code");
                    break;
                case VoiceEnum.PaySuccess:
                    str.Append("pay_success");
                    break;
                case VoiceEnum.PayUnionPay:
                    str.Append("pay_union_pay");
                    break;
                case VoiceEnum.XstqmPayShowCode:
                    str.Append("pay_show_codecash");
                    break;
            }
            str.Append(".mp3");
            // The two show-code prompts are loaded from the application base directory; every
            // other prompt is loaded from the voice folder.
            if (voice == VoiceEnum.XstqmPayShowCode || voice == VoiceEnum.PayShowCode)
            {
                return Path.Combine(_payVoicePath, str.ToString());
            }
            else
            {
                return Path.Combine(_basePath, str.ToString());
            }
        }

        public bool IsLaunch()
        {
            return _isLaunch;
        }

        /// <summary>
        /// Maps Chinese payment-method names for Alipay, WeChat, digital currency and UnionPay to
        /// their prompts. Any other text, including null, falls back to PayRing, so an amount
        /// announcement would then play the ring twice.
        /// </summary>
        public VoiceEnum ToEnum(string type)
        {
            switch (type)
            {
                case "支付宝":
                    return VoiceEnum.PayAliPay;
                case "微信":
                    return VoiceEnum.PayWeChat;
                case "数字货币":
                    return VoiceEnum.PayERMB;
                case "银联":
                    return VoiceEnum.PayUnionPay;
            }
            return VoiceEnum.PayRing;
        }
    }
}
