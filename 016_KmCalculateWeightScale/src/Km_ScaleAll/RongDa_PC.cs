/*
 * Reads a price-computing scale through native pcboxdllv1.dll calls. These open the port by
 * number, return weights and status as integers, and accept tare and zero commands. ScaleInit
 * stores the port name. Open turns the digits of that name into the number the DLL needs and
 * records success in isOpen. Close shuts the DLL's port only while isOpen is set.
 * GetScaleReturnParams gets net weight, tare and status integers from one DLL call and divides the
 * weights by 1000. SendTare and SendZero forward to the DLL.
 */
using Km_ScaleCommu;
using System;
using System.Collections.Generic;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 容大电子秤计价秤，PC_BOX 接口
    /// </summary>
    public class RongDa_PC : CalulateWeight
    {
        public static string ScaleNameType = "容大-计价秤*RongDa_PC";
        public static string ScaleTip = "1、端口默认为COM4，可根据情况自行选择\r\n2、波特率：9600\r\n3、其他设置无要求\r\n注意：打印使用指令打印，可根据情况自行选择";
        /// <summary>
        /// isOpen records whether pcbox_InitAndOpenComm reported success for this instance. Open
        /// and Close check it so that they never open or close twice.
        /// </summary>
        public bool isOpen = false;

        /// <summary>
        /// PC_BOX开口
        /// </summary>
        [System.Runtime.InteropServices.DllImport("pcboxdllv1.dll")]
        private static extern int pcbox_InitAndOpenComm(int comn);
        /// <summary>
        /// PC_BOX关口
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("pcboxdllv1.dll")]
        private static extern int pcbox_CloseComm();
        /// <summary>
        /// 去包
        /// </summary>
        [System.Runtime.InteropServices.DllImport("pcboxdllv1.dll")]
        private static extern void pcbox_tare();
        /// <summary>
        /// 归零
        /// </summary>
        [System.Runtime.InteropServices.DllImport("pcboxdllv1.dll")]
        private static extern void pcbox_zero();

        /// <summary>
        /// 复位零
        /// </summary>
        [System.Runtime.InteropServices.DllImport("pcboxdllv1.dll")]
        private static extern void pcbox_reset();
        /// <summary>
        /// 取重量
        /// </summary>
        /// <param name="NetWeight"></param>
        /// <param name="TareWeight"></param>
        /// <param name="IsStable"></param>
        /// <param name="AtZero"></param>
        /// <param name="AtTare"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("pcboxdllv1.dll")]
        private static extern int pcbox_GetWeight(ref int NetWeight, ref int TareWeight, ref int IsStable, ref int AtZero, ref int AtTare);


        /// <summary>
        /// COM4 is the default port. DataLength, StopLength and OddEven are offered to the UI, but
        /// no method here passes them to the DLL, which receives only a port number.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("WeighPort", "COM4");
            dict.Add("BaudRate", "9600");
            dict.Add("DataLength", "7");
            dict.Add("StopLength", "0");
            dict.Add("OddEven", "0");
            return dict;
        }


        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // The status panel and the stable, zero and Suttle indicators are hidden even though
            // GetScaleReturnParams fills those flags. Dictionary.Add throws if any of these keys
            // is already present.
            ControlParams.Add("PanelWeightState", "false");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");

            ControlParams.Add("lblWeightState", "false");
            //
            ControlParams.Add("plStable", "false");
            ControlParams.Add("lblStable", "false");
            //
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            //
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

        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            // A null array is logged here, then indexing it inside the try throws. The catch
            // rewrites Messages with the exception text and Returns stays Error.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("RongDa_PC的ScaleInit：", "初始参数为空", null);

                Messages = "RongDa_PC的ScaleInit：初始参数为空";
                Returns = (int)ReturnEnum.Error;
            }
            // Only the first three entries are read: baud rate, data bits and port name. Baud rate
            // and data bits are stored but never reach the DLL. PortName is the value Open depends
            // on.
            try
            {
                //波特率
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                //数据位
                DataBits = Convert.ToInt32(comParams[1].ToString());
                //端口名
                PortName = Convert.ToString(comParams[2].ToString());

                Messages = "";
                Returns = (int)ReturnEnum.Succee;
            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("RongDa_PC", "ScaleInit: " + ex.ToString(), null);
                Messages = "RongDa_PC的ScaleInit：" + ex.ToString();
                Returns = (int)ReturnEnum.Error;

            }
        }

        public override void Open()
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            try
            {
                // When the port is already open, Open does nothing more and keeps Success.
                if (isOpen == false)
                {
                    // All characters after the first three become the port number, so "COM4" gives
                    // 4 and "COM12" gives 12. A name of three characters or less, or with
                    // non-digits after them, throws into the catch.
                    int nCom = Convert.ToInt32(PortName.Substring(3));
                    //PC_BOX　请求打开端口成功与否的标志
                    isOpen = (pcbox_InitAndOpenComm(nCom) == 1) ? true : false;
                    Km_ScaleLog.WriteLog("RongDa_PC", "请求打开端口状态：" + PortName + BaudRate.ToString(), null);


                    if (isOpen == false)
                    {
                        Messages = "RongDa_PC请求打开端口失败：" + PortName + BaudRate.ToString();
                        Returns = (int)ReturnEnum.Error;
                    }
                    else
                    {
                        Messages = "RongDa_PC请求打开端口成功：" + PortName + BaudRate.ToString();
                        Returns = (int)ReturnEnum.Succee;
                    }

                }
            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("RongDa_PC", "请求打开端口状态异常：" + isOpen.ToString() + ex.Message, null);

                Messages = "RongDa_PC请求打开端口状态异常：" + isOpen.ToString() + ex.Message;
                Returns = (int)ReturnEnum.Error;
            }
        }

        public override void Close()
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            Km_ScaleLog.WriteLog("RongDa_PC", "CloseBegin", null);
            try
            {
                // isOpen is cleared after pcbox_CloseComm whatever that call returns, so a later
                // Open calls pcbox_InitAndOpenComm again.
                if (isOpen == true)
                {
                    pcbox_CloseComm();
                    isOpen = false;
                    Km_ScaleLog.WriteLog("RongDa_PC", "Close关闭成功", null);
                    Messages = "RongDa_PC请求关闭端口成功";
                    Returns = (int)ReturnEnum.Succee;
                }
            }
            catch (Exception ex)
            {
                MessageOut += "\n请求关闭端口过程出错。\n"
                          + "错误原因：" + ex.Message;
                Km_ScaleLog.WriteLog("RongDa_PC", "请求打开端口异常" + ex.Message, null);
                Messages = "RongDa_PC请求打开端口异常：" + ex.Message;
                Returns = (int)ReturnEnum.Error;
            }
            Km_ScaleLog.WriteLog("RongDa_PC", "CloseEnd", null);

        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            //定义皮重
            decimal TareWeight = 0;

            // These locals hide the inherited status members. Every call starts from Weight -1,
            // tare 0 and all flags false, and that is what the caller gets when the DLL call fails
            // or throws.
            decimal Weight = -1;
            //定义秤稳定状态标志
            bool IsStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;
            dictParams = new Dictionary<string, string>();
            try
            {
                int NetWeight = 0;
                //定义一个皮重指标变量
                int pi = 0;
                //定义一个清零状态
                int pZero = 0;
                //定义一个去皮状态
                int pSuttle = 0;
                //定义一个稳定状态
                int pStable = 0;

                // The local names differ from the DLL's parameters: pi receives TareWeight,
                // pStable IsStable, pZero AtZero and pSuttle AtTare.
                int nRet = pcbox_GetWeight(ref NetWeight, ref pi, ref pStable, ref pZero, ref pSuttle);

                // A return of 3 marks an overload. Because 3 is also positive, the weights are
                // still read below, so an overloaded reading reports both IsOverLoad and a weight.
                if (nRet == 3)
                {
                    IsOverLoad = true;
                }

                // A zero or negative return leaves Weight at -1, TareWeight at 0 and the other
                // flags false, and Returns is still Success.
                if (nRet > 0)
                {
                    // The integers are divided by 1000 as decimals. For example, NetWeight 1250
                    // gives 1.25 and pi 50 gives 0.05.
                    Weight = Convert.ToDecimal(NetWeight) / 1000;//电子秤称出的总重量
                    TareWeight = Convert.ToDecimal(pi) / 1000;//取得皮重量
                    IsStable = (pStable > 0) ? true : false;//稳定标志
                    IsZero = (pZero > 0) ? true : false;//零标志
                    // IsSuttle is derived from a nonzero tare value. It does not come from the
                    // AtTare flag in pSuttle.
                    IsSuttle = (TareWeight != 0) ? true : false;
                }

            }
            catch (System.Exception e)
            {
                // The message is passed as WriteLog's first argument, with an empty second
                // argument.
                Messages = "RongDa_PC GetScaleReturnParams方法电子秤称重:" + e.Message;
                Km_ScaleLog.WriteLog(Messages, "", null);
                Returns = (int)ReturnEnum.Error;
            }
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // Weight -1 means no reading. Decimal's default formatting keeps the places the
            // division produced, so a reading shows as 1.25.
            dictParams.Add("Weight", Weight.ToString());
            dictParams.Add("TareWeight", TareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);


        }
        /// <summary>
        /// 电子秤去包
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            try
            {
                // pcbox_tare returns no status, so Success only means the call did not throw.
                pcbox_tare();
                Messages = "";
                Returns = (int)ReturnEnum.Succee;
            }
            catch (Exception ex)
            {

                Messages = "RongDa_PC去皮异常:" + ex.Message.ToString();
                Returns = (int)ReturnEnum.Error;
            }

        }
        /// <summary>
        /// 电子秤清零
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            try
            {
                // pcbox_zero returns no status either, so Success here only means the call
                // returned without an exception.
                pcbox_zero();

                Messages = "";
                Returns = (int)ReturnEnum.Succee;
            }
            catch (Exception ex)
            {

                Messages = "RongDa_PC清零异常:" + ex.Message.ToString();
                Returns = (int)ReturnEnum.Error;
            }

        }
    }
}
