using System.Collections.Generic;

namespace OEMSettings
{
    /// <summary>
    /// Reads one settings file into the defaults of its paths.
    /// </summary>
    public interface IFileLoader
    {
        /// <summary>
        /// The file's values by path: nested keys joined with '/', a list as a string array. A file
        /// that does not exist gives no values.
        /// </summary>
        IReadOnlyDictionary<string, object> LoadSettingsFromFile(string filePath);
    }
}
