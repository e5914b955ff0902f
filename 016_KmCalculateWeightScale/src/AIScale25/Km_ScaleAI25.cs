/*
 * Embeds the recognition control UcAIScale25 into a window area whose handle the ERP supplies in
 * Km_WmAceSetting, and switches that control's AI on or off. LoadAIArea creates the control,
 * re-parents it into the ERP area at the area's size, and resumes it with PauseAI(ScaleOF.ON). If
 * the handle is zero or any step throws, it clears Km_WmAceSetting.AI25FLag instead. UnLoadAIArea
 * stops, hides and disposes the control. The static ucCore is shared by all three methods, and
 * PauseAI does nothing until LoadAIArea has assigned it.
 */
using Km_CalculateWeightScale.AIScale20;
using Km_CalculateWeightScale.Common;
using System;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.AIScale25
{
    /// <summary>
    /// 电子秤2.5 模块业务处理逻辑
    /// </summary>
    public class Km_ScaleAI25
    {
        /// <summary>
        /// Win32 GetWindow command value, passed to look up an enabled popup window owned by the
        /// ERP main window.
        /// </summary>
        private const uint GW_ENABLEDPOPUP = 6;

        static UcAIScale25 ucCore;
        /// <summary>
        /// 获取ERP图像内容区域，嵌入识别信息
        /// </summary>
        public static void LoadAIArea()
        {
            // ucCore is assigned before the handle check, so it stays non-null even when loading
            // stops early.
            ucCore = new UcAIScale25();
            IntPtr ptrparent = (IntPtr)Km_WmAceSetting.AI25ContentHandle;
            if (ptrparent == IntPtr.Zero)
            {
                LoggerAI.LogError("开启POS一体化显示方案 发生异常 ERP未提供正确句柄值 已关闭一体化显示方案 ");
                Km_WmAceSetting.AI25FLag = false;
                return;
            }

            try
            {
                WinAPI.RECT r;
                WinAPI.GetWindowRect(ptrparent,out r);
                int owidth = r.Right - r.Left;
                int oheight = r.Bottom - r.Top;
                // A zero width or height means no usable size was read, so a fixed 900 x 150 area
                // is used; that gives a control size of 880 x 120 below.
                if (owidth == 0 || oheight == 0)
                {
                    LoggerAI.LogInfo("识别区域信息获取失败，使用默认区域");
                    owidth = 900;
                    oheight = 150;
                }
                var childIv = WinAPI.GetWindow((IntPtr)Km_WmAceSetting.ErpHandle, GW_ENABLEDPOPUP);
                //设置父窗口
                WinAPI.SetParent(ucCore.Handle, ptrparent);//将显示区域设置到ERP窗体中
                // Any enabled popup owned by the ERP window is re-enabled and brought to the front
                // after the re-parenting.
                if ((int)childIv != 0)
                {
                    LoggerAI.LogDetail("AI 25 CheckChild 1:" + childIv.ToString() + " Target Window:" + Km_WmAceSetting.ErpHandle.ToString());
                    WinAPI.EnableWindow(childIv, true);
                    WinAPI.SetForegroundWindow(childIv);
                }
                ucCore.Location = new System.Drawing.Point(10, 20);
                ucCore.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
                // Leaves 20 pixels of width and 30 of height around the control, matching the
                // 10,20 offset above.
                ucCore.Size = new System.Drawing.Size(owidth - 20, oheight-30);
                ucCore.BackColor = System.Drawing.Color.FromArgb(240, 244, 247);
                ucCore.Dock = System.Windows.Forms.DockStyle.Fill;
                ucCore.CancelMatch();

                ucCore.Refresh();
                PauseAI(ScaleOF.ON);
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("开启POS一体化显示方案 发生异常 已关闭一体化显示 异常描述:" + ex.Message);
                Km_WmAceSetting.AI25FLag = false;
            }
        }

        public static void UnLoadAIArea()
        {
            if (ucCore != null)
            {
                // The AI is switched off before the control is disposed, and the field is cleared
                // so that later PauseAI calls become no-ops.
                ucCore.PauseAI(ScaleOF.OFF);
                ucCore.Visible = false;
                ucCore.Dispose();
                ucCore = null;
            }
        }

        public static void PauseAI(ScaleOF of)
        {
            if (ucCore != null)
            {
                ucCore.PauseAI(of);
            }
        }


    }


}
