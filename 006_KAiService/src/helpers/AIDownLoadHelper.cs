/*
 * Downloads product pictures for AI matching in the background. DownLoadImages reads a task JSON
 * and merges each product into the shared GlobalClass.AiMatchImages list. It then fetches, through
 * CheckAndDownLoadImage and DownLoadFile, every entry that has a URL and whose local file is
 * missing or empty. A static flag makes a call return while a run is in progress, and a static
 * lock guards the merge into the shared list.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using K.AiService.dtos;
using K.Core;
using K.Core.Common;
using K.Core.Definition;
using Newtonsoft.Json;
using Imazen.WebP;

namespace K.AiService.helpers
{
    public class AiDownLoadHelper
    {
        /// <summary>
        /// Set inside the worker task and cleared by its continuation, whether the run succeeded or
        /// not.
        /// </summary>
        private static bool IsDownLoading = false;
        /// <summary>
        /// Guards changes to GlobalClass.AiMatchImages while task products are merged into it.
        /// </summary>
        private static readonly object imagesLock = new object();
        /// <summary>
        /// 遍历任务列表并下载图片
        /// </summary>
        /// <param name="path">任务文件路径</param>
        public static void DownLoadImages(string path, string matchPath, bool reAdaptor = false)
        {
            // A call made while a download is running is dropped, not queued for later.
            if (IsDownLoading)
            {
                return;
            }
            Task.Factory.StartNew(() =>
            {
                IsDownLoading = true;
                try
                {
                    if (!Directory.Exists(matchPath))
                    {
                        Directory.CreateDirectory(matchPath);
                    }  
                    // Read with the system default code page rather than UTF-8.
                    string strTask = File.ReadAllText(path, Encoding.Default);
                    AiTaskDto aiTaskDto = JsonConvert.DeserializeObject<AiTaskDto>(strTask);
                    aiTaskDto.ProductList.ForEach(x =>
                    {
                        // Each product maps to <ProductNumber>.png under matchPath; a product
                        // without a URL gets a null path.
                        var fileName = x.ProductNumber + ".png";
                        var localPath = Path.Combine(matchPath, fileName);
                        if (string.IsNullOrEmpty(x.Url))
                        {
                            localPath = null;
                        }
                        lock (imagesLock)
                        {
                            // An entry with the same product number is updated in place, so a
                            // number listed twice in the task file updates one entry instead of
                            // adding a second.
                            if (GlobalClass.AiMatchImages.Any(p => p.Key == x.ProductNumber))
                            {
                                var existing = GlobalClass.AiMatchImages.FirstOrDefault(p => p.Key == x.ProductNumber);
                                existing.Path = localPath;
                                existing.Url = x.Url;
                            }
                            else
                            {
                                GlobalClass.AiMatchImages.Add(
                                new AIMatchImage()
                                {
                                    Key = x.ProductNumber,
                                    Name = x.ProductName,
                                    Url = x.Url,
                                    Path = localPath
                                });
                            }

                            try
                            {
                                // With reAdaptor set, the cached jpg of a product under
                                // GlobalClass.AiPicPath is deleted if the product now has a URL; a
                                // failed delete is logged and the loop goes on.
                                if (reAdaptor)
                                {
                                    string imageName = Path.Combine(GlobalClass.AiPicPath, x.ProductNumber + ".jpg");
                                    if (File.Exists(imageName) && !string.IsNullOrEmpty(x.Url))
                                    {
                                        File.Delete(imageName);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.WriteLog("删除" + x.ProductNumber + ".jpg失败：", ex.Message);
                            }
                        }
                    });

                    // Walks the whole shared list, including entries from earlier task files, and
                    // skips entries without a URL.
                    foreach (var item in GlobalClass.AiMatchImages)
                    {
                        if (string.IsNullOrEmpty(item.Url))
                        {
                            continue;
                        }
                        CheckAndDownLoadImage(item.Url,item.Path);
                    }
                }
                catch (Exception ex)
                {
                    // Any error ends the run with a log entry only; images already saved stay on
                    // disk.
                    Log.WriteLog("下载AI图片异常",ex.Message);
                }
            })
            .ContinueWith((t) =>
            {
                IsDownLoading = false;
            });
        }

        /// <summary>
        /// 检查图片是否存在，下载图片
        /// </summary>
        /// <param name="url">下载地址</param>
        /// <param name="path">本地保存地址</param>
        public static void CheckAndDownLoadImage(string url,string path)
        {
            try
            {                
                // A file of zero bytes counts as missing and is downloaded again.
                if (!IsImageExist(path))
                {
                    //获取图片后缀名                    
                    try
                    {                            
                        // The format comes from the URL's extension; it is lowercased in
                        // DownLoadFile, so ".WEBP" still reaches the webp case.
                        var extension = Path.GetExtension(url);
                        DownLoadFile(extension, url, path);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog("下载图片：" + path + "，路径：" + url + " 失败", ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("获取AI图片异常",ex.Message);
            }
        }

        /// <summary>
        /// 下载文件并转换成jpg格式
        /// </summary>
        /// <param name="type">后缀</param>
        /// <param name="url">下载地址</param>
        /// <param name="path">本地保存地址</param>
        private static void DownLoadFile(string type, string url, string path)
        {
            // Jpg, png and unknown extensions are saved byte for byte. Only webp is decoded and
            // written as PNG, which matches the .png file names chosen in DownLoadImages.
            switch (type.ToLower())
            {
                case ".jpg":
                case ".png":
                    using (WebClient client = new WebClient())
                    {
                        client.DownloadFile(url, path);
                    }
                    break;
                case ".webp":
                    using (WebClient client = new WebClient())
                    {
                        byte[] data = client.DownloadData(url);
                        Bitmap bmp = new SimpleDecoder().DecodeFromBytes(data, data.Length);
                        bmp.Save(path, ImageFormat.Png);
                    }
                    break;
                default:
                    using (WebClient client = new WebClient())
                    {
                        client.DownloadFile(url, path);
                    }
                    break;
            }
        }

        /// <summary>
        /// 检查图片是否存在
        /// </summary>
        /// <param name="path">本地图片路径</param>
        /// <returns></returns>
        private static bool IsImageExist(string path)
        {
            // Returns false for a null or missing path, as File.Exists does, and also for an empty
            // file.
            bool result = false;
            if (File.Exists(path))
            {
                FileInfo fileInfo = new FileInfo(path);
                if (fileInfo.Length > 0)
                {
                    result = true;
                } 
            }

            return result;
        }

        /// <summary>
        /// Deletes every file and subfolder inside srcPath but keeps srcPath itself. The first
        /// error stops the loop and is swallowed, so some items may remain.
        /// </summary>
        public static void DelectDir(string srcPath)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(srcPath);
                FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();     //返回目录中所有文件和子目录     
                foreach (FileSystemInfo i in fileinfo)
                {
                    if (i is DirectoryInfo)            //判断是否文件夹     
                    {
                        DirectoryInfo subdir = new DirectoryInfo(i.FullName);
                        subdir.Delete(true);
                    }
                    else
                    {
                        File.Delete(i.FullName);      //删除指定文件
                    }
                }
            }
            catch (Exception)
            {
                //ignored
            }
        }
    }

}
