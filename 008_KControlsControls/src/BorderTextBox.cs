/*
 * A TextBox with optional password masking and regex-filtered input. Changing IsPassword runs
 * SetEvent, which attaches or removes a TextChanged handler that copies each edit into
 * PasswordText and then shows only asterisks. The OnTextChanged override, when RegexStr is set and
 * the box is editable, keeps the last matching text in the attached PreText value and restores it
 * when new text fails the pattern; it runs before base.OnTextChanged raises TextChanged, so the
 * password handler sees text already filtered.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace K.Controls.Controls
{
    using System.Text;
    using System.Text.RegularExpressions;

    public class BorderTextBox : TextBox
    {
        public static readonly DependencyProperty IsPasswordProperty = DependencyProperty.Register("IsPassword", typeof(bool), typeof(BorderTextBox), new PropertyMetadata(false, OnShowPasswordChanged));

        /// <summary>
        /// No default is registered, so PasswordText is null until SetEvent or OnInitialized sets
        /// it to empty; the masking handler calls Remove on it and needs that empty string first.
        /// </summary>
        public static readonly DependencyProperty PasswordTextProperty = DependencyProperty.Register("PasswordText", typeof(string), typeof(BorderTextBox), new PropertyMetadata());
        
        public static DependencyProperty IsAutoWidthProperty = DependencyProperty.Register("IsAutoWidth", typeof(bool), typeof(BorderTextBox), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty RegexStrProperty = DependencyProperty.Register("RegexStr", typeof(string), typeof(BorderTextBox), new PropertyMetadata());

        /// <summary>
        /// Cleared while the handler writes the mask back into Text, so the TextChanged raised by
        /// that write is ignored instead of being copied into PasswordText.
        /// </summary>
        private bool IsResponseChange;

        private StringBuilder PasswordBuilder;

        private int lastOffset;
        
        private double scal = 1;

        private double fontSize = 1;

        public BorderTextBox()
        {
        }

        public bool IsPassword
        {
            get => (bool)this.GetValue(IsPasswordProperty);

            set => this.SetValue(IsPasswordProperty, value);
        }

        public string PasswordText
        {
            get => (string)this.GetValue(PasswordTextProperty);

            set => this.SetValue(PasswordTextProperty, value);
        }

        /// <summary>
        /// Per-instance store (read by TextBoxErr) of the last text accepted by RegexStr; it starts empty, so
        /// the first rejected entry clears the box.
        /// </summary>
        private  static readonly DependencyProperty PreTextProperty = DependencyProperty.RegisterAttached("PreText", typeof(string), typeof(BorderTextBox), new PropertyMetadata(""));

        internal static string GetPreText(DependencyObject obj)
        {
            return (string)obj.GetValue(PreTextProperty);
        }

        internal static void SetPreText(DependencyObject obj, string value)
        {
            obj.SetValue(PreTextProperty, value);
        }
        
        public bool IsAutoWidth
        {
            get => (bool)this.GetValue(IsAutoWidthProperty);

            set => this.SetValue(IsAutoWidthProperty, value);
        }

        public string RegexStr
        {
            get => (string)this.GetValue(RegexStrProperty);

            set => this.SetValue(RegexStrProperty, value);
        }

        private static void OnShowPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as BorderTextBox;

            target.SetEvent();
        }

        /// <summary>
        /// Turning masking on empties PasswordText; the IsPassword callback fires only when the
        /// value really changes, so through that property subscription and removal alternate.
        /// </summary>
        public void SetEvent()
        {
            if (this.IsPassword)
            {
                PasswordText = string.Empty;
                this.IsResponseChange = true;
                this.TextChanged += this.SJTextBox_TextChanged;
            }
            else
            {
                this.IsResponseChange = false;
                this.TextChanged -= this.SJTextBox_TextChanged;
            }
        }

        private void SJTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!this.IsResponseChange)
            {
                return;
            }

            // Replays each change on the stored password: with PasswordText "ab" and Text "**c"
            // after typing c, the change at offset 2 removes 0 and adds 1, so "c" is inserted and
            // PasswordText becomes "abc". Typing x over a selected "***" removes 3 at offset 0 and
            // inserts "x".
            foreach (var item in e.Changes)
            {
                PasswordText = PasswordText.Remove(item.Offset, item.RemovedLength);
                PasswordText = PasswordText.Insert(item.Offset, Text.Substring(item.Offset, item.AddedLength));
                this.lastOffset = item.Offset;
            }

            this.IsResponseChange = false;
            Text = this.ConvertToPasswordChar(Text.Length);
            this.IsResponseChange = true;

            // Puts the caret at the end after the text is replaced, ready for the next keystroke.
            this.SelectionStart = Text.Length;
        }

        /// <summary>
        /// Reuses one StringBuilder and returns one asterisk per character; a length of 0 gives an
        /// empty string.
        /// </summary>
        private string ConvertToPasswordChar(int length)
        {
            if (this.PasswordBuilder != null)
            {
                this.PasswordBuilder.Clear();
            }
            else
            {
                this.PasswordBuilder = new StringBuilder();
            }

            for (int i = 0; i < length; i++)
            {
                this.PasswordBuilder.Append("*");
            }

            return this.PasswordBuilder.ToString();
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(RegexStr) && !this.IsReadOnly)
            {
                if (!string.IsNullOrEmpty(this.Text))
                {
                    // IsMatch succeeds on a match anywhere in the text unless the pattern is
                    // anchored, so "\d" accepts "a1" while "^\d+$" does not.
                    if (Regex.IsMatch(this.Text, this.RegexStr))
                    {
                        SetPreText(this, this.Text);
                    }
                    else
                    {
                        // Assigning the saved text re-enters this override; that text either
                        // matched earlier or is empty, so it is stored again rather than rejected,
                        // and SelectAll then highlights it.
                        Text = GetPreText(this);
                        this.SelectAll();
                    }
                }
                else
                {
                    // An emptied box resets the saved text, so a later rejected entry reverts to
                    // empty.
                    SetPreText(this, string.Empty);
                }
            }

            base.OnTextChanged(e);
        }

        #region scale

        /// <summary>
        /// Builds a FormattedText of the current Text with this box's font settings at the given
        /// size; its Width is the rendered text width.
        /// </summary>
        private FormattedText MeasureTextWidth(double fontSize)
        {
            return new FormattedText(Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch), fontSize, this.Foreground);
        }

        #endregion scale

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Captured after the XAML property values are applied, so it holds the size the box
            // was declared with.
            this.fontSize = this.FontSize;
            if (this.IsPassword)
            {
                PasswordText = string.Empty;
                this.IsResponseChange = false;
                this.IsResponseChange = true;
            }
        }
    }
}
