/*
 * Reads a PC scale, defaulting InitParam.Com to COM2, and parses its frames the same way as
 * Elanda_PC100: at least 16 buffered bytes, a 0x01 0x02 header, byte 2 equal to 0x53 for stable
 * and an ASCII gross weight in bytes 3–9. Zero and tare send two-byte commands through
 * SendDataToScale and log exceptions.
 */
namespace K.WeighService
{
	using K.Service.Dtos.Weight;
	using K.Service.Enums;
	using System;
	using System.Globalization;
	using System.Text;

	public class HengDing_1800 : CommonProtocol
	{
        public HengDing_1800()
        {
			InitParam.Com = "COM2";
		}

		public override ScaleTypeModel GetScaleType()
		{
			return new ScaleTypeModel(nameof(HengDing_1800), "衡顶_1800-PC秤", ScaleTypeEnum.PC);
		}
		protected override void GetWeight()
		{
			if (!SerialPortCurrentInstance.IsOpen)
			{
				return;
			}

			// Reading the whole buffer means only a frame starting at byte 0 is decoded; further
			// frames in the same read are ignored.
			var arrTemp = new Byte[SerialPortCurrentInstance.BytesToRead];
			SerialPortCurrentInstance.Read(arrTemp, 0, arrTemp.Length);
			// 确认称重返回数据的长度为16
			if (arrTemp.Length >= 16)
			{
				GetWeight(arrTemp);
			}
		}

		//获取AD重量值
		private void GetWeight(byte[] arrTemp)
		{
			try
			{
				//// 步骤1：判断数组前前两位
				if (arrTemp[0] != 0x01 || arrTemp[1] != 0x02)
				{
					// A wrong header leaves WeightOut and IsStable as they were.
					return;
				}

				// 步骤2：稳定值真假断定
				IsStable = (arrTemp[2] == 0x53);

				// 步骤3：毛重值获取及发送
				WeightOut = Convert.ToDecimal(Encoding.ASCII.GetString(arrTemp, 3, 7), CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				Log.WriteLog("衡顶PC秤_1800", "GetScaleReturnParams: " + ex);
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
				Log.WriteLog("衡顶PC秤_1800清零", "SendZero ：" + ex);
			}
		}

		//去皮
		public override void SendTare(string rbuf)
		{
			try
			{
				byte[] sentBytes = new byte[] { 0xff, 0x0b };
				SendDataToScale(sentBytes);
			}
			catch (Exception ex)
			{
				Log.WriteLog("衡顶PC秤_1800去皮", "SendTare ：" + ex);
			}
		}
	}
}
