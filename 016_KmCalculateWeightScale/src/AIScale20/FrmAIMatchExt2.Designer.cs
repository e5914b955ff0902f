using System;
using System.Windows.Forms;
using Lib_Common.Controls;
using Km_CalculateWeightScale.AIScale20.UcEditItem;

namespace Km_CalculateWeightScale.AIScale20
{
    partial class FrmAIMatchExt2
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GroupBox gMain;
        private Label txtInfo;
        private TableLayoutPanel pItems;
        private Label txtMsg;
        private System.Windows.Forms.Timer tc;
        private ContextMenuStrip m_Image;
        private ToolStripMenuItem tsGetImage;
        private ToolStripMenuItem tsCameraImage;
        private ToolStripMenuItem tsNoImage;
        private ToolStripMenuItem tsSelectImage;
        private Button btnGetCameraIma;
        private Button btnHandMatch;
        private Button btnRematch;
        private Uc_Item20_Ext ucS5;
        private Uc_Item20_Ext ucS4;
        private Uc_Item20_Ext ucS3;
        private Uc_Item20_Ext ucS2;
        private Uc_Item20_Ext ucS1;
        private Uc_Item20 ucB4;
        private Uc_Item20 ucB3;
        private Uc_Item20 ucB2;
        private Uc_Item20 ucB1;
        private Uc_Item20_Ext ucS8;
        private Uc_Item20_Ext ucS7;
        private Uc_Item20_Ext ucS6;
        private TextBox txtFocus;
        private TableLayoutPanel layoutTip;
        private Label txtError;
        private Panel pnTip;
        private UCCheckBox ucPrint;
        private UCCheckBox ucPrice;
        private UCCheckBox ucQnty;
        private UcEditItem.UcEditItem ucEdit;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gMain = new System.Windows.Forms.GroupBox();
            this.pItems = new System.Windows.Forms.TableLayoutPanel();
            this.ucS8 = new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext();
            this.m_Image = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsGetImage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSelectImage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCameraImage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsNoImage = new System.Windows.Forms.ToolStripMenuItem();
            this.ucS7 = new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext();
            this.ucS6 = new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext();
            this.ucS5 = new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext();
            this.ucS4 = new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext();
            this.ucS3 = new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext();
            this.ucS2 = new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext();
            this.ucB4 = new Km_CalculateWeightScale.AIScale20.Uc_Item20();
            this.ucB3 = new Km_CalculateWeightScale.AIScale20.Uc_Item20();
            this.ucB2 = new Km_CalculateWeightScale.AIScale20.Uc_Item20();
            this.txtMsg = new System.Windows.Forms.Label();
            this.ucB1 = new Km_CalculateWeightScale.AIScale20.Uc_Item20();
            this.ucS1 = new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext();
            this.ucEdit = new Km_CalculateWeightScale.AIScale20.UcEditItem.UcEditItem();
            this.txtInfo = new System.Windows.Forms.Label();
            this.tc = new System.Windows.Forms.Timer(this.components);
            this.btnGetCameraIma = new System.Windows.Forms.Button();
            this.btnHandMatch = new System.Windows.Forms.Button();
            this.btnRematch = new System.Windows.Forms.Button();
            this.txtFocus = new System.Windows.Forms.TextBox();
            this.layoutTip = new System.Windows.Forms.TableLayoutPanel();
            this.txtError = new System.Windows.Forms.Label();
            this.pnTip = new System.Windows.Forms.Panel();
            this.ucPrint = new Lib_Common.Controls.UCCheckBox();
            this.ucPrice = new Lib_Common.Controls.UCCheckBox();
            this.ucQnty = new Lib_Common.Controls.UCCheckBox();
            this.gMain.SuspendLayout();
            this.pItems.SuspendLayout();
            this.m_Image.SuspendLayout();
            this.layoutTip.SuspendLayout();
            this.pnTip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lb_title
            // 
            this.lb_title.Size = new System.Drawing.Size(684, 43);
            this.lb_title.Text = "慧眼AI识别  ";
            // 
            // gMain
            // 
            this.gMain.Controls.Add(this.pItems);
            this.gMain.Location = new System.Drawing.Point(5, 56);
            this.gMain.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gMain.Name = "gMain";
            this.gMain.Padding = new System.Windows.Forms.Padding(5, 0, 5, 6);
            this.gMain.Size = new System.Drawing.Size(1013, 357);
            this.gMain.TabIndex = 4;
            this.gMain.TabStop = false;
            // 
            // pItems
            // 
            this.pItems.ColumnCount = 4;
            this.pItems.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.pItems.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.pItems.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.pItems.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.pItems.Controls.Add(this.ucS8, 3, 3);
            this.pItems.Controls.Add(this.ucS7, 2, 3);
            this.pItems.Controls.Add(this.ucS6, 1, 3);
            this.pItems.Controls.Add(this.ucS5, 0, 3);
            this.pItems.Controls.Add(this.ucS4, 3, 2);
            this.pItems.Controls.Add(this.ucS3, 2, 2);
            this.pItems.Controls.Add(this.ucS2, 1, 2);
            this.pItems.Controls.Add(this.ucB4, 3, 1);
            this.pItems.Controls.Add(this.ucB3, 2, 1);
            this.pItems.Controls.Add(this.ucB2, 1, 1);
            this.pItems.Controls.Add(this.txtMsg, 0, 0);
            this.pItems.Controls.Add(this.ucB1, 0, 1);
            this.pItems.Controls.Add(this.ucS1, 0, 2);
            this.pItems.Controls.Add(this.ucEdit, 0, 4);
            this.pItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pItems.Location = new System.Drawing.Point(5, 16);
            this.pItems.Margin = new System.Windows.Forms.Padding(0);
            this.pItems.Name = "pItems";
            this.pItems.RowCount = 5;
            this.pItems.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 0F));
            this.pItems.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 0F));
            this.pItems.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 0F));
            this.pItems.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 0F));
            this.pItems.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pItems.Size = new System.Drawing.Size(1003, 335);
            this.pItems.TabIndex = 0;
            // 
            // ucS8
            // 
            this.ucS8.BackColor = System.Drawing.Color.White;
            this.ucS8.ContextMenuStrip = this.m_Image;
            this.ucS8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS8.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS8.Location = new System.Drawing.Point(753, 4);
            this.ucS8.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS8.Name = "ucS8";
            this.ucS8.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS8.Size = new System.Drawing.Size(247, 1);
            this.ucS8.TabIndex = 31;
            this.ucS8.UcItemClicked += new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // m_Image
            // 
            this.m_Image.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.m_Image.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsGetImage,
            this.tsSelectImage,
            this.tsCameraImage,
            this.tsNoImage});
            this.m_Image.Name = "m_Image";
            this.m_Image.Size = new System.Drawing.Size(153, 116);
            this.m_Image.Text = "商品配图设置";
            this.m_Image.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.Image_ItemClicked);
            // 
            // tsGetImage
            // 
            this.tsGetImage.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.tsGetImage.Name = "tsGetImage";
            this.tsGetImage.Size = new System.Drawing.Size(152, 28);
            this.tsGetImage.Text = "更新配图";
            // 
            // tsSelectImage
            // 
            this.tsSelectImage.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.tsSelectImage.Name = "tsSelectImage";
            this.tsSelectImage.Size = new System.Drawing.Size(152, 28);
            this.tsSelectImage.Text = "替换配图";
            // 
            // tsCameraImage
            // 
            this.tsCameraImage.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.tsCameraImage.Name = "tsCameraImage";
            this.tsCameraImage.Size = new System.Drawing.Size(152, 28);
            this.tsCameraImage.Text = "拍照配图";
            // 
            // tsNoImage
            // 
            this.tsNoImage.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.tsNoImage.Name = "tsNoImage";
            this.tsNoImage.Size = new System.Drawing.Size(152, 28);
            this.tsNoImage.Text = "设置无图";
            // 
            // ucS7
            // 
            this.ucS7.BackColor = System.Drawing.Color.White;
            this.ucS7.ContextMenuStrip = this.m_Image;
            this.ucS7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS7.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS7.Location = new System.Drawing.Point(503, 4);
            this.ucS7.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS7.Name = "ucS7";
            this.ucS7.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS7.Size = new System.Drawing.Size(244, 1);
            this.ucS7.TabIndex = 30;
            this.ucS7.UcItemClicked += new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucS6
            // 
            this.ucS6.BackColor = System.Drawing.Color.White;
            this.ucS6.ContextMenuStrip = this.m_Image;
            this.ucS6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS6.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS6.Location = new System.Drawing.Point(253, 4);
            this.ucS6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS6.Name = "ucS6";
            this.ucS6.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS6.Size = new System.Drawing.Size(244, 1);
            this.ucS6.TabIndex = 29;
            this.ucS6.UcItemClicked += new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucS5
            // 
            this.ucS5.BackColor = System.Drawing.Color.White;
            this.ucS5.ContextMenuStrip = this.m_Image;
            this.ucS5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS5.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS5.Location = new System.Drawing.Point(3, 4);
            this.ucS5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS5.Name = "ucS5";
            this.ucS5.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS5.Size = new System.Drawing.Size(244, 1);
            this.ucS5.TabIndex = 28;
            this.ucS5.UcItemClicked += new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucS4
            // 
            this.ucS4.BackColor = System.Drawing.Color.White;
            this.ucS4.ContextMenuStrip = this.m_Image;
            this.ucS4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS4.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS4.Location = new System.Drawing.Point(753, 4);
            this.ucS4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS4.Name = "ucS4";
            this.ucS4.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS4.Size = new System.Drawing.Size(247, 1);
            this.ucS4.TabIndex = 27;
            this.ucS4.UcItemClicked += new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucS3
            // 
            this.ucS3.BackColor = System.Drawing.Color.White;
            this.ucS3.ContextMenuStrip = this.m_Image;
            this.ucS3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS3.Location = new System.Drawing.Point(503, 4);
            this.ucS3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS3.Name = "ucS3";
            this.ucS3.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS3.Size = new System.Drawing.Size(244, 1);
            this.ucS3.TabIndex = 26;
            this.ucS3.UcItemClicked += new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucS2
            // 
            this.ucS2.BackColor = System.Drawing.Color.White;
            this.ucS2.ContextMenuStrip = this.m_Image;
            this.ucS2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS2.Location = new System.Drawing.Point(253, 4);
            this.ucS2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS2.Name = "ucS2";
            this.ucS2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS2.Size = new System.Drawing.Size(244, 1);
            this.ucS2.TabIndex = 25;
            this.ucS2.UcItemClicked += new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucB4
            // 
            this.ucB4.BackColor = System.Drawing.Color.White;
            this.ucB4.ContextMenuStrip = this.m_Image;
            this.ucB4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucB4.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucB4.Location = new System.Drawing.Point(753, 4);
            this.ucB4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB4.Name = "ucB4";
            this.ucB4.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB4.Size = new System.Drawing.Size(247, 1);
            this.ucB4.TabIndex = 23;
            this.ucB4.UcItemClicked += new Km_CalculateWeightScale.AIScale20.Uc_Item20.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucB3
            // 
            this.ucB3.BackColor = System.Drawing.Color.White;
            this.ucB3.ContextMenuStrip = this.m_Image;
            this.ucB3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucB3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucB3.Location = new System.Drawing.Point(503, 4);
            this.ucB3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB3.Name = "ucB3";
            this.ucB3.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB3.Size = new System.Drawing.Size(244, 1);
            this.ucB3.TabIndex = 22;
            this.ucB3.UcItemClicked += new Km_CalculateWeightScale.AIScale20.Uc_Item20.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucB2
            // 
            this.ucB2.BackColor = System.Drawing.Color.White;
            this.ucB2.ContextMenuStrip = this.m_Image;
            this.ucB2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucB2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucB2.Location = new System.Drawing.Point(253, 4);
            this.ucB2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB2.Name = "ucB2";
            this.ucB2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB2.Size = new System.Drawing.Size(244, 1);
            this.ucB2.TabIndex = 21;
            this.ucB2.UcItemClicked += new Km_CalculateWeightScale.AIScale20.Uc_Item20.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // txtMsg
            // 
            this.pItems.SetColumnSpan(this.txtMsg, 4);
            this.txtMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMsg.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.txtMsg.ForeColor = System.Drawing.Color.Red;
            this.txtMsg.Location = new System.Drawing.Point(3, 0);
            this.txtMsg.Name = "txtMsg";
            this.txtMsg.Size = new System.Drawing.Size(997, 1);
            this.txtMsg.TabIndex = 19;
            this.txtMsg.Text = "无识别结果，请使用[人工识别]在销售界面选择商品";
            this.txtMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtMsg.Visible = false;
            // 
            // ucB1
            // 
            this.ucB1.BackColor = System.Drawing.Color.White;
            this.ucB1.ContextMenuStrip = this.m_Image;
            this.ucB1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucB1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucB1.Location = new System.Drawing.Point(3, 4);
            this.ucB1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB1.Name = "ucB1";
            this.ucB1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB1.Size = new System.Drawing.Size(244, 1);
            this.ucB1.TabIndex = 20;
            this.ucB1.UcItemClicked += new Km_CalculateWeightScale.AIScale20.Uc_Item20.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucS1
            // 
            this.ucS1.BackColor = System.Drawing.Color.White;
            this.ucS1.ContextMenuStrip = this.m_Image;
            this.ucS1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS1.Location = new System.Drawing.Point(3, 4);
            this.ucS1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS1.Name = "ucS1";
            this.ucS1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS1.Size = new System.Drawing.Size(244, 1);
            this.ucS1.TabIndex = 24;
            this.ucS1.UcItemClicked += new Km_CalculateWeightScale.AIScale20.Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucEdit
            // 
            this.ucEdit.BackColor = System.Drawing.Color.White;
            this.pItems.SetColumnSpan(this.ucEdit, 4);
            this.ucEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucEdit.Location = new System.Drawing.Point(0, 0);
            this.ucEdit.Margin = new System.Windows.Forms.Padding(0);
            this.ucEdit.Name = "ucEdit";
            this.ucEdit.Size = new System.Drawing.Size(1003, 335);
            this.ucEdit.TabIndex = 32;
            // 
            // txtInfo
            // 
            this.txtInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtInfo.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.txtInfo.Location = new System.Drawing.Point(3, 0);
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new System.Drawing.Size(525, 54);
            this.txtInfo.TabIndex = 5;
            this.txtInfo.Text = "提示：1.识别结果不准时，请选择[人工识别]在销售界面选择正确的商品进行学习\r\n" +
    "           2.商品配图不准时，长按图片，进行图片设置";
            this.txtInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tc
            // 
            this.tc.Tick += new System.EventHandler(this.Tc_Tick);
            // 
            // btnGetCameraIma
            // 
            this.btnGetCameraIma.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(155)))), ((int)(((byte)(213)))));
            this.btnGetCameraIma.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGetCameraIma.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnGetCameraIma.ForeColor = System.Drawing.Color.White;
            this.btnGetCameraIma.Location = new System.Drawing.Point(565, 458);
            this.btnGetCameraIma.Name = "btnGetCameraIma";
            this.btnGetCameraIma.Size = new System.Drawing.Size(134, 43);
            this.btnGetCameraIma.TabIndex = 21;
            this.btnGetCameraIma.TabStop = false;
            this.btnGetCameraIma.Text = "置零";
            this.btnGetCameraIma.UseVisualStyleBackColor = false;
            this.btnGetCameraIma.Click += new System.EventHandler(this.BtnGetCameraIma_Click);
            // 
            // btnHandMatch
            // 
            this.btnHandMatch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(155)))), ((int)(((byte)(213)))));
            this.btnHandMatch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHandMatch.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnHandMatch.ForeColor = System.Drawing.Color.White;
            this.btnHandMatch.Location = new System.Drawing.Point(713, 458);
            this.btnHandMatch.Name = "btnHandMatch";
            this.btnHandMatch.Size = new System.Drawing.Size(134, 43);
            this.btnHandMatch.TabIndex = 24;
            this.btnHandMatch.TabStop = false;
            this.btnHandMatch.Text = "人工识别";
            this.btnHandMatch.UseVisualStyleBackColor = false;
            this.btnHandMatch.Click += new System.EventHandler(this.BtnHandMatch_Click);
            // 
            // btnRematch
            // 
            this.btnRematch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(0)))), ((int)(((byte)(27)))));
            this.btnRematch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRematch.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnRematch.ForeColor = System.Drawing.Color.White;
            this.btnRematch.Location = new System.Drawing.Point(861, 458);
            this.btnRematch.Name = "btnRematch";
            this.btnRematch.Size = new System.Drawing.Size(134, 43);
            this.btnRematch.TabIndex = 23;
            this.btnRematch.TabStop = false;
            this.btnRematch.Text = "重新识别";
            this.btnRematch.UseVisualStyleBackColor = false;
            this.btnRematch.Click += new System.EventHandler(this.BtnRematch_Click);
            // 
            // txtFocus
            // 
            this.txtFocus.Enabled = false;
            this.txtFocus.Location = new System.Drawing.Point(15, 373);
            this.txtFocus.Name = "txtFocus";
            this.txtFocus.Size = new System.Drawing.Size(100, 23);
            this.txtFocus.TabIndex = 25;
            this.txtFocus.Visible = false;
            // 
            // layoutTip
            // 
            this.layoutTip.ColumnCount = 2;
            this.layoutTip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutTip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 0F));
            this.layoutTip.Controls.Add(this.txtError, 1, 0);
            this.layoutTip.Controls.Add(this.txtInfo, 0, 0);
            this.layoutTip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutTip.Location = new System.Drawing.Point(0, 0);
            this.layoutTip.Name = "layoutTip";
            this.layoutTip.RowCount = 1;
            this.layoutTip.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutTip.Size = new System.Drawing.Size(531, 54);
            this.layoutTip.TabIndex = 26;
            // 
            // txtError
            // 
            this.txtError.AutoSize = true;
            this.txtError.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.txtError.ForeColor = System.Drawing.Color.Red;
            this.txtError.Location = new System.Drawing.Point(534, 0);
            this.txtError.Name = "txtError";
            this.txtError.Size = new System.Drawing.Size(1, 20);
            this.txtError.TabIndex = 6;
            this.txtError.Text = "错误提示";
            // 
            // pnTip
            // 
            this.pnTip.Controls.Add(this.layoutTip);
            this.pnTip.Location = new System.Drawing.Point(15, 451);
            this.pnTip.Name = "pnTip";
            this.pnTip.Size = new System.Drawing.Size(531, 54);
            this.pnTip.TabIndex = 27;
            // 
            // ucPrint
            // 
            this.ucPrint.BackColor = System.Drawing.Color.Transparent;
            this.ucPrint.Checked = false;
            this.ucPrint.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            this.ucPrint.Location = new System.Drawing.Point(15, 413);
            this.ucPrint.Name = "ucPrint";
            this.ucPrint.Padding = new System.Windows.Forms.Padding(1);
            this.ucPrint.Size = new System.Drawing.Size(130, 30);
            this.ucPrint.TabIndex = 41;
            this.ucPrint.TextValue = "打印价格标签";
            this.ucPrint.Visible = false;
            // 
            // ucPrice
            // 
            this.ucPrice.BackColor = System.Drawing.Color.Transparent;
            this.ucPrice.Checked = false;
            this.ucPrice.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            this.ucPrice.Location = new System.Drawing.Point(151, 413);
            this.ucPrice.Name = "ucPrice";
            this.ucPrice.Padding = new System.Windows.Forms.Padding(1);
            this.ucPrice.Size = new System.Drawing.Size(130, 30);
            this.ucPrice.TabIndex = 42;
            this.ucPrice.TextValue = "修改价格";
            this.ucPrice.Visible = false;
            // 
            // ucQnty
            // 
            this.ucQnty.BackColor = System.Drawing.Color.Transparent;
            this.ucQnty.Checked = false;
            this.ucQnty.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            this.ucQnty.Location = new System.Drawing.Point(287, 413);
            this.ucQnty.Name = "ucQnty";
            this.ucQnty.Padding = new System.Windows.Forms.Padding(1);
            this.ucQnty.Size = new System.Drawing.Size(147, 30);
            this.ucQnty.TabIndex = 43;
            this.ucQnty.TextValue = "计件商品录入数量";
            this.ucQnty.Visible = false;
            // 
            // FrmAIMatchExt2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1024, 524);
            this.Controls.Add(this.ucQnty);
            this.Controls.Add(this.ucPrice);
            this.Controls.Add(this.pnTip);
            this.Controls.Add(this.gMain);
            this.Controls.Add(this.txtFocus);
            this.Controls.Add(this.btnRematch);
            this.Controls.Add(this.btnHandMatch);
            this.Controls.Add(this.btnGetCameraIma);
            this.Controls.Add(this.ucPrint);
            this.DoubleBuffered = true;
            this.FormTitle = "慧眼AI识别  ";
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAIMatchExt2";
            this.ShowClose = true;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "慧眼AI识别";
            this.TopMost = true;
            this.Controls.SetChildIndex(this.ucPrint, 0);
            this.Controls.SetChildIndex(this.btnGetCameraIma, 0);
            this.Controls.SetChildIndex(this.btnHandMatch, 0);
            this.Controls.SetChildIndex(this.btnRematch, 0);
            this.Controls.SetChildIndex(this.txtFocus, 0);
            this.Controls.SetChildIndex(this.gMain, 0);
            this.Controls.SetChildIndex(this.pnTip, 0);
            this.Controls.SetChildIndex(this.ucPrice, 0);
            this.Controls.SetChildIndex(this.ucQnty, 0);
            this.gMain.ResumeLayout(false);
            this.pItems.ResumeLayout(false);
            this.m_Image.ResumeLayout(false);
            this.layoutTip.ResumeLayout(false);
            this.layoutTip.PerformLayout();
            this.pnTip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
