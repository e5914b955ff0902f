/*
 * A settings page for the AI scale, built as five pages: algorithm and activation, recognition
 * options, learning data and images, updates and merchant info, and label printing. A left menu
 * switches between the pages by resizing table columns. LoadSetting copies values from
 * Km_WmAceSetting into the controls, obtains the IAiJob from AIScaleFactory and lays out the UI.
 * It must run before ShowInfo and the button handlers, which all call through that job. ShowInfo
 * checks activation on a background thread and posts results back with Invoke, while option
 * controls write straight back to Km_WmAceSetting and some also to kmjxc.ini. Downloads run on the
 * shared trDown thread, report start and finish through UcDownClicked, and may set
 * Km_WmAceSetting.ClearFlag to mark a state that needs a restart.
 */
using Km_CalculateWeightScale.AIScale20.AIFactory;
using Km_CalculateWeightScale.AIScale20.AiScaleLayOut;
using Km_CalculateWeightScale.BarcodePrint;
using Km_CalculateWeightScale.Common;
using Km_CalculateWeightScale.Controller;
using Km_CalculateWeightScale.Entity;
using Km_CalculateWeightScale.IOT;
using Km_CalculateWeightScale.Properties;
using Lib_Common.Control;
using Lib_Common.Control.Keyboard;
using Lib_Common.Controls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.AIScale20.UcSetting
{
    public class Uc_Setting : UserControl
    {
        /// <summary>
        /// In this file DownMode is 0 when a download starts and 1 when it ends; Msg is the text to
        /// show, which on finish is either a success note or the error text returned by the
        /// download call.
        /// </summary>
        public delegate void BtnDownClickHandle(int DownMode, string Msg);

        /// <summary>
        /// Raised on the UI thread: start notifications come straight from the click handlers and
        /// finish notifications are marshalled back with Invoke. With no subscriber, downloads
        /// still run but report nothing.
        /// </summary>
        public event BtnDownClickHandle UcDownClicked;

        /// <summary>
        /// Menu tile colours: BtnMn_Click resets all five tiles to the normal colour and then
        /// paints the chosen one with the selection colour.
        /// </summary>
        private Color MenuBackColor_Normal = Color.White;

        private Color MenuBackColor_Select = Color.FromArgb(209, 222, 240);

        /// <summary>
        /// Created on the first keyboard-button press and reused afterwards; the keyboard's close
        /// button only hides it.
        /// </summary>
        private FrmAnchor m_frmAnchor;

        /// <summary>
        /// Selection of txtSnNo saved before focus moves, so it can be restored when the keyboard
        /// window becomes visible.
        /// </summary>
        private int m_intSelectionStart;

        private int m_intSelectionLength;

        /// <summary>
        /// The merchant id box commits through one handler on both LostFocus and Leave; a second
        /// call finds the text unchanged and only disables the box again.
        /// </summary>
        public Uc_Setting()
        {
            this.InitializeComponent();
            this.txtMerId.LostFocus += new EventHandler(this.TxtMerId_LostFocus);
            txtMerId.Leave += new EventHandler(TxtMerId_LostFocus);
        }
        /// <summary>
        /// Current algorithm job from AIScaleFactory, assigned in LoadSetting and replaced when the
        /// algorithm combo changes, so it is null until LoadSetting has run.
        /// </summary>
        private IAiJob Aijob;

        /// <summary>
        /// One slot shared by the SDK, program-update and label-module downloads; starting another
        /// overwrites the reference, so UnLoad can only abort the thread stored last.
        /// </summary>
        private Thread trDown;

        /// <summary>
        /// Fills the controls from Km_WmAceSetting, builds the label print page, applies the
        /// per-algorithm visibility from SetUI and opens the first page. Assigning a NumericUpDown
        /// value fires its ValueChanged handler when the value differs, which writes the same value
        /// back (for numWeight also to kmjxc.ini). numMatchCnt accepts 4 to 8, numWeight 1 to 200
        /// and numMatchDelay 0 to 1000; a stored value outside these ranges makes the assignment
        /// throw.
        /// </summary>
        public void LoadSetting()
        {
            LoggerAI.LogDetail("慧眼AI设置界面加载.....");
            this.Aijob = AIScaleFactory.GetAiJob();
            this.txtSnNo.Text =Km_WmAceSetting.Ym_snno;
            this.ucLog.Checked = Km_WmAceSetting.LogDetail;
            this.ucMatchStable.Checked =Km_WmAceSetting.MatchingStable == 1;
            this.ucShowImag.Checked =Km_WmAceSetting.IsShowImage == 1;
            this.ucPriceunit.Checked =Km_WmAceSetting.PriceWithUnitg;
            // Only the DebugExt ERP type shows the embedded-display option; for SysCs under any
            // other ERP type the two amount options are hidden instead.
            if (Km_WmAceSetting.ErpFlag == ERPTYPE.DebugExt)
            {
                this.ucScale25.Checked =Km_WmAceSetting.AI25FLag;
                this.ucScale25.Visible = true;
            }
            else if (Km_WmAceSetting.SysCs && Km_WmAceSetting.ErpFlag != ERPTYPE.DebugExt)
            {
                this.ucShowMoney.Visible = false;
                this.ucSpeedMoney.Visible = false;
            }
            this.ucSpeech.Checked =Km_WmAceSetting.SpeechFlag;
            this.numMatchCnt.Value = Km_WmAceSetting.MatchCnt;
            // The stored match weight is converted to whole grams for the spinner; see
            // GetLowerWeight.
            this.numWeight.Value = GetLowerWeight();
            this.ucShowMoney.Checked =Km_WmAceSetting.ShowMoney;
            this.ucSpeedMoney.Checked =Km_WmAceSetting.SpeedMoney;
            // The value-changed handler is detached while the data source and stored product code
            // are bound, so loading does not start an algorithm switch, and it is reattached
            // afterwards; the key-press handler is removed before it is added so repeated loads
            // keep a single subscription.
            this.cbChoosePro.SelectedValueChanged -= new EventHandler(this.CbChoosePro_SelectedValueChanged);
            this.cbChoosePro.KeyPress -= CbChoosePro_KeyPress;
            this.cbChoosePro.DataSource = AIScaleFactory.GetProducts();
            this.cbChoosePro.DisplayMember = "ProductName";
            this.cbChoosePro.ValueMember = "ProductCode";
            this.cbChoosePro.KeyPress += CbChoosePro_KeyPress;
            this.cbChoosePro.SelectedValue =Km_WmAceSetting.ProductCode;
            this.cbChoosePro.SelectedValueChanged += new EventHandler(this.CbChoosePro_SelectedValueChanged);
            // The combo starts disabled; ShowInfo enables it again only when the device turns out
            // to be on trial or not activated.
            this.cbChoosePro.Enabled = false;
            this.ucMatchBar.Checked = Km_WmAceSetting.MATCHBAR == 1;
            this.numMatchDelay.Value = Km_WmAceSetting.MatchDelay;
            this.ucSpeedNAudio.Checked = Km_WmAceSetting.SpeedNAudio;
            this.txtMerId.Text = Km_WmAceSetting.MerId;
            this.ucUseKeyBoard.Checked = Km_WmAceSetting.UseKeyBoard;
            this.txtVerNow.Text = "   当前版本:[v2.1.0.20241230] 内部版本号:[v2.1.1.8]";
            LoadBarSetting();
            SetUI();
            // Passing the first menu label as sender opens the algorithm page; BtnMn_Click ignores
            // a null sender.
            this.BtnMn_Click(this.btnAIProduct, null);
            LoggerAI.LogDetail("慧眼AI设置界面加载结束.....");
        }

        /// <summary>
        /// Shows a waiting message and forces a repaint with Update, because the UI thread returns
        /// at once, then queries activation on a new thread that is not stored in trDown. Every UI
        /// change from that thread goes through Invoke; any exception inside it is swallowed and
        /// leaves the waiting text in place.
        /// </summary>
        public void ShowInfo()
        {
            this.txtStatus.Text = "正在获取激活状态，请稍候......";
            this.Update();
            Thread thread = new Thread((ThreadStart)delegate
            {
                try
                {
                    ModelInfo modelInfo = this.Aijob.GetModelInfo();
                    // Jobs that report device info drive the status from ModelInfo; other jobs are
                    // checked by binding the code currently in the text box.
                    if (modelInfo.DeviceInfoSupport)
                    {
                        // RetCode -99999 is treated as not ready yet: the query repeats once per
                        // second with no upper bound, so this thread waits until the job answers
                        // something else.
                        while (modelInfo.RetCode == -99999)
                        {
                            Thread.Sleep(1000);
                            modelInfo = Aijob.GetModelInfo();
                        }
                        // RetCode 1 means the info is valid. NoType then selects the formal, test,
                        // trial or unactivated display, and only the formal and test cases lock
                        // the code box and hide the trial button.
                        if (modelInfo.RetCode == 1)
                        {
                            txtStatus.Invoke(new ThreadStart(delegate ()
                            {
                                if (modelInfo.NoType == SnNoType.正式)
                                {
                                    this.txtStatus.Text = "已激活";
                                    if (txtSnNo.Text != modelInfo.SnNo)
                                    {
                                        txtSnNo.Text = modelInfo.SnNo;
                                    }
                                    this.txtSnNo.ReadOnly = true;
                                    this.btnProbation.Visible = false;
                                }
                                else
                                {
                                    if (modelInfo.NoType == SnNoType.测试)
                                    {
                                        this.txtStatus.Text = "测试激活码 有效期至:"+ modelInfo.ExpireDate;
                                        if (txtSnNo.Text != modelInfo.SnNo)
                                        {
                                            txtSnNo.Text = modelInfo.SnNo;
                                        }
                                        this.txtSnNo.ReadOnly = true;
                                        this.btnProbation.Visible = false;
                                    }
                                    else if(modelInfo.NoType == SnNoType.试用)
                                    {
                                        if (txtSnNo.Text != modelInfo.SnNo)
                                        {
                                            txtSnNo.Text = modelInfo.SnNo;
                                        }
                                        this.txtStatus.Text = "试用期 试用激活码为" + modelInfo.SnNo+" 试用期至:" + modelInfo.ExpireDate;
                                        this.cbChoosePro.Enabled = true;
                                    }
                                    else
                                    {
                                        this.txtStatus.Text = "未激活";
                                        this.cbChoosePro.Enabled = true;
                                    }
                                }
                            }));
                        }
                        else
                        {
                            string.Concat("获取激活状态失败:", modelInfo.RetMsg);
                        }
                        // When the job supports models, the radio buttons mirror the active model:
                        // the general type checks SX, anything else checks LS.
                        if (modelInfo.ModelSupport)
                        {
                            this.txtStatus.Invoke(new ThreadStart(delegate ()
                            {
                                if (modelInfo.Type == ModelType.通用)
                                {
                                    this.rbtnModelSX.Checked = true;
                                }
                                else
                                {
                                    this.rbtnModelLS.Checked = true;
                                }
                            }));
                        }
                        // Returning here means the new-version check further down only runs for
                        // jobs without device-info support.
                        return;
                    }
                    else
                    {
                        // An empty code skips the bind call and goes straight to the unactivated
                        // state.
                        string snno =this.txtSnNo.Text;
                        if (snno != "")
                        {
                            LoggerAI.LogDetail("验证激活状态.....");
                            var sts =this.Aijob.BindPos(snno);
                            // Same polling as above: -99999 makes the bind repeat every second
                            // until another result comes back.
                            while (sts == -99999)
                            {
                                Thread.Sleep(1000);
                                sts =this.Aijob.BindPos(snno);
                            }
                            LoggerAI.LogDetail("验证激活结果"+sts);
                            // BindPos returns 0 on success. Any other final value is shown as
                            // unactivated, and SetBtnProBation then decides whether the trial
                            // button appears.
                            if (sts == 0)
                            {
                                txtStatus.Invoke(new ThreadStart(delegate ()
                                {
                                    this.txtStatus.Text = "已激活";
                                    // If a stored code exists and differs from the one just bound,
                                    // the stored code is displayed.
                                    if (Km_WmAceSetting.Ym_snno != "" && Km_WmAceSetting.Ym_snno != snno)
                                    {
                                        this.txtSnNo.Text =Km_WmAceSetting.Ym_snno;
                                    }
                                    this.txtSnNo.ReadOnly = true;
                                    this.btnProbation.Visible = false;
                                }));
                            }
                            else
                            {
                                txtStatus.Invoke(new ThreadStart(delegate ()
                                {
                                    this.txtStatus.Text = "未激活";
                                    this.cbChoosePro.Enabled = true;
                                    SetBtnProBation();
                                }));
                            }
                        }
                        else
                        {
                            txtStatus.Invoke(new ThreadStart(delegate ()
                            {
                                this.txtStatus.Text = "未激活";
                                this.cbChoosePro.Enabled = true;
                                SetBtnProBation();
                            }));
                        }
                    }
                    // When the server reports a newer version, Desc carries its number and the
                    // hidden version label is shown with it.
                    IOTResponse scaelAIVersion = IOT_Job.GetScaelAIVersion();
                    if (scaelAIVersion.Result)
                    {
                        this.txtVersion.Invoke(new ThreadStart(delegate ()
                        {
                            this.txtVersion.Text = "   有新版本:[v"+scaelAIVersion.Desc + "] 可供下载";
                            this.txtVersion.Visible = true;
                        }));
                    }
                }
                catch (Exception)
                {
                }
            });
            thread.Start();
        }

        /// <summary>
        /// Applies the job's UIInfo flags to buttons and labels, with the image group box following
        /// the image button. Runs on load and again after each successful algorithm switch.
        /// </summary>
        private void SetUI()
        {
            UIInfo uIInfo = this.Aijob.GetUIInfo();
            this.btnExport.Visible =uIInfo.ExportVisible;
            this.btnImport.Visible =uIInfo.ImportVisible;
            this.btnDown.Visible =uIInfo.ImageVisible;
            this.gbImage.Visible = this.btnDown.Visible;
            this.btnClear.Visible =uIInfo.ClearVisible;
            this.btnUnBind.Visible =uIInfo.UnBindVisible;
            this.btnPreMatch.Visible =uIInfo.PreMatchVisible;
            this.lbMatchCnt.Visible =uIInfo.MatchCntVisible;
            this.numMatchCnt.Visible =uIInfo.MatchCntVisible;
            this.ucMatchBar.Visible =uIInfo.MatchBarVisible;
            // Keeps the two check boxes ordered so no gap is left. With the designer layout (match
            // bar at X 238, keyboard box at X 373), hiding the match bar swaps them so the
            // keyboard box moves to 238; showing the match bar again while it sits at 373 swaps
            // them back.
            if (!this.ucMatchBar.Visible && this.ucMatchBar.Location.X < this.ucUseKeyBoard.Location.X || this.ucMatchBar.Visible && this.ucMatchBar.Location.X > this.ucUseKeyBoard.Location.X)
            {
                Point Point = this.ucMatchBar.Location;
                this.ucMatchBar.Location = new Point(ucUseKeyBoard.Location.X, ucMatchBar.Location.Y);
                this.ucUseKeyBoard.Location = Point;
            }
            this.label1.Text = uIInfo.Desc_BindPOS;
            this.btnUnBind.Text = uIInfo.Desc_UnBindPOS;
            this.GetTipVersion();
            // A fresh GetModelInfo call decides whether the model hint, switch link and radio
            // buttons are shown.
            if (Aijob.GetModelInfo().ModelSupport)
            {
                this.txtModelTip.Visible = true;
                this.btnChangeModel.Visible = true;
                this.rbtnModelLS.Visible = true;
                this.rbtnModelSX.Visible = true;
            }
            else
            {
                this.txtModelTip.Visible = false;
                this.btnChangeModel.Visible = false;
                this.rbtnModelLS.Visible = false;
                this.rbtnModelSX.Visible = false;
            }
        }

        /// <summary>
        /// An empty or null tip hides the label; otherwise the job's text replaces the designer
        /// hint.
        /// </summary>
        private void GetTipVersion()
        {
            string verTip = Aijob.GetVerTip();
            if (string.IsNullOrEmpty(verTip))
            {
                this.txtVerTip.Text = "";
                this.txtVerTip.Visible = false;
                return;
            }
            this.txtVerTip.Text = verTip;
            this.txtVerTip.Visible = true;
        }

        /// <summary>
        /// Multiplies the stored weight by 1000, parses the result as an integer and applies a
        /// floor of 1: a setting of 0.5 gives 500 and 0 gives 1. int.Parse needs the product to
        /// format as a whole number.
        /// </summary>
        private decimal GetLowerWeight()
        {
            int grams = int.Parse((Km_WmAceSetting.WeigthToMatch * 1000.0).ToString());
            grams = ((grams < 1) ? 1 : grams);
            return grams;
        }

        /// <summary>
        /// Switches algorithm. It stores the product code, disables the whole control, releases the
        /// old job if its files exist, fetches a new job and initialises it. Init 0 applies camera,
        /// layout and activation check. For -8003 whose message says the device is not activated,
        /// camera and layout are applied and only the trial button is updated. Other codes are
        /// logged and shown. Missing SDK files offer a download, or the selection is reset to NONE.
        /// </summary>
        private void CbChoosePro_SelectedValueChanged(object sender, EventArgs e)
        {
            Km_WmAceSetting.ProductCode = this.cbChoosePro.SelectedValue.ToString();
            this.Enabled = false;
            if (Aijob.CheckFile())
            {
                Aijob.UnInit();
                // This one-second pause runs on the UI thread while the control is disabled.
                Thread.Sleep(1000);
            }
            Aijob = AIScaleFactory.GetAiJob();
            if (Aijob.CheckFile())
            {
                int num = Aijob.Init();
                // The trial flag in the registry is reset after every Init, whatever Init
                // returned.
                RegHelper.SetRegValue("Probation", "0");
                if (num == 0)
                {
                    Aijob.SetCamera(0);
                    SetUI();
                    ShowInfo();
                }
                else if(num == -8003 && Aijob.ConvertMsgByCode(num).Contains("设备未激活"))
                {
                    Aijob.SetCamera(0);
                    SetUI();
                    this.SetBtnProBation();
                }
                else
                {
                    var msg = $"切换算法失败，返回码:{num}" +
                        $" 异常原因:{Aijob.ConvertMsgByCode(num)}";
                    LoggerAI.LogInfo(msg);
                    MessageBoxEx.ShowAlert(msg, null);
                }
            }
            else
            {
                this.Enabled = true;
                if (MessageBoxEx.ShowYesNo("当前选择的算法SDK缺失，是否现在下载？", "警告") == DialogResult.Yes)
                {
                    // The product code already holds the new selection, so the download is for it;
                    // the handler does not use its arguments.
                    this.BtnDownSDK_Click(null, null);
                }
                else
                {
                    // Setting SelectedValue re-enters this handler with NONE before the stored
                    // code is overwritten on the next line.
                    this.cbChoosePro.SelectedValue = "NONE";
                    Km_WmAceSetting.ProductCode = "NONE";
                }
            }
            this.Enabled = true;
        }

        /// <summary>
        /// Swallows every key so the selection can only change by picking an item from the list.
        /// </summary>
        private void CbChoosePro_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Maps the clicked label's name to a page column: product 0, match 1, data 2, version 3,
        /// label print 4. An unknown name falls back to column 0 with no tile highlighted. mn5 sits
        /// in the fourth menu row but drives column 4.
        /// </summary>
        private void BtnMn_Click(object sender, EventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            this.mn1.BackColor = this.MenuBackColor_Normal;
            this.mn2.BackColor = this.MenuBackColor_Normal;
            this.mn3.BackColor = this.MenuBackColor_Normal;
            this.mn4.BackColor = this.MenuBackColor_Normal;
            this.mn5.BackColor = this.MenuBackColor_Normal;
            string name = (sender as Label).Name;
            int cnt = 0;
            string str = name;
            switch (str)
            {
                case "btnAIProduct":
                    {
                        cnt = 0;
                        this.mn1.BackColor = this.MenuBackColor_Select;
                        break;
                    }
                case "btnAIMatch":
                    {
                        cnt = 1;
                        this.mn2.BackColor = this.MenuBackColor_Select;
                        break;
                    }
                case "btnData":
                    {
                        cnt = 2;
                        this.mn3.BackColor = this.MenuBackColor_Select;
                        break;
                    }
                case "btnCheckVersion":
                    {
                        cnt = 3;
                        this.mn4.BackColor = this.MenuBackColor_Select;
                        break;
                    }
                case "btnLabelPrint":
                    {
                        cnt = 4;
                        this.mn5.BackColor = this.MenuBackColor_Select;
                        break;
                    }
            }
            this.SetPage(cnt);
        }

        /// <summary>
        /// Emulates tabs: the chosen column takes 100% of the width and every other column 0%, so
        /// with cnt 2 only the data page in column 2 is visible.
        /// </summary>
        private void SetPage(int cnt)
        {
            for (int i = 0; i < this.layContent.ColumnCount; i++)
            {
                if (i == cnt)
                {
                    this.layContent.ColumnStyles[i] = new ColumnStyle(SizeType.Percent, 100f);
                }
                else
                {
                    this.layContent.ColumnStyles[i] = new ColumnStyle(SizeType.Percent, 0f);
                }
            }
        }

        /// <summary>
        /// Shows the trial button only when the job allows trials and the status label does not
        /// already read activated. The status text then follows the registry: Probation "1" shows
        /// the stored expiry date, and any other value shows plain unactivated. It uses txtStatus
        /// text as the activation state, so it must run after that text is set.
        /// </summary>
        private void SetBtnProBation()
        {
            if (this.Aijob.GetUIInfo().ProbationVisible)
            {
                if (this.txtStatus.Text == "已激活")
                {
                   btnProbation.Visible = false;
                }
                else if (this.Aijob.GetUIInfo().ProbationVisible)
                {
                    this.btnProbation.Visible = true;
                    if (RegHelper.GetRegValue("Probation") != "1")
                    {
                        this.txtStatus.Text = "未激活";
                        return;
                    }
                    else
                    {
                        string regValue = RegHelper.GetRegValue("ProbationDate");
                        this.txtStatus.Text = "未激活，试用到期日期为:"+regValue;
                        return;
                    }
                }
            }
            else
            {
                this.btnProbation.Visible = false;
            }
        }

        public void UnLoad()
        {
            // A download thread that is still alive, running or waiting, is aborted and the
            // reference cleared.
            if (this.trDown != null && this.trDown.IsAlive)
            {
                this.trDown.Abort();
                this.trDown = null;
            }
        }

        /// <summary>
        /// Probation returns 1 when the device is already activated, 0 when a trial is granted and
        /// anything else on failure. Each outcome updates the registry values Probation and
        /// ProbationDate and the status text, then SetBtnProBation refreshes the button.
        /// </summary>
        private void BtnProbation_Click(object sender, EventArgs e)
        {
            int num = this.Aijob.Probation();
            if (num == 1)
            {
                MessageBoxEx.ShowAlert("您的设备为已激活状态，无需调用试用", null);
                RegHelper.SetRegValue("Probation","0");
                RegHelper.SetRegValue("ProbationDate", "");
                txtSnNo.Text =Km_WmAceSetting.Ym_snno;
                this.txtStatus.Text = "已激活";
                return;
            }
            if(num != 0)
            {
                
                string str = Aijob.ConvertMsgByCode(num);
                // An empty message from the job falls back to a generic trial-failed text.
                if (str == "")
                {
                    str = "试用失败，请确认是否符合试用条件，联系星辰服务商购买激活码";
                }
                MessageBoxEx.ShowAlert(str,null);
                RegHelper.SetRegValue("Probation", "0");
                this.txtStatus.Text = "未激活";
            }
            else
            {
                RegHelper.SetRegValue("Probation", "1");
                string regValue = RegHelper.GetRegValue("ProbationDate");
                // The expiry is written only the first time: today plus GetProbationNum days at
                // 23:59:59, so a 30-day trial started on day D records D+30 at 23:59:59. Later
                // successful calls just report the stored date.
                if (regValue == "")
                {
                    RegHelper.SetRegValue("ProbationDate", DateTime.Now.AddDays((double)Aijob.GetProbationNum()).ToString("yyyy-MM-dd 23:59:59"));
                    this.txtStatus.Text = "未激活，试用到期日期为:" + RegHelper.GetRegValue("ProbationDate");
                    MessageBoxEx.ShowAlert(string.Format("试用成功，您可享受{0}天免费试用，到期后请联系星辰服务商购买", Aijob.GetProbationNum()), null);
                }
                else
                {
                    this.txtStatus.Text = "未激活，试用到期日期为:" + RegHelper.GetRegValue("ProbationDate");
                    MessageBoxEx.ShowAlert("您的试用结束日期为:" + RegHelper.GetRegValue("ProbationDate"), null);
                }
            }
            this.SetBtnProBation();
        }

        /// <summary>
        /// CheckSnNo returns 0 and hands back the code to use in msg, or returns non-zero with an
        /// error text in msg. The returned code, not the raw text, is bound and, on success, saved
        /// to Km_WmAceSetting.Ym_snno. The text box then becomes read-only and the algorithm combo
        /// is locked.
        /// </summary>
        private void BtnInitPos_Click(object sender, EventArgs e)
        {
            string text = this.txtSnNo.Text;
            if (string.IsNullOrEmpty(text))
            {
                MessageBoxEx.ShowAlert("请先填写激活码", null);
                return;
            }
            string msg;
            if (this.Aijob.CheckSnNo(text, out msg) != 0)
            {
                MessageBoxEx.ShowAlert(msg,null);
                return;
            }
            text = msg;
            int num = this.Aijob.BindPos(text);
            if (num != 0)
            {
                MessageBoxEx.ShowAlert(string.Format("激活失败，返回码:{0} \n{1}", num, this.Aijob.ConvertMsgByCode(num)), null);
                return;
            }
            Km_WmAceSetting.Ym_snno=(text);
            this.txtStatus.Text = "已激活";
            this.txtSnNo.ReadOnly = true;
            MessageBoxEx.ShowAlert("激活成功，首次激活请调整识别区域!", null);
            this.cbChoosePro.Enabled = false;
            this.SetBtnProBation();
        }

        /// <summary>
        /// Validates the code as activation does. After confirmation UnBindPos must return 0; then
        /// the stored code is cleared, Ym_oldFlag is set to "0" and the code box and algorithm
        /// combo are unlocked.
        /// </summary>
        private void BtnUnBind_Click(object sender, EventArgs e)
        {
            string text = this.txtSnNo.Text;
            if (text == "")
            {
                MessageBoxEx.ShowAlert("请填写激活码进行解绑!", null);
                return;
            }
            string msg;
            if (this.Aijob.CheckSnNo(text, out msg) != 0)
            {
                MessageBoxEx.ShowAlert(msg, null);
                return;
            }
            text = msg;
            if (MessageBoxEx.ShowYesNo("确定解绑此POS机激活码？", "警告") == DialogResult.Yes)
            {
                int num = this.Aijob.UnBindPos(text);
                if (num != 0)
                {
                     MessageBoxEx.ShowAlert(string.Format("解绑失败，返回码:{0} \n{1}", num, this.Aijob.ConvertMsgByCode(num)), null);
                    return;
                }
                MessageBoxEx.ShowAlert("解绑成功！", null);
                Km_WmAceSetting.Ym_snno ="";
                this.txtSnNo.ReadOnly = false;
                this.txtStatus.Text = "未激活";
                Km_WmAceSetting.Ym_oldFlag = "0";
                this.cbChoosePro.Enabled = true;
            }
        }

        /// <summary>
        /// The selection is captured before ActiveControl moves focus and restored when the
        /// keyboard window becomes visible. The window is built once: its close button hides it and
        /// its clear button empties txtSnNo.
        /// </summary>
        private void Btnkeyboard_MouseDown(object sender, MouseEventArgs e)
        {
            this.m_intSelectionStart = this.txtSnNo.SelectionStart;
            this.m_intSelectionLength = this.txtSnNo.SelectionLength;
            this.ActiveControl = this.txtSnNo;
            if (this.m_frmAnchor == null && this.m_frmAnchor == null)
            {
                UFullBoardNum uFullBoardNum = new UFullBoardNum
                {
                    ShowType = "0"
                };
                uFullBoardNum.elecloseClick += delegate (object s, EventArgs ev)
                {
                    this.m_frmAnchor.Hide();
                };
                uFullBoardNum.eleClearClick += delegate (object s, EventArgs ev)
                {
                    this.txtSnNo.Clear();
                };
                this.m_frmAnchor = new FrmAnchor(this.txtSnNo, uFullBoardNum, null, true);
                this.m_frmAnchor.VisibleChanged += delegate (object s, EventArgs ev)
                {
                    if (this.m_frmAnchor.Visible)
                    {
                        this.txtSnNo.SelectionStart = this.m_intSelectionStart;
                        this.txtSnNo.SelectionLength = this.m_intSelectionLength;
                    }
                };
            }
            // Only a hidden keyboard window is shown again, so repeated presses reuse the same
            // window.
            if (!this.m_frmAnchor.Visible)
            {
                this.m_frmAnchor.Show(this);
            }
        }

        /// <summary>
        /// The option handlers below copy their control into Km_WmAceSetting; those that also
        /// persist open kmjxc.ini in the program directory and write "1" or "0" under section
        /// AIScale.
        /// </summary>
        private void UcSpeech_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.SpeechFlag =(this.ucSpeech.Checked);
        }

        private void UcSpeedMoney_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.SpeedMoney =(this.ucSpeedMoney.Checked);
            Km_ScaleIniFile config = new Km_ScaleIniFile(Path.Combine(Application.StartupPath, "kmjxc.ini"));
            config.WriteString("AIScale", "SpeedMoney", this.ucSpeedMoney.Checked ? "1" : "0");
        }

        private void UcShowImag_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.IsShowImage =(this.ucShowImag.Checked ? 1 : 0);
        }

        private void UcPriceunit_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.PriceWithUnitg =(this.ucPriceunit.Checked);
        }

        private void UcShowMoney_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.ShowMoney =(this.ucShowMoney.Checked);
            Km_ScaleIniFile config = new Km_ScaleIniFile(Path.Combine(Application.StartupPath, "kmjxc.ini"));
            config.WriteString("AIScale", "ShowMoney", this.ucShowMoney.Checked ? "1" : "0");
        }

        /// <summary>
        /// Turning embedded display on forces the result count to 4, the spinner's minimum, and
        /// locks it; the Value change runs NumMatchCnt_ValueChanged, which stores 4. Turning it off
        /// only unlocks the spinner and keeps the count.
        /// </summary>
        private void UcScale25_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.AI25FLag=(this.ucScale25.Checked);
            if (Km_WmAceSetting.AI25FLag)
            {
                this.numMatchCnt.Value = 4m;
                this.numMatchCnt.Enabled = false;
            }
            else
            {
                this.numMatchCnt.Enabled = true;
            }
        }

        private void NumMatchCnt_ValueChanged(object sender, EventArgs e)
        {
            Km_WmAceSetting.MatchCnt=((int)this.numMatchCnt.Value);
        }

        /// <summary>
        /// OpenCameraAreaOut returning true means the job handled area setup itself. Otherwise the
        /// dialog is chosen in this order: a 1280-wide camera point, then polygon drawing support,
        /// then the default dialog. Each is shown modally and disposed.
        /// </summary>
        private void BtnSetCamera_Click(object sender, EventArgs e)
        {
            if (this.Aijob.OpenCameraAreaOut())
            {
                return;
            }
            if(Aijob.GetUIInfo().CameraPoint_Width == 1280)
            {
                var form = new FrmSetCamera1280();
                form.ShowDialog();
                form.Dispose();
            }
            else if (this.Aijob.OpenDrawPolygon())
            {
                FrmSetCameraext frmSetCameraext = new FrmSetCameraext();
                frmSetCameraext.ShowDialog();
                frmSetCameraext.Dispose();
            }
            else
            {
                FrmSetCamera frmSetCamera = new FrmSetCamera();
                frmSetCamera.ShowDialog();
                frmSetCamera.Dispose();
            }
        }

        private void UcMatchStable_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.MatchingStable=(this.ucMatchStable.Checked ? 1 : 0);
        }

        private void UcLog_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.LogDetail=(this.ucLog.Checked);
        }
        /// <summary>
        /// MATCHBAR and MatchDelay persist through SetIni_Int under section AIScale rather than a
        /// separate ini writer.
        /// </summary>
        private void UcMatchBar_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.MATCHBAR = (this.ucMatchBar.Checked ? 1 : 0);
            Km_WmAceSetting.SetIni_Int("AIScale", "MATCHBAR", Km_WmAceSetting.MATCHBAR);
        }
        private void NumMatchDelay_ValueChanged(object sender, EventArgs e)
        {
            Km_WmAceSetting.MatchDelay = (int)numMatchDelay.Value;
            Km_WmAceSetting.SetIni_Int("AIScale", "MATCHDELAY", Km_WmAceSetting.MatchDelay);
        }
        /// <summary>
        /// Inverse of GetLowerWeight: the spinner's grams are divided by 1000, so 20 becomes 0.02,
        /// which is stored and written to kmjxc.ini.
        /// </summary>
        private void NumWeight_ValueChanged(object sender, EventArgs e)
        {
            double weight = double.Parse(this.numWeight.Value.ToString()) / 1000.0;
            Km_WmAceSetting.WeigthToMatch = weight;
            Km_ScaleIniFile config = new Km_ScaleIniFile(Path.Combine(Application.StartupPath, "kmjxc.ini"));
            config.WriteString("AIScale", "WeigthToMatch", weight.ToString());
        }

        /// <summary>
        /// On success Export puts the file location in msg; on failure the code is translated by
        /// ConvertMsgByCode.
        /// </summary>
        private void BtnExport_Click(object sender, EventArgs e)
        {
            string msg;
            int ret = this.Aijob.Export(out msg);
            if (ret != 0)
            {
                MessageBoxEx.ShowAlert(string.Format("导出失败，返回码:{0} \n{1}", ret, this.Aijob.ConvertMsgByCode(ret)), null);
                return;
            }
            MessageBoxEx.ShowAlert(string.Format("导出成功，文件存在位置:{0}", msg), null);
        }

        /// <summary>
        /// ImportFromCloud returning true means the job handled the import itself; otherwise the
        /// user picks a file. After a successful file import the image XML at
        /// COMMONCONST.Path_ImageXML is deleted.
        /// </summary>
        private void BtnImport_Click(object sender, EventArgs e)
        {
            if (!this.Aijob.ImportFromCloud())
            {
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Filter = "All files (*.*)|*.*",
                    FilterIndex = 2,
                    RestoreDirectory = true
                };
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string fileName = openFileDialog.FileName;
                    int ret = this.Aijob.Import(fileName);
                    LoggerAI.LogInfo("用户操作 导入学习数据 结果码:"+ret.ToString());
                    if (ret != 0)
                    {
                        MessageBoxEx.ShowAlert(string.Format("导入失败，返回码:{0} \n{1}", ret, this.Aijob.ConvertMsgByCode(ret)), null);
                        return;
                    }
                    FileHelper.DeleteFile(COMMONCONST.Path_ImageXML);
                    MessageBoxEx.ShowAlert("已成功导入学习数据！", null);
                }
            }
        }

        /// <summary>
        /// ClearFlag is set before clearing and is followed by a one-second pause. The flag stays
        /// set whatever Clear returns, and it blocks image downloads until restart.
        /// </summary>
        private void BtnClear_Click(object sender, EventArgs e)
        {
            if (MessageBoxEx.ShowYesNo("本操作将清空本机学习数据，操作后不可撤销，是否确定？", "警告") == DialogResult.Yes)
            {
                Km_WmAceSetting.ClearFlag = true;
                Thread.Sleep(1000);
                int ret = this.Aijob.Clear();
                LoggerAI.LogInfo("用户操作 清空本机学习数据 结果码:"+ret.ToString());
                if (ret != 0)
                {
                    MessageBoxEx.ShowAlert(string.Format("清空数据失败，返回码:{0} \n{1}", ret, this.Aijob.ConvertMsgByCode(ret)), null);
                    return;
                }
                MessageBoxEx.ShowAlert("已清除本机学习数据！\n将重新启动程序以生效!", null);
            }
        }

        /// <summary>
        /// Sends only items whose SysnFlag is 0: with ten items of which three are unsynced, only
        /// those three go to SysnItem. On success they are marked 1 and saved through
        /// DataManager.UpdateImagePath, so later runs skip them; on failure nothing is marked.
        /// </summary>
        private void BtnPreMatch_Click(object sender, EventArgs e)
        {
            if (MessageBoxEx.ShowYesNo("预识别将本数据库商品同步，帮助新客户快速学习训练，如您已完全训练，不建议进行此操作，是否继续？", "警告") == DialogResult.Yes)
            {
                List<ItemImaPath> list = Km_WmAceSetting.ERPItemsPath.FindAll((ItemImaPath p) => p.SysnFlag == 0);
                if (list.Count == 0)
                {
                    MessageBoxEx.ShowAlert("当前商品库所有商品已同步过，无需再次同步！", null);
                    return;
                }
                int ret = this.Aijob.SysnItem(list);
                if (ret == 0)
                {
                    foreach (ItemImaPath item in list)
                    {
                        item.SysnFlag = 1;
                    }
                    DataManager.UpdateImagePath();
                    MessageBoxEx.ShowAlert("操作成功", null);
                    return;
                }
                MessageBoxEx.ShowAlert(string.Format("预识别同步商品失败，返回码:{0} \n{1}", ret, this.Aijob.ConvertMsgByCode(ret)), null);
                return;
            }

        }

        /// <summary>
        /// Refuses while ClearFlag is set (after clearing data or a successful SDK or program
        /// download) and when no ERP items are loaded.
        /// </summary>
        private void BtnDown_Click(object sender, EventArgs e)
        {
            if (Km_WmAceSetting.ClearFlag)
            {
                MessageBoxEx.ShowAlert("您操作了清除本机学习数据，请重新启动机器后再进行此操作！", null);
                return;
            }
            if (Km_WmAceSetting.ERPItems == null || Km_WmAceSetting.ERPItems.Count == 0)
            {
                MessageBoxEx.ShowAlert("未检测到商品数据信息，请检查......", null);
                return;
            }
            FrmDownImageExt frmDownImageExt = new FrmDownImageExt();
            frmDownImageExt.ShowDialog();
        }
        /// <summary>
        /// Checks run in order: an algorithm must be chosen, the job must return download
        /// parameters, DownDir must be non-empty (otherwise ErrMsg is shown), and existing SDK
        /// files need confirmation. The download then runs on trDown. Success replaces msg with a
        /// restart note and sets ClearFlag; failure passes DownSdk's message through.
        /// </summary>
        private void BtnDownSDK_Click(object sender, EventArgs e)
        {
            if (Km_WmAceSetting.ProductCode == "NONE")
            {
                MessageBoxEx.ShowAlert("请先选择算法", null);
                return;
            }
            SDKDownParm downParm = this.Aijob.GetDownParm();
            if (downParm == null)
            {
                MessageBoxEx.ShowAlert("此算法暂不支持下载，请联系管理员获取", null);
                return;
            }
            if (downParm.DownDir == "")
            {
                MessageBoxEx.ShowAlert(downParm.ErrMsg,null);
                return;
            }
            if (this.Aijob.CheckFile() && MessageBoxEx.ShowYesNo("您的程序目录中已存在此算法SDK,是否继续下载？", "警告") != DialogResult.Yes)
            {
                return;
            }
            if (this.UcDownClicked != null)
            {
                this.UcDownClicked(0, "正在下载算法SDK文件包，请稍候......");
            }
            this.trDown = new Thread((ThreadStart)delegate
            {
                string msg;
                if (IOT_Job.DownSdk(downParm, out msg))
                {
                    msg = "算法SDK下载成功，请重新启动程序!";
                    Km_WmAceSetting.ClearFlag = true;
                }
                if (this.UcDownClicked != null)
                {
                    // Invoke moves the finish event onto the UI thread; btnDownSDK serves only as
                    // the marshalling target.
                    this.btnDownSDK.Invoke(new ThreadStart(delegate ()
                    {
                        this.UcDownClicked(1, msg);
                    }));
                }
            });
            this.trDown.Start();
        }


        /// <summary>
        /// Blocked while a silent update runs. If the installed dll's file version differs from the
        /// built-in value, newer files are already on disk and only a restart is asked for.
        /// Otherwise the server is queried: a false Result shows Desc as the error, and a true
        /// Result offers Desc as the new version and downloads it on trDown if accepted.
        /// </summary>
        private void BtnUpdate_Click(object sender, EventArgs e)
        {
            if (IOT_Job.ForceUpdating)
            {
                MessageBoxEx.ShowAlert("正在静默升级中，请稍候......", null);
                return;
            }
            string path = System.IO.Path.Combine(Application.StartupPath, "Km_CalculateWeightScale.dll");
            if (File.Exists(path))
            {
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(path);
                LoggerAI.LogInfo("获取当前路径文件版本:" + versionInfo.FileVersion);
                if("2024.12.30.1" != versionInfo.FileVersion)
                {
                    MessageBoxEx.ShowAlert("已更新为版本["+ versionInfo.FileVersion+ "]，请重新启动程序以生效", null);
                    return;
                }
            }
            IOTResponse response = IOT_Job.GetScaelAIVersion();
            if (!response.Result)
            {
                MessageBoxEx.ShowAlert(response.Desc, null);
                return;
            }
            if (MessageBoxEx.ShowYesNo("检测到新版本[v"+response.Desc +"],是否下载？", "警告") != DialogResult.Yes)
            {
                return;
            }
            if (this.UcDownClicked != null)
            {
                this.UcDownClicked(0, "正在下载最新版本，请稍候......");
            }
            this.trDown = new Thread((ThreadStart)delegate
            {
                string msg;
                if (IOT_Job.UpdateOnline(response, out msg))
                {
                    msg = "慧眼AI升级成功，请重新启动程序!";
                    Km_WmAceSetting.ClearFlag = true;
                }
                if (this.UcDownClicked != null)
                {
                    this.btnUpdate.Invoke(new ThreadStart(delegate ()
                    {
                        this.UcDownClicked(1, msg);
                    }));
                }
            });
            this.trDown.Start();
        }

        /// <summary>
        /// Both links pass a fixed download address to Process.Start, which opens it with the
        /// system's default handler.
        /// </summary>
        private void BtnTTSLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://download.vendor.example/files/Win7TTS_2018-02-06.zip");
        }

        private void LinkVC_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://files.vendor.example/tools/wryxkhj_v2021.08.02.exe");
        }

        private void UcSpeedNAudio_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.SpeedNAudio = this.ucSpeedNAudio.Checked;
            Km_ScaleIniFile config = new Km_ScaleIniFile(Path.Combine(Application.StartupPath, "kmjxc.ini"));
            config.WriteString("AIScale", "SpeedNAudio", this.ucSpeedNAudio.Checked ? "1" : "0");
        }

        /// <summary>
        /// Editing is opt-in: the link enables and focuses the box, and TxtMerId_LostFocus disables
        /// it again when focus leaves.
        /// </summary>
        private void BtnEditMerId_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            txtMerId.Enabled = true;
            txtMerId.Focus();
        }

        /// <summary>
        /// Writes MerId only when the text changed, then locks the box.
        /// </summary>
        private void TxtMerId_LostFocus(object sender, EventArgs e)
        {
            if (Km_WmAceSetting.MerId != txtMerId.Text)
            {
                Km_WmAceSetting.MerId = txtMerId.Text;
            }
            txtMerId.Enabled = false;
        }

        private void UcUseKeyBoard_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.UseKeyBoard = this.ucUseKeyBoard.Checked;
            Km_ScaleIniFile config = new Km_ScaleIniFile(Path.Combine(Application.StartupPath, "kmjxc.ini"));
            config.WriteString("AIScale", "UseKeyBoard", this.ucUseKeyBoard.Checked ? "1" : "0");
        }

        private void BtnPrintSetting_Click(object sender, EventArgs e)
        {
            BarPrintJob.OpenSetting();
        }

        /// <summary>
        /// Picks one of three layouts for the label print page: unsupported shows only the tip row,
        /// module not downloaded shows the tip with the download button, and ready shows printer
        /// and template lists. Handlers are removed before they are added so repeated loads keep
        /// one subscription, and the template handler is called once to draw the preview. Any
        /// exception is logged and leaves the page as far as it got.
        /// </summary>
        private void LoadBarSetting()
        {
            try
            {
                // For SysCs with no ERP items loaded, the barcode rule is loaded first.
                if(Km_WmAceSetting.SysCs && (Km_WmAceSetting.ERPItems == null || Km_WmAceSetting.ERPItems.Count == 0))
                {
                    BarPrintJob.LoadMakeCodeRule();
                }
                if (!BarPrintJob.PrintSupport)
                {
                    this.txtBarTip.Text = "前台版本过低，不支持使用标签打印功能，如需使用请先升级前台版本";
                    this.btnDownPrint.Visible = false;
                    this.layPrint.RowStyles[0] = new RowStyle(SizeType.Percent, 0f);
                    this.layPrint.RowStyles[1] = new RowStyle(SizeType.Percent, 100f);
                    this.layPrint.RowStyles[2] = new RowStyle(SizeType.Percent, 0f);
                }
                else if (BarPrintJob.NeedDownFlag)
                {
                    this.txtBarTip.Text = "标签打印模块未下载，如需使用标签打印功能，请点击["+ btnDownPrint.Text+ "]";
                    this.btnDownPrint.Visible = true;
                    this.layPrint.RowStyles[0] = new RowStyle(SizeType.Percent, 0f);
                    this.layPrint.RowStyles[1] = new RowStyle(SizeType.Percent, 100f);
                }
                else
                {
                    BarPrintJob.CheckDefaultModel();
                    this.layPrint.RowStyles[0] = new RowStyle(SizeType.Percent, 100f);
                    this.layPrint.RowStyles[1] = new RowStyle(SizeType.Percent, 0f);
                    var printers = BarPrintJob.GetPrinters();
                    this.cbPrinter.DataSource = printers;
                    var models = BarPrintJob.GetModels();
                    this.cbModels.DataSource = models;
                    this.cbPrinter.Text = BarPrintJob.PrinterName;
                    this.cbModels.Text = BarPrintJob.ModelName;
                    cbPrinter.SelectedIndexChanged -= this.CbPrinter_SelectedIndexChanged;
                    cbPrinter.SelectedIndexChanged += this.CbPrinter_SelectedIndexChanged;
                    cbModels.SelectedIndexChanged -= this.CbModels_SelectedIndexChanged;
                    cbModels.SelectedIndexChanged += this.CbModels_SelectedIndexChanged;
                    CbModels_SelectedIndexChanged(null, null);
                }
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("初始化打印机设置发生异常:" + ex.Message);
            }
        }

        private void BtnPrintTest_Click(object sender, EventArgs e)
        {
            BarPrintJob.PrintTest(false);
        }
        private void CbPrinter_SelectedIndexChanged(object sender, EventArgs e)
        {
            BarPrintJob.PrinterName = cbPrinter.Text;
            
        }
        /// <summary>
        /// Stores the chosen template, clears the preview and, when a name is set, asks BarPrintJob
        /// for a preview file, which then appears on disk asynchronously.
        /// </summary>
        private void CbModels_SelectedIndexChanged(object sender, EventArgs e)
        {
            BarPrintJob.ModelName = cbModels.Text;
            this.picPreview.BackgroundImage = null;
            if (BarPrintJob.ModelName == "")
            {
                return;
            }
            else
            {
                BarPrintJob.GetPreView();
                Task.Factory.StartNew(() =>
                {
                    DateTime date = DateTime.Now;
                    // Polls every 500 ms for up to 10 s, about 20 checks. The load below is
                    // attempted after the wait either way, and any exception is dropped.
                    while (DateTime.Now.Subtract(date).TotalSeconds < 10.0 && !File.Exists(BarPrintJob.PreviewFileName))
                    {
                        Thread.Sleep(500);
                    }
                    try
                    {
                        this.picPreview.Invoke(new ThreadStart(delegate ()
                        {
                            this.picPreview.BackgroundImage = ImageHelper.GetImageFromFile(BarPrintJob.PreviewFileName);
                        }));
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        /// <summary>
        /// Hidden spinner (100 to 500 in steps of 50) whose value is stored as WeightTimer.
        /// </summary>
        private void NumWeightimer_ValueChanged(object sender, EventArgs e)
        {
            Km_WmAceSetting.WeightTimer = int.Parse(this.numWeightimer.Value.ToString());
        }

        /// <summary>
        /// Downloads the label module to BarPrintJob.BarPrintDir on trDown. On success the default
        /// template is set and the page switches to the printer row on the UI thread before the
        /// finish event is sent.
        /// </summary>
        private void BtnDownPrint_Click(object sender, EventArgs e)
        {
            SDKDownParm downParm = new SDKDownParm()
            {
                DownUrl = "https://download.vendor.example/script/Barcode.zip",
                DownDir = BarPrintJob.BarPrintDir
            };
            if (this.UcDownClicked != null)
            {
                this.UcDownClicked(0, "正在下载标签打印模块，请稍候......");
            }
            this.trDown = new Thread((ThreadStart)delegate
            {
                string msg;
                if (IOT_Job.DownSdk(downParm, out msg))
                {
                    msg = "打印模块已下载";
                    BarPrintJob.CheckDefaultModel();
                    this.btnDownSDK.Invoke(new ThreadStart(delegate ()
                    {
                        this.layPrint.RowStyles[0] = new RowStyle(SizeType.Percent, 100f);
                        this.layPrint.RowStyles[1] = new RowStyle(SizeType.Percent, 0f);
                    }));
                }
                if (this.UcDownClicked != null)
                {
                    this.btnDownSDK.Invoke(new ThreadStart(delegate ()
                    {
                        this.UcDownClicked(1, msg);
                    }));
                }
            });
            this.trDown.Start();
        }

        /// <summary>
        /// Requests the model matching the checked radio button; when ChangeModel returns 1, the
        /// check moves to the other button. The radios are disabled, so only ShowInfo and this
        /// handler change them.
        /// </summary>
        private void BtnChangeModel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ModelType type = ModelType.通用;
            if (this.rbtnModelLS.Checked)
            {
                type = ModelType.零食;
            }
            int ret = Aijob.ChangeModel(type);
            if (ret == 1)
            {
                if (this.rbtnModelLS.Checked)
                {
                    this.rbtnModelSX.Checked = true;
                }
                else if (this.rbtnModelSX.Checked)
                {
                    this.rbtnModelLS.Checked = true;
                }
            }
        }

        /// <summary>
        /// Disposes the designer component container when called with disposing true, then lets the
        /// base class release the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a left menu of five clickable labels in bordered panels and a
        /// five-column content table whose columns hold the pages. Column 0 starts at 100% so the
        /// algorithm page shows first. Many controls start hidden and are revealed by LoadSetting,
        /// SetUI, ShowInfo or LoadBarSetting.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnMenu = new PanelColorBorder();
            this.layMenu = new TableLayoutPanel();
            this.mn1 = new PanelColorBorder();
            this.btnAIProduct = new Label();
            this.mn2 = new PanelColorBorder();
            this.btnAIMatch = new Label();
            this.mn3 = new PanelColorBorder();
            this.btnData = new Label();
            this.mn5 = new PanelColorBorder();
            this.btnLabelPrint = new Label();
            this.mn4 = new PanelColorBorder();
            this.btnCheckVersion = new Label();
            this.layContent = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.LinkVC = new LinkLabel();
            this.lb_tip = new Label();
            this.gptop = new GroupBox();
            this.txtModelTip = new Label();
            this.btnChangeModel = new LinkLabel();
            this.rbtnModelSX = new RadioButton();
            this.rbtnModelLS = new RadioButton();
            this.btnProbation = new Button();
            this.btnUnBind = new Button();
            this.btnkeyboard = new Panel();
            this.txtSnNo = new UcTextBox();
            this.label1 = new Label();
            this.btnInitPos = new Button();
            this.txtStatus = new Label();
            this.groupBox2 = new GroupBox();
            this.txtVerTip = new Label();
            this.btnDownSDK = new Button();
            this.cbChoosePro = new ComboBox();
            this.panel2 = new Panel();
            this.btnTTSLink = new LinkLabel();
            this.label3 = new Label();
            this.groupBox4 = new GroupBox();
            this.numWeightimer = new NumericUpDown();
            this.label10 = new Label();
            this.ucLog = new UCCheckBox();
            this.ucUseKeyBoard = new UCCheckBox();
            this.ucMatchBar = new UCCheckBox();
            this.numMatchDelay = new NumericUpDown();
            this.label5 = new Label();
            this.btnSetCamera = new Button();
            this.numWeight = new NumericUpDown();
            this.label2 = new Label();
            this.ucMatchStable = new UCCheckBox();
            this.groupBox3 = new GroupBox();
            this.numMatchCnt = new NumericUpDown();
            this.lbMatchCnt = new Label();
            this.ucShowImag = new UCCheckBox();
            this.ucPriceunit = new UCCheckBox();
            this.ucScale25 = new UCCheckBox();
            this.ucShowMoney = new UCCheckBox();
            this.groupBox1 = new GroupBox();
            this.ucSpeedNAudio = new UCCheckBox();
            this.ucSpeech = new UCCheckBox();
            this.ucSpeedMoney = new UCCheckBox();
            this.panel3 = new Panel();
            this.label4 = new Label();
            this.gbImage = new GroupBox();
            this.btnDown = new Button();
            this.groupBox5 = new GroupBox();
            this.btnPreMatch = new Button();
            this.btnClear = new Button();
            this.btnImport = new Button();
            this.btnExport = new Button();
            this.panel4 = new Panel();
            this.label7 = new Label();
            this.groupBox7 = new GroupBox();
            this.txtVersion = new Label();
            this.txtVerNow = new Label();
            this.btnUpdate = new Button();
            this.groupBox6 = new GroupBox();
            this.txtMerId = new TextBox();
            this.label6 = new Label();
            this.btnEditMerId = new LinkLabel();
            this.layPrint = new TableLayoutPanel();
            this.panel5 = new Panel();
            this.btnPrintTest = new Button();
            this.groupBox8 = new GroupBox();
            this.picPreview = new PictureBox();
            this.btnPrintSetting = new Button();
            this.cbModels = new ComboBox();
            this.label9 = new Label();
            this.cbPrinter = new ComboBox();
            this.label8 = new Label();
            this.panel6 = new Panel();
            this.btnDownPrint = new Button();
            this.txtBarTip = new Label();
            this.pnMenu.SuspendLayout();
            this.layMenu.SuspendLayout();
            this.mn1.SuspendLayout();
            this.mn2.SuspendLayout();
            this.mn3.SuspendLayout();
            this.mn5.SuspendLayout();
            this.mn4.SuspendLayout();
            this.layContent.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gptop.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWeightimer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMatchDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWeight)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMatchCnt)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.gbImage.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.layPrint.SuspendLayout();
            this.panel5.SuspendLayout();
            this.groupBox8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).BeginInit();
            this.panel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnMenu
            // 
            this.pnMenu.BorderBV = false;
            this.pnMenu.BorderLV = false;
            this.pnMenu.BorderRV = true;
            this.pnMenu.BorderTV = false;
            this.pnMenu.Controls.Add(this.layMenu);
            this.pnMenu.Dock = DockStyle.Left;
            this.pnMenu.Location = new Point(0, 0);
            this.pnMenu.Name = "pnMenu";
            this.pnMenu.Padding = new Padding(2);
            this.pnMenu.Size = new Size(175, 508);
            this.pnMenu.TabIndex = 7;
            // 
            // layMenu
            // 
            this.layMenu.ColumnCount = 1;
            this.layMenu.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layMenu.Controls.Add(this.mn1, 0, 0);
            this.layMenu.Controls.Add(this.mn2, 0, 1);
            this.layMenu.Controls.Add(this.mn3, 0, 2);
            this.layMenu.Controls.Add(this.mn5, 0, 3);
            this.layMenu.Controls.Add(this.mn4, 0, 4);
            this.layMenu.Dock = DockStyle.Fill;
            this.layMenu.Location = new Point(2, 2);
            this.layMenu.Name = "layMenu";
            this.layMenu.RowCount = 5;
            this.layMenu.RowStyles.Add(new RowStyle(SizeType.Percent, 15F));
            this.layMenu.RowStyles.Add(new RowStyle(SizeType.Percent, 15F));
            this.layMenu.RowStyles.Add(new RowStyle(SizeType.Percent, 15F));
            this.layMenu.RowStyles.Add(new RowStyle(SizeType.Percent, 15F));
            this.layMenu.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
            this.layMenu.Size = new Size(171, 504);
            this.layMenu.TabIndex = 8;
            // 
            // mn1
            // 
            this.mn1.BorderBV = true;
            this.mn1.BorderLV = false;
            this.mn1.BorderRV = false;
            this.mn1.BorderTV = false;
            this.mn1.Controls.Add(this.btnAIProduct);
            this.mn1.Dock = DockStyle.Fill;
            this.mn1.Location = new Point(3, 3);
            this.mn1.Name = "mn1";
            this.mn1.Padding = new Padding(2);
            this.mn1.Size = new Size(165, 69);
            this.mn1.TabIndex = 1;
            // 
            // btnAIProduct
            // 
            this.btnAIProduct.Dock = DockStyle.Fill;
            this.btnAIProduct.Font = new Font("微软雅黑", 11F);
            this.btnAIProduct.Location = new Point(2, 2);
            this.btnAIProduct.Name = "btnAIProduct";
            this.btnAIProduct.RightToLeft = RightToLeft.No;
            this.btnAIProduct.Size = new Size(161, 65);
            this.btnAIProduct.TabIndex = 0;
            this.btnAIProduct.Text = "算法设置";
            this.btnAIProduct.TextAlign = ContentAlignment.MiddleCenter;
            this.btnAIProduct.Click += new EventHandler(this.BtnMn_Click);
            // 
            // mn2
            // 
            this.mn2.BorderBV = true;
            this.mn2.BorderLV = false;
            this.mn2.BorderRV = false;
            this.mn2.BorderTV = false;
            this.mn2.Controls.Add(this.btnAIMatch);
            this.mn2.Dock = DockStyle.Fill;
            this.mn2.Location = new Point(3, 78);
            this.mn2.Name = "mn2";
            this.mn2.Padding = new Padding(2);
            this.mn2.Size = new Size(165, 69);
            this.mn2.TabIndex = 2;
            // 
            // btnAIMatch
            // 
            this.btnAIMatch.Dock = DockStyle.Fill;
            this.btnAIMatch.Font = new Font("微软雅黑", 11F);
            this.btnAIMatch.Location = new Point(2, 2);
            this.btnAIMatch.Name = "btnAIMatch";
            this.btnAIMatch.RightToLeft = RightToLeft.No;
            this.btnAIMatch.Size = new Size(161, 65);
            this.btnAIMatch.TabIndex = 0;
            this.btnAIMatch.Text = "识别设置";
            this.btnAIMatch.TextAlign = ContentAlignment.MiddleCenter;
            this.btnAIMatch.Click += new EventHandler(this.BtnMn_Click);
            // 
            // mn3
            // 
            this.mn3.BorderBV = true;
            this.mn3.BorderLV = false;
            this.mn3.BorderRV = false;
            this.mn3.BorderTV = false;
            this.mn3.Controls.Add(this.btnData);
            this.mn3.Dock = DockStyle.Fill;
            this.mn3.Location = new Point(3, 153);
            this.mn3.Name = "mn3";
            this.mn3.Padding = new Padding(2);
            this.mn3.Size = new Size(165, 69);
            this.mn3.TabIndex = 3;
            // 
            // btnData
            // 
            this.btnData.Dock = DockStyle.Fill;
            this.btnData.Font = new Font("微软雅黑", 11F);
            this.btnData.Location = new Point(2, 2);
            this.btnData.Name = "btnData";
            this.btnData.RightToLeft = RightToLeft.No;
            this.btnData.Size = new Size(161, 65);
            this.btnData.TabIndex = 0;
            this.btnData.Text = "配图和学习数据";
            this.btnData.TextAlign = ContentAlignment.MiddleCenter;
            this.btnData.Click += new EventHandler(this.BtnMn_Click);
            // 
            // mn5
            // 
            this.mn5.BorderBV = true;
            this.mn5.BorderLV = false;
            this.mn5.BorderRV = false;
            this.mn5.BorderTV = false;
            this.mn5.Controls.Add(this.btnLabelPrint);
            this.mn5.Dock = DockStyle.Top;
            this.mn5.Location = new Point(3, 228);
            this.mn5.Name = "mn5";
            this.mn5.Padding = new Padding(2);
            this.mn5.Size = new Size(165, 69);
            this.mn5.TabIndex = 5;
            // 
            // btnLabelPrint
            // 
            this.btnLabelPrint.Dock = DockStyle.Fill;
            this.btnLabelPrint.Font = new Font("微软雅黑", 11F);
            this.btnLabelPrint.Location = new Point(2, 2);
            this.btnLabelPrint.Name = "btnLabelPrint";
            this.btnLabelPrint.RightToLeft = RightToLeft.No;
            this.btnLabelPrint.Size = new Size(161, 65);
            this.btnLabelPrint.TabIndex = 0;
            this.btnLabelPrint.Text = "标签打印";
            this.btnLabelPrint.TextAlign = ContentAlignment.MiddleCenter;
            this.btnLabelPrint.Click += new EventHandler(this.BtnMn_Click);
            // 
            // mn4
            // 
            this.mn4.BorderBV = true;
            this.mn4.BorderLV = false;
            this.mn4.BorderRV = false;
            this.mn4.BorderTV = false;
            this.mn4.Controls.Add(this.btnCheckVersion);
            this.mn4.Dock = DockStyle.Top;
            this.mn4.Location = new Point(3, 303);
            this.mn4.Name = "mn4";
            this.mn4.Padding = new Padding(2);
            this.mn4.Size = new Size(165, 69);
            this.mn4.TabIndex = 4;
            // 
            // btnCheckVersion
            // 
            this.btnCheckVersion.Dock = DockStyle.Fill;
            this.btnCheckVersion.Font = new Font("微软雅黑", 11F);
            this.btnCheckVersion.Location = new Point(2, 2);
            this.btnCheckVersion.Name = "btnCheckVersion";
            this.btnCheckVersion.RightToLeft = RightToLeft.No;
            this.btnCheckVersion.Size = new Size(161, 65);
            this.btnCheckVersion.TabIndex = 0;
            this.btnCheckVersion.Text = "检查更新";
            this.btnCheckVersion.TextAlign = ContentAlignment.MiddleCenter;
            this.btnCheckVersion.Click += new EventHandler(this.BtnMn_Click);
            // 
            // layContent
            // 
            this.layContent.ColumnCount = 5;
            this.layContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 0F));
            this.layContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 0F));
            this.layContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 0F));
            this.layContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 0F));
            this.layContent.Controls.Add(this.panel1, 0, 0);
            this.layContent.Controls.Add(this.panel2, 1, 0);
            this.layContent.Controls.Add(this.panel3, 2, 0);
            this.layContent.Controls.Add(this.panel4, 3, 0);
            this.layContent.Controls.Add(this.layPrint, 4, 0);
            this.layContent.Dock = DockStyle.Fill;
            this.layContent.Location = new Point(175, 0);
            this.layContent.Name = "layContent";
            this.layContent.RowCount = 1;
            this.layContent.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.layContent.Size = new Size(550, 508);
            this.layContent.TabIndex = 8;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.LinkVC);
            this.panel1.Controls.Add(this.lb_tip);
            this.panel1.Controls.Add(this.gptop);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new Padding(8);
            this.panel1.Size = new Size(544, 502);
            this.panel1.TabIndex = 0;
            // 
            // LinkVC
            // 
            this.LinkVC.AutoSize = true;
            this.LinkVC.Location = new Point(15, 477);
            this.LinkVC.Name = "LinkVC";
            this.LinkVC.Size = new Size(204, 17);
            this.LinkVC.TabIndex = 26;
            this.LinkVC.TabStop = true;
            this.LinkVC.Text = "算法异常崩溃？点此下载VC基础组件";
            this.LinkVC.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkVC_LinkClicked);
            // 
            // lb_tip
            // 
            this.lb_tip.AutoEllipsis = true;
            this.lb_tip.Location = new Point(15, 301);
            this.lb_tip.Name = "lb_tip";
            this.lb_tip.Size = new Size(518, 169);
            this.lb_tip.TabIndex = 25;
            this.lb_tip.Text = "提示：\r\n\r\n1.根据激活码所属厂商，选择对应的识别算法；\r\n\r\n2.初次使用，请在选择算法后，点击下载算法SDK文件；\r\n\r\n3.填写激活码即可激活使用，以下算法支持试用：\r\n星辰海豚算法、食方AI识别算法、六小象算法、由由算法、畅识算法 30天试用期\r\n傲视AI算法 15天试用期";
            // 
            // gptop
            // 
            this.gptop.Controls.Add(this.txtModelTip);
            this.gptop.Controls.Add(this.btnChangeModel);
            this.gptop.Controls.Add(this.rbtnModelSX);
            this.gptop.Controls.Add(this.rbtnModelLS);
            this.gptop.Controls.Add(this.btnProbation);
            this.gptop.Controls.Add(this.btnUnBind);
            this.gptop.Controls.Add(this.btnkeyboard);
            this.gptop.Controls.Add(this.txtSnNo);
            this.gptop.Controls.Add(this.label1);
            this.gptop.Controls.Add(this.btnInitPos);
            this.gptop.Controls.Add(this.txtStatus);
            this.gptop.Dock = DockStyle.Top;
            this.gptop.Font = new Font("微软雅黑", 10F);
            this.gptop.Location = new Point(8, 117);
            this.gptop.Name = "gptop";
            this.gptop.Size = new Size(528, 171);
            this.gptop.TabIndex = 24;
            this.gptop.TabStop = false;
            this.gptop.Text = "激活设置";
            // 
            // txtModelTip
            // 
            this.txtModelTip.AutoSize = true;
            this.txtModelTip.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.txtModelTip.ForeColor = Color.Red;
            this.txtModelTip.Location = new Point(13, 143);
            this.txtModelTip.Name = "txtModelTip";
            this.txtModelTip.Size = new Size(404, 17);
            this.txtModelTip.TabIndex = 29;
            this.txtModelTip.Text = "初次使用算法前，建议您根据业态选择对应模型，以便获得更好的识别体验";
            this.txtModelTip.Visible = false;
            // 
            // btnChangeModel
            // 
            this.btnChangeModel.AutoSize = true;
            this.btnChangeModel.Font = new Font("微软雅黑", 9.5F);
            this.btnChangeModel.Location = new Point(7, 113);
            this.btnChangeModel.Name = "btnChangeModel";
            this.btnChangeModel.Size = new Size(61, 19);
            this.btnChangeModel.TabIndex = 28;
            this.btnChangeModel.TabStop = true;
            this.btnChangeModel.Text = "切换模型";
            this.btnChangeModel.Visible = false;
            this.btnChangeModel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.BtnChangeModel_LinkClicked);
            // 
            // rbtnModelSX
            // 
            this.rbtnModelSX.AutoSize = true;
            this.rbtnModelSX.Checked = true;
            this.rbtnModelSX.Enabled = false;
            this.rbtnModelSX.Font = new Font("微软雅黑", 9.5F);
            this.rbtnModelSX.Location = new Point(74, 111);
            this.rbtnModelSX.Name = "rbtnModelSX";
            this.rbtnModelSX.Size = new Size(53, 23);
            this.rbtnModelSX.TabIndex = 26;
            this.rbtnModelSX.TabStop = true;
            this.rbtnModelSX.Text = "通用";
            this.rbtnModelSX.UseVisualStyleBackColor = true;
            this.rbtnModelSX.Visible = false;
            // 
            // rbtnModelLS
            // 
            this.rbtnModelLS.AutoSize = true;
            this.rbtnModelLS.Enabled = false;
            this.rbtnModelLS.Font = new Font("微软雅黑", 9.5F);
            this.rbtnModelLS.Location = new Point(130, 111);
            this.rbtnModelLS.Name = "rbtnModelLS";
            this.rbtnModelLS.Size = new Size(53, 23);
            this.rbtnModelLS.TabIndex = 27;
            this.rbtnModelLS.Text = "零食";
            this.rbtnModelLS.UseVisualStyleBackColor = true;
            this.rbtnModelLS.Visible = false;
            // 
            // btnProbation
            // 
            this.btnProbation.BackColor = Color.Yellow;
            this.btnProbation.FlatStyle = FlatStyle.Flat;
            this.btnProbation.Font = new Font("微软雅黑", 10F);
            this.btnProbation.ForeColor = Color.Black;
            this.btnProbation.Location = new Point(241, 105);
            this.btnProbation.Name = "btnProbation";
            this.btnProbation.Size = new Size(89, 31);
            this.btnProbation.TabIndex = 25;
            this.btnProbation.Text = "试用";
            this.btnProbation.UseVisualStyleBackColor = false;
            this.btnProbation.Click += new EventHandler(this.BtnProbation_Click);
            // 
            // btnUnBind
            // 
            this.btnUnBind.BackColor = Color.FromArgb(22, 155, 213);
            this.btnUnBind.FlatStyle = FlatStyle.Flat;
            this.btnUnBind.Font = new Font("微软雅黑", 10F);
            this.btnUnBind.ForeColor = Color.White;
            this.btnUnBind.Location = new Point(431, 105);
            this.btnUnBind.Name = "btnUnBind";
            this.btnUnBind.Size = new Size(89, 31);
            this.btnUnBind.TabIndex = 24;
            this.btnUnBind.Text = "解绑";
            this.btnUnBind.UseVisualStyleBackColor = false;
            this.btnUnBind.Click += new EventHandler(this.BtnUnBind_Click);
            // 
            // btnkeyboard
            // 
            this.btnkeyboard.BackgroundImage = Resources.keyboard;
            this.btnkeyboard.BackgroundImageLayout = ImageLayout.Center;
            this.btnkeyboard.Location = new Point(465, 32);
            this.btnkeyboard.Name = "btnkeyboard";
            this.btnkeyboard.Size = new Size(33, 31);
            this.btnkeyboard.TabIndex = 20;
            this.btnkeyboard.MouseDown += new MouseEventHandler(this.Btnkeyboard_MouseDown);
            // 
            // txtSnNo
            // 
            this.txtSnNo.Font = new Font("微软雅黑", 9.5F);
            this.txtSnNo.Location = new Point(65, 36);
            this.txtSnNo.Name = "txtSnNo";
            this.txtSnNo.PromptColor = Color.Gray;
            this.txtSnNo.PromptFont = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.txtSnNo.PromptText = "请输入慧眼AI激活码";
            this.txtSnNo.Size = new Size(389, 24);
            this.txtSnNo.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.Font = new Font("微软雅黑", 9.5F);
            this.label1.Location = new Point(6, 39);
            this.label1.Name = "label1";
            this.label1.Size = new Size(61, 19);
            this.label1.TabIndex = 4;
            this.label1.Text = "激活码";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnInitPos
            // 
            this.btnInitPos.BackColor = Color.FromArgb(22, 155, 213);
            this.btnInitPos.FlatStyle = FlatStyle.Flat;
            this.btnInitPos.Font = new Font("微软雅黑", 10F);
            this.btnInitPos.ForeColor = Color.White;
            this.btnInitPos.Location = new Point(336, 105);
            this.btnInitPos.Name = "btnInitPos";
            this.btnInitPos.Size = new Size(89, 31);
            this.btnInitPos.TabIndex = 23;
            this.btnInitPos.Text = "激活";
            this.btnInitPos.UseVisualStyleBackColor = false;
            this.btnInitPos.Click += new EventHandler(this.BtnInitPos_Click);
            // 
            // txtStatus
            // 
            this.txtStatus.AutoSize = true;
            this.txtStatus.Font = new Font("微软雅黑", 9.5F);
            this.txtStatus.Location = new Point(27, 70);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.Size = new Size(15, 19);
            this.txtStatus.TabIndex = 11;
            this.txtStatus.Text = "_";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtVerTip);
            this.groupBox2.Controls.Add(this.btnDownSDK);
            this.groupBox2.Controls.Add(this.cbChoosePro);
            this.groupBox2.Dock = DockStyle.Top;
            this.groupBox2.Font = new Font("微软雅黑", 10F);
            this.groupBox2.Location = new Point(8, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(528, 109);
            this.groupBox2.TabIndex = 23;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "选择算法";
            // 
            // txtVerTip
            // 
            this.txtVerTip.AutoSize = true;
            this.txtVerTip.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.txtVerTip.ForeColor = Color.Blue;
            this.txtVerTip.Location = new Point(13, 77);
            this.txtVerTip.Name = "txtVerTip";
            this.txtVerTip.Size = new Size(340, 17);
            this.txtVerTip.TabIndex = 25;
            this.txtVerTip.Text = "当前算法的SDK版本较低，请点击[下载算法SDK文件]进行更新";
            this.txtVerTip.Visible = false;
            // 
            // btnDownSDK
            // 
            this.btnDownSDK.BackColor = Color.FromArgb(22, 155, 213);
            this.btnDownSDK.FlatStyle = FlatStyle.Flat;
            this.btnDownSDK.Font = new Font("微软雅黑", 10F);
            this.btnDownSDK.ForeColor = Color.White;
            this.btnDownSDK.Location = new Point(378, 29);
            this.btnDownSDK.Name = "btnDownSDK";
            this.btnDownSDK.Size = new Size(135, 31);
            this.btnDownSDK.TabIndex = 24;
            this.btnDownSDK.Text = "下载算法SDK文件";
            this.btnDownSDK.UseVisualStyleBackColor = false;
            this.btnDownSDK.Click += new EventHandler(this.BtnDownSDK_Click);
            // 
            // cbChoosePro
            // 
            this.cbChoosePro.FormattingEnabled = true;
            this.cbChoosePro.Items.AddRange(new object[] {
            "星辰海豚算法",
            "星辰&云帆联合算法"});
            this.cbChoosePro.Location = new Point(13, 32);
            this.cbChoosePro.Name = "cbChoosePro";
            this.cbChoosePro.Size = new Size(359, 27);
            this.cbChoosePro.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnTTSLink);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.groupBox4);
            this.panel2.Controls.Add(this.groupBox3);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(553, 3);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new Padding(8);
            this.panel2.Size = new Size(1, 502);
            this.panel2.TabIndex = 1;
            // 
            // btnTTSLink
            // 
            this.btnTTSLink.AutoSize = true;
            this.btnTTSLink.Font = new Font("微软雅黑", 9F);
            this.btnTTSLink.Location = new Point(276, 366);
            this.btnTTSLink.Name = "btnTTSLink";
            this.btnTTSLink.Size = new Size(154, 17);
            this.btnTTSLink.TabIndex = 48;
            this.btnTTSLink.TabStop = true;
            this.btnTTSLink.Text = "Win7系统微软TTS语音修复";
            this.btnTTSLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.BtnTTSLink_LinkClicked);
            // 
            // label3
            // 
            this.label3.AutoEllipsis = true;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(10, 332);
            this.label3.Name = "label3";
            this.label3.Size = new Size(446, 153);
            this.label3.TabIndex = 51;
            this.label3.Text = "提示：\r\n\r\n1如系统缺失文字转语音功能，可尝试下载修复包；\r\n\r\n2.通过调整识别区域，框选秤盘，提高识别准确性；\r\n\r\n3.设置延迟识别可以延迟触发识别，减少拍到操作者手部的情况\r\n\r\n4.选择由由、食方算法时，若将外插学习数据转入慧眼AI，请勾选[按条码识别商品]";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.numWeightimer);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Controls.Add(this.ucLog);
            this.groupBox4.Controls.Add(this.ucUseKeyBoard);
            this.groupBox4.Controls.Add(this.ucMatchBar);
            this.groupBox4.Controls.Add(this.numMatchDelay);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Controls.Add(this.btnSetCamera);
            this.groupBox4.Controls.Add(this.numWeight);
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.ucMatchStable);
            this.groupBox4.Dock = DockStyle.Top;
            this.groupBox4.Font = new Font("微软雅黑", 10F);
            this.groupBox4.Location = new Point(8, 186);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(0, 143);
            this.groupBox4.TabIndex = 50;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "其它设置";
            // 
            // numWeightimer
            // 
            this.numWeightimer.Font = new Font("微软雅黑", 9F);
            this.numWeightimer.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numWeightimer.Location = new Point(96, 113);
            this.numWeightimer.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.numWeightimer.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numWeightimer.Name = "numWeightimer";
            this.numWeightimer.Size = new Size(55, 23);
            this.numWeightimer.TabIndex = 50;
            this.numWeightimer.TextAlign = HorizontalAlignment.Right;
            this.numWeightimer.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numWeightimer.Visible = false;
            this.numWeightimer.ValueChanged += new EventHandler(this.NumWeightimer_ValueChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new Font("微软雅黑", 9F);
            this.label10.ForeColor = Color.FromArgb(62, 62, 62);
            this.label10.Location = new Point(13, 116);
            this.label10.Name = "label10";
            this.label10.Size = new Size(81, 17);
            this.label10.TabIndex = 49;
            this.label10.Text = "取重间隔(ms)";
            this.label10.Visible = false;
            // 
            // ucLog
            // 
            this.ucLog.BackColor = Color.Transparent;
            this.ucLog.Checked = false;
            this.ucLog.Font = new Font("微软雅黑", 8.5F);
            this.ucLog.Location = new Point(125, 33);
            this.ucLog.Name = "ucLog";
            this.ucLog.Padding = new Padding(1);
            this.ucLog.Size = new Size(90, 30);
            this.ucLog.TabIndex = 40;
            this.ucLog.TextValue = "记录日志";
            this.ucLog.CheckedChangeEvent += new EventHandler(this.UcLog_CheckedChangeEvent);
            // 
            // ucUseKeyBoard
            // 
            this.ucUseKeyBoard.BackColor = Color.Transparent;
            this.ucUseKeyBoard.Checked = false;
            this.ucUseKeyBoard.Font = new Font("微软雅黑", 8.5F);
            this.ucUseKeyBoard.Location = new Point(373, 33);
            this.ucUseKeyBoard.Name = "ucUseKeyBoard";
            this.ucUseKeyBoard.Padding = new Padding(1);
            this.ucUseKeyBoard.Size = new Size(130, 30);
            this.ucUseKeyBoard.TabIndex = 48;
            this.ucUseKeyBoard.TextValue = "启用物理键盘";
            this.ucUseKeyBoard.CheckedChangeEvent += new EventHandler(this.UcUseKeyBoard_CheckedChangeEvent);
            // 
            // ucMatchBar
            // 
            this.ucMatchBar.BackColor = Color.Transparent;
            this.ucMatchBar.Checked = false;
            this.ucMatchBar.Font = new Font("微软雅黑", 8.5F);
            this.ucMatchBar.Location = new Point(238, 33);
            this.ucMatchBar.Name = "ucMatchBar";
            this.ucMatchBar.Padding = new Padding(1);
            this.ucMatchBar.Size = new Size(132, 30);
            this.ucMatchBar.TabIndex = 47;
            this.ucMatchBar.TextValue = "按条码识别商品";
            this.ucMatchBar.CheckedChangeEvent += new EventHandler(this.UcMatchBar_CheckedChangeEvent);
            // 
            // numMatchDelay
            // 
            this.numMatchDelay.Font = new Font("微软雅黑", 9F);
            this.numMatchDelay.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numMatchDelay.Location = new Point(96, 78);
            this.numMatchDelay.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numMatchDelay.Name = "numMatchDelay";
            this.numMatchDelay.Size = new Size(55, 23);
            this.numMatchDelay.TabIndex = 46;
            this.numMatchDelay.TextAlign = HorizontalAlignment.Right;
            this.numMatchDelay.ValueChanged += new EventHandler(this.NumMatchDelay_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("微软雅黑", 9F);
            this.label5.ForeColor = Color.FromArgb(62, 62, 62);
            this.label5.Location = new Point(13, 81);
            this.label5.Name = "label5";
            this.label5.Size = new Size(81, 17);
            this.label5.TabIndex = 45;
            this.label5.Text = "延迟识别(ms)";
            // 
            // btnSetCamera
            // 
            this.btnSetCamera.BackColor = Color.FromArgb(22, 155, 213);
            this.btnSetCamera.FlatStyle = FlatStyle.Flat;
            this.btnSetCamera.Font = new Font("微软雅黑", 10F);
            this.btnSetCamera.ForeColor = Color.White;
            this.btnSetCamera.Location = new Point(373, 73);
            this.btnSetCamera.Name = "btnSetCamera";
            this.btnSetCamera.Size = new Size(107, 33);
            this.btnSetCamera.TabIndex = 44;
            this.btnSetCamera.Text = "调整识别区域";
            this.btnSetCamera.UseVisualStyleBackColor = false;
            this.btnSetCamera.Click += new EventHandler(this.BtnSetCamera_Click);
            // 
            // numWeight
            // 
            this.numWeight.Font = new Font("微软雅黑", 9F);
            this.numWeight.Location = new Point(290, 78);
            this.numWeight.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.numWeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numWeight.Name = "numWeight";
            this.numWeight.Size = new Size(44, 23);
            this.numWeight.TabIndex = 43;
            this.numWeight.TextAlign = HorizontalAlignment.Center;
            this.numWeight.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numWeight.ValueChanged += new EventHandler(this.NumWeight_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("微软雅黑", 9F);
            this.label2.ForeColor = Color.FromArgb(62, 62, 62);
            this.label2.Location = new Point(191, 81);
            this.label2.Name = "label2";
            this.label2.Size = new Size(96, 17);
            this.label2.TabIndex = 42;
            this.label2.Text = "最小识别重量(g)";
            // 
            // ucMatchStable
            // 
            this.ucMatchStable.BackColor = Color.Transparent;
            this.ucMatchStable.Checked = false;
            this.ucMatchStable.Font = new Font("微软雅黑", 8.5F);
            this.ucMatchStable.Location = new Point(10, 33);
            this.ucMatchStable.Name = "ucMatchStable";
            this.ucMatchStable.Padding = new Padding(1);
            this.ucMatchStable.Size = new Size(121, 30);
            this.ucMatchStable.TabIndex = 41;
            this.ucMatchStable.TextValue = "称重稳定后识别";
            this.ucMatchStable.CheckedChangeEvent += new EventHandler(this.UcMatchStable_CheckedChangeEvent);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.numMatchCnt);
            this.groupBox3.Controls.Add(this.lbMatchCnt);
            this.groupBox3.Controls.Add(this.ucShowImag);
            this.groupBox3.Controls.Add(this.ucPriceunit);
            this.groupBox3.Controls.Add(this.ucScale25);
            this.groupBox3.Controls.Add(this.ucShowMoney);
            this.groupBox3.Dock = DockStyle.Top;
            this.groupBox3.Font = new Font("微软雅黑", 10F);
            this.groupBox3.Location = new Point(8, 85);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(0, 101);
            this.groupBox3.TabIndex = 49;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "结果展示";
            // 
            // numMatchCnt
            // 
            this.numMatchCnt.Font = new Font("微软雅黑", 9F);
            this.numMatchCnt.Location = new Point(117, 66);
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
            this.numMatchCnt.Size = new Size(44, 23);
            this.numMatchCnt.TabIndex = 48;
            this.numMatchCnt.TextAlign = HorizontalAlignment.Center;
            this.numMatchCnt.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numMatchCnt.ValueChanged += new EventHandler(this.NumMatchCnt_ValueChanged);
            // 
            // lbMatchCnt
            // 
            this.lbMatchCnt.AutoSize = true;
            this.lbMatchCnt.Font = new Font("微软雅黑", 9F);
            this.lbMatchCnt.ForeColor = Color.FromArgb(62, 62, 62);
            this.lbMatchCnt.Location = new Point(13, 69);
            this.lbMatchCnt.Name = "lbMatchCnt";
            this.lbMatchCnt.Size = new Size(104, 17);
            this.lbMatchCnt.TabIndex = 47;
            this.lbMatchCnt.Text = "识别结果显示数量";
            // 
            // ucShowImag
            // 
            this.ucShowImag.BackColor = Color.Transparent;
            this.ucShowImag.Checked = false;
            this.ucShowImag.Font = new Font("微软雅黑", 8.5F);
            this.ucShowImag.Location = new Point(10, 27);
            this.ucShowImag.Name = "ucShowImag";
            this.ucShowImag.Padding = new Padding(1);
            this.ucShowImag.Size = new Size(90, 30);
            this.ucShowImag.TabIndex = 42;
            this.ucShowImag.TextValue = "显示图片";
            this.ucShowImag.CheckedChangeEvent += new EventHandler(this.UcShowImag_CheckedChangeEvent);
            // 
            // ucPriceunit
            // 
            this.ucPriceunit.BackColor = Color.Transparent;
            this.ucPriceunit.Checked = false;
            this.ucPriceunit.Font = new Font("微软雅黑", 8.5F);
            this.ucPriceunit.Location = new Point(125, 27);
            this.ucPriceunit.Name = "ucPriceunit";
            this.ucPriceunit.Padding = new Padding(1);
            this.ucPriceunit.Size = new Size(90, 30);
            this.ucPriceunit.TabIndex = 44;
            this.ucPriceunit.TextValue = "按斤取价";
            this.ucPriceunit.CheckedChangeEvent += new EventHandler(this.UcPriceunit_CheckedChangeEvent);
            // 
            // ucScale25
            // 
            this.ucScale25.BackColor = Color.Transparent;
            this.ucScale25.Checked = false;
            this.ucScale25.Font = new Font("微软雅黑", 8.5F);
            this.ucScale25.Location = new Point(373, 27);
            this.ucScale25.Name = "ucScale25";
            this.ucScale25.Padding = new Padding(1);
            this.ucScale25.Size = new Size(145, 30);
            this.ucScale25.TabIndex = 43;
            this.ucScale25.TextValue = "识别界面嵌入式显示";
            this.ucScale25.Visible = false;
            this.ucScale25.CheckedChangeEvent += new EventHandler(this.UcScale25_CheckedChangeEvent);
            // 
            // ucShowMoney
            // 
            this.ucShowMoney.BackColor = Color.Transparent;
            this.ucShowMoney.Checked = false;
            this.ucShowMoney.Font = new Font("微软雅黑", 8.5F);
            this.ucShowMoney.Location = new Point(238, 27);
            this.ucShowMoney.Name = "ucShowMoney";
            this.ucShowMoney.Padding = new Padding(1);
            this.ucShowMoney.Size = new Size(108, 30);
            this.ucShowMoney.TabIndex = 46;
            this.ucShowMoney.TextValue = "显示预估金额";
            this.ucShowMoney.CheckedChangeEvent += new EventHandler(this.UcShowMoney_CheckedChangeEvent);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ucSpeedNAudio);
            this.groupBox1.Controls.Add(this.ucSpeech);
            this.groupBox1.Controls.Add(this.ucSpeedMoney);
            this.groupBox1.Dock = DockStyle.Top;
            this.groupBox1.Font = new Font("微软雅黑", 10F);
            this.groupBox1.Location = new Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(0, 77);
            this.groupBox1.TabIndex = 48;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "语音播报";
            // 
            // ucSpeedNAudio
            // 
            this.ucSpeedNAudio.BackColor = Color.Transparent;
            this.ucSpeedNAudio.Checked = false;
            this.ucSpeedNAudio.Font = new Font("微软雅黑", 8.5F);
            this.ucSpeedNAudio.Location = new Point(238, 29);
            this.ucSpeedNAudio.Name = "ucSpeedNAudio";
            this.ucSpeedNAudio.Padding = new Padding(1);
            this.ucSpeedNAudio.Size = new Size(108, 30);
            this.ucSpeedNAudio.TabIndex = 48;
            this.ucSpeedNAudio.TextValue = "开启声音增强";
            this.ucSpeedNAudio.CheckedChangeEvent += new EventHandler(this.UcSpeedNAudio_CheckedChangeEvent);
            // 
            // ucSpeech
            // 
            this.ucSpeech.BackColor = Color.Transparent;
            this.ucSpeech.Checked = false;
            this.ucSpeech.Font = new Font("微软雅黑", 8.5F);
            this.ucSpeech.Location = new Point(10, 29);
            this.ucSpeech.Name = "ucSpeech";
            this.ucSpeech.Padding = new Padding(1);
            this.ucSpeech.Size = new Size(109, 30);
            this.ucSpeech.TabIndex = 45;
            this.ucSpeech.TextValue = "开启语音播报";
            this.ucSpeech.CheckedChangeEvent += new EventHandler(this.UcSpeech_CheckedChangeEvent);
            // 
            // ucSpeedMoney
            // 
            this.ucSpeedMoney.BackColor = Color.Transparent;
            this.ucSpeedMoney.Checked = false;
            this.ucSpeedMoney.Font = new Font("微软雅黑", 8.5F);
            this.ucSpeedMoney.Location = new Point(125, 29);
            this.ucSpeedMoney.Name = "ucSpeedMoney";
            this.ucSpeedMoney.Padding = new Padding(1);
            this.ucSpeedMoney.Size = new Size(108, 30);
            this.ucSpeedMoney.TabIndex = 47;
            this.ucSpeedMoney.TextValue = "播报预估金额";
            this.ucSpeedMoney.CheckedChangeEvent += new EventHandler(this.UcSpeedMoney_CheckedChangeEvent);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label4);
            this.panel3.Controls.Add(this.gbImage);
            this.panel3.Controls.Add(this.groupBox5);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new Point(553, 3);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new Padding(8);
            this.panel3.Size = new Size(1, 502);
            this.panel3.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoEllipsis = true;
            this.label4.Location = new Point(11, 244);
            this.label4.Name = "label4";
            this.label4.Size = new Size(510, 168);
            this.label4.TabIndex = 25;
            this.label4.Text = "提示：\r\n\r\n1.通过学习的数据导出和导入，可以将一台机器的学习数据转移到另一台机器中；\r\n\r\n2.新上线的客户，通过预学习可以将商品同步给算法厂商，实现一些常见生鲜品类的预学习；\r\n\r\n3.通过下载配图功能，可以批量为库中的商品联网配图";
            // 
            // gbImage
            // 
            this.gbImage.Controls.Add(this.btnDown);
            this.gbImage.Dock = DockStyle.Top;
            this.gbImage.Font = new Font("微软雅黑", 10F);
            this.gbImage.Location = new Point(8, 106);
            this.gbImage.Name = "gbImage";
            this.gbImage.Size = new Size(0, 91);
            this.gbImage.TabIndex = 24;
            this.gbImage.TabStop = false;
            this.gbImage.Text = "配图设置";
            // 
            // btnDown
            // 
            this.btnDown.BackColor = Color.FromArgb(22, 155, 213);
            this.btnDown.FlatStyle = FlatStyle.Flat;
            this.btnDown.Font = new Font("微软雅黑", 10F);
            this.btnDown.ForeColor = Color.White;
            this.btnDown.Location = new Point(8, 35);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new Size(107, 33);
            this.btnDown.TabIndex = 29;
            this.btnDown.Text = "下载配图";
            this.btnDown.UseVisualStyleBackColor = false;
            this.btnDown.Click += new EventHandler(this.BtnDown_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.btnPreMatch);
            this.groupBox5.Controls.Add(this.btnClear);
            this.groupBox5.Controls.Add(this.btnImport);
            this.groupBox5.Controls.Add(this.btnExport);
            this.groupBox5.Dock = DockStyle.Top;
            this.groupBox5.Font = new Font("微软雅黑", 10F);
            this.groupBox5.Location = new Point(8, 8);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size(0, 98);
            this.groupBox5.TabIndex = 23;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "学习数据设置";
            // 
            // btnPreMatch
            // 
            this.btnPreMatch.BackColor = Color.FromArgb(22, 155, 213);
            this.btnPreMatch.FlatStyle = FlatStyle.Flat;
            this.btnPreMatch.Font = new Font("微软雅黑", 10F);
            this.btnPreMatch.ForeColor = Color.White;
            this.btnPreMatch.Location = new Point(410, 44);
            this.btnPreMatch.Name = "btnPreMatch";
            this.btnPreMatch.Size = new Size(107, 33);
            this.btnPreMatch.TabIndex = 35;
            this.btnPreMatch.Text = "预识别";
            this.btnPreMatch.UseVisualStyleBackColor = false;
            this.btnPreMatch.Click += new EventHandler(this.BtnPreMatch_Click);
            // 
            // btnClear
            // 
            this.btnClear.BackColor = Color.FromArgb(22, 155, 213);
            this.btnClear.FlatStyle = FlatStyle.Flat;
            this.btnClear.Font = new Font("微软雅黑", 10F);
            this.btnClear.ForeColor = Color.White;
            this.btnClear.Location = new Point(276, 44);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(107, 33);
            this.btnClear.TabIndex = 34;
            this.btnClear.Text = "清空学习数据";
            this.btnClear.UseVisualStyleBackColor = false;
            this.btnClear.Click += new EventHandler(this.BtnClear_Click);
            // 
            // btnImport
            // 
            this.btnImport.BackColor = Color.FromArgb(22, 155, 213);
            this.btnImport.FlatStyle = FlatStyle.Flat;
            this.btnImport.Font = new Font("微软雅黑", 10F);
            this.btnImport.ForeColor = Color.White;
            this.btnImport.Location = new Point(142, 44);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new Size(107, 33);
            this.btnImport.TabIndex = 33;
            this.btnImport.Text = "导入学习数据";
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Click += new EventHandler(this.BtnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.BackColor = Color.FromArgb(22, 155, 213);
            this.btnExport.FlatStyle = FlatStyle.Flat;
            this.btnExport.Font = new Font("微软雅黑", 10F);
            this.btnExport.ForeColor = Color.White;
            this.btnExport.Location = new Point(8, 44);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(107, 33);
            this.btnExport.TabIndex = 32;
            this.btnExport.Text = "导出学习数据";
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new EventHandler(this.BtnExport_Click);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.label7);
            this.panel4.Controls.Add(this.groupBox7);
            this.panel4.Controls.Add(this.groupBox6);
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Location = new Point(553, 3);
            this.panel4.Name = "panel4";
            this.panel4.Padding = new Padding(8);
            this.panel4.Size = new Size(1, 502);
            this.panel4.TabIndex = 3;
            // 
            // label7
            // 
            this.label7.AutoEllipsis = true;
            this.label7.Location = new Point(12, 259);
            this.label7.Name = "label7";
            this.label7.Size = new Size(518, 115);
            this.label7.TabIndex = 26;
            this.label7.Text = "提示：\r\n\r\n1.软注册商户编码获取不成功时，可手动编辑，此值不填写也不影响使用\r\n\r\n2.有新的可用版本发布时，可通过版本更新功能获取最新版本";
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.txtVersion);
            this.groupBox7.Controls.Add(this.txtVerNow);
            this.groupBox7.Controls.Add(this.btnUpdate);
            this.groupBox7.Dock = DockStyle.Top;
            this.groupBox7.Font = new Font("微软雅黑", 10F);
            this.groupBox7.Location = new Point(8, 91);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new Size(0, 150);
            this.groupBox7.TabIndex = 23;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "检查更新";
            // 
            // txtVersion
            // 
            this.txtVersion.Dock = DockStyle.Top;
            this.txtVersion.ForeColor = Color.SlateGray;
            this.txtVersion.Location = new Point(3, 60);
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.Size = new Size(0, 39);
            this.txtVersion.TabIndex = 33;
            this.txtVersion.Text = "版本提示";
            this.txtVersion.TextAlign = ContentAlignment.MiddleLeft;
            this.txtVersion.Visible = false;
            // 
            // txtVerNow
            // 
            this.txtVerNow.Dock = DockStyle.Top;
            this.txtVerNow.ForeColor = Color.SlateGray;
            this.txtVerNow.Location = new Point(3, 21);
            this.txtVerNow.Name = "txtVerNow";
            this.txtVerNow.Size = new Size(0, 39);
            this.txtVerNow.TabIndex = 36;
            this.txtVerNow.Text = "当前版本信息：";
            this.txtVerNow.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnUpdate
            // 
            this.btnUpdate.BackColor = Color.FromArgb(22, 155, 213);
            this.btnUpdate.FlatStyle = FlatStyle.Flat;
            this.btnUpdate.Font = new Font("微软雅黑", 10F);
            this.btnUpdate.ForeColor = Color.White;
            this.btnUpdate.Location = new Point(194, 102);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new Size(130, 31);
            this.btnUpdate.TabIndex = 35;
            this.btnUpdate.Text = "获取更新";
            this.btnUpdate.UseVisualStyleBackColor = false;
            this.btnUpdate.Click += new EventHandler(this.BtnUpdate_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.txtMerId);
            this.groupBox6.Controls.Add(this.label6);
            this.groupBox6.Controls.Add(this.btnEditMerId);
            this.groupBox6.Dock = DockStyle.Top;
            this.groupBox6.Font = new Font("微软雅黑", 10F);
            this.groupBox6.Location = new Point(8, 8);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new Size(0, 83);
            this.groupBox6.TabIndex = 24;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "商户信息";
            // 
            // txtMerId
            // 
            this.txtMerId.Enabled = false;
            this.txtMerId.Location = new Point(121, 33);
            this.txtMerId.Name = "txtMerId";
            this.txtMerId.Size = new Size(357, 25);
            this.txtMerId.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(16, 35);
            this.label6.Name = "label6";
            this.label6.Size = new Size(107, 20);
            this.label6.TabIndex = 0;
            this.label6.Text = "软注册商户编码";
            // 
            // btnEditMerId
            // 
            this.btnEditMerId.AutoSize = true;
            this.btnEditMerId.Location = new Point(481, 35);
            this.btnEditMerId.Name = "btnEditMerId";
            this.btnEditMerId.Size = new Size(37, 20);
            this.btnEditMerId.TabIndex = 2;
            this.btnEditMerId.TabStop = true;
            this.btnEditMerId.Text = "修改";
            this.btnEditMerId.LinkClicked += new LinkLabelLinkClickedEventHandler(this.BtnEditMerId_LinkClicked);
            // 
            // layPrint
            // 
            this.layPrint.ColumnCount = 1;
            this.layPrint.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layPrint.Controls.Add(this.panel5, 0, 0);
            this.layPrint.Controls.Add(this.panel6, 0, 1);
            this.layPrint.Dock = DockStyle.Fill;
            this.layPrint.Location = new Point(553, 3);
            this.layPrint.Name = "layPrint";
            this.layPrint.RowCount = 2;
            this.layPrint.RowStyles.Add(new RowStyle(SizeType.Percent, 0F));
            this.layPrint.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.layPrint.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.layPrint.Size = new Size(1, 502);
            this.layPrint.TabIndex = 4;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.btnPrintTest);
            this.panel5.Controls.Add(this.groupBox8);
            this.panel5.Controls.Add(this.btnPrintSetting);
            this.panel5.Controls.Add(this.cbModels);
            this.panel5.Controls.Add(this.label9);
            this.panel5.Controls.Add(this.cbPrinter);
            this.panel5.Controls.Add(this.label8);
            this.panel5.Dock = DockStyle.Fill;
            this.panel5.Location = new Point(3, 3);
            this.panel5.Name = "panel5";
            this.panel5.Size = new Size(1, 1);
            this.panel5.TabIndex = 4;
            // 
            // btnPrintTest
            // 
            this.btnPrintTest.BackColor = Color.FromArgb(22, 155, 213);
            this.btnPrintTest.FlatStyle = FlatStyle.Flat;
            this.btnPrintTest.Font = new Font("微软雅黑", 10F);
            this.btnPrintTest.ForeColor = Color.White;
            this.btnPrintTest.Location = new Point(432, 58);
            this.btnPrintTest.Name = "btnPrintTest";
            this.btnPrintTest.Size = new Size(89, 31);
            this.btnPrintTest.TabIndex = 25;
            this.btnPrintTest.Text = "测试打印";
            this.btnPrintTest.UseVisualStyleBackColor = false;
            this.btnPrintTest.Click += new EventHandler(this.BtnPrintTest_Click);
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.picPreview);
            this.groupBox8.Location = new Point(18, 107);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new Size(503, 276);
            this.groupBox8.TabIndex = 25;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "效果预览";
            // 
            // picPreview
            // 
            this.picPreview.BackgroundImageLayout = ImageLayout.Zoom;
            this.picPreview.Location = new Point(15, 28);
            this.picPreview.Name = "picPreview";
            this.picPreview.Size = new Size(476, 234);
            this.picPreview.TabIndex = 0;
            this.picPreview.TabStop = false;
            // 
            // btnPrintSetting
            // 
            this.btnPrintSetting.BackColor = Color.FromArgb(22, 155, 213);
            this.btnPrintSetting.FlatStyle = FlatStyle.Flat;
            this.btnPrintSetting.Font = new Font("微软雅黑", 10F);
            this.btnPrintSetting.ForeColor = Color.White;
            this.btnPrintSetting.Location = new Point(432, 14);
            this.btnPrintSetting.Name = "btnPrintSetting";
            this.btnPrintSetting.Size = new Size(89, 31);
            this.btnPrintSetting.TabIndex = 24;
            this.btnPrintSetting.Text = "高级设置";
            this.btnPrintSetting.UseVisualStyleBackColor = false;
            this.btnPrintSetting.Click += new EventHandler(this.BtnPrintSetting_Click);
            // 
            // cbModels
            // 
            this.cbModels.FormattingEnabled = true;
            this.cbModels.Location = new Point(84, 62);
            this.cbModels.Name = "cbModels";
            this.cbModels.Size = new Size(339, 25);
            this.cbModels.TabIndex = 3;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(26, 66);
            this.label9.Name = "label9";
            this.label9.Size = new Size(56, 17);
            this.label9.TabIndex = 2;
            this.label9.Text = "标签样式";
            // 
            // cbPrinter
            // 
            this.cbPrinter.FormattingEnabled = true;
            this.cbPrinter.Location = new Point(84, 18);
            this.cbPrinter.Name = "cbPrinter";
            this.cbPrinter.Size = new Size(339, 25);
            this.cbPrinter.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(14, 23);
            this.label8.Name = "label8";
            this.label8.Size = new Size(68, 17);
            this.label8.TabIndex = 0;
            this.label8.Text = "标签打印机";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.btnDownPrint);
            this.panel6.Controls.Add(this.txtBarTip);
            this.panel6.Dock = DockStyle.Fill;
            this.panel6.Location = new Point(3, 3);
            this.panel6.Name = "panel6";
            this.panel6.Size = new Size(1, 496);
            this.panel6.TabIndex = 5;
            // 
            // btnDownPrint
            // 
            this.btnDownPrint.BackColor = Color.FromArgb(22, 155, 213);
            this.btnDownPrint.FlatStyle = FlatStyle.Flat;
            this.btnDownPrint.Font = new Font("微软雅黑", 10F);
            this.btnDownPrint.ForeColor = Color.White;
            this.btnDownPrint.Location = new Point(415, 114);
            this.btnDownPrint.Name = "btnDownPrint";
            this.btnDownPrint.Size = new Size(107, 33);
            this.btnDownPrint.TabIndex = 34;
            this.btnDownPrint.Text = "下载标签模块";
            this.btnDownPrint.UseVisualStyleBackColor = false;
            this.btnDownPrint.Visible = false;
            this.btnDownPrint.Click += new EventHandler(this.BtnDownPrint_Click);
            // 
            // txtBarTip
            // 
            this.txtBarTip.Dock = DockStyle.Top;
            this.txtBarTip.Font = new Font("微软雅黑", 10F);
            this.txtBarTip.Location = new Point(0, 0);
            this.txtBarTip.Name = "txtBarTip";
            this.txtBarTip.Size = new Size(1, 104);
            this.txtBarTip.TabIndex = 0;
            this.txtBarTip.Text = "前台版本过低，不支持使用标签打印功能，如需使用请先升级前台版本";
            this.txtBarTip.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // Uc_Setting
            // 
            this.AutoScaleDimensions = new SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.layContent);
            this.Controls.Add(this.pnMenu);
            this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "Uc_Setting";
            this.Size = new Size(725, 508);
            this.pnMenu.ResumeLayout(false);
            this.layMenu.ResumeLayout(false);
            this.mn1.ResumeLayout(false);
            this.mn2.ResumeLayout(false);
            this.mn3.ResumeLayout(false);
            this.mn5.ResumeLayout(false);
            this.mn4.ResumeLayout(false);
            this.layContent.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gptop.ResumeLayout(false);
            this.gptop.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWeightimer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMatchDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWeight)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMatchCnt)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.gbImage.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.layPrint.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).EndInit();
            this.panel6.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Designer container released in Dispose; the fields below are the controls built in
        /// InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private PanelColorBorder pnMenu;
        private TableLayoutPanel layMenu;
        private PanelColorBorder mn1;
        private Label btnAIProduct;
        private PanelColorBorder mn2;
        private Label btnAIMatch;
        private PanelColorBorder mn3;
        private Label btnData;
        private PanelColorBorder mn4;
        private Label btnCheckVersion;
        private TableLayoutPanel layContent;
        private Panel panel1;
        private GroupBox groupBox2;
        private Button btnDownSDK;
        /// <summary>
        /// Bound to AIScaleFactory.GetProducts in LoadSetting, with ProductName shown and
        /// ProductCode as the value.
        /// </summary>
        private ComboBox cbChoosePro;
        private GroupBox gptop;
        private Button btnProbation;
        private Button btnUnBind;
        private Panel btnkeyboard;
        private UcTextBox txtSnNo;
        private Label label1;
        private Button btnInitPos;
        /// <summary>
        /// Its text also serves as activation state, because SetBtnProBation compares it with the
        /// activated string.
        /// </summary>
        private Label txtStatus;
        private Label lb_tip;
        private LinkLabel LinkVC;
        private Panel panel2;
        private UCCheckBox ucShowMoney;
        private UCCheckBox ucSpeech;
        private UCCheckBox ucPriceunit;
        private UCCheckBox ucScale25;
        private UCCheckBox ucShowImag;
        private UCCheckBox ucMatchStable;
        private UCCheckBox ucLog;
        private GroupBox groupBox3;
        private GroupBox groupBox1;
        private GroupBox groupBox4;
        private NumericUpDown numWeight;
        private Label label2;
        private NumericUpDown numMatchCnt;
        private Label lbMatchCnt;
        private Button btnSetCamera;
        private LinkLabel btnTTSLink;
        private Label label3;
        private Panel panel3;
        private GroupBox gbImage;
        private GroupBox groupBox5;
        private Button btnDown;
        private Button btnPreMatch;
        private Button btnClear;
        private Button btnImport;
        private Button btnExport;
        private Label label4;
        private Panel panel4;
        private GroupBox groupBox7;
        private Label txtVersion;
        private Button btnUpdate;
        private NumericUpDown numMatchDelay;
        private Label label5;
        private UCCheckBox ucMatchBar;
        private GroupBox groupBox6;
        private Label label6;
        private LinkLabel btnEditMerId;
        private Label label7;
        private UCCheckBox ucUseKeyBoard;
        private Label txtVerNow;
        private Label txtVerTip;
        private PanelColorBorder mn5;
        private Label btnLabelPrint;
        private Panel panel5;
        private Label label8;
        private UCCheckBox ucSpeedNAudio;
        private UCCheckBox ucSpeedMoney;
        private TextBox txtMerId;
        private ComboBox cbPrinter;
        private Label label9;
        private ComboBox cbModels;
        private Button btnPrintSetting;
        private GroupBox groupBox8;
        private Button btnPrintTest;
        private PictureBox picPreview;
        private Label label10;
        private NumericUpDown numWeightimer;
        /// <summary>
        /// Row 0 holds the printer settings and row 1 the tip and download button; LoadBarSetting
        /// and BtnDownPrint_Click switch between them by percentage.
        /// </summary>
        private TableLayoutPanel layPrint;
        private Panel panel6;
        private Label txtBarTip;
        private Button btnDownPrint;
        private RadioButton rbtnModelSX;
        private RadioButton rbtnModelLS;
        private LinkLabel btnChangeModel;
        private Label txtModelTip;
    }
}
