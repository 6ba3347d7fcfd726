/*
 * Clears a device list: nulls each element, then the caller's own array variable through ref;
 * returns 410 for a null list, otherwise 0.
 */
namespace CASDK2
{
    public class CASDK2Discovery
    {
        public static int DestroyListOfDevices(ref CASDK2DeviceData[] pVal)
        {
            int result;
            if (pVal == null)
            {
                result = 410;
            }
            else
            {
                for (int num = 0; num < pVal.Length; num++)
                {
                    pVal[num] = null;
                }
                pVal = null;
                result = 0;
            }
            return result;
        }
    }
}
