/*
 * Tests CtrlNumericTextBox through a subclass that exposes its protected key handling. Int32 cuts
 * decimals and clamps to Minimum and Maximum. The default type keeps two decimals and allows one
 * separator. Negatives set to false refuses '-'. Invalid text becomes 0 unless AllowNull is set,
 * in which case null gives empty text. The decimal separator comes from the control's own
 * NumberFormatInfo, so the tests hold in any culture.
 */
using System.Windows.Forms;
using Xunit;

namespace iTunes2Spotify.Controls.Tests
{
    public class CtrlNumericTextBoxTests
    {
        class NumericTextBox : CtrlNumericTextBox
        {
            public bool Accepts(char c)
            {
                KeyPressEventArgs e = new KeyPressEventArgs(c);
                // A char counts as accepted when the handler leaves Handled false.
                OnKeyPress(e);
                return !e.Handled;
            }

            public void Press(Keys key)
            {
                Message msg = new Message();
                // An empty Message is passed; the key travels in keyData.
                ProcessCmdKey(ref msg, key);
            }
        }

        static string DecimalSeparator => CtrlNumericTextBox.NumberFormatInfo.NumberDecimalSeparator;

        [Fact]
        public void Int32_CutsDecimalsAndKeepsToMinimumAndMaximum()
        {
            using (NumericTextBox box = new NumericTextBox { ValueType = CtrlNumericTextBox_ValueTypes.Int32, MinMaxEnabled = true, Minimum = 0, Maximum = 60 })
            {
                box.Value = "7" + DecimalSeparator + "9";
                Assert.Equal("7", box.Text);
                // "7.9" gives 7, so decimals are cut rather than rounded, which would give 8.
                Assert.Equal(7, box.ValueInt32);

                box.Value = 75;
                // 75 is above Maximum 60 and is shown as 60.
                Assert.Equal("60", box.Text);
                box.Value = -5;
                // -5 is below Minimum 0 and gives 0.
                Assert.Equal(0, box.ValueInt32);

                Assert.True(box.Accepts('5'));
                // An Int32 box refuses the decimal separator.
                Assert.False(box.Accepts(DecimalSeparator[0]));
                Assert.False(box.Accepts('a'));
            }
        }

        [Fact]
        public void Double_KeepsDecimalsAndFormats()
        {
            // ValueType is left at its default, which the assertions treat as double.
            using (NumericTextBox box = new NumericTextBox { Negatives = false })
            {
                Assert.True(box.Accepts(DecimalSeparator[0]));
                Assert.False(box.Accepts('-'));

                box.Value = 2.5;
                // 2.5 is shown with two decimals, as "2.50".
                Assert.Equal("2" + DecimalSeparator + "50", box.Text);
                Assert.Equal(2.5, box.ValueDouble);
                // one decimal separator only
                Assert.False(box.Accepts(DecimalSeparator[0]));
            }
        }

        [Fact]
        public void EmptyOrInvalidText_GivesNullValueUnlessNullIsAllowed()
        {
            // InterceptArrowKeys enables the Up-arrow step used at the end.
            using (NumericTextBox box = new NumericTextBox { ValueType = CtrlNumericTextBox_ValueTypes.Int64, InterceptArrowKeys = true })
            {
                box.Value = "abc";
                // Without AllowNull, non-numeric text falls back to 0.
                Assert.Equal("0", box.Text);
                Assert.Equal(0L, box.ValueInt64);

                box.AllowNull = true;
                box.Value = null;
                // With AllowNull, null gives empty text rather than "0".
                Assert.Equal(string.Empty, box.Text);
                Assert.Null(box.Value);

                // an empty box counts up from zero
                box.Press(Keys.Up);
                Assert.Equal(1L, box.ValueInt64);
            }
        }
    }
}
