using Km_ScaleCommu;
using System;
using System.Globalization;
using System.Collections.Generic;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 太航电子秤PC秤ACS_AA_JJ计价秤，dll接口
    /// </summary>
    public class ACS_AA_JJ : CalulateWeight
    {
        /// <summary>
        /// The text after '*' is the class name, ACS_AA_JJ. The text before it is the label for the
        /// scale.
        /// </summary>
        public static string ScaleNameType = "太航-ACS_AA_JJ-PC秤*ACS_AA_JJ";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、其他设置无要求\r\n注意：打印使用指令打印，可根据情况自行选择";


        //库函数
        //read_port（从秤读取重量）
        //port：端口号
        //str：参数字符串
        //返回值：重量字符串
        [System.Runtime.InteropServices.DllImport("myport.dll")]
        private static extern IntPtr read_port(int port, string str);

        /// <summary>
        /// 默认参数对应的电子秤类型（对应本类型的电子秤，必须提供默认串口参数属性功能，返回本类型电子秤默认参数）
        /// 供UI调用返回默认电子秤的串口参数
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // This scale uses 8 data bits and 1 stop bit by default. The PC_BOX and PS1 defaults
            // use 7 and 0.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("WeighPort", "COM1");
            dict.Add("BaudRate", "9600");
            dict.Add("DataLength", "8");
            dict.Add("StopLength", "1");
            dict.Add("OddEven", "0");
            return dict;
        }



        /// <summary>
        /// 打开端口: read_port opens the port on each poll, so there is nothing to open here.
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
        }

        /// <summary>
        /// 获取电子秤返回数据
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            dictParams = new Dictionary<string, string>();
            string rbuf = "";
            try
            {
                // All digits after "COM" are taken as the port number, so "COM3" gives 3 and
                // "COM12" gives 12. An empty or shorter name throws and is logged.
                rbuf = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(read_port(Convert.ToInt32(PortName.Substring(3)), ""));

                if (!string.IsNullOrEmpty(rbuf))
                {
                    // IsStable and IsZero are inherited members. They are never set back to false
                    // here, so a true from an earlier reading carries over when a later read is
                    // empty; that read is reported as a failure.
                    IsStable = true;
                    // A reply that is not a plain decimal number throws, and the catch logs the
                    // raw text.
                    weightOut = Convert.ToDecimal(rbuf, CultureInfo.InvariantCulture);
                    if (weightOut == 0)
                    {
                        IsZero = true;
                    }
                    else
                    {
                        IsZero = false;
                    }
                }
                else
                {
                    Messages = "太航ACS_AA_JJ" + "GetWeightFromScale 返回取重数据为空";
                    Returns = (int)ReturnEnum.Error;
                }
            }
            catch (System.Exception ex)
            {
                string errorMsg = "异常:" + ex.Message.ToString();
                string log = "GetWeightFromScale 返回取重完整数据：" + rbuf + errorMsg;
                Km_ScaleLog.WriteLog("太航ACS_AA_JJ", log, null);

                Messages = "太航ACS_AA_JJ" + log;
                Returns = (int)ReturnEnum.Error;
            }

            //过渡被动赋值
            WeightOut = weightOut;
            // The raw reply is logged on every poll, including empty ones.
            Km_ScaleLog.WriteLog("太航ACS_AA_JJ", rbuf, null);

            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // "f3" formats with three decimals: 1.5 becomes "1.500" and 0 becomes "0.000".
            dictParams.Add("Weight", weightOut.ToString("f3"));
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
        }
    }
}
