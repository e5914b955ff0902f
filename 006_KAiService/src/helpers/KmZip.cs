/*
 * Extracts a zip archive, which may be password-protected, into a target folder using SharpZipLib
 * and returns the paths of the files written. UnZip walks the entries with ZipInputStream and
 * turns each name into a backslash path under the folder. IsInsideFolder drops any path that
 * resolves outside the folder. Directory entries are created, and file entries are streamed out in
 * 2048-byte blocks. Errors are logged, not thrown, and the returned list holds whatever was
 * written before a failure.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;

namespace K.AiService.helpers
{
    public static class KmZip
    {
        /// <summary>
        /// 解压zip文件
        /// </summary>
        /// <param name="fileToUnZip">文件路径</param>
        /// <param name="zipedFolder">解压路径</param>
        /// <param name="password">密码</param>
        /// <returns></returns>
        public static List<string> UnZip(string fileToUnZip, string zipedFolder, string password)
        {
            //解压结果
            var rst = new List<string>();

            //解压出来的文件夹
            FileStream fileStream = null;
            // Declared outside the try so the finally block can close the stream whether the loop
            // ends normally or by an exception.
            ZipInputStream zipStream = null;
            ZipEntry entry = null;

            //如果文件不存在则退出
            if (!File.Exists(fileToUnZip)) return rst;

            try
            {
                //文件夹不存在则创建
                if (!Directory.Exists(zipedFolder)) Directory.CreateDirectory(zipedFolder);
                // Only this open trims the path. The File.Exists check above uses the untrimmed
                // name, so a path with surrounding spaces returns an empty list before reaching
                // here.
                zipStream = new ZipInputStream(File.OpenRead(fileToUnZip.Trim()));
                // A null or empty password leaves the stream reading without a password.
                if (!string.IsNullOrEmpty(password)) zipStream.Password = password;
                // GetNextEntry returns null after the last entry, which ends the loop.
                while ((entry = zipStream.GetNextEntry()) != null)
                {
                    try
                    {
                        // Entries with an empty name are skipped without a log entry.
                        if (!string.IsNullOrEmpty(entry.Name))
                        {
                            string fileName = Path.Combine(zipedFolder, entry.Name);
                            // Zip entry names use '/', so the path is converted to backslashes for
                            // the EndsWith and LastIndexOf checks below. For example, "a/b.txt"
                            // under "C:\out" becomes "C:\out\a\b.txt".
                            fileName = fileName.Replace('/', '\\');
                            //只解压到目标文件夹内
                            if (!IsInsideFolder(fileName, zipedFolder))
                            {
                                // A name such as "../x.txt" resolves outside the target folder; it
                                // is logged with the entry name and skipped, and it is not listed
                                // in the result.
                                Log.WriteLog("解压错误3", entry.Name, null);
                                continue;
                            }
                            //创建文件夹
                            if (fileName.EndsWith("\\"))
                            {
                                // Directory entries end in a slash, so "a/" becomes "C:\out\a\".
                                // The folder is created, but it is not added to the result.
                                Directory.CreateDirectory(fileName);
                                continue;
                            }

                            //如果当前文件的目录不存在则创建
                            string dirPath = fileName.Substring(0, fileName.LastIndexOf("\\"));
                            // Parent folders are created here because an archive need not list its
                            // directory entries before the files inside them.
                            if (!Directory.Exists(dirPath)) Directory.CreateDirectory(dirPath);

                            // File.Create overwrites any existing file with the same path.
                            using (fileStream = File.Create(fileName))
                            {
                                int size = 2048;
                                byte[] data = new byte[size];
                                while (true)
                                {
                                    // Read returns 0 at the end of the current entry, so this copy
                                    // stops at that entry's end and does not run into the next
                                    // entry.
                                    size = zipStream.Read(data, 0, data.Length);
                                    if (size > 0)
                                        fileStream.Write(data, 0, size);
                                    else
                                        break;
                                }
                            }
                            // The path is added only once the file is fully written.
                            rst.Add(fileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed entry is logged and left out of the result; the paths already
                        // written stay listed and the loop goes on with the next entry.
                        Log.WriteLog("解压错误2", ex.Message, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure outside an entry, such as opening the archive or reading an entry
                // header, ends the loop; the paths already written stay listed.
                Log.WriteLog("解压错误1", ex.Message, null);
            }
            finally
            {
                //关闭释放
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }

                if (zipStream != null)
                {
                    zipStream.Close();
                    zipStream.Dispose();
                }

                //销毁 zip对象
                if (entry != null)
                {
                    entry = null;
                }

                //释放GC
                GC.Collect();
                GC.Collect(1);
            }

            // Paths come back in archive order. An empty list means the file was missing, the
            // archive could not be opened, or no file entry was written.
            return rst;
        }

        private static bool IsInsideFolder(string path, string folder)
        {
            // Both sides go through GetFullPath, so ".." segments are collapsed before comparing:
            // "C:\out\..\x.txt" becomes "C:\x.txt" and fails the test.
            string root = Path.GetFullPath(folder);
            // Appending the separator stops a sibling folder that shares the prefix from matching;
            // for example, "C:\outer\x" does not pass for the root "C:\out\".
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString())) root += Path.DirectorySeparatorChar;
            // The comparison ignores case, so "C:\OUT\a.txt" counts as inside "C:\out".
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
