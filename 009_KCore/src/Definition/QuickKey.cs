/*
 * Holds a shortcut's name, integer key value, optional code and last flag, with an Action or
 * Func<bool> callback attached after construction; static helpers build Enter, Esc and F1.
 */
using System;

namespace K.Core.Definition
{
    public class QuickKey
    {
        public string KeyName { get; set; }
        public int KeyValue { get; set; }
        public string KeyCode { get; set; }
        public string KeyBarcode { get; set; }
        public bool IsLast { get; set; }

        public Action Exc { get; set; }
        public Func<bool> ExcFunc { get; set; }

        /// <summary>
        /// KeyBarcode and both callbacks stay null until they are set separately.
        /// </summary>
        public QuickKey(string name, int value, string keyCode = "", bool isLast = false)
        {
            this.KeyName = name;
            this.KeyValue = value;
            this.KeyCode = keyCode;
            this.IsLast = isLast;
        }

        public void SetAction(Action action)
        {
            this.Exc = action;
        }

        public void SetFunction(Func<bool> func)
        {
            this.ExcFunc = func;
        }

        /// <summary>
        /// KeyValue stores the WPF Key enum cast to int, so compare it against keys cast the same
        /// way.
        /// </summary>
        public static QuickKey NewEnter() { return new QuickKey("Enter", (int)System.Windows.Input.Key.Enter); }
        public static QuickKey NewEsc() { return new QuickKey("Esc", (int)System.Windows.Input.Key.Escape); }
        public static QuickKey NewF1() { return new QuickKey("F1", (int)System.Windows.Input.Key.F1); }

    }
}
