// Stand-in for the docking library TD.SandDock: product activation. The stand-in activates nothing.
namespace TD.SandDock
{
    public static class SandDockManager
    {
        /// <summary>The licence key is never checked here: activation is always refused.</summary>
        public static bool ActivateProduct(string stLicenseKey)
        {
            return false;
        }
    }
}
