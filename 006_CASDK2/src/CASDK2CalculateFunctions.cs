/*
 * Static forwarders that pass filter, sampling, cutoff and circuit settings straight to Module1,
 * with no instance, no version check and no argument checks, returning its code unchanged.
 */
namespace CASDK2
{
    public class CASDK2CalculateFunctions
    {
        public static int SetFilterType(int lFilterType)
        {
            return Module1.SetFilterType(lFilterType);
        }

        public static int SetSamplingCondition(double fFrequency, uint n)
        {
            return Module1.SetSamplingCondition(fFrequency, n);
        }

        public static int SetCutoffFrequency(double fFrequency)
        {
            return Module1.SetCutoffFrequency(fFrequency);
        }

        public static int SetCircuit(int lCircuit)
        {
            return Module1.SetCircuit(lCircuit);
        }
    }
}
