/*
 * Takes weights from a separate helper program instead of a serial port. ScaleInit checks that the
 * helper executable sits in the application's startup folder and starts it when no process of that
 * name is running. GetScaleReturnParams reads the Weight key of the Data section in data.ini from
 * the same folder. Open and Close only reset the status, since no port is used, and UIControl
 * turns every command button off for the front end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 鸿宝丰PC秤
    /// </summary>
    public class HBF : CalulateWeight
    {
        /// <summary>
        /// 鸿宝丰PC秤
        /// </summary>
        public static string ScaleNameType = "鸿宝丰PC秤*HBF";
        /// <summary>
        /// 设置提示
        /// </summary>
        public static string ScaleTip = "";
        public string SaveData = "";
        public HBF()
        {
        }

        /// <summary>
        /// 传给前台UI的界面控制参数
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Add throws on duplicate keys, so the dictionary passed in must not yet hold these
            // keys. The zero, tare and refresh buttons are all turned off.
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "false");
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");
            ControlParams.Add("plZero", "true");
            ControlParams.Add("lblZero", "true");
            ControlParams.Add("plSuttle", "true");
            ControlParams.Add("lblSuttle", "true");
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "false");
            ControlParams.Add("SendTare", "false");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "300");
        }

        #region 串口操作和类属性
        /// <summary>
        /// 打开串口
        /// </summary>
        public override void Open()
        {
            // Nothing is opened; the status is only reset, so callers see success.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 电子秤初始化
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // If the helper executable is missing, the method stops here with FAILED.
            if (!File.Exists(Application.StartupPath + "\\" + "HBF.exe"))
            {
                Messages = "鸿宝丰PC秤初始化失败，目录下缺少文件HBF.exe";
                Returns = ScaleFunctionReturnValue.FAILED;
                return;
            }
            try
            {
                // GetProcessesByName matches the name without the .exe extension. Starting the
                // program only when none is running avoids a second copy.
                if (Process.GetProcessesByName("HBF").ToList().Count <= 0)
                {
                    Process.Start(Application.StartupPath + "\\" + "HBF.exe");
                }
            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("HBF", "ScaleInit: " + ex.ToString());
                Messages = "HBFScaleInit:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 取重  读取程序目录下的data.ini
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            string iniPath = Application.StartupPath + "\\" + "data.ini";
            decimal resultValue = 0;
            dictParams = new Dictionary<string, string>();
            try
            {
                Km_ScaleIniFile ini = new Km_ScaleIniFile(iniPath);
                // A missing key returns the empty default, which leaves the weight at 0 and
                // IsStable unchanged.
                string resultValues = ini.ReadString("Data", "Weight", "");
                Km_ScaleLog.WriteLog("HBF获取返回的resultValue", "电子秤返回数据" + resultValues);
                if (!string.IsNullOrEmpty(resultValues))
                {
                    // Convert.ToDecimal uses the current culture here, so "1.250" reads as 1.250
                    // only where '.' is the decimal separator. A bad value throws, and the catch
                    // sets FAILED.
                    resultValue = WeightOut = Convert.ToDecimal(resultValues);
                    IsStable = true;
                }

            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("HBF", "GetScaleReturnParams: " + ex.ToString());
                Messages = "HBFGetScaleReturnParams:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // The dictionary is built even after a failure; flags other than IsStable, and the
            // tare, come from inherited state.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", resultValue.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }
        #endregion
    }
}
