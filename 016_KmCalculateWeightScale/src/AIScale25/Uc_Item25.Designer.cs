using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.AIScale25
{
	public partial class Uc_Item25
	{
		private IContainer components;

		private Label txtName;

		private Label txtBar;

		private Label txtPrice;

		private PictureBox pImage;

		private TableLayoutPanel lo_main;

		private Label txtMoney;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			txtName = new Label();
			txtBar = new Label();
			txtPrice = new Label();
			pImage = new PictureBox();
			lo_main = new TableLayoutPanel();
			txtMoney = new Label();
			((ISupportInitialize)pImage).BeginInit();
			lo_main.SuspendLayout();
			SuspendLayout();
			lo_main.SetColumnSpan(txtName, 2);
			txtName.Dock = DockStyle.Fill;
			txtName.Font = new Font("微软雅黑", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 134);
			txtName.Location = new Point(91, 0);
			txtName.Name = "txtName";
			txtName.Size = new Size(200, 46);
			txtName.TabIndex = 0;
			txtName.Text = "示例商品";
			txtName.TextAlign = ContentAlignment.MiddleCenter;
			txtName.Click += new System.EventHandler(txtName_Click);
			txtBar.Dock = DockStyle.Fill;
			txtBar.Font = new Font("微软雅黑", 10.5F);
			txtBar.Location = new Point(91, 46);
			txtBar.Name = "txtBar";
			txtBar.Size = new Size(96, 23);
			txtBar.TabIndex = 2;
			txtBar.Text = "110001";
			txtBar.TextAlign = ContentAlignment.MiddleLeft;
			txtBar.Click += new System.EventHandler(txtBar_Click);
			txtPrice.Dock = DockStyle.Fill;
			txtPrice.Font = new Font("微软雅黑", 9F);
			txtPrice.ForeColor = Color.Red;
			txtPrice.Location = new Point(193, 46);
			txtPrice.Name = "txtPrice";
			txtPrice.Size = new Size(98, 23);
			txtPrice.TabIndex = 3;
			txtPrice.Text = "10.88/Kg";
			txtPrice.TextAlign = ContentAlignment.MiddleRight;
			txtPrice.Click += new System.EventHandler(txtPrice_Click);
			pImage.BackColor = Color.White;
			pImage.BackgroundImageLayout = ImageLayout.Stretch;
			pImage.Dock = DockStyle.Fill;
			pImage.Location = new Point(3, 3);
			pImage.Name = "pImage";
			lo_main.SetRowSpan(pImage, 3);
			pImage.Size = new Size(82, 86);
			pImage.TabIndex = 5;
			pImage.TabStop = false;
			pImage.Click += new System.EventHandler(pImage_Click);
			lo_main.ColumnCount = 3;
			lo_main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
			lo_main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
			lo_main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
			lo_main.Controls.Add(txtPrice, 2, 1);
			lo_main.Controls.Add(txtBar, 1, 1);
			lo_main.Controls.Add(txtName, 1, 0);
			lo_main.Controls.Add(pImage, 0, 0);
			lo_main.Controls.Add(txtMoney, 1, 2);
			lo_main.Dock = DockStyle.Fill;
			lo_main.Location = new Point(3, 4);
			lo_main.Name = "lo_main";
			lo_main.RowCount = 3;
			lo_main.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			lo_main.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
			lo_main.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
			lo_main.Size = new Size(294, 92);
			lo_main.TabIndex = 1;
			lo_main.SetColumnSpan(txtMoney, 2);
			txtMoney.Dock = DockStyle.Fill;
			txtMoney.Font = new Font("微软雅黑", 10.5F);
			txtMoney.Location = new Point(91, 69);
			txtMoney.Name = "txtMoney";
			txtMoney.Size = new Size(200, 23);
			txtMoney.TabIndex = 6;
			txtMoney.Text = "预估金额:0元";
			txtMoney.TextAlign = ContentAlignment.MiddleLeft;
			txtMoney.Visible = false;
			AutoScaleDimensions = new SizeF(7F, 17F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.White;
			Controls.Add(lo_main);
			Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
			Margin = new Padding(3, 4, 3, 4);
			Name = "Uc_Item25";
			Padding = new Padding(3, 4, 3, 4);
			Size = new Size(300, 100);
			((ISupportInitialize)pImage).EndInit();
			lo_main.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
