/*
 * Progress data that FileCopyClass posts after each copied chunk: the percentage and task id in
 * the base class, plus byte counts and the current source and target paths.
 */
using System.ComponentModel;

namespace K.Updater
{
    public class FileCopyProgressChangedEventArgs : ProgressChangedEventArgs
    {
        /// <summary>
        /// FileCopyClass computes the integer percentage from the combined size of all files being
        /// copied.
        /// </summary>
        public FileCopyProgressChangedEventArgs(int progressPercentage, object userState)
            : base(progressPercentage, userState)
        {
        }

        /// <summary>
        /// 已复制字节数
        /// </summary>
        public double BytesToCopy { get; set; }

        /// <summary>
        /// 总字节数
        /// </summary>
        public double TotalBytesToCopy { get; set; }

        /// <summary>
        /// 当前源文件名
        /// </summary>
        public string SourceFileName { get; set; }

        /// <summary>
        /// 当前目标文件名
        /// </summary>
        public string TargetFileName { get; set; }
    }
}
