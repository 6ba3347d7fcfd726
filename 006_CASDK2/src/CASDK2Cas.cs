/*
 * Gives managed code a handle on an unmanaged global::CASDK2Cas object that it neither creates nor
 * frees. The constructor leaves the pointer null, CASDK2Ca200.get_Cas fills it through setImpl,
 * and each operation then forwards the pointer and its arguments to the Module1 function of the
 * same name and returns its integer code. Every forwarding method returns 410 without calling
 * Module1 while the pointer is null; unlike CASDK2Ca200, none of them runs the version check.
 * Dispose releases nothing, so the wrapper must not be used once the object it points to is gone.
 */
using System;
using System.Runtime.InteropServices;

namespace CASDK2
{
    public class CASDK2Cas : IDisposable
    {
        /// <summary>
        /// Pointer set only through setImpl; nothing in this class frees it, and it can be replaced
        /// at any time, so the object addressed is whichever one it points to at call time.
        /// </summary>
        private unsafe global::CASDK2Cas* m_pImpl;

        /// <summary>
        /// Returns true when no pointer is attached, the same condition under which the methods
        /// return 410.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool checkInstance()
        {
            return m_pImpl == null;
        }

        /// <summary>
        /// Starts detached: until setImpl or CASDK2Ca200.get_Cas supplies a pointer, every
        /// operation returns 410.
        /// </summary>
        public unsafe CASDK2Cas()
        {
            m_pImpl = null;
        }

        private void ReleaseImpl()
        {
        }

        /// <summary>
        /// Exposes the raw pointer, which may be null; a caller that keeps it is bound by the same
        /// lifetime limits as this wrapper.
        /// </summary>
        public unsafe global::CASDK2Cas* getImpl()
        {
            return m_pImpl;
        }

        /// <summary>
        /// Stores ptr without checking it or touching the previous value; passing null puts the
        /// wrapper back in the state where every call returns 410.
        /// </summary>
        public unsafe void setImpl(global::CASDK2Cas* ptr)
        {
            m_pImpl = ptr;
        }

        public unsafe int SendMsr()
        {
            // The field is read once into a local, so the null test and the Module1 call use the
            // same pointer value within this call.
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.SendMsr(ptr);
            }
            return result;
        }

        public unsafe int ReceiveMsr()
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.ReceiveMsr(ptr);
            }
            return result;
        }

        /// <summary>
        /// This is the only method here that rejects a null string with 410. put_ChannelID,
        /// SetChannelID and LoadFlickerSensitivityFactorFromFile pass a null string on as a null
        /// pointer. The ANSI copy of strID is freed right after the call, so Module1.SetCaID must
        /// copy whatever text it keeps.
        /// </summary>
        public unsafe int SetCaID(int lNumber, string strID)
        {
            global::CASDK2Cas* impl = m_pImpl;
            int result;
            if (impl == null)
            {
                result = 410;
            }
            else if (strID == null)
            {
                result = 410;
            }
            else
            {
                IntPtr hglobalAnsi = Marshal.StringToHGlobalAnsi(strID);
                result = Module1.SetCaID(impl, lNumber, (sbyte*)hglobalAnsi.ToPointer());
                Marshal.FreeHGlobal(hglobalAnsi);
            }
            return result;
        }

        public unsafe int CalZero()
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.CalZero(ptr);
            }
            return result;
        }

        /// <summary>
        /// Overloads pair up by argument list: this one sends an int and a double, the other only
        /// the double. The compiler picks the matching Module1 overload by argument types.
        /// </summary>
        public unsafe int put_SyncMode(int newVal1, double newVal2)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.put_SyncMode(ptr, newVal1, newVal2);
            }
            return result;
        }

        public unsafe int put_SyncMode(double newVal)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.put_SyncMode(ptr, newVal);
            }
            return result;
        }

        /// <summary>
        /// newVal, like the other int settings below, is not range-checked here; the returned code
        /// comes straight from Module1.
        /// </summary>
        public unsafe int put_DisplayMode(int newVal)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.put_DisplayMode(ptr, newVal);
            }
            return result;
        }

        public unsafe int put_AveragingMode(int newVal)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.put_AveragingMode(ptr, newVal);
            }
            return result;
        }

        public unsafe int put_BrightnessUnit(int newVal)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.put_BrightnessUnit(ptr, newVal);
            }
            return result;
        }

        public unsafe int put_RemoteMode(int newVal)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.put_RemoteMode(ptr, newVal);
            }
            return result;
        }

        public unsafe int put_ChannelNO(int newVal)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.put_ChannelNO(ptr, newVal);
            }
            return result;
        }

        /// <summary>
        /// Same temporary ANSI marshaling as SetChannelID; the two differ only in which Module1
        /// function receives the string, and neither rejects null.
        /// </summary>
        public unsafe int put_ChannelID(string newVal)
        {
            global::CASDK2Cas* impl = m_pImpl;
            int result;
            if (impl == null)
            {
                result = 410;
            }
            else
            {
                IntPtr hglobalAnsi = Marshal.StringToHGlobalAnsi(newVal);
                result = Module1.put_ChannelID(impl, (sbyte*)hglobalAnsi.ToPointer());
                Marshal.FreeHGlobal(hglobalAnsi);
            }
            return result;
        }

        public unsafe int SetChannelID(string strID)
        {
            global::CASDK2Cas* impl = m_pImpl;
            int result;
            if (impl == null)
            {
                result = 410;
            }
            else
            {
                IntPtr hglobalAnsi = Marshal.StringToHGlobalAnsi(strID);
                result = Module1.SetChannelID(impl, (sbyte*)hglobalAnsi.ToPointer());
                Marshal.FreeHGlobal(hglobalAnsi);
            }
            return result;
        }

        /// <summary>
        /// samplingNumber goes straight to the Module1 overload unchecked; Measure() calls the
        /// parameterless overload instead.
        /// </summary>
        public unsafe int Measure(int samplingNumber)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.Measure(ptr, samplingNumber);
            }
            return result;
        }

        public unsafe int Measure()
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.Measure(ptr);
            }
            return result;
        }

        public unsafe int put_ExtlTrgrMeasDelay(int newVal)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.put_ExtlTrgrMeasDelay(ptr, newVal);
            }
            return result;
        }

        /// <summary>
        /// Both flags are forwarded in this order as separate values; no combination of them is
        /// rejected here.
        /// </summary>
        public unsafe int EnableExtlTrgrMeas(
            [MarshalAs(UnmanagedType.U1)] bool bEnable,
            [MarshalAs(UnmanagedType.U1)] bool bForceDisable)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.EnableExtlTrgrMeas(ptr, bEnable, bForceDisable);
            }
            return result;
        }

        /// <summary>
        /// Same overload split as put_SyncMode: this form adds lSampleCountIndex, and the
        /// one-argument form sends only the frequency.
        /// </summary>
        public unsafe int SetJEITAFlickerParams(double fFrequency, int lSampleCountIndex)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.SetJEITAFlickerParams(ptr, fFrequency, lSampleCountIndex);
            }
            return result;
        }

        public unsafe int SetJEITAFlickerParams(double fFrequency)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.SetJEITAFlickerParams(ptr, fFrequency);
            }
            return result;
        }

        /// <summary>
        /// lProbeNo is forwarded unchecked; CloseShutterForProbes mirrors this with
        /// Module1.CloseShutterForProbes.
        /// </summary>
        public unsafe int OpenShutterForProbes(int lProbeNo)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.OpenShutterForProbes(ptr, lProbeNo);
            }
            return result;
        }

        public unsafe int CloseShutterForProbes(int lProbeNo)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.CloseShutterForProbes(ptr, lProbeNo);
            }
            return result;
        }

        public unsafe int SetBaudRate(int newVal)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.SetBaudRate(ptr, newVal);
            }
            return result;
        }

        /// <summary>
        /// The profile is an unchecked int here, as it is in SetFlickerSensitivityFactorAttribs and
        /// LoadFlickerSensitivityFactorFromFile.
        /// </summary>
        public unsafe int SetCurrentFlickerSensitivityFactorProfile(int profile)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.SetCurrentFlickerSensitivityFactorProfile(ptr, profile);
            }
            return result;
        }

        /// <summary>
        /// All five values go through in declaration order. None of the frequencies or the count is
        /// validated here, so a zero pitch or a start above the end is passed on as given.
        /// </summary>
        public unsafe int SetFlickerSensitivityFactorAttribs(int profile, double startFrequency,
            double endFrequency, double frequencyPitch, uint dataCount)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.SetFlickerSensitivityFactorAttribs(ptr, profile, startFrequency, endFrequency, frequencyPitch, dataCount);
            }
            return result;
        }

        /// <summary>
        /// The file name goes as a temporary ANSI copy freed after the call; with no null check, a
        /// null name becomes a null pointer.
        /// </summary>
        public unsafe int LoadFlickerSensitivityFactorFromFile(int profile, string strFileName)
        {
            global::CASDK2Cas* impl = m_pImpl;
            int result;
            if (impl == null)
            {
                result = 410;
            }
            else
            {
                IntPtr hglobalAnsi = Marshal.StringToHGlobalAnsi(strFileName);
                result = Module1.LoadFlickerSensitivityFactorFromFile(impl, profile, (sbyte*)hglobalAnsi.ToPointer());
                Marshal.FreeHGlobal(hglobalAnsi);
            }
            return result;
        }

        public unsafe int SetLEDDspMode(int lMode)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.SetLEDDspMode(ptr, lMode);
            }
            return result;
        }

        public unsafe int SetColorFlickerMeas(int lNewVal)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.SetColorFlickerMeas(ptr, lNewVal);
            }
            return result;
        }

        public unsafe int InitSettings()
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.InitSettings(ptr);
            }
            return result;
        }

        public unsafe int put_NegativeValue(int newVal)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.put_NegativeValue(ptr, newVal);
            }
            return result;
        }

        public unsafe int SetMesSwitch(int newVal)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.SetMesSwitch(ptr, newVal);
            }
            return result;
        }

        /// <summary>
        /// Three independent ints are forwarded in the same order, and none is validated here.
        /// </summary>
        public unsafe int SetWaveformParams(int lSampleCountIndex, int lSamplingInterval, int lXYZSensor)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.SetWaveformParams(ptr, lSampleCountIndex, lSamplingInterval, lXYZSensor);
            }
            return result;
        }

        public unsafe int SetWaveformConditionSwitch(int newVal)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.SetWaveformConditionSwitch(ptr, newVal);
            }
            return result;
        }

        public unsafe int SetWaveformFilterType(int lFilter)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.SetWaveformFilterType(ptr, lFilter);
            }
            return result;
        }

        public unsafe int SetLPFCutoffFrequency(int lLowPassParam)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.SetLPFCutoffFrequency(ptr, lLowPassParam);
            }
            return result;
        }

        /// <summary>
        /// Only the status code comes back; this method hands no detected value to managed code.
        /// </summary>
        public unsafe int DetectEmissionFrequency()
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.DetectEmissionFrequency(ptr);
            }
            return result;
        }

        public unsafe int DetectVSync(double newVal)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.DetectVSync(ptr, newVal);
            }
            return result;
        }

        /// <summary>
        /// Overload pair like put_SyncMode; the one-int form calls the single-argument Module1
        /// overload.
        /// </summary>
        public unsafe int put_IntegrationMode(int newVal1, int newVal2)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.put_IntegrationMode(ptr, newVal1, newVal2);
            }
            return result;
        }

        public unsafe int put_IntegrationMode(int newVal1)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.put_IntegrationMode(ptr, newVal1);
            }
            return result;
        }

        public unsafe int put_ExternalSignalVoltage(int newVal)
        {
            global::CASDK2Cas* ptr = m_pImpl;
            int result;
            if (ptr == null)
            {
                result = 410;
            }
            else
            {
                result = Module1.put_ExternalSignalVoltage(ptr, newVal);
            }
            return result;
        }

        /// <summary>
        /// ReleaseImpl has no body, so disposing leaves m_pImpl and the unmanaged object untouched,
        /// and calls after Dispose still reach Module1 as long as that object exists.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseImpl();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
