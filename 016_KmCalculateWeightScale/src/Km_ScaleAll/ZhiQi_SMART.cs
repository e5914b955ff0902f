/*
 * Talks to a scale over a managed SerialPort. Open creates and opens the port from the inherited
 * port settings, and SendZero and SendTare write short text commands. GetScaleReturnParams sends a
 * one-byte request, waits, reads whatever is buffered and hands it to GetWeight. GetWeight updates
 * stability, overload and weight state kept on the instance, so when no reply arrives or the reply
 * is shorter than 15 characters, the dictionary repeats the previous values. Failures are only
 * logged; no method here sets Messages or Returns.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;


namespace Km_CalculateWeightScale.Km_ScaleAll
{
	public class ZhiQi_SMART : CalulateWeight
	{
		static public Dictionary<string, string> defaultArguments()
		{
			// Eight data bits and no parity by default, stored as strings.
			return new Dictionary<string, string>{
												{ "WeighPort", "COM2" },
												{ "BaudRate" , "9600" },
												{ "DataLength" , "8" },
												{ "StopLength" , "1" },
												{ "OddEven" , "0" }
											  };
		}

		/// <summary>
		/// Writes only while IsOpened is true, so bytes sent before a successful Open are dropped
		/// without a log entry. On a write exception the log shows the array's type name, since an
		/// array's ToString does not list its bytes.
		/// </summary>
		public override void SendDataToScale(byte[] buffer)
		{
			try
			{
				if (this.IsOpened)
				{
					SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
				}
			}
			catch
			{
				Km_ScaleLog.WriteLog("智崎发送命令状态：", "命令发送失败" + buffer?.ToString());
			}
		}

		public override void Open()
		{
			try
			{
				// The port is created only once. If SerialPort.Open throws, for example because
				// the port is missing or in use, the catch logs it and IsOpened stays false.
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
				Km_ScaleLog.WriteLog("ZhiQi_SMART：", "清零");
				// Written as text in the port's encoding, with no IsOpened check; if the port was
				// never created, the resulting NullReferenceException is logged by the catch.
				SerialPortCurrentInstance.Write("ZK");
			}
			catch (Exception ex)
			{
				Km_ScaleLog.WriteLog("ZhiQi_SMART SendZero：" + ex.Message.ToString(), "");
			}
		}

		public override void SendTare(string rbuf)
		{
			try
			{
				Km_ScaleLog.WriteLog("ZhiQi_SMART：", "去皮");
				SerialPortCurrentInstance.Write("TK");
			}
			catch (Exception ex)
			{
				Km_ScaleLog.WriteLog("ZhiQi_SMART SendTare：" + ex.Message.ToString(), "");
			}
		}

		void GetWeight(string resultByte)
		{
			// Short replies are ignored, leaving IsStable, IsOverLoad and the weight as the
			// previous reply set them.
			if (resultByte.Length < 15)
			{
				return;
			}
			try
			{
				IsStable = resultByte[2] != 'U';//稳定判断
				decimal value = 0;
				// Characters 3 to 9 hold the weight. NumberStyles.Number allows surrounding spaces
				// and a sign, so "  1.250" parses to 1.250. When they don't parse, the reading is
				// marked unstable, overload is set only if character 2 is 'F', and the weight
				// keeps its old value.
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
				// Sends byte 17 as a request first, and gives the scale 100 ms to answer before
				// ReadExisting takes what is buffered.
				SendDataToScale(new byte[] { 17 });
				Thread.Sleep(100);
				// ReadExisting returns all buffered text, which may hold an older or partial
				// frame, and GetWeight indexes from the start of that text.
				string resultByte = (SerialPortCurrentInstance != null && SerialPortCurrentInstance.IsOpen) ? SerialPortCurrentInstance.ReadExisting() : string.Empty;
				if (!string.IsNullOrWhiteSpace(resultByte))
				{
					GetWeight(resultByte);
				}
				else
				{
					// With nothing received, this call takes 50 ms longer and the dictionary
					// reports the previous state.
					Thread.Sleep(50);
				}
            
                // IsZero and IsSuttle are fixed at "false" and TareWeight at "0". Weight uses
                // WeightOut's default ToString rather than "f3".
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

		public static string ScaleNameType = "智崎-SMART*ZhiQi_SMART";
		public static string ScaleTip = @"1、端口默认为COM2，可根据情况自行选择
                                            2、波特率：9600
                                            3、数据位：8位
                                            4、停止位：1个
                                            5、奇偶校验：无
                                            6、打印选择驱动打印。";
	}
}
