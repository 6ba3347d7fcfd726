/*
 * Plain holder for a monitor's model index and UART version.
 */
namespace MonitorMicroKeyDetector
{
    public class MonitorDevInfo
    {

        public int ModelIndex;

        public int UARTVersion;


    }
}
