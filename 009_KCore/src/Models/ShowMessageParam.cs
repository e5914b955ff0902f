/*
 * Holds the text, shortcut keys and callbacks for a message dialog in one of two shapes: an
 * OK/Cancel confirmation or a single Save button, told apart by IsSaveType. The constructors fill
 * in missing keys with defaults, and AddFunc attaches the callback for a chosen button afterwards.
 */
using K.Core.Definition;
using System;

namespace K.Core.Models
{
    public class ShowMessageParam
    {
        public ShowMessageParam(string title, string message, string okText, string cancelText, QuickKey okKey = null, QuickKey cancelKey = null, bool isShowClose = false)
        {
            Title = title;
            Message = message;
            OkText = okText;
            CancelText = cancelText;
            OkKey = okKey;
            CancelKey = cancelKey;
            IsSaveType = false;
            IsShowClose = isShowClose;
            // When no key is given, OK falls back to Enter and Cancel to Esc.
            if (OkKey == default(QuickKey))
            {
                OkKey = QuickKey.NewEnter();
            }
            if (CancelKey == default(QuickKey))
            {
                CancelKey = QuickKey.NewEsc();
            }
        }
        public ShowMessageParam(string title, string message, string saveText, QuickKey saveKey = null, bool isShowClose = false)
        {
            Title = title;
            Message = message;
            SaveText = saveText;
            SaveKey = saveKey;
            IsSaveType = true;
            IsShowClose = isShowClose;
            // The single button defaults to Esc, not Enter.
            if (SaveKey == default(QuickKey))
            {
                SaveKey = QuickKey.NewEsc();
            }
        }
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
        public string SaveText { get; set; }
        public QuickKey OkKey { get; set; }
        public QuickKey CancelKey { get; set; }
        public QuickKey SaveKey { get; set; }

        public Func<bool> OkFunc { get; set; }
        public Func<bool> CancelFunc { get; set; }
        public Func<bool> SaveFunc { get; set; }

        /// <summary>
        /// Set by the constructor used: false for OK/Cancel, true for the single Save button.
        /// </summary>
        public bool IsSaveType { get; set; }

        public bool IsShowClose { get; set; }

        /// <summary>
        /// Replaces any earlier callback for that button; an enum value other than Ok, Cancel or
        /// Save is stored as SaveFunc.
        /// </summary>
        public void AddFunc(ShowMessageFuncEnum funcEnum, Func<bool> func)
        {
            switch (funcEnum)
            {
                case ShowMessageFuncEnum.Ok:
                    OkFunc = func;
                    break;
                case ShowMessageFuncEnum.Cancel:
                    CancelFunc = func;
                    break;
                case ShowMessageFuncEnum.Save:
                    SaveFunc = func;
                    break;
                default:
                    SaveFunc = func;
                    break;
            }
        }
    }
}
