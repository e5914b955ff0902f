/*
 * Reads a scale through LabelPSeries.dll, where sendPort and SetTheModel are the only calls that
 * receive configuration. ScaleInit stores baud rate, data bits and port name. Open turns PortName
 * into a port number, passes it with BaudRate to sendPort, then selects mode 1.
 * GetScaleReturnParams parses one text reading per call into stable, under-load and over-load
 * flags and a weight. Each method resets the inherited Messages and Returns on entry and sets
 * FAILED when something throws.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.InteropServices;
using Km_CalculateWeightScale.Km_ScaleAll;
using Km_CalculateWeightScale;
namespace Km_CalculateWeightScale.Km_ScaleAll
{
   public class POS_L15 : CalulateWeight
    {
       //PS程序中用到的参数
       public static string ScaleNameType = "台衡-POS_L15-计价秤*POS_L15";
       public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、 打印小票请选择打印机“ACS-S210[台衡PC秤自带打印机]”\r\n3、 打印机默认端口USB\r\n注意：打印使用指令打印，可根据情况自行选择";

       //下位机去零
       [DllImport("LabelPSeries.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "SendZero")]
       private static extern int th_sendzero_15();
       //下位机去皮
       [DllImport("LabelPSeries.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "SendTare")]
       private static extern int th_sendtare_15();
       //读重量
       [DllImport("LabelPSeries.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "ReadWeight")]
       private static extern IntPtr th_readweight_15();

       //设置端口
       [DllImport("LabelPSeries.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "sendPort")]
       private static extern long th_sendPort_15(long mPort, long mBuadrate);
       //设置称重模式
       [DllImport("LabelPSeries.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetTheModel")]
       private static extern long th_SetTheModel_15(long model);
       
       
       /// <summary>
       /// Open skips its DLL calls when this is true, and Close clears it. This class never sets it
       /// to true, so every Open call reaches sendPort and SetTheModel again unless other code sets
       /// the public field.
       /// </summary>
       public bool isOpen = false;
        public POS_L15()
        {
 
        }
        /// <summary>
        /// Builds a new dictionary on every call, with string values.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>{
               {"WeighPort", "COM1"},
               {"BaudRate", "9600"},
               {"DataLength", "8"},
               {"StopLength", "1"},
               {"OddEven", "1"}
              };
        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so the caller's dictionary
        /// must not already hold any of these keys.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            ControlParams.Add("PanelWeightState", "false");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "false");
            ControlParams.Add("plStable", "false");
            ControlParams.Add("lblStable", "false");
            // 设置零点/去皮
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            // 净重
            ControlParams.Add("plSuttle", "false");
            ControlParams.Add("lblSuttle", "false");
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
        /// <summary>
        /// 电子秤参数初始化
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("POS_L15的ScaleInit：", "初始参数为空", null);
                Messages = "POS_L15的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                // The order is baud rate, data bits, port name. For example, {"9600", "8", "COM3"}
                // later makes Open call sendPort(3, 9600). A null array passes the check above and
                // throws when indexed, so the catch overwrites the empty-parameter message with
                // the exception text.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception E)
            {
                Km_ScaleLog.WriteLog("POS_L15", "ScaleInit: " + E.ToString(), null);
                Messages = "POS_L15的ScaleInit：" + E.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 请求打开端口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (isOpen == false)
                {
                    int comPort = 1;
                    long resultPort=0;

                    // All digits after "COM" are used, for example "COM3" gives 3 and "COM12"
                    // gives 12. A name without upper-case "COM" keeps port 1.
                    if (PortName.IndexOf("COM") >= 0)
                    {
                        // Text after "COM" that is not a plain integer, such as "COM" alone or
                        // "XCOM3" (which leaves "M3"), makes Convert.ToInt32 throw. The catch then
                        // reports FAILED and skips the mode call.
                        comPort = System.Convert.ToInt32(PortName.Substring(3));
                    }
                    resultPort = th_sendPort_15(comPort, BaudRate);

                    Km_ScaleLog.WriteLog("POS_L15", "请求打开端口状态：" + PortName + BaudRate.ToString(), null);
                    // Only a zero result counts as failure; any other value, including a negative
                    // one, is treated as success.
                    if (resultPort ==0)
                    {
                        Messages = "POS_L15请求打开端口失败：" + PortName + BaudRate.ToString();
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                    else 
                    {
                        Messages = "POS_L15请求打开端口成功：" + PortName + BaudRate.ToString();
                        Returns = ScaleFunctionReturnValue.SUCCESS;
                    }
                    // The mode is set to 1 after the port. A failure here overwrites Messages and
                    // Returns; a success keeps an earlier port failure.
                    resultPort = th_SetTheModel_15(1);

                    Km_ScaleLog.WriteLog("POS_L15", "请求设置称重模式状态：" + resultPort.ToString(), null);
                    if (resultPort == 0)
                    {
                        Messages = "POS_L15请求设置称重模式失败：" + resultPort.ToString();
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                    else if (Returns == ScaleFunctionReturnValue.SUCCESS)
                    {
                        Messages = "POS_L15请求设置称重模式口成功：" + resultPort.ToString();
                        Returns = ScaleFunctionReturnValue.SUCCESS;
                    }
                }
            }
            catch (Exception E)
            {
                Km_ScaleLog.WriteLog("POS_L15", "请求打开端口状态异常：" + isOpen.ToString() + E.Message, null);
                Messages = "POS_L15请求打开端口状态异常：" + isOpen.ToString() + E.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 请求关闭端口
        /// </summary>
        public override void Close()
        {
            // No close function is declared for this DLL, so closing only clears isOpen and the
            // log records the request.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            Km_ScaleLog.WriteLog("POS_L15", "CloseBegin", null);
            try
            {
                // 如果端口是打开的，则关闭端口
                if (isOpen == true)
                {
                    isOpen = false;
                    Km_ScaleLog.WriteLog("POS_L15", "Close关闭成功", null);
                    Messages = "POS_L15请求关闭端口成功";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception E)
            {
                MessageOut = MessageOut + "\n请求关闭端口过程出错。\n错误原因：" + E.Message;
                Km_ScaleLog.WriteLog("POS_L15", "请求关闭端口异常" + E.Message, null);
                Messages = "POS_L15请求关闭端口异常：" + E.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            Km_ScaleLog.WriteLog("POS_L15", "CloseEnd", null);
        }
        /// <summary>
        /// 获取电子秤参数
        /// </summary>
        /// <param name="dictParams"></param>
        public override  void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal tare = 0;
            // -1 marks a failed read. Only a stable reading replaces it, so an unstable reading is
            // reported through the failure branch below.
            decimal weightValue = -1;

            bool isStable = false;
            bool isZero = false;
            bool isSuttle = false;
            bool isOverLoad = false;
            bool isBelowLoad = false;
            string restInfo = string.Empty;
            string errorInfo = string.Empty;

            dictParams = new Dictionary<string, string>();
            try
            {
                
                restInfo = Marshal.PtrToStringAnsi(th_readweight_15());
                // The flags are plain substring tests: "ST", "UL" or "OL" anywhere in the text
                // sets stable, under-load or over-load.
                if ( restInfo.ToString() != "" && restInfo != null)
                {
				   //版本20170830，ST,NT :0.46kg,GS，UL，OL
                      isStable = restInfo.Contains("ST") ? true:false ;
                      isBelowLoad = restInfo.Contains("UL") ? true:false ;
                      isOverLoad = restInfo.Contains("OL") ? true:false ;
                      if (isStable ) 
                      {
					    // The weight is the text between the first ':' and the last two
					    // characters. For "ST,GS,:0.46kg" (13 characters, ':' at index 6), the
					    // first Substring keeps "ST,GS,:0.46" and the second takes 13-3-6 = 4
					    // characters from index 7, giving "0.46". A reading whose ':' lies in its
					    // last two characters gives a negative length and throws into the catch.
					    weightValue = Convert.ToDecimal(restInfo.Substring(0, restInfo.Length-2).Substring(restInfo.IndexOf(":") + 1, restInfo.Length -3- restInfo.IndexOf(":")), CultureInfo.InvariantCulture);
				      }
                }

            }
            catch (System.Exception E)
            {
                Km_ScaleLog.WriteLog("POS_L15", "GetWeightFromScale的GetWeight方法，电子秤称重：" + restInfo + E.Message, null);

            }

            // MessageOut is cleared on a good read and appended to on a failed one, so repeated
            // failures pile up error text.
            if (weightValue != -1)
            {
                MessageOut = string.Empty;
            }
            else
            {
                errorInfo = "\n请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";
                MessageOut += errorInfo;
                Messages = "POS_L15请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
          
            // isZero, isSuttle and tare are never set in this class, so IsZero and IsSuttle are
            // always "False" and TareWeight is "0".
            dictParams.Add("IsStable", isStable.ToString());
            dictParams.Add("IsZero", isZero.ToString());
            dictParams.Add("IsSuttle", isSuttle.ToString());
            dictParams.Add("IsOverLoad", isOverLoad.ToString());
            dictParams.Add("IsBelowLoad", isBelowLoad.ToString());
            dictParams.Add("Weight", weightValue.ToString());
            dictParams.Add("TareWeight", tare.ToString());
            dictParams.Add("ErrorMessage", MessageOut);

            // The reset here means a failed read reaches the caller only as Weight "-1" plus
            // ErrorMessage.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 设置去皮，要求读取有皮值
        /// </summary>
        public override void SendTare(string rbuf)
        {
            // rbuf is not used, and the int result is discarded, so only an exception such as a
            // missing DLL or export yields FAILED.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                
                th_sendtare_15();
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception E)
            {
                Messages = "POS_L15去皮异常:" + E.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 设置零点
        /// </summary>
        public override void SendZero()
        {
            // The result of SendZero is ignored; Returns is FAILED only when the call throws.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                th_sendzero_15();
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception E)
            {
                Messages = "POS_L15清零异常:" + E.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }


    }
}
