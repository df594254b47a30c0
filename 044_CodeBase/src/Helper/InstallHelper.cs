using Microsoft.Win32;

namespace CodeBase.Helper
{
    /// <summary>
    /// Settings the installation makes for the program.
    /// </summary>
    public static class InstallHelper
    {
        private const string LayersKey = @"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers";
        private const string DpiAware = "~ HIGHDPIAWARE";

        /// <summary>
        /// Marks the program as DPI aware, so the system does not scale its windows.
        /// </summary>
        /// <param name="location">The program's file.</param>
        public static void SetDpi(string location)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(LayersKey))
            {
                key.SetValue(location, DpiAware);
            }
        }
    }
}
