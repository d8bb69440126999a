using System;
using System.Windows.Forms;
using System.Globalization;

namespace DorraLor.Core.Forms
{
    public class NumericTextBox : TextBox
    {


        /// This method overrides TextBox.OnKeyPress, the event that is raised when a key is pressed.  
        /// Numeric symbols will still be allowed but parsed against our legal values for spacing.

        /// <param name="e">Event data.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Let the normal thing happen first

            base.OnKeyPress(e);

            // Read on each key press, so the accepted separators follow the culture that is
            // current at that moment.
            NumberFormatInfo nfi = CultureInfo.CurrentCulture.NumberFormat;

            string decimalChar = nfi.NumberDecimalSeparator;
            string groupChar = nfi.NumberGroupSeparator;
            string negativeChar = nfi.NegativeSign;

            // Only single-character separators can ever match one key.
            string keyInput = e.KeyChar.ToString();

            // Char.IsDigit accepts any Unicode decimal digit, not only 0-9.
            if (Char.IsDigit(e.KeyChar))
            {
                // Digits are OK
            }

            else if (keyInput.Equals(decimalChar) || keyInput.Equals(groupChar) || keyInput.Equals(negativeChar))
            {
                // Decimal, group and negative separators are OK
            }

            else if (e.KeyChar == (char)Keys.Back)
            {
                // backspace is OK
            }
            else
            {
                // Swallow this invalid key
                e.Handled = true;
            }
        }

        /// <summary>Get Int value</summary>
        public int IntValue
        {
            get
            {
                // The key filter does not cover pasted text or Text set in code. Empty or
                // malformed text throws FormatException. A group separator, as in "1,000" under a
                // culture that groups with commas, is accepted, because thousands separators are
                // allowed here.
                return int.Parse(this.Text, NumberStyles.Integer | NumberStyles.AllowThousands);
            }
        }

        /// <summary>Get unsigned Integer value</summary>
        public UInt32 UIntValue
        {
            get
            {
                // Text with a minus sign, such as "-5", throws OverflowException.
                return UInt32.Parse(this.Text, NumberStyles.Integer | NumberStyles.AllowThousands);
            }
        }

        /// <summary>Get Decimal value</summary>
        public decimal DecimalValue
        {
            get
            {
                // Unlike the integer parsers, this accepts the current culture's group and decimal
                // separators.
                return decimal.Parse(this.Text);
            }
        }
    }

}
