// Stand-in for the colour analyzer that the native layer of 006_CASDK2 talks to (a device): one
// probe keeps its settings, zero calibration, user calibration, measurement memory, interval log
// and flicker sensitivity factors, and measures the light source that STUB_CASDK2_SOURCE names
// ("Lv,x,y" in cd/m2 and CIE 1931 x, y; default a 160 cd/m2 D65 white).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace CASDK2Native
{
    internal class Instrument
    {
        public const int OK = 0;
        public const int NoInstance = 410;
        private const double CandelaPerFootLambert = 3.426;

        public readonly int Number;
        public readonly Dictionary<string, object[]> Settings = new Dictionary<string, object[]>();
        public bool Zeroed;
        private double[] calibrationTarget;
        private double[] calibration = { 1, 1, 1 };
        private int intervalCount = 1;
        private bool intervalMode;
        private readonly List<double[]> memory = new List<double[]>();
        private readonly List<double[]> intervalLog = new List<double[]>();
        private readonly Dictionary<int, double[]> flickerFactors = new Dictionary<int, double[]>();

        public Instrument(int number)
        {
            Number = number;
        }

        public int Set(string name, params object[] values)
        {
            Settings[name] = values;
            return OK;
        }

        public int CalZero()
        {
            Zeroed = true;
            return OK;
        }

        private static double[] Source()
        {
            string setting = Environment.GetEnvironmentVariable("STUB_CASDK2_SOURCE") ?? "160,0.3127,0.3290";
            return setting.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>Measures the source through the probe's user calibration and brightness unit.</summary>
        public int Measure()
        {
            double[] source = Source();
            double[] value = { source[0] * calibration[0], source[1] * calibration[1], source[2] * calibration[2] };
            if (Settings.TryGetValue("BrightnessUnit", out object[] unit) && (int)unit[0] == 1)
                value[0] /= CandelaPerFootLambert;

            memory.Add(value);
            if (intervalMode)
                for (int i = 0; i < intervalCount; i++)
                    intervalLog.Add(value);
            return OK;
        }

        public int SetLvxyCalData(double lv, double x, double y)
        {
            calibrationTarget = new[] { lv, x, y };
            return OK;
        }

        /// <summary>Takes the calibration data given so far: from now on the source reads as those values.</summary>
        public int Enter()
        {
            if (calibrationTarget == null)
                return NoInstance;
            double[] source = Source();
            calibration = new[] { calibrationTarget[0] / source[0], calibrationTarget[1] / source[1], calibrationTarget[2] / source[2] };
            return OK;
        }

        public int ResetLvxyCalMode()
        {
            calibration = new double[] { 1, 1, 1 };
            calibrationTarget = null;
            return OK;
        }

        public int SetIntervalMeasMode(int mode)
        {
            intervalMode = mode != 0;
            return OK;
        }

        public int SetIntervalMeasParams(int interval, int count, int changeWarning, double threshold)
        {
            intervalCount = count;
            return Set("IntervalMeasParams", interval, count, changeWarning, threshold);
        }

        public int DeleteIntervalData()
        {
            intervalLog.Clear();
            return OK;
        }

        public int DeleteMeasurementData(int channel)
        {
            memory.Clear();
            return OK;
        }

        public int SetFlickerFactor(int profile, double start, double end, double pitch, uint count)
        {
            flickerFactors[profile] = new double[] { start, end, pitch, count };
            return OK;
        }

        /// <summary>Writes a profile's flicker sensitivity factor attributes (start, end, pitch, count) to a file.</summary>
        public int SaveFlickerFactor(int profile, string fileName)
        {
            if (fileName == null || !flickerFactors.TryGetValue(profile, out double[] factor))
                return NoInstance;
            File.WriteAllText(fileName, FlickerFactorHeader + "," + string.Join(",", factor.Select(v => v.ToString("R", CultureInfo.InvariantCulture))));
            return OK;
        }

        /// <summary>Reads a file that SaveFlickerFactor wrote into a profile; refuses a missing file or another one.</summary>
        public int LoadFlickerFactor(int profile, string fileName)
        {
            string[] fields = File.Exists(fileName) ? File.ReadAllText(fileName).Split(',') : new string[0];
            var factor = new double[4];
            if (fields.Length != 5 || fields[0] != FlickerFactorHeader
                || !Enumerable.Range(0, 4).All(n => double.TryParse(fields[n + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out factor[n])))
                return NoInstance;
            flickerFactors[profile] = factor;
            return OK;
        }

        private const string FlickerFactorHeader = "FlickerSensitivityFactor";

        public int SaveMeasurementData(string fileName, int dateFormat) => SaveCsv(fileName, memory, dateFormat);

        public int SaveIntervalData(string fileName, int dateFormat) => SaveCsv(fileName, intervalLog, dateFormat);

        private static int SaveCsv(string fileName, List<double[]> rows, int dateFormat)
        {
            string[] formats = { "yyyy/MM/dd HH:mm:ss", "MM/dd/yyyy HH:mm:ss", "dd/MM/yyyy HH:mm:ss" };
            string date = DateTime.Now.ToString(formats[Math.Max(0, Math.Min(dateFormat, formats.Length - 1))], CultureInfo.InvariantCulture);
            var csv = new StringBuilder("No,Date,Lv,x,y\r\n");
            for (int i = 0; i < rows.Count; i++)
                csv.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2:0.###},{3:0.####},{4:0.####}", i + 1, date, rows[i][0], rows[i][1], rows[i][2]));
            File.WriteAllText(fileName, csv.ToString());
            return OK;
        }
    }
}
