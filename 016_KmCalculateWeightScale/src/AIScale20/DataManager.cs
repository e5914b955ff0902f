/*
 * Loads, saves and looks up a shared list that maps items to image paths. The list is held in
 * Km_WmAceSetting.ERPItemsPath and stored as XML at COMMONCONST.Path_ImageXML. Loading tries the
 * main file, then a temporary copy under ScaleAIFile. If both fail, the list is reset to empty and
 * the main file is backed up. Updating copies the main file to that temporary path, rewrites it
 * from the list, then checks that it parses, restoring the copy if either step fails.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Km_CalculateWeightScale.Common;

namespace Km_CalculateWeightScale.AIScale20
{
    public class DataManager
    {

        /// <summary>
        /// 加载商品和图片对照表
        /// </summary>
        public static void LoadImagePath()
        {
            // The fallback path is the same temporary copy that UpdateImagePath makes before it
            // rewrites the main file.
            if (!LoadImageXMLPath(COMMONCONST.Path_ImageXML))
            {
                string path = Path.Combine(Application.StartupPath, "ScaleAIFile", "ItemAndImagePathTmpFile.xml");

                if (File.Exists(path))
                {
                    if (!LoadImageXMLPath(path))
                    {
                        // An empty list rather than null lets later Find calls in
                        // GetImagePathByBar run and simply return null.
                        Km_WmAceSetting.ERPItemsPath = new List<ItemImaPath>();
                        BackUpFile();
                    }
                }
                else
                {
                    Km_WmAceSetting.ERPItemsPath = new List<ItemImaPath>();
                    BackUpFile();
                }

            }

        }

        private static void BackUpFile()
        {
            // The name carries the current time to the second, so each failed load keeps its own
            // copy of the unreadable file.
            string commodityErrorFilePath = Path.Combine(Application.StartupPath, "ScaleAIFile", "ItemAndImagePathErr" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml");
            //如果备份文件存在，则先删除
            FileHelper.DeleteFile(commodityErrorFilePath);
            //进行备份
            if (File.Exists(COMMONCONST.Path_ImageXML))
            {
                File.Copy(COMMONCONST.Path_ImageXML, commodityErrorFilePath, true);
            }
        }

        private static Boolean LoadImageXMLPath(String path)
        {
            try
            {
                // The list is assigned only when deserialization succeeds; on an exception the
                // previous list stays in place.
                Km_WmAceSetting.ERPItemsPath = Lib_Common.Helper.XmlSerializeHelper.ConvertXmlFileToObj<List<ItemImaPath>>(path);
                return true;
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("配图信息解析异常:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 更新称重至菜品对照表
        /// </summary>
        public static void UpdateImagePath()
        {

            string commodityImageTmpFilePath = Path.Combine(Application.StartupPath, "ScaleAIFile", "ItemAndImagePathTmpFile.xml");

            //如果临时文件存在，则先删除
            FileHelper.DeleteFile(commodityImageTmpFilePath);
            //进行备份
            if (File.Exists(COMMONCONST.Path_ImageXML))
            {
                // File.Copy is called here without overwrite, so it relies on the delete just
                // above having cleared the target.
                File.Copy(COMMONCONST.Path_ImageXML, commodityImageTmpFilePath);
            }

            //删除原文件
            FileHelper.DeleteFile(COMMONCONST.Path_ImageXML);

            //将对象转换为XML文件，保存到本地xml
            if (!ConvertImageObjToXmlFile())
            {
                //如果传输文件存在，则进行恢复
                if (File.Exists(commodityImageTmpFilePath))
                {
                    FileHelper.DeleteFile(COMMONCONST.Path_ImageXML);
                    // Overwrite is true because the failed write may have left a partial main
                    // file.
                    File.Copy(commodityImageTmpFilePath, COMMONCONST.Path_ImageXML, true);
                }
                return;
            }

            //再将XML文件转换为对象
            if (!ConvertXmlFileToImage())
            {
                //如果传输文件存在，则进行恢复
                if (File.Exists(commodityImageTmpFilePath))
                {
                    FileHelper.DeleteFile(COMMONCONST.Path_ImageXML);

                    File.Copy(commodityImageTmpFilePath, COMMONCONST.Path_ImageXML, true);

                }
                return;
            }

        }

        private static Boolean ConvertImageObjToXmlFile()
        {
            try
            {
                Lib_Common.Helper.XmlSerializeHelper.ConvertObjToXmlFile<List<ItemImaPath>>(Km_WmAceSetting.ERPItemsPath, COMMONCONST.Path_ImageXML);
                return true;
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("更新配图信息异常:" + ex.Message);
                return false;
            }
        }


        private static Boolean ConvertXmlFileToImage()
        {
            try
            {
                // The deserialized result is discarded; only whether the freshly written file
                // parses decides the return value.
                Lib_Common.Helper.XmlSerializeHelper.ConvertXmlFileToObj<List<ItemImaPath>>(COMMONCONST.Path_ImageXML);
                return true;
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("配图信息解析异常:" + ex.Message);
                return false;
            }
        }

        public static ItemImaPath GetImagePathByBar(int barCode)
        {
            // A barcode is resolved to an item number through ERPItems first. The method returns
            // null when either lookup finds nothing, and the first match when there are
            // duplicates.
            LocalItemInfo itemInfo = Km_WmAceSetting.ERPItems.Find(x => x.BAR == barCode);

            if (itemInfo == null)
            {
                return null;
            }

            return Km_WmAceSetting.ERPItemsPath.Find(x => x.Itemno == itemInfo.ItemNo);
        }
    }
}
