// Stand-in for the native layer of the colour analyzer SDK that 006_CASDK2 wraps: the module
// functions (Module1, by the short names the wrapper calls), the single-instrument calls (NativeCa)
// and the native types used as pointers. It keeps one state per instance; the instrument itself is
// Instrument.cs. STUB_CASDK2_VERSION gives the version of this native layer ("A.B.C.DEFG"; by
// default that of the wrapper assembly); a wrapper of another A.B is not compatible.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using CASDK2Native;

/// <summary>
/// Each handle the wrapper gets is memory from Handles.Allocate that Handles.Objects maps to a
/// managed object. Construct ties the Ca200 pointer to a new Ca200System. get_Cas creates one
/// pointer per system, mapped to that same Ca200System, and get_SingleCa creates one per connected
/// number, mapped to its Instrument. Connect adds an Instrument under its number if none is there
/// and records the arguments in Connections, and Disconnect frees that number's Ca pointer. The Cas
/// calls visit the connected instruments in number order and stop at the first result that is not
/// OK, while the calculation settings go into one table shared by all instances.
/// </summary>
public struct CASDK2Ca200 { private long handle; }
public struct CASDK2Cas { private long handle; }
public struct CASDK2Ca { private long handle; }

namespace CASDK2Native
{
    /// <summary>One Ca200 instance: the instruments connected to it, by number.</summary>
    internal class Ca200System
    {
        public readonly SortedDictionary<int, Instrument> Connected = new SortedDictionary<int, Instrument>();
        public readonly Dictionary<int, IntPtr> CaPointers = new Dictionary<int, IntPtr>();
        public IntPtr CasPointer;
        public readonly Dictionary<string, object[]> Connections = new Dictionary<string, object[]>();

        public int ForAll(Func<Instrument, int> call)
        {
            if (Connected.Count == 0)
                return Instrument.NoInstance;
            return Connected.Values.Select(call).FirstOrDefault(r => r != Instrument.OK);
        }
    }

    internal static class Handles
    {
        private static readonly HashSet<IntPtr> allocated = new HashSet<IntPtr>();
        public static readonly Dictionary<IntPtr, object> Objects = new Dictionary<IntPtr, object>();

        public static IntPtr Allocate(uint size)
        {
            IntPtr p = Marshal.AllocHGlobal((int)size);
            allocated.Add(p);
            return p;
        }

        public static void Free(IntPtr p)
        {
            if (!allocated.Remove(p))
                throw new InvalidOperationException("Native memory freed twice or never allocated");
            Objects.Remove(p);
            Marshal.FreeHGlobal(p);
        }

        public static T Get<T>(IntPtr p) where T : class => Objects.TryGetValue(p, out object o) ? o as T : null;

        public static unsafe string Text(sbyte* text) => text == null ? null : new string(text);
    }
}

public static unsafe class Module1
{
    private static readonly Dictionary<string, object[]> calculation = new Dictionary<string, object[]>();

    public static void* @new(uint size) => (void*)Handles.Allocate(size);

    public static void delete(void* p, uint size) => Handles.Free((IntPtr)p);

    public static int CASDK2_IsCompatibleDLL(int lA, int lB, int lC, int lDEFG)
    {
        Version wrapper = new Version(lA, lB, lC, lDEFG);
        string setting = Environment.GetEnvironmentVariable("STUB_CASDK2_VERSION");
        Version native = setting == null ? wrapper : new Version(setting);
        return native.Major == wrapper.Major && native.Minor == wrapper.Minor ? 1 : 0;
    }

    private static Ca200System System(CASDK2Ca200* p) => Handles.Get<Ca200System>((IntPtr)p);

    private static Ca200System System(CASDK2Cas* p) => Handles.Get<Ca200System>((IntPtr)p);

    private static int Connect(CASDK2Ca200* p, int number, string name, params object[] values)
    {
        Ca200System system = System(p);
        if (system == null)
            return Instrument.NoInstance;
        if (!system.Connected.ContainsKey(number))
            system.Connected[number] = new Instrument(number);
        system.Connections[name + number] = values;
        return Instrument.OK;
    }

    private static int Disconnect(Ca200System system, int number)
    {
        if (system == null || !system.Connected.Remove(number))
            return Instrument.NoInstance;
        if (system.CaPointers.TryGetValue(number, out IntPtr ca))
        {
            system.CaPointers.Remove(number);
            Handles.Free(ca);
        }
        return Instrument.OK;
    }

    // Ca200
    public static CASDK2Ca200* Construct(CASDK2Ca200* p)
    {
        Handles.Objects[(IntPtr)p] = new Ca200System();
        return p;
    }

    public static void Destruct(CASDK2Ca200* p)
    {
        Ca200System system = System(p) ?? throw new InvalidOperationException("Ca200 instance deleted twice");
        DisconnectAll(p);
        if (system.CasPointer != IntPtr.Zero)
            Handles.Free(system.CasPointer);
    }

    /// <summary>AutoConnect: the stand-in has one instrument on USB, number 1.</summary>
    public static int AutoConnect(CASDK2Ca200* p) => Connect(p, 1, "USB");

    public static int SetConfiguration(CASDK2Ca200* p, int lNumber, sbyte* connect, long lPort, int lBaudRate, int lType) =>
        Handles.Text(connect) == null ? Instrument.NoInstance : Connect(p, lNumber, "Configuration", Handles.Text(connect), lPort, lBaudRate, lType);

    public static int get_Cas(CASDK2Ca200* p, CASDK2Cas** cas)
    {
        Ca200System system = System(p);
        if (system == null || cas == null)
            return Instrument.NoInstance;
        if (system.CasPointer == IntPtr.Zero)
        {
            system.CasPointer = Handles.Allocate(8);
            Handles.Objects[system.CasPointer] = system;
        }
        *cas = (CASDK2Cas*)system.CasPointer;
        return Instrument.OK;
    }

    public static int get_SingleCa(CASDK2Ca200* p, int lNumber, CASDK2Ca** ca)
    {
        Ca200System system = System(p);
        if (system == null || ca == null || !system.Connected.TryGetValue(lNumber, out Instrument instrument))
            return Instrument.NoInstance;
        if (!system.CaPointers.TryGetValue(lNumber, out IntPtr pointer))
        {
            system.CaPointers[lNumber] = pointer = Handles.Allocate(8);
            Handles.Objects[pointer] = instrument;
        }
        *ca = (CASDK2Ca*)pointer;
        return Instrument.OK;
    }

    public static int AutoDisconnect(CASDK2Ca200* p) => DisconnectAll(p);

    public static int Disconnect(CASDK2Ca200* p, int lNumber) => Disconnect(System(p), lNumber);

    public static int DisconnectAll(CASDK2Ca200* p)
    {
        Ca200System system = System(p);
        if (system == null)
            return Instrument.NoInstance;
        foreach (int number in system.Connected.Keys.ToList())
            Disconnect(system, number);
        return Instrument.OK;
    }

    public static int SetEthernetSetting(CASDK2Ca200* p, int lNumber, sbyte* ip) => Connect(p, lNumber, "Ethernet", Handles.Text(ip));

    public static int SetBluetoothSetting(CASDK2Ca200* p, int lNumber, sbyte* mac, sbyte* name) => Connect(p, lNumber, "Bluetooth", Handles.Text(mac), Handles.Text(name));

    public static int SetBluetoothSetting(CASDK2Ca200* p, int lNumber, sbyte* mac) => Connect(p, lNumber, "Bluetooth", Handles.Text(mac));

    // Calculation settings
    public static int SetFilterType(int lFilterType) => SetCalculation("FilterType", lFilterType);
    public static int SetSamplingCondition(double fFrequency, uint n) => SetCalculation("SamplingCondition", fFrequency, n);
    public static int SetCutoffFrequency(double fFrequency) => SetCalculation("CutoffFrequency", fFrequency);
    public static int SetCircuit(int lCircuit) => SetCalculation("Circuit", lCircuit);

    private static int SetCalculation(string name, params object[] values)
    {
        calculation[name] = values;
        return Instrument.OK;
    }

    // Cas: the group of every connected instrument
    private static int All(CASDK2Cas* p, Func<Instrument, int> call) => System(p)?.ForAll(call) ?? Instrument.NoInstance;
    private static int AllSet(CASDK2Cas* p, string name, params object[] values) => All(p, i => i.Set(name, values));

    public static int SendMsr(CASDK2Cas* p) => All(p, i => i.Set("Measuring", true));
    public static int ReceiveMsr(CASDK2Cas* p) => All(p, i => i.Measure());
    public static int SetCaID(CASDK2Cas* p, int lNumber, sbyte* id)
    {
        Ca200System system = System(p);
        return system != null && system.Connected.TryGetValue(lNumber, out Instrument i) ? i.Set("ID", Handles.Text(id)) : Instrument.NoInstance;
    }
    public static int CalZero(CASDK2Cas* p) => All(p, i => i.CalZero());
    public static int put_SyncMode(CASDK2Cas* p, int mode, double frequency) => AllSet(p, "SyncMode", mode, frequency);
    public static int put_SyncMode(CASDK2Cas* p, double frequency) => AllSet(p, "SyncMode", frequency);
    public static int put_DisplayMode(CASDK2Cas* p, int v) => AllSet(p, "DisplayMode", v);
    public static int put_AveragingMode(CASDK2Cas* p, int v) => AllSet(p, "AveragingMode", v);
    public static int put_BrightnessUnit(CASDK2Cas* p, int v) => AllSet(p, "BrightnessUnit", v);
    public static int put_RemoteMode(CASDK2Cas* p, int v) => AllSet(p, "RemoteMode", v);
    public static int put_ChannelNO(CASDK2Cas* p, int v) => AllSet(p, "ChannelNO", v);
    public static int put_ChannelID(CASDK2Cas* p, sbyte* v) => AllSet(p, "ChannelID", Handles.Text(v));
    public static int SetChannelID(CASDK2Cas* p, sbyte* v) => AllSet(p, "ChannelID", Handles.Text(v));
    public static int Measure(CASDK2Cas* p, int samplingNumber) => All(p, i => { i.Set("SamplingNumber", samplingNumber); return i.Measure(); });
    public static int Measure(CASDK2Cas* p) => All(p, i => i.Measure());
    public static int put_ExtlTrgrMeasDelay(CASDK2Cas* p, int v) => AllSet(p, "ExtlTrgrMeasDelay", v);
    public static int EnableExtlTrgrMeas(CASDK2Cas* p, bool enable, bool forceDisable) => AllSet(p, "ExtlTrgrMeas", enable && !forceDisable);
    public static int SetJEITAFlickerParams(CASDK2Cas* p, double frequency, int sampleCountIndex) => AllSet(p, "JEITAFlickerParams", frequency, sampleCountIndex);
    public static int SetJEITAFlickerParams(CASDK2Cas* p, double frequency) => AllSet(p, "JEITAFlickerParams", frequency);
    public static int OpenShutterForProbes(CASDK2Cas* p, int probe) => AllSet(p, "Shutter", probe, true);
    public static int CloseShutterForProbes(CASDK2Cas* p, int probe) => AllSet(p, "Shutter", probe, false);
    public static int SetBaudRate(CASDK2Cas* p, int v) => AllSet(p, "BaudRate", v);
    public static int SetCurrentFlickerSensitivityFactorProfile(CASDK2Cas* p, int profile) => AllSet(p, "FlickerSensitivityFactorProfile", profile);
    public static int SetFlickerSensitivityFactorAttribs(CASDK2Cas* p, int profile, double start, double end, double pitch, uint count) => All(p, i => i.SetFlickerFactor(profile, start, end, pitch, count));
    public static int LoadFlickerSensitivityFactorFromFile(CASDK2Cas* p, int profile, sbyte* file) => All(p, i => i.LoadFlickerFactor(profile, Handles.Text(file)));
    public static int SetLEDDspMode(CASDK2Cas* p, int v) => AllSet(p, "LEDDspMode", v);
    public static int SetColorFlickerMeas(CASDK2Cas* p, int v) => AllSet(p, "ColorFlickerMeas", v);
    public static int InitSettings(CASDK2Cas* p) => All(p, i => { i.Settings.Clear(); return Instrument.OK; });
    public static int put_NegativeValue(CASDK2Cas* p, int v) => AllSet(p, "NegativeValue", v);
    public static int SetMesSwitch(CASDK2Cas* p, int v) => AllSet(p, "MesSwitch", v);
    public static int SetWaveformParams(CASDK2Cas* p, int sampleCountIndex, int interval, int sensor) => AllSet(p, "WaveformParams", sampleCountIndex, interval, sensor);
    public static int SetWaveformConditionSwitch(CASDK2Cas* p, int v) => AllSet(p, "WaveformConditionSwitch", v);
    public static int SetWaveformFilterType(CASDK2Cas* p, int v) => AllSet(p, "WaveformFilterType", v);
    public static int SetLPFCutoffFrequency(CASDK2Cas* p, int v) => AllSet(p, "LPFCutoffFrequency", v);
    public static int DetectEmissionFrequency(CASDK2Cas* p) => All(p, i => Instrument.OK);
    public static int DetectVSync(CASDK2Cas* p, double v) => AllSet(p, "VSync", v);
    public static int put_IntegrationMode(CASDK2Cas* p, int mode, int time) => AllSet(p, "IntegrationMode", mode, time);
    public static int put_IntegrationMode(CASDK2Cas* p, int mode) => AllSet(p, "IntegrationMode", mode);
    public static int put_ExternalSignalVoltage(CASDK2Cas* p, int v) => AllSet(p, "ExternalSignalVoltage", v);
}
