/*
 * Reads analysis results from a binary results file made of 1-based 80-byte records, where record
 * n starts at byte (n - 1) * 80, and returns them as float lists, DataTables or strings. The
 * constructor loads the whole file into memory once, and every reader seeks to an absolute offset
 * before reading, so calls may come in any order. Table readers take a load condition number. A
 * value of 0 uses fixed headers in records 2, 7 and 8 for maximum results, and any other value
 * finds that condition's block through GetLoadConditionPtr. Headers hold record numbers that a
 * counted loop, ReadBinaryData or ReadModesInfo turn into rows, with a unit factor for each
 * column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace DrawResultsDynamics.Model
{
    /// <summary>
    /// Offsets below are record start plus byte in record; for example, (ptr + 10) * 80 + 44 is
    /// byte 44 of record ptr + 11.
    /// </summary>
    class DymReader
    {
        /// <summary>
        /// Wraps the in-memory copy of the whole file, and all methods share its position.
        /// </summary>
        private BinaryReader reader;
        /// <summary>
        /// Each table reader reads this at call time, so SetUnits only affects later reads; any
        /// value other than FT gets the metric factors.
        /// </summary>
        private eUnits units = eUnits.FT;

        /// <summary>
        /// Feet to metres; 100 ft becomes 30.48 m.
        /// </summary>
        private const float FT_TO_M = 0.3048f;
        /// <summary>
        /// Kips to kilonewtons; 10 kip becomes about 44.48 kN.
        /// </summary>
        private const float KIP_TO_KN = 4.4482217f;
        /// <summary>
        /// Equals KIP_TO_KN * FT_TO_M, so 100 kip-ft becomes about 135.58 kN·m.
        /// </summary>
        private const float KIPft_TO_KNm = 1.35582f; // 4.4482217/3.28084
        
        /// <summary>
        /// Creates an instance of the class to read a DYNAMIC.BIN file located at fileName
        /// </summary>
        /// <param name="fileName">path and name of DYNAMIC.BIN file</param>
        public DymReader(string fileName)
        {
            // A missing file throws FileNotFoundException without a message or file name.
            if (File.Exists(fileName))
            {
                // The whole file is copied into memory and the using block releases the file
                // handle, so later reads never touch the file on disk.
                MemoryStream outData = new MemoryStream();
                using (Stream st = File.OpenRead(fileName))
                {
                    st.CopyTo(outData);
                }
                // The copy leaves the stream position at its end; this does no harm because every
                // read method seeks first.
                reader = new BinaryReader(outData);
            }
            else
                throw new FileNotFoundException();
        }
        /// <summary>
        /// Takes effect on the next read call; tables already returned keep the units they were
        /// built with.
        /// </summary>
        public void SetUnits(eUnits units)
        {
            this.units = units;
        }
        /// <summary>
        /// Returns the positive guy elevations from the record that the int at byte 88 points to,
        /// scaled to the current units; a pointer of zero or less gives an empty list.
        /// </summary>
        public List<float> GetGuysElevations()
        {
            float conversion = 0;
            List <float> elevations = new List<float>();
            float elevation = 0;
            int COMPMK;
            try
            {
                // Byte 88 is byte 8 of record 2 and holds a record number.
                reader.BaseStream.Seek(88, SeekOrigin.Begin);//COMPMK
                COMPMK = reader.ReadInt32();
                if (COMPMK > 0)
                {
                    // Jumps to byte 16 of record COMPMK, where consecutive 4-byte float elevations
                    // start.
                    reader.BaseStream.Seek((COMPMK - 1) * 80 + 16, SeekOrigin.Begin);
                    // The loop runs for i = 1 to 15, so it reads 15 floats, bytes 16 through 75 of
                    // the record.
                    for (int i = 1; i < 16; i++)//16 possible guys
                    {
                        conversion = units == eUnits.FT ? 1 : FT_TO_M;
                        elevation = reader.ReadSingle();
                        // Zero or negative slots are dropped rather than kept as placeholders, so
                        // list positions don't map to slot numbers; for example, slots 120, 0, 240
                        // give two entries.
                        if (elevation > 0)
                        {
                            elevations.Add(elevation * conversion);
                        }
                    }
                }
                return elevations;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Fills the ref values from byte 32 of record ptr + 2 in the load condition block; the
        /// values come back as stored, with no unit conversion.
        /// </summary>
        public void GetLoadingInformation(int lc, ref float speed, ref float azimuth, ref float icet, ref float iceden)
        {
            int ptr;
            try
            {
                // Returning here leaves the caller's ref values untouched.
                if (lc < 0)
                    return;//for situations like Max Moments & there's no wind speed
                ptr = GetLoadConditionPtr(lc);
                reader.BaseStream.Seek((ptr + 1) * 80 + 32, SeekOrigin.Begin);
                azimuth = reader.ReadSingle();
                speed = reader.ReadSingle();
                reader.ReadSingle();//fluctuating wind speed
                reader.ReadSingle();//azimuth direction of fluctuating wind
                // Ice thickness and density sit at bytes 48 and 52, after the two skipped floats.
                icet = reader.ReadSingle();
                iceden = reader.ReadSingle();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// lc 0 selects the maximum-results table; any other number selects that load condition.
        /// </summary>
        public DataTable ReadLegLoadsfaceShear(int lc)
        {
            if (lc == 0)
                return ReadMaxLegLoadsfaceShear();
            else
                return ReadIndivLegLoadsfaceShear(lc);
        }
        /// <summary>
        /// Builds one row for each level record from startRec to endRec inclusive, reading four
        /// floats at fixed offsets in each record rather than walking a chain.
        /// </summary>
        public DataTable ReadIndivLegLoadsfaceShear(int lc)
        {
            int endRec = 0;
            int lboffset = 0;
            int startRec;
            float[] conversion = new float[2];//0 if for elevation; 1 is for everything else
            try
            {
                lboffset = GetLoadConditionPtr(lc);
                // The header at the start of record ptr + 3 gives the first and last level record.
                // Levels are consecutive records, so a startRec greater than endRec gives an
                // empty table.
                reader.BaseStream.Seek((lboffset + 2) * 80, SeekOrigin.Begin);
                startRec = reader.ReadInt32();
                endRec = reader.ReadInt32();
                DataTable dtLegLoadsFaceShear = new DataTable();
                dtLegLoadsFaceShear.Columns.Add("Elevation", typeof(float));
                dtLegLoadsFaceShear.Columns.Add("Leg Comression", typeof(float));
                dtLegLoadsFaceShear.Columns.Add("Leg Tension", typeof(float));
                dtLegLoadsFaceShear.Columns.Add("Face Shear", typeof(float));
                // Elevation gets the length factor; both leg loads and the face shear get the
                // force factor.
                if (units == eUnits.FT)
                {
                    conversion[0] = 1;
                    conversion[1] = 1;
                }
                else
                {
                    conversion[0] = FT_TO_M;
                    conversion[1] = KIP_TO_KN;
                }
                // Record i starts at byte (i - 1) * 80; for example, startRec 40 and endRec 42
                // give three rows, read from bytes 3120, 3200 and 3280.
                for (int i = startRec; i <= endRec; i++)
                {
                    DataRow r = dtLegLoadsFaceShear.NewRow();
                    // Each field gets its own seek because the record is not in column order:
                    // tension (byte 24) comes before compression (byte 28).
                    reader.BaseStream.Seek((i - 1) * 80 + 8, SeekOrigin.Begin);//elevation
                    r[0] = reader.ReadSingle() * conversion[0];
                    reader.BaseStream.Seek((i - 1) * 80 + 28, SeekOrigin.Begin);//compression
                    r[1] = reader.ReadSingle() * conversion[1];
                    reader.BaseStream.Seek((i - 1) * 80 + 24, SeekOrigin.Begin);//tension
                    r[2] = reader.ReadSingle() * conversion[1];
                    reader.BaseStream.Seek((i - 1) * 80 + 40, SeekOrigin.Begin);//face shear
                    r[3] = reader.ReadSingle() * conversion[1];
                    dtLegLoadsFaceShear.Rows.Add(r);
                }
                return dtLegLoadsFaceShear;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Same layout as the per-condition reader, but the level range comes from byte 128 (record
        /// 2, byte 48) and every field sits 4 bytes earlier in its record: 4, 24, 20, 36 against 8,
        /// 28, 24, 40.
        /// </summary>
        public DataTable ReadMaxLegLoadsfaceShear()
        {
            int endRec = 0;
            int startRec;
            float[] conversion = new float[2];//0 if for elevation; 1 is for everything else
            try
            {
                reader.BaseStream.Seek(128, SeekOrigin.Begin);
                startRec = reader.ReadInt32();
                endRec = reader.ReadInt32();
                DataTable dtLegLoadsFaceShear = new DataTable();
                dtLegLoadsFaceShear.TableName = "Maximum Leg Loads & Face Shear";
                dtLegLoadsFaceShear.Columns.Add("Elevation", typeof(float));
                dtLegLoadsFaceShear.Columns.Add("Leg Comression", typeof(float));
                dtLegLoadsFaceShear.Columns.Add("Leg Tension", typeof(float));
                dtLegLoadsFaceShear.Columns.Add("Face Shear", typeof(float));
                if (units == eUnits.FT)
                {
                    conversion[0] = 1;
                    conversion[1] = 1;
                }
                else
                {
                    conversion[0] = FT_TO_M;
                    conversion[1] = KIP_TO_KN;
                }
                for (int i = startRec; i <= endRec; i++)
                {
                    DataRow r = dtLegLoadsFaceShear.NewRow();
                    reader.BaseStream.Seek((i - 1) * 80 + 4, SeekOrigin.Begin);//elevation
                    r[0] = reader.ReadSingle() * conversion[0];
                    reader.BaseStream.Seek((i - 1) * 80 + 24, SeekOrigin.Begin);//compression
                    r[1] = reader.ReadSingle() * conversion[1];
                    reader.BaseStream.Seek((i - 1) * 80 + 20, SeekOrigin.Begin);//tension
                    r[2] = reader.ReadSingle() * conversion[1];
                    reader.BaseStream.Seek((i - 1) * 80 + 36, SeekOrigin.Begin);//face shear
                    r[3] = reader.ReadSingle() * conversion[1];
                    dtLegLoadsFaceShear.Rows.Add(r);
                }
                return dtLegLoadsFaceShear;
            }
            catch (Exception e)
            {
                throw e;
            }

        }
        /// <summary>
        /// lc 0 selects the maximum guy tensions; any other number selects that load condition.
        /// </summary>
        public DataTable ReadGuyTensions(int lc)
        {
            if (lc == 0)
                return ReadMaxGuyTensions();
            else
                return ReadIndivGuyTensions(lc);
        }
        /// <summary>
        /// Reads guy rows for one load condition from the record chain named in record ptr + 11.
        /// </summary>
        public DataTable ReadIndivGuyTensions(int lc)
        {
            int endRec = 0;
            int startRec;
            int ptr;
            float[] conversion = new float[4];//0 elevation; 1 angle; 2 initial tension; 3 final tension
            try
            {
                ptr = GetLoadConditionPtr(lc);
                // Header at byte 60 of record ptr + 11. The second int is passed as the starting
                // record, and ReadBinaryData walks backwards from it.
                reader.BaseStream.Seek((ptr + 10) * 80 + 60, SeekOrigin.Begin);//
                startRec = reader.ReadInt32();
                endRec = reader.ReadInt32();
                DataTable dtGuyTensions = new DataTable();
                dtGuyTensions.TableName = "Guy Tensions";
                dtGuyTensions.Columns.Add("Elevation", typeof(float));
                dtGuyTensions.Columns.Add("Angle", typeof(float));
                dtGuyTensions.Columns.Add("Initial Tension", typeof(float));
                dtGuyTensions.Columns.Add("Final Tension", typeof(float));
                if (units == eUnits.FT)
                {
                    conversion[0] = 1;
                    conversion[1] = 1;
                    conversion[2] = 1;
                    conversion[3] = 1;
                }
                else
                {
                    conversion[0] = FT_TO_M;
                    // Angles are not scaled in either unit system.
                    conversion[1] = 1;
                    conversion[2] = KIP_TO_KN;
                    conversion[3] = KIP_TO_KN;
                }
                // With four columns, each chain record holds 8 bytes of links followed by four
                // 8-byte doubles.
                ReadBinaryData(endRec, startRec, dtGuyTensions, conversion);
                return dtGuyTensions;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Maximum guy tensions use the header pair at byte 552 (record 7, byte 72), with the same
        /// columns and factors as the per-condition table.
        /// </summary>
        public DataTable ReadMaxGuyTensions()
        {
            int endRec = 0;
            int startRec;
            float[] conversion = new float[4];//0 elevation; 1 angle; 2 initial tension; 3 final tension
            try
            {
                reader.BaseStream.Seek(552, SeekOrigin.Begin);//
                startRec = reader.ReadInt32();
                endRec = reader.ReadInt32();
                DataTable dtGuyTensions = new DataTable();
                dtGuyTensions.TableName = "Maximum Guy Tensions";
                dtGuyTensions.Columns.Add("Elevation", typeof(float));
                dtGuyTensions.Columns.Add("Angle", typeof(float));
                dtGuyTensions.Columns.Add("Initial Tension", typeof(float));
                dtGuyTensions.Columns.Add("Final Tension", typeof(float));
                if (units == eUnits.FT)
                {
                    conversion[0] = 1;
                    conversion[1] = 1;
                    conversion[2] = 1;
                    conversion[3] = 1;
                }
                else
                {
                    conversion[0] = FT_TO_M;
                    conversion[1] = 1;
                    conversion[2] = KIP_TO_KN;
                    conversion[3] = KIP_TO_KN;
                }
                ReadBinaryData(endRec, startRec, dtGuyTensions, conversion);
                return dtGuyTensions;
            }
            catch (Exception e)
            {
                throw e;
            }

        }
        /// <summary>
        /// lc 0 selects the maximum moments; any other number selects that load condition.
        /// </summary>
        public DataTable ReadMastMoments(int lc)
        {
            if (lc == 0)
                return ReadMaxMastMoments();
            else
                return ReadIndivMastMoments(lc);
        }
        /// <summary>
        /// Per-condition moments: header pair at byte 44 of record ptr + 11, with six double
        /// columns in each chain record.
        /// </summary>
        public DataTable ReadIndivMastMoments(int lc)
        {
            int endRec = 0;
            int startRec;
            int ptr;
            float[] conversion = new float[6];//0 for elevation; 1,2,3,4,5
            try
            {
                ptr = GetLoadConditionPtr(lc);
                reader.BaseStream.Seek((ptr + 10) * 80 + 44, SeekOrigin.Begin);
                startRec = reader.ReadInt32();
                endRec = reader.ReadInt32();
                DataTable dtMastMoments = new DataTable();
                dtMastMoments.TableName = "Momemnts";
                dtMastMoments.Columns.Add("Elevation", typeof(float));
                dtMastMoments.Columns.Add("Mean", typeof(float));
                dtMastMoments.Columns.Add("Background", typeof(float));
                dtMastMoments.Columns.Add("Resonant", typeof(float));
                dtMastMoments.Columns.Add("Total", typeof(float));
                dtMastMoments.Columns.Add("Axial", typeof(float));
                if (units == eUnits.FT)
                {
                    for (int i = 0; i < 6; i++)
                        conversion[i] = 1;
                }
                else
                {
                    // The four moment columns go from kip-ft to kN·m, and the axial column from
                    // kips to kN; for example, a Total of 200 kip-ft becomes about 271.16 kN·m.
                    conversion[0] = FT_TO_M;
                    conversion[1] = KIPft_TO_KNm;
                    conversion[2] = KIPft_TO_KNm;
                    conversion[3] = KIPft_TO_KNm;
                    conversion[4] = KIPft_TO_KNm;
                    conversion[5] = KIP_TO_KN;
                }
                ReadBinaryData(endRec, startRec, dtMastMoments, conversion);
                return dtMastMoments;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Maximum moments use the header pair at byte 536 (record 7, byte 56); columns and factors
        /// match ReadIndivMastMoments.
        /// </summary>
        public DataTable ReadMaxMastMoments()
        {
            int endRec = 0;
            int startRec;
            float[] conversion = new float[6];//0 for elevation; 1,2,3,4,5
            try
            {
                reader.BaseStream.Seek(536, SeekOrigin.Begin);
                startRec = reader.ReadInt32();
                endRec = reader.ReadInt32();
                DataTable dtMastMoments = new DataTable();
                dtMastMoments.TableName = "Maximum Moments";
                dtMastMoments.Columns.Add("Elevation", typeof(float));
                dtMastMoments.Columns.Add("Mean", typeof(float));
                dtMastMoments.Columns.Add("Background", typeof(float));
                dtMastMoments.Columns.Add("Resonant", typeof(float));
                dtMastMoments.Columns.Add("Total", typeof(float));
                dtMastMoments.Columns.Add("Axial", typeof(float));
                if (units == eUnits.FT)
                {
                    for (int i = 0; i < 6; i++)
                        conversion[i] = 1;
                }
                else
                {
                    conversion[0] = FT_TO_M;
                    conversion[1] = KIPft_TO_KNm;
                    conversion[2] = KIPft_TO_KNm;
                    conversion[3] = KIPft_TO_KNm;
                    conversion[4] = KIPft_TO_KNm;
                    conversion[5] = KIP_TO_KN;
                }
                ReadBinaryData(endRec, startRec, dtMastMoments, conversion);
                return dtMastMoments;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// lc 0 selects the maximum shears; any other number selects that load condition.
        /// </summary>
        public DataTable ReadMastShears(int lc)
        {
            if (lc == 0)
                return ReadMaxMastShears();
            else
                return ReadIndivMastShears(lc);
        }
        /// <summary>
        /// Maximum shears: header pair at byte 544 (record 7, byte 64).
        /// </summary>
        public DataTable ReadMaxMastShears()
        {
            int endRec = 0;
            int startRec;
            float[] conversion = new float[5];//0 for elevation; 1,2,3,4
            try
            {
                reader.BaseStream.Seek(544, SeekOrigin.Begin);
                startRec = reader.ReadInt32();
                endRec = reader.ReadInt32();
                DataTable dtMastShears = new DataTable();
                dtMastShears.TableName = "Maximum Shear";
                dtMastShears.Columns.Add("Elevation", typeof(float));
                dtMastShears.Columns.Add("Mean", typeof(float));
                dtMastShears.Columns.Add("Background", typeof(float));
                dtMastShears.Columns.Add("Resonant", typeof(float));
                dtMastShears.Columns.Add("Total", typeof(float));
                if (units == eUnits.FT)
                {
                    for (int i = 0; i < 5; i++)
                        conversion[i] = 1;
                }
                else
                {
                    // Shears are forces, so columns 1 to 4 take the kip factor and only elevation
                    // takes the length factor.
                    conversion[0] = FT_TO_M;
                    for (int i = 1; i < 5; i++)
                        conversion[i] = KIP_TO_KN;
                }
                ReadBinaryData(endRec, startRec, dtMastShears, conversion);
                return dtMastShears;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Per-condition shears: header pair at byte 52 of record ptr + 11, directly after the
        /// moments pair.
        /// </summary>
        public DataTable ReadIndivMastShears(int lc)
        {
            int endRec = 0;
            int startRec;
            int ptr;
            float[] conversion = new float[5];//0 for elevation; 1,2,3,4
            try
            {
                ptr = GetLoadConditionPtr(lc);
                reader.BaseStream.Seek((ptr + 10) * 80 + 52, SeekOrigin.Begin);
                startRec = reader.ReadInt32();
                endRec = reader.ReadInt32();
                DataTable dtMastShears = new DataTable();
                dtMastShears.TableName = "Shear";
                dtMastShears.Columns.Add("Elevation", typeof(float));
                dtMastShears.Columns.Add("Mean", typeof(float));
                dtMastShears.Columns.Add("Background", typeof(float));
                dtMastShears.Columns.Add("Resonant", typeof(float));
                dtMastShears.Columns.Add("Total", typeof(float));
                if (units == eUnits.FT)
                {
                    for (int i = 0; i < 5; i++)
                        conversion[i] = 1;
                }
                else
                {
                    conversion[0] = FT_TO_M;
                    for (int i = 1; i < 5; i++)
                        conversion[i] = KIP_TO_KN;
                }
                ReadBinaryData(endRec, startRec, dtMastShears, conversion);
                return dtMastShears;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// lc 0 selects the maximum deflections; any other number selects that load condition.
        /// </summary>
        public DataTable ReadMastDeflections(int lc)
        {
            if (lc == 0)
                return ReadMaxMastDeflections();
            else
                return ReadIndivMastDeflections(lc);
        }
        /// <summary>
        /// Maximum deflections: header pair at byte 528 (record 7, byte 48).
        /// </summary>
        public DataTable ReadMaxMastDeflections()
        {
            int endRec = 0;
            int startRec;
            float[] conversion = new float[5];//0 for elevation; 1,2,3,4
            try
            {
                reader.BaseStream.Seek(528, SeekOrigin.Begin);
                startRec = reader.ReadInt32();
                endRec = reader.ReadInt32();
                DataTable dtMastDeflections = new DataTable();
                dtMastDeflections.TableName = "Maximum Deflections";
                dtMastDeflections.Columns.Add("Elevation", typeof(float));
                dtMastDeflections.Columns.Add("Mean", typeof(float));
                dtMastDeflections.Columns.Add("Background", typeof(float));
                dtMastDeflections.Columns.Add("Resonant", typeof(float));
                dtMastDeflections.Columns.Add("Total", typeof(float));
                if (units == eUnits.FT)
                {
                    for (int i = 0; i < 5; i++)
                        conversion[i] = 1;
                }
                else
                {
                    // Deflections are lengths like elevation, so all five columns take FT_TO_M; a
                    // 2 ft total becomes 0.6096 m.
                    for (int i = 0; i < 5; i++)
                        conversion[i] = FT_TO_M;
                }
                ReadBinaryData(endRec, startRec, dtMastDeflections, conversion);
                return dtMastDeflections;
            }
            catch (Exception e)
            {
                throw e;
            }

        }
        /// <summary>
        /// Per-condition deflections: header pair at byte 36 of record ptr + 11. The moments,
        /// shears and guys pairs follow at bytes 44, 52 and 60.
        /// </summary>
        public DataTable ReadIndivMastDeflections(int lc)
        {
            int endRec = 0;
            int startRec;
            int ptr;
            float[] conversion = new float[5];//0 for elevation; 1,2,3,4
            try
            {
                ptr = GetLoadConditionPtr(lc);
                reader.BaseStream.Seek((ptr + 10) * 80 + 36, SeekOrigin.Begin);
                startRec = reader.ReadInt32();
                endRec = reader.ReadInt32();
                DataTable dtMastDeflections = new DataTable();
                dtMastDeflections.TableName = "Deflections";
                dtMastDeflections.Columns.Add("Elevation", typeof(float));
                dtMastDeflections.Columns.Add("Mean", typeof(float));
                dtMastDeflections.Columns.Add("Background", typeof(float));
                dtMastDeflections.Columns.Add("Resonant", typeof(float));
                dtMastDeflections.Columns.Add("Total", typeof(float));
                if (units == eUnits.FT)
                {
                    for (int i = 0; i < 5; i++)
                        conversion[i] = 1;
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                        conversion[i] = FT_TO_M;
                }
                ReadBinaryData(endRec, startRec, dtMastDeflections, conversion);
                return dtMastDeflections;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// lc 0 selects the maximum mode shapes; any other number selects that load condition.
        /// </summary>
        public DataTable ReadModeShapes(int lc)
        {
            if (lc == 0)
                return ReadMaximumModeShapes();
            else
                return ReadIndivModeShapes(lc);
        }
        /// <summary>
        /// Maximum mode shapes: a three-int header at byte 560 (record 8, byte 0) gives the first
        /// chain record and the number of modes.
        /// </summary>
        public DataTable ReadMaximumModeShapes()
        {
            int numCols = 0;
            int startRec;
            float conversion = 0;
            int i = 0;
            try
            {
                reader.BaseStream.Seek(560, SeekOrigin.Begin);
                reader.ReadInt32();//not sure what this is for
                startRec = reader.ReadInt32();
                // numCols counts modes only; the elevation column comes on top, hence numCols + 1
                // below.
                numCols = reader.ReadInt32();
                DataTable dtModeShapes = new DataTable();
                dtModeShapes.Columns.Add("Elevation", typeof(float));
                for (i = 1; i <= numCols; i++)
                {
                    dtModeShapes.Columns.Add("Mode" + i.ToString(), typeof(float));
                }
                // One factor scales the elevation and every mode value alike.
                if (units == eUnits.FT)
                {
                    conversion = 1;
                }
                else
                {
                    conversion = FT_TO_M;
                }
                // ReadModesInfo spreads each row over consecutive records; for example, 12 modes
                // make 13 columns and two records per row.
                ReadModesInfo(startRec, numCols + 1, dtModeShapes, conversion);
                return dtModeShapes;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Per-condition mode shapes: the same three-int header, at the start of record ptr + 11.
        /// </summary>
        public DataTable ReadIndivModeShapes(int lc)
        {
            int numCols = 0;
            int startRec;
            int ptr;
            float conversion = 0;
            int i = 0;
            try
            {
                ptr = GetLoadConditionPtr(lc);
                reader.BaseStream.Seek((ptr + 10) * 80, SeekOrigin.Begin);
                reader.ReadInt32();//not sure what this is for
                startRec = reader.ReadInt32();
                numCols = reader.ReadInt32();
                DataTable dtModeShapes = new DataTable();
                dtModeShapes.Columns.Add("Elevation", typeof(float));
                for (i = 1; i <= numCols; i++)
                {
                    dtModeShapes.Columns.Add("Mode" + i.ToString(), typeof(float));
                }
                if (units == eUnits.FT)
                {
                    conversion = 1;
                }
                else
                {
                    conversion = FT_TO_M;
                }
                ReadModesInfo(startRec, numCols + 1, dtModeShapes, conversion);
                return dtModeShapes;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Retrieves natural frequency data
        /// </summary>
        /// <param name="lc">Load condition (1..N)</param>
        /// <returns></returns>
        public DataTable ReadNaturFreq(int lc)
        {
            // lc 0 gives the maximum frequencies; any other number gives that load condition.
            if (lc == 0)
                return ReadMaximumNaturFreq();
            else
                return ReadIndivNaturFreq(lc);
        }
        /// <summary>
        /// Maximum natural frequencies: the header at byte 480 (record 7, byte 0) gives the first
        /// record and the mode count. GetNumberModes(0) returns that same count.
        /// </summary>
        public DataTable ReadMaximumNaturFreq()
        {
            int numCols = 0;
            int startRec;
            try
            {
                reader.BaseStream.Seek(480, SeekOrigin.Begin);
                startRec = reader.ReadInt32();
                numCols = reader.ReadInt32();
                DataTable dtNaturFreq = new DataTable();
                for (int i = 1; i <= numCols; i++)
                {
                    dtNaturFreq.Columns.Add("Mode" + i.ToString(), typeof(float));
                }
                // Frequencies have no elevation column and are never unit-scaled, so the factor is
                // 1.
                ReadModesInfo(startRec, numCols, dtNaturFreq, 1);
                return dtNaturFreq;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Per-condition frequencies: header at byte 48 of record ptr + 10. GetNumberModes(lc)
        /// returns the mode count at byte 52.
        /// </summary>
        public DataTable ReadIndivNaturFreq(int lc)
        {
            int COMPMK;
            int numCols = 0;
            int startRec;
            try
            {
                COMPMK = GetLoadConditionPtr(lc);
                reader.BaseStream.Seek((COMPMK + 9) * 80 + 48, SeekOrigin.Begin);
                startRec = reader.ReadInt32();
                numCols = reader.ReadInt32();
                DataTable dtNaturFreq = new DataTable();
                for (int i = 1; i <= numCols; i++)
                {
                    dtNaturFreq.Columns.Add("Mode" + i.ToString(), typeof(float));
                }
                ReadModesInfo(startRec, numCols, dtNaturFreq, 1);
                return dtNaturFreq;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Turns a chain of 80-byte records into rows. Each record starts with two ints, the first
        /// naming the next record to read, followed by one 8-byte double per table column. The
        /// chain stops when that link is zero or negative, so rows come out in link order. conv
        /// needs at least as many entries as the table has columns.
        /// </summary>
        private void ReadBinaryData(int bak, int fwd, DataTable table, float[] conv)
        {
            try
            {
                while (bak > 0)
                {
                    // For example, a header link of 50 reads record 50 at byte 3920; if its first
                    // int is 49, the next row comes from byte 3840, and a 0 in record 49's first
                    // int ends the loop after two rows.
                    reader.BaseStream.Seek((bak - 1) * 80, SeekOrigin.Begin);
                    bak = reader.ReadInt32();
                    // Reading the second int leaves the reader at byte 8, where the doubles begin.
                    fwd = reader.ReadInt32();
                    DataRow r = table.NewRow();
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        // Each value is scaled by its own column's factor, so conv[0] applies to
                        // the first column, which is elevation in every caller.
                        r[i] = reader.ReadDouble() * conv[i];
                    }
                    table.Rows.Add(r);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            
        }
        /// <summary>
        /// Builds rows whose values may not fit in one record. Each row takes ceil(numcols / 9)
        /// consecutive records of up to nine doubles each. Rows are chained through the first int
        /// of each row's first record until that link is 0.
        /// </summary>
        private void ReadModesInfo(int rec, int numcols, DataTable table, float conversion)
        {
            // Nine doubles fill the 72 bytes left after two 4-byte ints in an 80-byte record; for
            // example, 13 columns need 2 records and 9 columns need 1.
            int numfwdReads = Convert.ToInt32(Math.Ceiling((double)numcols / 9));
            int startpos;
            int recod;
            int j, k;
            int cols;
            int revcur = rec;
            DataRow r;
            // Unlike ReadBinaryData, this loop ends only on a link of exactly 0.
            while (revcur != 0)
            {
                startpos = 0;
                recod = revcur;
                r = table.NewRow();
                for (k = 1; k <= numfwdReads; k++)
                {
                    reader.BaseStream.Seek((recod-1) * 80, SeekOrigin.Begin);
                    // A row's first record holds the chain link, then the first min(numcols, 9)
                    // values.
                    if (k == 1)
                    {
                        revcur = reader.ReadInt32();
                        reader.ReadInt32();
                        if (numcols > 9)
                            cols = 9;
                        else
                            cols = numcols;
                    }
                    else
                    {
                        // A continuation record gives its own value count in the second int
                        // instead of a link.
                        reader.ReadInt32();
                        cols = reader.ReadInt32();
                    }
                    for (j = startpos; j < startpos + cols; j++)
                    {
                        r[j] = reader.ReadDouble() * conversion;
                    }
                    // Each record fills the next block of nine columns; with 13 columns, the
                    // second record writes columns 9 to 12 if its count is 4.
                    startpos += 9;
                    // Continuation records are the next records in the file, not linked ones.
                    recod++;
                }
                table.Rows.Add(r);
            }
        }
        /// <summary>
        /// Returns "Maximum" for lc 0; otherwise returns the whole first record of the load
        /// condition block as the title, with any padding kept as is.
        /// </summary>
        public string GetLoadConditionTitle(int lc)
        {
            int COMPMK = 0;
            if (lc == 0)//maximum
                return "Maximum";
            COMPMK = GetLoadConditionPtr(lc);
            reader.BaseStream.Seek((COMPMK - 1) * 80, SeekOrigin.Begin);
            // A BinaryReader built without an encoding decodes as UTF-8, so 80 characters match
            // the 80 record bytes only when the title is single-byte text.
            return new string(reader.ReadChars(80));
        }

        /// <summary>
        /// Reads the mode count that the natural-frequency readers use as their column count.
        /// </summary>
        public int GetNumberModes(int lc)
        {
            int COMPMK = 0;
            if (lc == 0)
            {
                // Byte 484 comes right after the start of the maximum frequency chain at byte 480.
                reader.BaseStream.Seek(484, SeekOrigin.Begin);
                return reader.ReadInt32();
            }
            COMPMK = GetLoadConditionPtr(lc);
            reader.BaseStream.Seek((COMPMK + 9) * 80 + 52, SeekOrigin.Begin);
            return reader.ReadInt32();
        }

        /// <summary>
        /// Maps a 1-based load condition number to the record where its block starts, its title
        /// record. Conditions 1 to 26 have pointers in a fixed table. Later ones live in overflow
        /// records of 19 pointers each, linked through their last int. Returns 0 if the overflow
        /// chain ends before reaching lc.
        /// </summary>
        private int GetLoadConditionPtr(int lc)
        {
            int COMPMK = 0;
            int MORECAXES = 0;
            int CUR = 0;
            int NUM = 27;
            // Direct table: lc 1 is at byte 160 and lc 26 at byte 260, four bytes apart; lc is
            // expected to be 1 or more.
            if (lc < NUM)
            {
                reader.BaseStream.Seek(160 + 4 * (lc - 1), SeekOrigin.Begin);
                COMPMK = reader.ReadInt32();
            }
            else
            {
                // For lc 27 and up, the int at byte 264, just past lc 26's slot, names the first
                // overflow record.
                reader.BaseStream.Seek(240 + 4 * ((NUM - 20) - 1), SeekOrigin.Begin);
                MORECAXES = reader.ReadInt32();
                // CUR is the highest load condition the current overflow record holds: 45 for the
                // first, then 64, 83 and so on.
                CUR = ((NUM - 1) + 19);
                while (MORECAXES > 0)
                {
                    if (lc <= CUR)
                    {
                        // Within an overflow record, lc sits at byte 80 - 4 * (CUR - lc + 2), so
                        // CUR - 18 maps to byte 0 and CUR to byte 72; for example, lc 50 in the
                        // record ending at 64 is at byte 16.
                        reader.BaseStream.Seek(((MORECAXES - 1) * 80) + (80 - (4 * ((CUR - lc) + 1 + 1))), SeekOrigin.Begin);
                        COMPMK = reader.ReadInt32();
                        break;
                    }
                    else
                    {
                        CUR = CUR + 19;
                        // Byte 76, after the 19 pointers, links to the next overflow record; a
                        // value of 0 or less ends the loop, and the method returns 0.
                        reader.BaseStream.Seek(((MORECAXES - 1) * 80) + 76, SeekOrigin.Begin);   // Num 19 numbers in last slot
                        MORECAXES = reader.ReadInt32();
                    }
                }
            }
            return COMPMK;
        }
        /// <summary>
        /// Reads the load condition count at byte 92, right after the guy record pointer at byte
        /// 88.
        /// </summary>
        public int GetNumberOfLoadCond()
        {
            reader.BaseStream.Seek(92, SeekOrigin.Begin);
            return reader.ReadInt32();
        }
    }
    /// <summary>
    /// The reader only ever tests for FT; M and any other value get the metric factors.
    /// </summary>
    public enum eUnits
    {
        FT = 1,
        M = 2
    }
}
