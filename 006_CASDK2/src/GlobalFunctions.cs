namespace CASDK2
{
    public class GlobalFunctions
    {
        public static int CASDK2_IsCompatibleDLL(int lA, int lB, int lC, int lDEFG)
        {
            return Module1.CASDK2_IsCompatibleDLL(lA, lB, lC, lDEFG);
        }

        /// <summary>
        /// True when the native layer is compatible with this wrapper's version (A.B.C.DEFG).
        /// </summary>
        public static bool CASDK2_CheckVersions()
        {
            System.Version version = typeof(GlobalFunctions).Assembly.GetName().Version;
            return CASDK2_IsCompatibleDLL(version.Major, version.Minor, version.Build, version.Revision) != 0;
        }
    }
}
