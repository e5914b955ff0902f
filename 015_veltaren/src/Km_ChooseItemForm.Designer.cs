namespace veltaren
{
    partial class Km_ChooseItemForm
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
            this.tvChoose = new System.Windows.Forms.TreeView();
            this.dgv_items = new System.Windows.Forms.DataGridView();
            this.item_no = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.item_sunno = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.item_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sale_price = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.item_clsno = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.item_clsname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sup_no = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sup_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.item_brand = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.item_brname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_items)).BeginInit();
            this.SuspendLayout();
            // 
            // tvChoose
            // 
            this.tvChoose.Location = new System.Drawing.Point(12, 12);
            this.tvChoose.Name = "tvChoose";
            this.tvChoose.Size = new System.Drawing.Size(155, 437);
            this.tvChoose.TabIndex = 0;
            this.tvChoose.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvChoose_AfterSelect);
            // 
            // dgv_items
            // 
            this.dgv_items.AllowUserToAddRows = false;
            this.dgv_items.BackgroundColor = System.Drawing.Color.White;
            this.dgv_items.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_items.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_items.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.item_no,
            this.item_sunno,
            this.item_name,
            this.sale_price,
            this.item_clsno,
            this.item_clsname,
            this.sup_no,
            this.sup_name,
            this.item_brand,
            this.item_brname});
            this.dgv_items.Location = new System.Drawing.Point(173, 12);
            this.dgv_items.Name = "dgv_items";
            this.dgv_items.RowHeadersVisible = false;
            this.dgv_items.RowTemplate.Height = 23;
            this.dgv_items.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_items.Size = new System.Drawing.Size(551, 437);
            this.dgv_items.TabIndex = 1;
            // 
            // item_no
            // 
            this.item_no.DataPropertyName = "item_no";
            this.item_no.HeaderText = "商品编码";
            this.item_no.Name = "item_no";
            this.item_no.ReadOnly = true;
            // 
            // item_sunno
            // 
            this.item_sunno.DataPropertyName = "item_subno";
            this.item_sunno.HeaderText = "商品条码";
            this.item_sunno.Name = "item_sunno";
            this.item_sunno.ReadOnly = true;
            // 
            // item_name
            // 
            this.item_name.DataPropertyName = "item_name";
            this.item_name.HeaderText = "商品名称";
            this.item_name.Name = "item_name";
            this.item_name.ReadOnly = true;
            // 
            // sale_price
            // 
            this.sale_price.DataPropertyName = "sale_price";
            this.sale_price.HeaderText = "售价";
            this.sale_price.Name = "sale_price";
            this.sale_price.ReadOnly = true;
            // 
            // item_clsno
            // 
            this.item_clsno.DataPropertyName = "item_clsno";
            this.item_clsno.HeaderText = "类别编码";
            this.item_clsno.Name = "item_clsno";
            this.item_clsno.ReadOnly = true;
            // 
            // item_clsname
            // 
            this.item_clsname.DataPropertyName = "item_clsname";
            this.item_clsname.HeaderText = "类别名称";
            this.item_clsname.Name = "item_clsname";
            this.item_clsname.ReadOnly = true;
            // 
            // sup_no
            // 
            this.sup_no.DataPropertyName = "sup_no";
            this.sup_no.HeaderText = "供应商编码";
            this.sup_no.Name = "sup_no";
            this.sup_no.ReadOnly = true;
            // 
            // sup_name
            // 
            this.sup_name.DataPropertyName = "sup_name";
            this.sup_name.HeaderText = "供应商名称";
            this.sup_name.Name = "sup_name";
            this.sup_name.ReadOnly = true;
            // 
            // item_brand
            // 
            this.item_brand.DataPropertyName = "item_brand";
            this.item_brand.HeaderText = "品牌编码";
            this.item_brand.Name = "item_brand";
            this.item_brand.ReadOnly = true;
            // 
            // item_brname
            // 
            this.item_brname.DataPropertyName = "item_brname";
            this.item_brname.HeaderText = "品牌名称";
            this.item_brname.Name = "item_brname";
            this.item_brname.ReadOnly = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(387, 466);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 33);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(296, 466);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 33);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定(&Q)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // Km_ChooseItemForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(736, 511);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.dgv_items);
            this.Controls.Add(this.tvChoose);
            this.Name = "Km_ChooseItemForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "商品选择";
            this.Load += new System.EventHandler(this.KM_ChooseItemForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_items)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TreeView tvChoose;
        private System.Windows.Forms.DataGridView dgv_items;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn item_no;
        private System.Windows.Forms.DataGridViewTextBoxColumn item_sunno;
        private System.Windows.Forms.DataGridViewTextBoxColumn item_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn sale_price;
        private System.Windows.Forms.DataGridViewTextBoxColumn item_clsno;
        private System.Windows.Forms.DataGridViewTextBoxColumn item_clsname;
        private System.Windows.Forms.DataGridViewTextBoxColumn sup_no;
        private System.Windows.Forms.DataGridViewTextBoxColumn sup_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn item_brand;
        private System.Windows.Forms.DataGridViewTextBoxColumn item_brname;
    }
}
