/*
 * Provides a timer-based Delay that returns a task, completed with null once the interval passes.
 */
using System.Threading.Tasks;
using System.Timers;

namespace K.Core.Tools
{
    public static class TaskEx
    {
        /// <summary>
        /// 模拟延时触发
        /// </summary>
        /// <param name="milliseconds">延时时长(毫秒)</param>
        /// <returns>Task</returns>
        public static Task Delay(int milliseconds)
        {
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
            Timer timer = new Timer(milliseconds) { AutoReset = false }; // 只运行一次
            // The one-shot timer disposes itself in its own Elapsed handler before completing the
            // task.
            timer.Elapsed += delegate
            {
                timer.Dispose();
                tcs.SetResult(null);
            };
            timer.Start();
            return tcs.Task;
        }
    }
}
