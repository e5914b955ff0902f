/*
 * Parses a text stream from a PC scale whose readings are newline-separated lines that end in a
 * stability flag. GetWeight reads all available text, and the private overload scans it from the
 * newest line back, keeping an unfinished fragment in _saveData so it can be joined with the next
 * read.
 */
namespace K.WeighService
{
	using K.Service.Dtos.Weight;
	using K.Service.Enums;
	using System;
	using System.Globalization;
	using System.Linq;

	public class HengDing_300 : CommonProtocol
	{
		private string _saveData = "";
        public HengDing_300()
        {
			InitParam.Com = "COM2";
		}

		public override ScaleTypeModel GetScaleType()
		{
			return new ScaleTypeModel(nameof(HengDing_300), "衡顶_300PC秤", ScaleTypeEnum.PC);
		}

		
		protected override void GetWeight()
		{
			try
			{
				string result = SerialPortCurrentInstance.ReadExisting();
				WeightOut = GetWeight(result);
			}
			catch (Exception ex)
			{
				Log.WriteLog("衡顶PC秤_300", "GetScaleReturnParams: " + ex);
			}
		}


		//获取AD重量值
		private decimal GetWeight(string resultValue)
		{
			IsStable = false;
			decimal Weight = WeightOut;
			if (string.IsNullOrEmpty(resultValue))
			{
				return WeightOut;
			}
			try
			{
				if (_saveData.Length > 0)
				{
					resultValue = _saveData + resultValue;
				}
				string[] retArr = resultValue.Split('\n');
				// Example: " 12.345S\n 1.2" splits into two lines; " 1.2" is too short, so it is
				// saved, then "12.345S" gives weight 12.345 and IsStable true, and " 1.2" is
				// prepended to the next read.
				for (int i = retArr.Length - 1; i >= 0; i--)
				{
					if (retArr[i].Contains(".") && retArr[i].Trim().Length >= 7)
					{
						string str = retArr[i].Trim();
						string strWeight = str.Substring(0, str.Length - 1).Trim();
						string SpStr = str.Substring(str.Length - 1, 1).Trim();
						IsStable = SpStr == "S" ? true : false;
						if (!string.IsNullOrEmpty(strWeight))
						{
							// Removes a gap between sign and digits, turning "- 1.234" into
							// "-1.234".
							if (strWeight.Contains("-"))
							{
								strWeight = strWeight.Replace(" ", "");
							}
							Weight = Convert.ToDecimal(strWeight, CultureInfo.InvariantCulture);
						}
						if (retArr.Length - 1 == i)
						{
							_saveData = "";
						}
						break;
					}
					_saveData = retArr[i];
				}
				return Weight;
			}
			catch (Exception ex)
			{
				Log.WriteLog("衡顶PC秤_300", " GetWeight: " + ex);
				// Returning 0 here sets WeightOut to 0 in the caller.
				return 0;
			}
		}

		//清零
		public override void SendZero()
		{
			try
			{
				byte[] sentBytes = new byte[] { 0xff, 0x0a };
				SendDataToScale(sentBytes);
			}
			catch (Exception ex)
			{
				Log.WriteLog("衡顶PC秤_300清零", "SendZero ：" + ex);
			}
		}

		//去皮
		public override void SendTare(string rBuf)
		{
			try
			{
				byte[] sentBytes = new byte[] { 0xff, 0x0b };
				SendDataToScale(sentBytes);
			}
			catch (Exception ex)
			{
				Log.WriteLog("衡顶PC秤_300去皮", "SendTare ：" + ex);
			}
		}


	}
}
