/*
 * Modal dialog in which the user picks a software system from a fixed drop-down list and gets back
 * a short system code. The OK handler maps the selected display name to a code in the public
 * KeyStr field and closes with OK; cancelling closes with No without setting KeyStr. Some of these
 * codes, such as WX, BLD, XWZX and BALANCETOOLDIR:XLS, are the version values that
 * Km_WebAddressForm compares Km_BalanceParm.VsersionSet against.
 */
using System.Windows.Forms;
using System;
using System.Drawing;

namespace veltaren
{
    /// <summary>
    /// 选择软件系统
    /// </summary>
    public class Km_SelectSystem : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private ComboBox cBoxSystem;
        private Button btnOK;
        private Button btnCancal;

        /// <summary>
        /// Code of the chosen system; stays empty until OK is pressed with an item selected.
        /// </summary>
        public string KeyStr = "";
        public Km_SelectSystem()
        {
            InitializeComponent();
        }
       
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The list uses DropDownList style, so the only empty case is no selection at all; the
            // early return keeps the dialog open.
            string str = cBoxSystem.SelectedItem == null ? "" : cBoxSystem.SelectedItem.ToString().Trim();
            if (str == "")//没有Key不允许
            {
                MessageBox.Show("请选择系统类型", "提示信息");
                return;
            }
            // Each of the 21 listed items matches exactly one of these independent checks, so
            // exactly one code is set; two different display names both lead to CX9.
            if(str == "恒远启谋V7.5")
            {
                KeyStr = "PRO";
            }
            if (str == "恒远旅游超市V8")
            {
                KeyStr = "TOU";
            }
            if (str == "恒远智赢V8")
            {
                KeyStr = "ZY";
            }
            if (str == "恒远智赢V9")
            {
                KeyStr = "ZY9";
            }
            if (str == "恒远超鲜9")
            {
                KeyStr = "CX9";
            }
            if (str == "恒远迷你POS")
            {
                KeyStr = "MNP";
            }
            if (str == "恒远批发王V8")
            {
                KeyStr = "PFW";
            }
            if (str == "恒远v3")
            {
                KeyStr = "PROV3";
            }
            if (str == "恒远新瑞通V8")
            {
                KeyStr = "STD";
            }
            if (str == "恒远御商V8")
            {
                KeyStr = "ADV";
            }
            if (str == "恒远御商V9")
            {
                KeyStr = "ADV9";
            }
            if (str == "恒远御商+")
            {
                KeyStr = "ADV10";
            }
            if (str == "恒远服装V8")
            {
                KeyStr = "FZV8";
            }
            if (str == "恒远专卖V10")
            {
                KeyStr = "ES";
            }
            if (str == "恒远专卖V11")
            {
                KeyStr = "ES11";
            }
            if (str == "恒远烘焙")
            {
                KeyStr = "HB";
            }
            if (str == "恒远医药V5")
            {
                KeyStr = "YYV5";
            }
            if (str == "恒远医药V8")
            {
                KeyStr = "YYV8";
            }
            if (str == "恒远天天饮食")
            {
                    KeyStr = "CY_YS";
            }
            if (str == "恒远美食广场")
            {
                KeyStr = "CY_MSGC";
            }
            if (str == "天天美厨（标准版）")
            {
                KeyStr = "CY_MCBZ";
            }
            if (str == "天天美厨（普及版）")
            {
                KeyStr = "CY_MCPJ";
            }
            if (str == "恒远快师傅")
            {
                KeyStr = "CY_KSF";
            }
            if (str == "恒远超鲜V9")
            {
                KeyStr = "CX9";
            }
            if (str == "恒远蛙笑版")
            {
                KeyStr = "WX";
            }
            if (str == "恒远智海鲸")
            {
                KeyStr = "BLD";
            }
            if (str == "恒远城市平台")
            {
                KeyStr = "XWZX";
            }
            if (str == "恒远云帆")
            {
                KeyStr = "BALANCETOOLDIR:XLS";
            }
            if (str == "恒远御鼎")
            {
                KeyStr = "YD01";
            }
            // Closes the modal dialog with OK after KeyStr has been set.
            DialogResult = DialogResult.OK;
        }

        private void btnCancal_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
        }

        private void KM_SelectSystem_Load(object sender, EventArgs e)
        {
            // Opens the list as soon as the dialog loads so the choices are visible without a
            // click.
            cBoxSystem.DroppedDown = true;
        }

        private void cBoxSystem_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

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
            this.label1 = new Label();
            this.cBoxSystem = new ComboBox();
            this.btnOK = new Button();
            this.btnCancal = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new Point(15, 45);
            this.label1.Name = "label1";
            this.label1.Size = new Size(89, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "选择版本类型：";
            // 
            // cBoxSystem
            // 
            this.cBoxSystem.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cBoxSystem.Font = new Font("宋体", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.cBoxSystem.FormattingEnabled = true;
            this.cBoxSystem.Items.AddRange(new object[] {
            "恒远启谋V7.5",
            "恒远智赢V8",
            "恒远智赢V9",
            "恒远超鲜9",
            "恒远新瑞通V8",
            "恒远迷你POS",
            "恒远批发王V8",
            "恒远旅游超市V8",
            "恒远御商V8",
            "恒远御商V9",
            "恒远烘焙",
            "恒远专卖V10",
            "恒远专卖V11",
            "恒远超鲜V9",
            "恒远天天饮食",
            "恒远御商+",
            "恒远御鼎",
            "恒远蛙笑版",
            "恒远智海鲸",
            "恒远城市平台",
            "恒远云帆"});
            this.cBoxSystem.Location = new Point(101, 40);
            this.cBoxSystem.Name = "cBoxSystem";
            this.cBoxSystem.Size = new Size(156, 22);
            this.cBoxSystem.TabIndex = 1;
            this.cBoxSystem.SelectedIndexChanged += new EventHandler(this.cBoxSystem_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(89, 123);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 31);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "确定(&Q)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancal
            // 
            this.btnCancal.Location = new Point(182, 123);
            this.btnCancal.Name = "btnCancal";
            this.btnCancal.Size = new Size(75, 31);
            this.btnCancal.TabIndex = 3;
            this.btnCancal.Text = "取消(&C)";
            this.btnCancal.UseVisualStyleBackColor = true;
            this.btnCancal.Click += new EventHandler(this.btnCancal_Click);
            // 
            // Km_SelectSystem
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(313, 196);
            this.Controls.Add(this.btnCancal);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cBoxSystem);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.Name = "Km_SelectSystem";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "选择恒远软件系统";
            this.Load += new EventHandler(this.KM_SelectSystem_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
