using K.Service;
using NLog;
using System;
using System.Configuration;

namespace K.VideoSuperposerService
{
    /// <summary>
    /// The overlay service: picks the driver named by the VideoSuperposer_Type setting ("name*class",
    /// e.g. changqi.VideoSuperposerType "畅奇*changqi") and gives it the box's VideoSuperposer_IP,
    /// VideoSuperposer_Port and VideoSuperposer_Code (keys as in K.Core ConfigKeyType).
    /// </summary>
    public class VideoSuperposerServiceImpl : IVideoSuperposerService
    {
        private readonly ILogger logger = LogManager.GetCurrentClassLogger();

        private VideoSuperposerClass superposer;

        public bool Init()
        {
            try
            {
                // A repeat Init stops the previous driver first, so only one instance talks to the
                // device.
                superposer?.Stop();
                superposer = null;
                string type = ConfigurationManager.AppSettings["VideoSuperposer_Type"];
                if (string.IsNullOrWhiteSpace(type))
                    return false;
                // Takes the text after the first '*'. With no '*', IndexOf gives -1, so the whole
                // value is used as the class name.
                string className = type.Substring(type.IndexOf('*') + 1);
                // The driver class must sit in the same assembly and namespace as
                // VideoSuperposerClass.
                Type driver = typeof(VideoSuperposerClass).Assembly.GetType(typeof(VideoSuperposerClass).Namespace + "." + className);
                if (driver == null || !typeof(VideoSuperposerClass).IsAssignableFrom(driver))
                {
                    logger.Error("叠加器类型不存在:" + type);
                    return false;
                }
                var s = (VideoSuperposerClass)Activator.CreateInstance(driver);
                s.IP = ConfigurationManager.AppSettings["VideoSuperposer_IP"];
                // An empty or invalid port leaves 0.
                uint.TryParse(ConfigurationManager.AppSettings["VideoSuperposer_Port"], out var port);
                s.Port = port;
                s.SzcCode = ConfigurationManager.AppSettings["VideoSuperposer_Code"];
                // Kept even if Start fails, so Clear and Exit still reach this instance.
                superposer = s;
                return s.Start();
            }
            catch (Exception e)
            {
                logger.Error("叠加器初始化异常:" + e.ToString());
                return false;
            }
        }

        public bool SetWord(string txt)
        {
            // Returns false when Init never produced a driver.
            return superposer != null && superposer.Write(txt);
        }

        public void Clear()
        {
            superposer?.ClearWord();
        }

        public void Exit()
        {
            superposer?.Stop();
            superposer = null;
        }
    }
}
