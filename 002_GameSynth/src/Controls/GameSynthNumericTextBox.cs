/*
 * Text box for a number that can only be typed or pasted using digits, a minus sign and either
 * decimal separator. Assigning Value clamps it to Minimum..Maximum, rounds it, writes the
 * formatted text and raises ValueChanged. CheckValue parses the text back into Value when a
 * control character other than backspace is typed or focus is lost, and Up/Down step Value by
 * Increment. Character and paste messages are intercepted in WndProc before the base text box sees
 * them, so rejected input never reaches the edit.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;

namespace GameSynth.Controls
{
    public class GameSynthNumericTextBox : TextBox
    {
        public delegate void GameSynthNumericTextBoxEventHandler(GameSynthNumericTextBox sender);
        public event GameSynthNumericTextBoxEventHandler ValueChanged;

        //Wenn der Benutzer im Halbton ist, einen neuen Wert einzu geben, und das textfeld verlässt wird diese Methode auf gerufen
        public event GameSynthNumericTextBoxEventHandler EndOfKeyInput;

        /// <summary>
        /// Both '.' and ',' are allowed so either decimal separator can be typed; CheckValue turns
        /// the other one into the culture's separator.
        /// </summary>
        private char[] m_premitChars = new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', '-', '.', ',' };
        private double m_valueMaximum = 100; 
        private double m_valueMinium = 0;

        private double m_value = 0;

        public int Digits { get; set; } 

        public bool IsInteger { get; set; }
        public double Increment { get; set; }

        public double Maximum
        {
            get { return m_valueMaximum; }
            set
            {
                m_valueMaximum = value;
                // Narrowing the range only clamps the stored number; Text is not rewritten and
                // ValueChanged is not raised.
                m_value = Math.Min(m_valueMaximum, m_value);
            }
        }

        public double Minimum
        {
            get { return m_valueMinium; }
            set
            {
                m_valueMinium = value;
                m_value = Math.Max(m_valueMinium, m_value);
            }
        }

        public string Format { get; set; }

        public double Value
        {
            get { return m_value; }
            set
            {
                // Clamped first, then rounded to Digits places, or whole numbers when IsInteger.
                // With the range 0..100, Digits 2 and Format "0.00", 123.456 becomes "100.00" and
                // 3.14159 becomes "3.14".
                m_value = Math.Max(m_valueMinium, Math.Min(m_valueMaximum, value));
                m_value = Math.Round(m_value, IsInteger ? 0 : Digits);

                if (IsInteger)
                {
                    Text = m_value.ToString(CultureInfo.CurrentCulture);
                }
                else
                {
                    Text = (m_value.ToString(Format)).ToString(CultureInfo.CurrentCulture);
                }

                if (ValueChanged != null)
                {
                    ValueChanged(this);
                }
            }

        }

        public GameSynthNumericTextBox()
        {
            AcceptsReturn = true;
            // The defaults step by 1 and show two decimals; the Format string and Digits are meant
            // to agree.
            Increment = 1;
            Digits = 2;
            Format = "0.00";                        
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case ((int)WindowsMessageNumbers.WM_CHAR):

                    // When OnChar marks the character as handled, returning here skips
                    // base.WndProc, so the character is never inserted.
                    if (m_premitChars != null && m_premitChars.Length > 0)
                    {
                        KeyPressEventArgs e = new KeyPressEventArgs((char)m.WParam);

                        OnChar(e);

                        if (e.Handled)
                        {
                            // If the key input is WM_CHAR, you handle only
                            // the following if the key input is handled.

                            return; // Control Key input.
                        }
                    }

                    break;

                case ((int)WindowsMessageNumbers.WM_PASTE):

                    // The paste is always replaced by OnPaste's filtered insertion, and the
                    // default paste is skipped.
                    if (m_premitChars != null && m_premitChars.Length > 0)
                    {
                        OnPaste();

                        return;
                    }

                    break;               
            }

            base.WndProc(ref m);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            CheckValue();
            if (EndOfKeyInput != null)
            {
                EndOfKeyInput(this);
            }
            base.OnLostFocus(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Steps go through the Value setter, so they are clamped and rounded. For example,
            // 99.5 plus an increment of 1 with a maximum of 100 gives 100.
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                e.Handled = true;
                Value += e.KeyCode == Keys.Up ? Increment : -Increment;
            }
            base.OnKeyDown(e);
        }
               
        private void OnChar(KeyPressEventArgs e)
        {
            if (char.IsControl(e.KeyChar))
            {
                // Every control character except backspace, including Enter and Tab, commits the
                // typed text through CheckValue.
                if (e.KeyChar != '\b')
                {
                    CheckValue();
                }
                // Enter is consumed only when EndOfKeyInput has a handler; otherwise it falls
                // through to the base text box.
                if (e.KeyChar == '\r')
                {
                    if (EndOfKeyInput != null)
                    {
                        e.Handled = true;
                        EndOfKeyInput(this);
                    }                    
                }

                return;
            }

            // Characters are filtered one at a time, not by position, so text like "1-2" can be
            // typed. CheckValue then fails to parse it and leaves Value unchanged.
            if (!HasPremitChars(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void CheckValue()
        {
            string text = Text;

            // The other separator is changed to the culture's one; for example, with "." as the
            // separator, "3,5" becomes "3.5" and parses to 3.5.
            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
            {
                text = text.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            }
            else if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
            {
                text = text.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            }

            double parsed;
            // Only a leading sign and a decimal point are accepted, so group separators or
            // exponents fail to parse. On failure Value and the typed text are left as they are.
            if (double.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out parsed))
            {
                Value = parsed;
            }

        }

        private bool HasPremitChars(char target)
        {
            return m_premitChars.Contains(target);
        }

        private void OnPaste()
        {
            string text = (string)Clipboard.GetDataObject().GetData(DataFormats.Text);

            if (text != null)
            {
                // Assigning SelectedText replaces the current selection, so an empty result
                // removes the selected text and inserts nothing.
                this.SelectedText = GetPremitedString(text);
            }
        }

        /// <summary>
        /// All or nothing: "12.5" comes back whole, but "12 kg" returns an empty string because of
        /// the space.
        /// </summary>
        private string GetPremitedString(string target)
        {
            string ret = string.Empty;
            string w_target = target;

            for (int i = 0; i < w_target.Length; i++)
            {
                char tempChar = w_target[i];

                if (HasPremitChars(tempChar))
                {
                    ret += tempChar.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }

            return ret;
        }
    }
}
