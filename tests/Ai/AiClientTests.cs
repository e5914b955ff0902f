/*
 * Runs the AI client against three engine types, "1", "2" and "3", all reached through one shared
 * AiEngines fixture. Products are synced with PreLearning, recognised with AutoDetect and
 * corrected with SetFeedBack, and each test checks both what reaches the engine and what comes
 * back. Other tests cover activation errors mapped to exceptions, learning data exported and
 * imported through a zip, limits on zip extraction, product image download, and starting and
 * exiting the EvdaRen engine process. Image tests poll with sleeps, because the files appear only
 * after the adaptor call returns.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using K.AiService.exceptions;
using K.Core.Common;
using K.Service.Dtos.Ai;
using K.Service.Exceptions;
using Xunit;
using static KPos.Tests.Ai.AiEngines;

namespace KPos.Tests.Ai
{
    /// <summary>
    /// Tests in the "Ai" collection share the injected AiEngines instance and do not run in
    /// parallel with one another.
    /// </summary>
    [Collection("Ai")]
    public class AiClientTests
    {
        private readonly AiEngines _e;

        public AiClientTests(AiEngines engines) { _e = engines; }

        /// <summary>
        /// Fails the test at once unless detection answered code "0", so a failed detection is not
        /// mistaken for an empty id list; ids come back in the engine's ranked order.
        /// </summary>
        private static string[] Ids(AutoDetectDataDto dto)
        {
            Assert.Equal("0", dto.Code);
            return dto.Items.Select(x => x.Id).ToArray();
        }

        /// <summary>
        /// Returns -1 while the file is missing or not yet a readable image, which the polling
        /// loops below treat as not ready; disposing the bitmap releases the file.
        /// </summary>
        private static int Width(string png)
        {
            try { using (var b = new Bitmap(png)) return b.Width; }
            catch (Exception) { return -1; }
        }

        [Theory, InlineData("1"), InlineData("2"), InlineData("3")]
        public void AutoDetect_gives_the_items_of_the_synced_products_and_nothing_with_AI_off(string type)
        {
            // Items take the "code_name" form, so "1001_Apple" syncs code 1001.
            var client = _e.Connect(type);
            client.PreLearning(Items("1001_Apple", "1002_Pear"));
            Assert.Equal(new[] { "1001", "1002" }, Ids(client.AutoDetect()));
            // A second sync replaces the first: only 2001 is detected afterwards, not 1001 or
            // 1002.
            client.PreLearning(Items("2001_Banana"));
            Assert.Equal(new[] { "2001" }, Ids(client.AutoDetect()));
            client.SwitchAi(false);
            // With AI switched off, AutoDetect answers code "-1" instead of items.
            Assert.Equal("-1", client.AutoDetect().Code);
        }

        /// <summary>
        /// key is where the fixture records the engine's request (an HTTP path for types 1 and 2, a
        /// number for type 3), and code and name are JSON paths into that request; "1002_Pear" must
        /// arrive split into 1002 and Pear.
        /// </summary>
        [Theory]
        [InlineData("1", "/setFeedBack", "productCode", "productName")]
        [InlineData("2", "/grpc/ai/mark", "plu.code", "plu.name")]
        [InlineData("3", "201", "data.code", "data.name")]
        public void SetFeedBack_reaches_the_engine_as_code_and_name(string type, string key, string code, string name)
        {
            var client = _e.Connect(type);
            client.PreLearning(Items("1001_Apple", "1002_Pear"));
            client.AutoDetect();
            client.SetFeedBack(new SetFeedBackDto { AICode = "1002_Pear", AICodeNew = "1002_Pear" });
            var sent = _e.WaitSent(type, key);
            Assert.Equal("1002", (string)sent.SelectToken(code));
            Assert.Equal("Pear", (string)sent.SelectToken(name));
            // After the feedback, 1002 ranks first in detection.
            Assert.Equal("1002", Ids(client.AutoDetect())[0]);
        }

        /// <summary>
        /// Each engine refuses in its own terms: types 1 and 3 reject the activation code by
        /// message, type 2 puts its code in brackets, and specific codes become
        /// TrialPeriodExpiredException, CameraNotInvalidException or DeviceNotActiveException.
        /// </summary>
        [Fact]
        public void Activation_is_refused_and_the_engines_codes_give_the_codes_own_exceptions()
        {
            var ym = _e.Connect("1");
            Assert.Equal("激活码无效", Assert.ThrowsAny<Exception>(() => ym.InitPos(new InitPOSDto { SnNo = "SN-1" })).Message);
            Assert.Throws<TrialPeriodExpiredException>(() => ym.Trial());
            Assert.Throws<CameraNotInvalidException>(() => ym.SetCamera(0));
            Assert.Equal("设备未绑定", Assert.ThrowsAny<Exception>(() => ym.UnBindPos(new UnBindPosDto { SnNo = "SN-1" })).Message);
            Assert.Equal("89abcdef01234567", ym.GetDeviceInfo().PosCode);

            var er = _e.Connect("2");
            Assert.StartsWith("[2003]", Assert.ThrowsAny<Exception>(() => er.InitPos(new InitPOSDto { SnNo = "SN-2" })).Message);
            Assert.Throws<DeviceNotActiveException>(() => er.ExportLearningData());
            Assert.Equal("是", er.GetDeviceInfo().ShowInfos.Single(x => x.Key == "演示模式").Value);
            Assert.Equal("由由不支持试用", Assert.ThrowsAny<Exception>(() => er.Trial()).Message);

            var sf = _e.Connect("3");
            Assert.Equal("激活码无效", Assert.ThrowsAny<Exception>(() => sf.InitPos(new InitPOSDto { SnNo = "SN-3" })).Message);
            Assert.Throws<TrialPeriodExpiredException>(() => sf.Trial());
            Assert.Equal("未激活", sf.GetDeviceInfo().ShowInfos.Single(x => x.Key == "激活状态").Value);
        }

        [Fact]
        public void Learning_data_is_exported_and_imported_again_through_a_zip()
        {
            var ym = _e.Connect("1");
            ym.PreLearning(Items("1001_Apple", "1002_Pear"));
            // Records learning for 1002 in the fixture, under its lock, before the export; after
            // the clear 1001 leads again, and only the import brings 1002 back to first.
            lock (_e.YuanMang) _e.YuanMang.Learned["1002"] = 3;
            var exported = ym.ExportLearningData();
            Assert.True(File.Exists(exported.FilePath));
            // The exported file is packed again under a data/ folder, so the import has to pass
            // through DownLoadCopyAndZip's extraction.
            var zip = Zip("learning.zip", "data/" + Path.GetFileName(exported.FilePath), File.ReadAllBytes(exported.FilePath));
            ym.DeleteOrClearData(new DeleteDto());
            Assert.Equal("1001", Ids(ym.AutoDetect())[0]);
            ym.ImportLearningData(ym.DownLoadCopyAndZip(zip));
            Assert.Equal("1002", Ids(ym.AutoDetect())[0]);
        }

        [Fact]
        public void Unzipping_skips_entries_that_would_land_outside_the_target_folder()
        {
            var ym = _e.Connect("1");
            // "../slip.json" would resolve to WorkDir itself; it must be skipped, while
            // inside.json is extracted and returned as the first file.
            var zip = Zip("slip.zip", "../slip.json", new byte[] { 1 }, "inside.json", new byte[] { 2 });
            var target = Path.Combine(_e.WorkDir, "unzip");
            var first = ym.DownLoadCopyAndZip(zip, target);
            // Backslashes are turned into slashes so that the file name compares the same on every
            // platform.
            Assert.Equal("inside.json", Path.GetFileName(first.Replace('\\', '/')));
            Assert.True(File.Exists(Path.Combine(target, "inside.json")));
            Assert.False(File.Exists(Path.Combine(_e.WorkDir, "slip.json")));
        }

        [Fact]
        public void Unzipping_keeps_the_files_written_before_an_entry_that_fails()
        {
            var ym = _e.Connect("1");
            var zip = Path.Combine(_e.WorkDir, "locked.zip");
            using (var zs = new ZipOutputStream(File.Create(zip)))
            {
                zs.PutNextEntry(new ZipEntry("plain.json"));
                zs.Write(new byte[] { 1 }, 0, 1);
                // The password is set after the first entry, so only locked.json is encrypted;
                // extracting it fails, yet plain.json stays and its path is still returned.
                zs.Password = "secret";
                zs.PutNextEntry(new ZipEntry("locked.json"));
                zs.Write(new byte[] { 2 }, 0, 1);
            }
            var target = Path.Combine(_e.WorkDir, "unzip-locked");
            Assert.Equal("plain.json", Path.GetFileName(ym.DownLoadCopyAndZip(zip, target).Replace('\\', '/')));
        }

        /// <summary>
        /// Arguments alternate between an entry name and its bytes, so ("a", b1, "c", b2) gives two
        /// entries; an odd count fails on the missing bytes.
        /// </summary>
        private string Zip(string name, params object[] entries)
        {
            var zip = Path.Combine(_e.WorkDir, name);
            using (var zs = new ZipOutputStream(File.Create(zip)))
                for (var i = 0; i < entries.Length; i += 2)
                {
                    zs.PutNextEntry(new ZipEntry((string)entries[i]));
                    var bytes = (byte[])entries[i + 1];
                    zs.Write(bytes, 0, bytes.Length);
                }
            return zip;
        }

        [Fact]
        public void Product_images_are_downloaded_as_png_and_webp_is_decoded()
        {
            // Source images: 3001 is a png 3 pixels wide, 3002 is webp bytes, and 3003 has none;
            // the deletes below force a fresh download.
            using (var png = new Bitmap(3, 1)) png.Save(Path.Combine(_e.ImageDir, "3001.png"));
            File.WriteAllBytes(Path.Combine(_e.ImageDir, "3002.webp"),
                Convert.FromBase64String("UklGRiwAAABXRUJQVlA4TB8AAAAvAUAAAB8gEEjeHzqN+RcQFPwf3fxHZA/gBgwR/Q8BAA=="));
            var ym = _e.Connect("1");
            var dir = ym.CurrentAiType().MatchPath;
            var files = new[] { "3001.png", "3002.png", "3003.png" }.Select(f => Path.Combine(dir, f)).ToArray();
            foreach (var f in files) File.Delete(f);
            ym.AIImagesAdaptor(Items("3001_Plum", "3002_Kiwi", "3003_Fig"));
            // Polls up to 100 times at 100 ms, about 10 seconds, until both expected files can be
            // read.
            for (var i = 0; i < 100 && (Width(files[0]) < 0 || Width(files[1]) < 0); i++) Thread.Sleep(100);
            Assert.Equal(3, Width(files[0]));
            // The webp must be decoded and saved as a png 2 pixels wide, and 3003, which has no
            // source, gets no file.
            Assert.Equal(2, Width(files[1]));
            Assert.False(File.Exists(files[2]));
        }

        [Fact]
        public void A_product_matched_first_without_an_image_gets_it_from_a_later_match()
        {
            var ym = _e.Connect("1");
            var file = Path.Combine(ym.CurrentAiType().MatchPath, "3004.png");
            File.Delete(file);
            // With no source image, 3004 must still be recorded in GlobalClass.AiMatchImages; the
            // adaptor is retried every tenth pass, every 2 seconds, for up to 50 passes.
            for (var i = 0; i < 50 && !GlobalClass.AiMatchImages.Any(x => x.Key == "3004"); i++, Thread.Sleep(200))
                if (i % 10 == 0) ym.AIImagesAdaptor(Items("3004_Lime"));
            Assert.Contains(GlobalClass.AiMatchImages, x => x.Key == "3004");

            // Once the source image 4 pixels wide exists, a later match must fetch it for the
            // product already recorded.
            using (var png = new Bitmap(4, 1)) png.Save(Path.Combine(_e.ImageDir, "3004.png"));
            for (var i = 0; i < 50 && Width(file) < 0; i++, Thread.Sleep(200))
                if (i % 10 == 0) ym.AIImagesAdaptor(Items("3004_Lime"));
            Assert.Equal(4, Width(file));
        }

        [Fact]
        public void EvdaRen_engine_start_without_its_executable_fails_instead_of_waiting_forever()
        {
            var dir = Path.Combine(_e.WorkDir, "no-engine");
            Directory.CreateDirectory(dir);
            var ai = new global::EvdaRen.TorriVia.AiHttp();
            // Runs in a Task so that a start that hangs fails the 20-second wait instead of
            // blocking the test run; with no executable the start must answer ErrUnknown.
            var run = System.Threading.Tasks.Task.Run(() => ai.Run("vendor", new string('k', 32), () => new global::EvdaRen.TorriVia.Model.PluSyncRequest(), dir));
            Assert.True(run.Wait(20000));
            Assert.Equal(global::EvdaRen.TorriVia.Model.ReplyCodeType.ErrUnknown, run.Result.Code);
        }

        [Fact]
        public void EvdaRen_exit_stops_the_engine_process_when_uninit_gets_an_empty_answer()
        {
            var exe = Path.Combine(_e.WorkDir, "torrivia");
            // A copy of /bin/sleep, made executable with chmod and run for 60 seconds, gives a
            // real torrivia process in the work folder; the loopback server answers every request
            // with an empty 200 body.
            File.Copy("/bin/sleep", exe, true);
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("chmod", "+x " + exe) { UseShellExecute = false }).WaitForExit();
            var engine = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(exe, "60") { UseShellExecute = false });
            try
            {
                using (var empty = new Engines.LoopbackHttp(0, (method, path, body) => (200, "application/json", new byte[0])))
                {
                    var ai = new global::EvdaRen.TorriVia.AiHttp { AiClient = new global::EvdaRen.TorriVia.Client.HttpClient("127.0.0.1", empty.Port.ToString()) };
                    ai.Exit();
                    // Exit must end the process within 5 seconds despite the empty answer; the
                    // finally kills it if not, so no process outlives the test.
                    Assert.True(engine.WaitForExit(5000));
                }
            }
            finally { if (!engine.HasExited) engine.Kill(); }
        }
    }
}
