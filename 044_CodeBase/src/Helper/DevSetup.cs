using System.Configuration;

namespace CodeBase.Helper
{
    /// <summary>
    /// Settings of a developer's set-up, read from the program's configuration file.
    /// </summary>
    public static class DevSetup
    {
        /// <summary>
        /// Gets the setting's value, or null if the configuration has none.
        /// </summary>
        public static string ReadConfig(string name)
        {
            return ConfigurationManager.AppSettings[name];
        }
    }
}
