using NLog;

namespace K.VideoSuperposerService
{
    /// <summary>
    /// Base of the overlay drivers (changqi): holds the box's address, port, channel code and line
    /// count, and runs the driver's steps in order.
    /// </summary>
    public abstract class VideoSuperposerClass
    {
        protected ILogger logger = LogManager.GetCurrentClassLogger();

        public string IP { get; set; }

        public uint Port { get; set; }

        public string SzcCode { get; set; }

        public uint Line { get; set; } = 1;

        protected VideoSuperposerClass()
        {
        }

        /// <summary>Connects to the box and sets its line count; false when it can't connect.</summary>
        public bool Start()
        {
            if (!Connect())
                return false;
            SetLine();
            return true;
        }

        public bool Write(string txt)
        {
            return SetWord(txt);
        }

        public void ClearWord()
        {
            Clear();
        }

        public void Stop()
        {
            Exit();
        }

        protected abstract bool Connect();

        protected abstract void SetLine();

        protected abstract bool SetWord(string txt);

        protected abstract void Clear();

        protected abstract void Exit();
    }
}
