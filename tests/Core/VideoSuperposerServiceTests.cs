using System;
using System.IO;
using K.VideoSuperposerService;
using Xunit;

namespace KPos.Tests.Core
{
    /// <summary>Job: text on the camera picture through the overlay box (changqi, wfOsd stand-in).</summary>
    public class VideoSuperposerServiceTests
    {
        // The service in an AppDomain of its own, reading tests.dll.config as the shell's process reads
        // its config: in this test process, the first SOAP call (midevel's EAS tests) swaps Mono's
        // configuration system for System.Web's, whose appSettings are empty.
        public class Overlay : MarshalByRefObject
        {
            readonly VideoSuperposerServiceImpl service = new VideoSuperposerServiceImpl();
            public bool Init() => service.Init();
            public bool SetWord(string txt) => service.SetWord(txt);
            public void Clear() => service.Clear();
            public void Exit() => service.Exit();
        }

        [Fact]
        public void Texts_show_on_the_box_in_turn_and_Clear_empties_it_and_nothing_is_sent_before_Init()
        {
            // The VideoSuperposer_* settings are in tests.dll.config; the box is the folder WFOSD_DIR.
            var dir = Path.Combine(Path.GetTempPath(), "wfosd-" + Guid.NewGuid().ToString("N"));
            var box = Path.Combine(dir, "osd");
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("WFOSD_DIR", dir);
            var domain = AppDomain.CreateDomain("overlay", null, AppDomain.CurrentDomain.SetupInformation);
            var overlay = (Overlay)domain.CreateInstanceAndUnwrap(typeof(Overlay).Assembly.FullName, typeof(Overlay).FullName);
            try
            {
                Assert.False(overlay.SetWord("苹果\t3.80元"));
                Assert.False(File.Exists(box));

                Assert.True(overlay.Init());
                Assert.True(overlay.SetWord("苹果\t3.80元"));
                Assert.Equal("box 127.0.0.1:8000 01 lines 1\nat 0 0\n苹果 3.80元", File.ReadAllText(box));
                Assert.True(overlay.SetWord("合计 12.50"));
                Assert.Equal("box 127.0.0.1:8000 01 lines 1\nat 0 0\n合计 12.50", File.ReadAllText(box));
                overlay.Clear();
                Assert.Equal("", File.ReadAllText(box));
            }
            finally
            {
                overlay.Exit();
                AppDomain.Unload(domain);
                Environment.SetEnvironmentVariable("WFOSD_DIR", null);
                Directory.Delete(dir, true);
            }
        }
    }
}
