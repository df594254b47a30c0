// Stand-in for the host platform: temporary files for the session, in the system's temporary folder.
using System.IO;

namespace PELTELOR.ElreVia.Core
{
    public interface ITemporaryFileService
    {
        /// <summary>The path of a temporary file named after the given name, with the extension.</summary>
        string GetTempFile(string stName, string stExtension);
    }

    public class TemporaryFileService : ITemporaryFileService
    {
        public string GetTempFile(string stName, string stExtension)
        {
            return Path.Combine(Path.GetTempPath(), stName + "." + stExtension);
        }
    }
}
