/*
 * Runs work on new background threads and exposes the outcome as tasks, completing or faulting
 * them through TaskCompletionSource. Delay repeats the one-shot timer approach of TaskEx.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace K.Core.Tools
{
    public class TaskExHelper
    {
        #region 无结果返回值异步方法

        /// <summary>
        /// 异步执行
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static Task Run(Action action, Action final = null)
        {
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
            // Each call starts its own thread rather than using the thread pool; IsBackground
            // means the thread will not keep the process alive.
            new Thread(() =>
            {
                try
                {
                    action();
                    tcs.SetResult(null);
                }
                catch (Exception ex)
                {
                    // A thrown exception faults the returned task instead of ending the thread.
                    tcs.SetException(ex);
                }
                finally
                {
                    // final runs after the task is already completed or faulted, so continuations
                    // awaiting it may start before final has finished.
                    final?.Invoke();
                }
            })
            { IsBackground = true }.Start();

            return tcs.Task;
        }
        #endregion

        #region 有结果返回值异步方法
        /// <summary>
        /// 异步执行
        /// </summary>
        /// <param name="function"></param>
        /// <returns></returns>
        public static Task<TResult> Run<TResult>(Func<TResult> function)
        {
            TaskCompletionSource<TResult> tcs = new TaskCompletionSource<TResult>();
            new Thread(() =>
            {
                try
                {
                    // The function's return value becomes the task result; this overload has no
                    // final callback.
                    tcs.SetResult(function());
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            })
            { IsBackground = true }.Start();
            return tcs.Task;
        }
        #endregion

        #region 延迟触发

        /// <summary>
        /// 模拟延时触发
        /// </summary>
        /// <param name="milliseconds">延时时长(毫秒)</param>
        /// <returns>Task</returns>
        public static Task Delay(int milliseconds)
        {
            // Completes with null after the interval; the timer disposes itself when it fires.
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
            System.Timers.Timer timer = new System.Timers.Timer(milliseconds) { AutoReset = false }; // 只运行一次
            timer.Elapsed += delegate
            {
                timer.Dispose();
                tcs.SetResult(null);
            };
            timer.Start();
            return tcs.Task;
        }
        #endregion
        
    }
}
