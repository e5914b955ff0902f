/*
 * Copies an unpacked update from a source folder into the application's base directory. Copy does
 * this synchronously and for top-level files only. CopyAsync does it on a thread-pool thread and
 * raises progress events. CopyAsync registers an AsyncOperation for each task id in
 * userStateToLifetime. FileCopyWorker then collects files with GetDir, copies them in chunks, and
 * posts progress and completion through that operation, so handlers run on the caller's
 * synchronization context. CancelAsync removes the task id, and both the worker and
 * CompletionMethod read a missing entry as cancellation.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Threading;

namespace K.Updater
{
    public class FileCopyClass
    {
        /// <summary>
        /// Shared id for the overloads that take no task id, so only one such copy can run at a
        /// time; a second CopyAsync() before completion throws.
        /// </summary>
        object defaultTaskId = new object();
        /// <summary>
        /// Chunk size in bytes for each read and write, 64 KB by default.
        /// </summary>
        int writeFileLength = 65536;
        string SourcePath = string.Empty;
        /// <summary>
        /// Maps each running task id to its AsyncOperation; a missing entry means the task was
        /// cancelled or has finished. Additions and removals are made under SyncRoot.
        /// </summary>
        HybridDictionary userStateToLifetime = new HybridDictionary();
        SendOrPostCallback onProgressReportDelegate;
        SendOrPostCallback onCompletedDelegate;

        /// <summary>
        /// File and directory names that GetDir leaves out, matched against the bare name by exact,
        /// case-sensitive comparison.
        /// </summary>
        List<string> noCopyFiles = new List<string>();

        public FileCopyClass()
        {
            // InitializeDelegates is virtual and is called here, so an override runs before any
            // derived constructor body.
            InitializeDelegates();
            this.noCopyFiles.Add("ICSharpCode.SharpZipLib.dll");
            this.noCopyFiles.Add("K.Updater.dll");
            this.noCopyFiles.Add("K.Updater.deps");
            this.noCopyFiles.Add("K.Updater.runtimeconfig.json");
            this.noCopyFiles.Add("K.Updater.runtimeconfig.dev.json");
            this.noCopyFiles.Add("Microsoft.Expression.Drawing.dll");
            this.noCopyFiles.Add("sys.ini");

            // The running executable's own .exe and .pdb are excluded under its current name; an
            // empty name falls back to the K.Updater names.
            string exeName = Tool.GetCurrentExeName();
            if (string.IsNullOrEmpty(exeName))
            {
                this.noCopyFiles.Add("K.Updater.exe");
                this.noCopyFiles.Add("K.Updater.pdb");
            }
            else
            {
                this.noCopyFiles.Add(exeName + ".exe");
                this.noCopyFiles.Add(exeName + ".pdb");
            }
        }


        public event EventHandler<FileCopyProgressChangedEventArgs> FileCopyProgressChanged;

        public event EventHandler<FileCopyCompletedEventArgs> FileCopyCompleted;

        public event EventHandler<FileCopyErrorEventArgs> FileCopyError;

        /// <summary>
        /// 用于执行异步复制操作的委托。
        /// </summary>
        /// <param name="sourcePath">复制路径</param>
        /// <param name="asyncOp">异步操作</param>
        delegate void WorkerEventHandler(string sourcePath, AsyncOperation asyncOp);


        #region 公共方法

        /// <summary>
        /// 设置默认写入字节长度，默认64kb.
        /// </summary>
        public int WriteFileLength
        {
            // The worker allocates its buffer from this value when it starts but keeps passing the
            // field as the read count, so set it before CopyAsync rather than during a copy.
            set { this.writeFileLength = value; }
        }


        /// <summary>
        /// 获取复制路径下的源文件与目标文件
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="sourceFiles"></param>
        /// <param name="targetFiles"></param>
        void GetFiles(string sourcePath, out string[] sourceFiles, out string[] targetFiles)
        {
            // Only top-level files are listed here: subfolders are not walked and noCopyFiles is
            // not applied.
            string[] files = Directory.GetFiles(sourcePath);
            sourceFiles = new string[files.Length];
            targetFiles = new string[files.Length];

            string targetPath = AppDomain.CurrentDomain.BaseDirectory;
            Share.WriteLog("CopyAsync", string.Format("升级复制地址({0})", targetPath),null);
            for (int i = 0; i < targetFiles.Length; i++)
            {
                string fileName = Path.GetFileName(files[i]);
                sourceFiles[i] = Path.Combine(sourcePath, fileName);
                // Each target keeps just the file name under the base directory, so a source file
                // a.dll becomes BaseDirectory plus a.dll.
                targetFiles[i] = Path.Combine(targetPath, fileName);
            }
        }



        /// <summary>
        /// Recursively gathers files under filePath; sourcePath is the prefix swapped for the base
        /// directory when each target is formed, not the root of the walk.
        /// </summary>
        void GetDir(string filePath, ref List<string> sourceFiles, ref List<string> targetFiles, string sourcePath)
        {
            if (Directory.GetDirectories(filePath).Length != 0)
            {
                foreach (string s in Directory.GetDirectories(filePath))
                {
                    // FileInfo.Name on a directory path gives its last segment, so an excluded
                    // name also prunes the whole subtree below it.
                    FileInfo sf = new FileInfo(s);
                    if (!this.noCopyFiles.Contains(sf.Name))
                        GetDir(s, ref sourceFiles, ref targetFiles, sourcePath);
                }
            }

            foreach (string file in Directory.GetFiles(filePath))
            {
                string filename = Path.GetFileName(file);
                if (!this.noCopyFiles.Contains(filename))
                {
                    sourceFiles.Add(file);
                    targetFiles.Add(file.Replace(sourcePath ?? "", AppDomain.CurrentDomain.BaseDirectory));
                }
            }
        }
        /// <summary>
        /// 复制指定路径下的文件到当前目录。
        /// </summary>
        /// <param name="sourcePath"></param>
        public void Copy(string sourcePath)
        {
            string[] sourceFiles = null;
            string[] targetFiles = null;
            // Synchronous variant: blocks the caller, overwrites existing targets and raises no
            // events, so any IO exception reaches the caller.
            GetFiles(sourcePath, out sourceFiles, out targetFiles);
            for (int i = 0; i < sourceFiles.Length; i++)
            {
                if (!Directory.Exists(Path.GetDirectoryName(targetFiles[i])))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(targetFiles[i]));
                }
                File.Copy(sourceFiles[i], targetFiles[i], true);
            }
        }
        /// <summary>
        /// 异步方式复制指定路径下的文件到当前目录。
        /// </summary>
        /// <param name="sourcePath"></param>
        public void CopyAsync(string sourcePath)
        {
            this.CopyAsync(sourcePath, this.defaultTaskId);
        }
        /// <summary>
        /// 异步方式复制指定路径下的文件到当前目录。
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="taskId">标识复制任务的唯一对象</param>
        public void CopyAsync(string sourcePath, object taskId)
        {

            // CreateOperation captures the current SynchronizationContext, so later Post calls
            // reach handlers on the thread that called CopyAsync, such as the WPF UI thread.
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
            lock (userStateToLifetime.SyncRoot)
            {
                // The check and the insert happen under one lock, so two callers cannot register
                // the same id; a duplicate throws before any work is queued.
                if (userStateToLifetime.Contains(taskId))
                    throw new ArgumentException("参数taskId必须是唯一的", "taskId");

                userStateToLifetime[taskId] = asyncOp;
            }
            WorkerEventHandler workerDelegate = FileCopyWorker;
            // The worker runs on a thread-pool thread, so CopyAsync returns at once. Progress and
            // completion are posted through asyncOp.
            ThreadPool.QueueUserWorkItem(state => workerDelegate(sourcePath, asyncOp));
        }

        bool TaskCanceled(object taskId)
        {
            // True when the id has no entry, which covers both a CancelAsync call and a task that
            // CompletionMethod has already removed.
            return (this.userStateToLifetime[taskId] == null);
        }

        public void CancelAsync()
        {
            this.CancelAsync(defaultTaskId);
        }

        /// <summary>
        /// 取消挂起的异步操作
        /// </summary>
        /// <param name="taskId">标识要取消任务的唯一对象</param>
        public void CancelAsync(object taskId)
        {
            // Unknown ids are ignored. Removing the entry is the whole cancellation: the worker
            // checks it only before copying begins and when reporting completion, so a copy
            // already in progress runs on but completes with Cancelled set.
            if (this.userStateToLifetime[taskId] is AsyncOperation)
            {
                lock (userStateToLifetime.SyncRoot)
                {
                    this.userStateToLifetime.Remove(taskId);
                }
            }
        }
        #endregion

        #region 异步执行文件复制
        /// <summary>
        /// 异步文件复制
        /// </summary>
        /// <param name="sourcePath">复制的路径。</param>
        /// <param name="asyncOp">用于跟踪调用的生存期的对象。</param>
        private void FileCopyWorker(string sourcePath, AsyncOperation asyncOp)
        {
            Exception ex = null;

            FileCopyProgressChangedEventArgs progressChangedArgs = null;
            FileStream readStream = null;
            FileStream writeStream = null;
            double totalBytesSource = 0;

            List<string> sourceFiles = new List<string>();
            List<string> targetFiles = new List<string>();
            // Walks the whole source folder but strips the kpos subfolder prefix when building
            // targets, so files under sourcePath\kpos\ land relative to the base directory.
            GetDir(sourcePath, ref sourceFiles, ref targetFiles, Path.Combine(sourcePath, @"kpos\"));
            //取消时，不再执行
            if (!TaskCanceled(asyncOp.UserSuppliedState))
            {
                try
                {
                    Share.WriteLog("开始拷贝文件到当前目录", "FileCopyWorker",null);

                    //所有源文件大小
                    double bytesToCopy = GetFileLength(sourceFiles.ToArray());

                    byte[] readBuffer = new byte[writeFileLength];
                    int readedBytes = 0;
                    int offset = 0;

                    //循环复制文件
                    for (int i = 0; i < sourceFiles.Count; i++)
                    {
                        try
                        {
                            if (!Directory.Exists(Path.GetDirectoryName(targetFiles[i])))
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(targetFiles[i]));
                            }

                            // FileShare.None on both streams means a file that another process
                            // holds open fails here and goes to the catch below.
                            readStream = new FileStream(sourceFiles[i], FileMode.Open, FileAccess.Read, FileShare.None);
                            writeStream = new FileStream(targetFiles[i], FileMode.Create, FileAccess.Write, FileShare.None);
                            // offset stays 0, so each chunk fills the buffer from its start and is
                            // written from there.
                            while ((readedBytes = readStream.Read(readBuffer, offset, writeFileLength)) > 0)
                            {
                                writeStream.Write(readBuffer, offset, readedBytes);
                                totalBytesSource += readedBytes;
                                progressChangedArgs = new FileCopyProgressChangedEventArgs((int)(totalBytesSource / bytesToCopy * 100),asyncOp.UserSuppliedState);
                                progressChangedArgs.SourceFileName = sourceFiles[i];
                                progressChangedArgs.TargetFileName = targetFiles[i];
                                progressChangedArgs.TotalBytesToCopy = bytesToCopy;
                                progressChangedArgs.BytesToCopy = totalBytesSource;
                                writeStream.Flush();
                                // Progress is posted rather than raised directly, so handlers run
                                // on the captured context; the 20 ms pause after each chunk adds
                                // about 320 ms per MB at 64 KB chunks.
                                asyncOp.Post(onProgressReportDelegate, progressChangedArgs);
                                System.Threading.Thread.Sleep(20);
                            }
                        }
                        catch (Exception io)
                        {
                            Share.WriteLog("错误",string.Format("错误信息：{0}---错误堆栈{1}：",io.Message,io.StackTrace),null);
                            // Unlike progress, the error event is raised directly on the worker
                            // thread, and the break skips every remaining file.
                            OnFileCopyError(new FileCopyErrorEventArgs { Error = io });
                            break;
                        }
                        finally
                        {
                            // This also runs after the break; streams already closed in an earlier
                            // iteration are passed over by the check in DisposeStream.
                            DisposeStream(writeStream);
                            DisposeStream(readStream);
                        }
                    }
                }
                catch (Exception c)
                {
                    Share.WriteLog("错误", string.Format("错误信息：{0}---错误堆栈{1}：", c.Message, c.StackTrace), null);
                    OnFileCopyError(new FileCopyErrorEventArgs { Error = c });
                }
            }
            // The exception passed here stays null on every path, so failures reach listeners only
            // through FileCopyError, while completion is still posted.
            this.CompletionMethod(ex, TaskCanceled(asyncOp.UserSuppliedState), asyncOp);
        }

        void DisposeStream(Stream stream)
        {
            // | binds tighter than &&, so this reads as not null and (readable or writable); a
            // closed FileStream reports neither, which makes a second call harmless.
            if (stream != null && stream.CanRead | stream.CanWrite)
            {
                stream.Close();
                stream.Dispose();
            }
        }

        /// <summary>
        /// Sums FileInfo.Length over all files; a file removed after the walk throws here and lands
        /// in the worker's outer catch.
        /// </summary>
        double GetFileLength(string[] sourceFiles)
        {
            double total = 0;
            FileInfo fileInfo;
            //计算总大小
            foreach (string file in sourceFiles)
            {
                fileInfo = new FileInfo(file);
                total += fileInfo.Length;

            }
            return total;
        }

        void CopyCompleted(object operationState)
        {
            // The as cast yields null for any other argument type, and handlers then receive null.
            FileCopyCompletedEventArgs e =
                operationState as FileCopyCompletedEventArgs;

            OnFileCopyCompleted(e);
        }

        void ReportProgress(object state)
        {
            FileCopyProgressChangedEventArgs e =
                state as FileCopyProgressChangedEventArgs;
            OnProgressChanged(e);
        }

        protected void OnFileCopyCompleted(FileCopyCompletedEventArgs e)
        {
            if (FileCopyCompleted != null)
            {
                FileCopyCompleted(this, e);
            }
        }

        protected void OnProgressChanged(FileCopyProgressChangedEventArgs e)
        {
            if (FileCopyProgressChanged != null)
            {
                FileCopyProgressChanged(this, e);
            }
        }
        protected void OnFileCopyError(FileCopyErrorEventArgs e)
        {
            if (FileCopyError != null)
            {
                FileCopyError(this, e);
            }
        }

        private void CompletionMethod(Exception exception, bool canceled, AsyncOperation asyncOp)
        {
            //不处理取消的异步操作
            if (!canceled)
            {
                lock (userStateToLifetime.SyncRoot)
                {
                    userStateToLifetime.Remove(asyncOp.UserSuppliedState);

                }
            }
            FileCopyCompletedEventArgs e = new FileCopyCompletedEventArgs(exception, canceled, asyncOp.UserSuppliedState);
            // PostOperationCompleted ends the AsyncOperation, so it must be the last call on
            // asyncOp, because further posts throw.
            asyncOp.PostOperationCompleted(onCompletedDelegate, e);
        }

        /// <summary>
        /// Builds the callbacks that asyncOp posts: progress goes to ReportProgress and completion
        /// to CopyCompleted, which raise the public events.
        /// </summary>
        protected virtual void InitializeDelegates()
        {
            onProgressReportDelegate = new SendOrPostCallback(ReportProgress);
            onCompletedDelegate = new SendOrPostCallback(CopyCompleted);
        }
        #endregion
    }
}
