/*
 * Appends timestamped lines to a daily UTF-8 log file in a "BanlanceLog" folder under
 * Km_BalanceParm.FileDir, with a static lock around all file work. On the first call in a process,
 * old logs are pruned: files older than LogDays are deleted, and logs from other days are
 * gzip-compressed and then removed. A day's log that reaches 100 MB is moved aside under a
 * numbered name and a new file is started.
 */
using System;
using System.IO;
using System.Security.AccessControl;

namespace veltaren
{
    public class Km_Log
    {
        #region 写日志文件
        /// <summary>
        /// Stays false until a pruning pass finishes, so an exception during pruning makes the next
        /// WriteLog try again.
        /// </summary>
        static bool CheckFlag = false;

        /// <summary>
        /// 日志存放天数
        /// </summary>
        static int LogDays
        {
            get
            {
                return 30;
            }
        }
        /// <summary>
        /// 写日志文件
        /// </summary>
        /// <param name="str">log的具体信息</param>
        /// <param name="errorMethod">错误方法名根路径Directory.GetCurrentDirectory()</param>
        /// <param name="ex">如有弹窗错误怎需传入Exception</param>
        static object objlock = new object();
        /// <summary>
        /// An empty FileDir is replaced by the current directory, and that value is written back
        /// into Km_BalanceParm for later calls. Each line is the timestamp, two spaces, str, then
        /// errorMethod, with the exception text on the next line if ex is given.
        /// </summary>
        public static void WriteLog(string str, string errorMethod = "", Exception ex = null)
        {
            //写文件操作
            if (Km_BalanceParm.FileDir == "")
            {
                Km_BalanceParm.FileDir = Environment.CurrentDirectory;
            }
            string filePath = Km_BalanceParm.FileDir + @"\BanlanceLog";
            lock (objlock)
            {
                DeleteFiles(filePath);
                var dir = GetDir(filePath);
                using (var fs = new FileStream(GetLogFilePath(filePath), FileMode.OpenOrCreate, FileAccess.Write))
                {
                    // OpenOrCreate starts at offset 0, so seeking to the end is what makes this an
                    // append rather than an overwrite of the start of the file.
                    fs.Seek(0, SeekOrigin.End);
                    using (StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8))
                    {
                        str = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff") + "  " + str + errorMethod;
                        if (ex != null)
                            str += Environment.NewLine + ex.ToString();
                        sw.WriteLine(str);
                        sw.Flush();
                        fs.Flush();
                    }
                }
            }
        }
        private static void DeleteFiles(string filePath)
        {
            if (CheckFlag == false)
            {
                //删除处理日志
                var dir = GetDir(filePath);
                var flist = dir.GetFiles();
                foreach (var f in flist)
                {
                    var fName = f.Name;
                    // Log names are the two-character prefix followed by a yyyyMMdd stamp, so
                    // Substring(2, 8) extracts that date, including for rotated names with a "_n"
                    // suffix. Old files are checked by creation time.
                    if (fName.StartsWith("传秤") && fName.EndsWith(".log"))
                    {
                        if (f.CreationTime < DateTime.Now.AddDays(-LogDays))
                            f.Delete();
                        else if (fName.Substring(2, 8) != DateTime.Now.ToString("yyyyMMdd"))
                        {
                            CompressFile(f.FullName);
                            f.Delete();
                        }
                    }
                    else if (fName.EndsWith(".zip"))
                    {
                        if (f.CreationTime < DateTime.Now.AddDays(-LogDays))
                            f.Delete();
                    }
                }
                CheckFlag = true;
            }
        }
        private static DirectoryInfo GetDir(string path)
        {
            var dir = new DirectoryInfo(path);
            if (!dir.Exists)
            {
                Directory.CreateDirectory(path);
                // Grants Everyone write access on a newly created folder. Only
                // PlatformNotSupportedException is ignored, and other errors reach the caller.
                try { SetPathAccessPower(path, "Everyone", "Write"); } catch (PlatformNotSupportedException) { }
                dir = new DirectoryInfo(path);
            }
            return dir;
        }
        private static string GetLogFilePath(string dir)
        {
            var fpath = Path.Combine(dir, string.Format("传秤{0}.log", DateTime.Now.ToString("yyyyMMdd")));
            var finfo = new FileInfo(fpath);
            if (!finfo.Exists)
                return finfo.FullName;
            // Size is counted in whole megabytes by integer division. A file of 100 MB or more is
            // renamed to the first unused "_n" name, and the original path is returned so that the
            // writer's OpenOrCreate starts a new empty file there.
            if ((finfo.Length / 1024 / 1024) < 100)
                return finfo.FullName;
            var index = 1;
            var finfo2 = new FileInfo(Path.Combine(dir, string.Format("传秤{0}_{1}.log", DateTime.Now.ToString("yyyyMMdd"), index)));
            while (finfo2.Exists)
            {
                index++;
                finfo2 = new FileInfo(Path.Combine(dir, string.Format("传秤{0}_{1}.log", DateTime.Now.ToString("yyyyMMdd"), index)));
            }
            finfo.MoveTo(finfo2.FullName);
            return fpath;
        }        
        private static void SetPathAccessPower(string pathname, string username, string power)
        {
            DirectoryInfo myPath = new DirectoryInfo(pathname);
            //如果这个目录是只读的，首先要去掉只读属性
             if ((myPath.Attributes & FileAttributes.ReadOnly) != 0)
            {
                myPath.Attributes = FileAttributes.Normal;
            }
            DirectorySecurity mySecurity = myPath.GetAccessControl();
            switch (power)//选择权限
            {
                case "FullControl"://权限为：完全控制   
                    mySecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.FullControl, AccessControlType.Allow));
                    myPath.SetAccessControl(mySecurity);
                    break;
                case "ReadOnly"://对于目录是：读取和执行，目录内容的列出，读取权限     
                    mySecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Read, AccessControlType.Allow));
                    myPath.SetAccessControl(mySecurity);
                    break;
                case "Write"://对于目录是：写入权限     
                    mySecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Write, AccessControlType.Allow));
                    myPath.SetAccessControl(mySecurity);
                    break;
                case "Modify"://写权限，意味着可以改变文件，就好象重写文件一样   
                    mySecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Modify, AccessControlType.Allow));
                    myPath.SetAccessControl(mySecurity);
                    break;
                default:
                    break;
            }
        }

        #region 压缩文件-只能单个压缩
        /// <summary>
        /// 压缩文件
        /// </summary>
        private static void CompressFile(string iFile, string oFile = "")
        {
            // The output keeps the input's name but uses a .zip extension, and its content is
            // GZip, not a ZIP archive.
            if (!File.Exists(iFile))
            {
                throw new FileNotFoundException("文件未找到!");
            }
            //创建文件流操作对象    
            if (oFile == "")
                oFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(iFile), System.IO.Path.GetFileNameWithoutExtension(iFile)) + ".zip";
            byte[] buffer = null;
            System.IO.FileStream fs = null;
            System.IO.FileStream zipfs = null;
            System.IO.Compression.GZipStream zipStream = null;
            try
            {
                //读取文件内容   
                fs = new System.IO.FileStream(iFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                buffer = new byte[fs.Length];
                // A single Read must fill the whole buffer, otherwise the method throws instead of
                // writing a partial archive.
                if (fs.Read(buffer, 0, buffer.Length) != buffer.Length)
                {
                    throw new ApplicationException("压缩文件异常!");
                }

                zipfs = new System.IO.FileStream(oFile, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                // leaveOpen is true, so zipStream is closed before zipfs in the finally block.
                // That writes the GZip footer into the file stream before the file is closed.
                zipStream = new System.IO.Compression.GZipStream(zipfs, System.IO.Compression.CompressionMode.Compress, true);
                zipStream.Write(buffer, 0, buffer.Length);
            }
            finally
            {
                fs?.Close();
                zipStream?.Close();
                zipfs?.Close();
            }
        }
        #endregion
        #endregion
    }
}
