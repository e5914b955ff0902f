/*
 * Drives a scale through the functions exported by RM5800PC.dll rather than a serial port, so
 * weighing and commands are direct DLL calls with nothing to set up. GetWeight fills a 32-byte
 * buffer with read_standard and, when the call returns 240, takes stability from bit 0 of byte 0
 * and parses gross weight and tare from fixed ASCII offsets into IsStable, WeightOut and
 * TareWeight. Zero, tare and cash-drawer commands each call one export, treat 240 as success and
 * log any other result or exception instead of throwing.
 */
namespace K.WeighService
{
	using K.Service.Dtos.Weight;
	using K.Service.Enums;
	using System;
	using System.Globalization;
	using System.Runtime.InteropServices;
	using System.Text;

	public class DiGiRM5800_Drive : CalculateWeight
	{
		//获取重量    
		[DllImport("RM5800PC.dll", EntryPoint = "read_standard", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int read_standard(Byte[] str);

		// 打开打印机
		[DllImport("RM5800PC.dll", EntryPoint = "OpenPrinter", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int OpenPrinter();

		//打印文本
		[DllImport("RM5800PC.dll", EntryPoint = "PrintText", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int PrintText(Byte[] str, int FontSize);

		// 关闭打印机
		[DllImport("RM5800PC.dll", EntryPoint = "ClosePrinterEx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int ClosePrinterEx();   

		//开始打印标签纸
		[DllImport("RM5800PC.dll", EntryPoint = "BeginPrint", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int BeginPrint(int PrintType);

		//打印图
		[DllImport("RM5800PC.dll", EntryPoint = "PrintBitmap", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int PrintBitmap(string bmpFilePath, int LabelAngle);

		//零点设定
		[DllImport("RM5800PC.dll", EntryPoint = "send_zero", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int send_zero();

		//设置去皮重（毛重-去皮重=净重）
		[DllImport("RM5800PC.dll", EntryPoint = "send_tare", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int send_tare(string rbuf);

		//打开钱箱
		[DllImport("RM5800PC.dll", EntryPoint = "OpenCashDrawerEx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int OpenCashDrawerEx();

		//切纸命令
		[DllImport("RM5800PC.dll", EntryPoint = "CutPaper", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int CutPaper();

		public override ScaleTypeModel GetScaleType()
		{
			return new ScaleTypeModel(nameof(DiGiRM5800_Drive), "寺岗RM-5800-驱动打印", ScaleTypeEnum.DrivePrint);
		}
		/// <summary>
		/// Left empty because no port or handle is held here; each operation calls the DLL
		/// directly.
		/// </summary>
		public override void Open()
		{
		}

		public override void Close()
		{
		}

		protected override void GetWeight()
		{
			// 设置获取返回缓冲区大小
			Byte[] data = new Byte[32];
			// 调用dll接口读取0-12位置的称重值
			try
			{
				//获取调用函数返回状态，"240"代表成功
				int result = read_standard(data);

				if (data.Length >= 18)
				{
					// The DLL reports success as 0xf0 (240); on any other result the previous
					// WeightOut, TareWeight and IsStable are kept.
					if (result == 0x000000f0)
					{
						//获取返回值0位置状态码
						int status = data[0];

						//获取当前称重值（取返回值1-7为称重总重数据）
						var weight = Convert.ToDecimal(Encoding.Default.GetString(data, 1, 7), CultureInfo.InvariantCulture);

						//读取称重皮重值（取返回值9-15为称重去皮重量数据）
						var tare = Convert.ToDecimal(Encoding.Default.GetString(data, 9, 7), CultureInfo.InvariantCulture);

						//判断返回值0位置状态码重量是否稳定
						IsStable = (status & 0x01) == 0x01;
						// Example: if byte 0 is 0x01, bytes 1–7 read "001.250" and bytes 9–15 read
						// "000.100", the result is IsStable true, WeightOut 1.250 and TareWeight
						// 0.100; a byte 0 of 0x00 would give unstable.
						WeightOut = weight;
						TareWeight = tare;
					}
				}
			}
			catch (Exception ex)
			{
				// Failures come from the DLL call or the Convert calls, both before any
				// assignment, so only stability is reset and the last weight and tare stay in
				// place.
				IsStable = false;
				string error = "异常:" + ex.Message;
				// The log carries the raw buffer text so the unparsed reply can be inspected.
				String message = "GetWeightFromScale 返回取重完整数据：" + error + Encoding.Default.GetString(data, 0, data.Length - 1);
				Log.WriteLog("DiGiRM5800", message);
			}

		}

		//清零
		public override void SendZero()
		{
			// Exceptions from the DLL call, such as a failed load, are logged here rather than
			// passed to the caller.
			try
			{
				// 步骤1：判断返回结果是否清零成功
				if (send_zero() != 0x000000f0)
				{
					Log.WriteLog("DiGiRM5800", "SendZero 返回清零状态：失败");
				}
			}
			catch (Exception ex)
			{
				Log.WriteLog("DiGiRM5800", "SendZero ：" + ex);
			}
		}

		public override void SendTare(string rbuf)
		{
			try
			{
				// Because of CharSet.Ansi, rbuf is handed to the export as an ANSI string; a
				// result other than 240 is logged as a failed tare.
				if (send_tare(rbuf) != 0x000000f0)
				{
					Log.WriteLog("DiGiRM5800", "SendTare 返回去皮状态：失败");
				}
			}
			catch (Exception ex)
			{
				Log.WriteLog("DiGiRM5800", "SendTare ：" + ex);
			}
		}

		public override void OpenCashDrawer()
		{
			try
			{
				if (OpenCashDrawerEx() != 0x000000f0)
				{
					Log.WriteLog("DiGiRM5800", "OpenCashDrawer 返回钱箱状态：失败");
				}
			}
			catch (Exception ex)
			{
				Log.WriteLog("DiGiRM5800", "OpenCashDrawer ：" + ex);
			}
		}
	}
}
