/*
 * Owns one unmanaged global::CASDK2Ca200 object. The constructor allocates and constructs it, the
 * forwarding methods pass its pointer to the Module1 function of the same name, and Dispose or
 * deleteInstance destructs and frees it. Each forwarding method first calls
 * GlobalFunctions.CASDK2_CheckVersions; if that fails it returns 240 without touching the object,
 * and it returns 410 for a checked null argument. get_Cas and get_SingleCa fill caller-made
 * wrappers with pointers obtained from the object.
 */
using System;
using System.Runtime.InteropServices;

namespace CASDK2
{
    public class CASDK2Ca200 : IDisposable
    {
        /// <summary>
        /// Null when allocation returned null or after release; the release paths test it so the
        /// object is never destructed or freed twice.
        /// </summary>
        private unsafe global::CASDK2Ca200* m_pImpl;

        /// <summary>
        /// Same teardown as Dispose; because the field is nulled afterwards, calling this and then
        /// Dispose, or either one twice, frees nothing more.
        /// </summary>
        public unsafe void deleteInstance()
        {
            global::CASDK2Ca200* ptr = m_pImpl;
            if (ptr != null)
            {
                Module1.Destruct(ptr);
                Module1.delete(ptr, 8u);
                m_pImpl = null;
            }
        }

        /// <summary>
        /// Allocates 8 bytes and runs Construct on them. If Construct throws, constructed stays
        /// false and the finally block frees the raw block before the exception leaves; a null
        /// allocation skips Construct and leaves m_pImpl null.
        /// </summary>
        public unsafe CASDK2Ca200()
        {
            global::CASDK2Ca200* allocated = (global::CASDK2Ca200*)Module1.@new(8u);
            bool constructed = false;
            global::CASDK2Ca200* pImpl;
            try
            {
                if (allocated != null)
                {
                    pImpl = Module1.Construct(allocated);
                    constructed = true;
                }
                else
                {
                    pImpl = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    Module1.delete(allocated, 8u);
                }
            }
            m_pImpl = pImpl;
        }

        private unsafe void ReleaseImpl()
        {
            global::CASDK2Ca200* ptr = m_pImpl;
            if (ptr != null)
            {
                Module1.Destruct(ptr);
                Module1.delete(ptr, 8u);
                m_pImpl = null;
            }
        }

        /// <summary>
        /// The version check is repeated on every call: it reads this assembly's version and asks
        /// Module1 again, so a mismatch blocks each method on its own.
        /// </summary>
        public unsafe int AutoConnect()
        {
            int result;
            if (!GlobalFunctions.CASDK2_CheckVersions())
            {
                result = 240;
            }
            else
            {
                result = Module1.AutoConnect(m_pImpl);
            }
            return result;
        }

        public unsafe int get_Cas(CASDK2Cas pVal)
        {
            int result;
            if (!GlobalFunctions.CASDK2_CheckVersions())
            {
                result = 240;
            }
            else if (pVal == null)
            {
                result = 410;
            }
            else
            {
                // ptr starts null and the call writes through its address. pVal is updated
                // whatever code comes back, so if nothing was written it gets null and its own
                // methods return 410. CASDK2Cas never frees this pointer.
                global::CASDK2Cas* ptr = null;
                result = Module1.get_Cas(m_pImpl, &ptr);
                pVal.setImpl(ptr);
            }
            return result;
        }

        public unsafe int get_SingleCa(int lNumber, CASDK2Ca pVal)
        {
            int result;
            if (!GlobalFunctions.CASDK2_CheckVersions())
            {
                result = 240;
            }
            else if (pVal == null)
            {
                result = 410;
            }
            else
            {
                // Same pattern as get_Cas, with lNumber passed through unchecked.
                global::CASDK2Ca* ptr = null;
                result = Module1.get_SingleCa(m_pImpl, lNumber, &ptr);
                pVal.setImpl(ptr);
            }
            return result;
        }

        public unsafe int AutoDisconnect()
        {
            int result;
            if (!GlobalFunctions.CASDK2_CheckVersions())
            {
                result = 240;
            }
            else
            {
                result = Module1.AutoDisconnect(m_pImpl);
            }
            return result;
        }

        public unsafe int SetConfiguration(int lNumber, string strConnecString,
            long lPort, int lBaudRate, int lType)
        {
            int result;
            if (!GlobalFunctions.CASDK2_CheckVersions())
            {
                result = 240;
            }
            else if (strConnecString == null)
            {
                result = 410;
            }
            else
            {
                // The ANSI copy exists only for the duration of the call, so
                // Module1.SetConfiguration must copy any text it keeps; lPort is 64-bit while the
                // other numbers are 32-bit.
                IntPtr hglobalAnsi = Marshal.StringToHGlobalAnsi(strConnecString);
                result = Module1.SetConfiguration(m_pImpl, lNumber, (sbyte*)hglobalAnsi.ToPointer(), lPort, lBaudRate, lType);
                Marshal.FreeHGlobal(hglobalAnsi);
            }
            return result;
        }

        public unsafe int Disconnect(int lNumber)
        {
            int result;
            if (!GlobalFunctions.CASDK2_CheckVersions())
            {
                result = 240;
            }
            else
            {
                result = Module1.Disconnect(m_pImpl, lNumber);
            }
            return result;
        }

        public unsafe int DisconnectAll()
        {
            int result;
            if (!GlobalFunctions.CASDK2_CheckVersions())
            {
                result = 240;
            }
            else
            {
                result = Module1.DisconnectAll(m_pImpl);
            }
            return result;
        }

        public unsafe int SetEthernetSetting(int lNumber, string strIpAddress)
        {
            int result;
            if (!GlobalFunctions.CASDK2_CheckVersions())
            {
                result = 240;
            }
            else if (strIpAddress == null)
            {
                result = 410;
            }
            else
            {
                IntPtr hglobalAnsi = Marshal.StringToHGlobalAnsi(strIpAddress);
                result = Module1.SetEthernetSetting(m_pImpl, lNumber, (sbyte*)hglobalAnsi.ToPointer());
                Marshal.FreeHGlobal(hglobalAnsi);
            }
            return result;
        }

        /// <summary>
        /// No null check here: Marshal.StringToHGlobalAnsi returns a zero pointer for a null
        /// string, so null reaches Module1 as a null pointer, and FreeHGlobal on zero does nothing.
        /// </summary>
        public unsafe int SetBluetoothSetting(int lNumber, string strBtMacAddress, string strBtName)
        {
            int result;
            if (!GlobalFunctions.CASDK2_CheckVersions())
            {
                result = 240;
            }
            else
            {
                IntPtr hglobalAnsi2 = Marshal.StringToHGlobalAnsi(strBtMacAddress);
                IntPtr hglobalAnsi = Marshal.StringToHGlobalAnsi(strBtName);
                result = Module1.SetBluetoothSetting(m_pImpl, lNumber, (sbyte*)hglobalAnsi2.ToPointer(), (sbyte*)hglobalAnsi.ToPointer());
                Marshal.FreeHGlobal(hglobalAnsi2);
                Marshal.FreeHGlobal(hglobalAnsi);
            }
            return result;
        }

        /// <summary>
        /// Forwards only the address to the two-argument Module1 overload, with the same null
        /// handling as the three-argument form.
        /// </summary>
        public unsafe int SetBluetoothSetting(int lNumber, string strBtMacAddress)
        {
            int result;
            if (!GlobalFunctions.CASDK2_CheckVersions())
            {
                result = 240;
            }
            else
            {
                IntPtr hglobalAnsi = Marshal.StringToHGlobalAnsi(strBtMacAddress);
                result = Module1.SetBluetoothSetting(m_pImpl, lNumber, (sbyte*)hglobalAnsi.ToPointer());
                Marshal.FreeHGlobal(hglobalAnsi);
            }
            return result;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only the disposing path releases; Dispose(false) frees nothing.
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
