/*
 * Keeps one shared software clock. A single process-wide instance holds a DateTime that a
 * thread-pool timer moves forward by 1000 ms on each tick. Restart sets the clock from a parsed
 * string and GetDt reads it. The value advances by counting ticks, not by reading the system clock
 * again.
 */
using System;
using System.Threading;

namespace K.Core.Tools
{
    /// <summary>
    /// description:日期助手
    /// </summary>
    public class DateHelper
    {
        #region ==公有==
        /// <summary>
        /// 单例
        /// </summary>
        /// <returns></returns>
        public static DateHelper Instance()
        {
            // Double-checked lock: the outer test skips locking once the instance exists, and the
            // inner test stops two threads that both saw null from building two instances.
            if (_instance == null)
            {
                lock (instanceLock)
                {
                    if (_instance == null)
                    {
                        _instance = new DateHelper();
                    }
                }
            }
            return _instance;
        }
        /// <summary>
        /// 时间重置
        /// </summary>
        /// <param name="str">2021-11-05 12:00:00</param>
        public void Restart(string str)
        {
            Stop();
            DateTime dt = DateTime.Now;
            // Unparseable input falls back to the current local time.
            if (!DateTime.TryParse(str, out dt)) dt = DateTime.Now;
            _dt = dt;
            // A due time of 0 fires a tick at once, so a parsed 12:00:00 soon reads back as
            // 12:00:01.
            timer.Change(0, intervalTime);
        }
        /// <summary>
        /// 获得当前时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetDt()
        {
            return _dt;
        }
        #endregion
        #region ==私有==
        private static DateHelper _instance;
        private static object instanceLock = new object();
        private DateTime _dt;
        private Timer timer;
        private int intervalTime = 1000;
        private DateHelper()
        {
            timer = new Timer(
                callback: timerUp,
                state: null,
                dueTime: Timeout.Infinite,
                period: intervalTime);
            _dt = DateTime.Now;
            timer.Change(0, intervalTime);
        }

        private void timerUp(object value)
        {
            _dt = _dt.AddMilliseconds(1000d);
        }
        /// <summary>
        /// 停止
        /// </summary>
        private void Stop()
        {
            timer.Change(Timeout.Infinite, intervalTime);
        }
        #endregion

    }
}
