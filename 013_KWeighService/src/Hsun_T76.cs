/*
 * Receives weight readings from a pricing scale by event rather than by polling. OpenAfter makes
 * DataReceived fire once 20 bytes are buffered, and the handler parses the first five characters
 * as thousandths into WeightOut while GetWeight stays empty. Stability is judged from the drift
 * between the newest reading and the one three readings earlier.
 */
namespace K.WeighService
{
	using K.Service.Dtos.Weight;
	using K.Service.Enums;
	using System;
	using System.Collections.Generic;
	using System.IO.Ports;
	using System.Threading;

	public class Hsun_T76 : CommonProtocol
	{
		private List<decimal> weightHistory = new List<decimal>();
        public Hsun_T76()
        {
			InitParam.Com = "Com4";
		}

		public override ScaleTypeModel GetScaleType()
		{
			return new ScaleTypeModel(nameof(Hsun_T76), "浩顺-T76-计价秤", ScaleTypeEnum.DrivePrint);
		}

		protected override void OpenAfter()
		{
			SerialPortCurrentInstance.ReceivedBytesThreshold = 20;
			SerialPortCurrentInstance.DataReceived += SerialPortCurrentInstance_DataReceived;
		}

		private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			ReadWeightFailCount = 0;
			string strValue = "test";
			try
			{
				strValue = SerialPortCurrentInstance.ReadExisting();
				Log.WriteLog("端口返回值：" + strValue);
				strValue = strValue.Trim();
				if (strValue.Length > 20)
				{
					strValue = strValue.Substring(0, 20);
				}

				if (strValue == "")
				{
					IsStable = false;
				}
				else
				{
					// Example: "01250..." gives 1250 / 1000 = 1.25; text shorter than five
					// characters throws and is logged.
					WeightOut = Convert.ToDecimal(strValue.Substring(0, 5)) / 1000;
					if (weightHistory.Count > 1024)
					{
						weightHistory.Clear();
					}
					weightHistory.Add(WeightOut);

					if (weightHistory.Count >= 4)
					{
						decimal drift = Math.Abs(weightHistory[weightHistory.Count - 4] - weightHistory[weightHistory.Count - 1]);
						// Readings of 1.250 and then 1.252 three readings later give a 0.002
						// drift, which is still stable; until four readings exist, IsStable keeps
						// its last value.
						IsStable = drift <= 0.002M ? true : false;
					}
				}

			}
			catch (Exception ex)
			{
				Thread.Sleep(100);
				Log.WriteLog("获取值：" + strValue + "错误：" + ex.Message);
			}
		}

		protected override void GetWeight()
		{
		}
	}
}
