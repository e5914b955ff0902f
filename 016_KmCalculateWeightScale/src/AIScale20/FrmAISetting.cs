/*
 * Lets the user change the AI recognition settings kept in the static Km_WmAceSetting, activate or
 * unbind a device code, switch algorithms, and download SDK files or updates, all through the
 * IAiJob that AIScaleFactory returns. Load copies the stored settings into the controls and
 * creates the job, then Shown checks activation against the stored code and starts a background
 * version check. Most toggles write back to Km_WmAceSetting as soon as they change, and some also
 * write to kmjxc.ini under the AIScale section. Downloads hand the layout table's width to the
 * loading panel, run on trDown, and report back through Invoke. When a clear or download succeeds
 * it sets ClearFlag, and Clear or Back then ends the dialog with OK.
 */
using Km_CalculateWeightScale.AIScale20.AIFactory;
using Km_CalculateWeightScale.Common;
using Km_CalculateWeightScale.Controls;
using Km_CalculateWeightScale.Entity;
using Km_CalculateWeightScale.IOT;
using Lib_Common.Control;
using Lib_Common.Control.Keyboard;
using Lib_Common.Controls;
using Lib_Common.FormCommon;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.AIScale20
{
    public partial class FrmAISetting : FrmNoneBorder_zhj
    {
        /// <summary>
        /// 软键盘靠边
        /// </summary>
        private FrmAnchor m_frmAnchor;
        /// <summary>
        /// 暂时存储输入框
        /// </summary>
        private int m_intSelectionStart;
        /// <summary>
        /// 暂时存储输入框
        /// </summary>
        private int m_intSelectionLength;

        /// <summary>
        /// Job for the selected algorithm. Switching products replaces it, so handlers read the
        /// field when they run and never keep their own copy.
        /// </summary>
        private IAiJob Aijob;

        /// <summary>
        /// Worker for an SDK or version download. It is kept in a field so that closing the form
        /// can end it while it is still running.
        /// </summary>
        private Thread trDown;
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern IntPtr SetFocus(IntPtr hWnd);

        /// <summary>
        /// Designer positions of the six tool buttons, captured in Load before SetUI hides any of
        /// them. SetUI assigns these slots in order to the visible buttons only, so hidden buttons
        /// leave no gaps.
        /// </summary>
        private List<Point> Locpoint = new List<Point>();
        /// <summary>
        /// SetWorkBar runs here, before Load, so the taskbar is already hidden by the time the form
        /// first appears.
        /// </summary>
        public FrmAISetting()
        {
            InitializeComponent();
            this.Load += FrmAISetting_Load;
            this.Shown += FrmAISetting_Shown;
            this.FormClosing += FrmAISettingbak_FormClosing;
            SetWorkBar();
        }

        /// <summary>
        /// If the download thread were left running, its final Invoke would target controls that no
        /// longer exist.
        /// </summary>
        private void FrmAISettingbak_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (trDown != null && trDown.IsAlive)
            {
                trDown.Abort();
                trDown = null;
            }
        }

        /// <summary>
        /// Order matters here. Locpoint must be captured before SetUI moves buttons, and
        /// SelectedValue must be set before SelectedValueChanged is attached, so restoring the
        /// stored product does not start a switch. The combo starts disabled, and Shown enables it
        /// only when the device is not activated.
        /// </summary>
        private void FrmAISetting_Load(object sender, EventArgs e)
        {
            LoggerAI.LogDetail("慧眼AI设置界面加载.....");
            this.txtSnNo.Text = Km_WmAceSetting.Ym_snno;
            ucLog.Checked = Km_WmAceSetting.LogDetail;
            // MatchingStable and IsShowImage are stored as ints; only 1 shows as checked.
            ucMatchStable.Checked = Km_WmAceSetting.MatchingStable == 1 ? true : false;
            ucShowImag.Checked = Km_WmAceSetting.IsShowImage == 1 ? true : false;
            ucPriceunit.Checked = Km_WmAceSetting.PriceWithUnitg;

            // The embedded-display option is shown only when ErpFlag is 0; otherwise it keeps the
            // hidden state set in the designer.
            if ((int)Km_WmAceSetting.ErpFlag == 0)
            {
                ucScale25.Checked = Km_WmAceSetting.AI25FLag;
                ucScale25.Visible = true;
            }
            if (Km_WmAceSetting.SysCs && (int)Km_WmAceSetting.ErpFlag != 0)
            {//超市不显示 上线后也要不显示
                ucShowMoney.Visible = false;
                ucSpeedMoney.Visible = false;
            }

            ucSpeech.Checked = Km_WmAceSetting.SpeechFlag;
            // NumericUpDown throws if the value falls outside its range. MatchCnt must therefore
            // be 4 to 8, and the stored weight must be 0 to 200 g. Setting Value also fires
            // ValueChanged, which writes the same value back.
            numMatchCnt.Value = Km_WmAceSetting.MatchCnt;
            this.numWeight.Value = GetLowerWeight();
            ucShowMoney.Checked = Km_WmAceSetting.ShowMoney;
            ucSpeedMoney.Checked = Km_WmAceSetting.SpeedMoney;
            // The list is bound to product objects: ProductName is displayed and ProductCode is
            // the value matched against the stored code.
            this.cbChoosePro.DataSource = AIScaleFactory.GetProducts();
            this.cbChoosePro.DisplayMember = "ProductName";
            this.cbChoosePro.ValueMember = "ProductCode";
            // Typed keys are discarded, so the value can only come from the list.
            this.cbChoosePro.KeyPress += CbChoosePro_KeyPress;
            this.cbChoosePro.SelectedValue = Km_WmAceSetting.ProductCode;
            this.cbChoosePro.SelectedValueChanged += CbChoosePro_SelectedValueChanged;
            this.cbChoosePro.Enabled = false;

            Locpoint = new List<Point>()
			{
				btnSetCamera.Location,btnExport.Location,btnImport.Location,btnClear.Location,btnPreMatch.Location,btnDown.Location
			};
            Aijob = AIScaleFactory.GetAiJob();

            SetUI();
        }

        /// <summary>
        /// BindPos is run with the stored code, and a result of 0 means the device is activated:
        /// the code box is then locked and the algorithm stays fixed. Any other result, or an empty
        /// code, marks the device as not activated and allows a different algorithm to be picked.
        /// </summary>
        private void FrmAISetting_Shown(object sender, EventArgs e)
        {
            var snno = this.txtSnNo.Text;
            if (snno != "")
            {
                LoggerAI.LogDetail("验证激活状态.....");
                int res = Aijob.BindPos(snno);
                LoggerAI.LogDetail("验证激活结果" + res);
                if (res == 0)
                {
                    this.txtStatus.Text = "已激活";
                    this.txtSnNo.ReadOnly = true;
                }
                else
                {
                    this.txtStatus.Text = "未激活";
                    this.cbChoosePro.Enabled = true;
                }
            }
            else
            {
                this.txtStatus.Text = "未激活";
                this.cbChoosePro.Enabled = true;
            }
            SetBtnProBation();
            // The version check runs off the UI thread, so the form appears without waiting for
            // it. The label is updated only when a newer version is reported, and errors from a
            // form that has already closed are ignored.
            var trGetVersion = new Thread(() =>
            {
                var ret = IOT_Job.GetScaelAIVersion();
                if (ret.Result)
                {
                    try
                    {
                        this.txtVersion.Invoke(new ThreadStart(() =>
                        {
                            this.txtVersion.Text = $"存在新版本[v{ret.Desc}]可供下载";
                            this.txtVersion.Visible = true;
                        }));
                    }
                    catch (ObjectDisposedException) { }
                    catch (InvalidOperationException) { }
                }
            });
            trGetVersion.Start();
            LoggerAI.LogDetail("慧眼AI设置界面加载完成.....");
        }

        /// <summary>
        /// Turns the stored kilograms into grams by formatting the value as a string and parsing
        /// it: 0.02 × 1000 gives "20", which becomes 20. The product must be a whole number of
        /// grams, or int.Parse throws.
        /// </summary>
        private decimal GetLowerWeight()
        {
            int weight = int.Parse((Km_WmAceSetting.WeigthToMatch * 1000).ToString());
            return weight;
        }

        /// <summary>
        /// Visibility comes from the job's UI info; the match-count label and spinner share one
        /// flag. Buttons are then repacked. For example, if Export and Import are hidden, Clear
        /// moves into slot 1, PreMatch into slot 2 and Down into slot 3. The bind label and unbind
        /// button are also given the job's own text, and Invalidate and Update force a repaint.
        /// </summary>
        private void SetUI()
        {
            var info = Aijob.GetUIInfo();
            this.Invalidate();
            btnExport.Visible = info.ExportVisible;
            btnImport.Visible = info.ImportVisible;
            btnDown.Visible = info.ImageVisible;
            btnClear.Visible = info.ClearVisible;
            btnUnBind.Visible = info.UnBindVisible;
            btnPreMatch.Visible = info.PreMatchVisible;
            lbMatchCnt.Visible = info.MatchCntVisible;
            numMatchCnt.Visible = info.MatchCntVisible;
            int i = 0;
            AddRangeButton(btnSetCamera, ref i);
            AddRangeButton(btnExport, ref i);
            AddRangeButton(btnImport, ref i);
            AddRangeButton(btnClear, ref i);
            AddRangeButton(btnPreMatch, ref i);
            AddRangeButton(btnDown, ref i);
            label1.Text = info.Desc_BindPOS;
            btnUnBind.Text = info.Desc_UnBindPOS;
            this.Update();
        }

        /// <summary>
        /// i counts the buttons placed so far and advances only for visible ones. Locpoint has one
        /// slot per call in SetUI, so i never runs past the list.
        /// </summary>
        private void AddRangeButton(Button btn, ref int i)
        {
            if (btn.Visible)
            {
                btn.Location = Locpoint[i];
                i++;
            }
        }


        /// <summary>
        /// The form is disabled while the algorithm is switched. The new code is stored before the
        /// factory is asked for a job. If the old job's files exist, it is uninitialised and given
        /// one second before the new job is created.
        /// </summary>
        private void CbChoosePro_SelectedValueChanged(object sender, EventArgs e)
        {
            Km_WmAceSetting.ProductCode = this.cbChoosePro.SelectedValue.ToString();
            this.Enabled = false;
            if (Aijob.CheckFile())
            {
                Aijob.UnInit();
                Thread.Sleep(1000);
            }
            Aijob = AIScaleFactory.GetAiJob();
            if (Aijob.CheckFile())
            {
                // The switch counts as successful on 0. It also succeeds on -8003 when the message
                // reports a device that is not activated, because activation can still be done on
                // this form. In either case the camera is set to 0 and the UI and trial button are
                // refreshed.
                int flag = Aijob.Init();
                if (flag == 0)
                {
                    Aijob.SetCamera(0);
                    SetUI();
                    SetBtnProBation();
                }
                else 
                {
                    if (flag == -8003 && Aijob.ConvertMsgByCode(flag).Contains("设备未激活"))
                    {
                        Aijob.SetCamera(0);
                        SetUI();
                        SetBtnProBation();
                    }
                    else 
                    {
                        string msg = $"切换算法失败，返回码:{flag} 异常原因:{Aijob.ConvertMsgByCode(flag)}";
                        LoggerAI.LogInfo(msg);
                        Lib_Common.Control.MessageBoxEx.ShowAlert(msg);
                    }
                }
            }
            else
            {
                // When the SDK files are missing, the user can start the SDK download; otherwise
                // the selection falls back to "NONE". The form is enabled again on every path.
                this.Enabled = true;
                if (MessageBoxEx.ShowYesNo("当前选择的算法SDK缺失，是否现在下载？", "警告") == DialogResult.Yes)//无论旧版新版都可下载
                {
                    btnDownSDK_Click(null, null);
                }
                else
                {
                    this.cbChoosePro.SelectedValue = "NONE";
                    Km_WmAceSetting.ProductCode = "NONE";
                }
            }
            this.Enabled = true;
        }

        private void CbChoosePro_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// If OpenCameraAreaOut returns true, no dialog is shown. Otherwise the dialog is chosen by
        /// the job: a camera width of 1280 takes the 1280 dialog, then polygon support takes the
        /// extended one, and any other case takes the basic one. Each dialog is disposed once it
        /// closes.
        /// </summary>
        private void btnSetCamera_Click(object sender, EventArgs e)
        {
            if (Aijob.OpenCameraAreaOut()) return;
            if (Aijob.GetUIInfo().CameraPoint_Width == 1280)
            {
                var frmset = new FrmSetCamera1280();
                frmset.ShowDialog();
                frmset.Dispose();
            }
            else
            {
                if (Aijob.OpenDrawPolygon())
                {
                    var frmset = new FrmSetCameraext();
                    frmset.ShowDialog();
                    frmset.Dispose();
                }
                else
                {
                    var frmset = new FrmSetCamera();
                    frmset.ShowDialog();
                    frmset.Dispose();
                }
            }

        }

        private void btnInitPos_Click(object sender, EventArgs e)
        {
            var snno = this.txtSnNo.Text;
            if (string.IsNullOrEmpty(snno))
            {
                MessageBoxEx.ShowAlert("请先填写激活码");
                return;
            }
            string Msg;
            // CheckSnNo uses Msg for two things: on 0 it holds the normalised code that is then
            // bound, and on any other result it holds the error text shown to the user.
            var flag_snno = Aijob.CheckSnNo(snno, out Msg);
            if (flag_snno != 0)
            {
                MessageBoxEx.ShowAlert(Msg);
                return;
            }
            else
            {
                snno = Msg;
            }
            // The code is saved only after BindPos returns 0. A successful bind then locks the
            // code box and the algorithm choice.
            var retCode = Aijob.BindPos(snno);
            if (retCode == 0)
            {
                Km_WmAceSetting.Ym_snno = snno;
                this.txtStatus.Text = "已激活";
                this.txtSnNo.ReadOnly = true;
                Lib_Common.Control.MessageBoxEx.ShowAlert("激活成功，首次激活请调整识别区域!");
                this.cbChoosePro.Enabled = false;
                SetBtnProBation();
            }
            else
            {
                Lib_Common.Control.MessageBoxEx.ShowAlert($"激活失败，返回码:{retCode} \n{Aijob.ConvertMsgByCode(retCode)}");
                return;
            }
        }

        private void ucLog_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.LogDetail = ucLog.Checked;
        }

        /// <summary>
        /// Validates the code the same way as activation and asks for confirmation. A successful
        /// unbind clears the stored code, resets Ym_oldFlag to "0", and unlocks the code box and
        /// the algorithm choice.
        /// </summary>
        private void btnUnBind_Click(object sender, EventArgs e)
        {
            var snno = this.txtSnNo.Text;
            if (snno == "")
            {
                Lib_Common.Control.MessageBoxEx.ShowAlert("请填写激活码进行解绑!");
                return;
            }
            string Msg;
            var flag_snno = Aijob.CheckSnNo(snno, out Msg);
            if (flag_snno != 0)
            {
                MessageBoxEx.ShowAlert(Msg);
                return;
            }
            else
            {
                snno = Msg;
            }
            if (Lib_Common.Control.MessageBoxEx.ShowYesNo("确定解绑此POS机激活码？", "警告") == DialogResult.Yes)
            {
                var retCode = Aijob.UnBindPos(snno);
                if (retCode != 0)
                {
                    Lib_Common.Control.MessageBoxEx.ShowAlert($"解绑失败，返回码:{retCode} \n{Aijob.ConvertMsgByCode(retCode)}");
                    return;
                }
                else
                {
                    Lib_Common.Control.MessageBoxEx.ShowAlert("解绑成功！");
                    Km_WmAceSetting.Ym_snno = "";
                    this.txtSnNo.ReadOnly = false;
                    txtStatus.Text = "未激活";
                    Km_WmAceSetting.Ym_oldFlag = "0";
                    this.cbChoosePro.Enabled = true;
                }
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            string file;
            // The job decides where the export file goes and returns that path for the message.
            var retCode = Aijob.Export(out file);
            if (retCode != 0)
            {
                Lib_Common.Control.MessageBoxEx.ShowAlert($"导出失败，返回码:{retCode} \n{Aijob.ConvertMsgByCode(retCode)}");
                return;
            }
            else
            {
                Lib_Common.Control.MessageBoxEx.ShowAlert($"导出成功，文件存在位置:{file}");
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // When ImportFromCloud returns true, nothing more happens here. When it returns false,
            // a local file is picked and passed to Import, and after a successful import the file
            // at Path_ImageXML is deleted.
            if (!Aijob.ImportFromCloud())
            {
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.Filter = "All files (*.*)|*.*";
                fileDialog.FilterIndex = 2;
                fileDialog.RestoreDirectory = true;
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    string localFilePath = fileDialog.FileName;
                
                    var retCode = Aijob.Import(localFilePath);
                    LoggerAI.LogInfo("用户操作 导入学习数据 结果码:" + retCode);
                    if (retCode != 0)
                    {
                        Lib_Common.Control.MessageBoxEx.ShowAlert($"导入失败，返回码:{retCode} \n{Aijob.ConvertMsgByCode(retCode)}");
                        return;
                    }
                    else
                    {
                        FileHelper.DeleteFile(COMMONCONST.Path_ImageXML);
                        Lib_Common.Control.MessageBoxEx.ShowAlert($"已成功导入学习数据！");
                    }
                }
            }
        }

        /// <summary>
        /// ClearFlag is set before Clear runs and stays set even if Clear fails. While it is set,
        /// image download is blocked and Back closes the dialog. A successful clear ends the dialog
        /// with OK so that the caller can restart.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (Lib_Common.Control.MessageBoxEx.ShowYesNo("本操作将清空本机学习数据，操作后不可撤销，是否确定？", "警告") == DialogResult.Yes)
            {
                Km_WmAceSetting.ClearFlag = true;
                Thread.Sleep(1000);
                var retCode = Aijob.Clear();
                LoggerAI.LogInfo("用户操作 清空本机学习数据 结果码:" + retCode);
                if (retCode != 0)
                {
                    Lib_Common.Control.MessageBoxEx.ShowAlert($"清空数据失败，返回码:{retCode} \n{Aijob.ConvertMsgByCode(retCode)}");
                    return;
                }
                else
                {
                    Lib_Common.Control.MessageBoxEx.ShowAlert($"已清除本机学习数据！\n将重新启动程序以生效!");
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        private void btnProbation_Click(object sender, EventArgs e)
        {
            // A failed trial writes Probation "0". A successful one writes "1" and sets
            // ProbationDate only when no date exists, so trying again never extends the end date:
            // a trial started on day D always ends on D+15.
            var retCode = Aijob.Probation();
            if (retCode != 0)
            {
                Lib_Common.Control.MessageBoxEx.ShowAlert("试用失败，请确认是否符合试用条件，联系星禾服务商购买激活码");
                RegHelper.SetRegValue("Probation", "0");
            }
            else
            {
                RegHelper.SetRegValue("Probation", "1");
                var time = RegHelper.GetRegValue("ProbationDate");
                if (time == "")
                {
                    RegHelper.SetRegValue("ProbationDate", DateTime.Now.AddDays(15).ToString("yyyy-MM-dd HH:mm:ss"));
                    Lib_Common.Control.MessageBoxEx.ShowAlert($"试用成功，您可享受{15}天免费试用，到期后请联系星禾服务商购买");
                }
            }
            SetBtnProBation();
        }

        /// <summary>
        /// The trial button is hidden when the job offers no trial or the device is activated.
        /// Before a trial it offers 15 days. During one it shows the whole days left until
        /// ProbationDate: 3 days ahead shows 3, the end day itself shows 0, and the day after shows
        /// that the trial has ended. An unreadable date counts as 15 days from now.
        /// </summary>
        private void SetBtnProBation()
        {
            if (Aijob.GetUIInfo().ProbationVisible)
            {
                if (this.txtStatus.Text == "已激活")
                {
                    this.btnProbation.Visible = false;
                    return;
                }
                if (Aijob.GetUIInfo().ProbationVisible)//只有有试用的显示
                {
                    btnProbation.Visible = true;
                    if (RegHelper.GetRegValue("Probation") != "1")
                    {
                        btnProbation.Text = $"试用{15}天\n到期联系服务商购买";
                    }
                    else
                    {
                        DateTime date;
                        if (!DateTime.TryParse(RegHelper.GetRegValue("ProbationDate"), out date))
                        {
                            date = DateTime.Now.AddDays(15);
                        }
                        //比较日期
                        if (date.Date < DateTime.Now.Date)
                        {
                            btnProbation.Text = $"试用结束\n到期联系服务商购买";
                        }
                        else
                        {
                            btnProbation.Text = $"剩余{(date.Date - DateTime.Now.Date).TotalDays}天\n到期联系服务商购买";
                        }
                    }
                }
            }
            else
            {
                btnProbation.Visible = false;
            }
        }

        /// <summary>
        /// Embedded display forces four results and locks the spinner. Setting Value fires
        /// numMatchCnt_ValueChanged, so MatchCnt becomes 4 as well.
        /// </summary>
        private void ucScale25_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.AI25FLag = ucScale25.Checked;
            if (Km_WmAceSetting.AI25FLag)
            {
                numMatchCnt.Value = 4;
                numMatchCnt.Enabled = false;
            }
            else
            {
                numMatchCnt.Enabled = true;
            }
        }

        private void ucPriceunit_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.PriceWithUnitg = ucPriceunit.Checked;
        }

        private void ucSpeech_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.SpeechFlag = ucSpeech.Checked;
        }

        private void btnPreMatch_Click(object sender, EventArgs e)
        {
            if (Lib_Common.Control.MessageBoxEx.ShowYesNo("预识别将本数据库商品同步，帮助新客户快速学习训练，如您已完全训练，不建议进行此操作，是否继续？", "警告") == DialogResult.Yes)
            {
                // Only items with SysnFlag 0 are sent. On success they are marked 1 in memory
                // before DataManager.UpdateImagePath runs. On failure the flags stay 0, so a retry
                // sends the same items again.
                var items = Km_WmAceSetting.ERPItemsPath.FindAll(p => p.SysnFlag == 0);
                if (items.Count == 0)
                {
                    MessageBoxEx.ShowAlert("当前商品库所有商品已同步过，无需再次同步！");
                    return;
                }
                var retCode = Aijob.SysnItem(items);
                if (retCode == 0)
                {
                    foreach (var item in items)
                    {
                        item.SysnFlag = 1;
                    }
                    DataManager.UpdateImagePath();
                    MessageBoxEx.ShowAlert("操作成功");
                }
                else
                {
                    Lib_Common.Control.MessageBoxEx.ShowAlert($"预识别同步商品失败，返回码:{retCode} \n{Aijob.ConvertMsgByCode(retCode)}");
                    return;
                }
            }
        }

        private void ucMatchStable_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.MatchingStable = ucMatchStable.Checked ? 1 : 0;
        }

        /// <summary>
        /// The caret and selection are saved on mouse down, before focus moves, so that the
        /// keyboard can put them back each time it becomes visible.
        /// </summary>
        private void btnkeyboard_MouseDown(object sender, MouseEventArgs e)
        {
            //记录文本框的光标及选择长度
            m_intSelectionStart = this.txtSnNo.SelectionStart;
            m_intSelectionLength = this.txtSnNo.SelectionLength;
            //将当前焦点移到文本框
            this.ActiveControl = this.txtSnNo;
            // The keyboard form is created once and then reused: its close button only hides it,
            // and its clear button empties the code box.
            if (m_frmAnchor == null)
            {
                if (m_frmAnchor == null)
                {
                    var uBoardNum = new UFullBoardNum();
                    uBoardNum.ShowType = "0";
                    uBoardNum.elecloseClick += delegate (object a, EventArgs b)
                    {
                        m_frmAnchor.Hide();
                    };
                    uBoardNum.eleClearClick += delegate (object a, EventArgs b)
                    {
                        this.txtSnNo.Clear();
                    };

                    m_frmAnchor = new FrmAnchor(this.txtSnNo, uBoardNum);
                    m_frmAnchor.VisibleChanged += delegate (object a, EventArgs b)
                    {
                        //把光标重新移到原有位置
                        if (m_frmAnchor.Visible)
                        {
                            this.txtSnNo.SelectionStart = m_intSelectionStart;
                            this.txtSnNo.SelectionLength = m_intSelectionLength;
                        }
                    };
                }
            }

            //如果软键盘不可见，则显示
            if (!m_frmAnchor.Visible)
                m_frmAnchor.Show(this);
        }

        private void ucShowImag_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.IsShowImage = ucShowImag.Checked ? 1 : 0;
        }

        /// <summary>
        /// Blocked while ClearFlag is set, which happens after a clear or a successful download
        /// until the program restarts. It also needs a non-empty ERPItems list.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            if (Km_WmAceSetting.ClearFlag)
            {
                MessageBoxEx.ShowAlert("您操作了清除本机学习数据，请重新启动机器后再进行此操作！");
                return;
            }
            if (Km_WmAceSetting.ERPItems == null || Km_WmAceSetting.ERPItems.Count == 0)
            {
                Lib_Common.Control.MessageBoxEx.ShowAlert("未检测到商品数据信息，请检查......");
            }
            else
            {
                var frm = new FrmDownImageExt();
                frm.ShowDialog();
            }
        }

        private void numMatchCnt_ValueChanged(object sender, EventArgs e)
        {
            int count = (int)this.numMatchCnt.Value;
            Km_WmAceSetting.MatchCnt = count;
        }

        /// <summary>
        /// Spinner grams are stored as kilograms, so 20 becomes 0.02. The value is written both to
        /// memory and to kmjxc.ini on every change.
        /// </summary>
        private void numWeight_ValueChanged(object sender, EventArgs e)
        {
            double weight = double.Parse(this.numWeight.Value.ToString()) / 1000;
            Km_WmAceSetting.WeigthToMatch = weight;
            var ini = new Km_ScaleIniFile(Path.Combine(Application.StartupPath, "kmjxc.ini"));
            ini.WriteString("AIScale", "WeigthToMatch", weight.ToString());
        }

        /// <summary>
        /// Persisted to the ini file as "1" or "0".
        /// </summary>
        private void ucShowMoney_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.ShowMoney = ucShowMoney.Checked;
            var ini = new Km_ScaleIniFile(Path.Combine(Application.StartupPath, "kmjxc.ini"));
            ini.WriteString("AIScale", "ShowMoney", ucShowMoney.Checked ? "1" : "0");
        }

        private void ucSpeedMoney_CheckedChangeEvent(object sender, EventArgs e)
        {
            Km_WmAceSetting.SpeedMoney = ucSpeedMoney.Checked;
            var ini = new Km_ScaleIniFile(Path.Combine(Application.StartupPath, "kmjxc.ini"));
            ini.WriteString("AIScale", "SpeedMoney", ucSpeedMoney.Checked ? "1" : "0");
        }

        /// <summary>
        /// Also called from the algorithm switch with null arguments. A product must be chosen, a
        /// null download parameter means this algorithm cannot be downloaded here, and existing
        /// files trigger a confirmation before the download starts.
        /// </summary>
        private void btnDownSDK_Click(object sender, EventArgs e)
        {
            if (Km_WmAceSetting.ProductCode == "NONE")
            {
                MessageBoxEx.ShowAlert("请先选择算法");
                return;
            }
            var parm = Aijob.GetDownParm();
            if (parm == null)
            {
                MessageBoxEx.ShowAlert("此算法暂不支持下载，请联系管理员获取");
                return;
            }
            if (Aijob.CheckFile())
                if (MessageBoxEx.ShowYesNo("您的程序目录中已存在此算法SDK,是否继续下载？", "警告") != DialogResult.Yes) return;
            // Column 0 shrinks to 0% and column 1 grows to 100%, so the loading panel fills the
            // form. Back stays hidden until the thread finishes.
            this.layout.ColumnStyles[0] = new ColumnStyle(SizeType.Percent, 0);
            this.layout.ColumnStyles[1] = new ColumnStyle(SizeType.Percent, 100);
            picLoad.Visible = true;
            txtDownTip.Text = $"正在下载算法SDK文件包，请稍候......";
            btnBack.Visible = false;

            // On success the message is replaced and ClearFlag is set so that Back ends the
            // dialog. On failure DownSdk's own message is shown. UI changes go through Invoke
            // because this runs on the worker thread.
            trDown = new Thread(new ThreadStart(() =>
            {
                string Msg;
                if (IOT_Job.DownSdk(parm, out Msg))
                {
                    Msg = "算法SDK下载成功，请重新启动程序!";
                    Km_WmAceSetting.ClearFlag = true;
                }
                this.txtDownTip.Invoke(new ThreadStart(() =>
                {
                    this.picLoad.Visible = false;
                    this.btnBack.Visible = true;
                    this.txtDownTip.Text = Msg;
                }));
            }));
            trDown.Start();
        }

        /// <summary>
        /// Gives the width back to the settings panel. When ClearFlag is set, the dialog closes
        /// with OK so that the caller can restart.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            this.layout.ColumnStyles[0] = new ColumnStyle(SizeType.Percent, 100);
            this.layout.ColumnStyles[1] = new ColumnStyle(SizeType.Percent, 0);
            if (Km_WmAceSetting.ClearFlag)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (IOT_Job.ForceUpdating)
            {
                MessageBoxEx.ShowAlert("正在静默升级中，请稍候......");
                return;
            }
            // When Result is false, Desc holds the message shown to the user; when it is true,
            // Desc holds the new version number. The download then follows the same panel swap and
            // worker pattern as the SDK download.
            var ret = IOT_Job.GetScaelAIVersion();
            if (!ret.Result)
            {
                MessageBoxEx.ShowAlert(ret.Desc);
            }
            else
            {

                if (MessageBoxEx.ShowYesNo($"检测到新版本[v{ret.Desc}],是否下载？", "警告") != DialogResult.Yes) return;

                this.layout.ColumnStyles[0] = new ColumnStyle(SizeType.Percent, 0);
                this.layout.ColumnStyles[1] = new ColumnStyle(SizeType.Percent, 100);
                picLoad.Visible = true;
                txtDownTip.Text = $"正在下载最新版本，请稍候......";
                btnBack.Visible = false;
                trDown = new Thread(new ThreadStart(() =>
                {
                    string Msg;
                    if (IOT_Job.UpdateOnline(ret, out Msg))
                    {
                        Msg = "慧眼AI升级成功，请重新启动程序!";
                        Km_WmAceSetting.ClearFlag = true;
                    }
                    this.txtDownTip.Invoke(new ThreadStart(() =>
                    {
                        this.picLoad.Visible = false;
                        this.btnBack.Visible = true;
                        this.txtDownTip.Text = Msg;
                    }));
                }));
                trDown.Start();
            }
        }

        /// <summary>
        /// The taskbar is hidden only when SysCs is set and IsKeepTaskBar is not "1"; a null scale
        /// object or parameter also leads to hiding. It finds Shell_TrayWnd and the first top-level
        /// window of class "Button" and hides both, and any exception is only logged.
        /// </summary>
        private void SetWorkBar()
        {
            if (Km_WmAceSetting.SysCs)
            {
                //任务栏隐藏
                try
                {
                    if (Km_ScaleCommon.km_scalefun?.ScaleParm?.IsKeepTaskBar != "1")
                    {
                        IntPtr ToolsBarHaldle = WinAPI.FindWindowA("Shell_TrayWnd", string.Empty);
                        var StartButton = WinAPI.FindWindowEx(IntPtr.Zero, IntPtr.Zero, "Button", null);
                        WinAPI.ShowWindow(ToolsBarHaldle, (int)SWI.SW_HIDE);//隐藏任务栏
                        WinAPI.ShowWindow(StartButton, (int)SWI.SW_HIDE);//隐藏开始按钮
                    }
                }
                catch (Exception ex)
                {
                    LoggerAI.LogError("任务栏设置异常:" + ex.Message);
                }
            }
        }
    }
}
