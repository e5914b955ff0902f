/*
 * Applies a zip upgrade package to the application directory and can undo it. The zip is extracted
 * beside itself into temp\kpos\. Each package file is then compared with the local file at the
 * same relative path, first by size and then by MD5. Changed and new files are queued for copying,
 * and the local files being replaced are also queued for backup. StartBackup copies those local
 * files into backup\ under the base directory, StartUpgradeFile copies the queued package files
 * over the application, and Rollback copies the backup back before cleaning up. The steps share
 * paths and queues through fields, so extraction has to run before comparison, and comparison
 * before backup and upgrade. Progress and failures are reported through OnProgessChanged as
 * ProgressMsg values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace K.Updater
{
    public class UpgradeTool
    {
        private string _UpdateFilePath;//升级文件路径，带文件名.zip
        /// <summary>
        /// Folder that holds the zip, set by UnZipUpgrade. Extraction goes into its temp subfolder,
        /// and Clear and FailClear delete this whole folder.
        /// </summary>
        private string _UpdateDirPath;
        private string _ZipTempFileFolder;//解压后的文件升级文件包路径，带文件名路径
        private List<string> _AllUpgradeFileList;
        /// <summary>
        /// StartProgress and EndProgress bound this tool's share of an overall progress range.
        /// LocalFileCompareUpgradeFile splits that share in half for its two passes.
        /// </summary>
        public double StartProgress = 0.00;
        /// <summary>
        /// Receives each progress and failure message synchronously from the step that is running.
        /// It may be left null.
        /// </summary>
        public Action<ProgressMsg> OnProgessChanged;
        /// <summary>
        /// 不备份的文件,K.Update.exe文件跟云POS主目录
        /// </summary>
        List<string> NoBackUpFiles = new List<string>();
        /// <summary>
        /// 排除的升级文件
        /// </summary>
        List<string> ExcludeUpgradeFiles = new List<string>();
        /// <summary>
        /// Ends with a separator, so replacing the base directory inside a path maps the path into
        /// the backup. With base C:\App\, C:\App\sub\a.dll becomes C:\App\backup\sub\a.dll.
        /// </summary>
        private string backupFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "backup\\");//备份路径
        private string backupBakFilePath = "";
        /// <summary>
        /// Filled by AddUpgradAndBackFiles with local paths under the base directory. Only files
        /// that a package file will replace are added.
        /// </summary>
        private List<string> _NeedBackupFiles = new List<string>();//需要备份的文件
        /// <summary>
        /// Holds package paths under _ZipTempFileFolder, covering both changed files and files new
        /// to the install.
        /// </summary>
        private List<string> _NeedUpgradeFiles = new List<string>();//需要升级的文件
        private List<string> _LocalNoExistDirs = new List<string>();
        public double EndProgress = 1.00;
        public UpgradeTool(string updateFilePath)
        {
            _UpdateFilePath = updateFilePath;
            // For base C:\Pos\App\, GetParent drops the trailing separator and returns C:\Pos\App.
            // Its Parent is C:\Pos, so the previous backup is kept at C:\Pos\cloudposbackupbak,
            // outside the application folder.
            var tmpSourceFilePath = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory)?.Parent?.FullName;
            backupBakFilePath = Path.Combine(tmpSourceFilePath, "cloudposbackupbak");
            Init();
        }

        public void KillOtherExe()
        {
            // Names are given without the .exe extension and are handed one by one to
            // Tool.KillExe.
            var exeNames = new string[] { "K.WindowShell", "possrv.win32", "CloudPOSP", "CloudPOSC", "CloudPOSD", "PrintService", "CashBoxService", "CustomerDisplayService", "km_readcard" };

            foreach (var exeName in exeNames)
            {
                Tool.KillExe(exeName);
            }
        }
        /// <summary>
        /// 检测升级包文件是否存在
        /// </summary>
        /// <returns></returns>
        public bool CheckUpgradeFile()
        {
            var reValue = true;
            // Returns false for a null or empty path, or for a file that does not exist when this
            // is called.
            if (string.IsNullOrEmpty(_UpdateFilePath) || !File.Exists(_UpdateFilePath))
            {
                reValue = false;
            }
            return reValue;
        }

        /// <summary>
        /// 解压程序包
        /// </summary>
        /// <returns></returns>
        public bool UnZipUpgrade()
        {
            var fi = new FileInfo(_UpdateFilePath);
            _UpdateDirPath = fi.Directory.FullName;
            var kz = new KmZip();
            // For D:\Up\pkg.zip the destination is D:\Up\temp. The package root is then expected
            // at D:\Up\temp\kpos\.
            var des = _UpdateDirPath + "\\temp";  //解压目的地
            // On failure _ZipTempFileFolder stays unset, and LocalFileCompareUpgradeFile then
            // returns false without comparing anything.
            if (!kz.UnZip(_UpdateFilePath, des, ""))
            {
                return false;
            }
            // The trailing separator matters: later code strips this folder as a prefix and
            // appends file names directly to it.
            _ZipTempFileFolder = Path.Combine(des, "kpos\\");
            return true;
        }

        /// <summary>
        /// 获取需要升级的文件
        /// </summary>
        /// <returns></returns>
        public bool LocalFileCompareUpgradeFile()
        {
            // The queues are only appended to, never cleared, so running this twice on one
            // instance queues every file twice.
            try
            {
                var reValue = new ProgressMsg();
                reValue.Success = true;
                // Requires a successful UnZipUpgrade and an extracted folder that still exists.
                if (string.IsNullOrEmpty(_ZipTempFileFolder) || !Directory.Exists(_ZipTempFileFolder))
                {
                    return false;
                }
                var localPath = AppDomain.CurrentDomain.BaseDirectory;
                //1.检查主目录下的文件
                string[] upLoadFiles = Directory.GetFiles(_ZipTempFileFolder);
                string[] localFiles = Directory.GetFiles(localPath);
                // Both version checks read files under _ZipTempFileFolder, so they must run after
                // the guard above. A false union-tool result drops the top-level
                // km_unionpay_com.dll and the uniondll folder. A false IC-tool result drops only
                // the icservice folder.
                var isNeedUnionToolUpgrade = NeedUnionToolUpgrade();
                if (!isNeedUnionToolUpgrade)
                {
                    // The key is the full path exactly as Directory.GetFiles returns it, which is
                    // what the exact string check in AddUpgradAndBackFiles looks for.
                    ExcludeUpgradeFiles.Add(_ZipTempFileFolder + "km_unionpay_com.dll");
                }
                var isNeedICToolUpgrade = NeedICToolUpgrade();
                // Halves the range. With StartProgress 0 and EndProgress 1, tmp is 0.5, so the
                // root-file pass gets 0 to 0.5 and the subfolder pass gets 0.5 to 1.
                var tmp = (EndProgress - StartProgress) / 2;
                EndProgress = StartProgress + tmp;
                // First pass: files directly in the package root against files directly in the
                // base directory.
                AddUpgradAndBackFiles(upLoadFiles, localFiles);
                StartProgress = EndProgress;
                EndProgress = StartProgress + tmp;

                //2.检查子目录的文件包
                string[] upLoaddirs = Directory.GetDirectories(_ZipTempFileFolder);
                // Only subfolders present in the package are examined. Local folders that the
                // package lacks are left untouched.
                string[] localdirs = Directory.GetDirectories(localPath);

                var virtualLocalDirs = new List<string>();
                var localTwinDirs = new List<string>();
                // Reset on each call. It records package folders that have no local counterpart.
                _LocalNoExistDirs = new List<string>();
                foreach (var upLoaddir in upLoaddirs)
                {
                    var isExist = false;
                    // Takes the last path segment, so ...\temp\kpos\ICService gives ICService.
                    var dirName = upLoaddir.Replace("/", "\\").Substring(upLoaddir.LastIndexOf("\\") + 1);
                    if (!isNeedUnionToolUpgrade)
                    {
                        if (dirName.ToLower() == "uniondll")
                        {
                            continue;
                        }
                    }
                    if (!isNeedICToolUpgrade)
                    {
                        if (dirName.ToLower() == "icservice")
                        {
                            continue;
                        }
                    }
                    foreach (var localdir in localdirs)
                    {
                        var dirName2 = localdir.Replace("/", "\\").Substring(localdir.LastIndexOf("\\") + 1);
                        // Folder names match case-insensitively. A matched package folder goes to
                        // virtualLocalDirs and its local twin to localTwinDirs.
                        if (string.Compare(dirName, dirName2, true) == 0)
                        {
                            isExist = true;
                            virtualLocalDirs.Add(upLoaddir);
                            localTwinDirs.Add(localdir);
                            break;
                        }
                    }
                    if (!isExist)
                    {
                        //后面将该文件夹下的所有文件均拷贝过去
                        _LocalNoExistDirs.Add(upLoaddir);
                        virtualLocalDirs.Add(upLoaddir);
                    }
                }

                //获取升级包文件和本地目录里的文件列表，用于后面两两对比
                List<string> subUpLoadFiles = new List<string>();
                List<string> subLocalFiles = new List<string>();

                foreach (var dir in virtualLocalDirs)
                {
                    // Collects files at every depth under each folder, so nested folders are
                    // handled in the same flattened pass.
                    GetDirFiles(dir, ref subUpLoadFiles);
                }
                foreach (var dir in localTwinDirs)
                {
                    GetDirFiles(dir, ref subLocalFiles);
                }
                // In this pass files from all subfolders are flattened. A package file pairs only
                // with the local file at the same path relative to its root.
                AddUpgradAndBackFiles(subUpLoadFiles.ToArray(), subLocalFiles.ToArray());
            }
            catch (Exception ex)
            {
                // Any I/O error ends the comparison with false. Entries already added to the
                // queues stay there.
                Share.WriteLog("本地文件与升级包文件对比失败", nameof(LocalFileCompareUpgradeFile), ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 备份文件
        /// </summary>
        /// <returns></returns>
        public bool StartBackup()
        {
            int n = 0;
            try
            {
                // A null or empty queue counts as success with nothing copied.
                if (_NeedBackupFiles != null && _NeedBackupFiles.Count > 0)
                {
                    Share.WriteInfoLog("备份原文件", $"备份原文件开始记录日志，总数量：{_NeedBackupFiles.Count}");
                    // The whole queue is logged before any copy, so the log shows the intended set
                    // even if copying stops early.
                    for (var i = 0; i < _NeedBackupFiles.Count; i++)
                    {
                        Share.WriteInfoLog($"序号{i + 1}：备份原文件-记录日志", "备份文件：" + _NeedBackupFiles[i]);
                    }

                    for (var i = 0; i < _NeedBackupFiles.Count; i++)
                    {
                        var item = _NeedBackupFiles[i];
                        if (!string.IsNullOrEmpty(item))
                        {
                            // Keeps the 1-based position of the current file, so the failure log
                            // shows where copying stopped.
                            n = i + 1;
                            var fileName = item.Substring(item.LastIndexOf("\\") + 1);
                            // Matched by exact, case-sensitive file name. Skipped files report no
                            // progress.
                            if (NoBackUpFiles.Contains(fileName))
                            {
                                Share.WriteInfoLog($"序号{n}:排除不需要备份文件", "当前排除的文件：" + item);
                                continue;
                            }
                            string backupFileNamePath = item.Replace(AppDomain.CurrentDomain.BaseDirectory, backupFilePath);
                            Tool.CreateFileFolder(backupFileNamePath);
                            // Overwrites any earlier backup copy of the same file.
                            File.Copy(item, backupFileNamePath, true);
                            Share.WriteInfoLog($"序号{n}:File.Copy-备份", "当前备份的文件：" + item + "，备份路径：" + backupFileNamePath);
                            var msg = new ProgressMsg();
                            msg.Success = true;
                            msg.Msg = "正在备份文件：" + fileName;
                            // Per counts the position in the whole queue, skipped entries
                            // included, so the 3rd of 4 gives 0.75.
                            msg.Per = ((i + 1) / (_NeedBackupFiles.Count * 1.000));
                            OnProgessChanged?.Invoke(msg);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The first failing copy stops the backup. Files already copied stay in the backup
                // folder, where Rollback can restore them.
                Share.WriteLog($"备份文件失败，序号：{n}", nameof(StartBackup), ex);
                var msg = new ProgressMsg();
                msg.Success = false;
                msg.Msg = "备份文件失败：" + ex.Message;
                OnProgessChanged?.Invoke(msg);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 开始升级文件
        /// </summary>
        /// <param name="errMsg">错误消息</param>
        /// <returns></returns>
        public bool StartUpgradeFile(ref string errMsg)
        {
            // Remembers the last package file attempted, so the access-denied tip can name it.
            var srcFile = "";
            try
            {
                if (_NeedUpgradeFiles != null && _NeedUpgradeFiles.Count > 0)
                {
                    Share.WriteInfoLog("升级文件", $"升级文件开始记录日志，总数量：{_NeedUpgradeFiles.Count}");
                    for (var i = 0; i < _NeedUpgradeFiles.Count; i++)
                    {
                        Share.WriteInfoLog($"序号{i + 1}：需要升级文件-记录日志", "升级文件：" + _NeedUpgradeFiles[i]);
                    }

                    for (var i = 0; i < _NeedUpgradeFiles.Count; i++)
                    {
                        var item = _NeedUpgradeFiles[i];
                        if (!string.IsNullOrEmpty(item))
                        {
                            var fileName = item.Substring(item.LastIndexOf("\\") + 1);
                            srcFile = item;
                            // The same name list as the backup uses, so package copies of these
                            // files are not written over the installed ones.
                            if (NoBackUpFiles.Contains(fileName))
                            {
                                continue;
                            }
                            // Maps the package path to the install path. With BaseDirectory
                            // C:\App\, D:\Up\temp\kpos\ICService\x.exe becomes
                            // C:\App\ICService\x.exe.
                            string tagetFileNamePath = item.Replace(_ZipTempFileFolder, AppDomain.CurrentDomain.BaseDirectory);
                            Tool.CreateFileFolder(tagetFileNamePath);
                            File.Copy(item, tagetFileNamePath, true);
                            Share.WriteInfoLog($"序号{i + 1}：File.Copy-升级", "当前升级的文件：" + item + "，被覆盖的文件：" + tagetFileNamePath);
                            var msg = new ProgressMsg();
                            msg.Success = true;
                            msg.Msg = "正在升级文件：" + fileName;
                            msg.Per = ((i + 1) / (_NeedUpgradeFiles.Count * 1.000));
                            OnProgessChanged?.Invoke(msg);
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("升级文件失败", nameof(StartUpgradeFile), ex);
                var msg = new ProgressMsg();
                msg.Success = false;
                msg.Msg = "失败原因：" + ex.Message;
                // Access-denied is recognised either by exception type or by the localized message
                // text. Only in that case are NeedTips and TipsMsg filled.
                if (ex.Message.Contains("访问被拒绝") || ex is UnauthorizedAccessException)
                {

                    msg.NeedTips = true;
                    msg.TipsMsg = "原因：替换文件失败，文件名：" + srcFile;
                }
                // errMsg is written only on failure. On success it keeps the caller's value.
                errMsg = msg.Msg;
                OnProgessChanged?.Invoke(msg);
            }
            return false;
        }

        /// <summary>
        /// 清除备份文件和解压文件
        /// </summary>
        public void Clear()
        {
            try
            {
                //删除云收银主目录的backup文件
                try
                {
                    Share.WriteInfoLog(nameof(Clear), "开始删除备份文件");
                    var sw = new System.Diagnostics.Stopwatch();
                    sw.Start();
                    // Keeps exactly one earlier backup. The older copy is removed, then the
                    // current backup folder is moved out of the application directory into its
                    // place.
                    if (Directory.Exists(backupBakFilePath))
                    {
                        Directory.Delete(backupBakFilePath, true);
                    }
                    DirectoryInfo dr = new DirectoryInfo(backupFilePath);
                    dr.MoveTo(backupBakFilePath);
                    sw.Stop();
                    Share.WriteInfoLog(nameof(Clear), $"删除备份文件耗时:{sw.ElapsedMilliseconds}");
                    Share.WriteInfoLog(nameof(Clear), "删除备份文件成功，备份文件路径:" + backupBakFilePath);
                }
                catch (Exception ex)
                {
                    Share.WriteLog("删除备份文件失败", nameof(Clear), ex);
                    // Reached when the move fails, for example because no backup folder was ever
                    // created. The backup folder is then deleted outright instead.
                    if (Directory.Exists(backupFilePath))
                    {
                        DeleDir(backupFilePath);
                    }
                    Share.WriteInfoLog(nameof(Clear), "删除文件成功");
                }

                //删除解压的文件
                DeleDir(_UpdateDirPath);
                Share.WriteInfoLog(nameof(DeleDir), "删除临时文件夹完成");
            }
            catch (Exception ex)
            {
                Share.WriteLog("清理文件失败,文件路径：" + _UpdateDirPath, nameof(Clear), ex);
            }
        }
        public void DeleDir(string dirPath)
        {
            if (!Directory.Exists(dirPath))
            {
                Share.WriteLog("清理文件失败,文件路径：" + dirPath, nameof(DeleDir), null);
                return;
            }
            // cmd is used only for a path that has a parent, so a drive root is never passed to
            // rmdir. The path must also contain no double quote or percent sign, since those would
            // break out of the quoted argument or be expanded by cmd.
            if (Directory.GetParent(dirPath) != null && dirPath.IndexOfAny(new[] { '"', '%' }) < 0)
            {
                // 执行删除文件夹的命令
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    Arguments = $"/C rmdir /s /q \"{dirPath}\"",
                    WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                    CreateNoWindow = true,
                    FileName = "cmd.exe"
                });
            }
            // Process.Start does not wait for cmd to finish, so the folder can still exist here.
            // Directory.Delete then removes it recursively and throws on failure; every call in
            // this class sits inside a try block.
            if (Directory.Exists(dirPath))
            {
                Share.WriteLog("cmd清理文件失败,文件路径：" + dirPath, "rmdir", null);
                Directory.Delete(dirPath, true);
            }

        }
        /// <summary>
        /// 失败后，清理备份文件和解压文件
        /// </summary>
        public void FailClear()
        {
            try
            {
                Share.WriteInfoLog(nameof(FailClear), "失败后，开始清理备份文件和解压文件");
                // If deleting the backup folder throws, the known backup files are removed one by
                // one, with read-only cleared first, and the folder delete is tried once more.
                try
                {
                    if (Directory.Exists(backupFilePath))
                    {
                        DeleDir(backupFilePath);
                    }
                }
                catch (Exception)
                {
                    if (_NeedBackupFiles != null && _NeedBackupFiles.Count > 0)
                    {
                        for (var i = 0; i < _NeedBackupFiles.Count; i++)
                        {
                            var item = _NeedBackupFiles[i];
                            if (!string.IsNullOrEmpty(item))
                            {
                                string backupFileNamePath = item.Replace(AppDomain.CurrentDomain.BaseDirectory, backupFilePath);
                                if (File.Exists(backupFileNamePath))
                                {
                                    // The attribute flags are tested through their string form.
                                    // Any set that includes ReadOnly is reset to Normal so that
                                    // File.Delete can remove the file.
                                    if (File.GetAttributes(backupFileNamePath).ToString().IndexOf("ReadOnly") != -1)
                                    {
                                        File.SetAttributes(backupFileNamePath, FileAttributes.Normal);
                                    }
                                    try
                                    {
                                        File.Delete(backupFileNamePath);
                                    }
                                    catch (Exception ex2)
                                    {
                                        Share.WriteLog("删除备份文件失败：" + backupFileNamePath, "File.Delete", ex2);
                                    }
                                }
                            }
                        }
                    }
                    if (Directory.Exists(backupFilePath))
                    {
                        DeleDir(backupFilePath);
                    }
                }
                //删除解压文件
                if (Directory.Exists(_UpdateDirPath + "\\temp"))
                {
                    DeleDir(_UpdateDirPath + "\\temp");
                }
                if (Directory.Exists(_UpdateDirPath))
                {
                    DeleDir(_UpdateDirPath);
                }
            }
            catch (Exception ex)
            {
                Share.WriteLog("清理文件失败", nameof(FailClear), ex);
                return;
            }
            Share.WriteInfoLog(nameof(FailClear), "清理备份文件和解压文件成功");
        }
        /// <summary>
        /// 回滚
        /// </summary>
        public void Rollback()
        {
            try
            {
                string basePath = AppDomain.CurrentDomain.BaseDirectory;
                // Must run before FailClear, which deletes the backup. Only replaced files are
                // restored. Files new to this update stay in place.
                // The backup is kept when any file could not be restored.
                if (!Directory.Exists(backupFilePath) || CopyFolder(backupFilePath, basePath, true))
                {
                    FailClear();
                }
            }
            catch (Exception ex)
            {
                Share.WriteLog("回滚失败", nameof(Rollback), ex);
            }
        }
        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="sourceFolder"></param>
        /// <param name="destFolder"></param>
        /// <returns></returns>
        private bool CopyFolder(string sourceFolder, string destFolder, bool isRoll)
        {
            // Copies every file and subfolder recursively with overwrite, skipping NoBackUpFiles
            // names at every level. A failed file is logged and marks the result false while
            // copying continues. Only an error outside the per-file copy returns false at once.
            var result = true;
            try
            {
                //如果目标路径不存在,则创建目标路径
                if (!Directory.Exists(destFolder))
                {
                    Directory.CreateDirectory(destFolder);
                }
                //直接获取文件列表
                string[] files = Directory.GetFiles(sourceFolder);
                var msg = isRoll ? "回滚" : "复制";
                foreach (string file in files)
                {
                    //得到源文件名
                    string srcFile = Path.GetFileName(file);
                    //得到复制的目标文件路径
                    string dstFile = Path.Combine(destFolder, srcFile);
                    //排除的文件
                    if (NoBackUpFiles.Contains(srcFile))
                    {
                        continue;
                    }
                    //复制文件
                    try
                    {
                        File.Copy(file, dstFile, true);//强制替换每一个文件
                        Share.WriteLog("文件" + msg + "成功,源文件路径：" + file + ",目标文件路径：" + dstFile, "File.Copy", null);
                    }
                    catch (Exception ex2)
                    {
                        Share.WriteLog("文件" + msg + "失败,源文件路径：" + file + ",目标文件路径：" + dstFile, "File.Copy", ex2);
                        result = false;
                    }
                }
                //如果有子文件夹就得到子文件夹将得到的子文件夹当成一个源文件夹递归调用自身  
                string[] folders = Directory.GetDirectories(sourceFolder);
                foreach (string folder in folders)
                {
                    //得到源文件名
                    string srcFolder = Path.GetFileName(folder);
                    //得到复制的目标文件夹路径
                    string dstFolder = Path.Combine(destFolder, srcFolder);
                    //不复制备份文件夹
                    if (folder != backupFilePath)
                    {
                        // The recursive call comes first in the && expression, so subfolders are
                        // still copied after an earlier failure.
                        result = CopyFolder(folder, dstFolder, isRoll) && result;
                    }
                }
            }
            catch (Exception ex)
            {
                Share.WriteLog("文件复制失败", nameof(CopyFolder), ex);
                return false;
            }
            return result;
        }

        /// <summary>
        /// 获取所有的文件
        /// </summary>
        /// <param name="curDir">要操作的文件夹</param>
        /// <param name="allFiles">返回所有的文件</param>
        private void GetDirFiles(string curDir, ref List<string> allFiles)
        {

            // Depth-first: files in nested folders are added before those of the current folder.
            // Order does not affect matching, which goes by relative path.
            if (Directory.GetDirectories(curDir).Length != 0) //是否存在文件目录
            {
                foreach (string subDir in Directory.GetDirectories(curDir)) //遍历当前文件
                    GetDirFiles(subDir, ref allFiles);  //递归遍历
            }
            foreach (string file in Directory.GetFiles(curDir))  //遍历当前目录下的所有文件
            {
                allFiles.Add(file);
            }
        }

        /// <summary>
        /// 添加更新文件和备份文件
        /// </summary>
        /// <param name="upFiles">升级包文件</param>
        /// <param name="localFiles">本地文件</param>
        private void AddUpgradAndBackFiles(string[] upFiles, string[] localFiles)
        {
            if (upFiles != null && upFiles.Length != 0)
            {
                // With no local files at all, every package file is queued for upgrade with
                // nothing to back up. ExcludeUpgradeFiles is not consulted and no progress is
                // reported in this case.
                if (localFiles == null || localFiles.Length == 0)
                {
                    _NeedUpgradeFiles.AddRange(upFiles);
                }
                else
                {
                    for (var i = 0; i < upFiles.Length; i++)
                    {
                        var item = upFiles[i];
                        var fileName = Path.GetFileName(item);
                        var isExist = false;
                        // Excluded files are skipped before matching and report no progress.
                        if (ExcludeUpgradeFiles.Contains(item))
                        {
                            continue;
                        }

                        foreach (var item2 in localFiles)
                        {
                            // Relative paths compare case-insensitively. Only the first local
                            // match is examined.
                            if (string.Compare(item.Substring(_ZipTempFileFolder.Length), item2.Substring(AppDomain.CurrentDomain.BaseDirectory.Length), true) == 0)
                            {
                                isExist = true;
                                // For a matched pair, a size difference, an empty MD5 from either
                                // side or differing MD5s each queue the package file for upgrade
                                // and the local file for backup. Identical size and hash queue
                                // nothing. A size difference settles the case without reading
                                // either file for a hash.
                                if (!Tool.IsFileSizeSame(item, item2))
                                {
                                    _NeedUpgradeFiles.Add(item);
                                    _NeedBackupFiles.Add(item2);
                                    break;
                                }
                                var md5 = Tool.GetMD5FromFile(item);
                                var md52 = Tool.GetMD5FromFile(item2);
                                if (string.IsNullOrEmpty(md5) || string.IsNullOrEmpty(md52))
                                {
                                    _NeedUpgradeFiles.Add(item);
                                    _NeedBackupFiles.Add(item2);
                                    break;
                                }
                                if (md5 != md52)
                                {
                                    _NeedUpgradeFiles.Add(item);
                                    _NeedBackupFiles.Add(item2);
                                    break;
                                }
                                break;
                            }
                        }
                        // No local file at the same relative path means a new file: it is queued
                        // for upgrade with nothing to back up.
                        if (!isExist)
                        {
                            _NeedUpgradeFiles.Add(item);
                        }
                        var msg = new ProgressMsg();
                        msg.Success = true;
                        msg.Msg = "正在对比文件：" + fileName;
                        // The 3rd of 4 package files reports 0.75.
                        msg.Per = ((i + 1) / (upFiles.Length * 1.000));
                        OnProgessChanged?.Invoke(msg);
                    }
                }
            }
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        private void Init()
        {
            // Replaces the field initializer's list. StartBackup, StartUpgradeFile and CopyFolder
            // each skip these names, so the files listed here are never backed up, overwritten or
            // restored.
            NoBackUpFiles = new List<string>();
            NoBackUpFiles.Add("ICSharpCode.SharpZipLib.dll");
            NoBackUpFiles.Add("K.Updater.dll");
            NoBackUpFiles.Add("K.Updater.deps");
            NoBackUpFiles.Add("K.Updater.runtimeconfig.json");
            NoBackUpFiles.Add("K.Updater.runtimeconfig.dev.json");
            NoBackUpFiles.Add("Microsoft.Expression.Drawing.dll");
            NoBackUpFiles.Add("Microsoft.Expression.Interactions.dll");
            NoBackUpFiles.Add("sys.ini");

            // Adds the running executable's name with .exe and .pdb. When the helper returns no
            // name, the default K.Updater names are used instead.
            var name = Tool.GetCurrentExeName();
            if (string.IsNullOrEmpty(name))
            {
                NoBackUpFiles.Add("K.Updater.exe");
                NoBackUpFiles.Add("K.Updater.pdb");
                return;
            }
            NoBackUpFiles.Add(name + ".exe");
            NoBackUpFiles.Add(name + ".pdb");
        }

        /// <summary>
        /// 是否更新银联接口工具-km_unionpay_com.dll
        /// </summary>
        /// <returns>km_unionpay_com.dll版本大于本地的km_unionpay_com.dll版本则返回true，否则返回false</returns>
        private bool NeedUnionToolUpgrade()
        {
            var dllName = "km_unionpay_com.dll";
            var filePath = AppDomain.CurrentDomain.BaseDirectory + "\\" + dllName;
            var updatePath = _ZipTempFileFolder + "\\" + dllName;
            // Starts at true, so a missing file on either side, an empty version string or an
            // error while reading versions all lead to upgrading.
            var isNeedUpgrade = true;
            try
            {
                Share.WriteInfoLog(nameof(NeedUnionToolUpgrade), "开始比较银联升级文件km_unionpay_com.dll");
                if (File.Exists(filePath) && File.Exists(updatePath))
                {
                    var oldFileVer = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePath);
                    var newFileVer = System.Diagnostics.FileVersionInfo.GetVersionInfo(updatePath);
                    var oldVersion = oldFileVer.FileVersion;
                    var newVersion = newFileVer.FileVersion;
                    if (!string.IsNullOrEmpty(oldVersion) && !string.IsNullOrEmpty(newVersion))
                    {
                        if (Version.TryParse(oldVersion, out Version oldVer) && Version.TryParse(newVersion, out Version newVer) &&
                            oldVer > newVer)
                        {
                            isNeedUpgrade = false;
                        }
                        if (oldVersion.Contains("99"))
                        {
                            isNeedUpgrade = false;
                        }
                    }

                    Share.WriteInfoLog(nameof(NeedUnionToolUpgrade), $"本地银联版本:{oldVersion},升级包银联版本:{newVersion},是否需要升级银联工具:{isNeedUpgrade}");
                }
            }
            catch (Exception ex)
            {
                Share.WriteLog($"银联文件比较失败", nameof(NeedUnionToolUpgrade), ex);
            }
            return isNeedUpgrade;
        }
        /// <summary>
        /// 是否更新IC卡工具-km_readcard.exe
        /// </summary>
        /// <returns>km_readcard.exe版本大于本地的km_readcard.exe版本则返回true，否则返回false</returns>
        private bool NeedICToolUpgrade()
        {
            // Same rules as NeedUnionToolUpgrade, applied to the executable in the ICService
            // subfolder.
            var dllName = "km_readcard.exe";
            var filePath = AppDomain.CurrentDomain.BaseDirectory + "\\ICService\\" + dllName;
            var updatePath = _ZipTempFileFolder + "\\ICService\\" + dllName;
            var isNeedUpgrade = true;
            try
            {
                Share.WriteInfoLog(nameof(NeedICToolUpgrade), "开始比较IC卡工具升级文件km_readcard.exe");
                if (File.Exists(filePath) && File.Exists(updatePath))
                {
                    var oldFileVer = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePath);
                    var newFileVer = System.Diagnostics.FileVersionInfo.GetVersionInfo(updatePath);
                    var oldVersion = oldFileVer.FileVersion;
                    var newVersion = newFileVer.FileVersion;
                    if (!string.IsNullOrEmpty(oldVersion) && !string.IsNullOrEmpty(newVersion))
                    {
                        if (Version.TryParse(oldVersion, out Version oldVer) && Version.TryParse(newVersion, out Version newVer) &&
                            oldVer > newVer)
                        {
                            isNeedUpgrade = false;
                        }
                        if (oldVersion.Contains("99"))
                        {
                            isNeedUpgrade = false;
                        }
                    }

                    Share.WriteInfoLog(nameof(NeedICToolUpgrade), $"本地IC卡工具版本:{oldVersion},升级包IC卡工具版本:{newVersion},是否需要升级IC卡工具:{isNeedUpgrade}");
                }
            }
            catch (Exception ex)
            {
                Share.WriteLog($"IC卡工具文件比较失败", nameof(NeedICToolUpgrade), ex);
            }
            return isNeedUpgrade;
        }
    }
    /// <summary>
    /// Carries one progress or failure report. Per is the fraction done within the current step,
    /// from (i+1)/count, so 2 of 8 gives 0.25. NeedTips and TipsMsg are set only for an
    /// access-denied failure in StartUpgradeFile.
    /// </summary>
    public class ProgressMsg
    {
        /// <summary>
        /// 成功或失败
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// 信息
        /// </summary>
        public string Msg { get; set; }
        /// <summary>
        /// 进度
        /// </summary>
        public double Per { get; set; }

        /// <summary>
        /// 是否需要提示消息
        /// </summary>
        public bool NeedTips { get; set; }

        /// <summary>
        /// 提示消息
        /// </summary>
        public string TipsMsg { get; set; }
    }
}
