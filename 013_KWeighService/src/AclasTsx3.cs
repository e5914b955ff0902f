/*
 * Reads a PC scale through ScaleProvider, opened under the device name "unitScale", taking weight
 * and tare in one call. Stability is inferred, not reported: a reading counts as stable when it
 * equals the previous one. The static isGetWeight flag makes GetWeight skip polling while SendTare
 * runs.
 */
using System;
using K.Service.Dtos.Weight;
using K.Service.Enums;

namespace K.WeighService
{
    /// <summary>
    /// Aclas独有
    /// </summary>
    public class AclasTsx3 : CalculateWeight
    {

        public AclasTsx3()
        {
            InitParam.DataBits = "7";
        }

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("AclasTsx3","顶尖-AclasTsx3-PC秤",ScaleTypeEnum.PC);
        }

        public override void Open()
        {
            try
            {
                if (IsOpened)
                {
                    return;
                }

                // A false result leaves the scale closed with no log; only an exception is logged.
                if (ScaleProvider.Open("unitScale"))
                {
                    IsOpened = true;
                    Log.WriteLog(string.Format("AclasTsx3:"), "请求打开：" + IsOpened);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("AclasTsx3"), "从 HKLM\\SOFTWARE\\OLEforRetail\\ServiceOPOS\\Scale 注册表查找有效的设备名称 unitScale 失败,请安装驱动后再尝试。请求打开：" + IsOpened + ex.Message);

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

                // IsOpened is cleared before ScaleProvider.Close, so it stays cleared even when
                // Close throws.
                IsOpened = false;
                ScaleProvider.Close();
                Log.WriteLog(string.Format("AclasTsx3"), string.Format("Close关闭成功"));
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("AclasTsx3"), "请求关闭端口状态问题：" + IsOpened + ex.Message);

            }
        }

        /// <summary>
        /// Static, so every instance shares it; SendTare clears it and its finally block restores
        /// it.
        /// </summary>
        public static bool isGetWeight = true;

        protected override void GetWeight()
        {
            try
            {
                if (!isGetWeight)
                {
                    return;
                }

                decimal weight, tareWeight;
                ScaleProvider.ReadWeight(out weight, out tareWeight);
                // Compared before WeightOut is overwritten: 1.200 after 1.200 is stable, while
                // 1.205 after 1.200 is not.
                IsStable = WeightOut == weight;
                WeightOut = weight;
                TareWeight = tareWeight;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("AclasTsx3"), "GetWeightFromScale 返回取重完整数据：", ex);
            }
        }

        public override void SendZero()
        {
            try
            {
                ScaleProvider.SendZero();
                Log.WriteLog(string.Format("AclasTsx3"), string.Format("清零:SendZero"));
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("AclasTsx3清零"), "SendZero：", ex);
            }
        }

        public override void SendTare(string rbuf)
        {

            try
            {
                isGetWeight = false;
                ScaleProvider.SendTare();
                Log.WriteLog(string.Format("AclasTsx3"), string.Format("去皮:SendTare"));
                return;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("AclasTsx3去皮"), "SendTare：", ex);
                return;
            }
            finally
            {
                // Runs on success and on exception, so polling resumes after every tare attempt.
                isGetWeight = true;
            }

        }
    }
}
