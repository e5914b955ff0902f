namespace Km_CalculateWeightScale.AIScale20
{
    partial class Uc_Item20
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txtName = new System.Windows.Forms.Label();
            this.txtImg = new System.Windows.Forms.Label();
            this.txtBar = new System.Windows.Forms.Label();
            this.txtPrice = new System.Windows.Forms.Label();
            this.txtIndex = new System.Windows.Forms.Label();
            this.pImage = new System.Windows.Forms.PictureBox();
            this.txtMoney = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pImage)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 11F));
            this.tableLayoutPanel1.Controls.Add(this.txtName, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtImg, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtBar, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtPrice, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtIndex, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pImage, 5, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtMoney, 1, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 4);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(221, 287);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // txtName
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtName, 3);
            this.txtName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtName.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtName.Location = new System.Drawing.Point(28, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(179, 50);
            this.txtName.TabIndex = 0;
            this.txtName.Text = "示例商品";
            this.txtName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtName.Click += new System.EventHandler(this.txtName_Click);
            // 
            // txtImg
            // 
            this.txtImg.AutoSize = true;
            this.txtImg.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(176)))), ((int)(((byte)(35)))));
            this.tableLayoutPanel1.SetColumnSpan(this.txtImg, 4);
            this.txtImg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtImg.Font = new System.Drawing.Font("微软雅黑", 25F);
            this.txtImg.ForeColor = System.Drawing.Color.White;
            this.txtImg.Location = new System.Drawing.Point(13, 50);
            this.txtImg.Name = "txtImg";
            this.txtImg.Size = new System.Drawing.Size(194, 187);
            this.txtImg.TabIndex = 1;
            this.txtImg.Text = "示例商品";
            this.txtImg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtImg.Click += new System.EventHandler(this.pImg_Click);
            // 
            // txtBar
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtBar, 2);
            this.txtBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtBar.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.txtBar.Location = new System.Drawing.Point(13, 237);
            this.txtBar.Name = "txtBar";
            this.txtBar.Size = new System.Drawing.Size(94, 25);
            this.txtBar.TabIndex = 2;
            this.txtBar.Text = "110001";
            this.txtBar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtBar.Click += new System.EventHandler(this.txtBar_Click);
            // 
            // txtPrice
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtPrice, 2);
            this.txtPrice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPrice.Font = new System.Drawing.Font("微软雅黑", 11.5F);
            this.txtPrice.ForeColor = System.Drawing.Color.Red;
            this.txtPrice.Location = new System.Drawing.Point(113, 237);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new System.Drawing.Size(94, 25);
            this.txtPrice.TabIndex = 3;
            this.txtPrice.Text = "10.88/Kg";
            this.txtPrice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtPrice.Click += new System.EventHandler(this.txtPrice_Click);
            // 
            // txtIndex
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtIndex, 2);
            this.txtIndex.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtIndex.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtIndex.Location = new System.Drawing.Point(3, 0);
            this.txtIndex.Name = "txtIndex";
            this.txtIndex.Size = new System.Drawing.Size(19, 50);
            this.txtIndex.TabIndex = 4;
            this.txtIndex.Text = "①";
            this.txtIndex.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pImage
            // 
            this.pImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pImage.Location = new System.Drawing.Point(213, 53);
            this.pImage.Name = "pImage";
            this.pImage.Size = new System.Drawing.Size(5, 181);
            this.pImage.TabIndex = 5;
            this.pImage.TabStop = false;
            this.pImage.Visible = false;
            this.pImage.Click += new System.EventHandler(this.PImage_Click);
            // 
            // txtMoney
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtMoney, 4);
            this.txtMoney.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMoney.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.txtMoney.Location = new System.Drawing.Point(13, 262);
            this.txtMoney.Name = "txtMoney";
            this.txtMoney.Size = new System.Drawing.Size(194, 25);
            this.txtMoney.TabIndex = 6;
            this.txtMoney.Text = "预估金额:0";
            this.txtMoney.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtMoney.Visible = false;
            // 
            // Uc_Item20
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "Uc_Item20";
            this.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Size = new System.Drawing.Size(227, 295);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pImage)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label txtName;
        private System.Windows.Forms.Label txtImg;
        private System.Windows.Forms.Label txtBar;
        private System.Windows.Forms.Label txtPrice;
        private System.Windows.Forms.Label txtIndex;
        private System.Windows.Forms.PictureBox pImage;
        private System.Windows.Forms.Label txtMoney;
    }
}
