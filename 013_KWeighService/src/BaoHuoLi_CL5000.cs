/*
 * Talks to a scale over a serial port using framed text commands. Each command is byte 0x01, then
 * the command number as two hex digits, then optionally six decimal data digits, then byte 0x04.
 * After the port opens, OpenAfter requests capacity and starts weight output, and SendZero and
 * SendTare each send one command when the port is open. GetWeight reads all available bytes and
 * passes them to a queue-based parser. The parser cuts frames at 0x04, keeps only frames that
 * start with 0x01, and sets WeightOut and IsStable from their ASCII fields.
 */
using K.Service;
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System;
using System.Linq;
using System.Text;

namespace K.WeighService
{
    /// <summary>
	/// 宝获利CL5000
	/// </summary>
	public class BaoHuoLi_CL5000 : CommonProtocol
    {
        /// <summary>
        /// 缓冲区
        /// </summary>
        System.Collections.Generic.Queue<byte> m_queBuf = new System.Collections.Generic.Queue<byte>();
        /// <summary>
        /// 宝获利-CL5000-PC秤
        /// </summary>
        public BaoHuoLi_CL5000()
        {
            // The baud rate is set here as text in InitParam, before any Open.
            this.InitParam.BaudRate = "57600";
        }

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("BaoHuoLi_CL5000", "宝获利-CL5000-PC秤");
        }

        protected override void OpenAfter()
        {
            // GET_CAPACITY (10) goes out as 0x01 '0' 'A' 0x04, and START_WT (96) follows as 0x01
            // '6' '0' 0x04. Neither call waits for a reply.
            this.SendCommandToADM(CADCommand.DF_ADM_GET_CAPACITY, 0, false);

            this.SendCommandToADM(CADCommand.DF_ADM_START_WT, 0, false);
        }

        public override void SendZero()
        {
            // The logged text contains the same 0x01 and 0x04 control bytes as the frame, with
            // "65" as the hex digits for SET_ZERO (101).
            Log.WriteLog("宝获利：", "清零" + string.Format("\x01{0:X2}\x04", CADCommand.DF_ADM_SET_ZERO));
            try
            {
                // When the port is not open nothing is sent. A write exception is caught and
                // logged instead of thrown.
                if (this.IsOpened)
                {
                    this.SendCommandToADM(CADCommand.DF_ADM_SET_ZERO, 0, false);
                }
            }
            catch
            {
                Log.WriteLog("宝获利的发送清零命令状态：", "命令发送失败" + string.Format("\x01{0:X2}\x04", CADCommand.DF_ADM_SET_ZERO));
            }
        }

        public override void SendTare(string rbuf)
        {
            Log.WriteLog("宝获利：", "去皮" + string.Format("\x01{0:X2}\x04", CADCommand.DF_ADM_SET_TARE));
            try
            {
                if (this.IsOpened)
                {
                    // TareWeight is copied from the last parsed WeightOut before the command is
                    // sent, so it is set even if the write then throws.
                    this.TareWeight = WeightOut;
                    this.SendCommandToADM(CADCommand.DF_ADM_SET_TARE, 0, false);
                }
            }
            catch
            {
                Log.WriteLog("宝获利的发送去皮命令状态：", "命令发送失败");
            }
        }

        /// <summary>
        /// Appends each incoming byte to m_queBuf and tries to cut a frame whenever the newest byte
        /// is 0x04. If the oldest byte is 0x01, the whole queue becomes one frame and is cleared.
        /// Otherwise the oldest byte is dropped and the check repeats, discarding leading bytes
        /// until a 0x01 is at the front or the queue is empty. Bytes of an unfinished frame stay
        /// queued for the next read.
        /// </summary>
        private void GetWeight(byte[] arrTemp)
        {
            // Any exception ends processing of this read. Later bytes in arrTemp are not queued,
            // and the readings keep their previous values.
            try
            {
                foreach (byte itemByte in arrTemp)
                {
                    this.m_queBuf.Enqueue(itemByte);
                    // The loop runs only while the queue ends in 0x04. The break below stops it
                    // once the queue is empty, because ElementAt on an empty queue would throw.
                    while (this.m_queBuf.ElementAt(this.m_queBuf.Count - 1) == 0x04)
                    {
                        if (this.m_queBuf.ElementAt(0) == 1)
                        {
                            byte[] tempStr = this.m_queBuf.ToArray();
                            this.m_queBuf.Clear();
                            // A frame is used only when it has at least 13 bytes and its bytes 3
                            // and 4 are not the ASCII text "32" or "0A". "0A" is the text
                            // SendCommandToADM writes for GET_CAPACITY (10). Frames that fail this
                            // test are consumed and ignored.
                            if (tempStr.Length >= 13
                                && !(tempStr[3] == 0x33 && tempStr[4] == 0x32)
                                && !(tempStr[3] == 0x30 && tempStr[4] == 0x41))
                            {
                                // Byte 2 is one hex digit of status flags, and bytes 5 to 12 are
                                // eight decimal digits in thousandths. Example: status '3' gives
                                // 3, which has bit 0 set, so the reading is stable. Digits
                                // "00012500" give 12500 / 1000 = 12.5.
                                var status = Convert.ToByte(Encoding.ASCII.GetString(tempStr, 2, 1), 16);
                                this.WeightOut = Convert.ToDecimal(Encoding.ASCII.GetString(tempStr, 5, 8)) / 1000;
                                this.IsStable = (status & 0x01) > 0 ? true : false;
                            }
                        }
                        else
                        {
                            this.m_queBuf.Dequeue();
                        }

                        if (!(this.m_queBuf.Count > 0 ? true : false))
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void GetWeight()
        {
            // Reopens the port if it is closed; the log entry is written after the reopen.
            if (!this.SerialPortCurrentInstance.IsOpen)
            {
                this.SerialPortCurrentInstance.Open();
                Log.WriteLog("SerialPortCurrentInstance.Open", "false");
            }

            // Reads only what is already buffered, which may be zero bytes or part of a frame. The
            // parser joins the pieces across calls.
            byte[] arrTemp = new byte[SerialPortCurrentInstance.BytesToRead];
            SerialPortCurrentInstance.Read(arrTemp, 0, arrTemp.Length);

            this.GetWeight(arrTemp);
        }

        #region ---发送命令到SD520----
        /// <summary>
        /// Builds one frame and writes it as a string. nADCmd is formatted as two uppercase hex
        /// digits, and when nUseData is true nSetData follows as six zero-padded decimal digits.
        /// Example: command 74 with data 15 gives 0x01 "4A" "000015" 0x04.
        /// </summary>
        private void SendCommandToADM(byte nADCmd, int nSetData, bool nUseData)
        {
            string tempCmd = "";
            if (nUseData)
            {
                tempCmd = string.Format("\x01{0:X2}{1:D6}\x04", nADCmd, nSetData);
            }
            else
            {
                tempCmd = string.Format("\x01{0:X2}\x04", nADCmd);
            }

            // The frame is written as text, so the control characters 0x01 and 0x04 go out through
            // the port's text encoding.
            this.SerialPortCurrentInstance.Write(tempCmd);
        }
        #endregion

        /// <summary>
        /// SD520 命令集
        /// </summary>
        private class CADCommand
        {
            /// <summary>
            /// Command numbers as used by SendCommandToADM. Only the numeric value reaches the
            /// port, so names that share a value produce the same frame. This group, 80 to 85,
            /// repeats the values of DF_ADM_SET_OUT_WT to DF_ADM_SET_OUT_AD5 below.
            /// </summary>
            public const byte DF_ADM_SET_WEIGHT = 80;
            public const byte DF_ADM_SET_NORMAL_AD = 81;
            public const byte DF_ADM_SET_GRAV_AD = 82;
            public const byte DF_ADM_SET_LINEAR_AD = 83;
            public const byte DF_ADM_SET_FILTER_AD = 84;
            public const byte DF_ADM_SET_RAW_AD = 85;
            /// <summary>
            /// Read commands, numbered 0 to 63 in order. DF_ADM_GET_FILTER_INCREASE_BAND at 88
            /// shares its value with DF_ADM_SET_GRVTY_USE.
            /// </summary>
            public const byte DF_ADM_GET_CAL_ZERO = 0;
            public const byte DF_ADM_GET_CAL_SPAN = 1;
            public const byte DF_ADM_GET_PARAMETER = 2;
            public const byte DF_ADM_GET_CAL_RATIO = 3;
            public const byte DF_ADM_GET_CURVE_ZERO = 4;
            public const byte DF_ADM_GET_CURVE_MID = 5;
            public const byte DF_ADM_GET_CURVE_SPAN = 6;
            public const byte DF_ADM_GET_CURVE_RATIO = 7;
            public const byte DF_ADM_GET_CURVE_CALC = 8;
            public const byte DF_ADM_GET_DUAL = 9;
            public const byte DF_ADM_GET_CAPACITY = 10;
            public const byte DF_ADM_GET_INT_RESOL = 11;
            public const byte DF_ADM_GET_OVERLD_R = 12;
            public const byte DF_ADM_GET_INIT_ZR_R = 13;
            public const byte DF_ADM_GET_REZERO_R = 14;
            public const byte DF_ADM_GET_TARESET_R = 15;
            public const byte DF_ADM_GET_NULL_OUT_WT = 16;
            public const byte DF_ADM_GET_NULL_OUT_AD1 = 17;
            public const byte DF_ADM_GET_NULL_OUT_AD2 = 18;
            public const byte DF_ADM_GET_NULL_OUT_AD3 = 19;
            public const byte DF_ADM_GET_NULL_OUT_AD4 = 20;
            public const byte DF_ADM_GET_NULL_OUT_AD5 = 21;
            public const byte DF_ADM_GET_INI_ZR_FLAG = 22;
            public const byte DF_ADM_GET_GRVTY_CAL = 23;
            public const byte DF_ADM_GET_GRVTY_USE = 24;
            public const byte DF_ADM_GET_W_UNIT_CAL = 25;
            public const byte DF_ADM_GET_W_UNIT_USE = 26;
            public const byte DF_ADM_GET_W_UNIT_CUR = 27;
            public const byte DF_ADM_GET_MOTION_BAND = 28;
            public const byte DF_ADM_GET_FILER_ON_BAND = 29;
            public const byte DF_ADM_GET_FILER_OFF_BAND = 30;
            public const byte DF_ADM_GET_FILER_BUFFER_SIZE = 31;
            public const byte DF_ADM_GET_NULL_START_WT = 32;
            public const byte DF_ADM_GET_NULL_RESTART = 33;
            public const byte DF_ADM_GET_UPDATETIME1 = 34;
            public const byte DF_ADM_GET_UPDATETIME2 = 35;
            public const byte DF_ADM_GET_UPDATETIME3 = 36;
            public const byte DF_ADM_GET_ZERO = 37;
            public const byte DF_ADM_GET_TARE_INT = 38;
            public const byte DF_ADM_GET_TARE_EXT = 39;
            public const byte DF_ADM_GET_NULL_STOP_WT = 40;
            public const byte DF_ADM_GET_TARESET_LB_R = 41;
            public const byte DF_ADM_GET_HYST_MID_UP = 42;
            public const byte DF_ADM_GET_HYST_MID_DN = 43;
            public const byte DF_ADM_GET_CALZEROMIN = 44;
            public const byte DF_ADM_GET_CALSPANMIN = 45;
            public const byte DF_ADM_GET_CALZEROMAX = 46;
            public const byte DF_ADM_GET_CALSPANMAX = 47;
            public const byte DF_ADM_GET_ETC = 48;
            public const byte DF_ADM_GET_HYST_ZERO = 49;
            public const byte DF_ADM_GET_TIME_PERIOD = 50;
            public const byte DF_ADM_GET_CHARGE = 51;
            public const byte DF_ADM_GET_RECHARGE = 52;
            public const byte DF_ADM_GET_BAUDRATE = 53;
            public const byte DF_ADM_GET_VERSION = 54;
            public const byte DF_ADM_GET_HYST_SPAN = 55;
            public const byte DF_ADM_GET_EEP_DATA = 56;
            public const byte DF_ADM_GET_NULL_DBG_POINT = 57;
            public const byte DF_ADM_GET_NULL_EEP_ERASE = 58;
            public const byte DF_ADM_GET_HYST_ENABLE = 59;
            public const byte DF_ADM_GET_EEP_ADDR = 60;
            public const byte DF_ADM_GET_CHECK_EEP = 61;
            public const byte DF_ADM_GET_INIT_STAT = 62;
            public const byte DF_ADM_GET_NULL_SAVE_SETS = 63;
            public const byte DF_ADM_GET_FILTER_INCREASE_BAND = 88;
            /// <summary>
            /// Same value as DF_ADM_GET_CAPACITY, so either name sends the frame with "0A".
            /// </summary>
            public const byte DF_ADM_GET_CAPA = 10;

            /// <summary>
            /// Write and control commands, numbered 64 to 127. Each value is 64 above the read
            /// command at the same position in the list above, for example GET_CAPACITY 10 and
            /// SET_CAPACITY 74.
            /// </summary>
            public const byte DF_ADM_SET_CAL_ZERO = 64;
            public const byte DF_ADM_SET_CAL_SPAN = 65;
            public const byte DF_ADM_SET_PARAMETER = 66;
            public const byte DF_ADM_SET_CAL_RATIO = 67;
            public const byte DF_ADM_SET_CURVE_ZERO = 68;
            public const byte DF_ADM_SET_CURVE_MID = 69;
            public const byte DF_ADM_SET_CURVE_SPAN = 70;
            public const byte DF_ADM_SET_CURVE_RATIO = 71;
            public const byte DF_ADM_SET_CURVE_CALC = 72;
            public const byte DF_ADM_SET_DUAL = 73;
            public const byte DF_ADM_SET_CAPACITY = 74;
            public const byte DF_ADM_SET_INT_RESOL = 75;
            public const byte DF_ADM_SET_OVERLD_R = 76;
            public const byte DF_ADM_SET_INIT_ZR_R = 77;
            public const byte DF_ADM_SET_REZERO_R = 78;
            public const byte DF_ADM_SET_TARESET_R = 79;
            public const byte DF_ADM_SET_OUT_WT = 80;
            public const byte DF_ADM_SET_OUT_AD1 = 81;
            public const byte DF_ADM_SET_OUT_AD2 = 82;
            public const byte DF_ADM_SET_OUT_AD3 = 83;
            public const byte DF_ADM_SET_OUT_AD4 = 84;
            public const byte DF_ADM_SET_OUT_AD5 = 85;
            public const byte DF_ADM_SET_INI_ZR_FLAG = 86;
            public const byte DF_ADM_SET_GRVTY_CAL = 87;
            public const byte DF_ADM_SET_GRVTY_USE = 88;
            public const byte DF_ADM_SET_W_UNIT_CAL = 89;
            public const byte DF_ADM_SET_W_UNIT_USE = 90;
            public const byte DF_ADM_SET_W_UNIT_CUR = 91;
            public const byte DF_ADM_SET_MOTION_BAND = 92;
            public const byte DF_ADM_SET_FILTON_BAND = 93;
            public const byte DF_ADM_SET_FILTOFF_BAND = 94;
            public const byte DF_ADM_SET_FILTER_SIZE = 95;
            /// <summary>
            /// Sent by OpenAfter as "60".
            /// </summary>
            public const byte DF_ADM_START_WT = 96;
            public const byte DF_ADM_RESTART = 97;
            public const byte DF_ADM_SET_UPDATETIME1 = 98;
            public const byte DF_ADM_SET_UPDATETIME2 = 99;
            public const byte DF_ADM_SET_UPDATETIME3 = 100;
            /// <summary>
            /// SET_ZERO and SET_TARE are sent by SendZero and SendTare as "65" and "66", with no
            /// data field.
            /// </summary>
            public const byte DF_ADM_SET_ZERO = 101;
            public const byte DF_ADM_SET_TARE = 102;
            public const byte DF_ADM_SET_PRESET_TARE = 103;
            public const byte DF_ADM_STOP_WT = 104;
            public const byte DF_ADM_SET_TARESET_LB_R = 105;
            public const byte DF_ADM_SET_HYST_MID_UP = 106;
            public const byte DF_ADM_SET_HYST_MID_DN = 107;
            public const byte DF_ADM_SET_CALZEROMIN = 108;
            public const byte DF_ADM_SET_CALSPANMIN = 109;
            public const byte DF_ADM_SET_CALZEROMAX = 110;
            public const byte DF_ADM_SET_CALSPANMAX = 111;
            public const byte DF_ADM_SET_ETC = 112;
            public const byte DF_ADM_SET_HYST_ZERO = 113;
            public const byte DF_ADM_SET_TIME_PERIOD = 114;
            public const byte DF_ADM_SET_CHARGE = 115;
            public const byte DF_ADM_SET_RECHARGE = 116;
            public const byte DF_ADM_SET_BAUDRATE = 117;
            public const byte DF_ADM_SET_NULL_VERSION = 118;
            public const byte DF_ADM_SET_HYST_SPAN = 119;
            public const byte DF_ADM_SET_EEP_DATA = 120;
            public const byte DF_ADM_SET_NULL_DBG_POINT = 121;
            public const byte DF_ADM_SET_EEP_ERASE = 122;
            public const byte DF_ADM_SET_HYST_ENABLE = 123;
            public const byte DF_ADM_SET_EEP_ADDR = 124;
            public const byte DF_ADM_SET_NULL_CHECK_EEP = 125;
            public const byte DF_ADM_SET_INIT_EEPROM = 126;
            /// <summary>
            /// Shares 126 with DF_ADM_SET_INIT_EEPROM.
            /// </summary>
            public const byte DF_ADM_CMD_INIT = 126;
            public const byte DF_ADM_SAVE_SETS = 127;

            /// <summary>
            /// The cash drawer codes reuse 114 and 50, the values of DF_ADM_SET_TIME_PERIOD and
            /// DF_ADM_GET_TIME_PERIOD. 50 formats as "32", which is the text the frame filter in
            /// GetWeight skips at bytes 3 and 4.
            /// </summary>
            public const byte DF_ADM_SET_CASHDRAWER_OPEN = 114;
            public const byte DF_ADM_SET_CASHDRAWER_STATUS = 50;
        }
    }
}
