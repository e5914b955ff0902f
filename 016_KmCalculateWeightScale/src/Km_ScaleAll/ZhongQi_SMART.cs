/*
 * Talks to a scale over a managed SerialPort. Open builds and opens the port from the inherited
 * settings, and SendZero and SendTare write the text commands "ZK" and "TK". GetScaleReturnParams
 * sends byte 17, waits, reads what is buffered and passes it to GetWeight. GetWeight keeps
 * stability, overload and weight on the instance, so a missing or short reply makes the dictionary
 * repeat the last values. Errors are only logged, and Messages and Returns are left untouched.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;


namespace Km_CalculateWeightScale.Km_ScaleAll
{
	public class ZhongQi_SMART : CalulateWeight
	{
		static public Dictionary<string, string> defaultArguments()
		{
			return new Dictionary<string, string>{
												{ "WeighPort", "COM2" },
												{ "BaudRate" , "9600" },
												{ "DataLength" , "8" },
												{ "StopLength" , "1" },
												{ "OddEven" , "0" }
											  };
		}

		public override void SendDataToScale(byte[] buffer)
		{
			try
			{
				// Nothing is written while IsOpened is false. An exception is logged with the
				// array's type name rather than its bytes.
				if (this.IsOpened)
				{
					SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
				}
			}
			catch
			{
				Km_ScaleLog.WriteLog("中崎发送命令状态：", "命令发送失败" + buffer?.ToString());
			}
		}

		public override void Open()
		{
			try
			{
				// The port is constructed only on the first successful path. If Open throws, the
				// catch logs it and IsOpened remains false, so the next Open builds a new port.
				if (!IsOpened)
				{
					SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
					SerialPortCurrentInstance.Open();
					this.IsOpened = SerialPortCurrentInstance.IsOpen;
				}
				Km_ScaleLog.WriteLog("打开端口,端口状态：" + SerialPortCurrentInstance.IsOpen.ToString(), "");
			}
			catch (Exception ex)
			{
				Km_ScaleLog.WriteLog("端口打开异常：" + ex.Message.ToString(), "");
			}
		}

		public override void SendZero()
		{
			try
			{
				Km_ScaleLog.WriteLog("中崎ZQ-ACS15：", "清零");
				// No IsOpened check is made here; writing to a port that was never created throws
				// NullReferenceException, which the catch logs.
				SerialPortCurrentInstance.Write("ZK");
			}
			catch (Exception ex)
			{
				Km_ScaleLog.WriteLog("中崎ZQ-ACS15 SendZero：" + ex.Message.ToString(), "");
			}
		}

		public override void SendTare(string rbuf)
		{
			try
			{
				Km_ScaleLog.WriteLog("中崎ZQ-ACS15：", "去皮");
				SerialPortCurrentInstance.Write("TK");
			}
			catch (Exception ex)
			{
				Km_ScaleLog.WriteLog("中崎ZQ-ACS15 SendTare：" + ex.Message.ToString(), "");
			}
		}

		void GetWeight(string resultByte)
		{
			// A reply shorter than 15 characters changes nothing, so the last stability, overload
			// and weight values stay in place.
			if (resultByte.Length < 15)
			{
				return;
			}
			try
			{
				IsStable = resultByte[2] != 'U';//稳定判断
				decimal value = 0;
				// The seven characters from index 3 are parsed with surrounding spaces and a sign
				// allowed, e.g. " -0.500" gives -0.500. On failure the reading becomes unstable,
				// and IsOverLoad is true only when character 2 is 'F'.
				if (decimal.TryParse(resultByte.Substring(3, 7), NumberStyles.Number, CultureInfo.InvariantCulture, out value))
				{

					weightOut = value;//重量值
					IsOverLoad = false;//超重判断
				}
				else
				{
					IsStable = false;
					IsOverLoad = resultByte[2] == 'F';//超重判断
				}
			}
			catch (Exception ex)
			{
				Km_ScaleLog.WriteLog("获取值：" + resultByte + "错误：" + ex.Message.ToString(), "");
			}
		}

		public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
		{
			// Byte 17 is sent before each read, and the scale is given 100 ms to answer before
			// ReadExisting takes what is buffered.
			SendDataToScale(new byte[] { 17 });
			Thread.Sleep(100);
			// Whatever is buffered is returned, so several or partial frames can arrive together;
			// GetWeight reads fixed offsets from the first character.
			string resultByte = (SerialPortCurrentInstance != null && SerialPortCurrentInstance.IsOpen) ? SerialPortCurrentInstance.ReadExisting() : string.Empty;
			if (!string.IsNullOrWhiteSpace(resultByte))
			{
				GetWeight(resultByte);
			}
			else
			{
				Thread.Sleep(50);
			}

			// Zero, net and tare are fixed values, and Weight is WeightOut's default ToString.
			dictParams = new Dictionary<string, string>();
			//秤状态 稳定 or 不稳定
			dictParams.Add("IsStable", IsStable.ToString());
			//净重为 0
			dictParams.Add("IsZero", "false");
			//是否为净重
			dictParams.Add("IsSuttle", "false");
			//超重状态
			dictParams.Add("IsOverLoad", IsOverLoad.ToString());
			//欠载状态
			dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
			//重量
			dictParams.Add("Weight", WeightOut.ToString());
			//皮重
			dictParams.Add("TareWeight", "0");
			//错误信息
			dictParams.Add("ErrorMessage", MessageOut);

		}

		public static string ScaleNameType = "中崎ZQ-ACS15*ZhongQi_SMART";
		public static string ScaleTip = @"1、端口默认为COM2，可根据情况自行选择
                                            2、波特率：9600
                                            3、数据位：8位
                                            4、停止位：1个
                                            5、奇偶校验：无
                                            6、打印选择驱动打印。";
	}
}
