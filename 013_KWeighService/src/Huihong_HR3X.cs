/*
 * Drives a PC scale and its printer through pos_ad_dll.dll, loaded from the Huihong_HR3X folder,
 * with no serial port handled here. Open probes the DLL with read_baseinfo and marks the scale
 * opened only if that call does not throw. GetWeight reads a 32-byte buffer and, only on result
 * 240, parses status bit 0 for stability and splits the text after it on 'P' and NUL into weight
 * and tare. Print opens the printer, sends the text, starts printing and closes it again, all in
 * one call.
 */
namespace K.WeighService
{
	using K.Service.Dtos.Weight;
	using K.Service.Enums;
	using System;
	using System.Globalization;
	using System.Runtime.InteropServices;
	using System.Text;

	public class Huihong_HR3X : CalculateWeight
	{
		[DllImport(@"Huihong_HR3X\pos_ad_dll.dll", EntryPoint = "read_standard_stdcall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int read_standard_stdcall(Byte[] str);

		//零点设定
		[DllImport(@"Huihong_HR3X\pos_ad_dll.dll", EntryPoint = "send_zero", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int send_zero();

		[DllImport(@"Huihong_HR3X\pos_ad_dll.dll", EntryPoint = "set_tare_bykey", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int set_tare_bykey(Byte[] buf);

		[DllImport(@"Huihong_HR3X\pos_ad_dll.dll", EntryPoint = "read_baseinfo", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int read_baseinfo(Byte[] buf);

		//打开钱箱
		[DllImport(@"Huihong_HR3X\pos_ad_dll.dll", EntryPoint = "OpenCashDrawerEx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		static extern int OpenCashDrawerEx();

		// 打开打印机
		[DllImport(@"Huihong_HR3X\pos_ad_dll.dll", EntryPoint = "OpenPrinter", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		static extern int OpenPrinter();

		// 关闭打印机
		[DllImport(@"Huihong_HR3X\pos_ad_dll.dll", EntryPoint = "ClosePrinterEx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		static extern int ClosePrinterEx();

		//打印文本
		[DllImport(@"Huihong_HR3X\pos_ad_dll.dll", EntryPoint = "PrintText", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		static extern int PrintText(Byte[] str, int FontSize);

		//打印文本(按纸宽进行打印) 
		[DllImport(@"Huihong_HR3X\pos_ad_dll.dll", EntryPoint = "PrintTextByPaperWidth", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		static extern int PrintTextByPaperWidth(Byte[] str, int FontSize, int PaperWidth);

		//开始打印标签纸
		[DllImport(@"Huihong_HR3X\pos_ad_dll.dll", EntryPoint = "BeginPrint", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		static extern int BeginPrint(int PrintType);

		//图像打印(标签纸模式)
		[DllImport(@"Huihong_HR3X\pos_ad_dll.dll", EntryPoint = "PrintLabelImage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		static extern int PrintLabelImage(Byte[] ImageData, int ImageDataBytes, int LabelPaperWidth, int LabelAngle);

		//打印位图-标签纸模式
		[DllImport(@"Huihong_HR3X\pos_ad_dll.dll", EntryPoint = "PrintBitmapFile", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		static extern int PrintBitmapFile(Byte[] BmpFileName, int LabelAngle);


		public Huihong_HR3X()
		{
			InitParam.Com = "COM2";
		}


		public override ScaleTypeModel GetScaleType()
		{
			return new ScaleTypeModel(nameof(Huihong_HR3X), "辉宏HR3X-PC秤", ScaleTypeEnum.PC, true);
		}

		public override void Open()
		{
			try
			{
				// Any exception, such as the DLL failing to load, is swallowed and IsOpened is
				// left as it was.
				read_baseinfo(new Byte[255]);
				IsOpened = true;
			}
			catch (Exception)
			{

			}
		}

		public override void Close()
		{

		}

		/// <summary>
		/// The parser reads status from byte 0 of this buffer and text from bytes 1–31.
		/// </summary>
		protected override void GetWeight()
		{
			//采用dll读取称重值
			Byte[] data = new Byte[32];
			int result = read_standard_stdcall(data);

			// -2 and -1 only clear IsStable and keep the last weight; codes other than these and
			// 240 change nothing.
			switch (result)
			{
				//返回不稳定状态 
				case -2:
					{
						IsStable = false;
						return;

					}

				//返回超量程/总重为负状态
				case -1:
					{
						IsStable = false;
						return;

					}

				// 读取称重值并判断重量是否稳定并解析返回数据并发送处理
				case 240:
					{
						GetWeight(data);
						break;
					}

				default:
					{
						break;
					}
			}
		}

		private decimal GetWeight(byte[] resultByte)
		{
			decimal retValue = 0;
			if (string.IsNullOrEmpty(CharTranslateUtil.BytesToString(resultByte)))
			{
				this.IsStable = false;
			}
			try
			{
				byte status = resultByte[0];
				// Bit 0 of the status byte decides: 0x01 or 0x03 means stable, 0x02 unstable.
				this.IsStable = ((status & 0x01) == 0x01) ? true : false;

				string resultValue = System.Text.Encoding.Default.GetString(resultByte, 1, resultByte.Length - 1);

				if (string.IsNullOrEmpty(resultValue))
				{
					return retValue;
				}

				// Example: "1.250P0.100" followed by NULs splits into "1.250", "0.100" and empty
				// parts, giving WeightOut 1.250 and TareWeight 0.100. Without a 'P', the second
				// part is empty, the tare parse throws and 0 is returned with WeightOut already
				// updated.
				string[] parts = resultValue.Split(new char[] { 'P', '\0' });

				this.WeightOut = Convert.ToDecimal(parts[0], CultureInfo.InvariantCulture);

				this.TareWeight = Convert.ToDecimal(parts[1], CultureInfo.InvariantCulture);

				return retValue;
			}
			catch (Exception)
			{
				return 0;
			}

		}

		public override void SendZero()
		{
			send_zero();
		}

		public override void SendTare(string rbuf)
		{
			// The tare text is converted to ASCII bytes before being passed to set_tare_bykey.
			set_tare_bykey(CharTranslateUtil.StrToAsciiByte(rbuf));
		}

		public override void OpenCashDrawer()
		{
			bool result = OpenCashDrawerEx().ToString() == "240";
		}

		/// <summary>
		/// Opens the printer, prints at font size 24, starts with print type 0 and closes it, so
		/// each call stands alone and needs no prior Connect.
		/// </summary>
		public override void Print(Byte[] buffer)
		{
			OpenPrinter();
			PrintText(buffer, 24);
			BeginPrint(0);
			Disconnect();
		}



		/// <summary>
		/// Only opens the printer; pair it with Disconnect, which closes it.
		/// </summary>
		public void Connect(String printerName, String com, String baudRateStr)
		{
			OpenPrinter();
		}

		public void Disconnect()
		{
			ClosePrinterEx();
		}

		private struct _ADInfo
		{
			private short status;                            //返回状态值
			private short GEO;                               //重力加速度值
			private string ver;                              //SDK.DLL 版本号
			private double Range1;                           //量程1
			private double Range2;                           //量程2
			private double Res1;                             //精度1
			private double Res2;                             //精度2
			private string time;                             //称体的最后时间
		}
	}
}
