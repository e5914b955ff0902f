using System;
using System.IO;
using System.Linq;
using K.CommonService;
using K.Service;
using NLog;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace KPos.Tests.Core
{
    /// <summary>Job: spoken payment amounts play the clips named for the amount and payment.</summary>
    public class VoiceServiceTests
    {
        static readonly string Voice = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xdd_data", "voice");

        // A few silent MPEG-1 Layer III frames (128 kbit/s, 44.1 kHz, 417 bytes each).
        static byte[] SilentMp3()
        {
            var frame = new byte[417];
            frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x90; frame[3] = 0x00;
            return Enumerable.Repeat(frame, 4).SelectMany(f => f).ToArray();
        }

        static (VoiceService, MemoryTarget) Service()
        {
            var memory = new MemoryTarget { Layout = "${message}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(memory);
            var factory = new LogFactory { Configuration = config };
            return (new VoiceService(factory.GetLogger("voice")), memory);
        }

        static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) System.Threading.Thread.Sleep(50);
            return done();
        }

        [Fact]
        public void Launched_an_amount_joins_its_clips_for_playback_and_not_launched_nothing_is_spoken()
        {
            string[] clips = { "pay_ring", "pay_wechat", "num_1", "num_10", "num_2", "num_dot", "num_5", "num_yuan" };
            Directory.CreateDirectory(Voice);
            foreach (var n in clips)
                File.WriteAllBytes(Path.Combine(Voice, n + ".mp3"), SilentMp3());
            try
            {
                var (voice, log) = Service();
                voice.Speaking("12.5", VoiceEnum.PayWeChat);
                System.Threading.Thread.Sleep(300);
                Assert.DoesNotContain(log.Logs, l => l.Contains("语音文件"));

                string played = Path.GetTempFileName();
                Environment.SetEnvironmentVariable("WINMM_OUT", played);
                voice.Launch(true);
                voice.Speaking("12.5", voice.ToEnum("微信"));
                // 12.5 is spoken as ring, WeChat, 壹拾贰点伍, 元: the clips are joined in that order and
                // the joined file is played to its end on the wave-out device, then deleted.
                Assert.True(WaitFor(() => log.Logs.Any(l => l.StartsWith("语音播放完毕: ")) && Directory.GetFiles(Path.Combine(Voice, "..", "cache")).Length == 0), string.Join("\n", log.Logs));
                var joined = log.Logs.Where(l => l.StartsWith("合成语音文件: ")).Select(l => Path.GetFileNameWithoutExtension(l.Substring(8))).ToArray();
                Assert.Equal(clips, joined);
                Assert.Contains(log.Logs, l => l.StartsWith("开始播放语音文件: ") && l.Contains("cache"));
                Assert.DoesNotContain(log.Logs, l => l.StartsWith("语音播报SpeakVoices方法:"));
                // Each clip decodes to 4 frames of 1152 stereo 16-bit samples; the device is handed
                // whole buffers of 150 ms (NAudio's 300 ms latency over two buffers), the last one padded.
                int decoded = clips.Length * 4 * 1152 * 4, buffer = 44100 * 4 * 150 / 1000;
                Assert.Equal((decoded + buffer - 1) / buffer * buffer, new FileInfo(played).Length);
                File.Delete(played);
                Environment.SetEnvironmentVariable("WINMM_OUT", null);
            }
            finally
            {
                Directory.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xdd_data"), true);
            }
        }
    }
}
