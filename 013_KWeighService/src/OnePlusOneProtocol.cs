/*
 * Shared base for several scale models that talk to the scale through a native SDK instead of raw
 * serial data. Open passes PortName to the SDK and records success in IsOpened. GetWeight polls a
 * comma-separated result string and updates stability, weight and tare from it, and the zero and
 * tare commands pass straight through. Subclasses supply only the scale type.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace K.WeighService
{
    public abstract class OnePlusOneProtocol : CalculateWeight
    {

        private const string DllName = "ScalesSDK.dll";


        /// <summary>
        /// Each model must report its own scale type. Opening, reading and commands are shared.
        /// </summary>
        public abstract override ScaleTypeModel GetScaleType();
        /// <summary>
        /// 打开SDK
        /// </summary>
        /// <param name="sConnect"></param>
        /// <returns></returns>
        [DllImport(DllName, EntryPoint = "OPO_Open")]
        private static extern int OPO_Open(string sConnect);

        //关闭SDK

        [DllImport(DllName, EntryPoint = "OPO_Close")]
        private static extern int OPO_Close();

        [DllImport(DllName, EntryPoint = "OPO_GetResult")]
        private static extern int OPO_GetResult(StringBuilder sWeight);


        /// <summary>
        /// 清零（置零）
        /// </summary>
        /// <returns></returns>
        [DllImport(DllName, EntryPoint = "OPO_Zero")]
        private static extern int OPO_Zero();

        //去皮

        [DllImport(DllName, EntryPoint = "OPO_Tare")]
        private static extern int OPO_Tare();




        protected OnePlusOneProtocol()
        {
            // Every model on this protocol starts with COM2 in InitParam unless something later
            // changes it.
            InitParam.Com = "COM2";
        }
        public override void Open()
        {
            try
            {
                if (IsOpened)
                {
                    return;
                }

                // Only a return of 1 counts as opened. Any other value leaves IsOpened false, so a
                // later Open call tries again.
                IsOpened = OPO_Open(PortName) == 1;

            }
            catch (Exception e)
            {
                Log.WriteLog("OnePlusOne_CP1", "Open打开异常：" + e.Message);
                return;
            }
        }
        public override void Close()
        {


            try
            {
                if (!IsOpened)
                {
                    return;
                }


                // The SDK's return value is ignored, so IsOpened is cleared whenever the call does
                // not throw.
                OPO_Close();
                IsOpened = false;
            }
            catch (Exception ex)
            {
                Log.WriteLog("OnePlusOne_CP1：", "\n请求关闭端口过程出错。\n错误原因：" + ex.Message);
                return;
            }
        }


        protected override void GetWeight()
        {
            try
            {
                var buffer = new StringBuilder(100);

                // Only a non-zero return is parsed. A zero return leaves weight, tare and
                // stability as they were.
                if (OPO_GetResult(buffer) != 0)
                {

                    // Fields are read by position: index 1 is the stability flag, 4 the weight and
                    // 5 the tare. For example, a six-field reading with "S" in field 1 and "1.250"
                    // in field 4 is marked stable and sets WeightOut to 1.250. Shorter readings
                    // set only the fields they reach.
                    string[] strs = buffer.ToString().Split(',');
                    for (int i = 0; i < strs.Length; i++)
                    {
                        switch (i)
                        {
                            case 1:
                                // IsStable follows the stability field of each reading.
                                IsStable = strs[i] == "S";
                                break;
                            case 4:
                                // A field that is not a number throws into the catch below.
                                // IsStable may already be updated by then, and the later fields
                                // are not parsed.
                                WeightOut = Convert.ToDecimal(strs[i].Trim(), CultureInfo.InvariantCulture);
                                break;
                            case 5:
                                TareWeight = Convert.ToDecimal(strs[i].Trim(), CultureInfo.InvariantCulture);
                                break;
                            default:
                                break;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Log.WriteLog("OnePlusOne_CP1", "取重错误。错误原因：\n错误原因：" + e.Message);
            }
        }

        public override void SendTare(string rBuf)
        {
            try
            {
                // The rBuf argument is not used and the SDK's return value is ignored. Only
                // exceptions are logged.
                OPO_Tare();


            }
            catch (Exception ex)
            {
                Log.WriteLog("OnePlusOne_CP1", $"SendTare 去皮：{ex}");
            }
        }
        public override void SendZero()
        {
            try
            {
                // The return value is ignored. Only exceptions are logged.
                OPO_Zero();

            }
            catch (Exception ex)
            {
                Log.WriteLog(" OnePlusOne_CP1", $"SendZero 清零：{ex}");
            }

        }
    }
}
