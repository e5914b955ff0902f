/*
 * Dialog that reads the back-end login address and customer code from the ini file, lets the user
 * edit them, and on OK turns the address back into a base URL, probes it, and writes both to the
 * ini file and to Km_BalanceParm. The Load handler fills the boxes through OpenIni, which appends
 * a version-specific login path to the stored base address; CheckUrl strips that path off again.
 * The customer-code controls start hidden and are shown only when the probe reports a city
 * platform and no code was entered. The dialog closes with Yes after a successful save and with No
 * on cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace veltaren
{
    public class Km_WebAddressForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBox tBoxWebUrl;
        private Button btnOK;
        private Button btnCancel;
        private Label lbCust;
        private TextBox tBoxCustId;

        public Km_WebAddressForm()
        {
            InitializeComponent();
            // The URL box is stretched down over the area of the hidden customer-code label and
            // box; CheckUrl shrinks it back to the designer height of 74 when it reveals them.
            this.tBoxWebUrl.Height = 131;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // CheckUrl's bool result is not needed here: on success it sets DialogResult to Yes,
            // which closes the modal dialog, and on failure the dialog stays open for correction.
            string url = tBoxWebUrl.Text.Trim();
            string cust = tBoxCustId.Text.Trim();
            CheckUrl(url,cust);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog and reports No.
            DialogResult = DialogResult.No;
        }

        private void OpenIni()
        {
            Km_IniFile km_ini = new Km_IniFile();
            string address = km_ini.ReadStringByFile(Km_BalanceParm.IniFileName, "app_env", "wcf_addr", "");
            if (address != "")
            {
                if (Km_BalanceParm.VsersionSet == "BLD" || Km_BalanceParm.VsersionSet == "WX")
                {
                    if (address.Substring(address.Length - 1, 1) != "/")
                    {
                        address = address + "/index.html#/login";
                    }
                    else
                    {
                        address = address + "index.html#/login";
                    }
                }
                if (Km_BalanceParm.VsersionSet == "XWZX")
                {
                    if (address.Substring(address.Length - 1, 1) != "/")
                    {
                        address = address + "/home/Login.aspx";
                    }
                    else
                    {
                        address = address + "home/Login.aspx";
                    }
                }
                if (Km_BalanceParm.VsersionSet == "YY")
                {
                    if (address.Substring(address.Length - 1, 1) != "/")
                    {
                        address = address + "/yuyun/#/accounts/login";
                    }
                    else
                    {
                        address = address + "yuyun/#/accounts/login";
                    }
                }

            }
            tBoxWebUrl.Text = address;
            // A stored value that is itself just one of these login paths is replaced by a prompt
            // text instead of being shown.
            if (address == "index.html#/login" || address == "home/Login.aspx" || address== "/yuyun/#/accounts/login")
            {
                tBoxWebUrl.Text = "请输入后台登录地址";
            }
            
            // The customer code is loaded into the box even while the box is hidden.
            string cust = km_ini.ReadStringByFile(Km_BalanceParm.IniFileName, "app_env", "web_cust", "");
            tBoxCustId.Text = cust;            
        }

        private void KM_SetupWebApiAddressForm_Load(object sender, System.EventArgs e)
        {
            OpenIni();
        } 
        /// <summary>
        /// 2018-04-17:add
        /// </summary>
        public bool CheckUrl(string url,string cust)
        {
            Km_IniFile km_ini = new Km_IniFile();
            int index = 0;
            // For WX and XWZX the login path is found by trying "Home", then "home/Login.aspx",
            // then "index", all case-sensitive; an index of 0 or -1 counts as not found and moves
            // on to the next try.
            if (Km_BalanceParm.VsersionSet == "WX" || Km_BalanceParm.VsersionSet== "XWZX")
            {
                index = url.IndexOf("Home");
                if (index <= 0)
                {
                    index = url.IndexOf("home/Login.aspx");
                }
                if (index <= 0)
                {
                    index = url.IndexOf("index");
                }
            }
            else if(Km_BalanceParm.VsersionSet == "BLD")
            {
               index = url.IndexOf("index");
            }
            else
            {
                // These two versions and YY skip the service probe below and save straight away;
                // YY saves no customer code.
                if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
                {
                    if (url.EndsWith("/"))
                    {
                        url = url.Substring(0, url.Length - 1);
                    }
                    Km_BalanceParm.WebUrl = url;
                    Km_BalanceParm.WebCustid = cust;
                    km_ini.WriteStringByFile(Km_BalanceParm.IniFileName, "app_env", "wcf_addr", url);
                    km_ini.WriteStringByFile(Km_BalanceParm.IniFileName, "app_env", "web_cust", cust);
                    DialogResult = DialogResult.Yes;
                    return true;
                }
                else if (Km_BalanceParm.VsersionSet == "YY")
                {
                    index = url.IndexOf("/yuyun/#/accounts/login");

                    if (index > 0)
                    {
                        url = url.Substring(0, index);
                    }

                    Km_BalanceParm.WebUrl = url;
                    km_ini.WriteStringByFile(Km_BalanceParm.IniFileName, "app_env", "wcf_addr", url);
                    DialogResult = DialogResult.Yes;
                    return true;
                }
            }
            if (index > 0)
            {
                url = url.Substring(0, index - 1);
            }
            
            // Removes a trailing slash left when no login path was found, so the service path
            // below gets exactly one separator.
            if (url.EndsWith("/"))
            {
                url = url.Substring(0, url.Length - 1);
            }
            //判断是不是城市平台
            string Viewurl = url + "/PrintPriceTagService.svc/";
            string sassurl = Viewurl + "IsCityPlatForm";
            string cookie = "";
            // Only the exact reply "ok/" marks a city platform; any other reply is treated as a
            // normal server and the address is saved as is.
            string vSassData = Km_HttpHelper.HttpByC("GET", sassurl, "text/html;charset=UTF-8", 9000, "",ref cookie);
            if (vSassData == "ok/")
            {
                //是城市平台
                Km_BalanceParm.WebSass = true;
                // Returning false without setting DialogResult keeps the dialog open, now with the
                // customer-code box visible for input.
                if (cust == "")
                {
                    this.tBoxWebUrl.Height = 74;
                    lbCust.Visible = true;
                    tBoxCustId.Visible = true;
                    MessageBox.Show("当前用户是城市平台的用户，需要输入用户编码", "错误提示");
                    return false;
                }
                else
                {
                    //检验编码是不是自己的
                    string checkcust = Viewurl + "IsExistsCustId/custId=" + cust;
                    // The code is checked against the same service; any reply other than "ok/" is
                    // shown to the user as the error text and nothing is saved.
                    string vCheckData = Km_HttpHelper.HttpByC("GET", checkcust, "text/html;charset=UTF-8", 9000, "", ref cookie);
                    if (vCheckData == "ok/")
                    {
                        Km_BalanceParm.WebCustid = cust;
                    }
                    else
                    {
                        MessageBox.Show(vCheckData, "错误提示");
                        return false;
                    }
                    
                }
            }

            // Reached for non-city servers and for a verified code; cust is written to the ini
            // file even when empty.
            Km_BalanceParm.WebUrl = url;
            Km_BalanceParm.WebCustid = cust;
            km_ini.WriteStringByFile(Km_BalanceParm.IniFileName, "app_env", "wcf_addr", url);
            km_ini.WriteStringByFile(Km_BalanceParm.IniFileName, "app_env", "web_cust", cust);
            DialogResult = DialogResult.Yes;
            return true;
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
            this.tBoxWebUrl = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lbCust = new Label();
            this.tBoxCustId = new TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(22, 18);
            this.label1.Name = "label1";
            this.label1.Size = new Size(89, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "后台登录地址：";
            // 
            // tBoxWebUrl
            // 
            this.tBoxWebUrl.Location = new Point(24, 38);
            this.tBoxWebUrl.Multiline = true;
            this.tBoxWebUrl.Name = "tBoxWebUrl";
            this.tBoxWebUrl.Size = new Size(323, 74);
            this.tBoxWebUrl.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(99, 184);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 35);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "确定(&Q)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(191, 184);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 35);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // lbCust
            // 
            this.lbCust.AutoSize = true;
            this.lbCust.Location = new Point(24, 117);
            this.lbCust.Name = "lbCust";
            this.lbCust.Size = new Size(65, 12);
            this.lbCust.TabIndex = 4;
            this.lbCust.Text = "客户编码：";
            this.lbCust.Visible = false;
            // 
            // tBoxCustId
            // 
            this.tBoxCustId.Location = new Point(26, 137);
            this.tBoxCustId.Name = "tBoxCustId";
            this.tBoxCustId.Size = new Size(321, 21);
            this.tBoxCustId.TabIndex = 5;
            this.tBoxCustId.Visible = false;
            // 
            // Km_WebAddressForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = Color.White;
            this.ClientSize = new Size(374, 236);
            this.Controls.Add(this.tBoxCustId);
            this.Controls.Add(this.lbCust);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tBoxWebUrl);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Km_WebAddressForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "后台地址设置";
            this.Load += new EventHandler(this.KM_SetupWebApiAddressForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
