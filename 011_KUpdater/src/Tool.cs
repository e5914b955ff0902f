/*
 * Groups static helpers used by the updater: reading the running executable's name, sizing an
 * element to the primary screen's aspect ratio, killing processes, comparing files by size or
 * hash, and creating the folders above a file path. Most of them catch exceptions, log them
 * through Share.WriteLog and return an empty or default result instead of throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;

namespace K.Updater
{
    public static class Tool
    {
        /// <summary>
        /// 获取当前执行的exe名称
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentExeName()
        {
            string currentExeName = "";
            try
            {
                // Returns the main module's file name without extension, e.g. KUpdater for
                // KUpdater.exe, or the empty string on failure. Success is also logged through
                // WriteLog.
                var processModule = Process.GetCurrentProcess().MainModule;
                currentExeName = Path.GetFileNameWithoutExtension(processModule.FileName);
                Share.WriteLog("当前执行程序名称：" + currentExeName, "GetCurrentExeName", null);
            }
            catch (Exception ex)
            {
                Share.WriteLog("获取当前执行程序名称错误", "GetCurrentExeName", ex);
            }
            return currentExeName;
        }

        //自动适应屏幕
        public static void AutoSize(DependencyObject obj)
        {
            if (obj is FrameworkElement)
            {
                FrameworkElement element = obj as FrameworkElement;
                // Only three aspect ratios resize the element, always to a height of 1080.
                // 1920x1080 gives about 1.778 and takes the first branch, a 4:3 screen gives about
                // 1.333 and takes the second, and only a ratio of exactly 1.6, e.g. 1920x1200,
                // takes the third. Any other ratio, e.g. 1280x1024 at 1.25, leaves the size
                // unchanged.
                double screenWidth = SystemParameters.PrimaryScreenWidth;
                double screenHeight = SystemParameters.PrimaryScreenHeight;
                double ratio = screenWidth / screenHeight;
                //1.77 1920*1080
                if (ratio > 1.77 && ratio < 1.79)
                {
                    element.Width = 1920;
                    element.Height = 1080;
                }
                //1.33 1440*1080
                else if (ratio > 1.33 && ratio < 1.35)
                {
                    element.Width = 1440;
                    element.Height = 1080;
                }
                //1.6 1728*1080
                else if (ratio == 1.6)
                {
                    element.Width = 1728;
                    element.Height = 1080;
                }
            }
        }

        /// <summary>
        /// 结束进程
        /// </summary>
        /// <param name="exeName">"POS"</param>
        public static void KillExe(string exeName)
        {
            try
            {
                // Kills every process with the given name. The first failing Kill ends the loop
                // and is logged, so later matches are left running.
                System.Diagnostics.Process[] processes = Process.GetProcessesByName(exeName);

                if (processes != null && processes.Length > 0)
                {
                    foreach (System.Diagnostics.Process p in processes)
                    {
                        p.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                Share.WriteLog("结束" + exeName + "进程失败", "KillExe", ex);
            }
        }

        /// <summary>
        /// 判断文件大小是否一致
        /// </summary>
        /// <param name="file1"></param>
        /// <param name="file2"></param>
        /// <returns></returns>
        public static bool IsFileSizeSame(string file1, string file2)
        {
            FileInfo fi1 = new FileInfo(file1);
            FileInfo fi2 = new FileInfo(file2);
            // FileInfo.Length throws if either file is missing, and that exception is not caught
            // here.
            return fi1.Length == fi2.Length;
        }

        /// <summary>
        /// Create the md5 string from the file which user choose.
        /// </summary>
        /// <param name="file">file name with full path</param>
        /// <returns>md5 string</returns>
        public static string GetMD5FromFile(string file)
        {
            try
            {
                // Returns the 16-byte MD5 digest as 32 lowercase hex characters, or the empty
                // string after logging any failure.
                FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read);
                MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider();
                byte[] originalMd5Bytes = md5CSP.ComputeHash(fs);
                fs.Close();

                StringBuilder originalMd5String = new StringBuilder();
                //新文件密钥计算
                for (int i = 0; i < originalMd5Bytes.Length; i++)
                {
                    originalMd5String.Append(originalMd5Bytes[i].ToString("x2"));
                }

                return originalMd5String.ToString();
            }
            catch (Exception ex)
            {
                Share.WriteLog("获取文件md5失败", "GetMD5FromFile", ex);
            }
            return "";
        }

        /// <summary>
        /// 获取文件Hash值
        /// </summary>
        /// <param name="file">文件名</param>
        /// <returns></returns>
        public static string GetFileHashFromFile(string file)
        {
            try
            {
                string hash = String.Empty;
                // Uses whatever algorithm HashAlgorithm.Create() returns by default. BitConverter
                // formats the result as uppercase hex pairs separated by hyphens, so this output
                // is not comparable with GetMD5FromFile.
                using (HashAlgorithm has = HashAlgorithm.Create())
                {
                    using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                    {

                        hash = BitConverter.ToString(has.ComputeHash(fs));
                    }

                    return hash;
                }
            }
            catch (Exception ex)
            {
                Share.WriteLog("获取文件hash值失败", "GetFileHashFromFile", ex);
            }
            return "";
        }


        /// <summary>
        /// 创建文件对应的文件目录
        /// </summary>
        /// <param name="fileFullPath"></param>
        public static void CreateFileFolder(string fileFullPath)
        {
            try
            {
                // Splits the folder part at backslashes and creates each prefix in turn, e.g.
                // C:\a\b\f.txt creates C:\a and then C:\a\b. A folder part with a single segment
                // creates nothing.
                string[] strs = Path.GetDirectoryName(fileFullPath).Split('\\');
                if (strs.Length > 1)
                {
                    string creatFolder = strs[0];
                    for (int i = 1; i < strs.Length; i++)
                    {
                        creatFolder = creatFolder + "\\" + strs[i];
                        if (!Directory.Exists(creatFolder))
                        {
                            Directory.CreateDirectory(creatFolder);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Share.WriteLog("创建文件路径目录:" + fileFullPath + "失败", "CreateFileFolder", ex);
            }
        }
    }
}
