/*
 * Runs the AI product-recognition popup for a weighing scale. A self-restarting timer polls the
 * scale; when weight reaches the configured threshold (stable, if required) it starts recognition
 * on a background thread and, if allowed, shows the window with up to four large or eight small
 * candidate tiles. The operator picks a candidate by click, digit key or F-key picture menu; each
 * choice is written into the shared `_rsp`, whose `OperRet` tells `HideMatch` what to do after the
 * window returns focus to the till. Raw keyboard input sorts each device into scanner or ordinary
 * keyboard by keystroke timing. A tile context menu edits product pictures, and camera mode
 * repurposes the three bottom buttons until the photo is saved or editing is exited.
 */
using Km_CalculateWeightScale.AIScale20.AIFactory;
using Km_CalculateWeightScale.AIScale20.CodeScanGun;
using Km_CalculateWeightScale.AIScale20.UcEditItem;
using Km_CalculateWeightScale.BarcodePrint;
using Km_CalculateWeightScale.Common;
using Lib_Common.FormCommon;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;

namespace Km_CalculateWeightScale.AIScale20
{
    public partial class FrmAIMatchExt2 : FrmNoneBorder_a
    {
        /// <summary>
        /// Win32 values passed to the WinAPI wrappers: the enabled-popup query for GetWindow, the
        /// topmost/no-size/no-move/no-activate flags for SetWindowPos, a system-command restore,
        /// synthetic mouse-button flags, and the reply that keeps a clicked window from activating.
        /// </summary>
        private const uint GW_ENABLEDPOPUP = 6;
        private const int HWND_TOPMOST = -1;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOACTIVATE = 0x0010;
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_RESTORE = 0xF120;
        private const int MOUSEEVENTF_LEFTDOWN = 0x0002;
        private const int MOUSEEVENTF_LEFTUP = 0x0004;
        private const int WM_MOUSEACTIVATE = 0x0021;
        private const int MA_NOACTIVATE = 3;
        /// <summary>
        /// Raw-input identifiers: WndProc routes `WM_INPUT` to ProcessMessageKeyBoard, `RID_INPUT`
        /// and `RIDI_DEVICENAME` select the data and device-name queries there, and `WM_KEYDOWN` is
        /// compared with the raw keyboard record's Message field.
        /// </summary>
        private const int WM_INPUT = 0x00FF;
        private const uint RID_INPUT = 0x10000003;
        private const uint RIDI_DEVICENAME = 0x20000007;
        private const uint WM_KEYDOWN = 0x0100;

        /// <summary>
        /// The one response object every path shares. BeginMatch and the match methods replace it,
        /// key handling reads its Data and tempindex values, and click, key, scan and weight paths
        /// set OperRet, ProductCode, ItemBarCode, ScanCode or RetCode just before calling
        /// HideMatch, which acts on them. It is assigned from the background match thread as well
        /// as the UI thread.
        /// </summary>
        public Km_MatchRsp _rsp = new Km_MatchRsp();

        /// <summary>
        /// Set while a recognition or a file-dialog picture replacement is running. While it is
        /// true the timer skips DoWeightWork, and in mouse mode a keystroke no longer closes the
        /// window. LoadRsp, the match catch blocks and SelectImage clear it.
        /// </summary>
        private bool OperOrLoadingFlag;
        /// <summary>
        /// True from SetUICamera(true) until SetUICamera(false). While it is set, HideMatch returns
        /// at once, the timer does no weight work, unsupported keys do not close the window, and
        /// the three bottom buttons mean photo, exit editing and save picture.
        /// </summary>
        private bool CameraMode;
        /// <summary>
        /// The tile whose picture is being replaced by a camera photo; it is set on entering camera
        /// mode and reset to null on leaving it.
        /// </summary>
        private Inf_BaseUcItemOper uo_camara;
        private IAiJob Aijob;
        /// <summary>
        /// Holds a keyboard device seen for the first time, with its first keystroke time as a
        /// formatted string. It stays pending until a second keystroke from the same device arrives
        /// or the timer times it out.
        /// </summary>
        private DeviceVerify verify;
        /// <summary>
        /// Device lists taken from the shared setting at construction: names known to be scanners,
        /// names known to be ordinary keyboards, and the name of the device that sent the last key.
        /// </summary>
        private DeviceCollect Devices = Km_WmAceSetting.Devices;
        /// <summary>
        /// Digits received from a scanner, collected until the terminating scan code moves them
        /// into `_rsp.ScanCode`.
        /// </summary>
        private StringBuilder ScanInput = new StringBuilder();
        /// <summary>
        /// Latched when an automatic match starts for the load now on the scale. It stays true
        /// after a selection, so a new automatic match starts only after the weight has dropped
        /// below the threshold and this flag has been cleared.
        /// </summary>
        bool Is_change = false;
        /// <summary>
        /// 0 starts automatic matching on any reading at or above the threshold, 1 needs a stable
        /// reading as well; with any other value the start condition in DoWeightWork is never true.
        /// </summary>
        readonly int MatchingStable;
        /// <summary>
        /// Chooses keyboard-driven operation: the visible focus box, key hints on labels, device
        /// sorting of raw input, and normal window activation instead of no-activate clicks.
        /// </summary>
        readonly bool UseKeyBoard;
        /// <summary>
        /// 0 after the four-large-tile layout and 1 after the eight-small-tile layout;
        /// UcEdit_UcEditClick reads it to restore the right rows when the edit panel closes.
        /// </summary>
        int ShowMode;//0 大图水果

        /// <summary>
        /// Settings are read once here, so later changes to MatchingStable or UseKeyBoard reach
        /// this form only when it is created again. SetUI runs after Aijob and UseKeyBoard are
        /// assigned because it uses both.
        /// </summary>
        public FrmAIMatchExt2()
        {
            InitializeComponent();
            Aijob = AIScaleFactory.GetAiJob();
            MatchingStable = Km_WmAceSetting.MatchingStable;
            UseKeyBoard = Km_WmAceSetting.UseKeyBoard;
            SetUI();

            this.Activated += FrmAIMatchExt_Activated;
            this.FormClosing += FrmAIMatch_FormClosing;
            this.KeyDown += FrmAIMatch_KeyDown;
            this.Shown += FrmAIMatch_Shown;
            // In keyboard mode without SysCs, the hidden text box is made usable and pulls focus
            // back whenever it loses it. With KeyPreview on, the form's KeyDown then sees the keys
            // typed there.
            if (UseKeyBoard && !Km_WmAceSetting.SysCs)
            {
                txtFocus.Visible = true;
                txtFocus.Enabled = true;
                txtFocus.Leave += TxtFocus_Leave;
                txtFocus.LostFocus += TxtFocus_Leave;
            }
            // When label printing is supported and in use, the print box starts with the stored
            // flag, and the handler is called once directly so the price and quantity boxes match
            // that start state. Otherwise the group box grows by the hidden box's height to use
            // the freed space.
            if (BarPrintJob.PrintSupport && BarPrintJob.UsePrint())
            {
                ucPrint.Visible = true;
                ucPrint.Checked = BarPrintJob.PrintFlag;
                ucPrint.CheckedChangeEvent += UcPrint_CheckedChangeEvent;
                ucEdit.UcEditClick += UcEdit_UcEditClick;
                UcPrint_CheckedChangeEvent(null, null);
            }
            else
            {
                gMain.Height += ucPrint.Height;
                ucPrint.Visible = false;
            }

            // Nothing in the designer sets an Interval, so the Windows Forms default of 100 ms
            // applies. Tc_Tick stops and restarts the timer itself, so ticks never overlap.
            tc.Start();
        }

        private void FrmAIMatch_Shown(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 横屏竖屏 焦点处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtFocus_Leave(object sender, EventArgs e)
        {
            // Focus is pulled back only while the form is visible, so a hidden form does not take
            // focus.
            if (this.Visible) 
            {
                txtFocus.Focus();
            }
        }

        private void SetUI()
        {
            base.FormVersion = "2.1.0.20241230";
            // When the AI job reports that images are not shown, the download-picture menu item is
            // hidden; the other picture items stay.
            if (!Aijob.GetUIInfo().ImageVisible)
            {
                tsGetImage.Visible = false;
            }

            // The first bottom button works as the zero button only with SysCs and ShowZeroBtn
            // both set; SetUICamera applies the same rule when camera mode ends.
            if (!Km_WmAceSetting.SysCs || !Km_WmAceSetting.ShowZeroBtn)
            {
                btnGetCameraIma.Visible = false;
            }

            // Clicking these buttons must not move focus away from the focus box or the till
            // window; SetButtonNoFocus makes them unselectable.
            SetButtonNoFocus(btnRematch);
            SetButtonNoFocus(btnHandMatch);
            SetButtonNoFocus(btnGetCameraIma);

            // Keyboard mode shows key hints. The zero text "置零(P)" is compared literally in
            // GetKeyCodes and BtnGetCameraIma_Click, so a change here must be matched there and in
            // SetUICamera.
            if (UseKeyBoard)
            {
                txtInfo.Text = "提示：1.识别结果不准时，请选择[人工识别]在销售界面选择正确的商品进行学习\r\n           2.商品配图不准时，长按图片或F1~F8键，进行图片设置";
                btnGetCameraIma.Text = "置零(P)";
                btnHandMatch.Text = "人工识别(N)";
                btnRematch.Text = "重新识别(Y)";
                tsGetImage.Text = "更新配图(&A)";
                tsSelectImage.Text = "替换配图(&B)";
                tsCameraImage.Text = "拍照配图(&C)";
                tsNoImage.Text = "设置无图(&D)";
            }
        }

        private void FrmAIMatchExt_Activated(object sender, EventArgs e)
        {
            // Raw-input registration is repeated on every activation with this window's handle;
            // WndProc handles the WM_INPUT messages it brings.
            WinAPI_KeyboardAndMouseInput.RegDevice(this.Handle);
            LoggerAI.LogDetail($"识别窗体已激活");
        }

        private void FrmAIMatch_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is always cancelled and turned into HideMatch, so the same instance stays
            // alive and is shown again for the next match.
            e.Cancel = true;
            HideMatch();
        }

        #region UI Config

        /// <summary>
        /// 设置任务栏
        /// </summary>
        private void SetWorkBar()
        {
            // Only in SysCs mode: the taskbar and start button are hidden unless the scale
            // parameter IsKeepTaskBar is "1". ERP type YD hides them even when it is "1". Any
            // failure is logged and the match goes on.
            if (Km_WmAceSetting.SysCs)
            {
                try
                {
                    if (Km_ScaleCommon.km_scalefun?.ScaleParm?.IsKeepTaskBar != "1" || Km_WmAceSetting.ErpFlag == ERPTYPE.YD)
                    {
                        IntPtr vHandleTaskBar = WinAPI.FindWindowA("Shell_TrayWnd", "");
                        IntPtr vHanleStartButton = WinAPI.FindWindowEx(IntPtr.Zero, IntPtr.Zero, "Button", null);
                        WinAPI.ShowWindow(vHandleTaskBar, 0);
                        WinAPI.ShowWindow(vHanleStartButton, 0);
                    }
                }
                catch (Exception err)
                {
                    LoggerAI.LogError("任务栏设置异常:" + err.Message);
                }
            }
        }

        #endregion

        #region UI Event

        private void BtnHandMatch_Click(object sender, EventArgs e)
        {
            // In camera mode this button means exit editing and discards the photo; otherwise
            // OperRet 1 makes HideMatch store the current MatchingId as MatchedId and return
            // without typing anything.
            if (CameraMode)
            {
                ExitCameraMode();
                return;
            }
            _rsp.OperRet = 1;// 人工识别
            LoggerAI.LogDetail("btnHandMatch_Click SessionId  " + _rsp.MatchingId);
            HideMatch();
        }

        private void BtnRematch_Click(object sender, EventArgs e)
        {
            // In camera mode this button saves the photo. Otherwise a synchronous rematch runs on
            // the UI thread with the button disabled against repeat clicks, and dtBeginMatch is
            // reset so LoadRsp's elapsed-time log covers this run only.
            if (CameraMode)
            {
                SaveCameraImage();
                return;
            }

            btnRematch.Enabled = false;
            Km_WmAceSetting.dtBeginMatch = DateTime.Now;
            MatchingItem();
            btnRematch.Enabled = true;
        }

        private void MatchingItem()
        {
            try
            {
                // The flag is set and Update paints the "recognising" message before the blocking
                // MachingItem call. LoadRsp clears the flag on success; the catch block clears it
                // only when MachingItem throws.
                OperOrLoadingFlag = true;
                ShowMsg("正在识别");
                Update();
                // A fresh response is filled by reference, and `_rsp` is replaced only after the
                // call returns, so key handling never sees a half-filled object.
                Km_MatchRsp _rspx = new Km_MatchRsp();
                Aijob.MachingItem(ref _rspx);
                _rsp = _rspx;
                LoggerAI.LogDetail("MatchingItem SessionId Save " + _rsp.MatchingId);
                LoadRsp(_rsp);
            }
            catch (Exception)
            {
                LoggerAI.LogDetail("特殊标记 2");
                OperOrLoadingFlag = false;
            }
        }

        public void LoadRsp(Km_MatchRsp rsp)
        {
            try
            {
                // Turns a response into tiles or a message, from the UI thread (rematch) or the
                // background match thread. Tile loading is marshalled with Invoke, and ShowMsg
                // marshals itself. Whatever happens, the elapsed-time log and the clearing of
                // OperOrLoadingFlag at the end run.
                if (rsp.RetCode == 0)//成功
                {
                    if (rsp.Data.Count == 0)
                    {
                        ShowMsg("本次识别无结果，请选择[人工识别]后在销售界面选择商品");
                    }
                    else
                    {
                        // Each returned code is resolved to a local ERP item. Only resolved codes
                        // get tempindex, numbered from 1 in response order, so tempindex equals
                        // tile position plus one. Example: codes A, B, C with B unknown: A gets 1,
                        // C gets 2, and the tiles show A then C.
                        List<LocalItemInfo> _Items = new List<LocalItemInfo>();
                        int j = 1;
                        foreach (var _d in rsp.Data)
                        {
                            LocalItemInfo item = null;
                            if(Km_WmAceSetting.MATCHBAR == 1)
                            {
                                int _bar;
                                // A non-numeric code parses to 0, and the `BAR != 0` test stops it
                                // from matching items that have no barcode number.
                                int.TryParse(_d.ProductCode, out _bar);
                                item = Km_WmAceSetting.ERPItems.Find(x => { return x.BAR != 0 && x.BAR == _bar; });
                            }
                            else
                            {
                                item = Km_WmAceSetting.ERPItems.Find(x => { return x.ItemNo == _d.ProductCode; });
                            }

                            if (item != null)
                            {
                                _Items.Add(item);
                                _d.tempindex = j;//序号赋值
                                j++;
                            }
                            else
                            {
                                LoggerAI.LogError(string.Format("商品识别返回结果{0}没有找到匹配的商品项", _d.ProductCode));
                            }
                        }

                        // With nothing resolved, an empty ERP item list means the product data has
                        // not loaded yet; otherwise recognition simply found nothing usable.
                        if (_Items.Count == 0)
                        {
                            if (Km_WmAceSetting.ERPItems.Count == 0)
                            {
                                ShowMsg("生鲜商品库数据未加载完成，请稍后再试！");
                            }
                            else
                            {
                                ShowMsg("本次识别无结果，请选择[人工识别]后在销售界面选择商品");
                            }
                        }
                        else
                        {
                            // Fewer than five items use the four large tiles; five or more use the
                            // eight small tiles. Example: 3 items show ucB1 to ucB3 and hide ucB4.
                            // With 10 items only the first 8 are shown, although tempindex runs to
                            // 10.
                            if (_Items.Count < 5)
                            {
                                if (InvokeRequired)
                                {
                                    Invoke(new ThreadStart(() =>
                                    {
                                        LoadForBigMode(_Items);
                                    }));
                                }
                                else
                                {
                                    LoadForBigMode(_Items);
                                }
                            }
                            else
                            {
                                if (InvokeRequired)
                                {
                                    Invoke(new ThreadStart(() =>
                                    {
                                        LoadForSmallMode(_Items);
                                    }));
                                }
                                else
                                {
                                    LoadForSmallMode(_Items);
                                }
                            }

                        }

                    }
                }
                else if (rsp.RetCode == 9000 || rsp.RetCode == 9004 || rsp.RetCode == 9005)
                {
                    ShowMsg(rsp.RetMsg);
                }
                else
                {
                    ShowMsg(string.Format("识别发生错误：返回码{0} \n{1}", rsp.RetCode, rsp.RetMsg));
                }
            }
            catch (InvalidOperationException exx)
            {
                LoggerAI.LogDetail("加载失效:" + exx.Message);
            }
            catch (Exception err)
            {
                LoggerAI.LogError("加载异常:" + err.Message);
            }

            LoggerAI.LogDetail("识别结果加载结束 总耗时:" + (DateTime.Now - Km_WmAceSetting.dtBeginMatch).TotalMilliseconds.ToString() + "ms");
            OperOrLoadingFlag = false;
        }

        void LoadForBigMode(List<LocalItemInfo> _Items)
        {
            // Unused large tiles are loaded with null as well as hidden, so a tile never keeps an
            // item from a previous match that F-key lookup could find.
            for (int i = 0; i < 4; i++)
            {
                var ui = GetItemControlB(i);
                if (i < _Items.Count)
                {
                    ui.LoadItemInfo(_Items[i], i + 1);
                    ui.Visible = true;
                }
                else
                {
                    ui.LoadItemInfo(null, i + 1);
                    ui.Visible = false;
                }
            }
            // Rows of pItems: 0 message, 1 large tiles, 2 and 3 small tiles, 4 edit panel. Each
            // layout gives 100 % to one group and 0 % to the rest, which also hides the message
            // label without resetting its Visible flag.
            pItems.RowStyles[0] = new RowStyle(SizeType.Percent, 0);
            pItems.RowStyles[1] = new RowStyle(SizeType.Percent, 100);
            pItems.RowStyles[2] = new RowStyle(SizeType.Percent, 0);
            pItems.RowStyles[3] = new RowStyle(SizeType.Percent, 0);
            pItems.RowStyles[4] = new RowStyle(SizeType.Percent, 0);

            ShowMode = 0;
        }

        private Uc_Item20 GetItemControlB(int i)
        {
            // Maps positions 0 to 3 onto ucB1 to ucB4; any other index returns null.
            Uc_Item20 ucItem = null;
            switch (i)
            {
                case 0: ucItem = ucB1; break;
                case 1: ucItem = ucB2; break;
                case 2: ucItem = ucB3; break;
                case 3: ucItem = ucB4; break;
            }
            return ucItem;
        }

        void LoadForSmallMode(List<LocalItemInfo> _Items)
        {
            // Same pattern for the eight small tiles, four per row across rows 2 and 3 at 50 %
            // each.
            for (int i = 0; i < 8; i++)
            {
                var ui = GetItemControlS(i);
                if (i < _Items.Count)
                {
                    ui.LoadItemInfo(_Items[i], i + 1);
                    ui.Visible = true;
                }
                else
                {
                    ui.LoadItemInfo(null, i + 1);
                    ui.Visible = false;
                }
            }
            pItems.RowStyles[0] = new RowStyle(SizeType.Percent, 0);
            pItems.RowStyles[1] = new RowStyle(SizeType.Percent, 0);
            pItems.RowStyles[2] = new RowStyle(SizeType.Percent, 50);
            pItems.RowStyles[3] = new RowStyle(SizeType.Percent, 50);
            pItems.RowStyles[4] = new RowStyle(SizeType.Percent, 0);

            ShowMode = 1;
        }

        private Uc_Item20_Ext GetItemControlS(int i)
        {
            // Maps positions 0 to 7 onto ucS1 to ucS8; any other index returns null.
            Uc_Item20_Ext ucItem = null;
            switch (i)
            {
                case 0: ucItem = ucS1; break;
                case 1: ucItem = ucS2; break;
                case 2: ucItem = ucS3; break;
                case 3: ucItem = ucS4; break;
                case 4: ucItem = ucS5; break;
                case 5: ucItem = ucS6; break;
                case 6: ucItem = ucS7; break;
                case 7: ucItem = ucS8; break;
            }
            return ucItem;
        }

        void ShowMsg(string info)
        {
            // Safe from any thread. Row 0 takes the full height, so the message replaces whichever
            // tiles were showing. txtMsg.Visible is only ever set true; the tile layouts hide it
            // by collapsing row 0.
            if (txtMsg.InvokeRequired)
            {
                txtMsg.Invoke(new ThreadStart(() =>
                {
                    pItems.RowStyles[0] = new RowStyle(SizeType.Percent, 100);
                    pItems.RowStyles[1] = new RowStyle(SizeType.Percent, 0);
                    pItems.RowStyles[2] = new RowStyle(SizeType.Percent, 0);
                    pItems.RowStyles[3] = new RowStyle(SizeType.Percent, 0);
                    pItems.RowStyles[4] = new RowStyle(SizeType.Percent, 0);

                    txtMsg.Text = info;
                    txtMsg.Visible = true;
                    pItems.Visible = true;
                }));
            }
            else
            {
                pItems.RowStyles[0] = new RowStyle(SizeType.Percent, 100);
                pItems.RowStyles[1] = new RowStyle(SizeType.Percent, 0);
                pItems.RowStyles[2] = new RowStyle(SizeType.Percent, 0);
                pItems.RowStyles[3] = new RowStyle(SizeType.Percent, 0);
                pItems.RowStyles[4] = new RowStyle(SizeType.Percent, 0);

                txtMsg.Text = info;
                txtMsg.Visible = true;
                pItems.Visible = true;
            }
        }

        #endregion
    
        #region Core 轮询处理

        /// <summary>
        /// Limits the till child-window check to once a second; LastLog limits the status log in
        /// DoWeightWork to once every 10 seconds.
        /// </summary>
        private DateTime dtLastCheckChild = DateTime.Now;
        private DateTime LastLog = DateTime.Now;

        private void Tc_Tick(object sender, EventArgs e)
        {           
            // Stopping first keeps slow work, such as DoSetTop's 200 ms pause or a blocking match,
            // from re-entering; the timer is restarted after the catch, so an exception never
            // stops polling.
            tc.Stop();

            try
            {
                if (Visible)
                {
                    // Keyboard mode: with SysCs the window is pushed to the foreground each tick.
                    // A scan finished by DoScanInput hides the window; HideMatch then passes
                    // ScanCode on when OperRet is not 1, 2, 3 or 4.
                    if (UseKeyBoard)
                    {
                        if (Km_WmAceSetting.SysCs)
                        {
                            DoSetTop();
                        }

                        if (!string.IsNullOrEmpty(_rsp.ScanCode))
                        {
                            LoggerAI.LogDetail("转发扫码输入" + _rsp.ScanCode);
                            HideMatch();
                        }
                    }
                    else 
                    {
                        // Mouse mode: once a second, an enabled popup owned by the till window
                        // (other than this form's picture menu) closes the match. Opening the tile
                        // context menu therefore does not dismiss the window.
                        if ((DateTime.Now - dtLastCheckChild).TotalMilliseconds > 1000)
                        {
                            int erpHandle = Km_WmAceSetting.ErpHandle;
                            IntPtr childHandle = WinAPI.GetWindow((IntPtr)erpHandle, GW_ENABLEDPOPUP);
                            dtLastCheckChild = DateTime.Now;
                            if (childHandle != IntPtr.Zero && childHandle != m_Image.Handle)
                            {
                                LoggerAI.LogDetail("存在活动的子窗体，本次活动取消" + childHandle.ToString() + " Target Window:" + erpHandle.ToString());
                                HideMatch();
                            }
                        }
                    }

                    // A device with one pending keystroke is timed out here when no second key
                    // arrives.
                    if (verify != null)
                    {
                        DoKeyBoardWork();
                    }

                    // Puts the hint text back once an error has been shown for 10 seconds.
                    SetTip();
                }

                // Weight polling runs whether the form is visible or not, but never during
                // loading, camera mode, or before the scale object exists.
                if (!OperOrLoadingFlag && !CameraMode && Km_ScaleCommon.km_scalefun != null)
                {
                    DoWeightWork();
                }
            }
            catch (Exception exx)
            {
                LoggerAI.LogError("Tick 重要异常:" + exx.Message);
            }
            tc.Start();
        }

        /// <summary>
        /// State machine on Visible and Is_change. Example with threshold 0.05 and MatchingStable
        /// 1: hidden, not latched, stable 0.32 starts a match and latches. While visible, a stable
        /// 0.00 closes with OperRet 3. After a selection, the still-present 0.32 does nothing until
        /// the weight drops below 0.05.
        /// </summary>
        void DoWeightWork()
        {
            try
            {
                //获得物品重量
                bool stable = ConvertHelper.ToBool(Km_ScaleCommon.km_scalefun.ScaleParm?.Stable?.Trim());
                // Stability and weight come from the scale object's text values through
                // ConvertHelper; both are read once per tick and used by every branch below.
                double _Weight = ConvertHelper.ToDouble(Km_ScaleCommon.km_scalefun.ScaleParm?.Weight);

                if ((DateTime.Now - LastLog).TotalSeconds >= 10)
                {
                    LoggerAI.LogDetail($"持续监测: 重量 {_Weight} 稳重{stable} 波动{Is_change} 窗口可视{Visible}" + $"识别开关 {Km_WmAceSetting.MatchOF}");
                    LastLog = DateTime.Now;
                }

                // A read failure (-1) skips the state machine, but the money display below still
                // runs.
                if (Km_ScaleCommon.km_scalefun.ScaleParm?.Retruns == -1)
                {
                    LoggerAI.LogError("取重异常.....");
                }
                else
                {
                    #region 工控机模式 自动弹出发起识别操作
                    if (!Visible && !Is_change
                        && _Weight >= Km_WmAceSetting.WeigthToMatch
                        && (MatchingStable == 0 || (MatchingStable == 1 && stable)))
                    {
                        // With matching switched off this returns before latching, so a match
                        // starts once the switch is turned on while the load is still present; the
                        // return also skips the money display.
                        if (Km_WmAceSetting.MatchOF == 0)
                            return;

                        //一段新的识别......
                        Is_change = true;

                        LoggerAI.LogDetail($"开始加载识别 重量{_Weight} 稳重{stable}");

                        Km_WmAceSetting.dtBeginMatch = DateTime.Now;

                        BeginMatch();
                    }
                    //加载完成后 识别框已经出来，如果有变化，就会隐藏窗体
                    else if (Visible)
                    {
                        // The threshold is floored at 0.001, so a threshold of 0 or less still
                        // needs a reading below 0.001 to count as removed. Example: threshold 0
                        // and reading 0.000 closes the window.
                        var WeightToMatch = Km_WmAceSetting.WeigthToMatch;
                        if (WeightToMatch < 0.001)
                        {
                            WeightToMatch = 0.001;
                        }

                        // While visible, only a stable low reading closes the window; the hidden
                        // branch below reacts to any low reading.
                        if (_Weight < WeightToMatch && stable)
                        {
                            LoggerAI.LogDetail($"稳重{_Weight} 关闭识别窗口");
                            // OperRet 3 makes HideMatch clear MatchedId and Is_change, but
                            // HideMatch returns early when the till has a popup. The assignments
                            // after it therefore repeat that clearing on every path.
                            _rsp.OperRet = 3;
                            HideMatch();
                            Km_WmAceSetting.MatchedId = "";
                            Km_WmAceSetting.PrintFlag = false;
                            if (Is_change)
                            {
                                LoggerAI.LogDetail($"重量{_Weight} 物品已挪走，关闭识别窗口，等待下一轮识别");
                            }
                            Is_change = false;
                        }
                    }
                    //不显示 加载过商品项后 只保留规矩 Is_change清除保留，识别已经结束，已在销售界面等待操作
                    else if (!Visible)
                    {
                        var WeightToMatch = Km_WmAceSetting.WeigthToMatch;
                        if (WeightToMatch < 0.001)
                        {
                            WeightToMatch = 0.001;
                        }

                        // The window is already hidden after a selection or manual match; a low
                        // reading resets the shared state so the next load starts a new match.
                        if (_Weight < WeightToMatch)
                        {
                            Km_WmAceSetting.MatchedId = "";
                            Km_WmAceSetting.PrintFlag = false;
                            if (Is_change)
                            {
                                LoggerAI.LogDetail($"重量{_Weight} 物品已挪走，等待下一轮识别");
                            }
                            Is_change = false;
                        }
                    }
                    #endregion
                }

                #region 外壳设置
                // On stable readings, when the response has candidates, each tile is given the
                // weight to show a money amount.
                if (Km_WmAceSetting.ShowMoney && stable)
                {
                    if (_rsp.Data?.Count > 0)
                    {
                        foreach (Control itemx in pItems.Controls)
                        {
                            if (itemx is Inf_BaseUcItemOper)
                            {
                                (itemx as Inf_BaseUcItemOper).SetMoney(_Weight);
                            }
                        }
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                LoggerAI.LogError("DoWeightWork 重要异常:" + ex.Message);
            }
        }

        #region 键盘录入
        void DoKeyBoardWork()
        {
            try
            {
                // Timer-side end of device sorting. Times are stored as "yyyy-MM-dd HH:mm:ss,fff"
                // strings and parsed back by GetDateTime, which keeps milliseconds.
                DateTime startime = GetDateTime(verify.InputTime1);

                var rtime = (GetDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff")) - startime).TotalMilliseconds;
                if (rtime > 100)
                {
                    // Only a device still unsorted after more than 100 ms is handled. It becomes
                    // an ordinary keyboard, and the single digit DoScanInput buffered for it is
                    // replayed as a digit key. Example: pressing 3 on a new keypad buffers "3";
                    // after 100 ms candidate 3 is selected.
                    if (!Devices.ScanGunDevice.Contains(verify.Name) && !Devices.OtherDevice.Contains(verify.Name))
                    {
                        string result = ScanInput.ToString();
                        Devices.OtherDevice.Add(verify.Name);
                        verify = null;
                        ClearScanInput();
                        if (result == "1")
                        {
                            KeyEventProcess(Keys.D1);
                        }
                        else if (result == "2")
                        {
                            KeyEventProcess(Keys.D2);
                        }
                        else if (result == "3")
                        {
                            KeyEventProcess(Keys.D3);
                        }
                        else if (result == "4")
                        {
                            KeyEventProcess(Keys.D4);
                        }
                        else if (result == "5")
                        {
                            KeyEventProcess(Keys.D5);
                        }
                        else if (result == "6")
                        {
                            KeyEventProcess(Keys.D6);
                        }
                        else if (result == "7")
                        {
                            KeyEventProcess(Keys.D7);
                        }
                        else if (result == "8")
                        {
                            KeyEventProcess(Keys.D8);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("DoKeyBoardWork 处理键盘录入异常:" + ex.Message);
            }
        }
        #endregion

        #region 置顶补充
        void DoSetTop()
        {
            try
            {
                // Only when this form has no enabled popup and SetForegroundWindow fails: the
                // cursor moves 10 pixels inside the form's top-left corner and, after 200 ms, a
                // left click is synthesised there to activate the window.
                if (WinAPI.GetWindow(this.Handle, GW_ENABLEDPOPUP) == IntPtr.Zero && !WinAPI.SetForegroundWindow(this.Handle))
                {
                    LoggerAI.LogDetail("设置活动");
                    WinAPI.SetCursorPos(this.Location.X + 10, this.Location.Y + 10);
                    Thread.Sleep(200);
                    WinAPI.mouse_event(MOUSEEVENTF_LEFTDOWN | MOUSEEVENTF_LEFTUP, 1, 0, 0, 0);
                }
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("DoSetTop 重要异常:" + ex.Message);
            }

        }
        #endregion

        #region 核心动作
        void BeginMatch()
        {
            // `_rsp` is reset first so keys, tiles and the money display do not act on the
            // previous match while the new one loads.
            _rsp = new Km_MatchRsp();

            ShowMsg("正在识别");

            //开始弹出前提交识别
            Thread thread = new Thread(MatchingItem_OnOpen);
            thread.IsBackground = true;
            // Recognition starts on a background thread before any of the checks below, so the
            // result is loaded even when those checks keep the window hidden; the checks only
            // decide whether it appears.
            thread.Start();

            SetWorkBar();
            //识别开关为关 不弹
            if (Km_WmAceSetting.ErpFlag == ERPTYPE.YD && Km_WmAceSetting.BanFLag == 1)
            {
                LoggerAI.LogDetail("读取识别状态为不需要识别，放弃本次识别");
                return;
            }
            //检测下 收银界面是否有弹出子窗口 例如支付界面
            int erpHandle = Km_WmAceSetting.ErpHandle;
            IntPtr childHandle = WinAPI.GetWindow((IntPtr)erpHandle, GW_ENABLEDPOPUP);
            // An enabled popup on the till window, such as a dialog the cashier is using, keeps
            // the match window from appearing.
            if (childHandle != IntPtr.Zero)
            {
                LoggerAI.LogDetail("存在活动的子窗体，本次放弃识别。 Child:" + childHandle.ToString() + " Target Window:" + erpHandle.ToString());
                return;
            }
            //状态为禁止
            if (Km_WmAceSetting.MatchOF == 0)
            {
                LoggerAI.LogDetail("处于禁止识别阶段，本次不弹出识别");
                return;
            }
            // Keyboard mode shows the form normally so it can take keys. Mouse mode makes it
            // topmost and shows it without activation, so the till keeps keyboard focus.
            if (UseKeyBoard)
            {
                Show();
                // Without SysCs, the till window is disabled briefly so focus can move to the
                // focus box, then enabled again; the log records how long this took.
                if (!Km_WmAceSetting.SysCs)//横屏用原来这套显示
                {
                    var dtx = DateTime.Now;
                    WinAPI.EnableWindow((IntPtr)Km_WmAceSetting.ErpHandle, false);
                    txtFocus.Focus();
                    WinAPI.EnableWindow((IntPtr)Km_WmAceSetting.ErpHandle, true);
                    LoggerAI.LogDetail("解锁焦点耗时:" + (DateTime.Now - dtx).TotalMilliseconds.ToString() + "ms");
                }
            }
            else
            {
                WinAPI.SetWindowPos(this.Handle, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE);
                WinAPI.ShowWindow(this.Handle, 4);
            }

        }

        private void MatchingItem_OnOpen()
        {
            try
            {
                OperOrLoadingFlag = true;
                Km_MatchRsp _rspx = new Km_MatchRsp();
                //保障基础参数已经捡到
                int result = 0;
                // Waits up to 10 × 500 ms = 5 s for the ERP item list. If it is still empty, the
                // match is abandoned with a message and the loading flag is cleared.
                while (Km_WmAceSetting.ERPItems.Count == 0 && result < 10)
                {
                    ShowMsg("生鲜商品库数据正在加载，请稍候...");
                    Thread.Sleep(500);
                    result++;
                }
                if (Km_WmAceSetting.ERPItems.Count == 0)
                {
                    ShowMsg("生鲜商品库数据为空，请检查......");
                    OperOrLoadingFlag = false;
                    return;
                }

                // An optional configured delay is waited out before the AI call.
                if (Km_WmAceSetting.MatchDelay > 0)
                {
                    LoggerAI.LogDetail($"识别延时:{Km_WmAceSetting.MatchDelay}ms");
                    Thread.Sleep(Km_WmAceSetting.MatchDelay);
                }

                int op = Aijob.MachingItem(ref _rspx);
                // A return of -1 is retried every 500 ms, with the job's RetMsg shown each time,
                // for as long as -1 keeps coming back.
                while (op == -1)
                {
                    ShowMsg(_rspx.RetMsg);
                    Thread.Sleep(500);
                    op = Aijob.MachingItem(ref _rspx);
                }

                // Assigned on this background thread; LoadRsp then marshals the tile work onto the
                // UI thread.
                _rsp = _rspx;
                LoadRsp(_rsp);
            }
            catch (Exception err)
            {
                LoggerAI.LogError("识别加载发生异常:" + err.Message);
                OperOrLoadingFlag = false;
            }
        }

        private void HideMatch()
        {
            // Camera mode ignores every hide request, so weight changes and keys cannot end
            // picture editing.
            if (CameraMode)
                return;

            Hide();
            int erpHandle = Km_WmAceSetting.ErpHandle;
            IntPtr childHandle = WinAPI.GetWindow((IntPtr)erpHandle, GW_ENABLEDPOPUP);

            // When the till has a popup, focus goes to it and the method stops there, so the
            // OperRet action below is skipped.
            if (childHandle != IntPtr.Zero)
            {
                LoggerAI.LogDetail("收银台句柄:" + erpHandle.ToString() + " 检测到子窗体弹出:" + childHandle.ToString());
                WinAPI.SetForegroundWindow(childHandle);
                return;
            }

            //yd将光标返回 扫码框
            if (Km_WmAceSetting.ErpFlag == ERPTYPE.YD)
            {
                // YD: the scan window is restored, and after 100 ms made the foreground window so
                // the code sent below lands in it.
                WinAPI.SendMessage((IntPtr)Km_WmAceSetting.ErpHandle_Scan, WM_SYSCOMMAND, (IntPtr)SC_RESTORE, IntPtr.Zero);
                Thread.Sleep(100);
                WinAPI.SetForegroundWindow((IntPtr)Km_WmAceSetting.ErpHandle_Scan);
            }
            else
            {
                WinAPI.SetForegroundWindow((IntPtr)erpHandle);
            }

            //切换
            if (_rsp.OperRet == 2)
            {
                // Codes containing a letter are sent as ItemBarCode, the item sub-number, instead.
                // Example: ProductCode "A102" sends ItemBarCode; "10234" is sent as it is.
                if (Regex.Matches(_rsp.ProductCode, "[a-zA-Z]").Count > 0)
                {
                    Km_ScaleAIKey.KeyPress(_rsp.ItemBarCode);
                }
                else
                {
                    Km_ScaleAIKey.KeyPress(_rsp.ProductCode);
                }
                //语音标志
                if (Km_WmAceSetting.SpeechFlag)
                {
                    SpeechHelper.SpeakContent(_rsp.ProductSpeech);
                }
            }
            else//手动 设置MatchID
            {
                if (_rsp.OperRet == 1)//人工识别
                {
                    // Manual match: the session id is kept for the till side and nothing is typed.
                    Km_WmAceSetting.MatchedId = _rsp.MatchingId;
                    LoggerAI.LogDetail("进入人工识别 " + Km_WmAceSetting.MatchedId);
                    return;
                }
                else if (_rsp.OperRet == 3)//退秤
                {
                    Km_WmAceSetting.MatchedId = "";
                    Is_change = false;
                }
                else if (_rsp.OperRet == 4) //模拟按键
                {
                    // RetCode holds the virtual-key code ProcessMessageKeyBoard stored for an
                    // unsupported key, and it is replayed here as a single byte.
                    Km_ScaleAIKey.KeyPressNorMal(Convert.ToByte(_rsp.RetCode));
                }
                else//其他退出点
                {
                    // Any other OperRet forwards a finished scan, if there is one.
                    if (_rsp.ScanCode != "")
                    {
                        Km_ScaleAIKey.KeyPress(_rsp.ScanCode);
                    }
                }
            }
        }
        #endregion

        #endregion

        #region Keys
        #region 拦截窗口消息
        protected override void WndProc(ref Message message)
        {
            // Only while visible. In mouse mode a click is answered with no-activate and base
            // handling is skipped, so tiles react without taking focus from the till. Raw input is
            // processed and then still passed to base.
            if (this.Visible)
            {
                if (!UseKeyBoard && message.Msg == WM_MOUSEACTIVATE)
                {
                    //点击不激活窗体
                    message.Result = (IntPtr)MA_NOACTIVATE;
                    return;
                }
                else if (message.Msg == WM_INPUT)
                {
                    ProcessMessageKeyBoard(message);
                }
            }

            base.WndProc(ref message);
        }

        void ProcessMessageKeyBoard(Message message)
        {
            // Win32 two-call pattern: the first call with a null buffer returns the needed size in
            // dwSize, the second fills the allocated buffer. The device name is read the same way,
            // and both buffers are freed at the end.
            uint dwSize = 0;

            //获取数据大小
            WinAPI_KeyboardAndMouseInput.GetRawInputData(
                message.LParam
                , RID_INPUT
                , IntPtr.Zero
                , ref dwSize
                , (uint)Marshal.SizeOf(typeof(WinAPI_KeyboardAndMouseInput.RAWINPUTHEADER)));


            //分配内存
            IntPtr buffer = Marshal.AllocHGlobal((Int32)dwSize);

            //获取数据
            WinAPI_KeyboardAndMouseInput.GetRawInputData(
                message.LParam
                , RID_INPUT
                , buffer
                , ref dwSize
                , (uint)Marshal.SizeOf(typeof(WinAPI_KeyboardAndMouseInput.RAWINPUTHEADER)));

            //反序列化
            WinAPI_KeyboardAndMouseInput.RAWINPUT raw = (WinAPI_KeyboardAndMouseInput.RAWINPUT)Marshal.PtrToStructure(buffer, typeof(WinAPI_KeyboardAndMouseInput.RAWINPUT));

            // 获取设备名称（返回的是设备的路径）
            uint pcbSize = (uint)Marshal.SizeOf(typeof(WinAPI_KeyboardAndMouseInput.RID_DEVICE_INFO));
            WinAPI_KeyboardAndMouseInput.GetRawInputDeviceInfo(raw.header.hDevice, RIDI_DEVICENAME, IntPtr.Zero, ref pcbSize);
            IntPtr pData = Marshal.AllocHGlobal((int)pcbSize);
            WinAPI_KeyboardAndMouseInput.GetRawInputDeviceInfo(raw.header.hDevice, RIDI_DEVICENAME, pData, ref pcbSize);

            // Only key-down records are handled.
            if (raw.keyboard.Message == WM_KEYDOWN)
            {
                // Mouse mode: any key, scanner or keyboard, closes the window unless loading or
                // camera mode is active. OperRet 0 sends the HideMatch call to its scan-forwarding
                // branch.
                if (!UseKeyBoard)
                {
                    if (!OperOrLoadingFlag && !CameraMode)//防止扫了一下就关了
                    {
                        _rsp.OperRet = 0;
                        HideMatch();
                    }
                }
                else
                {
                    // A device with no readable name becomes "UnKnow", so all nameless devices
                    // share one list entry.
                    var devicename = Marshal.PtrToStringAnsi(pData);
                    if (string.IsNullOrEmpty(devicename))
                    {
                        devicename = "UnKnow";
                    }
                    Devices.LastInputDevice = devicename;
                    // Scanner keys only feed the scan buffer. Keys from a known keyboard drop any
                    // partial scan; keys outside GetKeyCodes close the window. With SysCs the key
                    // is replayed through OperRet 4, otherwise it is forwarded like a scan.
                    // Supported keys are left to the form's KeyDown handling.
                    if (Devices.ScanGunDevice.Contains(devicename))
                    {
                        DoScanInput(raw.keyboard.MakeCode);
                    }
                    else if (Devices.OtherDevice.Contains(devicename))
                    {
                        ClearScanInput();
                        //不支持的键 退出处理
                        if (!GetKeyCodes().Contains(raw.keyboard.MakeCode) && !CameraMode)
                        {
                            LoggerAI.LogDetail("不支持的键 关闭识别窗口:" + raw.keyboard.VKey.ToString() + " " + raw.keyboard.MakeCode.ToString());
                            if (Km_WmAceSetting.SysCs)
                            {
                                _rsp.RetCode = raw.keyboard.VKey;
                                _rsp.OperRet = 4; //控制单独发送键
                            }
                            else
                            {
                                _rsp.OperRet = 0;
                            }
                            HideMatch();
                        }
                    }
                    else//新设备
                    {
                        // New device: its first key is buffered and timed. Keys from other devices
                        // are ignored while one device is pending. A second key from the same
                        // device within 50 ms marks it a scanner and keeps the digit; a slower one
                        // marks it a keyboard. Example: two digits 8 ms apart mean scanner.
                        if (verify == null)
                        {
                            DoScanInput(raw.keyboard.MakeCode);
                            verify = new DeviceVerify
                            {
                                Name = devicename,
                                InputTime1 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff")
                            };
                        }
                        else
                        {
                            if (verify.Name == devicename)
                            {
                                var InputTime2 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff");
                                var rtime = (GetDateTime(InputTime2) - GetDateTime(verify.InputTime1)).TotalMilliseconds;

                                if (rtime > 50)
                                {
                                    //前一位已经添加过记录，确认键盘不是扫码枪
                                    Devices.OtherDevice.Add(devicename);
                                    verify = null;
                                }
                                else
                                {
                                    DoScanInput(raw.keyboard.MakeCode);
                                    Devices.ScanGunDevice.Add(devicename);
                                    verify = null;
                                }
                            }
                        }
                    }
                }
            }

            Marshal.FreeHGlobal(buffer);
            Marshal.FreeHGlobal(pData);
        }

        /// <summary>
        /// 录入扫码值
        /// </summary>
        /// <param name="makeCode"></param>
        void DoScanInput(ushort makeCode)
        {
            // Scan codes 0x02 to 0x0A become digits 1 to 9 (makeCode − 1), 0x0B becomes 0, and
            // 0x1C ends the code. Example: 0x04 appends "3". Every other code is dropped, so
            // letters never reach ScanCode.
            if (makeCode > 0x01 && makeCode < 0x0B)
            {
                ScanInput.Append((makeCode - 0x01).ToString());
            }
            else if (makeCode == 0x0B)
            {
                ScanInput.Append("0");
            }
            else if (makeCode == 0x1C)
            {
                // An empty terminator does not overwrite an earlier ScanCode; Tc_Tick picks up a
                // non-empty one on its next visible tick.
                if (!string.IsNullOrEmpty(ScanInput.ToString()))
                {
                    _rsp.ScanCode = ScanInput.ToString();
                }
                ScanInput.Clear();
            }
        }
        /// <summary>
        /// 清空扫码输入值
        /// </summary>
        void ClearScanInput()
        {
            ScanInput.Clear();
        }

        /// <summary>
        /// 解析 yyyy-MM-dd HH:mm:ss,fff 格式时间
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public DateTime GetDateTime(string dateTime)
        {
            // Splitting on '-', ' ', ':' and ',' gives seven fields: year, month, day, hour,
            // minute, second and millisecond. A string in any other layout throws, and callers
            // catch that in their own handlers.
            string[] parts = dateTime.Split(new char[] { '-', ' ', ':', ',' });
            return new DateTime(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]), int.Parse(parts[4]), int.Parse(parts[5]), int.Parse(parts[6]));
        }

        /// <summary>
        /// 按钮不获取焦点
        /// </summary>
        /// <param name="button"></param>
        private void SetButtonNoFocus(Button button)
        {
            // Calls the protected Control.SetStyle through reflection to clear Selectable, so a
            // click on the button never moves focus to it.
            var flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
            button.GetType().GetMethod("SetStyle", flags).Invoke(button, flags, null, new object[] { ControlStyles.Selectable, false }, Application.CurrentCulture);
        }

        /// <summary>
        /// 当前支持的按键扫描码
        /// </summary>
        /// <returns></returns>
        private List<ushort> GetKeyCodes()
        {
            // Scan codes ProcessMessageKeyBoard accepts from an ordinary keyboard; any other code
            // closes the window. Two codes are always allowed, and one more only while the button
            // shows the keyboard zero text.
            List<ushort> keyCodes = new List<ushort> { 21, 49 };
            if (btnGetCameraIma.Visible && btnGetCameraIma.Text == "置零(P)")
            {
                keyCodes.Add(25);
            }
            // Parallel eight-entry lists indexed by candidate position; digitCodes follows
            // DoScanInput's mapping, where code 2 means digit 1.
            List<ushort> numPadCodes = new List<ushort> { 79, 80, 81, 75, 76, 77, 71, 72 };
            List<ushort> digitCodes = new List<ushort> { 2, 3, 4, 5, 6, 7, 8, 9 };
            List<ushort> functionCodes = new List<ushort> { 59, 60, 61, 62, 63, 64, 65, 66 };
            if (_rsp.Data?.Count > 0)
            {
                // Only as many keys are enabled as candidates were actually matched to local
                // items. tempindex is numbered from 1 only for matched entries, and unmatched ones
                // keep their default. Keys stop at the 8th candidate because the lists hold 8
                // entries.
                int maxIndex = _rsp.Data.Max(t => t.tempindex);
                if (maxIndex > 0)
                {
                    // Example: with three matched candidates, maxIndex is 3 and the first three
                    // entries of each list are added, nine codes in all.
                    for (int i = 0; i < maxIndex && i < numPadCodes.Count; i++)
                    {
                        keyCodes.Add(numPadCodes[i]);
                        keyCodes.Add(digitCodes[i]);
                        keyCodes.Add(functionCodes[i]);
                    }
                }
            }
            // While the picture menu is open, four more codes are accepted so that typing in the
            // menu does not close the window.
            if (m_Image.Visible)
            {
                keyCodes.Add(30);
                keyCodes.Add(48);
                keyCodes.Add(46);
                keyCodes.Add(32);
            }
            return keyCodes;
        }

        private void FrmAIMatch_KeyDown(object sender, KeyEventArgs e)
        {
            // With KeyPreview on, the form sees keys before the focused control; DoKeyBoardWork
            // also feeds this method with synthesised digit keys.
            KeyEventProcess(e.KeyCode);
        }

        void KeyEventProcess(Keys k)
        {
            try
            {
                // Escape is tested on its own, so after hiding, the same key still runs through
                // the chain below, where it matches nothing.
                if (k == Keys.Escape)
                {
                    HideMatch();
                }
                // Y, N and P act like the three bottom buttons, including their camera-mode
                // meanings. Every other key needs a successful response that has candidates.
                if (k == Keys.Y)//重新识别
                {
                    BtnRematch_Click(null, null);
                }
                else if (k == Keys.N)
                {
                    BtnHandMatch_Click(null, null);
                }
                else if (k == Keys.P)
                {
                    LoggerAI.LogDetail("触发置零");
                    BtnGetCameraIma_Click(null, null);
                }
                else if (_rsp.RetCode == 0)//正常状态
                {
                    if (_rsp.Data?.Count > 0)
                    {
                        // F1 to F8 open the picture menu for candidate 1 to 8. The tile is found
                        // by comparing its item with the candidate code, the same way LoadRsp
                        // matched it, and the menu opens at the tile's corner so the tile becomes
                        // its SourceControl.
                        if (k == Keys.F1 || k == Keys.F2 || k == Keys.F3 || k == Keys.F4 || k == Keys.F5 || k == Keys.F6 ||
                            k == Keys.F7 || k == Keys.F8)
                        {
                            int id = 0;
                            if (k == Keys.F1)
                            {
                                id = 1;
                            }
                            else if (k == Keys.F2)
                            {
                                id = 2;
                            }
                            else if (k == Keys.F3)
                            {
                                id = 3;
                            }
                            else if (k == Keys.F4)
                            {
                                id = 4;
                            }
                            else if (k == Keys.F5)
                            {
                                id = 5;
                            }
                            else if (k == Keys.F6)
                            {
                                id = 6;
                            }
                            else if (k == Keys.F7)
                            {
                                id = 7;
                            }
                            else if (k == Keys.F8)
                            {
                                id = 8;
                            }
                            var d = _rsp.Data.Find(x => { return x.tempindex == id; });
                            if (d != null)
                            {
                                Control ui = null;
                                foreach (Control itemui in pItems.Controls)
                                {
                                    LocalItemInfo item = null;
                                    if (itemui is Inf_BaseUcItemOper)
                                    {
                                        item = (itemui as Inf_BaseUcItemOper).GetItemInfo();
                                    }
                                    if (item != null)
                                    {
                                        if (Km_WmAceSetting.MATCHBAR == 1)
                                        {
                                            int _bar;
                                            int.TryParse(d.ProductCode, out _bar);
                                            if (item.BAR != 0 && item.BAR == _bar)
                                            {
                                                ui = itemui;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            if (item.ItemNo == d.ProductCode)
                                            {
                                                ui = itemui;
                                                break;
                                            }
                                        }
                                    }

                                }
                                if (ui == null)
                                {
                                    LoggerAI.LogDetail("FrmAIMatch_KeyDown 没有匹配的控件 :" + d.ProductCode);
                                }
                                else
                                {
                                    m_Image.Show(ui, new Point(0, 0));
                                }
                            }
                            else
                            {
                                LoggerAI.LogDetail("FrmAIMatch_KeyDown 配图按键无匹配项");
                            }

                        }

                        // Top-row digits and numpad digits 1 to 8 select candidates by tempindex;
                        // an F-key leaves retkey at 0.
                        int retkey = 0;
                        if (k == Keys.NumPad1 || k == Keys.D1)
                        {
                            retkey = 1;
                        }
                        else if (k == Keys.NumPad2 || k == Keys.D2)
                        {
                            retkey = 2;
                        }
                        else if (k == Keys.NumPad3 || k == Keys.D3)
                        {
                            retkey = 3;
                        }
                        else if (k == Keys.NumPad4 || k == Keys.D4)
                        {
                            retkey = 4;
                        }
                        else if (k == Keys.NumPad5 || k == Keys.D5)
                        {
                            retkey = 5;
                        }
                        else if (k == Keys.NumPad6 || k == Keys.D6)
                        {
                            retkey = 6;
                        }
                        else if (k == Keys.NumPad7 || k == Keys.D7)
                        {
                            retkey = 7;
                        }
                        else if (k == Keys.NumPad8 || k == Keys.D8)
                        {
                            retkey = 8;
                        }

                        if (retkey > 0)
                        {
                            //加判断逻辑，只有其他设备生效，扫码枪得静默处理
                            if (!Devices.OtherDevice.Contains(Devices.LastInputDevice))
                                return;

                            var rtitem = _rsp.Data.Find(x => { return x.tempindex == retkey; });

                            if (rtitem != null)
                            {
                                LocalItemInfo item = null;
                                if (Km_WmAceSetting.MATCHBAR == 1)
                                {
                                    int _bar;
                                    int.TryParse(rtitem.ProductCode, out _bar);
                                    item = Km_WmAceSetting.ERPItems.Find(x => { return x.BAR != 0 && x.BAR == _bar; });
                                }
                                else
                                {
                                    item = Km_WmAceSetting.ERPItems.Find(x => { return x.ItemNo == rtitem.ProductCode; });
                                }
                                if (item != null)
                                {
                                    LoggerAI.LogDetail("Key FeedBack Begin ProductCode " + item.ItemNo + " SessionId " + _rsp.MatchingId + "  Name " + item.ItemName);
                                    // On this key path, feedback runs synchronously on the UI
                                    // thread; the click path runs it in a task. A failed feedback
                                    // is logged and the selection still goes ahead.
                                    int _rt = Aijob.FeedBack(item, _rsp);
                                    LoggerAI.LogDetail("Key FeedBack End ReturnCode " + _rt.ToString());
                                    if (_rt != 0)
                                    {
                                        LoggerAI.LogError(String.Format("识别结果反馈失败，返回码:{0} \n{1}", _rt, Aijob.ConvertMsgByCode(_rt)));
                                    }

                                    // OperRet 2 tells HideMatch to type ProductCode into the till.
                                    // ItemBarCode takes the item sub-number, as on the click
                                    // path. HideMatch uses it only when
                                    // ProductCode contains letters.
                                    _rsp.OperRet = 2;

                                    _rsp.ProductCode = item.ItemNo;
                                    _rsp.ItemBarCode = item.ItemSubno;
                                    _rsp.ProductSpeech = Aijob.GetItemSpeech(item);

                                    HideMatch();
                                }
                                else
                                {
                                    LoggerAI.LogError("按键选择商品:" + rtitem.ProductCode + "无匹配商品");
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
            catch (Exception err)
            {
                LoggerAI.LogError("KeyEventProcess Error:" + err.Message);
            }
        }

        #endregion
        #endregion

        #region 图片操作

        private void Image_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // SourceControl is the tile that opened the menu, whether by long press or by the
            // F-key path; every action below needs it, and all are refused while image display is
            // off in settings.
            if (sender == null || e == null)
            {
                LoggerAI.LogError("m_Image_ItemClicked 事件源异常");
                return;
            }
            var ui = (sender as ContextMenuStrip).SourceControl;
            if (ui == null) { LoggerAI.LogError("m_Image_ItemClicked 无法获取触发控件"); return; }

            if (Km_WmAceSetting.IsShowImage == 0)
            {
                SetError("请先在[慧眼AI设置]中勾选[显示图片]后再进行图片编辑操作！");
                return;
            }

            if (e.ClickedItem == tsGetImage)
            {
                ReGetImage(ui);
            }
            else if (e.ClickedItem == tsSelectImage)
            {
                // From this worker thread, InvokeRequired on an existing tile is true, so
                // SelectImage runs back on the UI thread after this menu click has returned.
                Thread mth = new Thread(new ThreadStart(() =>
                {
                    if (ui.InvokeRequired)
                    {
                        ui.Invoke(new ThreadStart(() =>
                        {
                            SelectImage(ui);
                        }));
                    }
                    else
                    {
                        SelectImage(ui);
                    }
                }));
                mth.Start();
            }
            else if (e.ClickedItem == tsCameraImage)
            {
                // Camera mode is entered first, which changes the button text, so the call below
                // takes the photo path instead of zeroing.
                SetUICamera(true, ui);
                BtnGetCameraIma_Click(null, null);
            }
            else if (e.ClickedItem == tsNoImage)
            {
                SetNoImage(ui);
            }
        }

        DateTime dtLastErrorShow = DateTime.Now;
        void SetError(string val)
        {
            // The error label takes the full width and the hint column collapses; SetTip swaps
            // them back 10 seconds after the last error.
            txtError.Text = val;
            dtLastErrorShow = DateTime.Now;

            layoutTip.ColumnStyles[0] = new ColumnStyle(SizeType.Percent, 0f);
            layoutTip.ColumnStyles[1] = new ColumnStyle(SizeType.Percent, 100f);
        }
        void SetTip()
        {
            // Runs each visible tick; it acts only while the error column holds the full width.
            if (layoutTip.ColumnStyles[1].SizeType == SizeType.Percent && layoutTip.ColumnStyles[1].Width == 100f)
            {
                if ((DateTime.Now - dtLastErrorShow).TotalSeconds >= 10)
                {
                    layoutTip.ColumnStyles[0] = new ColumnStyle(SizeType.Percent, 100f);
                    layoutTip.ColumnStyles[1] = new ColumnStyle(SizeType.Percent, 0f);
                }
            }
        }

        /// <summary>
        /// 重新获取图片信息
        /// </summary>
        /// <param name="ui"></param>
        void ReGetImage(Control ui)
        {
            // Download path: fetch a sample picture by item number and name, check that it exists
            // under StartupPath\ScaleAIFile, then update the item, the mapping (MatchMode 0) and
            // the tile. Persist with DataManager and copy the path into the ERP item list.
            var uic = ui as Inf_BaseUcItemOper;

            LocalItemInfo item = uic.GetItemInfo();
            if (item == null)
            {
                LoggerAI.LogError("ReGetImage 控件绑定商品数据丢失");
                return;
            }
            ItemImaPath imginfo = Km_WmAceSetting.ERPItemsPath.Find(x => { return x.Itemno == item.ItemNo; });
            if (imginfo == null)
            {
                LoggerAI.LogError("ReGetImage 配图映射丢失数据:" + item.ItemNo);
                return;
            }
            string imagepath = "";
            int r_retcode = Aijob.DownImag(item.ItemNo, item.ItemName, ref imagepath);
            if (r_retcode != 0)
            {
                LoggerAI.LogError("ReGetImage 获取示例图错误:" + r_retcode);
                this.SetError("图库暂无匹配的结果，您可以选择其它方式配图。");
                return;
            }
            var localpath = Path.Combine(Application.StartupPath, "ScaleAIFile", imagepath.Trim());
            if (!File.Exists(localpath))
            {
                LoggerAI.LogError("ReGetImage 所指向配图路径丢失:" + localpath);
                return;
            }
            //显示图片 记录信息
            item.ImaPath = imagepath;

            imginfo.MatchMode = 0;
            imginfo.ImaPath = imagepath;
            uic.SetImage("");//强制重新加载

            DataManager.UpdateImagePath();

            LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");

            // The ERP item with the same number gets the new path, so tiles loaded later show it.
            Km_WmAceSetting.ERPItems.Find(x => { return x.ItemNo == item.ItemNo; }).ImaPath = imginfo.ImaPath;
        }

        /// <summary>
        /// 本地选择图片
        /// </summary>
        /// <param name="ui"></param>
        void SelectImage(Control ui)
        {
            // File path: the loading flag pauses weight work while the dialog is open. Without
            // SysCs and keyboard mode, the till window is disabled so the dialog can take focus,
            // and re-enabled afterwards even if copying fails.
            var uic = ui as Inf_BaseUcItemOper;
            LocalItemInfo item = uic.GetItemInfo();
            if (item == null)
            {
                LoggerAI.LogError("ReGetImage 控件绑定商品数据丢失");
                return;
            }
            ItemImaPath imginfo = Km_WmAceSetting.ERPItemsPath.Find(x => { return x.Itemno == item.ItemNo; });
            if (imginfo == null)
            {
                LoggerAI.LogError("ReGetImage 配图映射丢失数据:" + item.ItemNo);
                return;
            }
            OperOrLoadingFlag = true;

            if (!Km_WmAceSetting.SysCs && !UseKeyBoard)
            {
                WinAPI.EnableWindow((System.IntPtr)Km_WmAceSetting.ErpHandle, false);
                this.Focus();
            }
            try
            {
                OpenFileDialog dialog = new OpenFileDialog
                {
                    Filter = "jpg (*.jpg)|*.jpg",
                    FilterIndex = 2,
                    RestoreDirectory = true,
                    InitialDirectory = Path.Combine(Application.StartupPath, "ScaleAIFile", "wmdigitImages")
                };
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    var filepath = dialog.FileName;
                    // The chosen file is shown at once and copied, overwriting, to the custom
                    // folder as ItemNo.jpg. The mapping then stores a path relative to that folder
                    // with MatchMode 1.
                    uic.SetImage(filepath);//显示图片

                    //保存到本地
                    var savepath = Path.Combine(COMMONCONST.Path_CUSTOMDIR, (item.ItemNo.Trim() + ".jpg"));
                    if (!Directory.Exists(COMMONCONST.Path_CUSTOMDIR))
                        Directory.CreateDirectory(COMMONCONST.Path_CUSTOMDIR);
                    File.Copy(filepath, savepath, true);

                    //显示图片 记录信息
                    imginfo.MatchMode = 1;
                    imginfo.ImaPath = "自定义商品图片\\" + item.ItemNo.Trim() + ".jpg";

                    DataManager.UpdateImagePath();

                    LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");

                    Km_WmAceSetting.ERPItems.Find(x => { return x.ItemNo == item.ItemNo; }).ImaPath = imginfo.ImaPath;
                }
            }
            catch (Exception err)
            {
                LoggerAI.LogError("替换配图发生异常" + err.Message);
            }
            if (!Km_WmAceSetting.SysCs && !UseKeyBoard)
            {
                WinAPI.EnableWindow((System.IntPtr)Km_WmAceSetting.ErpHandle, true);
            }
            OperOrLoadingFlag = false;
        }


        /// <summary>
        /// 摄像头取值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnGetCameraIma_Click(object sender, EventArgs e)
        {
            // The button doubles as zero and photo, and only its current text tells the modes
            // apart. A photo needs camera mode and a target tile; a capture result of 0 loads the
            // cropped bytes into that tile.
            if(btnGetCameraIma.Visible && btnGetCameraIma.Text == (UseKeyBoard?"置零(P)":"置零"))//置零模式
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
            byte[] savedata;

            int result;

            result = Aijob.GetBitmap_Cut(out savedata);
            LoggerAI.LogDetail("结束拍照 结果码" + result.ToString());

            if (result == 0)
            {
                try
                {
                    uo_camara.SetImage(savedata);//加载画面
                }
                catch (Exception err)
                {
                    LoggerAI.LogError("btnGetCameraIma_Click 加载秤盘图片异常 异常原因:" + err.Message);
                }
            }
            else
            {
                LoggerAI.LogError("btnGetCameraIma_Click 获取拍照图片失败:" + result);
            }
        }

        private void SaveCameraImage()
        {
            if (uo_camara == null)
            {
                LoggerAI.LogError("SaveCameraImage 配图控件丢失。");
            }
            else
            {
                // The tile reports either a file path or "Stream". "Stream" means the picture is
                // held in memory and saved from GetImage; a file is copied, overwriting, and the
                // temporary copy deleted. Camera mode is left at the end on every path, including
                // failures.
                string path = uo_camara.GetImagePathByTag();

                if (string.IsNullOrEmpty(path))
                {
                    LoggerAI.LogError("SaveCameraImage 配图结果路径丢失");
                }
                else if (path != "Stream" && !File.Exists(path))
                {
                    LoggerAI.LogError("SaveCameraImage 配图结果路径不存在:" + path);
                }
                else
                {
                    //获得物品ID
                    LocalItemInfo item = uo_camara.GetItemInfo();

                    if (item == null)
                    {
                        LoggerAI.LogError("SaveCameraImage 控件绑定的商品丢失");
                    }
                    else
                    {
                        ItemImaPath imginfo = Km_WmAceSetting.ERPItemsPath.Find(x => { return x.Itemno == item.ItemNo; });
                        if (imginfo == null)
                        {
                            LoggerAI.LogError("SaveCameraImage 配图映射丢失数据:" + item.ItemNo);
                        }
                        else
                        {
                            //保存图片
                            var savepath = Path.Combine(COMMONCONST.Path_CUSTOMDIR, (item.ItemNo.Trim() + ".jpg"));
                            if (!Directory.Exists(COMMONCONST.Path_CUSTOMDIR))
                                Directory.CreateDirectory(COMMONCONST.Path_CUSTOMDIR);
                            if (path == "Stream")
                            {
                                //先删再写
                                FileHelper.DeleteFile(savepath);
                                uo_camara.GetImage().Save(savepath);
                            }
                            else
                            {
                                File.Copy(path, savepath, true);
                                //删除临时图片
                                FileHelper.DeleteFile(path);
                            }
                            //显示图片 记录信息
                            imginfo.MatchMode = 1;
                            imginfo.ImaPath = "自定义商品图片\\" + item.ItemNo.Trim() + ".jpg";

                            DataManager.UpdateImagePath();

                            LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");

                            Km_WmAceSetting.ERPItems.Find(x => { return x.ItemNo == item.ItemNo; }).ImaPath = imginfo.ImaPath;
                        }
                    }
                }
            }
            SetUICamera(false);
        }

        private void ExitCameraMode()
        {
            // The tile is reset with an empty path before leaving camera mode, so the unsaved
            // photo is not kept on it.
            if (uo_camara == null)
            {
                LoggerAI.LogError("ExitCameraMode 配图控件丢失");
            }
            else
            {
                uo_camara.SetImage("");
            }
            SetUICamera(false);
        }

        /// <summary>
        /// UI切换
        /// </summary>
        /// <param name="modeflag"></param>
        /// <param name="ui"></param>
        private void SetUICamera(bool modeflag, Control ui = null)
        {
            // Entering hides every other tile and the hint, turns the first button into the photo
            // button and records the target tile. Leaving shows tiles that report IsNeedShow and
            // restores the zero rule and texts from SetUI. CameraMode changes only after the
            // controls, then Update repaints.
            Invalidate();
            if (modeflag)
            {
                //Controls
                foreach (Control item in pItems.Controls)
                {
                    if (item is Inf_BaseUcItemOper && item != ui)
                    {
                        item.Visible = false;
                    }
                }

                txtInfo.Visible = false;
                btnGetCameraIma.Visible = true;
                if (UseKeyBoard)
                {
                    btnGetCameraIma.Text = "拍照(P)";
                    btnHandMatch.Text = "退出编辑(N)";
                    btnRematch.Text = "保存配图(Y)";
                }
                else
                {
                    btnGetCameraIma.Text = "拍照";
                    btnHandMatch.Text = "退出编辑";
                    btnRematch.Text = "保存配图";
                }
                uo_camara = ui as Inf_BaseUcItemOper;
            }
            else
            {
                //Controls
                foreach (Control item in pItems.Controls)
                {
                    if (item is Inf_BaseUcItemOper &&
                        (item as Inf_BaseUcItemOper).IsNeedShow())
                    {
                        item.Visible = true;
                    }
                }

                txtInfo.Visible = true;
                if (Km_WmAceSetting.SysCs && Km_WmAceSetting.ShowZeroBtn)
                {
                    if (UseKeyBoard)
                    {
                        btnGetCameraIma.Text = "置零(P)";
                    }
                    else
                    {
                        btnGetCameraIma.Text = "置零";
                    }

                    btnGetCameraIma.Visible = true;
                }
                else
                {
                    btnGetCameraIma.Visible = false;
                }
                if (UseKeyBoard)
                {
                    btnHandMatch.Text = "人工识别(N)";
                    btnRematch.Text = "重新识别(Y)";
                }
                else
                {
                    btnHandMatch.Text = "人工识别";
                    btnRematch.Text = "重新识别";
                }
                uo_camara = null;
            }

            CameraMode = modeflag;
            Update();
        }

        private void SetNoImage(Control ui)
        {

            // No-picture path: the mapping gets an empty path with MatchMode 2, the item and tile
            // are cleared, and the change is persisted and copied into the ERP item list like the
            // other picture actions.
            var uic = ui as Inf_BaseUcItemOper;
            LocalItemInfo item = uic.GetItemInfo();
            if (item == null)
            {
                LoggerAI.LogError("SetNoImage 控件绑定商品数据丢失");
                return;
            }
            var imginfo = Km_WmAceSetting.ERPItemsPath.Find(x => { return x.Itemno == item.ItemNo; });
            if (imginfo == null)
            {
                LoggerAI.LogError("SetNoImage 配图映射丢失数据:" + item.ItemNo);
                return;
            }
            imginfo.ImaPath = "";
            imginfo.MatchMode = 2;
            item.ImaPath = "";
            uic.SetImage("");//显示图片 记录信息
            DataManager.UpdateImagePath();
            LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");
            Km_WmAceSetting.ERPItems.Find(x => { return x.ItemNo == item.ItemNo; }).ImaPath = imginfo.ImaPath;
        }
        #endregion

        private void Ui_UcItemClicked(LocalItemInfo item)
        {
            // With printing on, price editing, or quantity editing for an item of type 1, opens
            // the edit panel in row 4 and returns without hiding. UcEdit_UcEditClick finishes from
            // there.
            if (ucPrint.Checked)
            {
                if (ucPrice.Checked || (ucQnty.Checked && item.ItemType == 1))//修改价格 计件修改数量 
                {
                    pItems.RowStyles[0] = new RowStyle(SizeType.Percent, 0);
                    pItems.RowStyles[1] = new RowStyle(SizeType.Percent, 0);
                    pItems.RowStyles[2] = new RowStyle(SizeType.Percent, 0);
                    pItems.RowStyles[3] = new RowStyle(SizeType.Percent, 0);
                    pItems.RowStyles[4] = new RowStyle(SizeType.Percent, 100);
                    ucEdit.LoadInfo(item, ucPrice.Checked, ucQnty.Checked);
                    return;
                }
            }

            // Feedback, and reopening the print tool, run in a background task, while the
            // selection is written into `_rsp` and the window hides at once on the UI thread.
            Task.Factory.StartNew(() =>
            {
                FeedBack(item);
                if (ucPrint.Checked)
                {
                    BarPrintJob.OpenTool(false);
                }
            });
            _rsp.OperRet = 2;
            _rsp.ProductCode = item.ItemNo;
            _rsp.ItemBarCode = item.ItemSubno;
            _rsp.ProductSpeech = Aijob.GetItemSpeech(item);
            HideMatch();
        }

        /// <summary>
        /// 识别结果反馈
        /// </summary>
        /// <param name="item"></param>
        void FeedBack(LocalItemInfo item)
        {
            // Sends the chosen item together with the current response, including its MatchingId,
            // back to the AI job; a non-zero result is logged with the job's text for that code.
            LoggerAI.LogDetail("FeedBack Begin ProductCode " + item.ItemNo + " SessionId " + _rsp.MatchingId + "  Name " + item.ItemName);
            var _rt = Aijob.FeedBack(item, _rsp);
            LoggerAI.LogDetail("FeedBack End ReturnCode " + _rt.ToString());
            if (_rt != 0)
            {
                LoggerAI.LogError(String.Format("识别结果反馈失败，返回码:{0} \n{1}", _rt, Aijob.ConvertMsgByCode(_rt)));
            }
        }

        /// <summary>
        /// 置零
        /// </summary>
        private void SetWeightZero()
        {
            try
            {
                // Sends the zero command only when the scale object exists; otherwise it just
                // logs.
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

        /// <summary>
        /// 打印价格标签勾选变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UcPrint_CheckedChangeEvent(object sender, EventArgs e)
        {
            // Stores the flag for the print job. When checked, both sub-boxes are shown unchecked:
            // quantity is enabled only with PriceGrant "1", and price only with PriceGrant "1" and
            // BarType "0". Unchecking hides and clears both.
            BarPrintJob.PrintFlag = ucPrint.Checked;
            if (ucPrint.Checked)
            {
                ucPrice.Visible = true;
                ucPrice.Checked = false;
                ucQnty.Visible = true;
                ucQnty.Checked = false;
                if (BarPrintJob.PriceGrant == "1")
                {
                    if (BarPrintJob.BarType == "0")
                    {
                        ucPrice.Enabled = true;
                    }
                    else
                    {
                        ucPrice.Enabled = false;
                    }
                    ucQnty.Enabled = true;
                }
                else
                {
                    ucPrice.Enabled = false;
                    ucQnty.Enabled = false;
                }
                BarPrintJob.OpenTool(false);
                return;
            }
            ucPrice.Visible = false;
            ucPrice.Checked = false;
            ucQnty.Visible = false;
            ucQnty.Checked = false;
        }

        /// <summary>
        /// 编辑价格/数量完成
        /// </summary>
        /// <param name="info"></param>
        /// <param name="item"></param>
        private void UcEdit_UcEditClick(OperInfo info, LocalItemInfo item)
        {
            // Puts back the tile rows saved in ShowMode. OperType "1" creates the label and sends
            // the returned barcode as both ProductCode and ItemBarCode, so HideMatch types it
            // whether or not it contains letters. Any other OperType just returns to the tiles.
            pItems.RowStyles[0] = new RowStyle(SizeType.Percent, 0);
            if (ShowMode == 0)
            {
                pItems.RowStyles[1] = new RowStyle(SizeType.Percent, 100);
                pItems.RowStyles[2] = new RowStyle(SizeType.Percent, 0);
                pItems.RowStyles[3] = new RowStyle(SizeType.Percent, 0);
            }
            else
            {
                pItems.RowStyles[1] = new RowStyle(SizeType.Percent, 0);
                pItems.RowStyles[2] = new RowStyle(SizeType.Percent, 50);
                pItems.RowStyles[3] = new RowStyle(SizeType.Percent, 50);
            }
            pItems.RowStyles[4] = new RowStyle(SizeType.Percent, 0);

            if (info.OperType == "1")
            {
                string barCode = BarPrintJob.CreatePrint(info, item);
                Task.Factory.StartNew(() =>
                {
                    FeedBack(item);
                });
                _rsp.OperRet = 2;
                _rsp.ProductCode = barCode;
                _rsp.ItemBarCode = barCode;
                _rsp.ProductSpeech = Aijob.GetItemSpeech(item);
                HideMatch();
            }
        }
    }
}
