/*
 * Reads a scale through dlltest.dll. Its openport takes no arguments, so the PortName and BaudRate
 * stored by ScaleInit appear only in log and message text. Open marks the scale open only when
 * openport returns 1, and Close calls closeport before clearing the flag. GetScaleReturnParams
 * fills weight and tare from integers that read_standard_C writes through references. The tare,
 * preset-tare and zero methods call the DLL without checking isOpen or any result, so only an
 * exception makes them report FAILED.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.InteropServices;
using Km_CalculateWeightScale.Km_ScaleAll;
using Km_CalculateWeightScale;
namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class i_PS : CalulateWeight
    {
        //PS程序中用到的参数
        public static string ScaleNameType = "石田-i_PS-计价秤*i_PS";

        //打开端口
        [DllImport("dlltest.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "openport")]
        private static extern int st_openport();

        //如果端口打开，则关闭端口。
        [DllImport("dlltest.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "closeport")]
        private static extern void st_closeport();

        //电子秤去零
        [DllImport("dlltest.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "setzero")]
        private static extern int st_setzero();
        //电子秤去皮

        [DllImport("dlltest.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "settare")]
        private static extern int st_settare();
        //数字去皮
        [DllImport("dlltest.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "setdigittare")]
        private static extern int st_setdigittare(Int32 digitare);


        //获取重量
        [DllImport("dlltest.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "read_standard_C")]
        private static extern int st_read_standard_C(ref Int32 Pweight, ref Int32 Ptare);


        // 当前秤是否已经打开
        public bool isOpen = false;

        public i_PS()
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
               {"OddEven", "0"},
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
              Km_ScaleLog.WriteLog("i_PS的ScaleInit：","初始参数为空",null);
              Messages = "i_PS的ScaleInit：初始参数为空";
              Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                // The order is baud rate, data bits, port name. For example, {"9600", "8", "COM1"}
                // gives BaudRate 9600 and PortName "COM1". A null array passes the check above and
                // throws here, so the catch's exception text replaces the empty-parameter message.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception E)
            {
                Km_ScaleLog.WriteLog("i_PS", "ScaleInit: " + E.ToString(),null);
                Messages = "i_PS的ScaleInit：" + E.ToString();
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
                // When already open, nothing is called and the method returns SUCCESS with an
                // empty message.
                if (isOpen == false)
                {

                       // Only a return of 1 from openport counts as opened; otherwise isOpen stays
                       // false, so a later Open calls openport again.
                       isOpen = (st_openport() == 1);
                       Km_ScaleLog.WriteLog("i_PS", "请求打开端口状态：" + PortName + BaudRate.ToString(),null);
                       if (isOpen ==false)
                       {
                           Messages = "i_PS请求打开端口失败：" + PortName + BaudRate.ToString();
                           Returns = ScaleFunctionReturnValue.FAILED;
                       }
                       else
                       {
                           Messages = "i_PS请求打开端口成功：" + PortName + BaudRate.ToString();
                           Returns = ScaleFunctionReturnValue.SUCCESS;
                       }
                    
                }
            }
            catch (Exception E)
            {
                Km_ScaleLog.WriteLog("i_PS", "请求打开端口状态异常：" + isOpen.ToString() + E.Message,null);
                Messages = "i_PS请求打开端口状态异常：" + isOpen.ToString() + E.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 请求关闭端口
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            Km_ScaleLog.WriteLog("i_PS", "CloseBegin", null);
            try
            {
                // 如果端口是打开的，则关闭端口
                if (isOpen == true)
                {

                    // closeport is called only while isOpen is true, and the flag is cleared right
                    // after, so a second Close does not call it again.
                    st_closeport();
                    isOpen = false;
                    Km_ScaleLog.WriteLog("i_PS", "Close关闭成功", null);
                    Messages = "i_PS请求关闭端口成功";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception E)
            {
                MessageOut = MessageOut + "\n请求关闭端口过程出错。\n错误原因：" + E.Message;
                Km_ScaleLog.WriteLog("i_PS", "请求关闭端口异常" + E.Message, null);
                Messages = "i_PS请求关闭端口异常：" + E.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            Km_ScaleLog.WriteLog("i_PS", "CloseEnd", null);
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
            // -1 marks a failed read. If the DLL itself writes -1 as the weight, that value takes
            // the same failure branch below.
            decimal weightValue = -1;
            int Pweight = 0;
            // Both values are passed by reference to read_standard_C, whose int return value is
            // not checked.
            int Ptare = -1;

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
                
                st_read_standard_C(ref Pweight, ref Ptare);
                // An int's text is never empty, so whenever the DLL call returns without throwing,
                // the values are taken and the reading is marked stable.
                if (Pweight.ToString() != "")
                {
                    // The raw integers are used without scaling; for example, Pweight 1250 becomes
                    // Weight "1250".
                    weightValue = Convert.ToDecimal(Pweight);
                    tare = Convert.ToDecimal(Ptare);
                    isStable = true;
                }

            }
            catch (System.Exception E)
            {
                Km_ScaleLog.WriteLog("i_PS", "GetWeightFromScale的GetWeight方法，电子秤称重：" + restInfo + E.Message, null);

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
                Messages = "i_PS请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
          
            // isZero, isSuttle, isOverLoad and isBelowLoad are never set in this class, so those
            // entries are always "False".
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
            // rbuf is not used, and the result of settare is discarded.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                
                st_settare();
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception E)
            {
                Messages = "i_PS去皮异常:" + E.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 数字去皮
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendPreTare(string rbuf)
        {
            // rbuf must be an integer string. For example, "150" sends 150 to setdigittare. A null
            // rbuf becomes 0 through Convert.ToInt32. Non-numeric or out-of-range text throws and
            // ends FAILED.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                st_setdigittare(Convert.ToInt32(rbuf));
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception E)
            {
                Messages = "ACS_S210去皮异常:" + E.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 设置零点
        /// </summary>
        public override void SendZero()
        {
            // The result of setzero is ignored; only an exception yields FAILED.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                st_setzero();
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception E)
            {
                Messages = "i_PS清零异常:" + E.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
    }
}
