namespace CASDK2
{
    public class CASDK2Discovery
    {
        public static int DestroyListOfDevices(ref CASDK2DeviceData[] pVal)
        {
            CASDK2DeviceData[] array = pVal;
            int result;
            if (array == null)
            {
                result = 410;
            }
            else
            {
                int num = 0;
                if (num < array.Length)
                {
                    do
                    {
                        pVal[num] = null;
                        num++;
                    } while (num < pVal.Length);
                }
                pVal = null;
                result = 0;
            }
            return result;
        }
    }
}
