using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Km_CalculateWeightScale.AIScale20.UcEditItem
{
    partial class UcEditItem
    {

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.KeyEnter = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.KeyPoint = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.Key00 = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.Key0 = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.KeyClose = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.Key3 = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.Key2 = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.Key1 = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.keyClear = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.Key6 = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.Key5 = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.Key4 = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.KeyBack = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.Key9 = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.Key8 = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.Key7 = new Km_CalculateWeightScale.AIScale20.UcEditItem.BaseNum();
            this.pnEdit = new System.Windows.Forms.Panel();
            this.txtMoney = new System.Windows.Forms.Label();
            this.txtTip = new System.Windows.Forms.Label();
            this.pnQnty = new Km_CalculateWeightScale.AIScale20.UcEditItem.RoundPanel();
            this.txtQnty = new System.Windows.Forms.Label();
            this.lblQnty = new System.Windows.Forms.Label();
            this.pnPrice = new Km_CalculateWeightScale.AIScale20.UcEditItem.RoundPanel();
            this.txtPrice = new System.Windows.Forms.Label();
            this.lblPrice = new System.Windows.Forms.Label();
            this.ucItem = new Km_CalculateWeightScale.AIScale20.Uc_Item20();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tc = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.pnEdit.SuspendLayout();
            this.pnQnty.SuspendLayout();
            this.pnPrice.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.Controls.Add(this.KeyEnter, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.KeyPoint, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.Key00, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.Key0, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.KeyClose, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.Key3, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.Key2, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.Key1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.keyClear, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.Key6, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.Key5, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.Key4, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.KeyBack, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.Key9, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.Key8, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.Key7, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(473, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(316, 297);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // KeyEnter
            // 
            this.KeyEnter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.KeyEnter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.KeyEnter.Key = "Enter";
            this.KeyEnter.KeyFont = new System.Drawing.Font("微软雅黑", 15F);
            this.KeyEnter.KeyName = "确认";
            this.KeyEnter.Location = new System.Drawing.Point(240, 225);
            this.KeyEnter.Name = "KeyEnter";
            this.KeyEnter.Size = new System.Drawing.Size(73, 69);
            this.KeyEnter.TabIndex = 16;
            this.KeyEnter.Ele_ClickAfter += new System.EventHandler(this.KeyEnter_Ele_ClickAfter);
            // 
            // KeyPoint
            // 
            this.KeyPoint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.KeyPoint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.KeyPoint.Key = ".";
            this.KeyPoint.KeyFont = new System.Drawing.Font("微软雅黑", 20.25F);
            this.KeyPoint.KeyName = ".";
            this.KeyPoint.Location = new System.Drawing.Point(161, 225);
            this.KeyPoint.Name = "KeyPoint";
            this.KeyPoint.Size = new System.Drawing.Size(73, 69);
            this.KeyPoint.TabIndex = 15;
            this.KeyPoint.Ele_ClickAfter += new System.EventHandler(this.KeyNum_Click);
            // 
            // Key00
            // 
            this.Key00.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.Key00.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Key00.Key = "00";
            this.Key00.KeyFont = new System.Drawing.Font("微软雅黑", 20.25F);
            this.Key00.KeyName = "00";
            this.Key00.Location = new System.Drawing.Point(82, 225);
            this.Key00.Name = "Key00";
            this.Key00.Size = new System.Drawing.Size(73, 69);
            this.Key00.TabIndex = 14;
            this.Key00.Ele_ClickAfter += new System.EventHandler(this.KeyNum_Click);
            // 
            // Key0
            // 
            this.Key0.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.Key0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Key0.Key = "0";
            this.Key0.KeyFont = new System.Drawing.Font("微软雅黑", 20.25F);
            this.Key0.KeyName = "0";
            this.Key0.Location = new System.Drawing.Point(3, 225);
            this.Key0.Name = "Key0";
            this.Key0.Size = new System.Drawing.Size(73, 69);
            this.Key0.TabIndex = 13;
            this.Key0.Ele_ClickAfter += new System.EventHandler(this.KeyNum_Click);
            // 
            // KeyClose
            // 
            this.KeyClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.KeyClose.Dock = System.Windows.Forms.DockStyle.Fill;
            this.KeyClose.Key = "Close";
            this.KeyClose.KeyFont = new System.Drawing.Font("微软雅黑", 15F);
            this.KeyClose.KeyName = "关闭";
            this.KeyClose.Location = new System.Drawing.Point(240, 151);
            this.KeyClose.Name = "KeyClose";
            this.KeyClose.Size = new System.Drawing.Size(73, 68);
            this.KeyClose.TabIndex = 12;
            this.KeyClose.Ele_ClickAfter += new System.EventHandler(this.KeyClose_Ele_ClickAfter);
            // 
            // Key3
            // 
            this.Key3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.Key3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Key3.Key = "3";
            this.Key3.KeyFont = new System.Drawing.Font("微软雅黑", 20.25F);
            this.Key3.KeyName = "3";
            this.Key3.Location = new System.Drawing.Point(161, 151);
            this.Key3.Name = "Key3";
            this.Key3.Size = new System.Drawing.Size(73, 68);
            this.Key3.TabIndex = 11;
            this.Key3.Ele_ClickAfter += new System.EventHandler(this.KeyNum_Click);
            // 
            // Key2
            // 
            this.Key2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.Key2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Key2.Key = "2";
            this.Key2.KeyFont = new System.Drawing.Font("微软雅黑", 20.25F);
            this.Key2.KeyName = "2";
            this.Key2.Location = new System.Drawing.Point(82, 151);
            this.Key2.Name = "Key2";
            this.Key2.Size = new System.Drawing.Size(73, 68);
            this.Key2.TabIndex = 10;
            this.Key2.Ele_ClickAfter += new System.EventHandler(this.KeyNum_Click);
            // 
            // Key1
            // 
            this.Key1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.Key1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Key1.Key = "1";
            this.Key1.KeyFont = new System.Drawing.Font("微软雅黑", 20.25F);
            this.Key1.KeyName = "1";
            this.Key1.Location = new System.Drawing.Point(3, 151);
            this.Key1.Name = "Key1";
            this.Key1.Size = new System.Drawing.Size(73, 68);
            this.Key1.TabIndex = 9;
            this.Key1.Ele_ClickAfter += new System.EventHandler(this.KeyNum_Click);
            // 
            // keyClear
            // 
            this.keyClear.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.keyClear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.keyClear.Key = "Clear";
            this.keyClear.KeyFont = new System.Drawing.Font("微软雅黑", 15F);
            this.keyClear.KeyName = "清除";
            this.keyClear.Location = new System.Drawing.Point(240, 77);
            this.keyClear.Name = "keyClear";
            this.keyClear.Size = new System.Drawing.Size(73, 68);
            this.keyClear.TabIndex = 8;
            this.keyClear.Ele_ClickAfter += new System.EventHandler(this.KeyClear_Ele_ClickAfter);
            // 
            // Key6
            // 
            this.Key6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.Key6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Key6.Key = "6";
            this.Key6.KeyFont = new System.Drawing.Font("微软雅黑", 20.25F);
            this.Key6.KeyName = "6";
            this.Key6.Location = new System.Drawing.Point(161, 77);
            this.Key6.Name = "Key6";
            this.Key6.Size = new System.Drawing.Size(73, 68);
            this.Key6.TabIndex = 7;
            this.Key6.Ele_ClickAfter += new System.EventHandler(this.KeyNum_Click);
            // 
            // Key5
            // 
            this.Key5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.Key5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Key5.Key = "5";
            this.Key5.KeyFont = new System.Drawing.Font("微软雅黑", 20.25F);
            this.Key5.KeyName = "5";
            this.Key5.Location = new System.Drawing.Point(82, 77);
            this.Key5.Name = "Key5";
            this.Key5.Size = new System.Drawing.Size(73, 68);
            this.Key5.TabIndex = 6;
            this.Key5.Ele_ClickAfter += new System.EventHandler(this.KeyNum_Click);
            // 
            // Key4
            // 
            this.Key4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.Key4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Key4.Key = "4";
            this.Key4.KeyFont = new System.Drawing.Font("微软雅黑", 20.25F);
            this.Key4.KeyName = "4";
            this.Key4.Location = new System.Drawing.Point(3, 77);
            this.Key4.Name = "Key4";
            this.Key4.Size = new System.Drawing.Size(73, 68);
            this.Key4.TabIndex = 5;
            this.Key4.Ele_ClickAfter += new System.EventHandler(this.KeyNum_Click);
            // 
            // KeyBack
            // 
            this.KeyBack.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.KeyBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.KeyBack.Key = "Back";
            this.KeyBack.KeyFont = new System.Drawing.Font("微软雅黑", 20.25F);
            this.KeyBack.KeyName = "←";
            this.KeyBack.Location = new System.Drawing.Point(240, 3);
            this.KeyBack.Name = "KeyBack";
            this.KeyBack.Size = new System.Drawing.Size(73, 68);
            this.KeyBack.TabIndex = 4;
            this.KeyBack.Ele_ClickAfter += new System.EventHandler(this.KeyBack_Ele_ClickAfter);
            // 
            // Key9
            // 
            this.Key9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.Key9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Key9.Key = "9";
            this.Key9.KeyFont = new System.Drawing.Font("微软雅黑", 20.25F);
            this.Key9.KeyName = "9";
            this.Key9.Location = new System.Drawing.Point(161, 3);
            this.Key9.Name = "Key9";
            this.Key9.Size = new System.Drawing.Size(73, 68);
            this.Key9.TabIndex = 3;
            this.Key9.Ele_ClickAfter += new System.EventHandler(this.KeyNum_Click);
            // 
            // Key8
            // 
            this.Key8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.Key8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Key8.Key = "8";
            this.Key8.KeyFont = new System.Drawing.Font("微软雅黑", 20.25F);
            this.Key8.KeyName = "8";
            this.Key8.Location = new System.Drawing.Point(82, 3);
            this.Key8.Name = "Key8";
            this.Key8.Size = new System.Drawing.Size(73, 68);
            this.Key8.TabIndex = 2;
            this.Key8.Ele_ClickAfter += new System.EventHandler(this.KeyNum_Click);
            // 
            // Key7
            // 
            this.Key7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.Key7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Key7.Key = "7";
            this.Key7.KeyFont = new System.Drawing.Font("微软雅黑", 20.25F);
            this.Key7.KeyName = "7";
            this.Key7.Location = new System.Drawing.Point(3, 3);
            this.Key7.Name = "Key7";
            this.Key7.Size = new System.Drawing.Size(73, 68);
            this.Key7.TabIndex = 1;
            this.Key7.Ele_ClickAfter += new System.EventHandler(this.KeyNum_Click);
            this.Key7.Click += new System.EventHandler(this.KeyNum_Click);
            // 
            // pnEdit
            // 
            this.pnEdit.Controls.Add(this.txtMoney);
            this.pnEdit.Controls.Add(this.txtTip);
            this.pnEdit.Controls.Add(this.pnQnty);
            this.pnEdit.Controls.Add(this.lblQnty);
            this.pnEdit.Controls.Add(this.pnPrice);
            this.pnEdit.Controls.Add(this.lblPrice);
            this.pnEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnEdit.Location = new System.Drawing.Point(197, 0);
            this.pnEdit.Margin = new System.Windows.Forms.Padding(0);
            this.pnEdit.Name = "pnEdit";
            this.pnEdit.Padding = new System.Windows.Forms.Padding(5);
            this.pnEdit.Size = new System.Drawing.Size(276, 297);
            this.pnEdit.TabIndex = 1;
            // 
            // txtMoney
            // 
            this.txtMoney.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMoney.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);
            this.txtMoney.ForeColor = System.Drawing.Color.Black;
            this.txtMoney.Location = new System.Drawing.Point(5, 206);
            this.txtMoney.Name = "txtMoney";
            this.txtMoney.Size = new System.Drawing.Size(266, 86);
            this.txtMoney.TabIndex = 5;
            this.txtMoney.Text = "修改后预估金额：0.00";
            this.txtMoney.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtTip
            // 
            this.txtTip.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtTip.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.txtTip.ForeColor = System.Drawing.Color.Red;
            this.txtTip.Location = new System.Drawing.Point(5, 165);
            this.txtTip.Name = "txtTip";
            this.txtTip.Size = new System.Drawing.Size(266, 41);
            this.txtTip.TabIndex = 4;
            this.txtTip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnQnty
            // 
            this.pnQnty.Back = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(160)))), ((int)(((byte)(254)))));
            this.pnQnty.BackColor = System.Drawing.Color.White;
            this.pnQnty.Controls.Add(this.txtQnty);
            this.pnQnty.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnQnty.Location = new System.Drawing.Point(5, 118);
            this.pnQnty.MatrixRound = 8;
            this.pnQnty.Name = "pnQnty";
            this.pnQnty.Padding = new System.Windows.Forms.Padding(10);
            this.pnQnty.Size = new System.Drawing.Size(266, 47);
            this.pnQnty.TabIndex = 3;
            // 
            // txtQnty
            // 
            this.txtQnty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtQnty.Font = new System.Drawing.Font("微软雅黑", 15F);
            this.txtQnty.ForeColor = System.Drawing.SystemColors.Highlight;
            this.txtQnty.Location = new System.Drawing.Point(10, 10);
            this.txtQnty.Name = "txtQnty";
            this.txtQnty.Size = new System.Drawing.Size(246, 27);
            this.txtQnty.TabIndex = 1;
            this.txtQnty.Text = "0.00";
            this.txtQnty.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtQnty.Click += new System.EventHandler(this.TxtQnty_Click);
            this.txtQnty.DoubleClick += new System.EventHandler(this.TxtQnty_Click);
            // 
            // lblQnty
            // 
            this.lblQnty.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblQnty.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.lblQnty.Location = new System.Drawing.Point(5, 85);
            this.lblQnty.Name = "lblQnty";
            this.lblQnty.Size = new System.Drawing.Size(266, 33);
            this.lblQnty.TabIndex = 2;
            this.lblQnty.Text = "请输入修改后的数量";
            this.lblQnty.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnPrice
            // 
            this.pnPrice.Back = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(160)))), ((int)(((byte)(254)))));
            this.pnPrice.BackColor = System.Drawing.Color.White;
            this.pnPrice.Controls.Add(this.txtPrice);
            this.pnPrice.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnPrice.Location = new System.Drawing.Point(5, 38);
            this.pnPrice.MatrixRound = 8;
            this.pnPrice.Name = "pnPrice";
            this.pnPrice.Padding = new System.Windows.Forms.Padding(10);
            this.pnPrice.Size = new System.Drawing.Size(266, 47);
            this.pnPrice.TabIndex = 1;
            // 
            // txtPrice
            // 
            this.txtPrice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPrice.Font = new System.Drawing.Font("微软雅黑", 15F);
            this.txtPrice.ForeColor = System.Drawing.SystemColors.Highlight;
            this.txtPrice.Location = new System.Drawing.Point(10, 10);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new System.Drawing.Size(246, 27);
            this.txtPrice.TabIndex = 0;
            this.txtPrice.Text = "0.00";
            this.txtPrice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtPrice.Click += new System.EventHandler(this.TxtPrice_Click);
            this.txtPrice.DoubleClick += new System.EventHandler(this.TxtPrice_Click);
            // 
            // lblPrice
            // 
            this.lblPrice.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblPrice.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.lblPrice.Location = new System.Drawing.Point(5, 5);
            this.lblPrice.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Size = new System.Drawing.Size(266, 33);
            this.lblPrice.TabIndex = 0;
            this.lblPrice.Text = "请输入修改后的价格";
            this.lblPrice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ucItem
            // 
            this.ucItem.BackColor = System.Drawing.Color.White;
            this.ucItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucItem.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucItem.Location = new System.Drawing.Point(0, 0);
            this.ucItem.Margin = new System.Windows.Forms.Padding(0);
            this.ucItem.Name = "ucItem";
            this.ucItem.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucItem.Size = new System.Drawing.Size(197, 297);
            this.ucItem.TabIndex = 2;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel2.Controls.Add(this.ucItem, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.pnEdit, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(789, 297);
            this.tableLayoutPanel2.TabIndex = 3;
            // 
            // tc
            // 
            this.tc.Interval = 200;
            // 
            // UcEditItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UcEditItem";
            this.Size = new System.Drawing.Size(789, 297);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnEdit.ResumeLayout(false);
            this.pnQnty.ResumeLayout(false);
            this.pnPrice.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private TableLayoutPanel tableLayoutPanel1;
        private BaseNum Key7;
        private BaseNum Key9;
        private BaseNum Key8;
        private BaseNum KeyBack;
        private BaseNum Key6;
        private BaseNum Key5;
        private BaseNum Key4;
        private BaseNum keyClear;
        private BaseNum Key1;
        private BaseNum Key2;
        private BaseNum Key3;
        private BaseNum KeyClose;
        private BaseNum Key0;
        private BaseNum Key00;
        private BaseNum KeyPoint;
        private BaseNum KeyEnter;
        private Panel pnEdit;
        private Label lblPrice;
        private RoundPanel pnPrice;
        private RoundPanel pnQnty;
        private Label lblQnty;
        private Uc_Item20 ucItem;
        private TableLayoutPanel tableLayoutPanel2;
        private Label txtPrice;
        private Label txtQnty;
        private Label txtTip;
        private Label txtMoney;
        private Timer tc;
    }
}
