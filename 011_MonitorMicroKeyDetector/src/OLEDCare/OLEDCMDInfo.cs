/*
 * Immutable pair of an integer index and an OLEDEventMessage; both are set only by the
 * constructor, with no checks.
 */
using OLEDCareLibrary;

namespace MonitorMicroKeyDetector.OLEDCare
{
    public class OLEDCMDInfo
    {
        public int index { get; }
        public OLEDEventMessage msg { get; }

        public OLEDCMDInfo(int _index, OLEDEventMessage _msg)
        {
            index = _index;
            msg = _msg;
        }
    }
}
