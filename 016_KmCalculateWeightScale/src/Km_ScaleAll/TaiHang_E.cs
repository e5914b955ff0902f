/*
 * Reads a scale through a native library called by P/Invoke instead of through SerialPort.
 * ScaleInit connects to the device, initialises it and zeroes it. Each GetScaleReturnParams call
 * then polls one reading and parses it into WeightOut and IsStable. Open and Close only reset
 * Messages and Returns, so all device work happens in those two methods, and ScaleInit must run
 * before polling starts.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Runtime.InteropServices;


namespace Km_CalculateWeightScale.Km_ScaleAll
{
   public class TaiHang_E : CalulateWeight
    {
       /// <summary>
       /// Each import uses stdcall with ANSI strings; the int results of link_com, send_init and
       /// the zero call are discarded by ScaleInit.
       /// </summary>
       [DllImport("pos_ad_dll_taihang.dll", EntryPoint = "link_com", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
       private static extern int link_com(int port);
       [DllImport("pos_ad_dll_taihang.dll", EntryPoint = "send_init", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
       private static extern int send_init();
       [DllImport("pos_ad_dll_taihang.dll", EntryPoint = "read_standard", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
       private static extern int taihang_read_standard(StringBuilder str);
       [DllImport("pos_ad_dll_taihang.dll", EntryPoint = "send_tare", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
       private static extern int send_tare(StringBuilder str);
       [DllImport("pos_ad_dll_taihang.dll", EntryPoint = "send_zero", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
       private static extern int taihang_send_zero();


       /// <summary>
       /// The text after '*' matches the class name.
       /// </summary>
       public static string ScaleNameType = "太航-E型-PC秤*TaiHang_E";
       public static string ScaleTip = "";

       public string SaveData = "";
       public TaiHang_E()
           : base()
       {
       }
       /// <summary>
       /// 显示及操作控件
       /// </summary>
       public override void UIControl(Dictionary<string, string> ControlParams)
       {
           // Turns off the button panel and the zero and tare actions, and sets Interval to "300".
           // Dictionary.Add throws if ControlParams already holds any of these keys.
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

       public override void Open()
       {
           Messages = "";
           Returns = ScaleFunctionReturnValue.SUCCESS;
       }

       public override void Close()
       {
           Messages = "";
           Returns = ScaleFunctionReturnValue.SUCCESS;
       }

       public override void ScaleInit(string[] comParams)
       {
           Messages = "";
           Returns = ScaleFunctionReturnValue.SUCCESS;
           try
           {
               // comParams is ignored. The device is always reached as port number 2 and is then
               // initialised and zeroed, in that order.
               int port =2;
               link_com(port);
              //通讯初始化
               send_init();
              //取零
               taihang_send_zero();

           }
           catch (Exception e)
           {
               // A missing DLL or entry point throws at the first native call and is caught here,
               // which leaves Returns as FAILED.
               Km_ScaleLog.WriteLog("HBF", "ScaleInit: " + e.ToString());
               Messages = "HBFScaleInit:" + e.ToString();
               Returns = ScaleFunctionReturnValue.FAILED;
           }
       }

       public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
       {
           Messages = "";
           Returns = ScaleFunctionReturnValue.SUCCESS;
           dictParams = new Dictionary<string, string>();
           try
           {
               
               int statu;
               // The builder is created with its default capacity and passed to the native read,
               // and the reading text is then taken from it.
               StringBuilder str = new StringBuilder();
               // IsStable is cleared before every read, so only a reading that passes the check
               // below reports stable.
               IsStable = false;
               statu = taihang_read_standard(str);
               Km_ScaleLog.WriteLog("TaiHang_E", "返回值：" + statu.ToString() + ";返回称重数据: " + str.ToString());
               //读出并处理稳定重量信号
               if (statu == 0xF0 && str.ToString() != "")
               {
                   // Takes six characters starting at index 2. For "xx01.250" this is "01.250",
                   // which gives 1.250. Text shorter than eight characters throws, and the catch
                   // reports FAILED.
                   WeightOut = Convert.ToDecimal(str.ToString().Substring(2, 6), CultureInfo.InvariantCulture);
                   IsStable = true;
               }
           }
           catch (Exception e)
           {
               Km_ScaleLog.WriteLog("TaiHang_E", "GetScaleReturnParams: " + e.ToString());
               Messages = "TaiHang_EGetScaleReturnParams:" + e.ToString();
               Returns = ScaleFunctionReturnValue.FAILED;
           }

           // The dictionary is filled even after a failed read, so callers receive the last good
           // weight, reported as not stable.
           dictParams.Add("IsStable", IsStable.ToString());
           dictParams.Add("IsZero", IsZero.ToString());
           dictParams.Add("IsSuttle", IsSuttle.ToString());
           dictParams.Add("IsOverLoad", IsOverLoad.ToString());
           dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
           dictParams.Add("Weight", WeightOut.ToString());
           dictParams.Add("TareWeight", tareWeight.ToString());
           dictParams.Add("ErrorMessage", MessageOut);
       }
    }
}
