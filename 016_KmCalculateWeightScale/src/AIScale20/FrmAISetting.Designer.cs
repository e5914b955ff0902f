namespace Km_CalculateWeightScale.AIScale20
{
    partial class FrmAISetting
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtVersion = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnDownSDK = new System.Windows.Forms.Button();
            this.cbChoosePro = new System.Windows.Forms.ComboBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnProbation = new System.Windows.Forms.Button();
            this.gptop = new System.Windows.Forms.GroupBox();
            this.btnUnBind = new System.Windows.Forms.Button();
            this.btnkeyboard = new System.Windows.Forms.Panel();
            this.btnInitPos = new System.Windows.Forms.Button();
            this.txtSnNo = new Lib_Common.Controls.UcTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtStatus = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ucSpeedMoney = new Lib_Common.Controls.UCCheckBox();
            this.ucShowMoney = new Lib_Common.Controls.UCCheckBox();
            this.numWeight = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.ucSpeech = new Lib_Common.Controls.UCCheckBox();
            this.numMatchCnt = new System.Windows.Forms.NumericUpDown();
            this.lbMatchCnt = new System.Windows.Forms.Label();
            this.btnPreMatch = new System.Windows.Forms.Button();
            this.ucPriceunit = new Lib_Common.Controls.UCCheckBox();
            this.ucScale25 = new Lib_Common.Controls.UCCheckBox();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnSetCamera = new System.Windows.Forms.Button();
            this.ucShowImag = new Lib_Common.Controls.UCCheckBox();
            this.ucMatchStable = new Lib_Common.Controls.UCCheckBox();
            this.ucLog = new Lib_Common.Controls.UCCheckBox();
            this.lb_tip = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.txtDownTip = new System.Windows.Forms.Label();
            this.picLoad = new System.Windows.Forms.PictureBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnBack = new System.Windows.Forms.Button();
            this.layout = new System.Windows.Forms.TableLayoutPanel();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gptop.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMatchCnt)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoad)).BeginInit();
            this.panel3.SuspendLayout();
            this.layout.SuspendLayout();
            this.SuspendLayout();
            // 
            // lb_title
            // 
            this.lb_title.Size = new System.Drawing.Size(107, 20);
            this.lb_title.Text = "星禾慧眼AI设置";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtVersion);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.btnUpdate);
            this.panel1.Controls.Add(this.btnProbation);
            this.panel1.Controls.Add(this.gptop);
            this.panel1.Controls.Add(this.btnExit);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.lb_tip);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(719, 479);
            this.panel1.TabIndex = 32;
            // 
            // txtVersion
            // 
            this.txtVersion.ForeColor = System.Drawing.Color.Blue;
            this.txtVersion.Location = new System.Drawing.Point(265, 363);
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.Size = new System.Drawing.Size(436, 28);
            this.txtVersion.TabIndex = 32;
            this.txtVersion.Text = "版本提示";
            this.txtVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtVersion.Visible = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnDownSDK);
            this.groupBox2.Controls.Add(this.cbChoosePro);
            this.groupBox2.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.groupBox2.Location = new System.Drawing.Point(13, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(691, 75);
            this.groupBox2.TabIndex = 22;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "选择算法";
            // 
            // btnDownSDK
            // 
            this.btnDownSDK.BackColor = System.Drawing.Color.FromArgb(22, 155, 213);
            this.btnDownSDK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDownSDK.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.btnDownSDK.ForeColor = System.Drawing.Color.White;
            this.btnDownSDK.Location = new System.Drawing.Point(467, 29);
            this.btnDownSDK.Name = "btnDownSDK";
            this.btnDownSDK.Size = new System.Drawing.Size(165, 31);
            this.btnDownSDK.TabIndex = 24;
            this.btnDownSDK.Text = "下载算法SDK文件";
            this.btnDownSDK.UseVisualStyleBackColor = false;
            this.btnDownSDK.Click += new System.EventHandler(this.btnDownSDK_Click);
            // 
            // cbChoosePro
            // 
            this.cbChoosePro.FormattingEnabled = true;
            this.cbChoosePro.Items.AddRange(new object[] {
            "星禾海豚算法",
            "星禾&云启联合算法"});
            this.cbChoosePro.Location = new System.Drawing.Point(13, 32);
            this.cbChoosePro.Name = "cbChoosePro";
            this.cbChoosePro.Size = new System.Drawing.Size(446, 27);
            this.cbChoosePro.TabIndex = 0;
            // 
            // btnUpdate
            // 
            this.btnUpdate.BackColor = System.Drawing.Color.FromArgb(255, 223, 37);
            this.btnUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUpdate.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnUpdate.ForeColor = System.Drawing.Color.Black;
            this.btnUpdate.Location = new System.Drawing.Point(415, 403);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(135, 51);
            this.btnUpdate.TabIndex = 31;
            this.btnUpdate.Text = "检查更新";
            this.btnUpdate.UseVisualStyleBackColor = false;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnProbation
            // 
            this.btnProbation.BackColor = System.Drawing.Color.FromArgb(255, 223, 37);
            this.btnProbation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnProbation.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnProbation.ForeColor = System.Drawing.Color.Black;
            this.btnProbation.Location = new System.Drawing.Point(265, 403);
            this.btnProbation.Name = "btnProbation";
            this.btnProbation.Size = new System.Drawing.Size(135, 51);
            this.btnProbation.TabIndex = 30;
            this.btnProbation.Text = "试用15天\r\n到期联系服务商购买";
            this.btnProbation.UseVisualStyleBackColor = false;
            this.btnProbation.Visible = false;
            this.btnProbation.Click += new System.EventHandler(this.btnProbation_Click);
            // 
            // gptop
            // 
            this.gptop.Controls.Add(this.btnUnBind);
            this.gptop.Controls.Add(this.btnkeyboard);
            this.gptop.Controls.Add(this.btnInitPos);
            this.gptop.Controls.Add(this.txtSnNo);
            this.gptop.Controls.Add(this.label1);
            this.gptop.Controls.Add(this.txtStatus);
            this.gptop.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.gptop.Location = new System.Drawing.Point(13, 84);
            this.gptop.Name = "gptop";
            this.gptop.Size = new System.Drawing.Size(691, 75);
            this.gptop.TabIndex = 20;
            this.gptop.TabStop = false;
            this.gptop.Text = "激活设置";
            // 
            // btnUnBind
            // 
            this.btnUnBind.BackColor = System.Drawing.Color.FromArgb(22, 155, 213);
            this.btnUnBind.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUnBind.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.btnUnBind.ForeColor = System.Drawing.Color.White;
            this.btnUnBind.Location = new System.Drawing.Point(587, 33);
            this.btnUnBind.Name = "btnUnBind";
            this.btnUnBind.Size = new System.Drawing.Size(89, 31);
            this.btnUnBind.TabIndex = 24;
            this.btnUnBind.Text = "解绑";
            this.btnUnBind.UseVisualStyleBackColor = false;
            this.btnUnBind.Click += new System.EventHandler(this.btnUnBind_Click);
            // 
            // btnkeyboard
            // 
            this.btnkeyboard.BackgroundImage = global::Km_CalculateWeightScale.Properties.Resources.keyboard;
            this.btnkeyboard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnkeyboard.Location = new System.Drawing.Point(358, 33);
            this.btnkeyboard.Name = "btnkeyboard";
            this.btnkeyboard.Size = new System.Drawing.Size(33, 31);
            this.btnkeyboard.TabIndex = 20;
            this.btnkeyboard.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnkeyboard_MouseDown);
            // 
            // btnInitPos
            // 
            this.btnInitPos.BackColor = System.Drawing.Color.FromArgb(22, 155, 213);
            this.btnInitPos.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInitPos.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.btnInitPos.ForeColor = System.Drawing.Color.White;
            this.btnInitPos.Location = new System.Drawing.Point(467, 33);
            this.btnInitPos.Name = "btnInitPos";
            this.btnInitPos.Size = new System.Drawing.Size(89, 31);
            this.btnInitPos.TabIndex = 23;
            this.btnInitPos.Text = "激活";
            this.btnInitPos.UseVisualStyleBackColor = false;
            this.btnInitPos.Click += new System.EventHandler(this.btnInitPos_Click);
            // 
            // txtSnNo
            // 
            this.txtSnNo.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.txtSnNo.Location = new System.Drawing.Point(65, 36);
            this.txtSnNo.Name = "txtSnNo";
            this.txtSnNo.PromptColor = System.Drawing.Color.Gray;
            this.txtSnNo.PromptFont = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtSnNo.PromptText = "请输入慧眼AI激活码";
            this.txtSnNo.Size = new System.Drawing.Size(292, 24);
            this.txtSnNo.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label1.Location = new System.Drawing.Point(6, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 19);
            this.label1.TabIndex = 4;
            this.label1.Text = "激活码";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtStatus
            // 
            this.txtStatus.AutoSize = true;
            this.txtStatus.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.txtStatus.Location = new System.Drawing.Point(398, 39);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.Size = new System.Drawing.Size(15, 19);
            this.txtStatus.TabIndex = 11;
            this.txtStatus.Text = "_";
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExit.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnExit.ForeColor = System.Drawing.Color.Black;
            this.btnExit.Location = new System.Drawing.Point(566, 403);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(135, 51);
            this.btnExit.TabIndex = 29;
            this.btnExit.Text = "退出";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ucSpeedMoney);
            this.groupBox1.Controls.Add(this.ucShowMoney);
            this.groupBox1.Controls.Add(this.numWeight);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.ucSpeech);
            this.groupBox1.Controls.Add(this.numMatchCnt);
            this.groupBox1.Controls.Add(this.lbMatchCnt);
            this.groupBox1.Controls.Add(this.btnPreMatch);
            this.groupBox1.Controls.Add(this.ucPriceunit);
            this.groupBox1.Controls.Add(this.ucScale25);
            this.groupBox1.Controls.Add(this.btnDown);
            this.groupBox1.Controls.Add(this.btnClear);
            this.groupBox1.Controls.Add(this.btnImport);
            this.groupBox1.Controls.Add(this.btnExport);
            this.groupBox1.Controls.Add(this.btnSetCamera);
            this.groupBox1.Controls.Add(this.ucShowImag);
            this.groupBox1.Controls.Add(this.ucMatchStable);
            this.groupBox1.Controls.Add(this.ucLog);
            this.groupBox1.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.groupBox1.Location = new System.Drawing.Point(13, 165);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(691, 178);
            this.groupBox1.TabIndex = 21;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "识别设置";
            // 
            // ucSpeedMoney
            // 
            this.ucSpeedMoney.BackColor = System.Drawing.Color.Transparent;
            this.ucSpeedMoney.Checked = false;
            this.ucSpeedMoney.Font = new System.Drawing.Font("微软雅黑", 8.5F);
            this.ucSpeedMoney.Location = new System.Drawing.Point(375, 142);
            this.ucSpeedMoney.Name = "ucSpeedMoney";
            this.ucSpeedMoney.Padding = new System.Windows.Forms.Padding(1);
            this.ucSpeedMoney.Size = new System.Drawing.Size(108, 30);
            this.ucSpeedMoney.TabIndex = 39;
            this.ucSpeedMoney.TextValue = "播报预估金额";
            this.ucSpeedMoney.CheckedChangeEvent += new System.EventHandler(this.ucSpeedMoney_CheckedChangeEvent);
            // 
            // ucShowMoney
            // 
            this.ucShowMoney.BackColor = System.Drawing.Color.Transparent;
            this.ucShowMoney.Checked = false;
            this.ucShowMoney.Font = new System.Drawing.Font("微软雅黑", 8.5F);
            this.ucShowMoney.Location = new System.Drawing.Point(195, 142);
            this.ucShowMoney.Name = "ucShowMoney";
            this.ucShowMoney.Padding = new System.Windows.Forms.Padding(1);
            this.ucShowMoney.Size = new System.Drawing.Size(108, 30);
            this.ucShowMoney.TabIndex = 38;
            this.ucShowMoney.TextValue = "显示预估金额";
            this.ucShowMoney.CheckedChangeEvent += new System.EventHandler(this.ucShowMoney_CheckedChangeEvent);
            // 
            // numWeight
            // 
            this.numWeight.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.numWeight.Location = new System.Drawing.Point(634, 77);
            this.numWeight.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.numWeight.Name = "numWeight";
            this.numWeight.Size = new System.Drawing.Size(44, 23);
            this.numWeight.TabIndex = 37;
            this.numWeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numWeight.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numWeight.ValueChanged += new System.EventHandler(this.numWeight_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.label2.Location = new System.Drawing.Point(536, 80);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 17);
            this.label2.TabIndex = 36;
            this.label2.Text = "最小识别重量(g)";
            // 
            // ucSpeech
            // 
            this.ucSpeech.BackColor = System.Drawing.Color.Transparent;
            this.ucSpeech.Checked = false;
            this.ucSpeech.Font = new System.Drawing.Font("微软雅黑", 8.5F);
            this.ucSpeech.Location = new System.Drawing.Point(15, 110);
            this.ucSpeech.Name = "ucSpeech";
            this.ucSpeech.Padding = new System.Windows.Forms.Padding(1);
            this.ucSpeech.Size = new System.Drawing.Size(130, 30);
            this.ucSpeech.TabIndex = 35;
            this.ucSpeech.TextValue = "开启语音播报";
            this.ucSpeech.CheckedChangeEvent += new System.EventHandler(this.ucSpeech_CheckedChangeEvent);
            // 
            // numMatchCnt
            // 
            this.numMatchCnt.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.numMatchCnt.Location = new System.Drawing.Point(459, 77);
            this.numMatchCnt.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.numMatchCnt.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numMatchCnt.Name = "numMatchCnt";
            this.numMatchCnt.Size = new System.Drawing.Size(44, 23);
            this.numMatchCnt.TabIndex = 34;
            this.numMatchCnt.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numMatchCnt.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numMatchCnt.ValueChanged += new System.EventHandler(this.numMatchCnt_ValueChanged);
            // 
            // lbMatchCnt
            // 
            this.lbMatchCnt.AutoSize = true;
            this.lbMatchCnt.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lbMatchCnt.ForeColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.lbMatchCnt.Location = new System.Drawing.Point(355, 80);
            this.lbMatchCnt.Name = "lbMatchCnt";
            this.lbMatchCnt.Size = new System.Drawing.Size(104, 17);
            this.lbMatchCnt.TabIndex = 33;
            this.lbMatchCnt.Text = "识别结果显示数量";
            // 
            // btnPreMatch
            // 
            this.btnPreMatch.BackColor = System.Drawing.Color.FromArgb(22, 155, 213);
            this.btnPreMatch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPreMatch.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.btnPreMatch.ForeColor = System.Drawing.Color.White;
            this.btnPreMatch.Location = new System.Drawing.Point(15, 71);
            this.btnPreMatch.Name = "btnPreMatch";
            this.btnPreMatch.Size = new System.Drawing.Size(116, 33);
            this.btnPreMatch.TabIndex = 31;
            this.btnPreMatch.Text = "预识别";
            this.btnPreMatch.UseVisualStyleBackColor = false;
            this.btnPreMatch.Click += new System.EventHandler(this.btnPreMatch_Click);
            // 
            // ucPriceunit
            // 
            this.ucPriceunit.BackColor = System.Drawing.Color.Transparent;
            this.ucPriceunit.Checked = false;
            this.ucPriceunit.Font = new System.Drawing.Font("微软雅黑", 8.5F);
            this.ucPriceunit.Location = new System.Drawing.Point(567, 110);
            this.ucPriceunit.Name = "ucPriceunit";
            this.ucPriceunit.Padding = new System.Windows.Forms.Padding(1);
            this.ucPriceunit.Size = new System.Drawing.Size(90, 30);
            this.ucPriceunit.TabIndex = 30;
            this.ucPriceunit.TextValue = "按斤取价";
            this.ucPriceunit.CheckedChangeEvent += new System.EventHandler(this.ucPriceunit_CheckedChangeEvent);
            // 
            // ucScale25
            // 
            this.ucScale25.BackColor = System.Drawing.Color.Transparent;
            this.ucScale25.Checked = false;
            this.ucScale25.Font = new System.Drawing.Font("微软雅黑", 8.5F);
            this.ucScale25.Location = new System.Drawing.Point(533, 142);
            this.ucScale25.Name = "ucScale25";
            this.ucScale25.Padding = new System.Windows.Forms.Padding(1);
            this.ucScale25.Size = new System.Drawing.Size(145, 30);
            this.ucScale25.TabIndex = 29;
            this.ucScale25.TextValue = "识别界面嵌入式显示";
            this.ucScale25.Visible = false;
            this.ucScale25.CheckedChangeEvent += new System.EventHandler(this.ucScale25_CheckedChangeEvent);
            // 
            // btnDown
            // 
            this.btnDown.BackColor = System.Drawing.Color.FromArgb(22, 155, 213);
            this.btnDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDown.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.btnDown.ForeColor = System.Drawing.Color.White;
            this.btnDown.Location = new System.Drawing.Point(195, 71);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(116, 33);
            this.btnDown.TabIndex = 28;
            this.btnDown.Text = "下载配图";
            this.btnDown.UseVisualStyleBackColor = false;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnClear
            // 
            this.btnClear.BackColor = System.Drawing.Color.FromArgb(22, 155, 213);
            this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClear.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.btnClear.ForeColor = System.Drawing.Color.White;
            this.btnClear.Location = new System.Drawing.Point(555, 31);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(116, 33);
            this.btnClear.TabIndex = 27;
            this.btnClear.Text = "清空学习数据";
            this.btnClear.UseVisualStyleBackColor = false;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnImport
            // 
            this.btnImport.BackColor = System.Drawing.Color.FromArgb(22, 155, 213);
            this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImport.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.btnImport.ForeColor = System.Drawing.Color.White;
            this.btnImport.Location = new System.Drawing.Point(375, 31);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(116, 33);
            this.btnImport.TabIndex = 26;
            this.btnImport.Text = "导入学习数据";
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.BackColor = System.Drawing.Color.FromArgb(22, 155, 213);
            this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExport.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.btnExport.ForeColor = System.Drawing.Color.White;
            this.btnExport.Location = new System.Drawing.Point(195, 31);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(116, 33);
            this.btnExport.TabIndex = 25;
            this.btnExport.Text = "导出学习数据";
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnSetCamera
            // 
            this.btnSetCamera.BackColor = System.Drawing.Color.FromArgb(22, 155, 213);
            this.btnSetCamera.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSetCamera.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.btnSetCamera.ForeColor = System.Drawing.Color.White;
            this.btnSetCamera.Location = new System.Drawing.Point(15, 31);
            this.btnSetCamera.Name = "btnSetCamera";
            this.btnSetCamera.Size = new System.Drawing.Size(116, 33);
            this.btnSetCamera.TabIndex = 24;
            this.btnSetCamera.Text = "调整识别区域";
            this.btnSetCamera.UseVisualStyleBackColor = false;
            this.btnSetCamera.Click += new System.EventHandler(this.btnSetCamera_Click);
            // 
            // ucShowImag
            // 
            this.ucShowImag.BackColor = System.Drawing.Color.Transparent;
            this.ucShowImag.Checked = false;
            this.ucShowImag.Font = new System.Drawing.Font("微软雅黑", 8.5F);
            this.ucShowImag.Location = new System.Drawing.Point(195, 110);
            this.ucShowImag.Name = "ucShowImag";
            this.ucShowImag.Padding = new System.Windows.Forms.Padding(1);
            this.ucShowImag.Size = new System.Drawing.Size(90, 30);
            this.ucShowImag.TabIndex = 19;
            this.ucShowImag.TextValue = "显示图片";
            this.ucShowImag.CheckedChangeEvent += new System.EventHandler(this.ucShowImag_CheckedChangeEvent);
            // 
            // ucMatchStable
            // 
            this.ucMatchStable.BackColor = System.Drawing.Color.Transparent;
            this.ucMatchStable.Checked = false;
            this.ucMatchStable.Font = new System.Drawing.Font("微软雅黑", 8.5F);
            this.ucMatchStable.Location = new System.Drawing.Point(375, 106);
            this.ucMatchStable.Name = "ucMatchStable";
            this.ucMatchStable.Padding = new System.Windows.Forms.Padding(1);
            this.ucMatchStable.Size = new System.Drawing.Size(130, 30);
            this.ucMatchStable.TabIndex = 18;
            this.ucMatchStable.TextValue = "称重稳定后识别";
            this.ucMatchStable.CheckedChangeEvent += new System.EventHandler(this.ucMatchStable_CheckedChangeEvent);
            // 
            // ucLog
            // 
            this.ucLog.BackColor = System.Drawing.Color.Transparent;
            this.ucLog.Checked = false;
            this.ucLog.Font = new System.Drawing.Font("微软雅黑", 8.5F);
            this.ucLog.Location = new System.Drawing.Point(15, 142);
            this.ucLog.Name = "ucLog";
            this.ucLog.Padding = new System.Windows.Forms.Padding(1);
            this.ucLog.Size = new System.Drawing.Size(90, 30);
            this.ucLog.TabIndex = 6;
            this.ucLog.TextValue = "记录日志";
            this.ucLog.CheckedChangeEvent += new System.EventHandler(this.ucLog_CheckedChangeEvent);
            // 
            // lb_tip
            // 
            this.lb_tip.AutoEllipsis = true;
            this.lb_tip.AutoSize = true;
            this.lb_tip.Location = new System.Drawing.Point(13, 356);
            this.lb_tip.Name = "lb_tip";
            this.lb_tip.Size = new System.Drawing.Size(246, 119);
            this.lb_tip.TabIndex = 10;
            this.lb_tip.Text = "提示：\r\n\r\n1.激活成功后，方可使用慧眼AI识别；\r\n\r\n2.通过调整摄像头识别区域增加AI识别准确度\r\n\r\n3.清空学习数据后需要重新学习";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txtDownTip);
            this.panel2.Controls.Add(this.picLoad);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(728, 3);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(1);
            this.panel2.Size = new System.Drawing.Size(1, 479);
            this.panel2.TabIndex = 34;
            // 
            // txtDownTip
            // 
            this.txtDownTip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtDownTip.Location = new System.Drawing.Point(1, 319);
            this.txtDownTip.Name = "txtDownTip";
            this.txtDownTip.Size = new System.Drawing.Size(0, 93);
            this.txtDownTip.TabIndex = 36;
            this.txtDownTip.Text = "正在下载，请稍候......";
            this.txtDownTip.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picLoad
            // 
            this.picLoad.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picLoad.Dock = System.Windows.Forms.DockStyle.Top;
            this.picLoad.Image = global::Km_CalculateWeightScale.Properties.Resources.Loading;
            this.picLoad.Location = new System.Drawing.Point(1, 1);
            this.picLoad.Name = "picLoad";
            this.picLoad.Size = new System.Drawing.Size(0, 318);
            this.picLoad.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picLoad.TabIndex = 35;
            this.picLoad.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnBack);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(1, 412);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(0, 66);
            this.panel3.TabIndex = 34;
            // 
            // btnBack
            // 
            this.btnBack.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
            this.btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBack.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnBack.ForeColor = System.Drawing.Color.Black;
            this.btnBack.Location = new System.Drawing.Point(566, 7);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(135, 51);
            this.btnBack.TabIndex = 33;
            this.btnBack.Text = "返回";
            this.btnBack.UseVisualStyleBackColor = false;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // layout
            // 
            this.layout.ColumnCount = 2;
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 0F));
            this.layout.Controls.Add(this.panel2, 1, 0);
            this.layout.Controls.Add(this.panel1, 0, 0);
            this.layout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout.Location = new System.Drawing.Point(1, 31);
            this.layout.Name = "layout";
            this.layout.RowCount = 1;
            this.layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout.Size = new System.Drawing.Size(725, 485);
            this.layout.TabIndex = 33;
            // 
            // FrmAISetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(727, 517);
            this.Controls.Add(this.layout);
            this.FormTitle = "星禾慧眼AI设置";
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAISetting";
            this.ShowClose = true;
            this.ShowInTaskbar = false;
            this.Text = "星禾慧眼AI设置";
            this.Controls.SetChildIndex(this.layout, 0);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.gptop.ResumeLayout(false);
            this.gptop.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMatchCnt)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLoad)).EndInit();
            this.panel3.ResumeLayout(false);
            this.layout.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnDownSDK;
        private System.Windows.Forms.ComboBox cbChoosePro;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnProbation;
        private System.Windows.Forms.GroupBox gptop;
        private System.Windows.Forms.Button btnUnBind;
        private System.Windows.Forms.Panel btnkeyboard;
        private System.Windows.Forms.Button btnInitPos;
        private Lib_Common.Controls.UcTextBox txtSnNo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label txtStatus;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.GroupBox groupBox1;
        private Lib_Common.Controls.UCCheckBox ucSpeedMoney;
        private Lib_Common.Controls.UCCheckBox ucShowMoney;
        private System.Windows.Forms.NumericUpDown numWeight;
        private System.Windows.Forms.Label label2;
        private Lib_Common.Controls.UCCheckBox ucSpeech;
        private System.Windows.Forms.NumericUpDown numMatchCnt;
        private System.Windows.Forms.Label lbMatchCnt;
        private System.Windows.Forms.Button btnPreMatch;
        private Lib_Common.Controls.UCCheckBox ucPriceunit;
        private Lib_Common.Controls.UCCheckBox ucScale25;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnSetCamera;
        private Lib_Common.Controls.UCCheckBox ucShowImag;
        private Lib_Common.Controls.UCCheckBox ucMatchStable;
        private Lib_Common.Controls.UCCheckBox ucLog;
        private System.Windows.Forms.Label lb_tip;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label txtDownTip;
        private System.Windows.Forms.PictureBox picLoad;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.TableLayoutPanel layout;
        private System.Windows.Forms.Label txtVersion;
    }
}
