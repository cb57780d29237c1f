using System.Windows.Forms;
using Xunit;

namespace DrawResultsDynamics.Tests
{
    public class MainFormTests
    {
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void ShowsTheChosenConditionResultsAndUnits()
        {
            using (MainForm form = new MainForm(DymReaderTests.WriteSample(), "", ""))
            {
                form.Show();
                ComboBox conditions = Find<ComboBox>(form, "cboLoadCondition");
                Assert.Equal("Maximum", conditions.Items[0]);
                Assert.Equal(29, conditions.Items.Count);
                conditions.SelectedIndex = 28;
                Find<ComboBox>(form, "cboResults").SelectedItem = "Moments";
                Find<ComboBox>(form, "cboUnits").SelectedItem = "m, kN";

                Assert.Equal("LOAD CONDITION 28: WIND 58 AT 280 DEG", conditions.Text);
                Assert.StartsWith("Wind speed: 58", Find<Label>(form, "lblLoading").Text);
                DataGridView grid = Find<DataGridView>(form, "dgvResults");
                Assert.Equal(4, grid.Rows.Count);
                Assert.Equal("Mean", grid.Columns[1].HeaderText);
                Assert.Equal(200 * 0.3048, (float)grid.Rows[3].Cells[0].Value, 3);
                Assert.Equal(28041 * 1.35582, (float)grid.Rows[3].Cells[1].Value, 0);
            }
        }
    }
}
