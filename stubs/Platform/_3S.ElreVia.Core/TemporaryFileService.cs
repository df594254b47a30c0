// Stand-in for the host platform: temporary folders under the system's temp folder, one per key,
// removed when the engine shuts down.
using System.Collections.Generic;
using System.IO;

namespace _3S.ElreVia.Core
{
    public class TemporaryFileService : ITemporaryFileService
    {
        private readonly List<string> _folders = new List<string>();

        public string GetTempFolder(string stKey)
        {
            string folder = Path.Combine(Path.GetTempPath(), stKey);
            Directory.CreateDirectory(folder);
            if (!_folders.Contains(folder))
                _folders.Add(folder);
            return folder;
        }

        public void RemoveAll()
        {
            foreach (string folder in _folders)
            {
                try
                {
                    Directory.Delete(folder, true);
                }
                catch (IOException)
                {
                }
            }
            _folders.Clear();
        }
    }
}
