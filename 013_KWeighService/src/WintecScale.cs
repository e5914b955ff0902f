/*
 * Drives a scale with a receipt printer through WintecScale.dll. GetWeight decodes a record made
 * of a status byte plus two 7-character decimal fields, but skips one native read after each read
 * that returned 255. Print takes UTF-8 JSON describing print lines, opens the printer, prints each
 * text entry, and then cuts and closes. Open and Close do nothing, so each call reaches the native
 * library without tracked port state.
 */
using System;
using System.Globalization;
using System.Text;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using ZXing;
using ZXing.Common;
using Newtonsoft.Json;
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System.Collections.Generic;

namespace K.WeighService
{
    /// <summary>
    /// 选择 扬科电子秤 
    /// </summary>
    public unsafe class WintecScale : CalculateWeight
    {
        public static bool IsPickScale = true;

        public int returnValues;

        /// <summary>
        /// Calling conventions differ by export: read_standard, PrintText, BeginPrint and CutPaper
        /// are declared Cdecl and the others StdCall. Each declaration must match its native
        /// export, or the call stack is left unbalanced.
        /// </summary>
        [DllImport("WintecScale.dll", EntryPoint = "read_standard", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int read_standard(Byte[] str);

        [DllImport("WintecScale.dll", EntryPoint = "OpenPrinter", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenPrinter();

        [DllImport("WintecScale.dll", EntryPoint = "PrintText", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int PrintText(string str, int FontSize);

        [DllImport("WintecScale.dll", EntryPoint = "ClosePrinterEx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ClosePrinterEx();

        [DllImport("WintecScale.dll", EntryPoint = "BeginPrint", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BeginPrint(int PrintType);

        [DllImport("WintecScale.dll", EntryPoint = "PrintBitmap", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmap(string bmpFilePath, int LabelAngle);

        [DllImport("WintecScale.dll", EntryPoint = "PrintBitmapFile", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmapFile(string bmpFilePath, int LabelAngle);

        [DllImport("WintecScale.dll", EntryPoint = "send_zero", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_zero();

        [DllImport("WintecScale.dll", EntryPoint = "send_tare", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_tare(string rbuf);

        [DllImport("WintecScale.dll", EntryPoint = "OpenCashDrawerEx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx();

        [DllImport("WintecScale.dll", EntryPoint = "CutPaper", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CutPaper(int i);


        /// <summary>
        /// Returns the descriptor for this driver: class name, display label, ScaleTypeEnum.IX000
        /// and a true flag.
        /// </summary>
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel(@"WintecScale", @"中科英泰-WINTEC", ScaleTypeEnum.IX000, true); ;
        }

        public override void Open()
        {
        }

        public override void Close()
        {
        }

        /// <summary>
        /// Only 240 from read_standard counts as a good read here. Bit 0 of buffer[0] sets
        /// IsStable, bit 1 marks zero and bit 2 marks tare, so 0x03 reads as stable, at zero, no
        /// tare. Net weight is bytes 1–7 and tare is bytes 9–15, both parsed with the invariant
        /// culture.
        /// </summary>
        protected override unsafe void GetWeight()
        {
            Byte[] buffer = new Byte[32];

            string strNet = string.Empty;
            try
            {
                // After a read returns 255, the next call skips the native read and WeightOut
                // keeps its last value; the call after that reads again.
                if (returnValues != 255)
                {
                    returnValues = read_standard(buffer);

                    if (buffer.Length >= 18)
                        if (returnValues == 240)
                        {
                            strNet = "成功--";
                            strNet += "\n State：";
                            byte st = buffer[0];

                            if ((st & 0x01) == 0x01)
                            {
                                IsStable = true;
                                strNet += "稳定";
                            }
                            else
                            {
                                IsStable = false;
                                strNet += "动态";
                            }

                            if ((st & 0x02) == 0x02)
                            {
                                strNet += "零位";
                            }
                            else
                            {
                                strNet += "非零位";
                            }
                            if ((st & 0x04) == 0x04)
                            {
                                strNet += "有皮重";
                            }
                            else
                            {
                                strNet += "无皮重";
                            }

                            strNet += "\n Net_weight：" + Encoding.Default.GetString(buffer, 1, 7);
                            strNet += "\n FixSeparator：" + Encoding.Default.GetString(buffer, 8, 1);
                            strNet += "\n Tare_weight：" + Encoding.Default.GetString(buffer, 9, 7);

                            string netWeight = Encoding.Default.GetString(buffer, 1, 7);
                            WeightOut = Convert.ToDecimal(netWeight, CultureInfo.InvariantCulture);

                            // WeightOut is set before the tare text is parsed, so a bad tare field
                            // still updates the net weight and leaves TareWeight unchanged.
                            string tareWeight = Encoding.Default.GetString(buffer, 9, 7);
                            TareWeight = Convert.ToDecimal(tareWeight, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            strNet = "失败";
                        }
                }
                else
                {
                    // Resetting to 0 is what lets the following call read again after a skipped
                    // one.
                    returnValues = 0;
                }
            }
            catch (Exception ex)
            {
                strNet = "异常:" + ex.Message;

                // The logged text includes the raw buffer, all but its last byte, so the unparsed
                // record can be checked.
                string message = "GetWeightFromScale 返回取重完整数据：" + strNet + Encoding.Default.GetString(buffer, 0, buffer.Length - 1);

                Log.WriteLog("WintecScale", message, null);
            }
        }

        /// <summary>
        /// Sends zero. A return other than 240 is logged as failure, and exceptions are logged
        /// instead of thrown.
        /// </summary>
        public override void SendZero()
        {
            try
            {
                //返回 0 失败，返回 -16 成功 
                if (send_zero() != 240)
                {
                    Log.WriteLog("WintecScale", "SendZero 返回清零状态：" + @"失败", null);
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("WintecScale", "SendZero ：" + e, null);
            }
        }

        /// <summary>
        /// Forwards rbuf to the native send_tare and logs any return other than 240.
        /// </summary>
        public override void SendTare(string rbuf)
        {
            try
            {
                //返回 0 失败，返回 -16 成功 
                if (send_tare(rbuf) != 240)
                {
                    Log.WriteLog("WintecScale", "SendTare 返回去皮状态：" + @"失败", null);
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("WintecScale", "SendTare ：" + e, null);
            }
        }

        /// <summary>
        /// 打印相关
        /// </summary>
        /// <param name="buffer"></param>
        public override unsafe void Print(byte[] buffer)
        {
            // The buffer must hold UTF-8 JSON for a list of PrintPosData entries. A failed
            // OpenPrinter is only logged, and printing still goes ahead. CutPaper(1) and
            // ClosePrinterEx run even when the text is empty, but a null buffer or malformed JSON
            // throws out of this method before they are reached.
            if (OpenPrinter() != 240)
            {
                Log.WriteLog("OpenPrinter失败", "", null); //打开失败
            }

            string strData = Encoding.UTF8.GetString(buffer);
            // An empty decoded string skips all printing and goes straight to the cut and close.
            if (!string.IsNullOrEmpty(strData))
            {
                BeginPrint(0);//打印开始
                //第一页入上不打印，但是需要空行
                PrintText("  ", 20);
                PrintText("\n\r", 30);
                BeginPrint(0);//打印开始
                // printWidth is passed as PrintText's FontSize argument for every entry and every
                // line break.
                int printWidth = 8;
                var list = JsonConvert.DeserializeObject<List<PrintPosData>>(strData);
                // A JSON null deserializes to null, so nothing is printed between the header and
                // the closing BeginPrint(8).
                if (list != null)
                    foreach (PrintPosData posData in list)
                    {
                        //判断是否为条码
                        if (!posData.isBmp)
                        {
                            PrintText(posData.content, printWidth);
                        }
                        // The line break is printed for every entry, so an entry with isBmp set
                        // still produces one blank line but none of its content.
                        PrintText(" \r\n", printWidth);
                    }
                BeginPrint(8);
            }
            CutPaper(1);
            ClosePrinterEx();
        }
    }
}
