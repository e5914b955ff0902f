/*
 * Models hotkey settings as a tree. A HotKeyFuncsModel holds categories, each with its own hotkey,
 * open flag and child entries. HotKeyInfo children inherit No, Name and Code from HotKeyBase and
 * add a hotkey, an open flag and a message for when they are not open.
 */
using System;
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class HotKeyFuncsModel
    {
        public string No { get; set; }

        public string Name { get; set; }
        public List<HotKeyClsInfo> Functions { get; set; }

        /// <summary>
        /// The timestamps are plain strings, and no parsing or format is applied here.
        /// </summary>
        public string Created_at { get; set; }

        public string Updated_at { get; set; }

        /// <summary>
        /// 1-全部模式，2-简约模式，3-简约模式
        /// </summary>
        public string Type { get; set; }
    }

    public class HotKeyClsInfo
    {
        public string No { get; set; }
        public string Name { get; set; }
        public string Hotkey { get; set; }
        public string Is_open { get; set; }
        /// <summary>
        /// Children are typed HotKeyInfo, so they carry Code and Not_open_msg, which the category
        /// itself lacks.
        /// </summary>
        public List<HotKeyInfo> Children { get; set; }
    }
    /// <summary>
    /// 快捷按钮基础内容
    /// </summary>
    public class HotKeyBase {
        public string No { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }
    /// <summary>
    /// 快捷按钮子项
    /// </summary>
    public class HotKeyInfo:HotKeyBase
    {
        public string Hotkey { get; set; }
        public string Is_open { get; set; }
        public string Not_open_msg { get; set; }
    }
}
