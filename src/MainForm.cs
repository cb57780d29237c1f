/*
 * Opens a DYNAMIC.BIN through DymReader, shows the table chosen by load condition, result kind and
 * units in the grid, draws it into the picture box, and can save both to the paths given at
 * construction. Opening a file fills the condition list and selects its first entry, which raises
 * SelectedIndexChanged and so runs ShowResults, the handler shared by all three lists. ShowResults
 * replaces the shared table field and calls DrawResults, which also runs when the picture box
 * resizes. Drawing and saving read table, so neither does anything until a file has been opened
 * and a table shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DrawResultsDynamics.Model;

namespace DrawResultsDynamics
{
    public partial class MainForm : Form
    {
        private string outpath;
        private string SummaryFile;
        private string ResultsImagesFile;
        private DymReader reader;
        private DataTable table;
        private static readonly Color[] lineColors = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple,
            Color.Brown, Color.Teal, Color.Magenta, Color.Olive, Color.Navy };

        public MainForm(string outpath, string SummaryFile, string ResultsImagesFile)
        {
            InitializeComponent();
            this.outpath = outpath;
            this.SummaryFile = SummaryFile;
            this.ResultsImagesFile = ResultsImagesFile;
            // Setting these raises SelectedIndexChanged before any file is open; ShowResults
            // returns early because reader is still null.
            cboResults.SelectedIndex = 0;
            cboUnits.SelectedIndex = 0;
            // Save is enabled only when both output paths are non-empty, and nothing else in this
            // form changes that.
            btnSave.Enabled = SummaryFile != "" && ResultsImagesFile != "";
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // An empty outpath skips opening at startup, leaving the user to open a file with the
            // Open button.
            if (outpath != "")
                OpenFile(Path.Combine(outpath, "DYNAMIC.BIN"));
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                OpenFile(openFileDialog1.FileName);
        }

        private void OpenFile(string fileName)
        {
            try
            {
                reader = new DymReader(fileName);
            }
            catch (FileNotFoundException)
            {
                // Returning here keeps the previous reader and condition list, so a failed open
                // leaves the current display as it was.
                MessageBox.Show("File not found: " + fileName, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            cboLoadCondition.Items.Clear();
            // Entry 0 is the title for condition 0, the maximum tables, so each list index equals
            // its load-condition number. With 28 conditions the list has 29 entries.
            cboLoadCondition.Items.Add(reader.GetLoadConditionTitle(0));
            for (int lc = 1; lc <= reader.GetNumberOfLoadCond(); lc++)
                cboLoadCondition.Items.Add(reader.GetLoadConditionTitle(lc).Trim());
            // Clear leaves no selection, so selecting 0 raises SelectedIndexChanged and shows the
            // maximum tables for the new file.
            cboLoadCondition.SelectedIndex = 0;
        }

        /// <summary>
        /// Re-reads the table for the selected load condition (0 is the maximum), results and units.
        /// </summary>
        private void ShowResults(object sender, EventArgs e)
        {
            // Also covers the SelectedIndexChanged that can fire while the condition list is
            // cleared.
            if (reader == null || cboLoadCondition.SelectedIndex < 0)
                return;
            int lc = cboLoadCondition.SelectedIndex;
            // Units are set before any read so that the loading values, the table and the guy
            // elevations all come back in the chosen units.
            reader.SetUnits(cboUnits.SelectedIndex == 0 ? eUnits.FT : eUnits.M);
            string loading = "";
            // The maximum tables have no single loading, so for condition 0 the label shows only
            // the number of modes.
            if (lc > 0)
            {
                float speed = 0, azimuth = 0, icet = 0, iceden = 0;
                reader.GetLoadingInformation(lc, ref speed, ref azimuth, ref icet, ref iceden);
                loading = string.Format("Wind speed: {0}   Azimuth: {1}   Ice thickness: {2}   Ice density: {3}   ", speed, azimuth, icet, iceden);
            }
            lblLoading.Text = loading + "Number of modes: " + reader.GetNumberModes(lc);
            // The case order follows the item order of cboResults; index 6, Natural Frequencies,
            // falls to default. Reordering the items means reordering these cases.
            switch (cboResults.SelectedIndex)
            {
                case 0: table = reader.ReadLegLoadsfaceShear(lc); break;
                case 1: table = reader.ReadGuyTensions(lc); break;
                case 2: table = reader.ReadMastMoments(lc); break;
                case 3: table = reader.ReadMastShears(lc); break;
                case 4: table = reader.ReadMastDeflections(lc); break;
                case 5: table = reader.ReadModeShapes(lc); break;
                default: table = reader.ReadNaturFreq(lc); break;
            }
            dgvResults.DataSource = table;
            DrawResults(sender, e);
        }

        /// <summary>
        /// Draws the table into a bitmap of the PictureBox's size: with an Elevation column, each
        /// other column as a line of value across against elevation up, with the guy elevations
        /// dashed; without one (natural frequencies), each row against the mode number up.
        /// </summary>
        private void DrawResults(object sender, EventArgs e)
        {
            // The plot rectangle takes 80 px of width and 40 of height for margins, so smaller
            // boxes would leave almost no plot area.
            if (table == null || picResults.Width < 100 || picResults.Height < 100)
                return;
            bool byElevation = table.Columns.Contains("Elevation");
            int firstColumn = byElevation ? 1 : 0;
            // The x range starts at 0, so it always contains zero and the zero line drawn below
            // stays inside the plot. Elevation also starts at 0. For frequencies y runs from 1 to
            // the column count, one step per mode.
            float xMin = 0, xMax = 0, yMin = byElevation ? 0 : 1, yMax = byElevation ? 0 : table.Columns.Count;
            foreach (DataRow r in table.Rows)
            {
                if (byElevation)
                    yMax = Math.Max(yMax, (float)r[0]);
                for (int c = firstColumn; c < table.Columns.Count; c++)
                {
                    // Every cell is unboxed as a float, so each column of the table must hold
                    // float values.
                    xMin = Math.Min(xMin, (float)r[c]);
                    xMax = Math.Max(xMax, (float)r[c]);
                }
            }
            // A flat range would divide by zero in the mapping; all-zero values, for example,
            // become the range 0 to 1.
            if (xMax == xMin)
                xMax = xMin + 1;
            if (yMax == yMin)
                yMax = yMin + 1;
            Rectangle plot = new Rectangle(60, 10, picResults.Width - 80, picResults.Height - 40);
            // Maps data to pixels and flips y because screen y grows downward. With x from -10 to
            // 30 and a plot 394 px wide starting at 60, x = 0 lands at 60 + 10 / 40 * 394 = 158.5.
            Func<float, float, PointF> at = (x, y) => new PointF(plot.Left + (x - xMin) / (xMax - xMin) * plot.Width,
                plot.Bottom - (y - yMin) / (yMax - yMin) * plot.Height);

            Bitmap bitmap = new Bitmap(picResults.Width, picResults.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 8))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.DrawRectangle(Pens.Black, plot);
                g.DrawLine(Pens.Black, at(0, yMin), at(0, yMax));
                g.DrawString(yMin.ToString(), font, Brushes.Black, 2, plot.Bottom - 8);
                g.DrawString(yMax.ToString(), font, Brushes.Black, 2, plot.Top);
                g.DrawString(xMin.ToString("G4"), font, Brushes.Black, plot.Left, plot.Bottom + 4);
                g.DrawString(xMax.ToString("G4"), font, Brushes.Black, plot.Right - 40, plot.Bottom + 4);
                g.DrawString(byElevation ? "Elevation" : "Mode", font, Brushes.Black, 2, plot.Top + plot.Height / 2);
                List<PointF[]> lines = new List<PointF[]>();
                if (byElevation)
                {
                    // Guy elevations come from the reader in the current units and are drawn
                    // across the full x range.
                    using (Pen guyPen = new Pen(Color.Gray) { DashStyle = DashStyle.Dash })
                        foreach (float guy in reader.GetGuysElevations())
                            g.DrawLine(guyPen, at(xMin, guy), at(xMax, guy));
                    // Each value column becomes one polyline, one point per row, with the points
                    // in row order.
                    for (int c = 1; c < table.Columns.Count; c++)
                        lines.Add(table.Rows.Cast<DataRow>().Select(r => at((float)r[c], (float)r[0])).ToArray());
                }
                else
                {
                    foreach (DataRow r in table.Rows)
                        lines.Add(r.ItemArray.Select((v, i) => at((float)v, i + 1)).ToArray());
                }
                for (int i = 0; i < lines.Count; i++)
                {
                    // Colours repeat after ten lines, and each line and its legend entry share a
                    // pen.
                    using (Pen pen = new Pen(lineColors[i % lineColors.Length], 2))
                    {
                        // DrawLines needs at least two points, so a table with a single row draws
                        // only the legend.
                        if (lines[i].Length > 1)
                            g.DrawLines(pen, lines[i]);
                        if (byElevation)
                        {
                            g.DrawLine(pen, plot.Left + 8, plot.Top + 12 + 14 * i, plot.Left + 28, plot.Top + 12 + 14 * i);
                            // Line i belongs to column i + 1 because the Elevation column is
                            // skipped. Legend entries sit 14 px apart.
                            g.DrawString(table.Columns[i + 1].ColumnName, font, Brushes.Black, plot.Left + 32, plot.Top + 5 + 14 * i);
                        }
                    }
                }
            }
            // The new bitmap is assigned before the old one is disposed, so the picture box never
            // holds a disposed image.
            Image old = picResults.Image;
            picResults.Image = bitmap;
            if (old != null)
                old.Dispose();
        }

        /// <summary>
        /// Writes the title, loading, results and table to SummaryFile as tab-separated text, and
        /// the drawing to ResultsImagesFile as PNG, overwriting both.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (table == null)
                return;
            StringBuilder summary = new StringBuilder();
            summary.AppendLine(cboLoadCondition.Text);
            summary.AppendLine(lblLoading.Text);
            summary.AppendLine(cboResults.Text + " (" + cboUnits.Text + ")");
            // The header line gives the column names in table order, so each later line lines up
            // with it field by field.
            summary.AppendLine(string.Join("\t", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            foreach (DataRow r in table.Rows)
                summary.AppendLine(string.Join("\t", r.ItemArray));
            File.WriteAllText(SummaryFile, summary.ToString());
            // Saves whatever bitmap DrawResults last placed in the picture box.
            picResults.Image.Save(ResultsImagesFile, ImageFormat.Png);
        }
    }
}
