/*
 * Polls a PC scale with request frames closed by an XOR checksum and decodes its reply into a
 * signed weight. Each command is the bytes 55 AA 02 plus an opcode, with GetCheckSum appended.
 * GetWeight sends the weight request, reads what is buffered and hands it to the private parser,
 * which builds a three-byte magnitude from bytes 6–8, a sign from byte 5 and stability from byte
 * 4, reading the magnitude in thousandths.
 */
namespace K.WeighService
{
	using K.Service.Dtos.Weight;
	using K.Service.Enums;
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Threading;

	public class GL_A622 : CommonProtocol
	{

		public GL_A622()
		{
			InitParam.Com = "COM2";
		}

		public override ScaleTypeModel GetScaleType()
		{
			return new ScaleTypeModel(nameof(GL_A622), "映拓GL-A622-PC秤", ScaleTypeEnum.PC);
		}

		public override void SendFirstCommandToScale()
		{
			//先设置称重模式为连续模式：<Y+/^ANT>
			byte[] sending = { 0x3C, 0x59, 0x50, 0x3E, 0x09 };
			SendDataToScale(sending);
		}

		//发送清零指令
		public override void SendZero()
		{
			try
			{
				// Checksum for 55 AA 02 04: 0x55^0xAA is 0xFF, ^0x02 is 0xFD, ^0x04 is 0xF9, so
				// the frame written is 55 AA 02 04 F9.
				if (IsOpened)
				{
					//消息头（2Byte）+指令参数N +校验和（1Byte）
					var buffers = new byte[] { 0x55, 0xAA, 0x02, 0x04 };
					// The XOR checksum is appended to data, which is what gets written.
					byte sc = GetCheckSum(buffers);
					List<byte> data = buffers.ToList();
					data.Add(sc);
					if (IsOpened)
						SerialPortCurrentInstance.Write(data.ToArray(), 0, data.Count);
				}
				Log.WriteLog("映拓清零！");
			}
			catch (Exception ex)
			{
				Log.WriteLog("映拓：命令发送失败" + ex.Message);
			}

		}

		//发送去皮指令
		public override void SendTare(string rbuf)
		{
			//消息头（2Byte）+指令参数N +校验和（1Byte）
			var buffers = new byte[] { 0x55, 0xAA, 0x02, 0x03 };
			// Same prefix as the zero command: 0xFD ^ 0x03 gives 0xFE, so 55 AA 02 03 FE is
			// written.
			byte sc = GetCheckSum(buffers);
			List<byte> data = buffers.ToList();
			data.Add(sc);

			try
			{
				if (IsOpened)
					SerialPortCurrentInstance.Write(data.ToArray(), 0, data.Count);
				Log.WriteLog("映拓去皮！");
			}
			catch (Exception ex)
			{
				String strtemp = CharTranslateUtil.BytesToString(buffers);
				Log.WriteLog("映拓的发送命令状态：命令发送失败" + strtemp + ex.Message);
			}
		}

		private decimal GetWeight(byte[] data)
		{
			Thread.Sleep(100);
			var strTemp = CharTranslateUtil.ByteToHexStr(data);
			try
			{
				if (!string.IsNullOrWhiteSpace(strTemp))
				{
					String[] s = strTemp.Split(' ');
					//55 AA 82 02 20 00 00 02 4F BE
					if (s[0] == "55" && s[1] == "AA")
					{
						// Bytes 6–8 join into one hex number; for the sample frame "00"+"02"+"4F"
						// is 0x00024F, which is 591.
						uint sa = uint.Parse((s[6] + s[7] + s[8]), System.Globalization.NumberStyles.AllowHexSpecifier);
						string s1 = sa.ToString();
						// 状态字节转换为二进制
						String stringWithHex = Convert.ToString(byte.Parse(s[4], NumberStyles.HexNumber), 2);
						String hexChange = Convert.ToString(60, 2);
						String strTemp1 = "";
						// The value is read as thousandths: 591 becomes ".591" and parses as
						// 0.591, 5 is padded to "0.005", and 12345 becomes "12.345".
						if (s1.Count<char>() < 3)
						{
							strTemp1 = string.Format("{0}.{1}", 0, sa.ToString("D3"));
						}
						else
						{
							strTemp1 = s1.Substring(0, s1.Count<char>() - 3) + "." + s1.Substring(s1.Count<char>() - 3, 3);
						}

						// Byte 5 of "00" keeps the value positive; any other value negates it.
						if (s[5] == "00")
						{
							WeightOut = Convert.ToDecimal(strTemp1, CultureInfo.InvariantCulture);
						}
						else
						{
							WeightOut = Convert.ToDecimal("-" + strTemp1, CultureInfo.InvariantCulture);
						}


						// Only a status byte of 61 counts as unstable, so the sample's 20 reads as
						// stable.
						IsStable = s[4] != "61" ? true : false;
					}
					else
						Thread.Sleep(80);
				}
			}
			catch (Exception ex)
			{
				Thread.Sleep(100);
				Log.WriteLog("映拓GL_A622获取值：" + strTemp + "错误：" + ex.Message);
			}
			return WeightOut;

		}

		/// <summary>
		/// Reads whatever is buffered right after sending; with nothing available it waits 50 ms
		/// and leaves WeightOut unchanged.
		/// </summary>
		protected override void GetWeight()
		{

			//消息头（2Byte）+指令参数N +校验和（1Byte）
			byte[] buffers = new byte[] { 0x55, 0xAA, 0x02, 0x67 };
			byte sc = GetCheckSum(buffers);
			List<byte> data = buffers.ToList();
			data.Add(sc);


			SendDataToScale(data.ToArray());
			int count = SerialPortCurrentInstance.BytesToRead;
			byte[] rbuf = new byte[count];
			SerialPortCurrentInstance.Read(rbuf, 0, count);
			if (count > 0)
			{
				WeightOut = GetWeight(rbuf);
			}
			else
			{
				Thread.Sleep(50);
			}
		}

		//计算校验和
		private byte GetCheckSum(byte[] bytes)
		{
			byte sum = 0x00;

			foreach (byte data in bytes)
			{
				sum ^= data;
			}

			return sum;
		}
	}
}
