/*
 * A WinForms panel polls a scale's weight and, once a load crosses the configured threshold, asks
 * an IAiJob backend to recognise the product. It then shows up to four matching ERP items in
 * tiles, or a message in their place. tcWeight_Tick reads Km_ScaleCommon.km_scalefun.ScaleParm,
 * sets Is_change and calls BeginMatch. BeginMatch polls MachingItem until the backend stops
 * returning -1 and passes the response to LoadRsp; a weight drop calls CancelMatch instead.
 * Clicking a tile sends feedback plus a key press for the item, and the tiles' shared context menu
 * edits the item's image mapping, writing to both Km_WmAceSetting.ERPItemsPath and ERPItems and
 * persisting through DataManager.UpdateImagePath. Camera mode relabels the top buttons so that
 * they save or discard a captured picture.
 */
using Km_CalculateWeightScale.AIScale20;
using Km_CalculateWeightScale.AIScale20.AIFactory;
using Km_CalculateWeightScale.Common;
using Lib_Common.Control;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.AIScale25
{
  public class UcAIScale25 : UserControl
  {
    /// <summary>
    /// Backend obtained from the factory; used for matching, feedback, image download, camera
    /// capture and speech text.
    /// </summary>
    private IAiJob Aijob;
    /// <summary>
    /// Last finished match response. Its MatchingId gates manual match and rematch, and its Data
    /// count gates the money refresh; CancelMatch replaces it with an empty response.
    /// </summary>
    private Km_MatchRsp _rsp = new Km_MatchRsp();
    /// <summary>
    /// Set when a match is triggered for the current load, so later ticks do not retrigger until
    /// the weight falls below the threshold and CancelMatch clears it.
    /// </summary>
    private bool Is_change = false;
    /// <summary>
    /// 0 triggers on weight alone and 1 also requires the stable flag; with any other value the
    /// tick never triggers a match.
    /// </summary>
    private int MatchingStable = 0;
    /// <summary>
    /// True while SelectImage runs, which stops a weight drop from cancelling and clearing the
    /// tiles during the file dialog.
    /// </summary>
    private bool isload = false;
    /// <summary>
    /// When OFF, the tick returns before restarting the timer, so polling stays stopped until
    /// PauseAI(ScaleOF.ON).
    /// </summary>
    private ScaleOF OF = ScaleOF.ON;
    private const string str_wait = "等待放入商品进行识别...";
    /// <summary>
    /// True while a tile is being given a camera image; it blocks cancel-on-weight-drop and changes
    /// what the two top buttons do.
    /// </summary>
    private bool CameraMode = false;
    /// <summary>
    /// Tile being edited in camera mode; SetUICamera sets and clears it.
    /// </summary>
    private Uc_Item25 uo_camara = null;

    private IContainer components;
    private TableLayoutPanel uc_items;
    private Label txtMsg;
    private Label txtTip;
    private Button btnHandMatch;
    private Button btnRematch;
    private System.Windows.Forms.Timer tcWeight;
    private ContextMenuStrip m_Image;
    private ToolStripMenuItem tsGetImage;
    private ToolStripMenuItem tsSelectImage;
    private ToolStripMenuItem tsCameraImage;
    private ToolStripMenuItem tsNoImage;
    private Button btnGetCameraIma;
    private Uc_Item25 uc_ItemD;
    private Uc_Item25 uc_ItemC;
    private Uc_Item25 uc_ItemB;
    private Uc_Item25 uc_ItemA;
    private Button btnSetZero;
    private TableLayoutPanel ucTop;

    public UcAIScale25()
    {
      this.InitializeComponent();

      // The timer is only configured here; PauseAI(ScaleOF.ON) is what starts it.
      this.Aijob = AIScaleFactory.GetAiJob();
      this.tcWeight.Tick += new EventHandler(tcWeight_Tick);
      this.tcWeight.Interval = 10;
      this.MatchingStable = Km_WmAceSetting.MatchingStable;
      // Clicking these buttons should not pull keyboard focus away from where the operator is
      // working, so each one is made non-selectable.
      this.SetButtonNoFocus(this.btnRematch);
      this.SetButtonNoFocus(this.btnHandMatch);
      this.SetButtonNoFocus(this.btnGetCameraIma);
      this.SetButtonNoFocus(this.btnSetZero);
    }

    /// <summary>
    /// Shows the tile row at 100% with the message row collapsed, and empties all four tiles;
    /// ShowMsg calls this first and then swaps the row heights.
    /// </summary>
    public void ClearItems()
    {
      this.uc_items.RowStyles[0] = new RowStyle(SizeType.Percent, 0.0f);
      this.uc_items.RowStyles[1] = new RowStyle(SizeType.Percent, 100f);
      this.uc_ItemA.LoadItemInfo(null);
      this.uc_ItemB.LoadItemInfo(null);
      this.uc_ItemC.LoadItemInfo(null);
      this.uc_ItemD.LoadItemInfo(null);
    }

    /// <summary>
    /// The timer is stopped on entry and restarted at the end so that a long tick (the MatchDelay
    /// sleep or BeginMatch's 500 ms polling, both on the UI thread) cannot be re-entered.
    /// </summary>
    private void tcWeight_Tick(object sender, EventArgs e)
    {
      this.tcWeight.Stop();
      try
      {
        if (this.OF == ScaleOF.OFF)
        {
          return;
        }
        if (Km_ScaleCommon.km_scalefun == null)
        {
          LoggerAI.LogDetail("重量信息未赋值");
        }
        else
        {
          // Missing or unparsable flags read as false and a missing weight reads as 0, so a scale
          // without data never triggers a match.
          bool _b_stable = this.ConvertToBool(Km_ScaleCommon.km_scalefun.ScaleParm?.Stable?.Trim());
          bool _b_zero = this.ConvertToBool(Km_ScaleCommon.km_scalefun.ScaleParm?.Zero?.Trim());
          bool _b_net = this.ConvertToBool(Km_ScaleCommon.km_scalefun.ScaleParm?.NetWeight?.Trim());
          bool _b_over = this.ConvertToBool(Km_ScaleCommon.km_scalefun.ScaleParm?.OverLoad?.Trim());
          bool _b_under = this.ConvertToBool(Km_ScaleCommon.km_scalefun.ScaleParm?.UnderLoad?.Trim());
          double weight = this.ConvertToDouble(Km_ScaleCommon.km_scalefun.ScaleParm?.Weight);
          // Example: with WeigthToMatch 0.05, MatchingStable 1 and a reading of 0.2 that is not
          // yet stable, nothing happens; the first stable tick at 0.2 triggers once and sets
          // Is_change.
          if (!this.Is_change && weight >= Km_WmAceSetting.WeigthToMatch)
          {
            if (this.MatchingStable == 0 || this.MatchingStable == 1 && _b_stable)
            {
              this.Is_change = true;
              LoggerAI.LogDetail("触发识别");
              Km_WmAceSetting.dtBeginMatch = DateTime.Now;
              // The delay sleeps on the UI thread before the match request is sent.
              if (Km_WmAceSetting.MatchDelay > 0)
                Thread.Sleep(Km_WmAceSetting.MatchDelay);
              this.BeginMatch();
            }
          }
          else if (weight < Km_WmAceSetting.WeigthToMatch && this.Is_change && !this.isload && !this.CameraMode)
          {
            Km_WmAceSetting.MatchedId = "";
            this.CancelMatch();
          }
          // Money is recomputed on every stable tick while a match is active and the last response
          // has at least one result.
          if (Km_WmAceSetting.ShowMoney && _b_stable && (this.Is_change && weight > 0.0) && (this._rsp.Data?.Count > 0))
          {
            foreach (Control control in uc_items.Controls)
            {
              if (control is Uc_Item25)
              {
                (control as Uc_Item25).SetMoney(weight);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Any failure during the tick resets state the same way as lifting the load, and the timer
        // is still restarted below.
        Km_WmAceSetting.MatchedId = "";
        this.CancelMatch();
        LoggerAI.LogDetail("Clear SessionId B");
        string source = ex.Source;
        string name = ex.TargetSite.Name;
        string stackTrace = ex.StackTrace;
        string message = ex.Message;
        LoggerAI.LogError(string.Format("程序发生异常=>source->{0} method->{1}\nstackTrace->{2}\ndes->{3}", source, name, stackTrace, message));
      }
      this.tcWeight.Start();
    }

    /// <summary>
    /// Only ON restarts polling; OFF takes effect on the next tick, which returns without
    /// restarting the timer.
    /// </summary>
    internal void PauseAI(ScaleOF _of)
    {
      this.OF = _of;
      if (_of != ScaleOF.ON)
        return;
      this.tcWeight.Start();
    }

    /// <summary>
    /// Boolean.TryParse accepts "true" or "False" in any case; "1", "yes" or any other text yields
    /// false.
    /// </summary>
    private bool ConvertToBool(string _str)
    {
      bool _b = false;
      if (String.IsNullOrEmpty(_str))
        return _b;
      if (!Boolean.TryParse(_str, out _b))
        _b = false;
      return _b;
    }

    /// <summary>
    /// Uses Double.TryParse with the current culture: "0.25" gives 0.25, while "abc" or an empty
    /// value gives 0.
    /// </summary>
    private double ConvertToDouble(string _str)
    {
      double _d = 0.0;
      if (String.IsNullOrEmpty(_str))
        return _d;
      if (!Double.TryParse(_str, out _d))
        _d = 0.0;
      return _d;
    }

    public void BeginMatch()
    {
      try
      {
        int liveAppWnd = Km_WmAceSetting.ErpHandle;
        IntPtr now = WinAPI.GetForegroundWindow();
        // Matching only runs while the configured ERP window is in the foreground. On this early
        // return Is_change stays true, so no retrigger happens until the load is lifted or Rematch
        // is pressed.
        if ((int)now != liveAppWnd)
        {
          LoggerAI.LogDetail("Matching Windows Now:" + now.ToString() + " Target Window:" + liveAppWnd.ToString());
          return;
        }

        Km_MatchRsp result = new Km_MatchRsp();
        // A return of -1 means the request is still in progress. The partial result is drawn and
        // the control refreshed, then the call is repeated every 500 ms on the UI thread.
        int re = this.Aijob.MachingItem(ref result);
        while (re == -1)
        {
          //发送了新的识别请求显示识别中的状态
          LoadRsp(result);
          this.Refresh();
          Thread.Sleep(500);
          re = this.Aijob.MachingItem(ref result);
        }
        // Only the final response is kept; interim responses are shown but never stored.
        _rsp = result;
        LoadRsp(result);
      }
      catch (ObjectDisposedException)
      {
        // Thrown if the control is disposed while the polling loop is still running.
        LoggerAI.LogDetail("特殊标记 2");
      }
    }

    public void CancelMatch()
    {
      this.Is_change = false;
      this._rsp = new Km_MatchRsp();
      // Height 0 on the tile row means message mode; if the wait text is already showing, the
      // relayout is skipped.
      if (uc_items.RowStyles[1].Height == 0 && txtMsg.Text == str_wait)
        return;
      this.ShowMsg(str_wait);
    }

    /// <summary>
    /// RetCode 0 with no data, or data that matches no ERP item, ends in a message. Otherwise tiles
    /// A to D are filled in order, skipping unmatched codes: with six codes where the second is
    /// unknown, tiles get codes 1, 3, 4 and 5 and the sixth is ignored.
    /// </summary>
    public void LoadRsp(Km_MatchRsp rsp)
    {
      this.ClearItems();
      if (rsp.RetCode == 0)
      {
        if (rsp.Data.Count == 0)
        {
          this.ShowMsg("本次识别无结果，请选择[人工识别]后在销售界面选择商品");
        }
        else
        {
          int cnt = 1;
          for (int i = 0; i < rsp.Data.Count; ++i)
          {
            if (cnt > 4)
              break;
            Km_MatchDetail item = rsp.Data[i];
            LocalItemInfo _target = null;
            if (Km_WmAceSetting.MATCHBAR == 1)
            {
              // When matching by barcode, a code that fails to parse stays 0, and BAR 0 is
              // excluded, so it cannot match an item that has no barcode.
              int _bar = 0;
              Int32.TryParse(item.ProductCode, out _bar);
              _target = Km_WmAceSetting.ERPItems.Find(x => x.BAR != 0 && x.BAR == _bar);
            } 
            else
            {
              _target = Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == item.ProductCode);
            }          
            if (_target == null)
            {
              LoggerAI.LogInfo(string.Format("商品识别返回结果{0}没有找到匹配的商品项", item.ProductCode));
            }
            else
            {
              this.GetControlByCnt(cnt).LoadItemInfo(_target);
              ++cnt;
            }
          }
          // cnt still 1 means no tile was filled; an empty ERP list is reported separately from a
          // genuine no-match.
          if (cnt == 1)
          {
            if (Km_WmAceSetting.ERPItems.Count == 0)
              this.ShowMsg("生鲜商品库数据未加载完成，请稍后再试！");
            else
              this.ShowMsg("本次识别无结果，请选择[人工识别]后在销售界面选择商品");
          }
        }
      }
      else if (rsp.RetCode == 9000 || rsp.RetCode == 9004 || rsp.RetCode == 9005)
      {
        this.ShowMsg(rsp.RetMsg);
      }
      else
      {
        this.ShowMsg(string.Format("识别发生错误：返回码{0} \n{1}", rsp.RetCode, rsp.RetMsg));
      }
      // Elapsed time is measured from dtBeginMatch, which the trigger path and Rematch set.
      LoggerAI.LogDetail("识别结果加载结束 总耗时:" + (DateTime.Now - Km_WmAceSetting.dtBeginMatch).TotalMilliseconds.ToString() + "ms");
    }

    /// <summary>
    /// Maps 1 to 4 onto tiles A to D and returns null otherwise; LoadRsp only passes 1 to 4.
    /// </summary>
    private Uc_Item25 GetControlByCnt(int y)
    {
      Uc_Item25 ui_c = null;
      switch (y)
      {
        case 1:
          ui_c = this.uc_ItemA;
          break;
        case 2:
          ui_c = this.uc_ItemB;
          break;
        case 3:
          ui_c = this.uc_ItemC;
          break;
        case 4:
          ui_c = this.uc_ItemD;
          break;
      }
      return ui_c;
    }

    private void Ui_UcItemClicked(LocalItemInfo item)
    {
      LoggerAI.LogDetail("UcCore FeedBack Begin ProductCode " + item.ItemNo + " SessionId " + this._rsp.MatchingId + "  Name " + item.ItemName);
      // Feedback is tied to the last stored response. A non-zero return shows an alert but does
      // not stop the key press that follows.
      int ret = this.Aijob.FeedBack(item, this._rsp);
      LoggerAI.LogDetail("UcCore FeedBack End ReturnCode " + ret.ToString());
      if (ret != 0)
        MessageBoxEx.ShowAlert(string.Format("识别结果反馈失败，返回码:{0} \n{1}", ret, this.Aijob.ConvertMsgByCode(ret)), null);
      this.ShowMsg(str_wait);
      // If the item number contains any ASCII letter, the sub-number is sent as the key press
      // instead of the item number.
      if (Regex.Matches(item.ItemNo, "[a-zA-Z]").Count > 0)
        Km_ScaleAIKey.KeyPress(item.ItemSubno);
      else
        Km_ScaleAIKey.KeyPress(item.ItemNo);
      if (!Km_WmAceSetting.SpeechFlag)
        return;
      SpeechHelper.SpeakContent(this.Aijob.GetItemSpeech(item));
    }

    /// <summary>
    /// Calls ClearItems first, so every message also empties the tiles before the message row takes
    /// 100%.
    /// </summary>
    private void ShowMsg(string info)
    {
      this.ClearItems();
      this.uc_items.RowStyles[0] = new RowStyle(SizeType.Percent, 100f);
      this.uc_items.RowStyles[1] = new RowStyle(SizeType.Percent, 0.0f);
      this.txtMsg.Text = info;
    }

    private void btnHandMatch_Click(object sender, EventArgs e)
    {
      // In camera mode this button is relabelled and acts as "exit edit".
      if (CameraMode)
      {
        ExitCameraMode();
        return;
      }
      // An empty MatchingId means no match has completed since the last cancel.
      if (String.IsNullOrEmpty(_rsp.MatchingId))
      {
        ShowMsg("未检测到重量，请重新放商品到秤盘进行识别.");
        return;
      }
      ShowMsg("已选择[人工识别]，请在销售界面点击正确的商品。");
      // Stores the session id so a later item choice elsewhere can be fed back against this match.
      Km_WmAceSetting.MatchedId = _rsp.MatchingId;
      LoggerAI.LogDetail("btnHandMatch_Click SessionId  " + _rsp.MatchingId);
    }

    private void btnRematch_Click(object sender, EventArgs e)
    {
      if (CameraMode)
      {
        // In camera mode this button is relabelled and acts as "save image".
        SaveCameraImage();
        return;
      }
      if (String.IsNullOrEmpty(_rsp.MatchingId))
      {
        ShowMsg("未检测到重量，请重新放商品到秤盘进行识别.");
        return;
      }
      Km_WmAceSetting.dtBeginMatch = DateTime.Now;
      // Rematch goes through BeginMatch, so it still requires the ERP window to be in the
      // foreground.
      this.BeginMatch();
    }

    private void SetButtonNoFocus(Button button)
    {
      // SetStyle is protected on Control, so it is invoked through reflection to clear
      // ControlStyles.Selectable.
      button.GetType().GetMethod("SetStyle", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod).Invoke(button, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null, new object[2]
        {
          ControlStyles.Selectable,
          false
        }, Application.CurrentCulture);
    }

    private void m_Image_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      if (sender == null || e == null)
      {
        LoggerAI.LogError("m_Image_ItemClicked 事件源异常");
        return;
      }
      // All four tiles share this menu, so SourceControl identifies which tile it was opened on.
      Uc_Item25 ui = (Uc_Item25)((ContextMenuStrip)sender).SourceControl;
      if (ui == null)
      {
        LoggerAI.LogError("m_Image_ItemClicked 无法获取触发控件");
        return;
      }
      // Any image edit requires image display to be enabled in the settings.
      if (Km_WmAceSetting.IsShowImage == 0)
      {
        MessageBoxEx.ShowAlert("请先在[慧眼AI设置]中勾选[显示图片]后再进行图片编辑操作！", null);
        return;
      }
      if (e.ClickedItem == tsGetImage)
      {
        ReGetImage(ui);
        return;
      }
      if (e.ClickedItem == tsSelectImage)
      {
        // The new thread marshals SelectImage back onto the tile's UI thread, so the file dialog
        // opens after this handler has returned.
        Thread th = new Thread(() =>
          {
            if (ui.InvokeRequired)
            {
              ui.Invoke(new ThreadStart(() =>
                {
                  SelectImage(ui);
                }));
              return;
            }
            SelectImage(ui);
          });
        th.Start();
        return;
      }
      if (e.ClickedItem == tsCameraImage)
      {
        // Entering camera mode takes a first picture straight away.
        SetUICamera(true, ui);
        btnGetCameraIma_Click(null, null);
        return;
      }
      if (e.ClickedItem == tsNoImage)
      {
        SetNoImage(ui);
      }
    }

    private void ReGetImage(Uc_Item25 ui)
    {
      LocalItemInfo _iteminfo = ui.GetItemInfo();
      if (_iteminfo == null)
      {
        LoggerAI.LogError("ReGetImage 控件绑定商品数据丢失");
        return;
      }
      ItemImaPath _target = Km_WmAceSetting.ERPItemsPath.Find(x => x.Itemno == _iteminfo.ItemNo);
      if (_target == null)
      {
        LoggerAI.LogError("ReGetImage 配图映射丢失数据:" + _iteminfo.ItemNo);
        return;
      }
      string _imagepath = "";
      // The backend returns 0 on success, with a path relative to the ScaleAIFile folder under the
      // startup directory.
      int _result = Aijob.DownImag(_iteminfo.ItemNo, _iteminfo.ItemName, ref _imagepath);
      if (_result != 0)
      {
        LoggerAI.LogError("ReGetImage 获取示例图错误:" + _result.ToString());
        MessageBoxEx.ShowAlert("图库暂无匹配的结果，您可以选择其它方式配图。", null);
        return;
      }
      string _realpath = Path.Combine(Application.StartupPath, "ScaleAIFile", _imagepath.Trim());
      if (!File.Exists(_realpath))
      {
        LoggerAI.LogError("ReGetImage 所指向配图路径丢失:" + _realpath);
        return;
      }
      _iteminfo.ImaPath = _imagepath;
      // This file stores MatchMode 0 for a downloaded image, 1 for a custom file and 2 for no
      // image.
      _target.MatchMode = 0;
      _target.ImaPath = _imagepath;
      ui.SetImage((string)null);
      DataManager.UpdateImagePath();
      LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");
      // The in-memory ERP item is updated too, keeping it in step with the saved mapping.
      var item = Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == _iteminfo.ItemNo);
      item.ImaPath = _target.ImaPath;
    }

    private void SelectImage(Uc_Item25 ui)
    {
      LocalItemInfo _iteminfo = ui.GetItemInfo();
      if (_iteminfo == null)
      {
        LoggerAI.LogError("ReGetImage 控件绑定商品数据丢失");
        return;
      }
      ItemImaPath _target = Km_WmAceSetting.ERPItemsPath.Find(x => x.Itemno == _iteminfo.ItemNo);
      if (_target == null)
      {
        LoggerAI.LogError("ReGetImage 配图映射丢失数据:" + _iteminfo.ItemNo);
        return;
      }
      // Reset in finally so a failed copy or a cancelled dialog cannot leave weight-drop
      // cancelling disabled.
      isload = true;
      try
      {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "jpg (*.jpg)|*.jpg";
            openFileDialog.FilterIndex = 2;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.InitialDirectory = Path.Combine(Application.StartupPath, "ScaleAIFile", "wmdigitImages");
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string tempfile = openFileDialog.FileName;
                // The tile shows the chosen file before it is copied. If the copy throws, the
                // error is logged and the mapping is left unchanged.
                ui.SetImage(tempfile);
                
                string path_custom = Path.Combine(COMMONCONST.Path_CUSTOMDIR, _iteminfo.ItemNo.Trim() + ".jpg");
                if(!Directory.Exists(COMMONCONST.Path_CUSTOMDIR))
                        Directory.CreateDirectory(COMMONCONST.Path_CUSTOMDIR);
                
                // Overwrites any earlier custom image for the same trimmed item number; the
                // mapping stores a path relative to the custom folder.
                File.Copy(tempfile, path_custom, true);
                _target.MatchMode = 1;
                _target.ImaPath = "自定义商品图片\\" + _iteminfo.ItemNo.Trim() + ".jpg";                
                DataManager.UpdateImagePath();
                LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");
                var item = Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == _iteminfo.ItemNo);
                item.ImaPath = _target.ImaPath;
            }
      }
      catch (Exception ex)
      {
            LoggerAI.LogError("SelectImage 替换配图异常:" + ex.Message);
      }
      finally
      {
            isload = false;
      }
    }

    private void btnGetCameraIma_Click(object sender, EventArgs e)
    {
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
      byte[] ima;
      // Returns 0 on success; each press replaces the tile's picture with the newest capture.
      int _result = this.Aijob.GetBitmap_Cut(out ima);
     LoggerAI.LogDetail("结束拍照 结果码" + _result.ToString());
      if (_result == 0)
      {
        try
        {
          uo_camara.SetImage(ima);
        }
        catch (Exception ex)
        {
          LoggerAI.LogError("btnGetCameraIma_Click 加载秤盘图片异常 异常原因:" + ex.Message);
        }
      }
      else
      {
        LoggerAI.LogError("btnGetCameraIma_Click 获取拍照图片失败:" + _result.ToString());
      }
    }

    /// <summary>
    /// true hides every tile except the one being edited, shows the capture button and relabels the
    /// two action buttons; false restores all tiles and the original labels. CameraMode is updated
    /// last.
    /// </summary>
    private void SetUICamera(bool modeflag, Uc_Item25 ui = null)
    {
      this.Invalidate();
      if (modeflag)
      {
        foreach (Control item in uc_items.Controls)
        {
          if (item is Uc_Item25 && item != ui)
          {
            item.Visible = false;
          }
        }
        btnGetCameraIma.Visible = true;
        btnSetZero.Visible = false;
        txtTip.Visible = false;
        btnHandMatch.Text = "退出编辑";
        btnRematch.Text = "保存配图";
        uo_camara = ui;
      }
      else
      {
        foreach (Control item in uc_items.Controls)
        {
          if (item is Uc_Item25)
          {
            item.Visible = true;
          }
        }
        txtTip.Visible = true;
        btnGetCameraIma.Visible = false;
        btnSetZero.Visible = true;
        btnHandMatch.Text = "人工识别";
        btnRematch.Text = "重新识别";
        uo_camara = null;
      }
      CameraMode = modeflag;
      Update();
    }

    private void ExitCameraMode()
    {
      if (uo_camara == null)
      {
        LoggerAI.LogError("ExitCameraMode 配图控件丢失");
        SetUICamera(false);
        return;
      }
      // The tile's image is reset before leaving, so the unsaved capture is discarded.
      uo_camara.SetImage((string)null);
      SetUICamera(false);
    }

    private void SaveCameraImage()
    {
      if (uo_camara == null)
      {
        LoggerAI.LogError("SaveCameraImage 配图控件丢失。");
        SetUICamera(false);
        return;
      }
      // The tile's Tag holds either "Stream", meaning the image is only in memory, or a file path;
      // every failure path below leaves camera mode.
      string _tmp = uo_camara.Tag?.ToString();
      if (String.IsNullOrEmpty(_tmp))
      {
        LoggerAI.LogError("SaveCameraImage 配图结果路径丢失");
        SetUICamera(false);
        return;
      }
      if (_tmp !="Stream" && !File.Exists(_tmp))
      {
        LoggerAI.LogError("SaveCameraImage 配图结果路径不存在:" + _tmp);
        SetUICamera(false);
        return;
      }
      LocalItemInfo _iteminfo = uo_camara.GetItemInfo();
      if (_iteminfo == null)
      {
        LoggerAI.LogError("SaveCameraImage 控件绑定的商品丢失");
        SetUICamera(false);
        return;
      }
      ItemImaPath _target = Km_WmAceSetting.ERPItemsPath.Find(x => x.Itemno == _iteminfo.ItemNo);
      if (_target == null)
      {
        LoggerAI.LogError("SaveCameraImage 配图映射丢失数据:" + _iteminfo.ItemNo);
        SetUICamera(false);
        return;
      }

      string _desc = Path.Combine(COMMONCONST.Path_CUSTOMDIR, _iteminfo.ItemNo.Trim() + ".jpg");
      if (!Directory.Exists(COMMONCONST.Path_CUSTOMDIR))
            Directory.CreateDirectory(COMMONCONST.Path_CUSTOMDIR);
      if (_tmp == "Stream")
      {
        // For an in-memory image, any previous custom file is removed and the tile's current image
        // is saved in its place.
        FileHelper.DeleteFile(_desc);
        uo_camara.GetImage().Save(_desc);          
      }
      else
      {
        File.Copy(_tmp, _desc, true);
        // For a file capture, the temporary file is deleted once it has been copied.
        FileHelper.DeleteFile(_tmp);
      }     
      _target.MatchMode = 1;
      _target.ImaPath = "自定义商品图片\\" + _iteminfo.ItemNo.Trim() + ".jpg";      
      DataManager.UpdateImagePath();
      LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");
      var item= Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == _iteminfo.ItemNo);
      item.ImaPath = _target.ImaPath;
      SetUICamera(false);
    }

    private void SetNoImage(Uc_Item25 ui)
    {
      LocalItemInfo _iteminfo = ui.GetItemInfo();
      if (_iteminfo == null)
      {
        LoggerAI.LogError("SetNoImage 控件绑定商品数据丢失");
        return;
      }
      ItemImaPath _target = Km_WmAceSetting.ERPItemsPath.Find(x => x.Itemno == _iteminfo.ItemNo);
      if (_target == null)
      {
        LoggerAI.LogError("SetNoImage 配图映射丢失数据:" + _iteminfo.ItemNo);
        return;
      }
      // Mode 2 with an empty path marks the item as having no image, both in the mapping and in
      // the tile's bound item.
      _target.ImaPath = "";
      _target.MatchMode = 2;
      _iteminfo.ImaPath = "";
      ui.SetImage((string)null);  
      DataManager.UpdateImagePath();
      LoggerAI.LogDetail("SaveCameraImage 配图信息已更新......");
      var item = Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == _iteminfo.ItemNo);
      item.ImaPath = _target.ImaPath;
    }

    private void btnSetZero_Click(object sender, EventArgs e)
    {
      try
      {
        if (Km_ScaleCommon.km_scalefun != null)
        {
          // Sends the zero command to the scale; failures are only logged.
          Km_ScaleCommon.km_scalefun.SendZero();
        }
        else
        {
          LoggerAI.LogDetail("称重对象未初始化......");
        }
      }
      catch(Exception ex)
      {
        LoggerAI.LogError("称重异常:" + ex.Message);
      }
    }

    protected override void Dispose(bool disposing)
    {
      // components owns the timer and the context menu, so both are disposed here.
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// A five-column top strip (55.6% tip, then 11.1% each for the capture, zero, manual and
    /// rematch buttons) sits over a two-row grid. The message label spans all four columns in row 0
    /// and the four hidden tiles sit in row 1, all sharing m_Image and Ui_UcItemClicked.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      this.uc_items = new TableLayoutPanel();
      this.uc_ItemD = new Uc_Item25();
      this.m_Image = new ContextMenuStrip(this.components);
      this.tsGetImage = new ToolStripMenuItem();
      this.tsSelectImage = new ToolStripMenuItem();
      this.tsCameraImage = new ToolStripMenuItem();
      this.tsNoImage = new ToolStripMenuItem();
      this.uc_ItemC = new Uc_Item25();
      this.uc_ItemB = new Uc_Item25();
      this.txtMsg = new Label();
      this.uc_ItemA = new Uc_Item25();
      this.btnGetCameraIma = new Button();
      this.btnRematch = new Button();
      this.txtTip = new Label();
      this.btnHandMatch = new Button();
      this.tcWeight = new System.Windows.Forms.Timer(this.components);
      this.btnSetZero = new Button();
      this.ucTop = new TableLayoutPanel();
      this.uc_items.SuspendLayout();
      this.m_Image.SuspendLayout();
      this.ucTop.SuspendLayout();
      this.SuspendLayout();
      // 
      // uc_items
      // 
      this.uc_items.ColumnCount = 4;
      this.uc_items.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
      this.uc_items.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
      this.uc_items.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
      this.uc_items.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
      this.uc_items.Controls.Add(this.uc_ItemD, 3, 1);
      this.uc_items.Controls.Add(this.uc_ItemC, 2, 1);
      this.uc_items.Controls.Add(this.uc_ItemB, 1, 1);
      this.uc_items.Controls.Add(this.txtMsg, 0, 0);
      this.uc_items.Controls.Add(this.uc_ItemA, 0, 1);
      this.uc_items.Dock = DockStyle.Fill;
      this.uc_items.Location = new Point(0, 48);
      this.uc_items.Margin = new Padding(3, 4, 3, 4);
      this.uc_items.Name = "uc_items";
      this.uc_items.RowCount = 2;
      this.uc_items.RowStyles.Add(new RowStyle(SizeType.Percent, 0.0f));
      this.uc_items.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
      this.uc_items.Size = new Size(948, 100);
      this.uc_items.TabIndex = 0;
      // 
      // uc_ItemD
      // 
      this.uc_ItemD.BackColor = Color.White;
      this.uc_ItemD.ContextMenuStrip = this.m_Image;
      this.uc_ItemD.Dock = DockStyle.Fill;
      this.uc_ItemD.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
      this.uc_ItemD.Location = new Point(714, 4);
      this.uc_ItemD.Margin = new Padding(3, 4, 3, 4);
      this.uc_ItemD.Name = "uc_ItemD";
      this.uc_ItemD.Padding = new Padding(3, 4, 3, 4);
      this.uc_ItemD.Size = new Size(231, 92);
      this.uc_ItemD.TabIndex = 5;
      this.uc_ItemD.Visible = false;
      this.uc_ItemD.UcItemClicked += new Uc_Item25.BtnClickHandle(this.Ui_UcItemClicked);
      // 
      // m_Image
      // 
      this.m_Image.Font = new Font("微软雅黑", 13f);
      this.m_Image.Items.AddRange(new ToolStripItem[] {
        this.tsGetImage,
        this.tsSelectImage,
        this.tsCameraImage,
        this.tsNoImage});
      this.m_Image.Name = "m_Image";
      this.m_Image.Size = new Size(153, 116);
      this.m_Image.Text = "商品配图设置";
      this.m_Image.ItemClicked += new ToolStripItemClickedEventHandler(this.m_Image_ItemClicked);
      // 
      // tsGetImage
      // 
      this.tsGetImage.Font = new Font("微软雅黑", 13f);
      this.tsGetImage.Name = "tsGetImage";
      this.tsGetImage.Size = new Size(152, 28);
      this.tsGetImage.Text = "更新配图";
      // 
      // tsSelectImage
      // 
      this.tsSelectImage.Font = new Font("微软雅黑", 13f);
      this.tsSelectImage.Name = "tsSelectImage";
      this.tsSelectImage.Size = new Size(152, 28);
      this.tsSelectImage.Text = "替换配图";
      // 
      // tsCameraImage
      // 
      this.tsCameraImage.Font = new Font("微软雅黑", 13f);
      this.tsCameraImage.Name = "tsCameraImage";
      this.tsCameraImage.Size = new Size(152, 28);
      this.tsCameraImage.Text = "拍照配图";
      // 
      // tsNoImage
      // 
      this.tsNoImage.Font = new Font("微软雅黑", 13f);
      this.tsNoImage.Name = "tsNoImage";
      this.tsNoImage.Size = new Size(152, 28);
      this.tsNoImage.Text = "设置无图";
      // 
      // uc_ItemC
      // 
      this.uc_ItemC.BackColor = Color.White;
      this.uc_ItemC.ContextMenuStrip = this.m_Image;
      this.uc_ItemC.Dock = DockStyle.Fill;
      this.uc_ItemC.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
      this.uc_ItemC.Location = new Point(477, 4);
      this.uc_ItemC.Margin = new Padding(3, 4, 3, 4);
      this.uc_ItemC.Name = "uc_ItemC";
      this.uc_ItemC.Padding = new Padding(3, 4, 3, 4);
      this.uc_ItemC.Size = new Size(231, 92);
      this.uc_ItemC.TabIndex = 4;
      this.uc_ItemC.Visible = false;
      this.uc_ItemC.UcItemClicked += new Uc_Item25.BtnClickHandle(this.Ui_UcItemClicked);
      // 
      // uc_ItemB
      // 
      this.uc_ItemB.BackColor = Color.White;
      this.uc_ItemB.ContextMenuStrip = this.m_Image;
      this.uc_ItemB.Dock = DockStyle.Fill;
      this.uc_ItemB.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
      this.uc_ItemB.Location = new Point(240, 4);
      this.uc_ItemB.Margin = new Padding(3, 4, 3, 4);
      this.uc_ItemB.Name = "uc_ItemB";
      this.uc_ItemB.Padding = new Padding(3, 4, 3, 4);
      this.uc_ItemB.Size = new Size(231, 92);
      this.uc_ItemB.TabIndex = 3;
      this.uc_ItemB.Visible = false;
      this.uc_ItemB.UcItemClicked += new Uc_Item25.BtnClickHandle(this.Ui_UcItemClicked);
      // 
      // txtMsg
      // 
      this.uc_items.SetColumnSpan(this.txtMsg, 4);
      this.txtMsg.Dock = DockStyle.Fill;
      this.txtMsg.Font = new Font("微软雅黑", 12f);
      this.txtMsg.Location = new Point(3, 0);
      this.txtMsg.Name = "txtMsg";
      this.txtMsg.Size = new Size(942, 1);
      this.txtMsg.TabIndex = 1;
      this.txtMsg.Text = "这是提示信息";
      this.txtMsg.TextAlign = ContentAlignment.MiddleCenter;
      // 
      // uc_ItemA
      // 
      this.uc_ItemA.BackColor = Color.White;
      this.uc_ItemA.ContextMenuStrip = this.m_Image;
      this.uc_ItemA.Dock = DockStyle.Fill;
      this.uc_ItemA.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
      this.uc_ItemA.Location = new Point(3, 4);
      this.uc_ItemA.Margin = new Padding(3, 4, 3, 4);
      this.uc_ItemA.Name = "uc_ItemA";
      this.uc_ItemA.Padding = new Padding(3, 4, 3, 4);
      this.uc_ItemA.Size = new Size(231, 92);
      this.uc_ItemA.TabIndex = 2;
      this.uc_ItemA.Visible = false;
      this.uc_ItemA.UcItemClicked += new Uc_Item25.BtnClickHandle(this.Ui_UcItemClicked);
      // 
      // btnGetCameraIma
      // 
      this.btnGetCameraIma.BackColor = Color.FromArgb(22, 155, 213);
      this.btnGetCameraIma.FlatStyle = FlatStyle.Flat;
      this.btnGetCameraIma.Font = new Font("微软雅黑", 12f);
      this.btnGetCameraIma.ForeColor = Color.White;
      this.btnGetCameraIma.Location = new Point(529, 3);
      this.btnGetCameraIma.Name = "btnGetCameraIma";
      this.btnGetCameraIma.Size = new Size(84, 39);
      this.btnGetCameraIma.TabIndex = 27;
      this.btnGetCameraIma.Text = "拍照";
      this.btnGetCameraIma.UseVisualStyleBackColor = false;
      this.btnGetCameraIma.Visible = false;
      this.btnGetCameraIma.Click += new EventHandler(this.btnGetCameraIma_Click);
      // 
      // btnRematch
      // 
      this.btnRematch.BackColor = Color.FromArgb(217, 0, 27);
      this.btnRematch.FlatStyle = FlatStyle.Flat;
      this.btnRematch.Font = new Font("微软雅黑", 12f);
      this.btnRematch.ForeColor = Color.White;
      this.btnRematch.Location = new Point(844, 3);
      this.btnRematch.Name = "btnRematch";
      this.btnRematch.Size = new Size(84, 39);
      this.btnRematch.TabIndex = 26;
      this.btnRematch.Text = "重新识别";
      this.btnRematch.UseVisualStyleBackColor = false;
      this.btnRematch.Click += new EventHandler(this.btnRematch_Click);
      // 
      // txtTip
      // 
      this.txtTip.Dock = DockStyle.Fill;
      this.txtTip.Font = new Font("微软雅黑", 10f);
      this.txtTip.Location = new Point(3, 0);
      this.txtTip.Name = "txtTip";
      this.txtTip.Size = new Size(520, 48);
      this.txtTip.TabIndex = 2;
      this.txtTip.Text = "1.识别结果不准时，请选择[人工识别]在销售界面选择正确的商品进行学习\r\n2.商品配图不准时，长按图片，进行图片设置";
      this.txtTip.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // btnHandMatch
      // 
      this.btnHandMatch.BackColor = Color.FromArgb(22, 155, 213);
      this.btnHandMatch.FlatStyle = FlatStyle.Flat;
      this.btnHandMatch.Font = new Font("微软雅黑", 12f);
      this.btnHandMatch.ForeColor = Color.White;
      this.btnHandMatch.Location = new Point(739, 3);
      this.btnHandMatch.Name = "btnHandMatch";
      this.btnHandMatch.Size = new Size(84, 39);
      this.btnHandMatch.TabIndex = 25;
      this.btnHandMatch.Text = "人工识别";
      this.btnHandMatch.UseVisualStyleBackColor = false;
      this.btnHandMatch.Click += new EventHandler(this.btnHandMatch_Click);
      // 
      // btnSetZero
      // 
      this.btnSetZero.BackColor = Color.FromArgb(22, 155, 213);
      this.btnSetZero.FlatStyle = FlatStyle.Flat;
      this.btnSetZero.Font = new Font("微软雅黑", 12f);
      this.btnSetZero.ForeColor = Color.White;
      this.btnSetZero.Location = new Point(634, 3);
      this.btnSetZero.Name = "btnSetZero";
      this.btnSetZero.Size = new Size(84, 39);
      this.btnSetZero.TabIndex = 28;
      this.btnSetZero.Text = "置零";
      this.btnSetZero.UseVisualStyleBackColor = false;
      this.btnSetZero.Click += new EventHandler(this.btnSetZero_Click);
      // 
      // ucTop
      // 
      this.ucTop.ColumnCount = 5;
      this.ucTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55.55556f));
      this.ucTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 11.11111f));
      this.ucTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 11.11111f));
      this.ucTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 11.11111f));
      this.ucTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 11.11111f));
      this.ucTop.Controls.Add(this.btnGetCameraIma, 1, 0);
      this.ucTop.Controls.Add(this.btnSetZero, 2, 0);
      this.ucTop.Controls.Add(this.btnHandMatch, 3, 0);
      this.ucTop.Controls.Add(this.txtTip, 0, 0);
      this.ucTop.Controls.Add(this.btnRematch, 4, 0);
      this.ucTop.Dock = DockStyle.Top;
      this.ucTop.Location = new Point(0, 0);
      this.ucTop.Name = "ucTop";
      this.ucTop.RowCount = 1;
      this.ucTop.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
      this.ucTop.Size = new Size(948, 48);
      this.ucTop.TabIndex = 29;
      // 
      // UcAIScale25
      // 
      this.AutoScaleDimensions = new SizeF(7f, 17f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = Color.Transparent;
      this.Controls.Add(this.uc_items);
      this.Controls.Add(this.ucTop);
      this.DoubleBuffered = true;
      this.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
      this.Margin = new Padding(3, 4, 3, 4);
      this.Name = "UcAIScale25";
      this.Size = new Size(948, 148);
      this.uc_items.ResumeLayout(false);
      this.m_Image.ResumeLayout(false);
      this.ucTop.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }		//UcAIScale25
}//Km_CalculateWeightScale.AIScale25
