/*
 * Extracts a zip archive into a folder with SharpZipLib, optionally using a password, and streams
 * each entry to disk. UnZip returns false when the archive is missing or when any entry, or the
 * archive itself, fails. A bad entry is logged and skipped, and later entries are still extracted.
 * IsInsideFolder keeps every written path within the target folder.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace K.Updater
{
    public class KmZip
    {
        public event Action<string> ZipProgressChanged;
        /// <summary>
        /// 解压功能(解压压缩文件到指定目录)
        /// </summary>
        /// <param name="fileToUnZip">待解压的文件</param>
        /// <param name="zipedFolder">指定解压目标目录</param>
        /// <param name="password">解压密码</param>
        /// <returns>解压结果</returns>
        public bool UnZip(string fileToUnZip, string zipedFolder, string password)
        {
            bool result = true;
            FileStream fs = null;
            ZipInputStream zipStream = null;
            ZipEntry ent = null;

            // A missing archive returns false at once, without logging or creating the target
            // folder.
            if (!File.Exists(fileToUnZip))
                return false;

            try
            {
                if (!Directory.Exists(zipedFolder))
                    Directory.CreateDirectory(zipedFolder);

                zipStream = new ZipInputStream(File.OpenRead(fileToUnZip.Trim()));
                if (!string.IsNullOrEmpty(password))
                {
                    zipStream.Password = password;
                }
                while ((ent = zipStream.GetNextEntry()) != null)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(ent.Name))
                        {
                            string fileName = Path.Combine(zipedFolder, ent.Name);
                            // Zip entry names use forward slashes; converting them lets the
                            // EndsWith and LastIndexOf checks below work on backslashes.
                            fileName = fileName.Replace('/', '\\');
                            // An entry such as ../x.dll resolves outside the folder and throws;
                            // the throw is caught per entry, so extraction moves on to the next
                            // entry and the result becomes false.
                            if (!IsInsideFolder(zipedFolder, fileName))
                            {
                                throw new InvalidDataException("压缩包条目路径超出解压目录: " + ent.Name);
                            }
                            // A name ending in a separator is a directory entry, so only the
                            // folder is created and no file is written.
                            if (fileName.EndsWith("\\"))
                            {
                                Directory.CreateDirectory(fileName);
                                continue;
                            }

                            // Parent folders are created on demand because an archive may list
                            // files before their directory entries, or without them.
                            string path = fileName.Substring(0, fileName.LastIndexOf("\\"));
                            if (!Directory.Exists(path))
                            {
                                Directory.CreateDirectory(path);
                            }

                            // Copies the current entry in 2048-byte blocks; Read returns 0 at the
                            // end of this entry, not at the end of the archive.
                            using (fs = File.Create(fileName))
                            {
                                int size = 2048;
                                byte[] data = new byte[size];
                                while (true)
                                {
                                    size = zipStream.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        fs.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        Share.WriteLog("KmZip-文件解压", "UnZip", exc);
                        // A failure in one entry does not stop the loop, whereas a failure opening
                        // the archive or moving to the next entry reaches the outer catch and ends
                        // extraction.
                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Share.WriteLog("KmZip", "UnZip", ex);
                result = false;
            }
            finally
            {
                // fs was already disposed by its using block, and closing a disposed FileStream
                // again has no effect.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
                if (zipStream != null)
                {
                    zipStream.Close();
                    zipStream.Dispose();
                }

                if (ent != null)
                {
                    ent = null;
                }
                GC.Collect();
                GC.Collect(1);
            }
            return result;
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
