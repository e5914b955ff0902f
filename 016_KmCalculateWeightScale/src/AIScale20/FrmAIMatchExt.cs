/*
 * Runs the AI recognition dialog of a weighing scale. On load, a background thread asks the AI job
 * for matches, maps each returned product code to a local ERP item and shows up to four large or
 * eight small item tiles; the caller reads the shared _rsp once the form closes. _rsp.OperRet
 * records how the dialog ended: 2 for a chosen item, 1 for manual recognition, 3 when the stable
 * weight drops below the trigger, and 0 when another ERP popup is found on closing. A 200 ms timer
 * watches the scale and a scan-code buffer, while WndProc reads raw keyboard input to sort devices
 * into scanners and ordinary keyboards, so digits from a scanner never pick an item. A context
 * menu on each tile edits its picture, and picture edit mode gives the three bottom buttons new
 * jobs until the picture is saved or the mode is left.
 */
using Km_CalculateWeightScale.Common;
using Km_CalculateWeightScale.ScaleBase;
using Km_CalculateWeightScale.ScaleBase.AceCommon;
using Km_CalculateWeightScale.ScaleBase.AceEntity.AI;
using Lib_Common.FormCommon;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Km_CalculateWeightScale.AIScale20.AIFactory;
using Km_CalculateWeightScale.AIScale20.CodeScanGun;

namespace Km_CalculateWeightScale.AIScale20
{
    public partial class FrmAIMatchExt : FrmNoneBorder_a//Form
    {
        /// <summary>
        /// Result shared with the caller and with every handler here. Each match replaces it whole;
        /// OperRet, ProductCode, ScanCode and ChildWnd are then set on it before the dialog closes.
        /// </summary>
        public Km_MatchRsp _rsp = new Km_MatchRsp();

        /// <summary>
        /// Holds the scanner and ordinary-keyboard device name lists that ProcessMessageKeyBoard
        /// fills and that KeyEventProcess and tc_Tick consult.
        /// </summary>
        private DeviceCollect Devices = Km_WmAceSetting.Devices;
        private Dictionary<string, DateTime> dic = new Dictionary<string, DateTime>();

        /// <summary>
        /// True while a match or a picture file dialog is in progress; while it is set, tc_Tick
        /// neither auto-closes the form nor refreshes money.
        /// </summary>
        private bool isload = false;
        /// <summary>
        /// True while one tile is in picture edit mode; it changes what the three bottom buttons do
        /// and stops the timer's auto-close and money refresh.
        /// </summary>
        private bool CameraMode = false;
        /// <summary>
        /// Digits collected from raw keystrokes until Enter turns them into _rsp.ScanCode.
        /// </summary>
        private StringBuilder ScanInput = new StringBuilder();
        /// <summary>
        /// Set only by SetUICamera(true) and cleared by SetUICamera(false).
        /// </summary>
        private Inf_BaseUcItemOper uo_camara = null;            //操作拍照配图项
        private IAiJob Aijob;
        /// <summary>
        /// Device whose first keystroke is waiting to be classified, or null when nothing is
        /// pending. Its InputTime1 is a string stamp that is read back through GetDateTime.
        /// </summary>
        private DeviceVerify verify;
        /// <summary>
        /// Creates the AI job before the Load handler is attached, so FrmAIMatch_Load can use Aijob
        /// at once.
        /// </summary>
        public FrmAIMatchExt()
        {

            InitializeComponent();
            Aijob = AIScaleFactory.GetAiJob();
            FormVersion = "2.1.0.20241230";
            // Only the 更新配图 menu item is hidden when the AI job's UI info turns images off; the
            // other three items stay.
            if (!Aijob.GetUIInfo().ImageVisible)
            {
                tsGetImage.Visible = false;
            }
            // The zero button shows only when both SysCs and ShowZeroBtn hold; SetUICamera(false)
            // applies the same rule again.
            if (!Km_WmAceSetting.SysCs || !Km_WmAceSetting.ShowZeroBtn)
            {
                btnGetCameraIma.Visible = false;
            }
            // These buttons are made non-selectable, so clicking them leaves focus where it was;
            // key handling relies on KeyPreview rather than on a focused button.
            SetButtonNoFocus(btnRematch);
            SetButtonNoFocus(btnHandMatch);
            SetButtonNoFocus(btnGetCameraIma);
            Load += FrmAIMatch_Load;
            KeyDown += FrmAIMatch_KeyDown;
            FormClosing += FrmAIMatch_FormClosing;
            Shown += FrmAIMatch_Shown;
        }

        #region 识别逻辑相关

        private void FrmAIMatch_Load(object sender, EventArgs e)
        {
            // A fresh _rsp at load clears any earlier OperRet or ScanCode. The waiting message is
            // shown before the match starts, so the form can paint while MatchingItem_OnOpen
            // blocks on its own thread.
            _rsp = new Km_MatchRsp();
            ShowMsg("正在识别");
            Thread _th = new Thread(MatchingItem_OnOpen);
            // A background thread does not keep the process alive if the dialog closes mid-match.
            _th.IsBackground = true;
            _th.Start();
            SetWorkBar();
        }

        private void FrmAIMatch_Shown(object sender, EventArgs e)
        {
            // Logs the time since dtBeginMatch, then registers the window for raw keyboard input
            // so WndProc receives it, and only then starts the timer.
            LoggerAI.LogDetail($"识别窗口已装载{(DateTime.Now - Km_WmAceSetting.dtBeginMatch).TotalMilliseconds.ToString()}ms");
            //注册本窗体 控制相关特性
            WinAPI_KeyboardAndMouseInput.RegDevice(this.Handle);
            // Focus goes to the tiny btnNULL, which has no Click handler in the designer, so no
            // working button sits under the keyboard focus.
            this.btnNULL.Focus();
            tc.Start();
        }

        private void FrmAIMatch_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs only under SysCs. It checks whether the ERP window at ErpHandle has an enabled
            // popup other than this form. If so, the result becomes OperRet 0 with ChildWnd set
            // and ScanCode cleared, replacing whatever choice was made. Errors are logged and
            // never cancel the close.
            try
            {
                if (!Km_WmAceSetting.SysCs)
                    return;
                // This form is disabled during the query, so GW_ENABLEDPOPUP does not report it as
                // the ERP window's enabled popup; it is enabled again right after.
                WinAPI.EnableWindow(this.Handle, false);
                int _erpHwnd = Km_WmAceSetting.ErpHandle;
                IntPtr _childHwnd = WinAPI.GetWindow((IntPtr)_erpHwnd, (UInt32)WinAPI.GetWindowConst.GW_ENABLEDPOPUP);
                WinAPI.EnableWindow(this.Handle, true);
                LoggerAI.LogDetail("关闭识别窗口");
                // Zero means no enabled popup. A handle equal to this form's own leaves _rsp
                // untouched.
                if (_childHwnd != (IntPtr)0)
                {
                    if (_childHwnd == this.Handle)
                    {
                        LoggerAI.LogDetail("未检测到自身以外子窗体");
                    }
                    else
                    {
                        LoggerAI.LogDetail($"收银台句柄:{_erpHwnd} 检测到子窗体弹出:{_childHwnd}");
                        _rsp.ChildWnd = _childHwnd;
                        _rsp.OperRet = 0;
                        _rsp.ScanCode = "";
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("FrmAIMatch_FormClosing Ex:" + ex.Message);
            }
        }

        /// <summary>
        /// 额外任务栏设置
        /// </summary>
        private void SetWorkBar()
        {
            // Runs only under SysCs. It hides the Windows taskbar and start button unless the
            // scale parameter IsKeepTaskBar is "1"; for the YD ERP type it hides them in every
            // case.
            if (Km_WmAceSetting.SysCs)
            {
                try
                {
                    //YD库初始化需要先屏蔽任务栏
                    if (((Km_ScaleCommon.km_scalefun?.ScaleParm?.IsKeepTaskBar) != "1") || Km_WmAceSetting.ErpFlag == ERPTYPE.YD)
                    {
                        var _taskBarHwnd = WinAPI.FindWindowA("Shell_TrayWnd", string.Empty);
                        var _taskStartHwnd = WinAPI.FindWindowEx(IntPtr.Zero, IntPtr.Zero, "Button", null);
                        // ShowWindow with 0 hides the window; nothing in this form shows them
                        // again.
                        WinAPI.ShowWindow(_taskBarHwnd, 0);
                        WinAPI.ShowWindow(_taskStartHwnd, 0);

                    }
                }
                catch (Exception ex)
                {
                    LoggerAI.LogError("任务栏设置异常:" + ex.Message);
                }
            }
        }
        private void MatchingItem_OnOpen()
        {
            // Runs on the background thread started by Load. It waits at most 10 × 500 ms = 5 s
            // for ERPItems to fill, sleeps MatchDelay ms when that is positive, then calls
            // MachingItem every 500 ms for as long as it returns -1, showing each interim RetMsg.
            // If the form is disposed while ShowMsg or LoadRsp invokes onto it, the
            // ObjectDisposedException ends the thread quietly.
            try
            {
                this.isload = true;
                Km_MatchRsp _ret = new Km_MatchRsp();
                int _waitTime = 0;
                // If ERPItems is still empty after the tenth wait, the loop gives up and matching
                // goes ahead anyway. LoadRsp then reports that the item library is not loaded when
                // no code can be mapped.
                while (Km_WmAceSetting.ERPItems.Count == 0 && _waitTime < 10)
                {
                    _waitTime++;
                    ShowMsg("生鲜商品库数据正在加载，请稍候...");
                    Thread.Sleep(500);
                }
                if (Km_WmAceSetting.MatchDelay > 0)
                {
                    Thread.Sleep(Km_WmAceSetting.MatchDelay);
                }
                // Only -1 repeats the call; any other value ends the loop, and _ret is loaded
                // whatever its RetCode.
                int _matchResult = Aijob.MachingItem(ref _ret);
                //每隔500毫秒尝试一次匹配
                while (_matchResult == -1)
                {
                    ShowMsg(_ret.RetMsg);
                    Thread.Sleep(500);
                    _matchResult = Aijob.MachingItem(ref _ret);
                }
                _rsp = _ret;
                LoadRsp(_rsp);
            }
            catch (ObjectDisposedException)
            {
                LoggerAI.LogDetail("特殊标记 1");
                this.isload = false;
                return;
            }
        }

        private void MatchingItem()
        {
            // Synchronous re-match on the UI thread, run from btnRematch_Click or the Y key.
            // Update forces the 正在识别 message to paint before MachingItem blocks, and a single call
            // is made with no retry on -1.
            try
            {
                this.isload = true;
                this.ShowMsg("正在识别");
                this.Update();
                Km_MatchRsp _ret = new Km_MatchRsp();
                Aijob.MachingItem(ref _ret);
                _rsp = _ret;
                LoggerAI.LogDetail("MatchingItem SessionId Save " + _rsp.MatchingId);
                LoadRsp(_rsp);
            }
            catch (Exception)
            {
                LoggerAI.LogDetail("特殊标记 2");
                this.isload = false;
            }
        }

        public void LoadRsp(Km_MatchRsp rsp)
        {
            List<LocalItemInfo> _Items;
            // Turns a response into the display. RetCode 0 with data maps each Km_MatchDetail to
            // an ERP item, by numeric BAR when MATCHBAR is 1 and by ItemNo otherwise; codes with
            // no local item are logged and skipped. The method may run on either thread, so tile
            // filling goes through Invoke, and isload is cleared at the end on every path.
            try
            {
                if (rsp.RetCode == 0)
                {
                    if (rsp.Data.Count == 0)
                    {
                        ShowMsg("本次识别无结果，请选择[人工识别]后在销售界面选择商品");
                    }
                    else
                    {
                        _Items = new List<LocalItemInfo>();
                        int index = 1;
                        foreach (var _d in rsp.Data)
                        {
                            LocalItemInfo _item = null;
                            if (Km_WmAceSetting.MATCHBAR == 1)
                            {
                                // A ProductCode that does not parse leaves bar at 0, and items
                                // with BAR 0 are excluded, so such a code never matches anything.
                                int bar = 0;
                                int.TryParse(_d.ProductCode, out bar);
                                _item = Km_WmAceSetting.ERPItems.Find(delegate (LocalItemInfo x) { return x.BAR != 0 && x.BAR == bar; });
                            }
                            else
                            {
                                _item = Km_WmAceSetting.ERPItems.Find(delegate (LocalItemInfo x) { return x.ItemNo == _d.ProductCode; });
                            }

                            if (_item == null)
                            {
                                LoggerAI.LogError($"商品识别返回结果{_d.ProductCode}没有找到匹配的商品项");
                                continue;
                            }

                            _Items.Add(_item);
                            // Only matched details get tempindex 1, 2, 3… in order, and this is
                            // the number the digit and F keys later look up. Example: codes A, B,
                            // C where B has no local item give A tempindex 1 and C tempindex 2, so
                            // key 2 selects C.
                            _d.tempindex = index;
                            index++;
                        }

                        // Nothing mapped: the message depends on whether the ERP library itself
                        // was empty.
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
                        else if (_Items.Count < 5)
                        {
                            if (this.InvokeRequired)
                            {
                                this.Invoke((ThreadStart)delegate ()
                                {
                                    LoadForBigMode(_Items);
                                });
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
                                this.Invoke((ThreadStart)delegate ()
                                {
                                    LoadForSmallMode(_Items);
                                });
                            }
                            else
                            {
                                LoadForSmallMode(_Items);
                            }

                        }
                    }
                }
                else
                {
                    // Codes 9000, 9004 and 9005 show RetMsg alone; any other non-zero code shows
                    // the code together with RetMsg.
                    if (rsp.RetCode == 9000 || rsp.RetCode == 9004 || rsp.RetCode == 9005)
                    {
                        ShowMsg(rsp.RetMsg);
                    }
                    else
                    {
                        ShowMsg(String.Format("识别发生错误：返回码{0} \n{1}", rsp.RetCode, rsp.RetMsg));
                    }

                }
            }
            catch (InvalidOperationException ioex)
            {
                // Logged as a detail rather than an error, since Invoke on a form whose handle is
                // gone raises this exception type.
                LoggerAI.LogDetail("加载失效:" + ioex.Message);
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("加载异常:" + ex.Message);
            }

            LoggerAI.LogDetail($"识别结果加载结束 总耗时:{(DateTime.Now - Km_WmAceSetting.dtBeginMatch).TotalMilliseconds.ToString()}ms");
            this.isload = false;
        }

        private void LoadForBigMode(List<LocalItemInfo> _Items)
        {
            // Fills ucB1–ucB4 in order and numbers them 1–4; unused tiles are loaded with null and
            // hidden. Example: 3 items show ucB1–ucB3 and hide ucB4.
            for (int i = 0; i < 4; i++)
            {
                Uc_Item20 _uc = GetItemControlB(i);
                if (i < _Items.Count)
                {
                    _uc.LoadItemInfo(_Items[i], i + 1);
                    _uc.Visible = true;
                }
                else
                {
                    _uc.LoadItemInfo(null, i + 1);
                    _uc.Visible = false;
                }
            }
            // Row 1 takes the whole height, which collapses the message row and both small-tile
            // rows.
            pItems.RowStyles[0] = new RowStyle(SizeType.Percent, 0f);
            pItems.RowStyles[1] = new RowStyle(SizeType.Percent, 100f);//主商品输出行
            pItems.RowStyles[2] = new RowStyle(SizeType.Percent, 0f);
            pItems.RowStyles[3] = new RowStyle(SizeType.Percent, 0f);
        }


        private Uc_Item20 GetItemControlB(int i)
        {
            // Maps slot 0–3 to ucB1–ucB4; any other index returns null.
            Uc_Item20 _ret = null;
            switch (i)
            {
                case 0: _ret = this.ucB1; break;
                case 1: _ret = this.ucB2; break;
                case 2: _ret = this.ucB3; break;
                case 3: _ret = this.ucB4; break;
            }
            return _ret;
        }

        private void LoadForSmallMode(List<LocalItemInfo> _Items)
        {
            // Works like LoadForBigMode but for ucS1–ucS8, numbered 1–8.
            for (int i = 0; i < 8; i++)
            {
                Uc_Item20_Ext _uc = GetItemControlS(i);
                if (i < _Items.Count)
                {
                    _uc.LoadItemInfo(_Items[i], i + 1);
                    _uc.Visible = true;
                }
                else
                {
                    _uc.LoadItemInfo(null, i + 1);
                    _uc.Visible = false;
                }
            }
            // Rows 2 and 3 split the height 50/50, so the eight small tiles form two rows of four.
            pItems.RowStyles[0] = new RowStyle(SizeType.Percent, 0f);
            pItems.RowStyles[1] = new RowStyle(SizeType.Percent, 0f);
            pItems.RowStyles[2] = new RowStyle(SizeType.Percent, 50f);
            pItems.RowStyles[3] = new RowStyle(SizeType.Percent, 50f);
        }

        private Uc_Item20_Ext GetItemControlS(int i)
        {
            // Maps slot 0–7 to ucS1–ucS8; any other index returns null.
            Uc_Item20_Ext _ret = null;
            switch (i)
            {
                case 0: _ret = this.ucS1; break;
                case 1: _ret = this.ucS2; break;
                case 2: _ret = this.ucS3; break;
                case 3: _ret = this.ucS4; break;
                case 4: _ret = this.ucS5; break;
                case 5: _ret = this.ucS6; break;
                case 6: _ret = this.ucS7; break;
                case 7: _ret = this.ucS8; break;
            }
            return _ret;
        }

        /// <summary>
        /// 用户点击了某项商品 进行识别结果反馈
        /// </summary>
        /// <param name="item"></param>
        private void Ui_UcItemClicked(LocalItemInfo item)
        {
            // Feedback runs on a pool task, so the dialog closes without waiting for the AI job;
            // its result is only logged.
            Task.Factory.StartNew(() =>
            {
                FeedBack(item);
            }); //点击识别结果后进行反馈
            // OperRet 2 with the item's number, sub-number and speech text is what the caller
            // reads. Setting DialogResult closes the form when it was opened with ShowDialog.
            _rsp.OperRet = 2;
            _rsp.ProductCode = item.ItemNo;
            _rsp.ItemBarCode = item.ItemSubno;
            _rsp.ProductSpeech = Aijob.GetItemSpeech(item);
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 反馈结果
        /// </summary>
        /// <param name="item"></param>
        private void FeedBack(LocalItemInfo item)
        {
            // Sends the chosen item together with the current _rsp to the AI job. A non-zero
            // return is logged with its converted message and otherwise changes nothing.
            LoggerAI.LogDetail("FeedBack Begin ProductCode " + item.ItemNo + " SessionId " + _rsp.MatchingId + "  Name " + item.ItemName);
            int _feedback = Aijob.FeedBack(item, _rsp);
            LoggerAI.LogDetail("FeedBack End ReturnCode " + _feedback.ToString());
            if (_feedback != 0)
            {
                LoggerAI.LogError($"识别结果反馈失败，返回码:{_feedback} \n{Aijob.ConvertMsgByCode(_feedback)}");


            }
        }

        /// <summary>
        /// 手工识别按钮点击：退出识别过程 准备进入人工销售模式
        /// </summary>
        private void btnHandMatch_Click(object sender, EventArgs e)
        {
            // In edit mode this button reads 退出编辑(N) and leaves edit mode without saving.
            if (CameraMode)//如果是拍照配图模式 则切换按钮的功能为退出拍照配图模式
            {
                ExitCameraMode();
                return;
            }
            // OperRet 1 marks the manual-recognition exit.
            _rsp.OperRet = 1;

            LoggerAI.LogDetail("btnHandMatch_Click SessionId  " + _rsp.MatchingId);
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 重新识别按钮点击 读取快拍图片进行重新识别
        /// </summary>
        private void btnRematch_Click(object sender, EventArgs e)
        {
            // In picture edit mode this button reads 保存配图 and saves the captured picture instead.
            if (CameraMode)
            {
                SaveCameraImage();
                return;
            }
            // The button is disabled during the synchronous re-match so it cannot start a second
            // one. dtBeginMatch is reset so the timing log in LoadRsp measures this match.
            btnRematch.Enabled = false;
            Km_WmAceSetting.dtBeginMatch = DateTime.Now;
            MatchingItem();
            btnRematch.Enabled = true;
        }

        /// <summary>
        /// 消息反馈 没有任何结果时进行排错性
        /// </summary>
        /// <param name="info"></param>
        private void ShowMsg(string info)
        {
            // Can be called from any thread; off the UI thread it invokes onto txtMsg. Row 0, the
            // message label spanning all four columns, gets the whole height and the three tile
            // rows collapse, so a message always replaces any tiles.
            if (txtMsg.InvokeRequired)
            {
                txtMsg.Invoke((ThreadStart)delegate ()
                {
                    pItems.RowStyles[0] = new RowStyle(SizeType.Percent, 100f);
                    pItems.RowStyles[1] = new RowStyle(SizeType.Percent, 0f);
                    pItems.RowStyles[2] = new RowStyle(SizeType.Percent, 0f);
                    pItems.RowStyles[3] = new RowStyle(SizeType.Percent, 0f);
                    this.txtMsg.Text = info;
                    this.txtMsg.Visible = true;
                    this.pItems.Visible = true;

                });
            }
            else
            {
                pItems.RowStyles[0] = new RowStyle(SizeType.Percent, 100f);
                pItems.RowStyles[1] = new RowStyle(SizeType.Percent, 0f);
                pItems.RowStyles[2] = new RowStyle(SizeType.Percent, 0f);
                pItems.RowStyles[3] = new RowStyle(SizeType.Percent, 0f);
                this.txtMsg.Text = info;
                this.txtMsg.Visible = true;
                this.pItems.Visible = true;
            }
        }

        #endregion

        #region 按键事件行为

        /// <summary>
        /// 定时器触发逻辑，用于快捷键扫描枪的减计识别 及 快捷键的扫描枪重量条件下自动关闭识别窗口
        /// </summary>
        private void tc_Tick(object sender, EventArgs e)
        {
            // The timer is stopped at entry and restarted at the end, so a slow tick never
            // overlaps the next. A tick while the form is hidden returns without restarting, which
            // ends polling.
            tc.Stop();
            if (!this.Visible)
            {
                return;
            }
            //设备延时输入监听,判断扫描枪在高速输入且收到非扫描枪率非数字按键刷新设备状态->单线程中注册键盘鼠标事件
            if (verify != null)
            {
                var _lastInput = GetDateTime(verify.InputTime1);
                var _now = GetDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff"));
                var _jg = (_now - _lastInput).TotalMilliseconds;
                if (_jg > 100 && (!Devices.ScanGunDevice.Contains(verify.Name) && !Devices.OtherDevice.Contains(verify.Name)))
                {
                    string _number = ScanInput.ToString();
                    Devices.OtherDevice.Add(verify.Name);
                    verify = null;
                    ClearScanInput();
                    // Only a one-character buffer "1" to "8" is replayed; any other buffered text
                    // is dropped.
                    if (_number == "1")
                    {
                        this.KeyEventProcess(Keys.D1);
                    }
                    else if (_number == "2")
                    {
                        this.KeyEventProcess(Keys.D2);
                    }
                    else if (_number == "3")
                    {
                        this.KeyEventProcess(Keys.D3);
                    }
                    else if (_number == "4")
                    {
                        this.KeyEventProcess(Keys.D4);
                    }
                    else if (_number == "5")
                    {
                        this.KeyEventProcess(Keys.D5);
                    }
                    else if (_number == "6")
                    {
                        this.KeyEventProcess(Keys.D6);
                    }
                    else if (_number == "7")
                    {
                        this.KeyEventProcess(Keys.D7);
                    }
                    else if (_number == "8")
                    {
                        this.KeyEventProcess(Keys.D8);
                    }
                }
            }

            // A completed scan, digits followed by Enter, ends the dialog, and _rsp.ScanCode
            // carries the code to the caller.
            if (!String.IsNullOrEmpty(_rsp.ScanCode))
            {
                LoggerAI.LogDetail("扫码输入" + _rsp.ScanCode);
                this.Close();
            }
            // Weight is parsed on every tick; text that is not a number counts as an unstable
            // weight, so that tick neither auto-closes nor refreshes prices.
            double _Weight;
            bool _stable = double.TryParse(Km_ScaleCommon.km_scalefun?.ScaleParm?.Weight, out _Weight) && ConvertToBool(Km_ScaleCommon.km_scalefun?.ScaleParm?.Stable?.Trim());
            var _justTweight = Km_WmAceSetting.WeigthToMatch;
            // The threshold never goes below 0.01. A WeigthToMatch of 0 becomes 0.01, so a stable
            // 0.005 closes the dialog with OperRet 3, while a stable 0.02 does not.
            if (_justTweight < 0.01)
            {
                _justTweight = 0.01;
            }
            if (_Weight < _justTweight && _stable && !isload && !CameraMode)
            {
                LoggerAI.LogDetail($"稳重{_Weight} 关闭识别窗口");
                _rsp.OperRet = 3;
                this.Close();
            }
            // With ShowMoney on, each tile gets the current stable weight so it can refresh its
            // amount, but only when the response has data.
            if (Km_WmAceSetting.ShowMoney && _stable && !isload && (!CameraMode))
            {
                if (_rsp.Data?.Count > 0)
                {
                    //金额刷新模式为动态时 动态设置商品金额
                    foreach (Control ui in pItems.Controls)
                    {
                        // Only tiles implementing Inf_BaseUcItemOper are updated; the message
                        // label is skipped.
                        if (ui is Inf_BaseUcItemOper)
                        {
                            (ui as Inf_BaseUcItemOper).SetMoney(_Weight);
                        }
                    }
                }
            }
            tc.Start();
        }

        private bool ConvertToBool(string _str)
        {
            // Accepts true or false in any letter case, as bool.TryParse does, plus "1" as true.
            // Null, empty and any other text give false, so a Stable value of "0" or "yes" counts
            // as unstable.
            bool _rectv = false;
            if (String.IsNullOrEmpty(_str))
                return _rectv;
            if (!bool.TryParse(_str, out _rectv))
            {
                if (_str == "1")
                {
                    _rectv = true;
                }
                else
                {
                    _rectv = false;
                }
            }
            return _rectv;
        }

        /// <summary>
        /// 识别界面是按键监听 改用扫编码枪上屏后面被复用
        /// </summary>
        private void FrmAIMatch_KeyDown(object sender, KeyEventArgs e)
        {
            // Real key presses and the digits replayed by tc_Tick both end up in KeyEventProcess.
            KeyEventProcess(e.KeyCode);
        }

        /// <summary>
        /// 按键响应
        /// </summary>
        /// <param name="k"></param>
        private void KeyEventProcess(Keys k)
        {
            // Y, N and P act as the three buttons in whatever mode they are in. F1–F8 open the
            // picture menu on the tile whose item has that tempindex. Digits 1–8 select an item
            // directly, but only when the last raw input came from a device in OtherDevice. Any
            // exception is logged and swallowed.
            try
            {
                if (k == Keys.Escape)
                {
                    // Escape sets Cancel and still falls through the checks below; none of them
                    // match Escape, so nothing else happens.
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
                        //前8项功能快捷键的更新图片设置触发
                        if (k == Keys.F1 || k == Keys.F2 || k == Keys.F3 || k == Keys.F4 || k == Keys.F5 || k == Keys.F6 || k == Keys.F7 || k == Keys.F8)
                        {
                            int _keyIndex = 0;
                            if (k == Keys.F1)
                            {
                                _keyIndex = 1;
                            }
                            else if (k == Keys.F2)
                            {
                                _keyIndex = 2;
                            }
                            else if (k == Keys.F3)
                            {
                                _keyIndex = 3;
                            }
                            else if (k == Keys.F4)
                            {
                                _keyIndex = 4;
                            }
                            else if (k == Keys.F5)
                            {
                                _keyIndex = 5;
                            }
                            else if (k == Keys.F6)
                            {
                                _keyIndex = 6;
                            }
                            else if (k == Keys.F7)
                            {
                                _keyIndex = 7;
                            }
                            else if (k == Keys.F8)
                            {
                                _keyIndex = 8;
                            }
                            // The tile is found by comparing its bound item with the detail's code
                            // the same way LoadRsp matched it: BAR when MATCHBAR is 1, ItemNo
                            // otherwise.
                            var _d = _rsp.Data.Find((Km_MatchDetail x) => { return x.tempindex == _keyIndex; });
                            if (_d != null)
                            {
                                Control _ctl = null;
                                foreach (Control c in pItems.Controls)
                                {
                                    LocalItemInfo _item = null;
                                    if (c is Inf_BaseUcItemOper)
                                    {
                                        _item = (c as Inf_BaseUcItemOper).GetItemInfo();
                                    }
                                    if (_item != null)
                                    {
                                        if(Km_WmAceSetting.MATCHBAR==1)
                                        {
                                            int bar = 0;
                                            int.TryParse(_d.ProductCode, out bar);
                                            if (_item.BAR != 0 && _item.BAR == bar)
                                            {
                                                _ctl = c;
                                                break;
                                            }
                                            continue;
                                        }
                                        if (_item.ItemNo == _d.ProductCode)
                                        {
                                            _ctl = c;
                                            break;
                                        }
                                    }
                                }
                                if (_ctl == null)
                                {
                                    LoggerAI.LogDetail("FrmAIMatch_KeyDown 没有匹配的控件 :" + _d.ProductCode);
                                    return;
                                }
                                // The menu opens at the tile's top-left corner;
                                // m_Image_ItemClicked then reads the tile back from SourceControl.
                                m_Image.Show(_ctl, new Point(0, 0));
                            }
                            else
                            {
                                LoggerAI.LogDetail("FrmAIMatch_KeyDown 配图按键无匹配项");
                            }
                        }

                        // An F key leaves retkey at 0, so the selection block below is skipped
                        // after the menu opens.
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
                            // Digits from a scanner or an unclassified device stop here. A
                            // scanner's digits go to ScanInput instead, and an unclassified first
                            // digit is replayed by tc_Tick once the device is classified.
                            if (!Devices.OtherDevice.Contains(Devices.LastInputDevice))
                            {
                                return;
                            }
                            // The detail is mapped back to an ERP item with the same BAR or ItemNo
                            // rule LoadRsp used.
                            var _d = _rsp.Data.Find((Km_MatchDetail x) => { return x.tempindex == retkey; });
                            if (_d != null)
                            {
                                LocalItemInfo ButtonItem = null; 
                                if (Km_WmAceSetting.MATCHBAR == 1)
                                {
                                    int bar = 0;
                                    int.TryParse(_d.ProductCode, out bar);
                                    ButtonItem = Km_WmAceSetting.ERPItems.Find(delegate (LocalItemInfo x) { return x.BAR != 0 && x.BAR == bar; });
                                }
                                else
                                {
                                    ButtonItem = Km_WmAceSetting.ERPItems.Find(delegate (LocalItemInfo x) { return x.ItemNo == _d.ProductCode; });
                                }
                               
                                if (ButtonItem != null)
                                {
                                    // Unlike a tile click, feedback here runs synchronously before
                                    // the dialog closes.
                                    LoggerAI.LogDetail("Key FeedBack Begin ProductCode " + ButtonItem.ItemNo + " SessionId " + _rsp.MatchingId + "  Name " + ButtonItem.ItemName);
                                    int _feedback =Aijob.FeedBack(ButtonItem, _rsp);
                                    LoggerAI.LogDetail("Key FeedBack End ReturnCode " + _feedback.ToString());
                                    if (_feedback != 0)
                                    {
                                        LoggerAI.LogError($"识别结果反馈失败，返回码:{_feedback} \n{Aijob.ConvertMsgByCode(_feedback)}");
                                    }
                                    _rsp.OperRet = 2;
                                    _rsp.ProductCode = ButtonItem.ItemNo;
                                    _rsp.ProductSpeech = Aijob.GetItemSpeech(ButtonItem);
                                    this.DialogResult = DialogResult.OK;
                                }
                                else
                                {
                                    LoggerAI.LogError("按键选择商品:" + _d.ProductCode + "无匹配商品");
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
            catch (Exception e)
            {
                LoggerAI.LogError("KeyEventProcess Error:" + e.Message);
            }
        }
        /// <summary>
        /// 编辑商品信息菜单项目触发操作
        /// </summary>
        private void m_Image_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Dispatches the four picture edits for the tile the menu belongs to.
            if (sender == null || e == null)
            {
                LoggerAI.LogError("m_Image_ItemClicked 事件源异常");
                return;
            }
            var _menu = (ContextMenuStrip)sender;
            // SourceControl is the tile the menu was opened on, whether by right-click or by an F
            // key.
            Control ui = _menu.SourceControl;
            if (ui == null)
            {
                LoggerAI.LogError("m_Image_ItemClicked 无法获取触发控件");
                return;
            }
            // All four edits are refused while IsShowImage is 0.
            if (Km_WmAceSetting.IsShowImage == 0)
            {
                MessageBox.Show("请先在[慧眼AI设置]中勾选[显示图片]后再进行图片编辑操作！");
                return;
            }
            if (e.ClickedItem == tsGetImage)
            {
                ReGetImage(ui);
                return;
            }
            if (e.ClickedItem == tsSelectImage)
            {
                // The file dialog is reached through a new thread that invokes back onto the
                // tile's thread. SelectImage therefore runs on the UI thread, after this click
                // handler has returned and the menu has closed.
                Thread t = new Thread(delegate ()
                {
                    if (ui.InvokeRequired)
                    {
                        ui.Invoke((ThreadStart)delegate ()
                        {
                            SelectImage(ui);
                        });
                    }
                    else
                    {
                        SelectImage(ui);
                    }
                });
                t.Start();
                return;
            }
            if (e.ClickedItem == tsCameraImage)
            {
                // Entering edit mode changes btnGetCameraIma's text to 拍照(P), so the next call
                // takes the first photo at once instead of zeroing the scale.
                SetUICamera(true, ui);
                btnGetCameraIma_Click(null, null);
                return;
            }
            if (e.ClickedItem == tsNoImage)
            {
                SetNoImage(ui);
            }
        }

        /// <summary>
        /// 还原图库配图
        /// </summary>
        /// <param name="ui">功能选择项目关联的主控件</param>
        private void ReGetImage(Control ui)
        {
            // Replaces the tile's picture with one downloaded from the AI job's image library. The
            // item must have an entry in ERPItemsPath, and the returned file name must exist under
            // StartupPath\ScaleAIFile before anything changes.
            Inf_BaseUcItemOper ucItem = ui as Inf_BaseUcItemOper;
            var item = ucItem.GetItemInfo();
            if (item == null)
            {
                LoggerAI.LogError("ReGetImage 控件绑定商品数据丢失");
                return;
            }
            var _imap = Km_WmAceSetting.ERPItemsPath.Find((ItemImaPath x) => { return x.Itemno == item.ItemNo; });
            if (_imap == null)
            {
                LoggerAI.LogError("ReGetImage 配图映射丢失数据:" + item.ItemNo);
                return;
            }
            string _newPic = "";
            int _ret = Aijob.DownImag(item.ItemNo, item.ItemName, ref _newPic);
            if (_ret != 0)
            {
                LoggerAI.LogError("ReGetImage 获取示例图错误:" + _ret.ToString());
                MessageBox.Show("图库暂无匹配的结果，您可以选择其它方式配图。");
                return;
            }
            var _sampleIma = Path.Combine(Application.StartupPath, "ScaleAIFile", _newPic.Trim());
            if (!File.Exists(_sampleIma))
            {
                LoggerAI.LogError("ReGetImage 所指向配图路径丢失:" + _sampleIma);
                return;
            }
            // The mapping switches to MatchMode 0 with the downloaded name. It is saved through
            // DataManager.UpdateImagePath and then copied onto the matching ERPItems entry.
            item.ImaPath = _newPic;
            _imap.MatchMode = 0;
            _imap.ImaPath = _newPic;
            ucItem.SetImage("");
            string _libPath = COMMONCONST.Path_ImageXML;
            DataManager.UpdateImagePath();
            LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");
            ((LocalItemInfo)Km_WmAceSetting.ERPItems.Find((LocalItemInfo x) => { return x.ItemNo == item.ItemNo; })).ImaPath = _imap.ImaPath;
        }

        /// <summary>
        /// 选择并上传文件 上传商品库图片存储目录
        /// </summary>
        /// <param name="ui"></param>
        private void SelectImage(Control ui)
        {
            // Lets the user pick a .jpg, shows it on the tile, and copies it to Path_CUSTOMDIR as
            // ItemNo.jpg, overwriting any earlier custom picture for that item.
            Inf_BaseUcItemOper ucItem = ui as Inf_BaseUcItemOper;
            var item = ucItem.GetItemInfo();
            if (item == null)
            {
                LoggerAI.LogError("ReGetImage 控件绑定商品数据丢失");
                return;
            }
            var _imap = Km_WmAceSetting.ERPItemsPath.Find((ItemImaPath x) => { return x.Itemno == item.ItemNo; });
            if (_imap == null)
            {
                LoggerAI.LogError("ReGetImage 配图映射丢失数据:" + item.ItemNo);
                return;
            }
            // isload is held true for the whole dialog, so the timer cannot auto-close the form
            // underneath it; finally clears it on every path.
            this.isload = true;
            try
            {
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.Filter = "jpg (*.jpg)|*.jpg";
                fileDialog.FilterIndex = 2;
                fileDialog.RestoreDirectory = true;
                fileDialog.InitialDirectory = Path.Combine(Application.StartupPath, "ScaleAIFile", "wmdigitImages");
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    string localFilePath = fileDialog.FileName; //获取文件路径 
                    ucItem.SetImage(localFilePath);
                    // ItemNo is trimmed for the file name, so an item number with trailing spaces
                    // still gives a clean name.
                    string localdest = Path.Combine(COMMONCONST.Path_CUSTOMDIR, item.ItemNo.Trim() + ".jpg");
                    if (!Directory.Exists(COMMONCONST.Path_CUSTOMDIR))
                    {
                        Directory.CreateDirectory(COMMONCONST.Path_CUSTOMDIR);
                    }
                    File.Copy(localFilePath, localdest, true);
                    // MatchMode 1 with a relative path under 自定义商品图片 marks a custom picture; the
                    // same pair is written by SaveCameraImage.
                    _imap.MatchMode = 1;
                    _imap.ImaPath = "自定义商品图片\\" + item.ItemNo.Trim() + ".jpg";
                    DataManager.UpdateImagePath();
                    LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");
                    ((LocalItemInfo)Km_WmAceSetting.ERPItems.Find((LocalItemInfo x) => { return x.ItemNo == item.ItemNo; })).ImaPath = _imap.ImaPath;
                }
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("SelectImage 配图异常:" + ex.Message);
            }
            finally
            {
                this.isload = false;
            }
        }

        /// <summary>
        /// 拍照功能按钮触发
        /// </summary>
        private void btnGetCameraIma_Click(object sender, EventArgs e)
        {
            // The same button has two roles, chosen by its text. 置零(P) zeroes the scale. In edit
            // mode, where SetUICamera sets 拍照(P), it cuts a frame from the camera and shows it on
            // the tile being edited. The P key reaches here too; outside edit mode, with the
            // button hidden, it only logs.
            if (btnGetCameraIma.Visible && btnGetCameraIma.Text == "置零(P)")
            {
                this.SetWeightZero();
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
            byte[] _img;
            // A non-zero result leaves the tile's current picture as it is.
            var _ret = Aijob.GetBitmap_Cut(out _img);
            LoggerAI.LogDetail("结束拍照 结果码" + _ret.ToString());
            if (_ret == 0)
            {
                try
                {
                    uo_camara.SetImage(_img);
                }
                catch (Exception ex)
                {
                    LoggerAI.LogError("btnGetCameraIma_Click 加载秤盘图片异常 异常原因:" + ex.Message);
                    return;
                }
            }
            else
            {
                LoggerAI.LogError("btnGetCameraIma_Click 获取拍照图片失败:" + _ret.ToString());
            }
        }

        /// <summary>
        /// 保存拍照图片
        /// </summary>
        private void SaveCameraImage()
        {
            // Runs from the 保存配图 button. Each failed check logs and leaves edit mode with nothing
            // saved.
            if (uo_camara == null)
            {
                LoggerAI.LogError("SaveCameraImage 配图控件丢失。");
                SetUICamera(false);
                return;
            }
            // GetImagePathByTag returns either "Stream", meaning the picture is held in memory, or
            // a temporary file path that must still exist.
            string _pic = uo_camara.GetImagePathByTag();
            if (string.IsNullOrEmpty(_pic))
            {
                LoggerAI.LogError("SaveCameraImage 配图结果路径丢失");
                SetUICamera(false);
                return;
            }
            if (_pic != "Stream" && !File.Exists(_pic))
            {
                LoggerAI.LogError("SaveCameraImage 配图结果路径不存在:" + _pic);
                SetUICamera(false);
                return;
            }
            var item = uo_camara.GetItemInfo();
            if (item == null)
            {
                LoggerAI.LogError("SaveCameraImage 控件绑定的商品丢失");
                SetUICamera(false);
                return;
            }
            var _imap = Km_WmAceSetting.ERPItemsPath.Find((ItemImaPath x) => { return x.Itemno == item.ItemNo; });
            if (_imap == null)
            {
                LoggerAI.LogError("SaveCameraImage 配图映射丢失数据:" + item.ItemNo);
                SetUICamera(false);
                return;
            }
            string localdest = Path.Combine(COMMONCONST.Path_CUSTOMDIR, item.ItemNo.Trim() + ".jpg");
            if (!Directory.Exists(COMMONCONST.Path_CUSTOMDIR))
            {
                Directory.CreateDirectory(COMMONCONST.Path_CUSTOMDIR);
            }
            // The in-memory picture is written from GetImage. A file picture is copied and the
            // temporary file deleted. Both cases end as Path_CUSTOMDIR\ItemNo.jpg.
            if (_pic == "Stream")
            {
                FileHelper.DeleteFile(localdest);
                uo_camara.GetImage().Save(localdest);
            }
            else
            {
                File.Copy(_pic, localdest, true);
                FileHelper.DeleteFile(_pic); //临时使用的快拍图文件直接删除掉
            }
            // The mapping is set to MatchMode 1, saved, and mirrored onto ERPItems before edit
            // mode ends.
            _imap.MatchMode = 1;
            _imap.ImaPath = "自定义商品图片\\" + item.ItemNo.Trim() + ".jpg";
            DataManager.UpdateImagePath();
            LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");
            ((LocalItemInfo)Km_WmAceSetting.ERPItems.Find((LocalItemInfo x) => { return x.ItemNo == item.ItemNo; })).ImaPath = _imap.ImaPath;
            SetUICamera(false);
        }

        /// <summary>
        /// 关闭拍照配图模式
        /// </summary>
        private void ExitCameraMode()
        {
            // Drops any unsaved photo by clearing the tile's picture, then restores the normal
            // layout.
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
        /// 设置当前是否为拍照模式
        /// </summary>
        /// <param name="modeflag">当前是否为拍照模式 true:拍照模式</param>
        /// <param name="ui">触发模式转换的项目控件</param>
        private void SetUICamera(bool modeflag, Control ui = null)
        {
            // Switches between normal and picture edit mode. Entering hides every tile except ui,
            // hides the hint text, forces the left button visible as 拍照(P), relabels the other two
            // buttons, and remembers ui in uo_camara. The button texts set here are what
            // btnGetCameraIma_Click tests.
            this.Invalidate();
            if (modeflag)
            {
                //除了拍照项显示图片其它项目暂时不显示
                foreach (Control c in pItems.Controls)
                {
                    if (c is Inf_BaseUcItemOper && c != ui)
                    {
                        c.Visible = false;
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
                //还原商品项重新按照无图模式加载
                foreach (Control c in pItems.Controls)
                {
                    if (c is Inf_BaseUcItemOper && (c as Inf_BaseUcItemOper).IsNeedShow())
                    {
                        c.Visible = true;
                    }
                }
                txtInfo.Visible = true;
                if (Km_WmAceSetting.SysCs && Km_WmAceSetting.ShowZeroBtn)
                {
                    btnGetCameraIma.Text = "置零(P)";
                    btnGetCameraIma.Visible = true;
                }
                else
                {
                    btnGetCameraIma.Visible = false;
                }
                btnHandMatch.Text = "人工识别(N)";
                btnRematch.Text = "重新识别(Y)";
                uo_camara = null;
            }
            // Set after the layout changes; while it is true the timer skips auto-close and money
            // refresh.
            CameraMode = modeflag;

            this.Update();
        }

        /// <summary>
        /// 把商品信息设为无图模式
        /// </summary>
        /// <param name="ui">商品图片配置的触发控件</param>
        private void SetNoImage(Control ui)
        {
            // Marks the item as having no picture: MatchMode 2 with an empty path in the mapping,
            // an empty ImaPath on the bound item and on the ERPItems entry, and the tile's picture
            // cleared.
            Inf_BaseUcItemOper ucItem = ui as Inf_BaseUcItemOper;
            var item = ucItem.GetItemInfo();
            if (item == null)
            {
                LoggerAI.LogError("SetNoImage 控件绑定商品数据丢失");
                return;
            }
            var _imap = Km_WmAceSetting.ERPItemsPath.Find((ItemImaPath x) => { return x.Itemno == item.ItemNo; });
            if (_imap == null)
            {
                LoggerAI.LogError("SetNoImage 配图映射丢失数据:" + item.ItemNo);
                return;
            }
            _imap.ImaPath = "";
            _imap.MatchMode = 2;
            item.ImaPath = "";
            ucItem.SetImage("");

            DataManager.UpdateImagePath();
            LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");
            ((LocalItemInfo)Km_WmAceSetting.ERPItems.Find((LocalItemInfo x) => { return x.ItemNo == item.ItemNo; })).ImaPath = _imap.ImaPath;
        }

        /// <summary>
        /// 秤盘置零
        /// </summary>
        private void SetWeightZero()
        {
            // Sends a zero command to the scale when the scale object exists; failures are only
            // logged.
            try
            {
                if (Km_ScaleCommon.km_scalefun != null)
                {
                    Km_ScaleCommon.km_scalefun.SendZero();
                }
                else
                {
                    LoggerAI.LogDetail("称重对象未初始化......");
                }
            }
            catch (Exception e)
            {
                LoggerAI.LogError("称重异常:" + e.Message);
            }
        }
        #endregion



        #region 键盘扫描枪设备区分相关

        //处理系统消息
        protected override void WndProc(ref Message message)
        {
            // 0xff is WM_INPUT. The raw keystroke is examined first, and the message is always
            // passed on to the base class afterwards.
            switch (message.Msg)
            {
                case 0xff:                     //原始输入消息
                    ProcessMessageKeyBoard(message);  //如果是，则执行处理相关
                    break;
            }
            base.WndProc(ref message);
        }

        /// <summary>
        /// windodws消息处理 区分键盘来源
        /// </summary>
        /// <param name="message"></param>
        private void ProcessMessageKeyBoard(Message message)
        {
            // Reads one raw input record and its device name with the usual two-call pattern: the
            // first call gets the size, the second fills a buffer of that size. Both buffers are
            // freed at the end.
            uint pcbSize = 0;
            const uint RIM_INPUT = 0x10000003;
            WinAPI_KeyboardAndMouseInput.GetRawInputData(message.LParam, RIM_INPUT, IntPtr.Zero, ref pcbSize, (uint)Marshal.SizeOf(typeof(WinAPI_KeyboardAndMouseInput.RAWINPUTHEADER)));  // 取得结构的长度
            IntPtr pRawInputData = Marshal.AllocHGlobal((int)pcbSize); //分配一块内存
            WinAPI_KeyboardAndMouseInput.GetRawInputData(message.LParam, RIM_INPUT, pRawInputData, ref pcbSize, (uint)Marshal.SizeOf(typeof(WinAPI_KeyboardAndMouseInput.RAWINPUTHEADER)));   //取得结构
            WinAPI_KeyboardAndMouseInput.RAWINPUT raw = (WinAPI_KeyboardAndMouseInput.RAWINPUT)Marshal.PtrToStructure(pRawInputData, typeof(WinAPI_KeyboardAndMouseInput.RAWINPUT));//将内存数据转换为结构体格式

            uint cbSize = (uint)Marshal.SizeOf(typeof(WinAPI_KeyboardAndMouseInput.RID_DEVICE_INFO));
            // 0x20000007 asks for the device name, which comes back as an ANSI string in the
            // second buffer.
            WinAPI_KeyboardAndMouseInput.GetRawInputDeviceInfo(raw.header.hDevice, 0x20000007, IntPtr.Zero, ref cbSize);//第一次调用，获取信息的长度
            IntPtr SENDDLGITEMMESS = Marshal.AllocHGlobal((int)cbSize); //分配一块内存
            WinAPI_KeyboardAndMouseInput.GetRawInputDeviceInfo(raw.header.hDevice, 0x20000007, SENDDLGITEMMESS, ref cbSize);//第二次调用，获取设备名称
            // Only key-down messages (0x100) from a device with a name are classified. Known
            // scanners feed ScanInput, known keyboards clear it, and an unknown device is timed
            // against its own next key.
            if (raw.keyboard.Message == 0x100)
            {
                string manu = Marshal.PtrToStringAnsi(SENDDLGITEMMESS);
                if (!String.IsNullOrEmpty(manu))
                {

                    Devices.LastInputDevice = manu;
                    if (Devices.ScanGunDevice.Contains(manu))
                    {
                        DoScanInput(raw.keyboard.MakeCode);
                    }
                    else if (Devices.OtherDevice.Contains(manu))
                    {
                        ClearScanInput();
                    }
                    else if (verify == null)
                    {
                        // First key from an unknown device: its digit is buffered as if it came
                        // from a scanner, and the device becomes the pending verify entry with a
                        // millisecond time stamp.
                        DoScanInput(raw.keyboard.MakeCode);
                        verify = new DeviceVerify()
                        {
                            Name = manu,
                            InputTime1 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff")
                        };
                    }
                    else if (verify.Name == manu)
                    {
                        string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff");
                        var _jg = (this.GetDateTime(now) - GetDateTime(verify.InputTime1)).TotalMilliseconds;
                        // Second key from the pending device: a gap over 50 ms makes it an
                        // ordinary keyboard, otherwise a scanner. Example: keys 30 ms apart mark a
                        // scanner; keys 80 ms apart mark a keyboard, and its next key clears the
                        // buffer.
                        if (_jg > 50)
                        {
                            Devices.OtherDevice.Add(manu);
                            verify = null;
                        }
                        else
                        {
                            //直接判定新的设备就是扫描枪
                            DoScanInput(raw.keyboard.MakeCode);
                            Devices.ScanGunDevice.Add(manu);
                            verify = null;
                        }
                    }
                    else
                    {
                        // A different unknown device types while one is pending: the pending one
                        // is filed as an ordinary keyboard, and the new one starts its own test
                        // with a fresh buffer.
                        ClearScanInput();
                        Devices.OtherDevice.Add(verify.Name);
                        DoScanInput(raw.keyboard.MakeCode);
                        verify = new DeviceVerify()
                        {
                            Name = manu,
                            InputTime1 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff")
                        };
                    }
                }
            }
            Marshal.FreeHGlobal(pRawInputData);
            Marshal.FreeHGlobal(SENDDLGITEMMESS);


        }

        private void DoScanInput(ushort makeCode)
        {
            // Uses keyboard scan codes of the top digit row: 2–10 are digits 1–9 (makeCode 4
            // appends "3") and 11 is 0. Other codes are ignored, so letters in a scan never reach
            // ScanCode.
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
                // Enter (28) publishes a non-empty buffer as _rsp.ScanCode, which tc_Tick then
                // acts on; the buffer is cleared either way.
                if (!String.IsNullOrEmpty(ScanInput.ToString()))
                {
                    _rsp.ScanCode = ScanInput.ToString();
                }
                ScanInput.Clear();
            }
        }

        private void ClearScanInput()
        {
            ScanInput.Clear();
        }

        public DateTime GetDateTime(string dateTime)
        {
            // Parses the yyyy-MM-dd HH:mm:ss,fff stamps made in this form by splitting on -,
            // space, : and comma into seven numbers. The seventh is milliseconds, so ",045" gives
            // 45 ms. Text with fewer than seven parts throws.
            var _sd = dateTime.Split(new char[] { '-', ' ', ':', ',' });
            return new DateTime(int.Parse(_sd[0]), int.Parse(_sd[1]), int.Parse(_sd[2]), int.Parse(_sd[3]), int.Parse(_sd[4]), int.Parse(_sd[5]), int.Parse(_sd[6]));
        }
        /// <summary>
        ///将窗体按钮设置为无焦点
        /// </summary>
        /// <param name="button"></param>
        private void SetButtonNoFocus(Button button)
        {
            // Control.SetStyle is protected, so it is invoked through reflection to clear
            // ControlStyles.Selectable on the button.
            button.GetType().GetMethod("SetStyle", System.Reflection.BindingFlags.Instance |
                                                   System.Reflection.BindingFlags.NonPublic |
                                                   System.Reflection.BindingFlags.InvokeMethod).Invoke(button, System.Reflection.BindingFlags.Instance |
                                                                                                               System.Reflection.BindingFlags.NonPublic |
                                                                                                               System.Reflection.BindingFlags.InvokeMethod, null, new object[] { ControlStyles.Selectable, false }, System.Globalization.CultureInfo.CurrentCulture);
        }
        #endregion

    }
}
