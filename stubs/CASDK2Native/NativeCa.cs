// Stand-in for the single-instrument calls of the colour analyzer SDK's native layer (NativeCa),
// as 006_CASDK2's CASDK2Ca calls them: each acts on the Instrument behind the pointer.
using System;
using CASDK2Native;

/// <summary>
/// Each call looks up the Instrument that Handles.Objects holds for the pointer and returns
/// Instrument.NoInstance when there is none, as happens once Disconnect has freed that pointer.
/// Most calls only store their arguments as a named setting through Instrument.Set. The rest either
/// hand off to an Instrument method or return Instrument.OK without touching the instrument.
/// </summary>
public static unsafe class NativeCa
{
    private static int With(CASDK2Ca* p, Func<Instrument, int> call)
    {
        Instrument instrument = Handles.Get<Instrument>((IntPtr)p);
        return instrument == null ? Instrument.NoInstance : call(instrument);
    }

    private static int Set(CASDK2Ca* p, string name, params object[] values) => With(p, i => i.Set(name, values));

    public static int put_DisplayProbe(CASDK2Ca* p, sbyte* v) => Set(p, "DisplayProbe", Handles.Text(v));
    public static int put_SyncMode(CASDK2Ca* p, int mode, double frequency) => Set(p, "SyncMode", mode, frequency);
    public static int put_SyncMode(CASDK2Ca* p, double frequency) => Set(p, "SyncMode", frequency);
    public static int put_DisplayMode(CASDK2Ca* p, int v) => Set(p, "DisplayMode", v);
    public static int put_DisplayDigits(CASDK2Ca* p, int v) => Set(p, "DisplayDigits", v);
    public static int put_AveragingMode(CASDK2Ca* p, int v) => Set(p, "AveragingMode", v);
    public static int put_BrightnessUnit(CASDK2Ca* p, int v) => Set(p, "BrightnessUnit", v);
    public static int put_ID(CASDK2Ca* p, sbyte* v) => Set(p, "ID", Handles.Text(v));
    public static int put_RemoteMode(CASDK2Ca* p, int v) => Set(p, "RemoteMode", v);
    public static int put_CalStandard(CASDK2Ca* p, int v) => Set(p, "CalStandard", v);
    public static int CalZero(CASDK2Ca* p) => With(p, i => i.CalZero());
    public static int Measure(CASDK2Ca* p, int samplingNumber) => With(p, i => { i.Set("SamplingNumber", samplingNumber); return i.Measure(); });
    public static int Measure(CASDK2Ca* p) => With(p, i => i.Measure());
    public static int SetAnalogRange(CASDK2Ca* p, double range1, double range2) => Set(p, "AnalogRange", range1, range2);
    public static int SetFMAAnalogRange(CASDK2Ca* p, double range) => Set(p, "FMAAnalogRange", range);
    public static int SetPWROnStatus(CASDK2Ca* p) => Set(p, "PWROnStatus", true);
    public static int SetDisplayProbe(CASDK2Ca* p, int v) => Set(p, "DisplayProbe", v);
    public static int SetAnalyzerCalMode(CASDK2Ca* p) => Set(p, "AnalyzerCalMode", true);
    public static int ResetAnalyzerCalMode(CASDK2Ca* p) => Set(p, "AnalyzerCalMode", false);
    public static int SetAnalyzerCalData(CASDK2Ca* p, int colour) => Set(p, "AnalyzerCalData", colour);
    public static int Enter(CASDK2Ca* p) => With(p, i => i.Enter());
    public static int SetLvxyCalMode(CASDK2Ca* p) => Set(p, "LvxyCalMode", true);
    public static int ResetLvxyCalMode(CASDK2Ca* p) => With(p, i => i.ResetLvxyCalMode());
    public static int SetLvxyCalData(CASDK2Ca* p, int colour, double lv, double x, double y) => With(p, i => i.SetLvxyCalData(lv, x, y));
    public static int EnableExtlTrgrMeas(CASDK2Ca* p, bool enable) => Set(p, "ExtlTrgrMeas", enable);
    public static int put_ExtlTrgrMeasDelay(CASDK2Ca* p, int v) => Set(p, "ExtlTrgrMeasDelay", v);
    public static int SetJEITAFlickerParams(CASDK2Ca* p, double frequency, int sampleCountIndex) => Set(p, "JEITAFlickerParams", frequency, sampleCountIndex);
    public static int SetJEITAFlickerParams(CASDK2Ca* p, double frequency) => Set(p, "JEITAFlickerParams", frequency);
    public static int GetDeviceStatus(CASDK2Ca* p) => With(p, i => Instrument.OK);
    public static int SetIntervalMeasMode(CASDK2Ca* p, int v) => With(p, i => i.SetIntervalMeasMode(v));
    public static int SetIntervalMeasParams(CASDK2Ca* p, int interval, int count, int changeWarning, double threshold) => With(p, i => i.SetIntervalMeasParams(interval, count, changeWarning, threshold));
    public static int DeleteIntervalData(CASDK2Ca* p) => With(p, i => i.DeleteIntervalData());
    public static int SaveIntervalDataToCsv(CASDK2Ca* p, int logNo, sbyte* file, int dateFormat) => With(p, i => i.SaveIntervalData(Handles.Text(file), dateFormat));
    public static int SaveIntervalDataToCsv(CASDK2Ca* p, int logNo, sbyte* file) => With(p, i => i.SaveIntervalData(Handles.Text(file), 0));
    public static int PackageMeasure(CASDK2Ca* p, int number) => With(p, i => i.Measure());
    public static int SetAveragingMeasMode(CASDK2Ca* p, int colourNum, int flickerNum) => Set(p, "AveragingMeasMode", colourNum, flickerNum);
    public static int SetAutoStoreMeasData(CASDK2Ca* p, int v) => Set(p, "AutoStoreMeasData", v);
    public static int DeleteMeasurementData(CASDK2Ca* p, int channel) => With(p, i => i.DeleteMeasurementData(channel));
    public static int SaveMeasurementDataToCsv(CASDK2Ca* p, int number, int numType, sbyte* file, int dateFormat) => With(p, i => i.SaveMeasurementData(Handles.Text(file), dateFormat));
    public static int SaveMeasurementDataToCsv(CASDK2Ca* p, int number, int numType, sbyte* file) => With(p, i => i.SaveMeasurementData(Handles.Text(file), 0));
    public static int SetAutoZeroCal(CASDK2Ca* p, int v) => Set(p, "AutoZeroCal", v);
    public static int OpenShutterForProbes(CASDK2Ca* p, int probe) => Set(p, "Shutter", probe, true);
    public static int CloseShutterForProbes(CASDK2Ca* p, int probe) => Set(p, "Shutter", probe, false);
    public static int SetBodyDate(CASDK2Ca* p, int v) => Set(p, "BodyDate", v);
    public static int SetLCDBrightness(CASDK2Ca* p, int onOff, int brightness) => Set(p, "LCDBrightness", onOff, brightness);
    public static int SetLanguage(CASDK2Ca* p, int v) => Set(p, "Language", v);
    public static int SetBuzzerMode(CASDK2Ca* p, int v) => Set(p, "BuzzerMode", v);
    public static int SetAutoPowerSavingMode(CASDK2Ca* p, int mode, int time) => Set(p, "AutoPowerSavingMode", mode, time);
    public static int SetBaudRate(CASDK2Ca* p, int v) => Set(p, "BaudRate", v);
    public static int SetEthConnParams(CASDK2Ca* p, int dhcp, sbyte* ip, sbyte* mask, sbyte* gateway) => Set(p, "EthConnParams", dhcp, Handles.Text(ip), Handles.Text(mask), Handles.Text(gateway));
    public static int SetBluetoothConnMode(CASDK2Ca* p, int v) => Set(p, "BluetoothConnMode", v);
    public static int SetLEDDspMode(CASDK2Ca* p, int v) => Set(p, "LEDDspMode", v);
    public static int SetColorFlickerMeas(CASDK2Ca* p, int v) => Set(p, "ColorFlickerMeas", v);
    public static int CalibMeasure(CASDK2Ca* p, int colour) => With(p, i => i.Measure());
    public static int InitSettings(CASDK2Ca* p) => With(p, i => { i.Settings.Clear(); return Instrument.OK; });
    public static int SetCurrentFlickerSensitivityFactorProfile(CASDK2Ca* p, int profile) => Set(p, "FlickerSensitivityFactorProfile", profile);
    public static int SetFlickerSensitivityFactorAttribs(CASDK2Ca* p, int profile, double start, double end, double pitch, uint count) => With(p, i => i.SetFlickerFactor(profile, start, end, pitch, count));
    public static int SaveFlickerSensitivityFactorToFile(CASDK2Ca* p, int profile, sbyte* file) => With(p, i => i.SaveFlickerFactor(profile, Handles.Text(file)));
    public static int LoadFlickerSensitivityFactorFromFile(CASDK2Ca* p, int profile, sbyte* file) => With(p, i => i.LoadFlickerFactor(profile, Handles.Text(file)));
    public static int CancelSaveIntervalDataToCsv(CASDK2Ca* p) => With(p, i => Instrument.OK);
    public static int put_NegativeValue(CASDK2Ca* p, int v) => Set(p, "NegativeValue", v);
    public static int SetMesSwitch(CASDK2Ca* p, int v) => Set(p, "MesSwitch", v);
    public static int IsWaveformSupported(CASDK2Ca* p) => With(p, i => Instrument.OK);
    public static int IsExpandedSamplingNumberSupported(CASDK2Ca* p) => With(p, i => Instrument.OK);
    public static int SetWaveformParams(CASDK2Ca* p, int sampleCountIndex, int interval, int sensor) => Set(p, "WaveformParams", sampleCountIndex, interval, sensor);
    public static int SetWaveformConditionSwitch(CASDK2Ca* p, int v) => Set(p, "WaveformConditionSwitch", v);
    public static int SetWaveformFilterType(CASDK2Ca* p, int v) => Set(p, "WaveformFilterType", v);
    public static int SetLPFCutoffFrequency(CASDK2Ca* p, int v) => Set(p, "LPFCutoffFrequency", v);
    public static int DetectEmissionFrequency(CASDK2Ca* p) => With(p, i => Instrument.OK);
    public static int DetectVSync(CASDK2Ca* p, double v) => Set(p, "VSync", v);
    public static int put_IntegrationMode(CASDK2Ca* p, int mode, int time) => Set(p, "IntegrationMode", mode, time);
    public static int put_IntegrationMode(CASDK2Ca* p, int mode) => Set(p, "IntegrationMode", mode);
    public static int put_ExternalSignalVoltage(CASDK2Ca* p, int v) => Set(p, "ExternalSignalVoltage", v);
}
