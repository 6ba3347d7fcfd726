/*
 * Exercises the CASDK2 wrapper through the int status each call returns: a CASDK2Ca200 connects
 * and fills in CASDK2Cas and CASDK2Ca objects, which then measure, calibrate, log intervals and
 * save flicker factor profiles. Successful calls are asserted to give 0, and the failing cases
 * give 410, 417 or 240. Readings are checked by saving them to a temporary CSV through
 * MeasureToCsv and comparing its fields. Objects never filled in by a CASDK2Ca200, or whose
 * connection was closed, are expected to refuse work.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// the native layer's types of the same names lie in the global namespace: the using inside the
// namespace comes first
namespace CASDK2Tests
{
    using CASDK2;

    public class CASDK2Tests
    {
        /// <summary>
        /// Takes a fresh reading and returns the saved CSV's data rows with the header dropped,
        /// each row split at commas; callers skip the first two fields and compare the rest.
        /// </summary>
        private static string[][] MeasureToCsv(CASDK2Ca ca)
        {
            string file = Path.GetTempFileName();
            Assert.Equal(0, ca.Measure());
            Assert.Equal(0, ca.SaveMeasurementDataToCsv(1, 0, file));
            return File.ReadAllLines(file).Skip(1).Select(l => l.Split(',')).ToArray();
        }

        [Fact]
        public void Ca200_ConnectsAndMeasuresThroughCasAndCa()
        {
            using (var ca200 = new CASDK2Ca200())
            {
                var cas = new CASDK2Cas();
                var ca = new CASDK2Ca();
                Assert.Equal(0, ca200.AutoConnect());
                Assert.Equal(0, ca200.get_Cas(cas));
                Assert.Equal(0, ca200.get_SingleCa(1, ca));

                Assert.Equal(0, cas.put_SyncMode(1, 60.0));
                Assert.Equal(0, cas.CalZero());
                Assert.Equal(0, cas.Measure());
                // Skip(2) compared against three values means the last row must hold exactly five
                // fields.
                Assert.Equal(new[] { "160", "0.3127", "0.329" }, MeasureToCsv(ca).Last().Skip(2));

                Assert.Equal(0, ca.put_BrightnessUnit(1));   // fL
                // Only the brightness unit changed, so column 2 now holds the same reading written
                // as 46.702.
                Assert.Equal("46.702", MeasureToCsv(ca).Last()[2]);

                Assert.Equal(0, ca200.DisconnectAll());
                // After DisconnectAll both objects obtained through the connection give 410, so
                // they depend on it staying open.
                Assert.Equal(410, ca.Measure());
                Assert.Equal(410, cas.Measure());
            }
        }

        [Fact]
        public void Ca_CalibratesAndLogsIntervals()
        {
            using (var ca200 = new CASDK2Ca200())
            {
                var ca = new CASDK2Ca();
                // Only number 2 is configured, so asking for number 1 gives 410 while number 2
                // succeeds.
                Assert.Equal(0, ca200.SetConfiguration(2, "USB", 0, 38400, 0));
                Assert.Equal(410, ca200.get_SingleCa(1, ca));
                Assert.Equal(0, ca200.get_SingleCa(2, ca));

                // Mode, data, then Enter: after Enter the reading equals the targets 200, 0.3 and
                // 0.31 instead of the uncalibrated 160, 0.3127 and 0.329.
                Assert.Equal(0, ca.SetLvxyCalMode());
                Assert.Equal(0, ca.SetLvxyCalData(0, 200, 0.3, 0.31));
                Assert.Equal(0, ca.Enter());
                Assert.Equal(new[] { "200", "0.3", "0.31" }, MeasureToCsv(ca).Last().Skip(2));

                // Leaving calibration mode brings back the uncalibrated values that the interval
                // rows below must end with.
                Assert.Equal(0, ca.ResetLvxyCalMode());
                Assert.Equal(0, ca.SetIntervalMeasMode(1));
                Assert.Equal(0, ca.SetIntervalMeasParams(1, 3, 0, 0));
                Assert.Equal(0, ca.Measure());
                string log = Path.GetTempFileName();
                Assert.Equal(0, ca.SaveIntervalDataToCsv(1, log));
                // The header is skipped, then three rows must end with the uncalibrated reading,
                // matching the 3 passed to SetIntervalMeasParams.
                Assert.Equal(3, File.ReadAllLines(log).Skip(1).Count(l => l.EndsWith(",160,0.3127,0.329")));
            }
        }

        [Fact]
        public void Ca_SavesAFlickerFactorProfileAndLoadsItIntoAnother()
        {
            using (var ca200 = new CASDK2Ca200())
            {
                var ca = new CASDK2Ca();
                // Connection results go unchecked here; the subject is the profile round trip.
                ca200.AutoConnect();
                ca200.get_SingleCa(1, ca);
                string saved = Path.GetTempFileName(), copy = Path.GetTempFileName();
                Assert.Equal(0, ca.SetFlickerSensitivityFactorAttribs(1, 0.5, 60, 0.5, 120));
                Assert.Equal(0, ca.SaveFlickerSensitivityFactorToFile(1, saved));
                // Loading slot 1's file into slot 2 and saving slot 2 again must reproduce the
                // same text.
                Assert.Equal(0, ca.LoadFlickerSensitivityFactorFromFile(2, saved));
                Assert.Equal(0, ca.SaveFlickerSensitivityFactorToFile(2, copy));
                Assert.Equal(File.ReadAllText(saved), File.ReadAllText(copy));

                // A path built from a new GUID names no file, so loading fails with 410.
                Assert.Equal(410, ca.LoadFlickerSensitivityFactorFromFile(3, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
                // A file holding only CSV headers is refused as a profile, and slot 3, never
                // loaded, can't be saved either.
                File.WriteAllText(copy, "No,Date,Lv,x,y");
                Assert.Equal(410, ca.LoadFlickerSensitivityFactorFromFile(3, copy));
                Assert.Equal(410, ca.SaveFlickerSensitivityFactorToFile(3, copy));
            }
        }

        [Fact]
        public void Calls_WithoutAnInstanceOrWithANullArgument_Give410()
        {
            // Objects created directly, with no CASDK2Ca200 filling them in, give 410.
            Assert.Equal(410, new CASDK2Ca().Measure());
            Assert.Equal(410, new CASDK2Cas().CalZero());

            using (var ca200 = new CASDK2Ca200())
            {
                var ca = new CASDK2Ca();
                var cas = new CASDK2Cas();
                Assert.Equal(410, ca200.SetConfiguration(1, null, 0, 0, 0));
                Assert.Equal(410, ca200.get_Cas(null));
                ca200.AutoConnect();
                ca200.get_Cas(cas);
                ca200.get_SingleCa(1, ca);
                Assert.Equal(410, cas.SetCaID(1, null));
                // A null ID is the one null argument here that gives 417 rather than 410.
                Assert.Equal(417, ca.put_ID(null));
                Assert.Equal(0, ca.put_ID("Probe-1"));
            }
        }

        [Fact]
        public void Calls_GiveVersionCheckFailedWithAnIncompatibleNativeLayer()
        {
            using (var ca200 = new CASDK2Ca200())
            {
                try
                {
                    // This version makes CASDK2_CheckVersions fail, and AutoConnect then returns
                    // 240.
                    Environment.SetEnvironmentVariable("STUB_CASDK2_VERSION", "2.0.0.0");
                    Assert.False(GlobalFunctions.CASDK2_CheckVersions());
                    Assert.Equal(240, ca200.AutoConnect());
                }
                finally
                {
                    // Cleared in finally so a failed assertion can't leave the version set for
                    // later tests.
                    Environment.SetEnvironmentVariable("STUB_CASDK2_VERSION", null);
                }
                // The same instance now connects, so the version is checked on each call rather
                // than remembered.
                Assert.Equal(0, ca200.AutoConnect());
            }
        }

        [Fact]
        public void Ca200_DisposedTwiceDeletesItsInstanceOnce()
        {
            var ca200 = new CASDK2Ca200();
            // The test passes if the second Dispose and the later deleteInstance throw nothing.
            ca200.Dispose();
            ca200.Dispose();
            ca200.deleteInstance();
        }

        [Fact]
        public void DestroyListOfDevices_EmptiesTheList()
        {
            var list = new[] { new CASDK2DeviceData(), new CASDK2DeviceData() };
            // kept refers to the same array, so its elements can still be inspected after list is
            // set to null.
            var kept = list;

            // On success the ref variable becomes null and every element of the array it held is
            // cleared.
            Assert.Equal(0, CASDK2Discovery.DestroyListOfDevices(ref list));
            Assert.Null(list);
            Assert.All(kept, d => Assert.Null(d));

            CASDK2DeviceData[] none = null;
            // A null list is refused with 410.
            Assert.Equal(410, CASDK2Discovery.DestroyListOfDevices(ref none));
        }
}
}
