using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;

namespace iTunes2Spotify.Controls
{
    /// <summary>
    /// A class for a TextBox that only accepts numeric characters.  
    /// Implements min/max values; includes no-values-allowed function.
    /// </summary>
    public class CtrlNumericTextBox : TextBox
    {
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor (container usage).
        /// </summary>
        public CtrlNumericTextBox(System.ComponentModel.IContainer container)
        {
            // Adding the control to the container makes the container dispose it along with its
            // other components.
            container.Add(this);
            InitializeComponent();
        }
        /// <summary>
        /// Empty constructor (editor usage).
        /// </summary>
        public CtrlNumericTextBox()
        {
            // VisibleChanged reuses the Validated handler, so the text is formatted whenever the
            // control is shown or hidden.
            InitializeComponent();
        }

        /// <summary>
        /// Initialize editor, do general re-initialization.
        /// </summary>
        private void InitializeComponent()
        {
            this.TextAlign = HorizontalAlignment.Right;
            this.KeyPress += new KeyPressEventHandler(this.NumericTextBox_KeyPress);
            this.Validated += new EventHandler(this.NumericTextBox_Validated);
            this.TextChanged += new EventHandler(this.NumericTextBox_TextChanged);
            this.VisibleChanged += new EventHandler(this.NumericTextBox_Validated);
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region private members
        private bool m_minMaxEnabled = false;
        private double m_minimum = 0;
        private double m_maximum = 100;
        private double m_increment = 1;
        private bool m_interceptArrowKeys = false;
        private bool m_bNegatives = true;
        private CtrlNumericTextBox_ValueTypes m_valueType = CtrlNumericTextBox_ValueTypes.Double;
        private bool m_bAllowNull = false;
        private decimal m_dNullValue = 0;
        private string m_sStringFormat = string.Empty;
        private string m_sStringFormatDefaultDouble = "#,##0.00";
        private string m_sStringFormatDefaultInt = "#,##0";
        private static NumberFormatInfo numberFormatInfo;

        private bool m_useDecimalValueLimits = true;

        private object m_oValue = null;
        #endregion

        #region public properties
        /// <summary>
        /// Indicates whether to do min/max checking (and set min/max values) to limit value.
        /// </summary>
        public bool MinMaxEnabled
        {

            get { return m_minMaxEnabled; }

            set { m_minMaxEnabled = value; }
        }
        /// <summary>
        /// Get/set minimum value allowed (if MinMaxEnabled = true).
        /// </summary>
        public double Minimum
        {

            get { return m_minimum; }

            set { m_minimum = value; }
        }
        /// <summary>
        /// Get/set maximum value allowed (if MinMaxEnabled = true).
        /// </summary>
        public double Maximum
        {

            get { return m_maximum; }

            set { m_maximum = value; }
        }
        /// <summary>
        /// Determines whether or not to intercept up/down keys and 
        /// change value accordingly.
        /// </summary>
        public bool InterceptArrowKeys
        {

            get { return m_interceptArrowKeys; }

            set { m_interceptArrowKeys = value; }
        }
        /// <summary>
        /// If InterceptArrowKeys = true, sets by how much to increment/decrement text.
        /// </summary>
        public double Increment
        {

            get { return m_increment; }

            set { m_increment = value; }
        }
        /// <summary>
        /// Get/set the type of value being entered: float or integer. 
        /// Instructs what characters will be allowed.
        /// </summary>
        public CtrlNumericTextBox_ValueTypes ValueType
        {

            get { return m_valueType; }

            set { m_valueType = value; }
        }
        /// <summary>
        /// Determines if negatives allowed or not.
        /// </summary>
        public bool Negatives
        {

            get { return m_bNegatives; }

            set { m_bNegatives = value; }
        }
        /// <summary>
        /// Determines whether or not to allow value to be NULL (empty).
        /// </summary>
        public bool AllowNull
        {

            get { return m_bAllowNull; }

            set { m_bAllowNull = value; }
        }
        /// <summary>
        /// If AllowNull = false, this value will be returned if 
        /// current value is empty.
        /// </summary>
        public decimal NullValue
        {

            get { return m_dNullValue; }

            set { m_dNullValue = value; }
        }
        /// <summary>
        /// Formatting rule.
        /// Acceptable values:
        /// "n0"
        /// </summary>
        public string StringFormat
        {

            get
            {
                if (m_sStringFormat == null || m_sStringFormat.Length == 0)
                {
                    if (ValueType == CtrlNumericTextBox_ValueTypes.Double)
                        return m_sStringFormatDefaultDouble;
                    else
                        return m_sStringFormatDefaultInt;
                }
                else
                {
                    return m_sStringFormat;
                }
            }

            set
            {
                if (value == null || value.Length <= 0)
                {
                    m_sStringFormat = string.Empty;
                    // Clearing first makes the getter fall back to the default for the current
                    // ValueType, and that default is then stored. It stays fixed if ValueType
                    // changes later, so assign ValueType before clearing StringFormat.
                    m_sStringFormat = this.StringFormat;
                }
                else
                {
                    m_sStringFormat = value;
                }
            }
        }
        /// <summary>
        /// Represents the format for numbers.  Inits with defaults.
        /// To modify the default number format globally (affecting all controls in 
        /// this assembly), modify the properties of this instance.
        /// </summary>
        public static NumberFormatInfo NumberFormatInfo
        {

            get
            {
                if (numberFormatInfo == null)
                {
                    // This is cloned once, on first read, from the culture current at that moment,
                    // and is shared by every instance; later culture changes do not reach it.
                    // KeyPress and TextChanged take their separators and sign from it.
                    numberFormatInfo = (System.Globalization.NumberFormatInfo)System.Globalization.NumberFormatInfo.CurrentInfo.Clone();
                    numberFormatInfo.NumberDecimalDigits = 2;
                }
                return numberFormatInfo;
            }
        }

        /// <summary>
        /// Determines whether to limit values to decimal Type 
        /// constraints while user is typing in text based on how 
        /// ValueType is set for this control. 
        /// If ValueType is Double, overrides double values to be 
        /// limited by decimal limitations.
        /// False allows ranges from System.Double outside of decimal
        /// range, so care should be taken when this is changed to
        /// ensure variables used in referencing the value are also
        /// able to accommodate a wider range of values
        /// default is true;
        /// </summary>
        public bool UseDecimalValueLimits
        {

            get { return m_useDecimalValueLimits; }

            set { m_useDecimalValueLimits = value; }
        }

        /// <summary>
        /// Get/set the current value, as an object reference.
        /// </summary>
        public object Value
        {

            get
            {
                // With AllowNull false, an empty box reads as NullValue boxed as a decimal, so
                // callers never get null; with AllowNull true, null is returned.
                if (m_oValue == null && this.AllowNull == false)
                    return this.NullValue;
                return m_oValue;
            }

            set
            {
                // DBNull is treated like null, so a data-bound null clears the box.
                if (value == null || value == System.DBNull.Value)
                {
                    this.Text = string.Empty;
                }
                else
                {
                    this.Text = value.ToString();
                }
                // Setting Text already reparsed it through TextChanged; calling Validated formats
                // and clamps now rather than on focus loss.
                this.NumericTextBox_Validated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Get/set the current value, as an int.
        /// </summary>
        public int ValueInt32
        {

            get
            {
                // int.MinValue is the sentinel for "no value" or "conversion failed". The setter
                // maps it back to null, so int.MinValue itself cannot be stored.
                int iReturn = int.MinValue;
                // safest way to treat an object (if not null) as a Type
                // is to use Convert.ToType...  mscorlib's internal
                // error handling will prevent fatality in case of error
                if (this.Value != null)
                {
                    // Values outside the int range, such as a double of 3e9, throw
                    // OverflowException and leave the sentinel.
                    try { iReturn = Convert.ToInt32(this.Value); }
                    catch { }
                }
                return iReturn;
            }

            set
            {
                // Mirrors the getter: the sentinel clears the value.
                if (value > int.MinValue)
                    this.Value = value;
                else
                    this.Value = null;
            }
        }

        /// <summary>
        /// Get/set the current value, as an Int64.
        /// </summary>
        public Int64 ValueInt64
        {

            get
            {
                // Same sentinel scheme as ValueInt32, using Int64.MinValue.
                Int64 iReturn = Int64.MinValue;
                // safest way to treat an object (if not null) as a Type
                // is to use Convert.ToType...  mscorlib's internal
                // error handling will prevent fatality in case of error
                if (this.Value != null)
                {
                    try { iReturn = Convert.ToInt64(this.Value); }
                    catch { }
                }
                return iReturn;
            }

            set
            {
                if (value > Int64.MinValue)
                    this.Value = value;
                else
                    this.Value = null;
            }
        }

        /// <summary>
        /// Get/set the current value, as a double.
        /// </summary>
        public double ValueDouble
        {

            get
            {
                // Same sentinel scheme, using double.MinValue.
                Double dReturn = double.MinValue;
                // safest way to treat an object (if not null) as a Type
                // is to use Convert.ToType...  mscorlib's internal
                // error handling will prevent fatality in case of error
                if (this.Value != null)
                {
                    try { dReturn = Convert.ToDouble(this.Value); }
                    catch { }
                }
                return dReturn;
            }

            set
            {
                if (value > double.MinValue)
                    this.Value = value;
                else
                    this.Value = null;
            }
        }

        /// <summary>
        /// Get/set the current value, as a decimal.
        /// </summary>
        public decimal ValueDecimal
        {

            get
            {
                // Same sentinel scheme, using decimal.MinValue.
                decimal dReturn = decimal.MinValue;
                // safest way to treat an object (if not null) as a Type
                // is to use Convert.ToType...  mscorlib's internal
                // error handling will prevent fatality in case of error
                if (this.Value != null)
                {
                    try { dReturn = Convert.ToDecimal(this.Value); }
                    catch { }
                }
                return dReturn;
            }

            set
            {
                if (value > decimal.MinValue)
                    this.Value = value;
                else
                    this.Value = null;
            }
        }
        #endregion

        #region events

        /// <summary>
        /// Filters each typed character by ValueType; setting Handled drops the key. Control
        /// characters pass, so Backspace and clipboard shortcuts keep working.
        /// </summary>
        private void NumericTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // by default, handled will be false. this is to set up the
            // object to handle the input, based on our rules.
            if(this.ReadOnly)
            {
                // ReadOnly drops every key, including the sign toggle that would otherwise rewrite
                // Text directly.
                e.Handled = true;
                return;
            }

            char cKeyChar = e.KeyChar;
            // Convert.ToChar(string) needs exactly one character, so a culture whose separator or
            // negative sign is longer makes this throw.
            char cDecimalSeperator = Convert.ToChar(NumberFormatInfo.NumberDecimalSeparator);
            char cNegativeSign = Convert.ToChar(NumberFormatInfo.NegativeSign);

            // Input rules:
            // short circut non-allowed negative values
            if (this.Negatives == false && cKeyChar == cNegativeSign)
                e.Handled = true;

            // char.IsNumber also accepts characters such as '²' or '½'. TextChanged cannot parse
            // them and restores the previous value.
            if (this.ValueType == CtrlNumericTextBox_ValueTypes.Int32 || this.ValueType == CtrlNumericTextBox_ValueTypes.Int64)
            {
                // Integer values 1) must be a number character, control character or a negative sign
                if (!char.IsNumber(cKeyChar) && !char.IsControl(cKeyChar) && cKeyChar != cNegativeSign)
                {
                    e.Handled = true;
                    return;
                }

                // if key is negative sign...
                // 2)  if negatives allowed, and any existing sign is selected, allow input (will be replaced)
                // 3)  otherwise, swap presence of negative sign.  WinForms standard behavior.  a) if theres
                //    an existing sign, strip it out and preserve length, b) otherwise add sign and re-adjust length.
                if (Negatives && cKeyChar == cNegativeSign)
                {
                    // The sign key toggles the sign. If a sign is present and not selected, it is
                    // stripped and everything is selected, so "-42" becomes "42". Otherwise a sign
                    // is prepended, empty text becomes "-0", and the digits after it are selected.
                    // Handled is always set, so the typed character itself is never inserted.
                    if (this.Text.IndexOf(cNegativeSign) != -1 && this.SelectedText.IndexOf(cNegativeSign) == -1)
                    {
                        this.Text = this.Text.Replace(NumberFormatInfo.NegativeSign, string.Empty);
                        this.SelectionStart = 0;
                        this.SelectionLength = this.Text.Length;
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        // This branch is also reached when the selection covers the sign. The text
                        // is then left as it is, and only the selection moves to start after the
                        // sign.
                        if (this.SelectedText.IndexOf(cNegativeSign) == -1)
                        {
                            this.Text = NumberFormatInfo.NegativeSign + (this.Text.Length > 0 ? this.Text : "0");
                        }
                        this.SelectionStart = 1;
                        this.SelectionLength = this.Text.Length - 1;
                        e.Handled = true;
                        return;
                    }
                }
            }
            else
            {
                // double values 1) must be number, decimal, control, or negative sign
                if (!char.IsNumber(cKeyChar) && cKeyChar != cDecimalSeperator && !char.IsControl(cKeyChar) && cKeyChar != cNegativeSign)
                {
                    e.Handled = true;
                    return;
                }

                // if key is decimal seperator...  2) if there is an existing decimal and it's not part
                // of the text being replaced by the input one, highlight it and discard input
                if (cKeyChar == cDecimalSeperator)
                {
                    // A second separator is refused. The selection moves to the digits after the
                    // existing one, so in "12.50" the "50" is selected for overtyping. If the
                    // selection includes the old separator, the key passes and replaces it.
                    if (this.Text.IndexOf(cDecimalSeperator) != -1 && this.SelectedText.IndexOf(cDecimalSeperator) == -1)
                    {
                        this.SelectionStart = this.Text.IndexOf(cDecimalSeperator) + 1;
                        this.SelectionLength = this.Text.Length - this.SelectionStart;
                        e.Handled = true;
                        return;
                    }
                }
                else if (Negatives && cKeyChar == cNegativeSign)
                {
                    // Rules same as for integer ValueType
                    if (this.Text.IndexOf(cNegativeSign) != -1 && this.SelectedText.IndexOf(cNegativeSign) == -1)
                    {
                        this.Text = this.Text.Replace(NumberFormatInfo.NegativeSign, string.Empty);
                        this.SelectionStart = 0;
                        this.SelectionLength = this.Text.Length;
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        if (this.SelectedText.IndexOf(cNegativeSign) == -1)
                        {
                            this.Text = NumberFormatInfo.NegativeSign + (this.Text.Length > 0 ? this.Text : "0");
                        }
                        this.SelectionStart = 1;
                        this.SelectionLength = this.Text.Length - 1;
                        e.Handled = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// TextChanged event handler.
        /// </summary>
        private void NumericTextBox_TextChanged(object sender, EventArgs e)
        {
            // Set the value on every keystroke, to avoid an invalid number in the event that
            // validation happens before the TextBox is done with the value (A TextChanged)
            // event.

            // remove group separators to eliminate type casting issues
            if (this.Text.Length == 0)
            {
                m_oValue = null;
            }
            else if (this.ValueType == CtrlNumericTextBox_ValueTypes.Int32 || this.ValueType == CtrlNumericTextBox_ValueTypes.Int64)
            {
                // if it's an integer, try to cast to integer
                try
                {
                    // Integer types don't deal with decimals (well, not for the purposes
                    // of capturing the raw input)
                    string s = this.Text.Replace(NumberFormatInfo.NumberGroupSeparator, string.Empty);
                    // Integer types keep only the part before the separator, truncating, so "12.7"
                    // becomes 12 and a leading separator as in ".5" gives 0. KeyPress blocks the
                    // separator here, so it only reaches this point through pasted text or a Value
                    // set from a double.
                    if (s.IndexOf(NumberFormatInfo.NumberDecimalSeparator) > 0)
                        s = s.Substring(0, s.IndexOf(NumberFormatInfo.NumberDecimalSeparator));
                    else if (s.IndexOf(NumberFormatInfo.NumberDecimalSeparator) == 0)
                        s = "0";
                    if (this.ValueType == CtrlNumericTextBox_ValueTypes.Int32)
                        m_oValue = Convert.ToInt32(s);
                    else
                        m_oValue = Convert.ToInt64(s);
                }
                catch { NumericTextBox_Validated(sender, e); }
            }
            else
            {
                // if it's a double, try to cast to double
                try
                {
                    // Validated writes the formatted text back through Text, which re-enters this
                    // handler, so the group separators that "#,##0.00" produces are removed before
                    // parsing; "1,234.50" parses as 1234.5.
                    string s = this.Text.Replace(NumberFormatInfo.NumberGroupSeparator, string.Empty);
                    // if the input starts with the decimal ( e.g.: .549 ), pad it with a zero
                    if (s.StartsWith(NumberFormatInfo.NumberDecimalSeparator))
                        s = "0" + s;
                    // if it starts like negative decimal string ( e.g.: -.003 ), pad with a zero 
                    // after the sign (i.e.: -0.003)
                    else if ( s.StartsWith(NumberFormatInfo.NegativeSign + NumberFormatInfo.NumberDecimalSeparator) )
                        s = s.Insert(1,"0");

                    // decimal <-> double get cast back and forth in
                    // the backgound all the time, decimal type is
                    // more restrictive... to avoid confusion if 
                    // UseDecimalValueLimits value is true;
                    if (this.UseDecimalValueLimits)
                    {
                        // Convert.ToDecimal throws OverflowException outside the decimal range
                        // (about ±7.9e28). The catch then calls Validated, which rewrites Text
                        // from the unchanged m_oValue, so typing 1e30 reverts to the previous
                        // value.
                        double dErrorCheck = Convert.ToDouble(s);
                        // for the sake of error detection, we simulate
                        // a possible cast from double to decimal, then
                        // cast it back... 
                        Convert.ToDecimal(dErrorCheck);
                        m_oValue = dErrorCheck;
                    }
                    else
                    {
                        // user has omitted the UseDecimalValueLimits
                        // throug proper coding, allow the double range
                        // here... throw appropriate errors that would
                        // be thrown back by attempts to cast this 
                        // value to decimal elsewhere in the program
                        // if it's end value is not within decimal
                        // limits.
                        m_oValue = Convert.ToDouble(s);
                    }
                }
                catch { NumericTextBox_Validated(sender, e); }
            }
        }

        /// <summary>
        /// General purpose validation and formatting (TextBox.Validated event).
        /// </summary>
        private void NumericTextBox_Validated(object sender, EventArgs e)
        {
            // check first for a NULL value
            if (m_oValue == null)
            {
                // With AllowNull the box is emptied, and the method returns before clamping and
                // formatting. Otherwise Text is set to NullValue; when the text changes,
                // TextChanged parses it into m_oValue before the checks below.
                if (this.AllowNull == true)
                {
                    this.Text = string.Empty;
                    return;
                }
                else
                    this.Text = this.NullValue.ToString();
            }

            // Enforce minmax values
            if (this.MinMaxEnabled)
            {
                // If the value cannot be parsed, dCheck stays 0 and is clamped as zero.
                double dCheck = 0;

                // double conversion should never fail, but...
                try { dCheck = double.Parse(m_oValue.ToString()); }
                catch { }

                // Clamps to the nearer bound: with 0..100, 150 becomes 100 and -5 becomes 0. The
                // bounds are doubles for every ValueType.
                if (dCheck < this.Minimum)
                    m_oValue = this.Minimum;
                else if (dCheck > this.Maximum)
                    m_oValue = this.Maximum;
            }
            else // no min/max values to test but we still need to make sure value is in Decimal range
            {
                // Without min/max, the value must still fit in decimal. Anything beyond it, such
                // as 1e30 with UseDecimalValueLimits false, is reset to 0.
                try { decimal dTest = Convert.ToDecimal(m_oValue); }
                catch { m_oValue = 0; }
            }

            // Each branch below writes Text, which fires TextChanged and parses the formatted
            // string back into m_oValue; the group-separator stripping there depends on this round
            // trip.
            if (this.ValueType == CtrlNumericTextBox_ValueTypes.Int32)
            {
                int iDisplay = 0;

                // Metaphysical implications aside, String.Format will automagically round the target value
                // to be consistant with the mask we provide.  This is not desirable behavior for our purposes

                // Cast target value to an integer.  No rounding occurs here.  
                try { iDisplay = Convert.ToInt32(m_oValue); }
                catch { }

                // emit resulting string
                this.Text = iDisplay.ToString(this.StringFormat);
            }
            else if (this.ValueType == CtrlNumericTextBox_ValueTypes.Int64)
            {
                Int64 iDisplay = 0;

                // Metaphysical implications aside, String.Format will automagically round the target value
                // to be consistant with the mask we provide.  This is not desirable behavior for our purposes

                // Cast target value to an integer.  No rounding occurs here.  
                try { iDisplay = Convert.ToInt64(m_oValue); }
                catch { }

                // emit resulting string
                this.Text = iDisplay.ToString(this.StringFormat);
            }
            else
            {
                double dDisplay = 0;

                // Force double value of target
                try { dDisplay = Convert.ToDouble(m_oValue); }
                catch { }

                // emit resulting string
                this.Text = dDisplay.ToString(this.StringFormat);
            }
        }

        /// <summary>
        /// Overrides WinForm's cmd key processing, allowing up/down keys to raise/lower value.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Up and Down raise no KeyPress, so they are caught here. Returning true consumes the
            // key, so the base TextBox does not move the caret.
            if (this.InterceptArrowKeys)
            {
                // wanted to do it from the keypress event, but systemkeys dont generate keypress events...
                if (keyData == Keys.Up || keyData == Keys.Down)
                {
                    // an empty value counts from zero
                    if (this.Value == null)
                        this.Value = 0;
                    // Value is null only when AllowNull is true, in which case counting starts
                    // from 0.
                    double dIncrement = this.Increment;
                    if (keyData == Keys.Down)
                    {
                        // With Negatives false, the step is shortened to land exactly on zero: a
                        // value of 0.5 with Increment 1 and Down gives 0.
                        dIncrement = dIncrement * -1;
                        // if negatives are not allowed, stop at zero.
                        if (this.Negatives == false && this.ValueDouble + dIncrement < 0)
                            dIncrement = -this.ValueDouble;
                    }
                    switch (this.ValueType)
                    {
                        // The (int) cast truncates toward zero, so an Increment of 0.5 leaves
                        // integer values unchanged and 2.9 steps by 2. Each += reads through the
                        // getter and writes through the Value setter, so Validated clamps the
                        // result to Minimum and Maximum.
                        case CtrlNumericTextBox_ValueTypes.Int32: this.ValueInt32 += (int)dIncrement; break;
                        case CtrlNumericTextBox_ValueTypes.Int64: this.ValueInt64 += (int)dIncrement; break;
                        default: this.ValueDouble += dIncrement; break;
                    }
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion
    }
}
