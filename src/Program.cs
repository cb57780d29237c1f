/*
 * Starts the Windows Forms app with visual styles on and opens MainForm, passing it an output
 * path, a summary file and a results-images file from the command-line arguments.
 */
using System;
using System.Windows.Forms;

namespace DrawResultsDynamics
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string outpath = "";
            string SummaryFile = "";
            string ResultsImagesFile="";
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Fewer than three arguments leave all three as empty strings; any beyond the third
            // are ignored.
            if (args.Length>=3)
            {
                outpath = args[0];
                SummaryFile = args[1];
                ResultsImagesFile = args[2];
            }
            Application.Run(new MainForm(outpath, SummaryFile, ResultsImagesFile));
        }
    }
}
