/*
 * Acts as a static front end that finds scale driver classes by reflection and routes device
 * commands to one shared instance. Driver classes are types in this assembly whose direct base
 * type is CalulateWeight, matched by a case-insensitive class name. GetInstance creates the
 * instance, then initialises it, opens it and initialises its printer, and keeps it in the static
 * scales field. Most other methods forward to that instance only when it exists and copy its
 * Returns and Messages on failure. ScaleInit should run first, since several methods reuse the
 * settings it stores.
 */
using Km_CalculateWeightScale.Km_ScaleAll;
using OposScale_CCO_1_12_Lib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Km_CalculateWeightScale
{
    /// <summary>
    /// 称重计算工厂
    /// </summary>
    public class weightCalculateFactory
    {
        /// <summary>
        /// The single live scale instance shared by every method; it stays set until Close clears
        /// it, so GetInstance does not create a new one while it is set.
        /// </summary>
        public static CalulateWeight scales;

        /// <summary>
        /// The constructor is private, so the class is only used through its static members.
        /// </summary>
        private weightCalculateFactory()
        {
        }

        /// <summary>
        /// Holds the text of the last failure copied from the scale instance or from GetInstance's
        /// exception path.
        /// </summary>
        public static string Messages { get; set; }

        /// <summary>
        /// Set to SUCCESS at the start of each GetInstance call and set to FAILED by any failing
        /// step. The forwarding methods never reset it, so a FAILED value remains until GetInstance
        /// runs again.
        /// </summary>
        public static int Returns { get; set; }

        private static string ErrorMessage { get; set; }

        #region 私有成员

        /// <summary>
        /// 秤设置信息
        /// </summary>
        private static string[] _ScaleSettingParams;
        #endregion

        #region 供应接口

        /// <summary>
        /// 获取称列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetWeightSacleTypeList()
        {
            // Builds a two-column table for a selection list, where ScaleType is the value and
            // ScaleName is the display text.
            DataTable dt = new DataTable();
            dt.Columns.Add("ScaleType", typeof(string));
            dt.Columns.Add("ScaleName", typeof(string));
            try
            {
                // Only classes whose immediate base type is CalulateWeight are listed. A class
                // that derives from one of those classes is skipped.
                foreach (Type t in typeof(weightCalculateFactory).Assembly.GetTypes().Where(t => t.IsClass && t.BaseType == typeof(CalulateWeight)))
                {
                    // A driver shows up in the list only if it declares a public static field
                    // named ScaleNameType.
                    var fieldList = t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).Where(a => a.Name == "ScaleNameType");
                    if (fieldList != null && fieldList.Count() > 0)
                    {
                        // The field value is split on '*' with the display name before the star
                        // and the type key after it. For example, "Name*Key" gives ScaleType "Key"
                        // and ScaleName "Name". A value with no '*' makes ary[1] throw, and the
                        // catch below rethrows that error.
                        string[] ary = fieldList.First().GetValue(null).ToString().Split('*');
                        dt.Rows.Add(new object[] { ary[1], ary[0] });
                    }
                }
                // CopyToDataTable throws when the sequence is empty, so the method fails when no
                // driver declares ScaleNameType. That error is also rethrown as a generic
                // Exception.
                dt = dt.AsEnumerable().OrderBy(a => a["ScaleName"]).CopyToDataTable();

                //增加无这一项
                var dr = dt.NewRow();
                // The "0" key is the same value GetWeightFromScale rejects as no device selected.
                dr["ScaleType"] = "0";
                dr["ScaleName"] = "无";
                // Inserted after sorting so this row is always first.
                dt.Rows.InsertAt(dr, 0);
            }
            catch (Exception)
            {
                // The original exception is dropped, and callers receive only this fixed message.
                throw new Exception(" weightCalculateFactory.GetCommandPrinterTypeTypeList抛出异常");
            }
            return dt;
        }
        
        /// <summary>
        /// 获取称接口
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <param name="comParams"></param>
        /// <returns></returns>
        public static CalulateWeight GetInstance(string weightScaleType = "", string[] comParams = null)
        {
            // Reset here so a failure from an earlier call does not carry over into this one.
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A driver is built only when none is held. Once one exists, later calls return it
                // whatever type name they pass, until Close clears it.
                if (scales == null && !string.IsNullOrEmpty(weightScaleType))
                {
                    weightScaleType = weightScaleType.ToUpper();
                    // Type names are compared upper-cased, so "toledoismartevo" and
                    // "ToledoISmartEvo" both match the same class.
                    var objs = typeof(weightCalculateFactory).Assembly.GetTypes().Where(t => t.IsClass && t.Name.ToUpper() == weightScaleType && t.BaseType == typeof(CalulateWeight));
                    if (objs != null && objs.Count() > 0)
                    {
                        // The instance is stored before its setup steps run. If a later step
                        // fails, the stored instance is kept, and the next call returns it without
                        // retrying setup.
                        scales = Activator.CreateInstance(objs.First()) as CalulateWeight;

                        // The three steps run in order: ScaleInit, Open, then OpenPrinterInit.
                        // Each one is checked, and the first failure stops the sequence with
                        // Returns and Messages copied out.
                        scales.ScaleInit(comParams);
                        if (scales.Returns == ScaleFunctionReturnValue.FAILED)
                        {
                            Returns = ScaleFunctionReturnValue.FAILED;
                            Messages = scales.Messages;
                            return scales;
                        }

                        scales.Open();
                        if (scales.Returns == ScaleFunctionReturnValue.FAILED)
                        {
                            Returns = ScaleFunctionReturnValue.FAILED;
                            Messages = scales.Messages;
                            return scales;
                        }
                        scales.OpenPrinterInit();
                        if (scales.Returns == ScaleFunctionReturnValue.FAILED)
                        {
                            Returns = ScaleFunctionReturnValue.FAILED;
                            Messages = scales.Messages;
                            return scales;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception detail goes only to the log, and callers see a fixed message.
                Returns = ScaleFunctionReturnValue.FAILED;
                Messages = "GetInstance 获取称对象异常";

                Km_ScaleLog.WriteLog("GetInstance 获取称对象异常:", ex.Message.ToString());
            }

            // Returns null when the type name is empty or matches no driver class while none is
            // held.
            return scales;
        }

        /// <summary>
        /// 获取称重信息
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <param name="comParams"></param>
        /// <param name="scaleParams"></param>
        /// <param name="weightOut"></param>
        /// <param name="tareWeight"></param>
        /// <param name="messageOut"></param>
        public static void GetWeightFromScale(string weightScaleType, string[] comParams, string[] scaleParams, out decimal weightOut, out decimal tareWeight, out string messageOut)
        {
            // weightOut starts at -1 so an early return can be told apart from a real zero
            // reading.
            tareWeight = decimal.Zero;
            weightOut = -1M;
            messageOut = string.Empty;

            // An empty type name or "0" (the list's no-device row) stops the method here before
            // any device access.
            if (string.IsNullOrEmpty(weightScaleType) || weightScaleType.Trim() == "0")
            {
                messageOut = "选择的称重设备无效,请检查设置项。";
                return;
            }

            // comParams is checked here, but the instance is looked up with the settings stored by
            // ScaleInit. comParams is only passed on to the driver's own GetWeightFromScale.
            if (comParams == null || comParams.Length == 0)
            {
                messageOut = "异常：接受秤设置信息为空。";
                return;
            }

            // This local shadows the static field and holds the instance GetInstance returns,
            // which may be newly created.
            var scales = GetInstance(weightScaleType, _ScaleSettingParams);
            if (scales == null)
            {
                messageOut = ErrorMessage;
                return;
            }
            // The driver overwrites all three outputs, including the -1 starting weight.
            scales.GetWeightFromScale(comParams, scaleParams, out weightOut, out tareWeight, out messageOut);
        }


        /// <summary>
        /// 设置默认UI控制
        /// </summary>
        /// <param name="DefaultControlParams"></param>
        public static void DefaultUIControl(Dictionary<string, string> DefaultControlParams)
        {
            // Dictionary.Add throws on a duplicate key, so the passed dictionary must not already
            // contain any of these names.
            DefaultControlParams.Add("PanelWeightState", "false");
            DefaultControlParams.Add("PanelWeightData", "false");
            DefaultControlParams.Add("PanelWeightButton", "false");

            // Every display element starts hidden or disabled as "false". A driver's UIControl can
            // later change the entries it supports.
            DefaultControlParams.Add("lblWeightState", "false");
            DefaultControlParams.Add("plStable", "false");
            DefaultControlParams.Add("lblStable", "false");
            DefaultControlParams.Add("plZero", "false");
            DefaultControlParams.Add("lblZero", "false");
            DefaultControlParams.Add("plSuttle", "false");
            DefaultControlParams.Add("lblSuttle", "false");

            DefaultControlParams.Add("lblScaleWeight", "false");
            DefaultControlParams.Add("lblNumScaleWeight", "false");
            DefaultControlParams.Add("lblTareWeight", "false");
            DefaultControlParams.Add("lblNumTareWeight", "false");

            DefaultControlParams.Add("btnRefWeight", "false");
            DefaultControlParams.Add("SendZero", "false");
            DefaultControlParams.Add("SendTare", "false");
            DefaultControlParams.Add("CleanTare", "false");
            // Interval is the only entry that is not a boolean flag.
            DefaultControlParams.Add("Interval", "1000");            
        }

        /// <summary>
        /// 设置UI控制器
        /// </summary>
        /// <param name="ControlParams"></param>
        public static void UIControl(string weightScaleType, Dictionary<string, string> ControlParams)
        {
            // Acts on whatever instance is held. The weightScaleType argument does not choose the
            // driver here or in the other forwarding methods.
            if (scales != null)
            {
                scales.UIControl(ControlParams);
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public static void Close(string weightScaleType)
        {
            if (scales != null)
            {
                // A failing close is reported through Returns and Messages, but the instance is
                // cleared anyway.
                scales.Close();
                if (scales.Returns == ScaleFunctionReturnValue.FAILED)
                {
                    Returns = ScaleFunctionReturnValue.FAILED;
                    Messages = scales.Messages;
                }
                // Clearing the field lets the next GetInstance call build and open a driver again.
                scales = null;
            }
        }

        /// <summary>
        /// 称初始化
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <param name="comParams"></param>
        public static void ScaleInit(string weightScaleType, string[] comParams)
        {
            // The settings are stored before the instance is created, so later calls that pass
            // _ScaleSettingParams to GetInstance use these values.
            _ScaleSettingParams = comParams;
            
            // The returned instance is discarded because the shared field already holds it.
            // Callers check Returns and Messages for the outcome.
            GetInstance(weightScaleType, comParams);
        }

        /// <summary>
        /// 发送单价
        /// </summary>
        /// <param name="weightScaleType"></param>
        public static void SendFirstCommandToScale(string weightScaleType)
        {
            if (scales != null)
            {
                // Nothing is sent when no instance is held, and no status is set in that case.
                scales.SendFirstCommandToScale();
            }
        }
        
        /// <summary>
        /// 发送价格
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <param name="priceParams"></param>
        public static void SendPriceCommandToScale(string weightScaleType, string priceParams)
        {
            if (scales != null)
            {
                // The price text goes to the driver unchanged; any parsing or formatting happens
                // in the driver.
                scales.SendPriceCommandToScale(priceParams);
            }
        }

        /// <summary>
        /// 关闭打印机
        /// </summary>
        public static void ClosePrinter(string weightScaleType)
        {
            if (scales != null)
            {
                // Only the printer is closed here. The scale instance stays held in the field.
                scales.ClosePrinter();
            }
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public static void OpenCashDrawer(string weightScaleType)
        {
            if (scales != null)
            {
                // This only has an effect when a driver is held, whether or not its type is in
                // GetCashDrawerScaleType's list.
                scales.OpenCashDrawer();
            }
        }

        /// <summary>
        /// 标签打印，设置字体信息[一行一行打印]
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <param name="comParams"></param>
        /// <param name="scaleParams"></param>
        /// <param name="printInfo"></param>                   
        /// <param name="printParams">
        /// 打印标签的定义参数
        /// [PrinterMode]       [CodeType]      [CodeSpeed]    [IsLabel]   [MarginLeft]     [MarginTop]      [PrintHeight]       [PrintWidth]     [PrinterDarkness]     [IsRepeatPrint]     [PrinterModel]
        /// 热敏传热打印机                                   标签           左边距(毫米)   顶部边距(毫米)    打印高度(毫米)       打印宽度(毫米)      打印头浓度(浓度)        是否重复打印       打印机机型

        /// 打印位置与打印时对应关系：
        /// p1 [MarginLeft] MarginLeft       左边距(毫米) 
        /// p2 [MarginTop] MarginTop         顶部边距(毫米) 
        /// p3 [PrintHeight] PrintHeight     打印高度(毫米)  
        /// p4 [PrintWidth]   PrintWidth     打印宽度(毫米 

        /// p5 [PrinterDarkness]             打印头浓度(浓度) 
        /// p6 [IsRepeatPrint]               是否重复打印 
        /// p7 [PrinterModel]                打印机机型        
        /// </param>
        /// <param name="messageOut"></param>
        public static void ScalePrintInfo(string weightScaleType, string[] comParams, string[] scaleParams, string printInfo, string[] printParams, out string messageOut)
        {
            // Set up front so the out value is defined on the early-return path.
            messageOut = string.Empty;

            // When no scale can be created, scale is null and nothing is printed.
            var scale = GetInstance(weightScaleType, _ScaleSettingParams);
            // A null result comes from an empty or unknown type name while no instance is held.
            if (scale == null)
            {
                messageOut = "选择的称重设备无效,请检查设置项。";
                return;
            }
            
            // The driver sets messageOut, replacing the empty value set above.
            scale.ScalePrintInfo(comParams, scaleParams, printInfo, printParams, out messageOut);
        }

        /// <summary>
        /// 发送置零
        /// </summary>
        /// <param name="weightScaleType"></param>
        public static void SendZero(string weightScaleType)
        {
            if (scales != null)
            {
                // Status is copied only on failure, so a success leaves an earlier FAILED in
                // Returns unchanged.
                scales.SendZero();

                if (scales.Returns == ScaleFunctionReturnValue.FAILED)
                {
                    Returns = ScaleFunctionReturnValue.FAILED;
                    Messages = scales.Messages;
                }
            }
        }

        /// <summary>
        /// 发送去皮
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <param name="weight"></param>
        public static void SendTare(string weightScaleType, string weight)
        {
            if (scales != null)
            {
                // The weight goes to the driver as text, and the driver handles any parsing.
                scales.SendTare(weight);
                if (scales.Returns == ScaleFunctionReturnValue.FAILED)
                {
                    Returns = ScaleFunctionReturnValue.FAILED;
                    Messages = scales.Messages;
                }
            }
        }


        /// <summary>
        /// 取消皮重
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <param name="weight"></param>
        public static void CleanTare(string weightScaleType, string weight)
        {
            if (scales != null)
            {
                // Reports failure the same way as SendTare, copying the driver's status only when
                // it fails.
                scales.CleanTare(weight);
                if (scales.Returns == ScaleFunctionReturnValue.FAILED)
                {
                    Returns = ScaleFunctionReturnValue.FAILED;
                    Messages = scales.Messages;
                }
            }
        }
        #endregion

        /// <summary>
        /// 取提示内容
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <returns></returns>
        public static string GetTipContents(string weightScaleType)
        {
            // Returns an empty string when no matching driver exists or the driver declares no
            // public static ScaleTip field.
            string tipContent = string.Empty;

            // This lookup does not create an instance. A null weightScaleType makes ToUpper throw
            // here.
            var objs = typeof(weightCalculateFactory).Assembly.GetTypes().Where(t => t.IsClass && t.Name.ToUpper() == weightScaleType.ToUpper() && t.BaseType == typeof(CalulateWeight));
            if (objs != null && objs.Count() > 0)
            {
                var fieldList = objs.First().GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).Where(a => a.Name == "ScaleTip");

                if (fieldList != null && fieldList.Count() > 0)
                {
                    // ScaleTip is read as a static field, so the value comes from the class and
                    // not from any instance.
                    tipContent = fieldList.First().GetValue(null).ToString();
                }
            }

            return tipContent;
        }


        /// <summary>
        /// 取配置项
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetScaleSetting(string weightScaleType)
        {
            // Returns this empty dictionary when the type is unknown or has no public static
            // defaultArguments method.
            Dictionary<string, string> settingsCollection = new Dictionary<string, string>();

            var objs = typeof(weightCalculateFactory).Assembly.GetTypes().Where(t => t.IsClass && t.Name.ToUpper() == weightScaleType.ToUpper() && t.BaseType == typeof(CalulateWeight));
            if (objs != null && objs.Count() > 0)
            {
                // The method is looked up as public static with no parameters, because Invoke
                // below passes no arguments.
                System.Reflection.MethodInfo method = objs.First().GetMethod("defaultArguments", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                if (method != null)
                {
                    // A return value that is not a Dictionary<string,string> becomes null through
                    // the as cast, so callers may receive null.
                    settingsCollection = method.Invoke(null, null) as Dictionary<string, string>;
                }
            }
            return settingsCollection;
        }

        /// <summary>
        /// 发送预皮
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <param name="weight"></param>
        public static void SendPreTare(string weightScaleType, string weight)
        {
            if (scales != null)
            {
                // Forwards the preset tare weight and copies the status only on failure, like
                // SendTare.
                scales.SendPreTare(weight);

                if (scales.Returns == ScaleFunctionReturnValue.FAILED)
                {
                    Returns = ScaleFunctionReturnValue.FAILED;
                    Messages = scales.Messages;
                }
            }
        }

        /// <summary>
        /// 取重
        /// </summary>
        /// <param name="weightScaleType"></param>
        /// <param name="dictParams"></param>
        public static void GetScaleReturnParams(string weightScaleType, out Dictionary<string, string> dictParams)
        {
            // Initialised first so callers always get a dictionary, even when no driver can be
            // created.
            dictParams = new Dictionary<string, string>();
            // Can create and open the scale on first use; with no scale, dictParams stays empty.
            var a = GetInstance(weightScaleType, _ScaleSettingParams);
            // The driver replaces dictParams with its own dictionary when an instance exists.
            a?.GetScaleReturnParams(out dictParams);
        }

        /// <summary>
        /// 获取可以链接钱箱的称重设备列表
        /// </summary>
        public static string[] GetCashDrawerScaleType()
        {
            // A fixed list of class names, built as a new array on each call. GetInstance matches
            // names case-insensitively, so these names select drivers the same way.
            string[] types = { "DiBalCS1105",
                               "DiGiRM5800",
                               "ToledoISmartEvo",
                               "YouAnEvo",
                               "WintecAnyPos_737",
                               "LongFei_ACS_CS"};
            return types;
        }

        /// <summary>
        /// 电脑打印
        /// </summary>
        /// <returns></returns>
        public static bool IsPCPrint(string weightScaleType)
        {
            // Reports false when no instance is held.
            bool isPCPrint = false;
             if (scales != null)
            {
                isPCPrint = scales.IsPCPrint;
            }
            return isPCPrint;
        }

        /// <summary>
        /// 切纸指令（默认为false,打印结束后不切纸,为True则切纸）
        /// </summary>
        /// <param name="Print_Cut"></param>
        public static void Print(string weightScaleType, Dictionary<string, string> printParams, string Print_Cut)
        {
            if (scales != null)
            {
                // Print_Cut is assigned before Print so the driver reads the current value during
                // this print.
                scales.Print_Cut = Print_Cut;
                scales.Print(printParams);
            }
        }

    }
}
