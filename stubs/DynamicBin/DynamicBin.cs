// Stand-in for the guyed-mast analysis program, the host that writes DYNAMIC.BIN and starts this
// viewer; that program is not here. This one only writes a DYNAMIC.BIN laid out as
// src/Model/DymReader.cs reads it, with values that follow simple formulas so that what the viewer
// shows can be checked by hand (lc 0 is the maximum tables, j = 1..levels counts from the base):
//   elevation 50 * j ft; leg loads: compression 100 * lc + j, tension -(100 * lc + j), face shear 10 * lc + j / 2;
//   moments: column k (1..4) 1000 * lc + 10 * j + k, axial lc + j / 10; shears: 100 * lc + 10 * j + k;
//   deflections: lc + k / 10 + j / 100; guys at 100, 200 (slot 3 empty) and 175 ft with tensions
//   angle 45 + guy, initial 10 + lc, final 20 + lc; mode m at level j: lc + m / 100 + j / 1000;
//   frequency of mode m: lc + m / 10; loading: azimuth 10 * lc, speed 30 + lc, ice thickness lc / 10,
//   ice density 56.
// usage: DynamicBin FOLDER [loadConditions=28] [levels=4] [modes=10]
using System;
using System.IO;
using System.Text;

namespace DynamicBin
{
    public class DynamicBinWriter
    {
        private const int R = 80;
        private readonly BinaryWriter writer = new BinaryWriter(new MemoryStream());
        private int next = 9;
        private readonly int levels;
        private readonly int modes;

        static void Main(string[] args)
        {
            Write(args[0],
                args.Length > 1 ? int.Parse(args[1]) : 28,
                args.Length > 2 ? int.Parse(args[2]) : 4,
                args.Length > 3 ? int.Parse(args[3]) : 10);
            Console.WriteLine("wrote " + Path.Combine(args[0], "DYNAMIC.BIN"));
        }

        private DynamicBinWriter(int levels, int modes)
        {
            this.levels = levels;
            this.modes = modes;
        }

        /// <summary>
        /// Writes folder/DYNAMIC.BIN, creating the folder.
        /// </summary>
        public static void Write(string folder, int loadConditions = 28, int levels = 4, int modes = 10)
        {
            DynamicBinWriter w = new DynamicBinWriter(levels, modes);
            w.WriteAll(loadConditions);
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "DYNAMIC.BIN"), ((MemoryStream)w.writer.BaseStream).ToArray());
        }

        private int Alloc(int count)
        {
            int rec = next;
            next += count;
            writer.BaseStream.SetLength((long)(next - 1) * R);
            return rec;
        }

        private BinaryWriter At(int rec, int offset)
        {
            writer.Seek((rec - 1) * R + offset, SeekOrigin.Begin);
            return writer;
        }

        private void Ints(int rec, int offset, params int[] values)
        {
            At(rec, offset);
            foreach (int v in values)
                writer.Write(v);
        }

        private void Singles(int rec, int offset, params float[] values)
        {
            At(rec, offset);
            foreach (float v in values)
                writer.Write(v);
        }

        private void Doubles(int rec, int offset, double[] values, int start, int count)
        {
            At(rec, offset);
            for (int i = start; i < start + count; i++)
                writer.Write(values[i]);
        }

        private void WriteAll(int loadConditions)
        {
            int guyRec = Alloc(1);
            Singles(guyRec, 16, 100, 200, 0, 175);
            Ints(1, 88, guyRec, loadConditions);
            Ints(1, 128, LegRecords(0, 4));
            Ints(1, 480, ModeRows(0, false), modes);
            Ints(1, 528, Chain(0, Deflections));
            Ints(1, 536, Chain(0, Moments));
            Ints(1, 544, Chain(0, Shears));
            Ints(1, 552, GuyChain(0));
            Ints(1, 560, 0, ModeRows(0, true), modes);

            int overflow = 0;
            for (int lc = 1; lc <= loadConditions; lc++)
            {
                int ptr = Alloc(12);
                At(ptr, 0).Write(Encoding.ASCII.GetBytes(
                    string.Format("LOAD CONDITION {0}: WIND {1} AT {2} DEG", lc, 30 + lc, 10 * lc).PadRight(R)));
                Singles(ptr + 2, 32, 10f * lc, 30 + lc, 5, 90, lc / 10f, 56);
                Ints(ptr + 3, 0, LegRecords(lc, 0));
                Ints(ptr + 10, 48, ModeRows(lc, false), modes);
                Ints(ptr + 11, 0, 0, ModeRows(lc, true), modes);
                Ints(ptr + 11, 36, Chain(lc, Deflections));
                Ints(ptr + 11, 44, Chain(lc, Moments));
                Ints(ptr + 11, 52, Chain(lc, Shears));
                Ints(ptr + 11, 60, GuyChain(lc));

                // Conditions 1 to 26 have a slot in the header; the rest go 19 to an overflow
                // record, each linked from byte 264 or from byte 76 of the one before.
                if (lc <= 26)
                    Ints(1, 160 + 4 * (lc - 1), ptr);
                else
                {
                    int slot = (lc - 27) % 19;
                    if (slot == 0)
                    {
                        int rec = Alloc(1);
                        if (overflow == 0)
                            Ints(1, 264, rec);
                        else
                            Ints(overflow, 76, rec);
                        overflow = rec;
                    }
                    Ints(overflow, 4 * slot, ptr);
                }
            }
        }

        /// <summary>
        /// One record per level, from the base up; offset 4 moves every field 4 bytes earlier, as
        /// the maximum table has it. Returns the first and last record.
        /// </summary>
        private int[] LegRecords(int lc, int offset)
        {
            int first = Alloc(levels);
            for (int j = 1; j <= levels; j++)
            {
                int rec = first + j - 1;
                Singles(rec, 8 - offset, 50f * j);
                Singles(rec, 24 - offset, -(100f * lc + j), 100f * lc + j);
                Singles(rec, 40 - offset, 10f * lc + j / 2f);
            }
            return new int[] { first, first + levels - 1 };
        }

        private static double[] Moments(int lc, int j)
        {
            int b = 1000 * lc + 10 * j;
            return new double[] { 50 * j, b + 1, b + 2, b + 3, b + 4, lc + j / 10.0 };
        }

        private static double[] Shears(int lc, int j)
        {
            int b = 100 * lc + 10 * j;
            return new double[] { 50 * j, b + 1, b + 2, b + 3, b + 4 };
        }

        private static double[] Deflections(int lc, int j)
        {
            return new double[] { 50 * j, lc + 0.1 + j / 100.0, lc + 0.2 + j / 100.0, lc + 0.3 + j / 100.0, lc + 0.4 + j / 100.0 };
        }

        private int[] Chain(int lc, Func<int, int, double[]> row)
        {
            double[][] rows = new double[levels][];
            for (int j = 1; j <= levels; j++)
                rows[j - 1] = row(lc, j);
            return Chain(rows);
        }

        private int[] GuyChain(int lc)
        {
            float[] elevations = { 100, 200, 175 };
            double[][] rows = new double[elevations.Length][];
            for (int g = 0; g < elevations.Length; g++)
                rows[g] = new double[] { elevations[g], 45 + g + 1, 10 + lc, 20 + lc };
            return Chain(rows);
        }

        /// <summary>
        /// Records of back link, forward link and the row's doubles. The reader starts at the last
        /// record and follows back links, so the rows are written last to first.
        /// </summary>
        private int[] Chain(double[][] rows)
        {
            int first = Alloc(rows.Length);
            int last = first + rows.Length - 1;
            for (int i = 0; i < rows.Length; i++)
            {
                int rec = last - i;
                Ints(rec, 0, rec == first ? 0 : rec - 1, rec == last ? 0 : rec + 1);
                Doubles(rec, 8, rows[i], 0, rows[i].Length);
            }
            return new int[] { first, last };
        }

        /// <summary>
        /// Mode-shape rows (elevation, then one value per mode), one per level, or one frequency
        /// row. A row takes ceil(values / 9) consecutive records. Returns the first row's record.
        /// </summary>
        private int ModeRows(int lc, bool shapes)
        {
            int count = shapes ? modes + 1 : modes;
            int rowCount = shapes ? levels : 1;
            int per = (count + 8) / 9;
            int first = Alloc(per * rowCount);
            for (int j = 1; j <= rowCount; j++)
            {
                double[] values = new double[count];
                for (int m = 1; m <= modes; m++)
                    values[count - modes + m - 1] = shapes ? lc + m / 100.0 + j / 1000.0 : lc + m / 10.0;
                if (shapes)
                    values[0] = 50 * j;
                int rec = first + (j - 1) * per;
                Ints(rec, 0, j == rowCount ? 0 : rec + per, 0);
                for (int k = 0; k < per; k++)
                {
                    int n = Math.Min(9, count - 9 * k);
                    if (k > 0)
                        Ints(rec + k, 0, 0, n);
                    Doubles(rec + k, 8, values, 9 * k, n);
                }
            }
            return first;
        }
    }
}
