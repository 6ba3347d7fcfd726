/*
 * Wraps a native object pointer in a managed class whose device methods forward calls to the
 * matching NativeCa functions and return the native int status. A pointer must be attached with
 * setImpl first. Until then, and after a null is attached, every device method returns 410 without
 * reaching native code. String arguments are copied into unmanaged ANSI buffers that live only for
 * the duration of one native call. The class also declares cdecl callback delegate types and
 * per-event fields for four callbacks, with getter methods that copy out stored event and user
 * data. Dispose follows the standard pattern of calling the virtual Dispose(bool) and then
 * suppressing finalization.
 */
using System;
using System.Runtime.InteropServices;
namespace CASDK2
{
	/// <summary>
	/// The class holds a raw pointer and no handle wrapper, so the managed object's lifetime and
	/// the native object's lifetime are not tied together by this class. Disposal work belongs in
	/// an override of Dispose(bool).
	/// </summary>
	public class CASDK2Ca : IDisposable
	{
		/// <summary>
		/// All four callback delegate types have the same shape: cdecl, no return value, and two
		/// untyped pointers. A marshalled instance can therefore act as a C function pointer taking
		/// two void* arguments, with the caller cleaning up the stack.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private unsafe delegate void dCalZeroCallback(void* a, void* b);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private unsafe delegate void dDeviceDisconnectCallback(void* a, void* b);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private unsafe delegate void dLogSaveCallback(void* a, void* b);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private unsafe delegate void dTrgrMeasRecevdCallback(void* a, void* b);

		private unsafe int* pCallBackVarZero;

		/// <summary>
		/// Event and user data are kept as ValueType, so any struct stored here is boxed. The
		/// getter methods compare these boxes by reference, never by value.
		/// </summary>
		private ValueType CalZeropEvtData;

		private ValueType CalZeropUsrData;

		private ValueType TrgrMeasRecevdpEvtData;

		private ValueType TrgrMeasRecevdpUsrData;

		private ValueType LogSavepEvtData;

		private ValueType LogSavepUsrData;

		private ValueType DeviceDisconnectpEvtData;

		private ValueType DeviceDisconnectpUsrData;

		private Func<int, int> CalZeroFunc;

		private Func<int, int> TrgrMeasRecevdFunc;

		private Func<int, int> TrgrMeasRecevdResultFunc;

		private Func<int, int> LogSaveFunc;

		private Func<int, int> LogSaveResultFunc;

		private Func<int, int> DeviceDisconnectFunc;

		/// <summary>
		/// Once a delegate has been marshalled to an unmanaged pointer, it must stay referenced
		/// from a field like this for as long as native code can call that pointer. Otherwise the
		/// garbage collector may reclaim it.
		/// </summary>
		private dCalZeroCallback dCalZero;

		private IntPtr unmanagedCalZeroDelegatePtr;

		private dTrgrMeasRecevdCallback dTrgrMeasRecevd;

		private IntPtr unmanagedTrgrMeasRecevdDelegatePtr;

		private dLogSaveCallback dLogSave;

		private IntPtr unmanagedLogSaveDelegatePtr;

		private dDeviceDisconnectCallback dDeviceDisconnect;

		private IntPtr unmanagedDeviceDisconnectDelegatePtr;

		/// <summary>
		/// The native object passed as the first argument to every NativeCa call. Null means no
		/// object is attached.
		/// </summary>
		private unsafe global::CASDK2Ca* m_pImpl;

		[return: MarshalAs(UnmanagedType.U1)]
		private unsafe bool checkInstance()
		{
			return m_pImpl == null;
		}

		/// <summary>
		/// Returns 1 and writes both out values only when both stored fields are null, because
		/// ReferenceEquals(x, y) together with x == null holds only for two nulls. With both fields
		/// null, both refs become null and the result is 1. If both fields hold the same boxed 5,
		/// ReferenceEquals is true but the null test fails, so the result is 0 and the refs are
		/// left unchanged.
		/// </summary>
		private int getCalZeroCallbackResult(ref ValueType pEventData, ref ValueType pUserData)
		{
			int result = 0;
			ValueType calZeropEvtData;
			if (Object.ReferenceEquals(calZeropEvtData = CalZeropEvtData, CalZeropUsrData) && calZeropEvtData == null)
			{
				pEventData = calZeropEvtData;
				pUserData = CalZeropUsrData;
				result = 1;
			}
			return result;
		}

		/// <summary>
		/// Uses the same both-null test as the other callback getters, applied to the stored event
		/// and user data for the trigger callback. It returns 1 with both refs set to null, and
		/// otherwise 0 with the refs left unchanged.
		/// </summary>
		private int getTrgrMeasRecevdCallbackResult(ref ValueType pEventData, ref ValueType pUserData)
		{
			int result = 0;
			ValueType trgrMeasRecevdpEvtData;
			if (Object.ReferenceEquals(trgrMeasRecevdpEvtData = TrgrMeasRecevdpEvtData, TrgrMeasRecevdpUsrData) && trgrMeasRecevdpEvtData == null)
			{
				pEventData = trgrMeasRecevdpEvtData;
				pUserData = TrgrMeasRecevdpUsrData;
				result = 1;
			}
			return result;
		}

		/// <summary>
		/// Uses the same both-null test on the log-save data: it returns 1 and nulls both refs only
		/// when neither field holds a box.
		/// </summary>
		private int getLogSaveCallbackResult(ref ValueType pEventData, ref ValueType pUserData)
		{
			int result = 0;
			ValueType logSavepEvtData;
			if (Object.ReferenceEquals(logSavepEvtData = LogSavepEvtData, LogSavepUsrData) && logSavepEvtData == null)
			{
				pEventData = logSavepEvtData;
				pUserData = LogSavepUsrData;
				result = 1;
			}
			return result;
		}

		/// <summary>
		/// Uses the same both-null test on the device-disconnect data. These fields are not
		/// assigned in the constructor, so they keep their default null until they are set
		/// elsewhere.
		/// </summary>
		private int getDeviceDisconnectCallbackResult(ref ValueType pEventData, ref ValueType pUserData)
		{
			int result = 0;
			ValueType deviceDisconnectpEvtData;
			if (Object.ReferenceEquals(deviceDisconnectpEvtData = DeviceDisconnectpEvtData, DeviceDisconnectpUsrData) && deviceDisconnectpEvtData == null)
			{
				pEventData = deviceDisconnectpEvtData;
				pUserData = DeviceDisconnectpUsrData;
				result = 1;
			}
			return result;
		}

		/// <summary>
		/// Starts detached: with m_pImpl null, every device method returns 410 until setImpl
		/// supplies a native object.
		/// </summary>
		public unsafe CASDK2Ca()
		{
			m_pImpl = null;
			pCallBackVarZero = null;
			CalZeropEvtData = null;
			CalZeropUsrData = null;
			TrgrMeasRecevdpEvtData = null;
			TrgrMeasRecevdpUsrData = null;
			CalZeroFunc = null;
			TrgrMeasRecevdFunc = null;
			TrgrMeasRecevdResultFunc = null;
			dTrgrMeasRecevd = null;
			dCalZero = null;
			LogSavepEvtData = null;
			LogSavepUsrData = null;
			LogSaveFunc = null;
			LogSaveResultFunc = null;
			dLogSave = null;
		}

		private void ReleaseImpl()
		{
		}

		/// <summary>
		/// Returns the stored pointer as it is, which may be null. The caller receives the same
		/// address and no ownership.
		/// </summary>
		public unsafe global::CASDK2Ca* getImpl()
		{
			return m_pImpl;
		}

		/// <summary>
		/// Stores the pointer without checking it and without freeing any earlier one. Passing null
		/// detaches the wrapper. Nothing in this class allocates or frees the pointed-to object, so
		/// whoever supplies it must keep it alive while the wrapper uses it.
		/// </summary>
		public unsafe void setImpl(global::CASDK2Ca* ptr)
		{
			m_pImpl = ptr;
		}

		/// <summary>
		/// A null string returns the same 410 code as a missing native object, so the caller cannot
		/// tell those two cases apart from the result.
		/// </summary>
		public unsafe int put_DisplayProbe(string newVal)
		{
			if (m_pImpl == null || newVal == null)
			{
				return 410;
			}
			// The string is converted to the system ANSI code page with a terminating zero, so
			// characters outside that code page are not passed through unchanged. The buffer is
			// valid only until FreeHGlobal runs right after the native call, so native code can
			// use it only during the call.
			IntPtr text = Marshal.StringToHGlobalAnsi(newVal);
			int result = NativeCa.put_DisplayProbe(m_pImpl, (sbyte*)text.ToPointer());
			Marshal.FreeHGlobal(text);
			return result;
		}

		public unsafe int put_SyncMode(int newVal1, double newVal2)
		{
			// Reading m_pImpl once into a local means the pointer that passes the null check is
			// the same one handed to native code, even if setImpl runs in between.
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.put_SyncMode(impl, newVal1, newVal2);
		}

		/// <summary>
		/// The one-argument overload calls the one-argument native overload, not the two-argument
		/// form with a default filled in here.
		/// </summary>
		public unsafe int put_SyncMode(double newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.put_SyncMode(impl, newVal);
		}

		public unsafe int put_DisplayMode(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.put_DisplayMode(impl, newVal);
		}

		public unsafe int put_DisplayDigits(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.put_DisplayDigits(impl, newVal);
		}

		public unsafe int put_AveragingMode(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.put_AveragingMode(impl, newVal);
		}

		public unsafe int put_BrightnessUnit(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.put_BrightnessUnit(impl, newVal);
		}

		/// <summary>
		/// Unlike the other string setters, this one separates the two failures: 410 for a missing
		/// native object and 417 for a null string.
		/// </summary>
		public unsafe int put_ID(string newVal)
		{
			if (m_pImpl == null)
			{
				return 410;
			}
			if (newVal == null)
			{
				return 417;
			}
			// The ANSI buffer is freed right after the call returns, so the native side sees the
			// text only while put_ID is running.
			IntPtr text = Marshal.StringToHGlobalAnsi(newVal);
			int result = NativeCa.put_ID(m_pImpl, (sbyte*)text.ToPointer());
			Marshal.FreeHGlobal(text);
			return result;
		}

		public unsafe int put_RemoteMode(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.put_RemoteMode(impl, newVal);
		}

		public unsafe int put_CalStandard(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.put_CalStandard(impl, newVal);
		}

		public unsafe int CalZero()
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.CalZero(impl);
		}

		/// <summary>
		/// The sampling count is passed through unchanged, with no range check on this side.
		/// </summary>
		public unsafe int Measure(int samplingNumber)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.Measure(impl, samplingNumber);
		}

		/// <summary>
		/// The parameterless overload calls the parameterless native Measure rather than supplying
		/// a sampling count itself.
		/// </summary>
		public unsafe int Measure()
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.Measure(impl);
		}

		/// <summary>
		/// Both range values go to native code as they are; any validation happens there.
		/// </summary>
		public unsafe int SetAnalogRange(double Range1, double Range2)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetAnalogRange(impl, Range1, Range2);
		}

		public unsafe int SetFMAAnalogRange(double Range)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetFMAAnalogRange(impl, Range);
		}

		public unsafe int SetPWROnStatus()
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetPWROnStatus(impl);
		}

		public unsafe int SetDisplayProbe(int lDisplayProbe)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetDisplayProbe(impl, lDisplayProbe);
		}

		public unsafe int SetAnalyzerCalMode()
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetAnalyzerCalMode(impl);
		}

		public unsafe int ResetAnalyzerCalMode()
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.ResetAnalyzerCalMode(impl);
		}

		public unsafe int SetAnalyzerCalData(int lClr)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetAnalyzerCalData(impl, lClr);
		}

		public unsafe int Enter()
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.Enter(impl);
		}

		public unsafe int SetLvxyCalMode()
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetLvxyCalMode(impl);
		}

		public unsafe int ResetLvxyCalMode()
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.ResetLvxyCalMode(impl);
		}

		public unsafe int SetLvxyCalData(int lClr, double fVal1, double fVal2, double fVal3)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetLvxyCalData(impl, lClr, fVal1, fVal2, fVal3);
		}

		/// <summary>
		/// The bool parameter is marshalled as a single byte, matching the one-byte form used for
		/// checkInstance.
		/// </summary>
		public unsafe int EnableExtlTrgrMeas([MarshalAs(UnmanagedType.U1)] bool bEnable)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.EnableExtlTrgrMeas(impl, bEnable);
		}

		public unsafe int put_ExtlTrgrMeasDelay(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.put_ExtlTrgrMeasDelay(impl, newVal);
		}

		public unsafe int SetJEITAFlickerParams(double fFrequency, int lSampleCountIndex)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetJEITAFlickerParams(impl, fFrequency, lSampleCountIndex);
		}

		public unsafe int SetJEITAFlickerParams(double fFrequency)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetJEITAFlickerParams(impl, fFrequency);
		}

		public unsafe int GetDeviceStatus()
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.GetDeviceStatus(impl);
		}

		public unsafe int SetIntervalMeasMode(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetIntervalMeasMode(impl, newVal);
		}

		/// <summary>
		/// Despite its name, the threshold is a double and is passed through unchanged with the
		/// three int parameters.
		/// </summary>
		public unsafe int SetIntervalMeasParams(int lMeasInterval, int lNumMeas, int lChangeWarning, double lThreshold)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetIntervalMeasParams(impl, lMeasInterval, lNumMeas, lChangeWarning, lThreshold);
		}

		public unsafe int DeleteIntervalData()
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.DeleteIntervalData(impl);
		}

		/// <summary>
		/// A null file name returns 410 before any buffer is allocated, so no unmanaged memory
		/// needs freeing on that path. This overload also passes the date format.
		/// </summary>
		public unsafe int SaveIntervalDataToCsv(int lLogNo, string strFileName, int dateFormat)
		{
			if (m_pImpl == null || strFileName == null)
			{
				return 410;
			}
			IntPtr fileName = Marshal.StringToHGlobalAnsi(strFileName);
			int result = NativeCa.SaveIntervalDataToCsv(m_pImpl, lLogNo, (sbyte*)fileName.ToPointer(), dateFormat);
			Marshal.FreeHGlobal(fileName);
			return result;
		}

		/// <summary>
		/// This overload omits the date format and calls the three-argument native overload.
		/// </summary>
		public unsafe int SaveIntervalDataToCsv(int lLogNo, string strFileName)
		{
			if (m_pImpl == null || strFileName == null)
			{
				return 410;
			}
			IntPtr fileName = Marshal.StringToHGlobalAnsi(strFileName);
			int result = NativeCa.SaveIntervalDataToCsv(m_pImpl, lLogNo, (sbyte*)fileName.ToPointer());
			Marshal.FreeHGlobal(fileName);
			return result;
		}

		public unsafe int PackageMeasure(int lNumber)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.PackageMeasure(impl, lNumber);
		}

		public unsafe int SetAveragingMeasMode(int lColorNum, int lFlickerNum)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetAveragingMeasMode(impl, lColorNum, lFlickerNum);
		}

		public unsafe int SetAutoStoreMeasData(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetAutoStoreMeasData(impl, newVal);
		}

		public unsafe int DeleteMeasurementData(int lChannelNo)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.DeleteMeasurementData(impl, lChannelNo);
		}

		/// <summary>
		/// A null file name returns 410 before any allocation. Otherwise the ANSI path is freed as
		/// soon as the native call returns.
		/// </summary>
		public unsafe int SaveMeasurementDataToCsv(int lNumber, int lNumType, string strFileName, int dateFormat)
		{
			if (m_pImpl == null || strFileName == null)
			{
				return 410;
			}
			IntPtr fileName = Marshal.StringToHGlobalAnsi(strFileName);
			int result = NativeCa.SaveMeasurementDataToCsv(m_pImpl, lNumber, lNumType, (sbyte*)fileName.ToPointer(), dateFormat);
			Marshal.FreeHGlobal(fileName);
			return result;
		}

		/// <summary>
		/// This overload omits the date format and calls the native overload without it.
		/// </summary>
		public unsafe int SaveMeasurementDataToCsv(int lNumber, int lNumType, string strFileName)
		{
			if (m_pImpl == null || strFileName == null)
			{
				return 410;
			}
			IntPtr fileName = Marshal.StringToHGlobalAnsi(strFileName);
			int result = NativeCa.SaveMeasurementDataToCsv(m_pImpl, lNumber, lNumType, (sbyte*)fileName.ToPointer());
			Marshal.FreeHGlobal(fileName);
			return result;
		}

		public unsafe int SetAutoZeroCal(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetAutoZeroCal(impl, newVal);
		}

		public unsafe int OpenShutterForProbes(int lProbeNo)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.OpenShutterForProbes(impl, lProbeNo);
		}

		public unsafe int CloseShutterForProbes(int lProbeNo)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.CloseShutterForProbes(impl, lProbeNo);
		}

		public unsafe int SetBodyDate(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetBodyDate(impl, newVal);
		}

		public unsafe int SetLCDBrightness(int lOnOff, int lBrightness)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetLCDBrightness(impl, lOnOff, lBrightness);
		}

		public unsafe int SetLanguage(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetLanguage(impl, newVal);
		}

		public unsafe int SetBuzzerMode(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetBuzzerMode(impl, newVal);
		}

		public unsafe int SetAutoPowerSavingMode(int lMode, int lTime)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetAutoPowerSavingMode(impl, lMode, lTime);
		}

		public unsafe int SetBaudRate(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetBaudRate(impl, newVal);
		}

		/// <summary>
		/// If any one of the three strings is null, the method returns 410 before allocating
		/// anything, so the early return has nothing to free.
		/// </summary>
		public unsafe int SetEthConnParams(int lDhcpVal, string strIpAddress, string strSubnetMask, string strGateway)
		{
			if (m_pImpl == null || strIpAddress == null || strSubnetMask == null || strGateway == null)
			{
				return 410;
			}
			// Three separate unmanaged buffers are alive together during the native call.
			IntPtr ipAddress = Marshal.StringToHGlobalAnsi(strIpAddress);
			IntPtr subnetMask = Marshal.StringToHGlobalAnsi(strSubnetMask);
			IntPtr gateway = Marshal.StringToHGlobalAnsi(strGateway);
			int result = NativeCa.SetEthConnParams(m_pImpl, lDhcpVal, (sbyte*)ipAddress.ToPointer(), (sbyte*)subnetMask.ToPointer(), (sbyte*)gateway.ToPointer());
			// The buffers are independent, so freeing them in a different order from allocation
			// has no effect on the result.
			Marshal.FreeHGlobal(subnetMask);
			Marshal.FreeHGlobal(gateway);
			Marshal.FreeHGlobal(ipAddress);
			return result;
		}

		public unsafe int SetBluetoothConnMode(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetBluetoothConnMode(impl, newVal);
		}

		public unsafe int SetLEDDspMode(int lMode)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetLEDDspMode(impl, lMode);
		}

		public unsafe int SetColorFlickerMeas(int lNewVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetColorFlickerMeas(impl, lNewVal);
		}

		public unsafe int CalibMeasure(int lClr)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.CalibMeasure(impl, lClr);
		}

		public unsafe int InitSettings()
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.InitSettings(impl);
		}

		public unsafe int SetCurrentFlickerSensitivityFactorProfile(int profile)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetCurrentFlickerSensitivityFactorProfile(impl, profile);
		}

		/// <summary>
		/// The frequency bounds, pitch and unsigned data count are passed through without any check
		/// here.
		/// </summary>
		public unsafe int SetFlickerSensitivityFactorAttribs(int profile, double startFrequency, double endFrequency, double frequencyPitch, uint dataCount)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetFlickerSensitivityFactorAttribs(impl, profile, startFrequency, endFrequency, frequencyPitch, dataCount);
		}

		/// <summary>
		/// The file name is copied to ANSI and freed right after the native call, so the native
		/// side must finish using the path before returning.
		/// </summary>
		public unsafe int SaveFlickerSensitivityFactorToFile(int profile, string strFileName)
		{
			if (m_pImpl == null || strFileName == null)
			{
				return 410;
			}
			IntPtr fileName = Marshal.StringToHGlobalAnsi(strFileName);
			int result = NativeCa.SaveFlickerSensitivityFactorToFile(m_pImpl, profile, (sbyte*)fileName.ToPointer());
			Marshal.FreeHGlobal(fileName);
			return result;
		}

		/// <summary>
		/// This method uses the same null check and buffer lifetime as the save method. The profile
		/// number is passed through unchanged.
		/// </summary>
		public unsafe int LoadFlickerSensitivityFactorFromFile(int profile, string strFileName)
		{
			if (m_pImpl == null || strFileName == null)
			{
				return 410;
			}
			IntPtr fileName = Marshal.StringToHGlobalAnsi(strFileName);
			int result = NativeCa.LoadFlickerSensitivityFactorFromFile(m_pImpl, profile, (sbyte*)fileName.ToPointer());
			Marshal.FreeHGlobal(fileName);
			return result;
		}

		public unsafe int CancelSaveIntervalDataToCsv()
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.CancelSaveIntervalDataToCsv(impl);
		}

		public unsafe int put_NegativeValue(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.put_NegativeValue(impl, newVal);
		}

		public unsafe int SetMesSwitch(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetMesSwitch(impl, newVal);
		}

		/// <summary>
		/// The result is whatever native code returns, or 410 when no native object is attached, so
		/// callers should rule out 410 before reading the value as an answer.
		/// </summary>
		public unsafe int IsWaveformSupported()
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.IsWaveformSupported(impl);
		}

		/// <summary>
		/// This method has the same result rule as IsWaveformSupported: 410 can mean no native
		/// object is attached rather than a reply from the device.
		/// </summary>
		public unsafe int IsExpandedSamplingNumberSupported()
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.IsExpandedSamplingNumberSupported(impl);
		}

		/// <summary>
		/// All three waveform settings go to native code unchanged, in the order they are declared.
		/// </summary>
		public unsafe int SetWaveformParams(int lSampleCountIndex, int lSamplingInterval, int lXYZSensor)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetWaveformParams(impl, lSampleCountIndex, lSamplingInterval, lXYZSensor);
		}

		public unsafe int SetWaveformConditionSwitch(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetWaveformConditionSwitch(impl, newVal);
		}

		public unsafe int SetWaveformFilterType(int lFilter)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetWaveformFilterType(impl, lFilter);
		}

		public unsafe int SetLPFCutoffFrequency(int lLowPassParam)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.SetLPFCutoffFrequency(impl, lLowPassParam);
		}

		public unsafe int DetectEmissionFrequency()
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.DetectEmissionFrequency(impl);
		}

		/// <summary>
		/// The double is passed through as it is, with no local check.
		/// </summary>
		public unsafe int DetectVSync(double newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.DetectVSync(impl, newVal);
		}

		/// <summary>
		/// The two-argument overload calls the two-argument native overload.
		/// </summary>
		public unsafe int put_IntegrationMode(int newVal1, int newVal2)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.put_IntegrationMode(impl, newVal1, newVal2);
		}

		/// <summary>
		/// The one-argument overload calls the one-argument native overload rather than filling in
		/// a second value here.
		/// </summary>
		public unsafe int put_IntegrationMode(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.put_IntegrationMode(impl, newVal);
		}

		public unsafe int put_ExternalSignalVoltage(int newVal)
		{
			global::CASDK2Ca* impl = m_pImpl;
			if (impl == null)
			{
				return 410;
			}
			return NativeCa.put_ExternalSignalVoltage(impl, newVal);
		}

		/// <summary>
		/// A derived class can override this method to release its own resources. The disposing
		/// argument is true when the call comes from the public Dispose().
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			// Calls the overridable hook first, so any release done by a derived class happens
			// before finalization is suppressed.
			Dispose(true);
			// Tells the garbage collector not to run a finalizer for this object, since disposal
			// has already happened.
			GC.SuppressFinalize(this);
		}
	}
}
