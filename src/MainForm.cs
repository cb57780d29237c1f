using System;
using System.Data;
using System.IO;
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

        public MainForm(string outpath, string SummaryFile, string ResultsImagesFile)
        {
            InitializeComponent();
            this.outpath = outpath;
            this.SummaryFile = SummaryFile;
            this.ResultsImagesFile = ResultsImagesFile;
            cboResults.SelectedIndex = 0;
            cboUnits.SelectedIndex = 0;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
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
                MessageBox.Show("File not found: " + fileName, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            cboLoadCondition.Items.Clear();
            cboLoadCondition.Items.Add(reader.GetLoadContitionTitle(0));
            for (int lc = 1; lc <= reader.GetNumberOfLodCond(); lc++)
                cboLoadCondition.Items.Add(reader.GetLoadContitionTitle(lc).Trim());
            cboLoadCondition.SelectedIndex = 0;
        }

        /// <summary>
        /// Re-reads the table for the selected load condition (0 is the maximum), results and units.
        /// </summary>
        private void ShowResults(object sender, EventArgs e)
        {
            if (reader == null || cboLoadCondition.SelectedIndex < 0)
                return;
            int lc = cboLoadCondition.SelectedIndex;
            reader.SetUnits(cboUnits.SelectedIndex == 0 ? eUnits.FT : eUnits.M);
            string loading = "";
            if (lc > 0)
            {
                float speed = 0, azimuth = 0, icet = 0, iceden = 0;
                reader.GetLoadingInformation(lc, ref speed, ref azimuth, ref icet, ref iceden);
                loading = string.Format("Wind speed: {0}   Azimuth: {1}   Ice thickness: {2}   Ice density: {3}   ", speed, azimuth, icet, iceden);
            }
            lblLoading.Text = loading + "Number of modes: " + reader.GetNumberModes(lc);
            DataTable table;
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
        }
    }
}
