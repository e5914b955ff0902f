/*
 * Reads a PC scale over the shared SerialPortCurrentInstance and drives a cash drawer on a
 * separate serial port. GetWeight takes everything buffered, and when at least 16 bytes are
 * present the private overload checks a 0x01 0x02 header, sets stability from byte 2 and parses
 * gross weight from ASCII bytes 3–9. Zero and tare send two-byte commands through SendDataToScale.
 * OpenCashDrawer reads port, baud rate and command bytes from the static DictParams on a
 * background task and writes them to a freshly opened port that is closed afterwards.
 */
namespace K.WeighService
{
	using K.Service.Dtos.Weight;
	using K.Service.Enums;
	using System;
	using System.Globalization;
	using System.Collections.Generic;
	using System.IO.Ports;
	using System.Text;
	using System.Threading.Tasks;

	public class Elanda_PC100 : CommonProtocol
	{
		//三只钱箱使用条件(1).钱箱控制电器里，端子9连18，19连21，20连22（请以实际接线图为准），钱箱插在横向端子的电器端口;
		// (2).电子秤端口插在纵向端子电脑连接端口;
		// (3).计价称并口后面拨号，1=　=2=　=3=　=4=　开关拨到4，其他在0上.

		//三只钱箱接线
		//1．计价称并口  26  接{24.28.30}9  钱箱控制器件
		//2．12V          30  接{24.28}    12V端子
		//3．9  钱箱控制器件  接{14.28}  纵12V端子
		//24 冲程+
		//28 冲程-
		//30 冲程+ 
		//4．钱箱控制器件 18﹑19﹑20  接22﹑21﹑20 （横向）
		public static Dictionary<string, string> DictParams = new Dictionary<string, string>();
		public override ScaleTypeModel GetScaleType()
		{
			return new ScaleTypeModel(nameof(Elanda_PC100), "易联达_PC100-PC秤", ScaleTypeEnum.PC);
		}
		/// <summary>
		/// DictParams is static, so every new instance replaces the settings seen by all instances
		/// with these defaults: COM2 at 115200 baud.
		/// </summary>
		public Elanda_PC100()
		{
			DictParams = new Dictionary<string, string>
			{
				{ "Retail_MoneyBox_Port", "COM2"},
				{"Retail_MoneyBox_BaudRate", "115200" },
				{ "Retail_MoneyBox_Dictate", "27,112,0,60,255" },
			};
		}

		protected override void GetWeight()
		{
			if (!SerialPortCurrentInstance.IsOpen)
			{
				return;
			}

			// All buffered bytes are read at once, so only a frame starting at the first byte is
			// decoded; a read that begins mid-frame fails the header check and is dropped.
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
			// Example: a 16-byte reply starting 0x01 0x02 0x53 followed by ASCII "001.250" gives
			// IsStable true and WeightOut 1.250; any other byte 2 marks the reading unstable.
			try
			{
				//// 步骤1：判断数组前前两位
				if (arrTemp[0] != 0x01 || arrTemp[1] != 0x02)
				{
					return;
				}

				// 步骤2：稳定值真假断定
				IsStable = (arrTemp[2] == 0x53);

				// 步骤3：毛重值获取及发送
				WeightOut = Convert.ToDecimal(Encoding.ASCII.GetString(arrTemp, 3, 7), CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				Log.WriteLog("易联达_PC100-PC秤", "GetScaleReturnParams: " + ex);
			}
		}

		//清零
		public override void SendZero()
		{
			try
			{
				var sentBytes = new byte[] { 0xff, 0x0a };
				SendDataToScale(sentBytes);
			}
			catch (Exception ex)
			{
				Log.WriteLog("易联达_PC100-PC秤清零", "SendZero ：" + ex);
			}
		}

		//去皮
		public override void SendTare(string rbuf)
		{
			try
			{
				var sentBytes = new byte[] { 0xff, 0x0b };
				SendDataToScale(sentBytes);
			}
			catch (Exception ex)
			{
				Log.WriteLog("易联达_PC100-PC秤去皮", "SendTare ：" + ex);
			}
		}

		public override void OpenCashDrawer()
		{
			// Runs on a task so the caller returns at once; failures show up only in the log.
			Task.Factory.StartNew(() =>
			{
				string portStr = string.Empty;
				string baudRateStr = string.Empty;
				string dictate = string.Empty;
				if (DictParams.ContainsKey("Retail_MoneyBox_Port"))
				{
					portStr = DictParams["Retail_MoneyBox_Port"];
				}

				if (DictParams.ContainsKey("Retail_MoneyBox_BaudRate"))
				{
					baudRateStr = DictParams["Retail_MoneyBox_BaudRate"];
				}

				if (DictParams.ContainsKey("Retail_MoneyBox_Dictate"))
				{
					dictate = DictParams["Retail_MoneyBox_Dictate"];
				}
				SerialPort comPort = null;
				try
				{
					// A missing or empty command setting splits to one empty string, which makes
					// Convert.ToInt32 throw and is logged; values above 255 are truncated by the
					// byte cast, so 300 becomes 44.
					var arrStr = dictate.Split(',');
					var arrCommand = new byte[arrStr.Length];
					for (int i = 0; i < arrStr.Length; i++)
					{
						arrCommand[i] = (byte)Convert.ToInt32(arrStr[i]);
					}

					bool bIsSuccess = false;
					string error = string.Empty;

					// A port name not starting with "COM" skips the write, leaving bIsSuccess
					// false so the failure is logged.
					if (portStr.StartsWith("COM"))
					{
						using (comPort = new SerialPort())
						{
							comPort.PortName = portStr;
							comPort.BaudRate = Convert.ToInt32(baudRateStr);
							comPort.DataBits = 8;
							comPort.Parity = Parity.None;
							comPort.StopBits = StopBits.One;
							comPort.Open();
							bIsSuccess = TestWritePort(comPort, arrCommand, ref error);
						}
					}

					if (!bIsSuccess)
					{
						Log.WriteLog("易联达_PC100-PC秤去皮", "打开钱箱失败");
					}
				}
				catch (Exception ex)
				{
					Log.WriteLog("易联达_PC100-PC秤去皮", $"打开钱箱出现异常:{ex}");
				}
				finally
				{
					if (comPort != null)
					{
						comPort.Close();
					}
				}

			});
		}

		/// <summary>
		/// Clears stale input, writes the command bytes and returns true whenever Write returns
		/// without throwing; otherwise the exception message goes into error and the result is
		/// false.
		/// </summary>
		private bool TestWritePort(SerialPort comPort, byte[] bNumbers, ref string error)
		{
			try
			{
				comPort.DiscardInBuffer();
				comPort.Write(bNumbers, 0, bNumbers.Length);

				// 发送并口发出指令后，若没出现钱箱未弹动原因
				// （1）使用多钱箱时，钱箱拨码掉了或不正确；
				// （2）并口接线不正确，大钱箱主板，关注连主板的三条线是否正确；
				// （3）大钱箱是否正常，给一正常钱箱开打看是否弹动；
				// （4）钱箱控制器件的纵向并口与电脑连接是否正常，请用钱箱控制器件与其它电脑配合测试。
				//（5）并口与(COM)口混用时，请先打开并口测试正常后，再测试(Com)口，否则会提示操作失败.
				error = "数据响应超时.";

				return true;
			}
			catch (Exception ex)
			{
				error = ex.Message;
				return false;
			}
		}
	}
}
