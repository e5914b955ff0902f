/*
 * A borderless test form hosts a designer-placed UcAIScale25 that fills the form, and adds a
 * second UcAIScale25 when the form loads. On Load it creates, positions and clears that second
 * control, creates a Km_ScaleAI20 and calls PutItemInfo, then passes a hand-built Km_MatchRsp to
 * the control through LoadRsp.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.AIScale25
{
    public class FrmAI25Test : System.Windows.Forms.Form
    {
        /// <summary>
        /// Created in the Load handler, not the designer, so it is null until the form first loads.
        /// </summary>
        private UcAIScale25 ucCore;
        private System.ComponentModel.IContainer components;
        private UcAIScale25 ucAIScale251;

        public FrmAI25Test()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, so ucAIScale251 is already in Controls when
            // ucCore is added.
            Load += FrmAI25Test_Load;
        }
        private void FrmAI25Test_Load(object sender, EventArgs e)
        {
            ucCore = new UcAIScale25();
            this.Controls.Add(ucCore);
            ucCore.Location = new System.Drawing.Point(0, 20);
            ucCore.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            ucCore.Size = new System.Drawing.Size(838, 190);
            ucCore.BackColor = System.Drawing.Color.FromArgb(240, 244, 247); //浅蓝灰色

            // Cleared before LoadRsp, so the control holds only the two details loaded below.
            ucCore.ClearItems();

            Km_CalculateWeightScale.AIScale20.Km_ScaleAI20 masterController =
                                       new Km_CalculateWeightScale.AIScale20.Km_ScaleAI20();
            masterController.PutItemInfo();


             
            // A response with RetCode 0 and two product codes, built by hand rather than taken
            // from masterController.
            Km_CalculateWeightScale.AIScale20.Km_MatchRsp rt = new  Km_CalculateWeightScale.AIScale20.Km_MatchRsp();
            rt.RetCode= 0;
            rt.Data= new List<Km_CalculateWeightScale.AIScale20.Km_MatchDetail>();
            rt.Data.Add(new Km_CalculateWeightScale.AIScale20.Km_MatchDetail()
            {
                ProductCode = "3020192",
            });
            rt.Data.Add(new Km_CalculateWeightScale.AIScale20.Km_MatchDetail()
            {
                ProductCode = "3020193",
            });

            ucCore.LoadRsp(rt);
        }





        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this branch runs only if other code
            // sets it.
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
            this.ucAIScale251 = new Km_CalculateWeightScale.AIScale25.UcAIScale25();
            this.SuspendLayout();
            // 
            // ucAIScale251
            // 
            this.ucAIScale251.BackColor = System.Drawing.Color.Transparent;
            this.ucAIScale251.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucAIScale251.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucAIScale251.Location = new System.Drawing.Point(0, 0);
            this.ucAIScale251.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucAIScale251.Name = "ucAIScale251";
            this.ucAIScale251.Size = new System.Drawing.Size(800, 146);
            this.ucAIScale251.TabIndex = 0;
            // 
            // FrmAI25Test
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 146);
            this.Controls.Add(this.ucAIScale251);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmAI25Test";
            this.Text = "FrmAI25Test";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
