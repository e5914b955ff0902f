/*
 * Assigns images to the ERP items in a borderless progress dialog, doing the work on a background
 * thread. When the form is shown, a 500 ms timer starts and a worker thread runs LoadImageData.
 * The worker only writes the shared tip string and counter, and the timer tick copies tip into the
 * label through ShowTip. For each item the worker may take a local custom .jpg or else ask the AI
 * job to download one, then saves all paths through DataManager. Closing the form aborts the
 * worker.
 */
using Km_CalculateWeightScale.AIScale20.AIFactory;
using Km_CalculateWeightScale.Common;
using Lib_Common.FormCommon;
using System;
using System.IO;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.AIScale20
{
    public partial class FrmDownImage : FrmNoneBorder_zhj
    {
        System.Threading.Thread th;

        public FrmDownImage()
        {
            InitializeComponent();
            this.Shown += FrmDownImage_Shown;
            this.FormClosed += FrmDownImage_FormClosed;
        }

        private void FrmDownImage_FormClosed(object sender, FormClosedEventArgs e)
        {
            // th is still null if the form closes before Shown fires, hence the null-conditional.
            th?.Abort();
        }

        private void FrmDownImage_Shown(object sender, EventArgs e)
        {
            tc.Tick += Tc_Tick;
            // The worker never touches controls on its own; the label only catches up with tip on
            // each tick, so at most twice a second.
            tc.Interval = 500;
            tc.Start();

            th = new System.Threading.Thread(new System.Threading.ThreadStart(LoadImageData));
            // A background thread does not keep the process alive after the dialog and the
            // application close.
            th.IsBackground = true;
            th.Start();
        }

        private void Tc_Tick(object sender, EventArgs e)
        {
            ShowTip();
        }

        /// <summary>
        /// all is read once, when the form is built. cnt counts every item visited, skipped ones
        /// included, so with 40 items the tip ends at 配图进度40/40.
        /// </summary>
        int cnt = 0;
        int all = Km_WmAceSetting.ERPItemsPath.Count;
        string tip = "";
        void LoadImageData()
        {
            IAiJob job = AIScaleFactory.GetAiJob();
            tip = "配图请求发送中......";
            // A nonzero code means the batch request failed. ShowTip is called directly here
            // because the timer is stopped right after and would not show the message.
            int res = job.GetBatchMatchImages();
            if (res != 0)
            { //如果配图连接都无法成功，配图无意义了。
                tip = job.ConvertMsgByCode(res);
                ShowTip();
                tc.Stop();
                return;
            }

  

            // This is true only when no item has a nonzero MatchMode, so custom files are looked
            // up only on such a run.
            bool haveCustomed= Km_WmAceSetting.ERPItemsPath.Find(x => x.MatchMode != 0)==null;
            foreach (var _i in Km_WmAceSetting.ERPItemsPath)
            {
                cnt++;
                tip = string.Format("配图进度{0}/{1}", cnt, all);
                // Items that already have a nonzero MatchMode keep their image as it is.
                if (_i.MatchMode != 0)
                    continue;
               
                if (haveCustomed && File.Exists(Path.Combine(COMMONCONST.Path_CUSTOMDIR, _i.Itemno.Trim() + ".jpg")))
                {
                    // MatchMode 1 marks a custom image, and its path is stored relative to the
                    // application's custom folder.
                    _i.MatchMode = 1;
                    //相对路径
                    _i.ImaPath = "自定义商品图片" + "\\" + _i.Itemno.Trim() + ".jpg";
                    continue;
                }
                
                //如果商品没有图片地址就调接口获取一次
                if (string.IsNullOrEmpty(_i.ImaPath))
                {
                    string imgPath = "";
                    // On a failure code the path is left empty. Because the check above is
                    // IsNullOrEmpty, that item is tried again on the next run.
                    res = job.DownImag_new(_i.Itemno, _i.ItemName, ref imgPath);
                    if (res != 0)
                    {
                        imgPath = "";
                    }
                    _i.ImaPath = imgPath;
                    _i.MatchMode = 0;
                    // The same path is also copied to the matching ERPItems entry, found by item
                    // number.
                    LocalItemInfo item = Km_WmAceSetting.ERPItems.Find(p => p.ItemNo == _i.Itemno); //如果找不到就算了
                    if (item != null)
                    {
                        item.ImaPath = imgPath;
                    }
                }
            }
            // Paths are saved once, after the loop. The 下载结束 text makes ShowTip hide the loading
            // picture.
            DataManager.UpdateImagePath();
            tip = "下载结束......";
            ShowTip();
            tc.Stop();

        }

        /// <summary>
        /// Unlike LoadImageData, this checks the custom file for every item whatever its MatchMode,
        /// and downloads only for MatchMode 0 items with no path.
        /// </summary>
        void LoadImageDataExt()
        {
            IAiJob job = AIScaleFactory.GetAiJob();
            tip = "配图请求发送中......";
            int res = job.GetBatchMatchImages();
            if (res != 0)
            { //如果配图连接都无法成功，配图无意义了。
                tip = job.ConvertMsgByCode(res);
                ShowTip();
                tc.Stop();
                return;
            }

            foreach (var _i in Km_WmAceSetting.ERPItemsPath)
            {
                cnt++;
                tip = string.Format("配图进度{0}/{1}", cnt, all);
                //自定义优先级最高


                if (File.Exists(Path.Combine(COMMONCONST.Path_CUSTOMDIR, _i.Itemno.Trim() + ".jpg")))
                {
                    _i.MatchMode = 1;
                    //相对路径
                    _i.ImaPath = "自定义商品图片" + "\\" + _i.Itemno.Trim() + ".jpg";
                    continue;
                }

                //如果商品没有图片地址就调接口获取一次

                if (_i.MatchMode == 0 && string.IsNullOrEmpty(_i.ImaPath))
                {
                    string imgPath = "";
                    res = job.DownImag_new(_i.Itemno, _i.ItemName, ref imgPath);
                    if (res != 0)
                    {
                        imgPath = "";
                    }
                    _i.ImaPath = imgPath;
                    _i.MatchMode = 0;
                    LocalItemInfo item = Km_WmAceSetting.ERPItems.Find(p => p.ItemNo == _i.Itemno); //如果找不到就算了
                    if (item != null)
                    {
                        item.ImaPath = imgPath;
                    }
                }
            }
            DataManager.UpdateImagePath();
            tip = "配图下载完成，正在同步预学习数据，请稍候......";

            int code = 0;

            if (code == 0)
            {
                tip = "下载结束......";
            }
            else
            {
                tip = "下载结束，商品预学习异常，返回码:" + code.ToString();
            }
            ShowTip();
            tc.Stop();
        }

        /// <summary>
        /// Runs on the UI thread from the timer and on the worker thread from the loaders, so
        /// InvokeRequired picks Invoke when needed. A failure message has no 下载结束 in it, so the
        /// spinner stays visible.
        /// </summary>
        void ShowTip()
        {
            if (txtTip.InvokeRequired)
            {
                txtTip.Invoke(new System.Threading.ThreadStart(() =>
                {
                    txtTip.Text = tip;
                    if (tip.Contains("下载结束"))
                    {
                        this.pic.Visible = false;
                    }
                }));
            }
            else
            { 
                txtTip.Text = tip;
                if (tip.Contains("下载结束"))
                {
                    this.pic.Visible = false ;
                }
            }
         
        }
       
    }
}
