/*
 * Drives MainForm on a sample file through its controls, looked up by name, and checks that each
 * selection reaches the loading label, the grid and the saved files. Show raises Load, which opens
 * DYNAMIC.BIN from the folder passed as outpath, so it must come before any selection.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DrawResultsDynamics.Tests
{
    public class MainFormTests
    {
        private static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too; a wrong name throws on the empty result.
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void ShowsTheChosenConditionResultsAndUnits()
        {
            // Empty output paths keep Save disabled, as checked at the end.
            using (MainForm form = new MainForm(DymReaderTests.WriteSample(), "", ""))
            {
                form.Show();
                ComboBox conditions = Find<ComboBox>(form, "cboLoadCondition");
                Assert.Equal("Maximum", conditions.Items[0]);
                // Twenty-eight conditions plus the maximum entry.
                Assert.Equal(29, conditions.Items.Count);
                // Each assignment raises SelectedIndexChanged and rebuilds the table.
                conditions.SelectedIndex = 28;
                Find<ComboBox>(form, "cboResults").SelectedItem = "Moments";
                Find<ComboBox>(form, "cboUnits").SelectedItem = "m, kN";

                Assert.Equal("LOAD CONDITION 28: WIND 58 AT 280 DEG", conditions.Text);
                Assert.StartsWith("Wind speed: 58", Find<Label>(form, "lblLoading").Text);
                DataGridView grid = Find<DataGridView>(form, "dgvResults");
                Assert.Equal(4, grid.Rows.Count);
                Assert.Equal("Mean", grid.Columns[1].HeaderText);
                Assert.Equal(200 * 0.3048, (float)grid.Rows[3].Cells[0].Value, 3);
                // Condition 28, level 4, first column: 28000 + 40 + 1 = 28041, in kN m.
                Assert.Equal(28041 * 1.35582, (float)grid.Rows[3].Cells[1].Value, 0);
                Assert.False(Find<Button>(form, "btnSave").Enabled);
            }
        }

        [Fact]
        public void SaveWritesTheSummaryAndTheDrawing()
        {
            string folder = DymReaderTests.WriteSample();
            string summaryFile = Path.Combine(folder, "summary.txt");
            string imageFile = Path.Combine(folder, "results.png");
            // The sample folder serves both as outpath and as the target of the two saved files.
            using (MainForm form = new MainForm(folder, summaryFile, imageFile))
            {
                form.Show();
                Find<ComboBox>(form, "cboLoadCondition").SelectedIndex = 3;
                Find<ComboBox>(form, "cboResults").SelectedItem = "Shears";
                Find<Button>(form, "btnSave").PerformClick();

                string summary = File.ReadAllText(summaryFile);
                Assert.StartsWith("LOAD CONDITION 3: WIND 33 AT 30 DEG", summary);
                Assert.Contains("Shears (ft, kip)", summary);
                DataGridView grid = Find<DataGridView>(form, "dgvResults");
                Assert.Equal(4, grid.Rows.Count);
                foreach (DataGridViewRow row in grid.Rows)
                    Assert.Contains(string.Join("\t", row.Cells.Cast<DataGridViewCell>().Select(c => c.FormattedValue)), summary);
                using (Bitmap image = new Bitmap(imageFile))
                    Assert.Equal(Find<PictureBox>(form, "picResults").Size, image.Size);
            }
        }
    }
}
