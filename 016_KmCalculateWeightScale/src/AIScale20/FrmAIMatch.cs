/*
 * Runs one AI product-recognition pass for the item on the scale, shows the candidates as
 * clickable tiles and hands the cashier's decision back through the public _rsp field. The form's
 * Load event starts a background thread that waits for the item library, calls Aijob.MachingItem
 * until it stops returning -1, waits for the Shown event and then calls LoadRsp, which maps result
 * codes to ERPItems entries and builds the tiles on the UI thread. A 200 ms timer closes the form
 * once a scanned code arrives or the weight settles below the match threshold, and refreshes tile
 * prices. WndProc reads raw keyboard input and sorts devices into scan guns and ordinary keyboards
 * by keystroke timing, so scanner digits become _rsp.ScanCode while keyboard digits select tiles.
 * The isload flag blocks re-matching and auto-close while a match or file dialog is running, and
 * CameraMode gives the three buttons their image-editing roles.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using Km_CalculateWeightScale.Common;
using Km_CalculateWeightScale.AIScale20.AIFactory;
using Km_CalculateWeightScale.AIScale20.CodeScanGun;
using Lib_Common.FormCommon;
using Lib_Common.Control;
using System.Threading.Tasks;

namespace Km_CalculateWeightScale.AIScale20
{
    public partial class FrmAIMatch : FrmNoneBorder_a
    {
        /// <summary>
        /// True while a match is running, its tiles are loading or the image file dialog is open.
        /// While set, MatchingItem returns at once and tc_Tick neither auto-closes the form nor
        /// updates prices. It is cleared in LoadRsp's finally block, at the end of SelectImage and
        /// when the form turns out to be disposed.
        /// </summary>
        bool isload;
        /// <summary>
        /// Set only by SetUICamera. While true, Y saves the photo, N leaves editing, P takes a
        /// photo, and the timer never auto-closes the form.
        /// </summary>
        bool CameraMode;
        /// <summary>
        /// Tile whose image is being replaced in camera mode, or null when not in that mode.
        /// </summary>
        Inf_BaseUcItemOper uo_camara;
        /// <summary>
        /// Result read by the caller. OperRet is 0 when a child window of the cashier is found on
        /// close, 1 for manual matching, 2 for a chosen item and 3 when the weight was removed.
        /// Each match replaces the whole object with the new response.
        /// </summary>
        public Km_MatchRsp _rsp = new Km_MatchRsp();
        private IAiJob Aijob;

        /// <summary>
        /// The refresh-image menu entry is hidden when the AI job reports images as not visible.
        /// The zero button is shown only when both SysCs and ShowZeroBtn are set.
        /// </summary>
        public FrmAIMatch()
        {
            InitializeComponent();
            Aijob = AIScaleFactory.GetAiJob();
            this.FormVersion = "2.1.0.20241230";
            if (!Aijob.GetUIInfo().ImageVisible)
            {
                tsGetImage.Visible = false;
            }

            if (!Km_WmAceSetting.SysCs || !Km_WmAceSetting.ShowZeroBtn)
            {
                btnGetCameraIma.Visible = false;
            }
            // Keeps focus off the three action buttons, so it stays on the hidden btnNULL accept
            // button and keys go through KeyPreview into FrmAIMatch_KeyDown.
            SetButtonNoFocus(btnRematch);
            SetButtonNoFocus(btnHandMatch);
            SetButtonNoFocus(btnGetCameraIma);
            this.Load += FrmAIMatch_Load;
            this.KeyDown += FrmAIMatch_KeyDown;
            this.FormClosing += FrmAIMatch_FormClosing;
            this.Shown += FrmAIMatch_Shown;
        }

        /// <summary>
        /// Logs the time since dtBeginMatch was last set. Setting IsShown releases the background
        /// thread in MatchingItem_OnOpen so that it can call LoadRsp.
        /// </summary>
        private void FrmAIMatch_Shown(object sender, EventArgs e)
        {
            LoggerAI.LogDetail("识别窗口已装载" + (DateTime.Now - Km_WmAceSetting.dtBeginMatch).TotalMilliseconds.ToString() + "ms");
            IsShown = true;
            // Registers this window for raw input so WM_INPUT messages reach WndProc and
            // ProcessMessageKeyBoard.
            WinAPI_KeyboardAndMouseInput.RegDevice(this.Handle);
            btnNULL.Focus();
            // The first tick comes 200 ms later, and tc_Tick restarts the timer itself each time.
            tc.Start();
        }

        /// <summary>
        /// Runs only in SysCs mode. The form is made invisible and stripped of every control except
        /// btnNULL, then the cashier window handle is asked for a related window. If a window other
        /// than this form comes back, the caller receives it through ChildWnd with OperRet 0 and an
        /// empty ScanCode, and this overrides any choice made earlier.
        /// </summary>
        private void FrmAIMatch_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (Km_WmAceSetting.SysCs)
                {
                    this.Opacity = 0;
                    for (int i = this.Controls.Count - 1; i >= 0; i--)
                    {
                        if (this.Controls[i].Name != "btnNULL")
                        {
                            this.Controls.RemoveAt(i);
                        }
                    }
                    // The form is disabled only while the GetWindow query below runs and is
                    // enabled again right after.
                    WinAPI.EnableWindow(this.Handle, false);
                    int FrmHandle = Km_WmAceSetting.ErpHandle;
                    IntPtr ChildHandle = WinAPI.GetWindow((IntPtr)FrmHandle, 6);
                    WinAPI.EnableWindow(this.Handle, true);
                    if (ChildHandle != IntPtr.Zero)
                    {
                        if (ChildHandle == this.Handle)
                        {
                            LoggerAI.LogDetail("未检测到自身以外子窗体");
                        }
                        else
                        {
                            LoggerAI.LogDetail("收银台句柄:" + FrmHandle.ToString() + " 检测到子窗体弹出:" + ChildHandle.ToString());
                            _rsp.ChildWnd = ChildHandle;
                            _rsp.OperRet = 0;
                            _rsp.ScanCode = "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("FrmAIMatch_FormClosing Ex:" + ex.Message);
            }
        }

        /// <summary>
        /// Returns at once outside SysCs mode. The taskbar and the first top-level window of class
        /// Button are hidden unless IsKeepTaskBar is "1". With the YD ERP type they are always
        /// hidden, and a null scale or parameter object also counts as not "1".
        /// </summary>
        private void SetWorkBar()
        {
            if (!Km_WmAceSetting.SysCs)
            {
                return;
            }
            try
            {
                if (Km_ScaleCommon.km_scalefun?.ScaleParm?.IsKeepTaskBar != "1" || Km_WmAceSetting.ErpFlag == ERPTYPE.YD)
                {
                    IntPtr taskbar = WinAPI.FindWindowA("Shell_TrayWnd", String.Empty);
                    IntPtr start = WinAPI.FindWindowEx(IntPtr.Zero, IntPtr.Zero, "Button", null);
                    WinAPI.ShowWindow(taskbar, 0);
                    WinAPI.ShowWindow(start, 0);
                }
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("任务栏设置异常:" + ex.Message);
            }
        }

        /// <summary>
        /// Matching runs on a background thread so the form can be shown while the AI call blocks.
        /// SetWorkBar stays on the UI thread.
        /// </summary>
        private void FrmAIMatch_Load(object sender, EventArgs e)
        {
            Thread th = new Thread(new ThreadStart(MatchingItem_OnOpen));
            th.IsBackground = true;
            th.Start();
            SetWorkBar();
        }

        /// <summary>
        /// 第一次打开分拣窗体，设置区域
        /// </summary>
        private void MatchingItem_OnOpen()
        {
            // The wait for ERPItems is capped at 10 × 500 ms, about 5 s, and matching then starts
            // even if the list is still empty. A MatchDelay above zero is slept before the first
            // call.
            try
            {
                // Set before the first match so the timer cannot close the form while recognition
                // is still running.
                isload = true;
                Km_MatchRsp res = new Km_MatchRsp();
                int n = 0;
                while (Km_WmAceSetting.ERPItems.Count == 0 && n < 10)
                {
                    ShowMsg("生鲜商品库数据正在加载，请稍候...");
                    Thread.Sleep(500);
                    n++;
                }
                if (Km_WmAceSetting.MatchDelay > 0)
                {
                    Thread.Sleep(Km_WmAceSetting.MatchDelay);
                }
                ShowMsg("正在进行识别...");
                int ret = Aijob.MachingItem(ref res);
                // A return of -1 is retried every 500 ms with no limit, and res.RetMsg is shown
                // each time. Any other return value is passed on to LoadRsp through res.
                while (ret == -1)
                {
                    ShowMsg(res.RetMsg);
                    Thread.Sleep(500);
                    ret = Aijob.MachingItem(ref res);
                }
                _rsp = res;
                // LoadRsp marshals onto the form, so it waits until Shown has fired. A disposed
                // form also ends the wait.
                while (!IsShown && !this.IsDisposed)
                {
                    Thread.Sleep(20);
                }
                LoadRsp(_rsp);
            }
            catch (ObjectDisposedException)
            {
                LoggerAI.LogDetail("特殊标记 1");
                isload = false;
            }
        }


        /// <summary>
        /// 开始称重时，更新识别页面匹配结果
        /// </summary>
        private void MatchingItem()
        {
            // Runs on the UI thread from the Y key or the rematch button, so the AI call blocks
            // the form. Unlike the first match, a -1 return is not retried here.
            if (isload)
            {
                return;
            }
            try
            {
                isload = true;
                // The old tiles are dropped, and txtMsg is added back to row 0 across all four
                // columns so ShowMsg can use it.
                pItems.Controls.Remove(txtMsg);
                pItems.Controls.Clear();
                pItems.Controls.Add(txtMsg);
                pItems.SetRow(txtMsg, 0);
                pItems.SetColumn(txtMsg, 0);
                pItems.SetColumnSpan(txtMsg, 4);
                Km_MatchRsp res = new Km_MatchRsp();
                int ret = Aijob.MachingItem(ref res);
                _rsp = res;
                LoggerAI.LogDetail("MatchingItem SessionId Save " + _rsp.MatchingId);
                LoadRsp(_rsp);
            }
            catch (ObjectDisposedException)
            {
                LoggerAI.LogDetail("特殊标记 2");
                isload = false;
            }

        }

        /// <summary>
        /// A RetCode of 0 maps each result's ProductCode to an ERPItems entry, by integer BAR when
        /// MATCHBAR is 1 and by ItemNo otherwise. Found items get tempindex values 1, 2, 3 and so
        /// on in order, and codes with no match are skipped without an index. Example: three codes
        /// where the second is unknown give two tiles, with tempindex 1 and 2 on the first and
        /// third results. Codes 9000, 9004 and 9005 show RetMsg as it is, and any other code shows
        /// the code with its message.
        /// </summary>
        public void LoadRsp(Km_MatchRsp rsp)
        {
            List<LocalItemInfo> _Items;
            try
            {
                if (rsp.RetCode == 0)//匹配成功，加载图片
                {
                    if (rsp.Data.Count == 0)
                    {
                        ShowMsg("本次识别无结果，请选择[人工识别]后在销售界面选择商品");
                        return;
                    }
                    _Items = new List<LocalItemInfo>();
                    int index = 1;
                    foreach (var _d in rsp.Data)
                    {
                        LocalItemInfo _lii = null;
                        if (Km_WmAceSetting.MATCHBAR == 1)
                        {
                            // A code that does not parse leaves bar at 0, and the BAR != 0 test
                            // then stops it from matching any item.
                            int bar = 0;
                            Int32.TryParse(_d.ProductCode, out bar);
                            _lii = Km_WmAceSetting.ERPItems.Find(x => x.BAR != 0 && x.BAR == bar);
                        }
                        else
                        {
                            _lii = Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == _d.ProductCode);
                        }
                        if (_lii == null)
                        {
                            LoggerAI.LogError(string.Format("商品识别返回结果{0}没有找到匹配的商品项", _d.ProductCode));
                            continue;
                        }
                        else
                        {
                            // tempindex is the tile number. KeyEventProcess uses it to turn F1–F8
                            // and digit keys back into a result entry.
                            _Items.Add(_lii); _d.tempindex = index; index++;
                        }
                    }
                    if (_Items.Count == 0)
                    {
                        // An empty library gets its own message, so it is not shown as a
                        // recognition miss.
                        if (Km_WmAceSetting.ERPItems.Count == 0)
                        {
                            ShowMsg("生鲜商品库数据未加载完成，请稍后再试！");
                            return;
                        }
                        ShowMsg("本次识别无结果，请选择[人工识别]后在销售界面选择商品");
                        return;
                    }
                    else if (_Items.Count < 5)
                    {
                        // Invoke is needed when LoadRsp runs on the background thread from
                        // MatchingItem_OnOpen. From MatchingItem it is already on the UI thread.
                        if (this.InvokeRequired)
                        {
                            this.Invoke(new ThreadStart(() => { LoadForBigMode(_Items); }));
                        }
                        else
                        {
                            LoadForBigMode(_Items);
                        }
                    }
                    else
                    {
                        if (this.InvokeRequired)
                        {
                            this.Invoke(new ThreadStart(() => { LoadForSmallMode(_Items); }));
                        }
                        else
                        {
                            LoadForSmallMode(_Items);
                        }
                    }
                }
                else if (rsp.RetCode == 9000 || rsp.RetCode == 9004 || rsp.RetCode == 9005)
                {
                    ShowMsg(rsp.RetMsg);
                    return;
                }
                else//处理错误情况
                {
                    ShowMsg(string.Format("识别发生错误：返回码{0} \n{1}", rsp.RetCode, rsp.RetMsg));
                    return;
                }
            }
            catch (InvalidOperationException ex)
            {
                LoggerAI.LogDetail("加载失效:" + ex.Message);
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("加载异常:" + ex.Message);
            }
            finally
            {
                // Cleared here, so the early returns above do not leave re-matching and the
                // close-on-empty check blocked.
                isload = false;
            }
            // Reached only after tiles were built or an exception was caught. Every early return
            // inside the try skips this timing log.
            LoggerAI.LogDetail("识别结果加载结束 总耗时:" + (DateTime.Now - Km_WmAceSetting.dtBeginMatch).TotalMilliseconds.ToString() + "ms");
        }

        /// <summary>
        /// 大图模式
        /// </summary>
        /// <param name="_Items"></param>
        private void LoadForBigMode(List<LocalItemInfo> _Items)
        {
            // Row 0, where txtMsg sits, collapses and row 1 takes the full height.
            pItems.RowStyles[0] = new RowStyle(SizeType.Percent, 0F);
            pItems.RowStyles[1] = new RowStyle(SizeType.Percent, 100F);
            pItems.RowStyles[2] = new RowStyle(SizeType.Percent, 0F);

            for (int i = 0; i < _Items.Count; i++)
            {
                Uc_Item20 _item = new Uc_Item20();
                // Each tile is new, so removing the handler before adding it leaves exactly one
                // subscription.
                _item.UcItemClicked -= new Uc_Item20.BtnClickHandle(Ui_UcItemClicked);
                _item.UcItemClicked += new Uc_Item20.BtnClickHandle(Ui_UcItemClicked);
                _item.Dock = DockStyle.Fill;
                // Item i gets number i + 1, the same order as the tempindex values set in LoadRsp.
                _item.LoadItemInfo(_Items[i], i + 1);
                // Sharing m_Image lets m_Image_ItemClicked find the tile through the menu's
                // SourceControl.
                _item.ContextMenuStrip = m_Image;
                pItems.Controls.Add(_item);
                pItems.SetColumn(_item, i);
                pItems.SetRow(_item, 1);
            }
            if (!this.IsDisposed)
            {
                pItems.Visible = true;
            }
        }

        /// <summary>
        /// 卖场模式
        /// </summary>
        /// <param name="_Items"></param>
        private void LoadForSmallMode(List<LocalItemInfo> _Items)
        {
            // Only called with at least five items, so indexes 0–3 exist. Example: six items put
            // items 1–4 in row 1 and items 5 and 6 in row 2, columns 0 and 1.
            pItems.RowStyles[0] = new RowStyle(SizeType.Percent, 0F);
            pItems.RowStyles[1] = new RowStyle(SizeType.Percent, 50F);
            pItems.RowStyles[2] = new RowStyle(SizeType.Percent, 50F);

            for (int i = 0; i < 4; i++)
            {
                Uc_Item20_Ext _item = new Uc_Item20_Ext();
                _item.UcItemClicked -= new Uc_Item20_Ext.BtnClickHandle(Ui_UcItemClicked);
                _item.UcItemClicked += new Uc_Item20_Ext.BtnClickHandle(Ui_UcItemClicked);
                _item.Dock = DockStyle.Fill;
                _item.LoadItemInfo(_Items[i], i + 1);
                _item.ContextMenuStrip = m_Image;
                pItems.Controls.Add(_item);
                pItems.SetRow(_item, 1);
                pItems.SetColumn(_item, i);
            }
            // Items from the fifth on go to row 2, with column i - 4.
            for (int i = 4; i < _Items.Count; i++)
            {
                Uc_Item20_Ext _item = new Uc_Item20_Ext();
                _item.UcItemClicked -= new Uc_Item20_Ext.BtnClickHandle(Ui_UcItemClicked);
                _item.UcItemClicked += new Uc_Item20_Ext.BtnClickHandle(Ui_UcItemClicked);
                _item.Dock = DockStyle.Fill;
                _item.LoadItemInfo(_Items[i], i + 1);
                _item.ContextMenuStrip = m_Image;
                pItems.Controls.Add(_item);
                pItems.SetRow(_item, 2);
                pItems.SetColumn(_item, i - 4);
            }
            if (!this.IsDisposed)
            {
                pItems.Visible = true;
            }
        }

        /// <summary>
        /// 识别页面点击商品回调
        /// </summary>
        /// <param name="item"></param>
        private void Ui_UcItemClicked(LocalItemInfo item)
        {
            // Feedback runs on a separate task, so the dialog closes without waiting for it. That
            // task reads _rsp.MatchingId at the same time as the close.
            Task.Factory.StartNew(() => { FeedBack(item); });
            _rsp.OperRet = 2;
            _rsp.ProductCode = item.ItemNo;
            _rsp.ItemBarCode = item.ItemSubno;
            _rsp.ProductSpeech = Aijob.GetItemSpeech(item);
            // Setting DialogResult closes the modal form and returns OK with OperRet 2 and the
            // chosen codes.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// A failed feedback call is only logged here. The key-selection path shows an alert
        /// instead.
        /// </summary>
        private void FeedBack(LocalItemInfo item)
        {
            LoggerAI.LogDetail("FeedBack Begin ProductCode " + item.ItemNo + " SessionId " + _rsp.MatchingId + "  Name " + item.ItemName);
            int ret = Aijob.FeedBack(item, _rsp);
            LoggerAI.LogDetail("FeedBack End ReturnCode " + ret.ToString());
            if (ret != 0)
            {
                LoggerAI.LogError(string.Format("识别结果反馈失败，返回码:{0} \n{1}", ret, Aijob.ConvertMsgByCode(ret)));
            }
        }


        /// <summary>
        /// 手工匹配
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHandMatch_Click(object sender, EventArgs e)
        {
            // In camera mode this button reads exit editing and cancels the photo, not manual
            // matching.
            if (CameraMode)
            {
                ExitCameraMode();
                return;
            }

            // OperRet 1 tells the caller the cashier will pick the item by hand.
            _rsp.OperRet = 1;
            LoggerAI.LogDetail("btnHandMatch_Click SessionId  " + _rsp.MatchingId);
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 重新识别
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRematch_Click(object sender, EventArgs e)
        {
            // In camera mode this button saves the captured photo. Otherwise dtBeginMatch is reset
            // so the timing logs measure from this press.
            if (CameraMode)
            {
                SaveCameraImage();
                return;
            }
            Km_WmAceSetting.dtBeginMatch = DateTime.Now;
            MatchingItem();
        }

        /// <summary>
        /// Row 0 is set to full height and the tile rows to zero, so the message replaces the tiles
        /// without removing them. The code is marshalled through txtMsg when called from the
        /// background matching thread.
        /// </summary>
        private void ShowMsg(string info)
        {
            if (txtMsg.InvokeRequired)
            {
                txtMsg.Invoke(new ThreadStart(() =>
                {
                    pItems.RowStyles[0] = new RowStyle(SizeType.Percent, 100F);
                    pItems.RowStyles[1] = new RowStyle(SizeType.Percent, 0F);
                    pItems.RowStyles[2] = new RowStyle(SizeType.Percent, 0F);
                    txtMsg.Text = info;
                    txtMsg.Visible = true;
                    pItems.Visible = true;
                }));
            }
            else
            {
                pItems.RowStyles[0] = new RowStyle(SizeType.Percent, 100F);
                pItems.RowStyles[1] = new RowStyle(SizeType.Percent, 0F);
                pItems.RowStyles[2] = new RowStyle(SizeType.Percent, 0F);
                txtMsg.Text = info;
                txtMsg.Visible = true;
                pItems.Visible = true;
            }
        }
        private void tc_Tick(object sender, EventArgs e)    //定时器
        {
            // The timer is stopped while the tick runs, so a slow tick cannot overlap the next
            // one. It is restarted on each path that keeps the form open.
            tc.Stop();
            // A device that sent one key and then nothing for over 100 ms is classed as an
            // ordinary keyboard. The key it buffered is then replayed as a digit key. Example: a
            // single 3 with no follow-up becomes KeyEventProcess(Keys.D3). Only digits 1–8 are
            // replayed.
            if (verify != null)     //待验证设备超时未再输入，判定为普通键盘，按数字键处理
            {
                DateTime a = GetDateTime(verify.InputTime1);
                if ((GetDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff")) - a).TotalMilliseconds > 100
                    && !Devices.ScanGunDevice.Contains(verify.Name) && !Devices.OtherDevice.Contains(verify.Name))
                {
                    string code = ScanInput.ToString();
                    Devices.OtherDevice.Add(verify.Name);
                    verify = null;
                    ClearScanInput();
                    if (code == "1")
                    {
                        KeyEventProcess(Keys.D1);
                    }
                    else if (code == "2")
                    {
                        KeyEventProcess(Keys.D2);
                    }
                    else if (code == "3")
                    {
                        KeyEventProcess(Keys.D3);
                    }
                    else if (code == "4")
                    {
                        KeyEventProcess(Keys.D4);
                    }
                    else if (code == "5")
                    {
                        KeyEventProcess(Keys.D5);
                    }
                    else if (code == "6")
                    {
                        KeyEventProcess(Keys.D6);
                    }
                    else if (code == "7")
                    {
                        KeyEventProcess(Keys.D7);
                    }
                    else if (code == "8")
                    {
                        KeyEventProcess(Keys.D8);
                    }
                }
            }
            // ScanCode is set by DoScanInput when a scanner sends a terminated code. Removing the
            // handler makes later ticks, including the restart at the end of this one, do nothing.
            if (!string.IsNullOrEmpty(_rsp.ScanCode))
            {
                LoggerAI.LogDetail("扫码输入" + _rsp.ScanCode);
                tc.Tick -= new EventHandler(tc_Tick);
                this.Close();
            }
            // Weight is parsed every tick; if the scale is not set or reports a non-numeric value,
            // the rest of the tick is skipped and the timer is restarted.
            double CurrWeight;
            if (Km_ScaleCommon.km_scalefun?.ScaleParm == null || !double.TryParse(Km_ScaleCommon.km_scalefun.ScaleParm.Weight, out CurrWeight))
            {
                tc.Start();
                return;
            }
            // Stable readings may come as "true"/"false" or as "1". See ConvertToBool.
            bool stable = ConvertToBool(Km_ScaleCommon.km_scalefun.ScaleParm?.Stable?.Trim());
            #region 关闭判定
            // The close threshold never goes below 0.01. Example: WeigthToMatch at 0 gives 0.01,
            // so a stable reading of 0.005 closes the form with OperRet 3.
            double wmatch = Km_WmAceSetting.WeigthToMatch;
            if (wmatch < 0.01)
            {
                wmatch = 0.01;
            }

            if (CurrWeight < wmatch && stable && !isload && !CameraMode)
            {
                LoggerAI.LogDetail(string.Format("稳重{0} 关闭识别窗口", CurrWeight));
                tc.Tick -= new EventHandler(tc_Tick);
                _rsp.OperRet = 3;
                this.Close();
            }
            #endregion
            // With ShowMoney set, each tile receives the current stable weight so it can show the
            // amount. Nothing is sent while loading, while editing a photo or when there are no
            // results.
            if (Km_WmAceSetting.ShowMoney && stable && !isload && !CameraMode)
            {
                if (_rsp.Data?.Count > 0)
                {
                    foreach (Control cc in pItems.Controls)
                    {
                        if (cc is Inf_BaseUcItemOper)
                        {
                            (cc as Inf_BaseUcItemOper).SetMoney(CurrWeight);
                        }
                    }
                }
            }
            tc.Start();
        }

        /// <summary>
        /// Null or empty gives false. Anything Boolean.TryParse accepts is used as parsed, so
        /// "True" gives true. Otherwise only "1" is true, so "0" or "yes" give false.
        /// </summary>
        private bool ConvertToBool(string _str)
        {
            bool _rt = false;
            if (string.IsNullOrEmpty(_str))
            {
                return _rt;
            }
            if (!Boolean.TryParse(_str, out _rt))
            {
                if (_str == "1")
                {
                    _rt = true;
                }
                else
                {
                    _rt = false;
                }
            }
            return _rt;
        }

        /// <summary>
        /// KeyPreview is on in the designer, so keys pressed on child controls also arrive here.
        /// </summary>
        private void FrmAIMatch_KeyDown(object sender, KeyEventArgs e)
        {
            KeyEventProcess(e.KeyCode);
        }

        /// <summary>
        /// Escape sets Cancel and then falls through, but none of the later branches act on it. Y,
        /// N and P work no matter which button labels are shown, and the button handlers decide
        /// what they mean in camera mode.
        /// </summary>
        private void KeyEventProcess(Keys k)
        {
            try
            {
                if (k == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                }
                if (k == Keys.Y)
                {
                    btnRematch_Click(null, null);
                }
                else if (k == Keys.N)
                {
                    btnHandMatch_Click(null, null);
                }
                else if (k == Keys.P)
                {
                    LoggerAI.LogDetail("触发置零");
                    btnGetCameraIma_Click(null, null);
                }
                else if (_rsp.RetCode == 0)
                {
                    if (_rsp.Data?.Count > 0)
                    {
                        // F1–F8 find the result with that tempindex. The matching tile is then
                        // located with the same BAR or ItemNo rule as LoadRsp, and the image menu
                        // opens at its top-left corner. That makes the tile the menu's
                        // SourceControl for m_Image_ItemClicked.
                        if (k == Keys.F1 || k == Keys.F2 || k == Keys.F3 || k == Keys.F4 || k == Keys.F5 || k == Keys.F6 || k == Keys.F7 || k == Keys.F8)
                        {
                            int findby = 0;
                            if (k == Keys.F1)
                            {
                                findby = 1;
                            }
                            else if (k == Keys.F2)
                            {
                                findby = 2;
                            }
                            else if (k == Keys.F3)
                            {
                                findby = 3;
                            }
                            else if (k == Keys.F4)
                            {
                                findby = 4;
                            }
                            else if (k == Keys.F5)
                            {
                                findby = 5;
                            }
                            else if (k == Keys.F6)
                            {
                                findby = 6;
                            }
                            else if (k == Keys.F7)
                            {
                                findby = 7;
                            }
                            else if (k == Keys.F8)
                            {
                                findby = 8;
                            }
                            Km_MatchDetail _detail = _rsp.Data.Find(x => x.tempindex == findby);
                            if (_detail != null)
                            {
                                Control con = null;
                                foreach (Control cc in pItems.Controls)
                                {
                                    LocalItemInfo _lii = null;
                                    if (cc is Inf_BaseUcItemOper)
                                    {
                                        _lii = (cc as Inf_BaseUcItemOper).GetItemInfo();
                                    }
                                    if (_lii != null)
                                    {
                                        if (Km_WmAceSetting.MATCHBAR == 1)
                                        {
                                            int bar = 0;
                                            Int32.TryParse(_detail.ProductCode, out bar);
                                            if (_lii.BAR == 0 || _lii.BAR != bar)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                con = cc;
                                                break;
                                            }
                                        }
                                        else
                                        {

                                            if (_lii.ItemNo == _detail.ProductCode)
                                            {
                                                con = cc;
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (con == null)
                                {
                                    LoggerAI.LogDetail("FrmAIMatch_KeyDown 没有匹配的控件 :" + _detail.ProductCode);
                                }
                                else
                                {
                                    m_Image.Show(con, new Point(0, 0));
                                }
                            }
                            else
                            {
                                LoggerAI.LogDetail("FrmAIMatch_KeyDown 配图按键无匹配项");
                            }
                            return;
                        }

                        // Both the top-row digits and the numeric keypad select tiles 1 to 8.
                        int retkey = 0;
                        if (k == Keys.NumPad1 || k == Keys.D1)
                            retkey = 1;
                        else if (k == Keys.NumPad2 || k == Keys.D2)
                            retkey = 2;
                        else if (k == Keys.NumPad3 || k == Keys.D3)
                            retkey = 3;
                        else if (k == Keys.NumPad4 || k == Keys.D4)
                            retkey = 4;
                        else if (k == Keys.NumPad5 || k == Keys.D5)
                            retkey = 5;
                        else if (k == Keys.NumPad6 || k == Keys.D6)
                            retkey = 6;
                        else if (k == Keys.NumPad7 || k == Keys.D7)
                            retkey = 7;
                        else if (k == Keys.NumPad8 || k == Keys.D8)
                            retkey = 8;

                        if (retkey > 0)
                        {
                            // Digits are taken only from a device already classed as an ordinary
                            // keyboard. Scanner digits and keys from a device still being checked
                            // are ignored. Replays from tc_Tick pass, because the device is added
                            // to OtherDevice first.
                            if (!Devices.OtherDevice.Contains(Devices.LastInputDevice))
                            {
                                return;
                            }
                            // Unlike a tile click, feedback runs on this thread here, and a
                            // failure shows an alert before the item is still returned.
                            // ItemBarCode is not set on this path.
                            Km_MatchDetail _detail = _rsp.Data.Find(x => x.tempindex == retkey);
                            if (_detail != null)
                            {
                                LocalItemInfo _lii = null;
                                if (Km_WmAceSetting.MATCHBAR == 1)
                                {
                                    int bar = 0;
                                    Int32.TryParse(_detail.ProductCode, out bar);
                                    _lii = Km_WmAceSetting.ERPItems.Find(x => x.BAR != 0 && x.BAR == bar);
                                }
                                else
                                {
                                    _lii = Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == _detail.ProductCode);
                                }
                                if (_lii != null)
                                {
                                    LoggerAI.LogDetail("Key FeedBack Begin ProductCode " + _lii.ItemNo + " SessionId " + _rsp.MatchingId + "  Name " + _lii.ItemName);
                                    int ret = Aijob.FeedBack(_lii, _rsp);
                                    LoggerAI.LogDetail("Key FeedBack End ReturnCode " + ret.ToString());
                                    if (ret != 0)
                                    {
                                        MessageBoxEx.ShowAlert(string.Format("识别结果反馈失败，返回码:{0} \n{1}", ret, Aijob.ConvertMsgByCode(ret)), null);
                                    }
                                    _rsp.OperRet = 2;
                                    _rsp.ProductCode = _lii.ItemNo;
                                    _rsp.ProductSpeech = Aijob.GetItemSpeech(_lii);
                                    this.DialogResult = DialogResult.OK;
                                }
                                else
                                {
                                    LoggerAI.LogError("按键选择商品:" + _detail.ProductCode + "无匹配商品");
                                }
                            }
                            else
                            {
                                LoggerAI.LogDetail("按键无匹配项");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("KeyEventProcess Error:" + ex.Message);
            }
        }

        /// <summary>
        /// SourceControl is the tile that opened the menu, either by a press on it or through the
        /// Show call in KeyEventProcess. No image edit runs while IsShowImage is 0.
        /// </summary>
        private void m_Image_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (sender == null || e == null)
            {
                LoggerAI.LogError("m_Image_ItemClicked 事件源异常");
                return;
            }
            Control ui = (sender as ContextMenuStrip).SourceControl;
            if (ui == null)
            {
                LoggerAI.LogError("m_Image_ItemClicked 无法获取触发控件");
                return;
            }
            if (Km_WmAceSetting.IsShowImage == 0)
            {
                MessageBoxEx.ShowAlert("请先在[慧眼AI设置]中勾选[显示图片]后再进行图片编辑操作！", null);
                return;
            }
            if (e.ClickedItem == tsGetImage)
            {
                ReGetImage(ui);
            }
            else if (e.ClickedItem == tsSelectImage)
            {
                // The worker thread marshals straight back to the UI thread, so the file dialog
                // opens only after this click handler has returned.
                Thread th = new Thread(
                    new ThreadStart(() =>
                    {
                        if (ui.InvokeRequired)
                        {
                            ui.Invoke(new ThreadStart(() => { SelectImage(ui); }));
                        }
                        else
                        {
                            SelectImage(ui);
                        }
                    })
                    );
                th.Start();
            }
            else if (e.ClickedItem == tsCameraImage)
            {
                // SetUICamera relabels the P button first, so the call below takes a photo and
                // does not zero the scale.
                SetUICamera(true, ui);
                btnGetCameraIma_Click(null, null);
            }
            else if (e.ClickedItem == tsNoImage)
            {
                SetNoImage(ui);
            }
        }

        /// <summary>
        /// DownImag returns a path relative to ScaleAIFile under the startup folder. The mapping,
        /// the item and the ERPItems copy are updated only if that file exists. MatchMode 0 is used
        /// here, 1 for a custom or camera image and 2 for no image.
        /// </summary>
        private void ReGetImage(Control ui)
        {
            Inf_BaseUcItemOper _current = (ui as Inf_BaseUcItemOper);
            LocalItemInfo _info = _current.GetItemInfo();
            if (_info == null)
            {
                LoggerAI.LogError("ReGetImage 控件绑定商品数据丢失");
                return;
            }
            ItemImaPath _pathinfo = Km_WmAceSetting.ERPItemsPath.Find(x => x.Itemno == _info.ItemNo);
            if (_pathinfo == null)
            {
                LoggerAI.LogError("ReGetImage 配图映射丢失数据:" + _info.ItemNo);
                return;
            }

            string newpath = "";
            int ret = Aijob.DownImag(_info.ItemNo, _info.ItemName, ref newpath);
            if (ret != 0)
            {
                LoggerAI.LogError("ReGetImage 获取示例图错误:" + ret.ToString());
                MessageBoxEx.ShowAlert("图库暂无匹配的结果，您可以选择其它方式配图。", null);
                return;
            }
            //更新商品图片
            string imagepath = Path.Combine(Application.StartupPath, "ScaleAIFile", newpath.Trim());
            if (!File.Exists(imagepath))
            {
                LoggerAI.LogError("ReGetImage 所指向配图路径丢失:" + imagepath);
                return;
            }
            _info.ImaPath = newpath;
            _pathinfo.MatchMode = 0;
            _pathinfo.ImaPath = newpath;
            _current.SetImage("");
            // Saves the changed image mapping. The ERPItems entry below is then given the same
            // path.
            DataManager.UpdateImagePath();
            LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");
            Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == _info.ItemNo).ImaPath = _pathinfo.ImaPath;
        }

        private void SelectImage(Control ui)
        {
            Inf_BaseUcItemOper _current = (ui as Inf_BaseUcItemOper);
            LocalItemInfo _info = _current.GetItemInfo();
            if (_info == null)
            {
                LoggerAI.LogError("ReGetImage 控件绑定商品数据丢失");
                return;
            }
            ItemImaPath _pathinfo = Km_WmAceSetting.ERPItemsPath.Find(x => x.Itemno == _info.ItemNo);
            if (_pathinfo == null)
            {
                LoggerAI.LogError("ReGetImage 配图映射丢失数据:" + _info.ItemNo);
                return;
            }

            // Keeps the form from auto-closing on weight changes while the modal file dialog is
            // open. It is cleared after the dialog, even when an exception occurs.
            isload = true;
            // 选择图片
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "jpg (*.jpg)|*.jpg";
            fileDialog.FilterIndex = 2;
            fileDialog.RestoreDirectory = true;
            fileDialog.InitialDirectory = Path.Combine(Application.StartupPath, "ScaleAIFile", "wmdigitImages");

            try
            {
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    //更新商品图片
                    string imapath = fileDialog.FileName;
                    // The tile shows the chosen file at once. The copy below saves it as
                    // ItemNo.jpg in the custom folder, overwriting any earlier file.
                    _current.SetImage(imapath);
                    string newpath = Path.Combine(COMMONCONST.Path_CUSTOMDIR, _info.ItemNo.Trim() + ".jpg");
                    if (!Directory.Exists(COMMONCONST.Path_CUSTOMDIR))
                    {
                        Directory.CreateDirectory(COMMONCONST.Path_CUSTOMDIR);
                    }
                    File.Copy(imapath, newpath, true);
                    _pathinfo.MatchMode = 1;
                    // The mapping keeps a relative path under a fixed folder name, not the
                    // absolute path used for the copy.
                    _pathinfo.ImaPath = @"自定义商品图片\" + _info.ItemNo.Trim() + ".jpg";
                    DataManager.UpdateImagePath();
                    LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");
                    Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == _info.ItemNo).ImaPath = _pathinfo.ImaPath;
                }
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("SelectImage 异常:" + ex.Message);
            }
            isload = false;
        }

        /// <summary>
        /// The button has two roles, chosen by its text. With the zero label visible it zeros the
        /// scale. Otherwise it captures a cropped photo only in camera mode with a target tile. The
        /// photo is only shown on the tile until SaveCameraImage stores it.
        /// </summary>
        private void btnGetCameraIma_Click(object sender, EventArgs e)
        {
            if (btnGetCameraIma.Visible && btnGetCameraIma.Text == "置零(P)")
            {
                SetWeightZero();
                return;
            }
            if (!CameraMode)
            {
                LoggerAI.LogError("btnGetCameraIma_Click 未处于拍照配图模式，不响应。");
                return;
            }
            if (uo_camara == null)
            {
                LoggerAI.LogError("btnGetCameraIma_Click 配图控件丢失。");
                return;
            }
            byte[] pimaData;
            int ret = Aijob.GetBitmap_Cut(out pimaData);
            LoggerAI.LogDetail("结束拍照 结果码" + ret.ToString());
            if (ret == 0)
            {
                try
                {
                    uo_camara.SetImage(pimaData);
                }
                catch (Exception ex)
                {
                    LoggerAI.LogError("btnGetCameraIma_Click 加载秤盘图片异常 异常原因:" + ex.Message);
                }
            }
            else
            {
                LoggerAI.LogError("btnGetCameraIma_Click 获取拍照图片失败:" + ret.ToString());
                return;
            }
        }

        /// <summary>
        /// Every failure below leaves camera mode, so the buttons get their normal roles back. A
        /// tag of "Stream" means the photo exists only in memory. Any other tag is a file that is
        /// copied to ItemNo.jpg and then deleted.
        /// </summary>
        private void SaveCameraImage()
        {
            if (uo_camara == null)
            {
                LoggerAI.LogError("SaveCameraImage 配图控件丢失。");
                SetUICamera(false, null);
                return;
            }
            string path = uo_camara.GetImagePathByTag();
            if (string.IsNullOrEmpty(path))
            {
                LoggerAI.LogError("SaveCameraImage 配图结果路径丢失");
                SetUICamera(false, null);
                return;
            }
            if (path != "Stream" && !File.Exists(path))
            {
                LoggerAI.LogError("SaveCameraImage 配图结果路径不存在:" + path);
                SetUICamera(false, null);
                return;
            }
            LocalItemInfo _info = uo_camara.GetItemInfo();
            if (_info == null)
            {
                LoggerAI.LogError("SaveCameraImage 控件绑定的商品丢失");
                SetUICamera(false, null);
                return;
            }
            ItemImaPath _pathinfo = Km_WmAceSetting.ERPItemsPath.Find(x => x.Itemno == _info.ItemNo);
            if (_pathinfo == null)
            {
                LoggerAI.LogError("SaveCameraImage 配图映射丢失数据:" + _info.ItemNo);
                SetUICamera(false, null);
                return;
            }
            string newpath = Path.Combine(COMMONCONST.Path_CUSTOMDIR, _info.ItemNo.Trim() + ".jpg");
            if (!System.IO.Directory.Exists(COMMONCONST.Path_CUSTOMDIR))
            {
                System.IO.Directory.CreateDirectory(COMMONCONST.Path_CUSTOMDIR);
            }
            if (path == "Stream")//nStream 模式只存储在缓存中，需更目标文件名保存
            {
                FileHelper.DeleteFile(newpath);
                uo_camara.GetImage().Save(newpath);
            }
            else
            {
                File.Copy(path, newpath, true);
                FileHelper.DeleteFile(path);
            }
            _pathinfo.MatchMode = 1;
            _pathinfo.ImaPath = @"自定义商品图片\" + _info.ItemNo.Trim() + ".jpg";
            DataManager.UpdateImagePath();
            LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");
            Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == _info.ItemNo).ImaPath = _pathinfo.ImaPath;
            SetUICamera(false, null);
        }

        /// <summary>
        /// The tile's image is reset with an empty path before normal mode returns, and the photo
        /// is not saved.
        /// </summary>
        private void ExitCameraMode()
        {
            if (uo_camara == null)
            {
                LoggerAI.LogError("ExitCameraMode 配图控件丢失");
            }
            else
            {
                uo_camara.SetImage("");
            }
            SetUICamera(false, null);
        }

        /// <summary>
        /// Entering hides every tile except ui, hides the hint and relabels the buttons for photo,
        /// exit and save. Leaving shows the tiles whose IsNeedShow is true and resets the zero
        /// button from the SysCs and ShowZeroBtn settings. CameraMode is set last, then the form
        /// repaints.
        /// </summary>
        private void SetUICamera(bool modeflag, Control ui = null)
        {
            this.Invalidate();
            if (modeflag)
            {
                foreach (Control cc in pItems.Controls)
                {
                    if (cc is Inf_BaseUcItemOper && cc != ui)
                    {
                        cc.Visible = false;
                    }
                }
                txtInfo.Visible = false;
                btnGetCameraIma.Text = "拍照(P)";
                btnGetCameraIma.Visible = true;
                btnHandMatch.Text = "退出编辑(N)";
                btnRematch.Text = "保存配图(Y)";
                uo_camara = ui as Inf_BaseUcItemOper;
            }
            else
            {
                foreach (Control cc in pItems.Controls)
                {
                    if (cc is Inf_BaseUcItemOper && (cc as Inf_BaseUcItemOper).IsNeedShow())
                    {
                        cc.Visible = true;
                    }
                }
                txtInfo.Visible = true;
                if (Km_WmAceSetting.SysCs && Km_WmAceSetting.ShowZeroBtn)
                {
                    this.btnGetCameraIma.Text = "置零(P)";
                    this.btnGetCameraIma.Visible = true;
                }
                else
                {
                    this.btnGetCameraIma.Visible = false;
                }
                btnHandMatch.Text = "人工识别(N)";
                btnRematch.Text = "重新识别(Y)";
                uo_camara = null;
            }
            CameraMode = modeflag;
            this.Update();
        }

        /// <summary>
        /// MatchMode 2 with empty paths marks the item as having no image. The change is saved and
        /// copied to ERPItems.
        /// </summary>
        private void SetNoImage(Control ui)
        {
            Inf_BaseUcItemOper _current = (ui as Inf_BaseUcItemOper);
            LocalItemInfo _info = _current.GetItemInfo();
            if (_info == null)
            {
                LoggerAI.LogError("SetNoImage 控件绑定商品数据丢失");
                return;
            }
            ItemImaPath _pathinfo = Km_WmAceSetting.ERPItemsPath.Find(x => x.Itemno == _info.ItemNo);
            if (_pathinfo == null)
            {
                LoggerAI.LogError("SetNoImage 配图映射丢失数据:" + _info.ItemNo);
                return;
            }
            _pathinfo.ImaPath = "";
            _pathinfo.MatchMode = 2;
            _info.ImaPath = "";
            _current.SetImage("");
            DataManager.UpdateImagePath();
            LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");
            Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == _info.ItemNo).ImaPath = _pathinfo.ImaPath;
        }

        private void SetWeightZero()
        {
            try
            {
                // When the scale object is missing, only a log line is written and nothing is
                // zeroed.
                if (Km_ScaleCommon.km_scalefun != null)
                {
                    Km_ScaleCommon.km_scalefun.SendZero();
                }
                else
                {
                    LoggerAI.LogDetail("称重对象未初始化......");
                }
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("称重异常:" + ex.Message);
            }
        }
        protected override void WndProc(ref Message message)
        {
            // Raw input is read before base handling. Registration in the Shown handler makes
            // Windows send these messages.
            if (message.Msg == WinAPI_KeyboardAndMouseInput.WM_INPUT)
            {
                ProcessMessageKeyBoard(message);
            }
            base.WndProc(ref message);    //在WndProc方法的最前面处理键盘按键
        }

        /// <summary>
        /// Set in the Shown handler. MatchingItem_OnOpen waits on it before loading results.
        /// </summary>
        private bool IsShown;
        /// <summary>
        /// Digits from a scanner, or from a device still being checked, wait here until make code
        /// 28 or a reset.
        /// </summary>
        private StringBuilder ScanInput = new StringBuilder();
        private Dictionary<string, DateTime> dic = new Dictionary<string, DateTime>();
        /// <summary>
        /// The device lists belong to Km_WmAceSetting.Devices, so a device keeps its class when the
        /// form is opened again.
        /// </summary>
        private DeviceCollect Devices = Km_WmAceSetting.Devices;
        /// <summary>
        /// Device seen for the first time and still being classed. InputTime1 holds its first key
        /// time as text in the format GetDateTime parses.
        /// </summary>
        private DeviceVerify verify;
        /// <summary>
        /// 处理键盘按键事件
        /// </summary>
        /// <param name="message"></param>
        private void ProcessMessageKeyBoard(Message message)
        {
            // Both Win32 raw-input calls are made twice, first to get the buffer size and then to
            // fill it.
            uint dwSize = 0;
            WinAPI_KeyboardAndMouseInput.GetRawInputData(message.LParam, WinAPI_KeyboardAndMouseInput.RID_INPUT, IntPtr.Zero, ref dwSize, (uint)Marshal.SizeOf(typeof(WinAPI_KeyboardAndMouseInput.RAWINPUTHEADER)));
            IntPtr buffer = Marshal.AllocHGlobal((int)dwSize);
            WinAPI_KeyboardAndMouseInput.GetRawInputData(message.LParam, WinAPI_KeyboardAndMouseInput.RID_INPUT, buffer, ref dwSize, (uint)Marshal.SizeOf(typeof(WinAPI_KeyboardAndMouseInput.RAWINPUTHEADER)));
            WinAPI_KeyboardAndMouseInput.RAWINPUT ri = (WinAPI_KeyboardAndMouseInput.RAWINPUT)Marshal.PtrToStructure(buffer, typeof(WinAPI_KeyboardAndMouseInput.RAWINPUT));
            uint pcbSize = (uint)Marshal.SizeOf(typeof(WinAPI_KeyboardAndMouseInput.RID_DEVICE_INFO));
            WinAPI_KeyboardAndMouseInput.GetRawInputDeviceInfo(ri.header.hDevice, WinAPI_KeyboardAndMouseInput.RIDI_DEVICENAME, IntPtr.Zero, ref pcbSize);
            IntPtr pInputDev = Marshal.AllocHGlobal((int)pcbSize);
            WinAPI_KeyboardAndMouseInput.GetRawInputDeviceInfo(ri.header.hDevice, WinAPI_KeyboardAndMouseInput.RIDI_DEVICENAME, pInputDev, ref pcbSize);
            // Only key-down messages are classed, and both buffers are freed after the branch.
            if (ri.keyboard.Message == WinAPI_KeyboardAndMouseInput.WM_KEYDOWN) //接收到键盘按键消息
            {
                string deviceName = Marshal.PtrToStringAnsi(pInputDev);
                if (!string.IsNullOrEmpty(deviceName))
                {
                    Devices.LastInputDevice = deviceName;
                    // A known scanner adds digits, and a known keyboard clears any partial code. A
                    // new device starts a check when none is open.
                    if (Devices.ScanGunDevice.Contains(deviceName))
                    {
                        DoScanInput(ri.keyboard.MakeCode);
                    }
                    else if (Devices.OtherDevice.Contains(deviceName))
                    {
                        ClearScanInput();
                    }
                    else if (verify == null)
                    {
                        DoScanInput(ri.keyboard.MakeCode);
                        verify = new DeviceVerify() { Name = deviceName, InputTime1 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff") };
                    }
                    else if (verify.Name == deviceName)
                    {
                        string curDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff");
                        DateTime inputTime1 = GetDateTime(verify.InputTime1);
                        //本次输入时间与上次输入时间相差一定间隔内，该设备为扫描枪或按下数字键盘
                        if ((GetDateTime(curDateTime) - inputTime1).TotalMilliseconds > 50)
                        {
                            Devices.OtherDevice.Add(deviceName);
                            verify = null;
                        }
                        else
                        {
                            DoScanInput(ri.keyboard.MakeCode);
                            Devices.ScanGunDevice.Add(deviceName);
                            verify = null;
                        }
                    }
                    else
                    {
                        // A key from another device during a check marks the checked device as a
                        // keyboard and restarts the buffer and the check with the new device.
                        ClearScanInput();
                        Devices.OtherDevice.Add(verify.Name);
                        DoScanInput(ri.keyboard.MakeCode);
                        verify = new DeviceVerify() { Name = deviceName, InputTime1 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff") };
                    }
                }
            }
            Marshal.FreeHGlobal(buffer);
            Marshal.FreeHGlobal(pInputDev);
        }

        private void DoScanInput(ushort makeCode)
        {
            // Make codes 2 to 10 become digits 1 to 9 through makeCode - 1, and 11 becomes 0. Make
            // code 28 publishes a non-empty buffer as ScanCode. Example: 3, 5, 11, 28 gives "240",
            // and other make codes are ignored.
            if (makeCode > 1 && makeCode < 11)
            {
                ScanInput.Append((makeCode - 1).ToString());
            }
            else if (makeCode == 11)
            {
                ScanInput.Append("0");
            }
            else if (makeCode == 28)
            {
                if (!string.IsNullOrEmpty(ScanInput.ToString()))
                {
                    _rsp.ScanCode = ScanInput.ToString();
                }
                ScanInput.Clear();
            }
        }

        //清空输入
        private void ClearScanInput()
        {
            ScanInput.Clear();
        }
        /// <summary>
        /// 时间差修改
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public DateTime GetDateTime(string dateTime)
        {
            //对时间 进行转换，以便毫秒计算
            string[] sArray = dateTime.Split(new char[] { '-', ' ', ':', ',' });
            // Expects text in the format yyyy-MM-dd HH:mm:ss,fff. Splitting on dash, space, colon
            // and comma gives seven integers, year through milliseconds, and any other format
            // throws.
            return new DateTime(int.Parse(sArray[0]), int.Parse(sArray[1]), int.Parse(sArray[2]), int.Parse(sArray[3]), int.Parse(sArray[4]), int.Parse(sArray[5]), int.Parse(sArray[6]));
        }

        /// <summary>
        /// Uses reflection to call the protected SetStyle(Selectable, false), so the button can
        /// still be clicked but never takes focus.
        /// </summary>
        private void SetButtonNoFocus(Button button)
        {
            button.GetType().GetMethod("SetStyle",
                System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.InvokeMethod).Invoke(button, new object[] { ControlStyles.Selectable, false });
        }
    }
}
