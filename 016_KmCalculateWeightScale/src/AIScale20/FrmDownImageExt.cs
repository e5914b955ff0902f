/*
 * Shows the shared item-to-picture list sorted by item number and fills in pictures in two ways:
 * for all items on a background thread, or for the one selected item. For a batch run, the button
 * switches the layout to the progress panel, starts a 500 ms timer that calls ShowTip, and starts
 * a thread running LoadImageData. That thread writes its progress into the shared tip field, and
 * an end or failure text returns the form to the grid. For one item, BtnDown_Click asks the AI job
 * for a main picture and up to four alternates, and clicking an alternate copies it in as the
 * item's picture. Downloaded and chosen pictures are written to both the grid row and the ERPItems
 * entry with the same item number, then saved through DataManager.UpdateImagePath.
 */
using Km_CalculateWeightScale.AIScale20.AIFactory;
using Km_CalculateWeightScale.Common;
using Km_CalculateWeightScale.Entity;
using Km_CalculateWeightScale.Properties;
using Lib_Common.Control;
using Lib_Common.FormCommon;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.AIScale20
{
    /// <summary>
    /// 批量商品下载配图
    /// </summary>
    public class FrmDownImageExt : FrmNoneBorder_zhj
    {
        #region 变量定义
        /// <summary>
        /// Counts the items the batch loop has reached; it is reset to 0 at the start of each run.
        /// </summary>
        private int cnt = 0;
        /// <summary>
        /// Read once when the form is built, so it is the fixed denominator in the progress text;
        /// it is 0 when the list is null.
        /// </summary>
        private readonly int cntAll = Km_WmAceSetting.ERPItemsPath?.Count ?? 0;
        /// <summary>
        /// Thread of the latest batch run; each click replaces it, and closing the form aborts it.
        /// </summary>
        private Thread th;
        /// <summary>
        /// Written by the batch thread and read by ShowTip on the UI thread; its text also decides
        /// whether the form leaves progress mode.
        /// </summary>
        private string tip = "";
        /// <summary>
        /// Set from the factory on load, before the empty-list check, and used by every download
        /// call.
        /// </summary>
        private IAiJob Aijob;
        #endregion

        #region 方法
        public FrmDownImageExt()
        {
            InitializeComponent();
            this.Load += FrmDownImageExt_Load;
            this.FormClosed += FrmDownImage_FormClosed;
            this.dgvData.SelectionChanged += DgvData_SelectionChanged;
        }

        /// <summary>
        /// Starts in grid mode, then replaces the shared list with a copy sorted by item number, so
        /// the grid and the batch loop follow the same order. An empty or null list is only logged,
        /// and the grid stays unbound.
        /// </summary>
        private void FrmDownImageExt_Load(object sender, EventArgs e)
        {
            ChangeUIForLoad(false);
            Aijob = AIScaleFactory.GetAiJob();
            dgvData.AutoGenerateColumns = false;
          
            if (Km_WmAceSetting.ERPItemsPath == null || Km_WmAceSetting.ERPItemsPath.Count == 0)
            {
                LoggerAI.LogInfo("生鲜配图信息加载为空......");
                return;
            }
            Km_WmAceSetting.ERPItemsPath =
               Km_WmAceSetting.ERPItemsPath.OrderBy(a => a.Itemno).ToList();
            dgvData.DataSource = Km_WmAceSetting.ERPItemsPath;
        }

        /// <summary>
        /// True gives column 1 (the loading picture and progress label) 100% of the width and
        /// disables both download buttons; false gives the full width back to the grid and enables
        /// the buttons.
        /// </summary>
        private void ChangeUIForLoad(bool LoadFlag)
        {
            if (LoadFlag)
            {
                layout.ColumnStyles[0] = new ColumnStyle(SizeType.Percent, 0);
                layout.ColumnStyles[1] = new ColumnStyle(SizeType.Percent, 100);
                this.btnBatchDown.Enabled = false;
                this.btnDown.Enabled = false;

            }
            else
            {
                layout.ColumnStyles[0] = new ColumnStyle(SizeType.Percent, 100);
                layout.ColumnStyles[1] = new ColumnStyle(SizeType.Percent, 0);
                this.btnBatchDown.Enabled = true;
                this.btnDown.Enabled = true;

            }
        }

        private void FrmDownImage_FormClosed(object sender, FormClosedEventArgs e)
        {
            th?.Abort();
        }

        private void FrmDownImage_Shown(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Copies tip to the label, going through Invoke when called from the batch thread. The
        /// "下载结束" check runs first, so the end text leaves progress mode without an alert. Text
        /// containing "失败" leaves progress mode and shows an alert. Any other text only updates the
        /// label.
        /// </summary>
        private void ShowTip()
        {
            if (txtTip.InvokeRequired)
            {
                this.txtTip.Invoke(new ThreadStart(() =>
                {
                    txtTip.Text = tip;
                    if (tip.Contains("下载结束"))
                    {
                        ChangeUIForLoad(false);
                        return;
                    }
                    if (tip.Contains("失败"))
                    {
                        ChangeUIForLoad(false);
                        MessageBoxEx.ShowAlert(tip);
                    }
                }
                ));
            }
            else
            {
                txtTip.Text = tip;
                if (tip.Contains("下载结束"))
                {
                    ChangeUIForLoad(false);
                    return;
                }
                if (tip.Contains("失败"))
                {
                    ChangeUIForLoad(false);
                    MessageBoxEx.ShowAlert(tip);
                }
            }
        }

        /// <summary>
        /// 批量生成配图
        /// </summary>
        private void BtnBatchDown_Click(object sender, EventArgs e)
        {
            Aijob.GetLocalPic("", "");
            ChangeUIForLoad(true);
            // Removing the handler before adding it keeps repeated runs from attaching it twice,
            // which would call ShowTip twice per tick.
            this.tc.Tick -= Tc_Tick;
            this.tc.Tick += Tc_Tick;
            this.tc.Interval = 500;
            this.tc.Start();
            // A background thread does not keep the process running once the foreground threads
            // end.
            th = new Thread(new ThreadStart(LoadImageData))
            {
                IsBackground = true
            };
            th.Start();
        }
        private void Tc_Tick(object sender, EventArgs e)
        {
            ShowTip();
        }

        /// <summary>
        /// 加载生鲜数据
        /// </summary>
        private void LoadImageData()
        {
            tip = "配图请求发送中......";
            cnt = 0;


            // On a nonzero code the timer stops and the converted message is shown at once. The
            // form returns to the grid only if that message contains one of the two texts ShowTip
            // checks for.
            int code = Aijob.GetBatchMatchImages();
            if (code != 0)
            {
                tc.Stop();
                tip = Aijob.ConvertMsgByCode(code);
                ShowTip();
                return;
            }


            // True only when no item has a nonzero MatchMode, including a null list. For example,
            // modes {0,0} give true and {0,1} give false.
            bool HaveCustomPic = false;
            ItemImaPath FindDefaultFeatureNotNull = Km_WmAceSetting.ERPItemsPath?.Find(x => x.MatchMode != 0);
            if (FindDefaultFeatureNotNull == null)
            {
                HaveCustomPic = true;
            }

            // Items with a nonzero MatchMode are counted in the progress text but are otherwise
            // left unchanged.
            foreach (ItemImaPath _i in Km_WmAceSetting.ERPItemsPath ?? Enumerable.Empty<ItemImaPath>())
            {
                cnt++;
                tip = string.Format("配图进度{0}/{1}", cnt, cntAll);
                if (_i.MatchMode == 0)
                {
                    //这个就是一个兜底逻辑（即使AI上面没有匹配图，本地匹配图也覆盖上去）
                    if (HaveCustomPic && (File.Exists(Path.Combine(COMMONCONST.Path_CUSTOMDIR, _i.Itemno.Trim() + ".jpg"))))
                    {
                        // A custom picture takes priority over a download. For item "1001", the
                        // stored path is "自定义商品图片\1001.jpg" and the item is marked mode 1. This
                        // branch does not update ERPItems.
                        _i.MatchMode = 1;
                        _i.ImaPath = "自定义商品图片\\" + _i.Itemno.Trim() + ".jpg";
                        continue;
                    }
                    //已有配图路径的商品不会重新匹配图片
                    if (string.IsNullOrEmpty(_i.ImaPath))
                    {
                        string path = "";
                        // A failed download stores an empty path, so the item passes the
                        // empty-path check and is tried again on the next run.
                        code = Aijob.DownImag_new(_i.Itemno, _i.ItemName, ref path);
                        if (code != 0)
                        {
                            path = "";
                        }
                        _i.ImaPath = path;
                        _i.MatchMode = 0;

                        // ERPItems is matched on the untrimmed item number, unlike the trimmed
                        // file names above.
                        LocalItemInfo findFromItems = Km_WmAceSetting.ERPItems.Find(p => p.ItemNo == _i.Itemno);
                        if (findFromItems != null)
                        {
                            findFromItems.ImaPath = path;
                        }
                    }
                }
            }

            // The picture paths are saved once, after the whole loop. ShowTip is then called
            // directly, so the end state appears even if the timer is stopped before its next
            // tick.
            DataManager.UpdateImagePath();
            tip = "下载结束......";
            ShowTip();
            tc.Stop();
        }

        /// <summary>
        /// 选中控件
        /// </summary>
        private void DgvData_SelectionChanged(object sender, EventArgs e)
        {
            // The alternate pictures are cleared and hidden on every selection change. The preview
            // loads from StartupPath\ScaleAIFile joined with the item's relative ImaPath.
            ClearPic();
            if (dgvData.SelectedRows.Count <= 0)
            {
                return;
            }
            ItemImaPath _item = dgvData.SelectedRows[0].DataBoundItem as ItemImaPath;
            if (!string.IsNullOrEmpty(_item.ImaPath))
            {
                string fromfile = Path.Combine(Application.StartupPath, "ScaleAIFile", _item.ImaPath.Trim());
                picPreview.BackgroundImage = ImageHelper.GetImageFromFile(fromfile);
                return;
            }
            ClearPic();
        }

        /// <summary>
        /// Clearing the Tags makes PicO1_Click ignore alternates left over from an earlier item.
        /// </summary>
        private void ClearPic()
        {

            picPreview.BackgroundImage = null;
            picO1.BackgroundImage = null;
            picO2.BackgroundImage = null;
            picO3.BackgroundImage = null;
            picO4.BackgroundImage = null;
            picO1.Tag = null;
            picO2.Tag = null;
            picO3.Tag = null;
            picO4.Tag = null;
            gbOther.Visible = false;
        }

        /// <summary>
        /// 点击调整配图按钮
        /// </summary>
        private void BtnDown_Click(object sender, EventArgs e)
        {
            // The item is updated only after a zero RetCode, a non-empty path and an existing
            // file. Each of these checks returns early and leaves the item unchanged.
            if (dgvData.SelectedRows.Count <= 0)
            {
                MessageBoxEx.ShowAlert("请先选择要匹配图片的商品");
                return;
            }
            ClearPic();
            ItemImaPath path = dgvData.SelectedRows[0].DataBoundItem as ItemImaPath;
            Aijob.GetLocalPic(path.Itemno, path.ItemName);

            DownImageMultiResponse res = Aijob.DownImageMulti(path.Itemno, path.ItemName);


            if (res.RetCode != 0)
            {
                MessageBoxEx.ShowAlert(res.RetMsg);
                return;
            }


            if (res.Path.Trim() == "")
            {
                MessageBoxEx.ShowAlert("未匹配到合适的图片......");
                return;
            }
            string logoAndTempPath = Path.Combine(Application.StartupPath, "ScaleAIFile", res.Path.Trim());
            if (!File.Exists(logoAndTempPath))
            {
                LoggerAI.LogError("DownImageMulti 所指向配图路径丢失:" + logoAndTempPath);
                return;
            }
            picPreview.BackgroundImage = ImageHelper.GetImageFromFile(logoAndTempPath);

            //成员是引用类型，所以这里可以直接赋值，不需要编写其他的循环和匹配逻辑了
            path.MatchMode = 0;
            path.ImaPath = res.Path;
            //调整ERPItems的最总匹配图
            LocalItemInfo findFromItems = Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == path.Itemno);
            if (findFromItems != null)
            {
                findFromItems.ImaPath = path.ImaPath;
            }
            DataManager.UpdateImagePath();
            // Alternates are shown only after the main picture has been saved. At most four are
            // shown, and any beyond four are ignored. The alternate values are used as full file
            // paths, not joined to ScaleAIFile.
            if (res.OtherUrl == null || res.OtherUrl.Count == 0)
            {
                return;
            }

            gbOther.Visible = true;
            if (res.OtherUrl.Count >= 1)
            {
                picO1.BackgroundImage = ImageHelper.GetImageFromFile(res.OtherUrl[0]);
                picO1.Tag = res.OtherUrl[0];
            }
            if (res.OtherUrl.Count >= 2)
            {
                picO2.BackgroundImage = ImageHelper.GetImageFromFile(res.OtherUrl[1]);
                picO2.Tag = res.OtherUrl[1];
            }
            if (res.OtherUrl.Count >= 3)
            {
                picO3.BackgroundImage = ImageHelper.GetImageFromFile(res.OtherUrl[2]);
                picO3.Tag = res.OtherUrl[2];
            }
            if (res.OtherUrl.Count >= 4)
            {
                picO4.BackgroundImage = ImageHelper.GetImageFromFile(res.OtherUrl[3]);
                picO4.Tag = res.OtherUrl[3];
            }
        }

        /// <summary>
        /// Shared by all four alternate picture boxes. It copies the clicked picture to
        /// ScaleAIFile\wmdigitImages\ named with the trimmed item number and the source's
        /// extension. For example, item "1001" with "a.png" becomes "wmdigitImages\1001.png".
        /// MatchMode is left unchanged.
        /// </summary>
        private void PicO1_Click(object sender, EventArgs e)
        {
            if (dgvData.SelectedRows.Count <= 0)
            {
                MessageBoxEx.ShowAlert("请先选择商品");
                return;
            }
            if ((sender as PictureBox).Tag == null)
            {
                return;
            }
            string _path = (sender as PictureBox).Tag.ToString();

            ItemImaPath path = dgvData.SelectedRows[0].DataBoundItem as ItemImaPath;
            string toFile = Path.Combine(Application.StartupPath, "ScaleAIFile", "wmdigitImages\\" + path.Itemno.Trim() + Path.GetExtension(_path));
            // File.Copy without overwrite throws when the target exists, so any old file is
            // deleted first.
            if (File.Exists(toFile))
            {
                FileHelper.DeleteFile(toFile);
            }
            File.Copy(_path, toFile);
            picPreview.BackgroundImage = ImageHelper.GetImageFromFile(toFile);

            //成员是引用类型，所以这里可以直接赋值，不需要编写其他的循环和匹配逻辑了
            path.ImaPath = "wmdigitImages\\" + path.Itemno.Trim() + Path.GetExtension(_path);
            LocalItemInfo findFromItems = Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == path.Itemno);
            if (findFromItems != null)
            {
                findFromItems.ImaPath = path.ImaPath;
            }
            DataManager.UpdateImagePath();
        }

        private void BtnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region 界面
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer tc;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnBatchDown;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.PictureBox picPreview;
        private System.Windows.Forms.GroupBox gbOther;
        private System.Windows.Forms.TableLayoutPanel layout;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label txtTip;
        private System.Windows.Forms.PictureBox pic;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemPath;
        private System.Windows.Forms.PictureBox picO4;
        private System.Windows.Forms.PictureBox picO3;
        private System.Windows.Forms.PictureBox picO2;
        private System.Windows.Forms.PictureBox picO1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. The grid columns bind to Itemno, ItemName and ImaPath, and the
        /// 50/50 column split is replaced on load. All four alternate boxes are wired to
        /// PicO1_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tc = new System.Windows.Forms.Timer(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.ItemNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.picPreview = new System.Windows.Forms.PictureBox();
            this.gbOther = new System.Windows.Forms.GroupBox();
            this.picO4 = new System.Windows.Forms.PictureBox();
            this.picO3 = new System.Windows.Forms.PictureBox();
            this.picO2 = new System.Windows.Forms.PictureBox();
            this.picO1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnBatchDown = new System.Windows.Forms.Button();
            this.layout = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.txtTip = new System.Windows.Forms.Label();
            this.pic = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).BeginInit();
            this.gbOther.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picO4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picO3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picO2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picO1)).BeginInit();
            this.panel1.SuspendLayout();
            this.layout.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            this.SuspendLayout();
            // 
            // lb_title
            // 
            this.lb_title.Text = "下载配图";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dgvData);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(393, 393);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "配图信息";
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AllowUserToResizeRows = false;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ItemNo,
            this.ItemName,
            this.ItemPath});
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.Location = new System.Drawing.Point(3, 22);
            this.dgvData.MultiSelect = false;
            this.dgvData.Name = "dgvData";
            this.dgvData.RowHeadersVisible = false;
            this.dgvData.RowTemplate.Height = 23;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvData.Size = new System.Drawing.Size(150, 368);
            this.dgvData.TabIndex = 0;
            // 
            // ItemNo
            // 
            this.ItemNo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ItemNo.DataPropertyName = "Itemno";
            this.ItemNo.FillWeight = 20F;
            this.ItemNo.HeaderText = "编码";
            this.ItemNo.Name = "ItemNo";
            this.ItemNo.ReadOnly = true;
            // 
            // ItemName
            // 
            this.ItemName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ItemName.DataPropertyName = "ItemName";
            this.ItemName.FillWeight = 30F;
            this.ItemName.HeaderText = "名称";
            this.ItemName.Name = "ItemName";
            this.ItemName.ReadOnly = true;
            // 
            // ItemPath
            // 
            this.ItemPath.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ItemPath.DataPropertyName = "ImaPath";
            this.ItemPath.FillWeight = 50F;
            this.ItemPath.HeaderText = "配图路径";
            this.ItemPath.Name = "ItemPath";
            this.ItemPath.ReadOnly = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.picPreview);
            this.groupBox2.Controls.Add(this.gbOther);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Right;
            this.groupBox2.Location = new System.Drawing.Point(153, 22);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(237, 368);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "配图预览";
            // 
            // picPreview
            // 
            this.picPreview.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picPreview.Location = new System.Drawing.Point(54, 29);
            this.picPreview.Name = "picPreview";
            this.picPreview.Size = new System.Drawing.Size(139, 121);
            this.picPreview.TabIndex = 1;
            this.picPreview.TabStop = false;
            // 
            // gbOther
            // 
            this.gbOther.Controls.Add(this.picO4);
            this.gbOther.Controls.Add(this.picO3);
            this.gbOther.Controls.Add(this.picO2);
            this.gbOther.Controls.Add(this.picO1);
            this.gbOther.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gbOther.Location = new System.Drawing.Point(3, 156);
            this.gbOther.Name = "gbOther";
            this.gbOther.Size = new System.Drawing.Size(231, 209);
            this.gbOther.TabIndex = 0;
            this.gbOther.TabStop = false;
            this.gbOther.Text = "备选配图";
            this.gbOther.Visible = false;
            // 
            // picO4
            // 
            this.picO4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picO4.Location = new System.Drawing.Point(134, 125);
            this.picO4.Name = "picO4";
            this.picO4.Size = new System.Drawing.Size(80, 76);
            this.picO4.TabIndex = 5;
            this.picO4.TabStop = false;
            this.picO4.Click += new System.EventHandler(this.PicO1_Click);
            // 
            // picO3
            // 
            this.picO3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picO3.Location = new System.Drawing.Point(20, 125);
            this.picO3.Name = "picO3";
            this.picO3.Size = new System.Drawing.Size(80, 76);
            this.picO3.TabIndex = 4;
            this.picO3.TabStop = false;
            this.picO3.Click += new System.EventHandler(this.PicO1_Click);
            // 
            // picO2
            // 
            this.picO2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picO2.Location = new System.Drawing.Point(134, 25);
            this.picO2.Name = "picO2";
            this.picO2.Size = new System.Drawing.Size(80, 76);
            this.picO2.TabIndex = 3;
            this.picO2.TabStop = false;
            this.picO2.Click += new System.EventHandler(this.PicO1_Click);
            // 
            // picO1
            // 
            this.picO1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picO1.Location = new System.Drawing.Point(20, 25);
            this.picO1.Name = "picO1";
            this.picO1.Size = new System.Drawing.Size(80, 76);
            this.picO1.TabIndex = 2;
            this.picO1.TabStop = false;
            this.picO1.Click += new System.EventHandler(this.PicO1_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnDown);
            this.panel1.Controls.Add(this.btnExit);
            this.panel1.Controls.Add(this.btnBatchDown);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(1, 430);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(798, 69);
            this.panel1.TabIndex = 4;
            // 
            // btnDown
            // 
            this.btnDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(155)))), ((int)(((byte)(213)))));
            this.btnDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDown.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.btnDown.ForeColor = System.Drawing.Color.White;
            this.btnDown.Location = new System.Drawing.Point(390, 20);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(180, 33);
            this.btnDown.TabIndex = 31;
            this.btnDown.Text = "调整选中商品配图";
            this.btnDown.UseVisualStyleBackColor = false;
            this.btnDown.Click += new System.EventHandler(this.BtnDown_Click);
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExit.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnExit.ForeColor = System.Drawing.Color.Black;
            this.btnExit.Location = new System.Drawing.Point(601, 21);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(180, 33);
            this.btnExit.TabIndex = 30;
            this.btnExit.Text = "退出";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.BtnExit_Click);
            // 
            // btnBatchDown
            // 
            this.btnBatchDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(155)))), ((int)(((byte)(213)))));
            this.btnBatchDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBatchDown.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.btnBatchDown.ForeColor = System.Drawing.Color.White;
            this.btnBatchDown.Location = new System.Drawing.Point(179, 21);
            this.btnBatchDown.Name = "btnBatchDown";
            this.btnBatchDown.Size = new System.Drawing.Size(180, 33);
            this.btnBatchDown.TabIndex = 25;
            this.btnBatchDown.Text = "更新所有商品配图";
            this.btnBatchDown.UseVisualStyleBackColor = false;
            this.btnBatchDown.Click += new System.EventHandler(this.BtnBatchDown_Click);
            // 
            // layout
            // 
            this.layout.ColumnCount = 2;
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout.Controls.Add(this.panel2, 1, 0);
            this.layout.Controls.Add(this.groupBox1, 0, 0);
            this.layout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout.Location = new System.Drawing.Point(1, 31);
            this.layout.Name = "layout";
            this.layout.RowCount = 1;
            this.layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout.Size = new System.Drawing.Size(798, 399);
            this.layout.TabIndex = 5;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txtTip);
            this.panel2.Controls.Add(this.pic);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(402, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(393, 393);
            this.panel2.TabIndex = 4;
            // 
            // txtTip
            // 
            this.txtTip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTip.Location = new System.Drawing.Point(0, 353);
            this.txtTip.Name = "txtTip";
            this.txtTip.Size = new System.Drawing.Size(393, 40);
            this.txtTip.TabIndex = 5;
            this.txtTip.Text = "同步进度0/100";
            this.txtTip.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pic
            // 
            this.pic.Dock = System.Windows.Forms.DockStyle.Top;
            this.pic.Image = global::Km_CalculateWeightScale.Properties.Resources.Loading;
            this.pic.Location = new System.Drawing.Point(0, 0);
            this.pic.Name = "pic";
            this.pic.Size = new System.Drawing.Size(393, 353);
            this.pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pic.TabIndex = 6;
            this.pic.TabStop = false;
            // 
            // FrmDownImageExt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.layout);
            this.Controls.Add(this.panel1);
            this.FormTitle = "下载配图";
            this.Name = "FrmDownImageExt";
            this.ShowClose = true;
            this.ShowInTaskbar = false;
            this.Text = "FrmDownImage";
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.layout, 0);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).EndInit();
            this.gbOther.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picO4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picO3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picO2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picO1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.layout.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
