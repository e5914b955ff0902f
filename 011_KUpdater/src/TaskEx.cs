/*
 * Supplies a Delay that returns a task completed by a one-shot System.Timers.Timer after the given
 * milliseconds; callers here block on it with Wait.
 */
using System.Threading.Tasks;
using System.Timers;

namespace K.Updater
{
    public static class TaskEx
    {
        public static Task Delay(int milliseconds)
        {
            var tcs = new TaskCompletionSource<object>();
            var timer = new Timer(milliseconds) { AutoReset = false };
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
