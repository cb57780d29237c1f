/*
 * Writes sample DYNAMIC.BIN files with DynamicBinWriter, opens them with DymReader and compares
 * the decoded tables with values worked out by hand from the writer's formulas in condition lc,
 * level j and column k. Each sample goes into its own new temporary folder, so the tests share no
 * files. MainFormTests uses WriteSample to get a folder for the form.
 */
using System;
using System.Data;
using System.IO;
using DrawResultsDynamics.Model;
using DynamicBin;
using Xunit;

namespace DrawResultsDynamics.Tests
{
    public class DymReaderTests
    {
        /// <summary>
        /// Writes a DYNAMIC.BIN with the stand-in into a new temporary folder and returns the folder.
        /// </summary>
        internal static string WriteSample(int loadConditions = 28, int levels = 4, int modes = 10)
        {
            // A new Guid per call keeps folders apart; Write creates the folder.
            string folder = Path.Combine(Path.GetTempPath(), "DrawResultsDynamics.Tests", Guid.NewGuid().ToString());
            DynamicBinWriter.Write(folder, loadConditions, levels, modes);
            return folder;
        }

        private static DymReader Open(int loadConditions = 28, int levels = 4, int modes = 10)
        {
            return new DymReader(Path.Combine(WriteSample(loadConditions, levels, modes), "DYNAMIC.BIN"));
        }

        private static float Cell(DataTable table, int row, int column)
        {
            // Unboxing to float means the reader must return float cells.
            return (float)table.Rows[row][column];
        }

        [Fact]
        public void LoadConditionsAbove26ComeThroughTheOverflowChain()
        {
            // Conditions 1 to 26 use header slots, 27 to 45 fill the first overflow record of 19
            // slots, and 46 to 50 go to a second record linked from the first. The titles checked
            // sit on these boundaries. Moments for condition 28, level 1, column 1 give 28000 + 10
            // + 1 = 28011.
            DymReader reader = Open(50);
            Assert.Equal(50, reader.GetNumberOfLoadCond());
            Assert.StartsWith("LOAD CONDITION 26:", reader.GetLoadConditionTitle(26));
            Assert.StartsWith("LOAD CONDITION 27:", reader.GetLoadConditionTitle(27));
            Assert.StartsWith("LOAD CONDITION 45:", reader.GetLoadConditionTitle(45));
            Assert.StartsWith("LOAD CONDITION 46:", reader.GetLoadConditionTitle(46));
            Assert.Equal(28011, Cell(reader.ReadMastMoments(28), 0, 1));
        }

        [Fact]
        public void LegLoadsSwapTensionAndCompressionIntoColumnOrder()
        {
            DymReader reader = Open();
            DataTable indiv = reader.ReadLegLoadsfaceShear(3);
            Assert.Equal(4, indiv.Rows.Count);
            // Condition 3, level 2: elevation 100, compression 302, tension -302, face shear 30 +
            // 2 / 2 = 31. The writer stores tension first, so this checks the swap.
            Assert.Equal(new object[] { 100f, 302f, -302f, 31f }, indiv.Rows[1].ItemArray);
            DataTable max = reader.ReadLegLoadsfaceShear(0);
            // The maximum table is written 4 bytes earlier; level 3 gives elevation 150, 3, -3 and
            // 1.5.
            Assert.Equal(new object[] { 150f, 3f, -3f, 1.5f }, max.Rows[2].ItemArray);
        }

        [Fact]
        public void ChainIsReadBackFromTheHeadersSecondInt()
        {
            DymReader reader = Open();
            DataTable shears = reader.ReadMastShears(2);
            Assert.Equal(4, shears.Rows.Count);
            // Shears for condition 2, level 1 are 210 + k. The chain is written last to first, yet
            // row 0 is the base and row 3 is at 200 ft.
            Assert.Equal(new object[] { 50f, 211f, 212f, 213f, 214f }, shears.Rows[0].ItemArray);
            Assert.Equal(200f, Cell(shears, 3, 0));
            DataTable guys = reader.ReadGuyTensions(0);
            // The third guy: elevation 175, angle 45 + 3 = 48, initial 10, final 20 for condition
            // 0.
            Assert.Equal(new object[] { 175f, 48f, 10f, 20f }, guys.Rows[2].ItemArray);
        }

        [Fact]
        public void ModeRowsContinueIntoTheNextRecord()
        {
            // Twelve modes exceed nine doubles per record, so each row carries on into a second
            // record.
            DymReader reader = Open(2, 4, 12);
            Assert.Equal(12, reader.GetNumberModes(2));
            DataTable freq = reader.ReadNaturFreq(2);
            Assert.Equal(12, freq.Columns.Count);
            // Mode 12 of condition 2: 2 + 12 / 10 = 3.2.
            Assert.Equal(3.2, Cell(freq, 0, 11), 4);
            DataTable shapes = reader.ReadModeShapes(0);
            Assert.Equal(13, shapes.Columns.Count);
            Assert.Equal(200f, Cell(shapes, 3, 0));
            // Level 4, mode 12 of condition 0: 0.12 + 0.004 = 0.124.
            Assert.Equal(0.124, Cell(shapes, 3, 12), 4);
        }

        [Fact]
        public void ModeShapesFillTheLastModeWhenARowFitsOneRecord()
        {
            DymReader reader = Open(2, 4, 5);
            foreach (int lc in new[] { 0, 2 })
            {
                DataTable shapes = reader.ReadModeShapes(lc);
                Assert.Equal(6, shapes.Columns.Count);
                foreach (DataRow row in shapes.Rows)
                    Assert.DoesNotContain(DBNull.Value, row.ItemArray);
                // Six values fit in one record; mode 5 at level 4 is lc + 0.05 + 0.004.
                Assert.Equal(lc + 0.054, Cell(shapes, 3, 5), 4);
            }
        }

        [Fact]
        public void MetricUnitsScaleElevationForceAndMoment()
        {
            DymReader reader = Open();
            reader.SetUnits(eUnits.M);
            DataTable moments = reader.ReadMastMoments(1);
            // Values 50 ft, moment 1011, axial 1.1 and tension -101 are scaled by the factors
            // shown.
            Assert.Equal(50 * 0.3048, Cell(moments, 0, 0), 3);
            Assert.Equal(1011 * 1.35582, Cell(moments, 0, 1), 1);
            Assert.Equal(1.1 * 4.4482217, Cell(moments, 0, 5), 3);
            Assert.Equal(-101 * 4.4482217, Cell(reader.ReadLegLoadsfaceShear(1), 0, 2), 2);
            Assert.Equal(new[] { 100 * 0.3048f, 200 * 0.3048f, 175 * 0.3048f }, reader.GetGuysElevations());
        }

        [Fact]
        public void GuyElevationsSkipEmptySlots()
        {
            // The writer leaves the third guy slot at 0, and only the three written elevations
            // come back.
            Assert.Equal(new[] { 100f, 200f, 175f }, Open().GetGuysElevations());
        }

        [Fact]
        public void LoadingIsReadForAConditionAndLeftAsPassedForANegativeOne()
        {
            DymReader reader = Open();
            float speed = -1, azimuth = -1, icet = -1, iceden = -1;
            reader.GetLoadingInformation(-1, ref speed, ref azimuth, ref icet, ref iceden);
            // Condition -1 leaves all four arguments as passed.
            Assert.Equal(new[] { -1f, -1f, -1f, -1f }, new[] { speed, azimuth, icet, iceden });
            reader.GetLoadingInformation(2, ref speed, ref azimuth, ref icet, ref iceden);
            // Condition 2: speed 32, azimuth 20, ice thickness 0.2, density 56.
            Assert.Equal(new[] { 32f, 20f, 0.2f, 56f }, new[] { speed, azimuth, icet, iceden });
        }

        [Fact]
        public void MissingFileThrowsFileNotFound()
        {
            // The Guid folder is never created, so the path cannot exist.
            Assert.Throws<FileNotFoundException>(() => new DymReader(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "DYNAMIC.BIN")));
        }
    }
}
