namespace CASDK2
{
    public class GlobalFunctions
    {
        public static int CASDK2_IsCompatibleDLL(int lA, int lB, int lC, int lDEFG)
        {
            return Module1.CASDK2_IsCompatibleDLL(lA, lB, lC, lDEFG);
        }
    }
}
