/*
 * Opens Calculator on a NumericUpDown that holds milliseconds, and checks the minutes and seconds
 * split, the live millisecond label, and that OK writes the total back into the field.
 */
using System.Windows.Forms;
using Xunit;

namespace SOLRETOR.ERAPOR.WS.UI.WinForm.Tests
{
    public class CalculatorTests
    {
        [Fact]
        public void OpensOnTheFieldsValueAndPutsMillisecondsIntoIt()
        {
            var field = new NumericUpDown { Minimum = 1000, Maximum = 600000, Value = 61500 };
            using (var calculator = new Calculator(field))
            {
                var minutes = (NumericUpDown)calculator.Controls.Find("nudMinutes", true)[0];
                var seconds = (NumericUpDown)calculator.Controls.Find("nudSeconds", true)[0];
                // 61500 ms is 1 minute (60000 ms) plus 1.5 seconds.
                Assert.Equal(1, minutes.Value);
                Assert.Equal(1.5m, seconds.Value);

                minutes.Value = 2;
                seconds.Value = 30;
                // 2 × 60000 + 30 × 1000 = 150000 ms.
                Assert.Equal("150000 milisaniye", calculator.Controls.Find("lblMilliseconds", true)[0].Text);
                // PerformClick does nothing on a button that cannot be selected, and a button on a
                // form that was never shown cannot be.
                calculator.Show();
                ((Button)calculator.Controls.Find("btnOk", true)[0]).PerformClick();

                Assert.Equal(150000, field.Value);
                Assert.Equal(DialogResult.OK, calculator.DialogResult);
            }
        }
    }
}
