namespace CASDK2
{
    /// <summary>
    /// One instrument of a discovery list; DestroyListOfDevices frees the list.
    /// </summary>
    public class CASDK2DeviceData
    {
    }
}
